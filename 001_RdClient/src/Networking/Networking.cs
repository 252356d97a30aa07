/*
 * Declares four data classes, each tagged with CssClass naming a class, whose fields are exposed
 * only through get-only properties and private Set methods. Only the Active and InstanceName
 * properties carry the cv attribute pairing a name with a cx type. The adapter, address and
 * setting properties carry none. Nothing in these classes calls the Set methods, so a new instance
 * holds null in every field until something invokes them.
 */
using System;

namespace RdClient.Networking
{
	[CssClass(css = "MSNdis_EnumerateAdapterEx")]
	public class MSNdis_EnumerateAdapterEx
	{
		/// <summary>
		/// Stays null until SetActive runs, which readers can tell apart from an explicit false.
		/// </summary>
		private System.Nullable<bool> active;

		private AdapterEntry enumerateAdapter;

		private string instanceName;

		public MSNdis_EnumerateAdapterEx()
		{
		}

		[cv(cst = "Active", csu = cx.Boolean)]
		public System.Nullable<bool> Active
		{
			get
			{
				return active;
			}
		}

		private void SetActive(System.Nullable<bool> value)
		{
			active = value;
		}

		public AdapterEntry EnumerateAdapter
		{
			get
			{
				return enumerateAdapter;
			}
		}

		private void SetEnumerateAdapter(AdapterEntry value)
		{
			enumerateAdapter = value;
		}

		[cv(cst = "InstanceName", csu = cx.String)]
		public string InstanceName
		{
			get
			{
				return instanceName;
			}
		}

		private void SetInstanceName(string value)
		{
			instanceName = value;
		}
	}

	[CssClass(css = "MSNdis_EthernetCurrentAddress")]
	public class MSNdis_EthernetCurrentAddress
	{
		private System.Nullable<bool> active;

		private string instanceName;

		/// <summary>
		/// Typed as k. Unlike Active and InstanceName, its property has no cv attribute.
		/// </summary>
		private k ndisCurrentAddress;

		public MSNdis_EthernetCurrentAddress()
		{
		}

		[cv(cst = "Active", csu = cx.Boolean)]
		public System.Nullable<bool> Active
		{
			get
			{
				return active;
			}
		}

		private void SetActive(System.Nullable<bool> value)
		{
			active = value;
		}

		[cv(cst = "InstanceName", csu = cx.String)]
		public string InstanceName
		{
			get
			{
				return instanceName;
			}
		}

		private void SetInstanceName(string value)
		{
			instanceName = value;
		}

		public k NdisCurrentAddress
		{
			get
			{
				return ndisCurrentAddress;
			}
		}

		private void SetNdisCurrentAddress(k value)
		{
			ndisCurrentAddress = value;
		}
	}

	/// <summary>
	/// Carries only the two attributed fields, Active and InstanceName.
	/// </summary>
	[CssClass(css = "MSNdis_QueryPhysicalMediumTypeEx")]
	public class MSNdis_QueryPhysicalMediumTypeEx
	{
		private System.Nullable<bool> active;

		private string instanceName;

		public MSNdis_QueryPhysicalMediumTypeEx()
		{
		}

		[cv(cst = "Active", csu = cx.Boolean)]
		public System.Nullable<bool> Active
		{
			get
			{
				return active;
			}
		}

		private void SetActive(System.Nullable<bool> value)
		{
			active = value;
		}

		[cv(cst = "InstanceName", csu = cx.String)]
		public string InstanceName
		{
			get
			{
				return instanceName;
			}
		}

		private void SetInstanceName(string value)
		{
			instanceName = value;
		}
	}

	[CssClass(css = "Win32_NetworkAdapterSetting")]
	public class Win32_NetworkAdapterSetting
	{
		/// <summary>
		/// Element and Setting pair one adapter record with one configuration. Both are null after
		/// the parameterless constructor.
		/// </summary>
		private NetworkAdapterRecord element;

		private NetworkAdapterConfiguration setting;

		public Win32_NetworkAdapterSetting()
		{
		}

		public NetworkAdapterRecord Element
		{
			get
			{
				return element;
			}
		}

		private void SetElement(NetworkAdapterRecord value)
		{
			element = value;
		}

		public NetworkAdapterConfiguration Setting
		{
			get
			{
				return setting;
			}
		}

		private void SetSetting(NetworkAdapterConfiguration value)
		{
			setting = value;
		}
	}
}
