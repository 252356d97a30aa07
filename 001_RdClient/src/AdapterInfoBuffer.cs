using System;
using System.Runtime.InteropServices;

/// <summary>A neighbour table row (MIB_IPNET_ROW2)</summary>
[StructLayout(LayoutKind.Sequential)]
internal struct IP_ADAPTER_INFO
{
	/// <summary>The neighbour's IP address (SOCKADDR_INET)</summary>
	internal IpAddressUnion IpAddressList;
	internal uint InterfaceIndex;
	internal PackedFields InterfaceLuid;
	/// <summary>The neighbour's physical (MAC) address</summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	internal byte[] Address;
	internal uint AddressLength;
	internal int State;
	internal FlagBits Flags;
	internal uint ReachabilityTime;
}

/// <summary>An IPv4 or IPv6 socket address (SOCKADDR_INET)</summary>
[StructLayout(LayoutKind.Explicit)]
internal struct IpAddressUnion
{
	[FieldOffset(0)]
	internal Ipv4AddressData IpAddress;
	[FieldOffset(0)]
	internal Ipv6AddressData IpAddressV6;
}

/// <summary>An interface LUID (NET_LUID) read as a number or as its fields</summary>
[StructLayout(LayoutKind.Explicit)]
internal struct InterfaceTypeUnion
{
	[FieldOffset(0)]
	internal ulong Source;
	[FieldOffset(0)]
	internal PackedFields Target;
}

/// <summary>Reads the table that NativeMethods.GetAdaptersInfo returns (MIB_IPNET_TABLE2)</summary>
internal static class AdapterInfoBuffer
{
	/// <summary>Reads the rows: the count, then the rows from offset 8. A null table has none.</summary>
	/// <param name="buffer">The table</param>
	/// <returns>The rows</returns>
	internal static IP_ADAPTER_INFO[] GetAdaptersInfoStructureFromBuffer(IntPtr buffer)
	{
		if (buffer == IntPtr.Zero)
		{
			return new IP_ADAPTER_INFO[0];
		}
		IP_ADAPTER_INFO[] rows = new IP_ADAPTER_INFO[Marshal.ReadInt32(buffer)];
		int size = Marshal.SizeOf(typeof(IP_ADAPTER_INFO));
		for (int i = 0; i < rows.Length; i++)
		{
			rows[i] = (IP_ADAPTER_INFO)Marshal.PtrToStructure(new IntPtr(buffer.ToInt64() + 8 + i * size), typeof(IP_ADAPTER_INFO));
		}
		return rows;
	}
}
