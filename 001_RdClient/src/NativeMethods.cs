/*
 * Declares interop types: a safe handle released through WTSCloseServer, and sequential-layout
 * classes for marshaling a text block and a descriptor.
 */
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

internal sealed class SafeNativeHandle : SafeHandleZeroOrMinusOneIsInvalid
{

	/// <summary>
	/// The parameterless private constructor lets the marshaler create instances for handles
	/// returned by native calls.
	/// </summary>
	private SafeNativeHandle()
		: base(true)
	{

	}

	/// <summary>
	/// Called only for handles that are neither zero nor minus one. Returning false reports that
	/// the release failed.
	/// </summary>
	protected override bool ReleaseHandle()
	{
		return NativeMethods.WTSCloseServer(this.handle);
	}

}

[StructLayout(LayoutKind.Sequential)]
internal sealed class NativeTextBlock
{
	[MarshalAs(UnmanagedType.LPStr)]
	public string Text;
}
[StructLayout(LayoutKind.Sequential)]
internal sealed class NativeDescriptor
{
	public int Size;
	public ObjectKind Mode = ObjectKind.Unspecified;
	public int Offset;
	public int Length;
	public int Reserved1;
	public int Reserved2;
	public int Reserved3;
	public NativeDescriptor()
	{
	}
}
