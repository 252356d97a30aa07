using System;

namespace PiSoLib.Windows
{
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

		#endregion
	}
}
