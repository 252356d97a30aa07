using System;
using RdClient.Networking;

namespace RdClient
{
	/// <summary>
	/// One host of the tree: its RDP, Hyper-V and VNC desktops and which of them opens by
	/// default, the server, an optional RD gateway (flag, host and credential), the status-check
	/// switch and the MAC addresses for wake-on-LAN. The server starts null, so the reachability
	/// monitor skips a host that has none.
	/// </summary>
	[Serializable]
	internal sealed class RemoteDesktop : ICloneable
	{
		private string displayname = string.Empty;

		private string description = string.Empty;

		private string server;

		private bool statuscheckdisabled;

		private bool usegateway;

		private string gateway;

		private Credential gatewaycredential = new Credential();

		private DefaultType defaulttype;

		private DesktopType rdp = new DesktopType(DefaultType.RDP);

		private DesktopType hyperv = new DesktopType(DefaultType.HyperV);

		private DesktopType vnc = new DesktopType(DefaultType.VNC);

		private MACAddress[] macaddresses = new MACAddress[0];

		internal RemoteDesktop()
		{
		}

		/// <summary>
		/// The desktops and the gateway credential are copied, so a duplicate is edited alone.
		/// </summary>
		public object Clone()
		{
			RemoteDesktop desktop = (RemoteDesktop)MemberwiseClone();
			desktop.gatewaycredential = gatewaycredential.Copy();
			desktop.rdp = rdp.Copy();
			desktop.hyperv = hyperv.Copy();
			desktop.vnc = vnc.Copy();
			desktop.macaddresses = (macaddresses == null) ? null : (MACAddress[])macaddresses.Clone();
			return desktop;
		}

		/// <summary>
		/// The desktop of the default type, or null for NoSelection.
		/// </summary>
		internal DesktopType GetDefaultDesktop()
		{
			if (rdp == defaulttype)
			{
				return rdp;
			}
			if (hyperv == defaulttype)
			{
				return hyperv;
			}
			if (vnc == defaulttype)
			{
				return vnc;
			}
			return null;
		}

		internal DesktopType GetRdpDesktop()
		{
			return rdp;
		}

		internal DesktopType GetHyperVDesktop()
		{
			return hyperv;
		}

		internal DesktopType GetVncDesktop()
		{
			return vnc;
		}

		internal DefaultType GetDefaultType()
		{
			return defaulttype;
		}

		internal void SetDefaultType(DefaultType value)
		{
			defaulttype = value;
		}

		internal string GetDisplayName()
		{
			return displayname;
		}

		internal void SetDisplayName(string value)
		{
			displayname = value;
		}

		internal string GetDescription()
		{
			return description;
		}

		internal void SetDescription(string value)
		{
			description = value;
		}

		internal string GetServer()
		{
			return server;
		}

		internal void SetServer(string value)
		{
			server = value;
		}

		internal bool IsStatusCheckDisabled()
		{
			return statuscheckdisabled;
		}

		internal void SetStatusCheckDisabled(bool value)
		{
			statuscheckdisabled = value;
		}

		/// <summary>
		/// True when sessions go through the RD gateway given by GetAlternateAddress.
		/// </summary>
		internal bool HasAlternateAddress()
		{
			return usegateway;
		}

		internal void SetHasAlternateAddress(bool value)
		{
			usegateway = value;
		}

		internal string GetAlternateAddress()
		{
			return gateway;
		}

		internal void SetAlternateAddress(string value)
		{
			gateway = value;
		}

		internal Credential GetGatewayCredential()
		{
			return gatewaycredential;
		}

		internal void SetGatewayCredential(Credential value)
		{
			gatewaycredential = value;
		}

		/// <summary>
		/// May be null or empty.
		/// </summary>
		internal MACAddress[] GetMacAddresses()
		{
			return macaddresses;
		}

		internal void SetMacAddresses(MACAddress[] value)
		{
			macaddresses = value;
		}
	}
}
