// Stands in for the Microsoft RDP ActiveX control's type library (MSTSCLib): its non-scriptable
// interfaces, its settings objects and the documented values of the settings the app sets.
// The stand-in keeps what it is given; it speaks no RDP.
namespace MSTSCLib
{
	/// <summary>The control's non-scriptable interface (passwords)</summary>
	public interface IMsTscNonScriptable
	{
		string ClearTextPassword { set; }
	}

	/// <summary>The control's non-scriptable interface, version 5 (security and prompting)</summary>
	public interface IMsRdpClientNonScriptable5 : IMsTscNonScriptable
	{
		bool NegotiateSecurityLayer { get; set; }

		string ConnectionBarText { get; set; }

		bool EnableCredSspSupport { get; set; }

		bool AllowPromptingForCredentials { get; set; }
	}

	/// <summary>
	/// The control's advanced settings: one object behind AdvancedSettings, AdvancedSettings2,
	/// AdvancedSettings6 and AdvancedSettings7, as each newer settings interface holds the older.
	/// </summary>
	public sealed class RdpAdvancedSettings
	{
		public int allowBackgroundInput { get; set; }

		public int RDPPort { get; set; } = 3389;

		public bool SmartSizing { get; set; }

		public int EnableWindowsKey { get; set; }

		public int DisableCtrlAltDel { get; set; }

		public bool RedirectPorts { get; set; }

		public bool RedirectPrinters { get; set; }

		public bool RedirectDrives { get; set; }

		public int DisableRdpdr { get; set; }

		public int PerformanceFlags { get; set; }

		public int BitmapPeristence { get; set; }

		public bool DisplayConnectionBar { get; set; }

		public bool ConnectionBarShowMinimizeButton { get; set; }

		public bool ConnectionBarShowPinButton { get; set; }

		public bool ConnectionBarShowRestoreButton { get; set; }

		public bool PinConnectionBar { get; set; }

		public bool RedirectDevices { get; set; }

		public bool RedirectClipboard { get; set; }

		public bool RedirectPOSDevices { get; set; }

		public uint AuthenticationLevel { get; set; }

		public int Compress { get; set; }

		public bool ConnectToAdministerServer { get; set; }

		public bool ConnectToServerConsole { get; set; }

		public bool EnableAutoReconnect { get; set; }

		public int MinutesToIdleTimeout { get; set; }

		public bool GrabFocusOnConnect { get; set; }

		/// <summary>The pre-connection blob: for a Hyper-V console, the virtual machine's id</summary>
		public string PCB { get; set; }

		public string AuthenticationServiceClass { get; set; }
	}

	/// <summary>The control's gateway settings: one object behind TransportSettings and TransportSettings2</summary>
	public sealed class RdpTransportSettings
	{
		public uint GatewayUsageMethod { get; set; }

		public uint GatewayCredsSource { get; set; }

		public string GatewayHostname { get; set; }

		public uint GatewayCredSharing { get; set; }

		public uint GatewayProfileUsageMethod { get; set; }

		public string GatewayUsername { get; set; }

		public string GatewayDomain { get; set; }

		public string GatewayPassword { get; set; }
	}

	/// <summary>The control's secured settings (SecuredSettings2)</summary>
	public sealed class RdpSecuredSettings
	{
		public int KeyboardHookMode { get; set; }

		public int AudioRedirectionMode { get; set; }
	}

	/// <summary>Values of AdvancedSettings2.PerformanceFlags (the control's TS_PERF flags)</summary>
	[System.Flags]
	public enum PerformanceFlags
	{
		TS_PERF_DISABLE_NOTHING = 0x0,
		TS_PERF_DISABLE_WALLPAPER = 0x1,
		TS_PERF_DISABLE_THEMING = 0x8
	}

	/// <summary>Values of SecuredSettings2.KeyboardHookMode: where Windows key combinations go</summary>
	public enum KeyboardHookMode
	{
		RemoteOnly = 1
	}

	/// <summary>Values of TransportSettings.GatewayUsageMethod</summary>
	public enum GatewayUsageMethod
	{
		None = 0,
		Explicit = 1
	}

	/// <summary>Values of AdvancedSettings.AuthenticationLevel: what the client requires of the server's identity</summary>
	public enum AuthenticationLevel
	{
		NoServerAuthentication = 0,
		/// <summary>The server is authenticated; where that fails, the user is warned and may cancel</summary>
		WarnIfServerAuthenticationFails = 2
	}
}
