/*
 * Three interop types: a safe handle freed through NativeMethods.WTSCloseServer, a holder
 * marshalling one string as an ANSI pointer, and a sequential record of size, kind, dimensions,
 * position and flags.
 */
using Microsoft.Win32.SafeHandles;
using System;
using System.Runtime.InteropServices;

internal sealed class SafeNativeHandle2 : SafeHandleZeroOrMinusOneIsInvalid
{
    private SafeNativeHandle2() : base(true)
    {
    }

    protected override bool ReleaseHandle()
    {
        return NativeMethods.WTSCloseServer(this.handle);
    }
}

[StructLayout(LayoutKind.Sequential)]
internal sealed class NativeStringHolder
{
    [MarshalAs(UnmanagedType.LPStr)]
    public string Value;
}

[StructLayout(LayoutKind.Sequential)]
internal sealed class NativeHeaderInfo
{
    public int Size;
    /// <summary>
    /// Kind starts as -1 cast to ObjectKind until it is set.
    /// </summary>
    public ObjectKind Kind = ((ObjectKind) (-1));
    public int Width;
    public int Height;
    public int X;
    public int Y;
    public int Flags;
}
