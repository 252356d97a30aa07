using System;
using System.Runtime.InteropServices;

namespace PiSoLib.Windows
{
	/// <summary>
	/// Calls into the Windows user interface library.
	/// </summary>
	public static class UnsafeNativeMethods
	{
		/// <summary>Sets a window's show state (4: show without activating)</summary>
		[DllImport("user32")]
		public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
	}
}
