using System;
using System.Runtime.InteropServices;

/// <summary>
/// The Windows calls. Under Mono, App.config's dllmap sends them to the native stand-in
/// (stubs/native).
/// </summary>
internal static class NativeMethods
{
	/// <summary>KEYEVENTF_KEYUP</summary>
	private const uint KeyUp = 2;

	/// <summary>The modifier keys: left and right Shift, Control, Alt and Windows</summary>
	private static readonly byte[] ModifierKeys = new byte[] { 0xA0, 0xA1, 0xA2, 0xA3, 0xA4, 0xA5, 0x5B, 0x5C };

	/// <summary>Gets the neighbour (ARP) table of a family (0: all) as a MIB_IPNET_TABLE2</summary>
	[DllImport("iphlpapi.dll", EntryPoint = "GetIpNetTable2")]
	internal static extern int GetAdaptersInfo(int family, out IntPtr table);

	[DllImport("wtsapi32.dll")]
	internal static extern bool WTSCloseServer(IntPtr server);

	[DllImport("user32.dll")]
	private static extern short GetAsyncKeyState(int key);

	[DllImport("user32.dll")]
	private static extern void keybd_event(byte key, byte scan, uint flags, UIntPtr extraInfo);

	/// <summary>
	/// Resets the keyboard state: releases each modifier key that is still down, as one can be
	/// left when a session had the keyboard while it was pressed.
	/// </summary>
	internal static void ResetState()
	{
		foreach (byte key in ModifierKeys)
		{
			if ((GetAsyncKeyState(key) & 0x8000) != 0)
			{
				keybd_event(key, 0, KeyUp, UIntPtr.Zero);
			}
		}
	}
}

/// <summary>The kind of a native descriptor</summary>
internal enum ObjectKind
{
	Unspecified = -1
}
