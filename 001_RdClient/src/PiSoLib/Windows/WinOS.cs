using System;

namespace PiSoLib.Windows
{
	/// <summary>
	/// The kind of Windows installation.
	/// </summary>
	public enum WinOSType
	{
		/// <summary>A workstation (client) edition</summary>
		Workstation,
		/// <summary>An embedded edition</summary>
		Embedded,
		/// <summary>A server edition</summary>
		Server
	}

	/// <summary>
	/// Facts about the operating system the program runs on.
	/// </summary>
	public static class WinOS
	{
		#region Public Properties

		/// <summary>Gets whether the operating system is 64-bit</summary>
		public static bool Is64Bit
		{
			get { return Environment.Is64BitOperatingSystem; }
		}

		/// <summary>
		/// Gets the program that opens web addresses: on Windows the program of the http open
		/// command, elsewhere xdg-open. Empty when Windows names none.
		/// </summary>
		public static string SystemDefaultBrowser
		{
			get
			{
				if (Environment.OSVersion.Platform != PlatformID.Win32NT)
				{
					return "xdg-open";
				}
				string command = Convert.ToString(Microsoft.Win32.Registry.GetValue(@"HKEY_CLASSES_ROOT\http\shell\open\command", null, null)) ?? string.Empty;
				// The command is the program, quoted or not, followed by its arguments.
				command = command.Trim();
				if (command.StartsWith("\"", StringComparison.Ordinal))
				{
					int end = command.IndexOf('"', 1);
					return end > 0 ? command.Substring(1, end - 1) : command.Substring(1);
				}
				int space = command.IndexOf(' ');
				return space > 0 ? command.Substring(0, space) : command;
			}
		}

		/// <summary>Gets the operating system's build number</summary>
		public static int Build
		{
			get { return Environment.OSVersion.Version.Build; }
		}

		/// <summary>Gets whether this is Windows 6 (Vista, 7, 8, 8.1)</summary>
		public static bool IsWin6
		{
			get { return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major == 6; }
		}

		/// <summary>Gets whether this is Windows 10</summary>
		public static bool IsWin10
		{
			get { return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major == 10; }
		}

		/// <summary>
		/// Gets the kind of installation, from the product options Windows keeps in its registry:
		/// embedded when its suites name EmbeddedNT, a workstation for product type WinNT, else a
		/// server.
		/// </summary>
		public static WinOSType Type
		{
			get
			{
				const string key = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\ProductOptions";
				string[] suites = Microsoft.Win32.Registry.GetValue(key, "ProductSuite", null) as string[];
				if (suites != null && Array.IndexOf(suites, "EmbeddedNT") >= 0)
				{
					return WinOSType.Embedded;
				}
				return "WinNT".Equals(Microsoft.Win32.Registry.GetValue(key, "ProductType", null)) ? WinOSType.Workstation : WinOSType.Server;
			}
		}

		#endregion
	}
}
