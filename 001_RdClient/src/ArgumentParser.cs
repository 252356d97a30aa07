using System;
using System.Net;

/// <summary>
/// Reads the command line and server names.
/// </summary>
internal static class ArgumentParser
{
	/// <summary>
	/// The settings file given as the first argument, or null when there is none.
	/// </summary>
	internal static string GetSettingsPath(string[] args)
	{
		if (args == null || args.Length == 0)
		{
			return null;
		}
		return args[0];
	}

	/// <summary>
	/// True for this machine: "localhost", the machine name or a loopback address.
	/// </summary>
	internal static bool IsLocalAddress(string address)
	{
		if (String.IsNullOrEmpty(address))
		{
			return false;
		}
		IPAddress ip;
		if (IPAddress.TryParse(address, out ip))
		{
			return IPAddress.IsLoopback(ip);
		}
		return String.Equals(address, "localhost", StringComparison.OrdinalIgnoreCase) ||
			String.Equals(address, Environment.MachineName, StringComparison.OrdinalIgnoreCase);
	}

	/// <summary>
	/// True when a server holds arguments after its name, e.g. "host /admin".
	/// </summary>
	internal static bool HasArguments(string server)
	{
		return !String.IsNullOrEmpty(server) && server.Trim().IndexOfAny(new char[] { ' ', '\t' }) >= 0;
	}
}
