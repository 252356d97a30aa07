using AxMSTSCLib;
using MSTSCLib;
using RdClient;

/// <summary>
/// Setters onto the RDP control's settings, in the values RdpClientFormBase names.
/// </summary>
internal static class RdpClientSettings
{
	/// <summary>Sets the experience flags (what the remote desktop leaves out)</summary>
	internal static void bad(this RdpClientControl client, PerformanceFlags flags)
	{
		client.AdvancedSettings2.PerformanceFlags = (int)flags;
	}

	/// <summary>Gets the experience flags</summary>
	internal static PerformanceFlags cze(this RdpClientControl client)
	{
		return (PerformanceFlags)client.AdvancedSettings2.PerformanceFlags;
	}

	/// <summary>Sets where Windows key combinations go</summary>
	internal static void bad(this RdpClientControl client, KeyboardHookMode mode)
	{
		client.SecuredSettings2.KeyboardHookMode = (int)mode;
	}

	/// <summary>Sets where the remote sound plays</summary>
	internal static void bad(this RdpClientControl client, AudioMode mode)
	{
		client.SecuredSettings2.AudioRedirectionMode = (int)mode;
	}

	/// <summary>Sets whether an RD gateway is used</summary>
	internal static void bad(this RdpClientControl client, GatewayUsageMethod method)
	{
		client.TransportSettings.GatewayUsageMethod = (uint)method;
	}

	/// <summary>Sets what the client requires of the server's identity</summary>
	internal static void bad(this RdpClientControl client, AuthenticationLevel level)
	{
		client.AdvancedSettings7.AuthenticationLevel = (uint)level;
	}
}
