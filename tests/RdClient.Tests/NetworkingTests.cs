/*
 * Tests MAC address discovery, Wake-on-LAN and WMI object conversion against a per-test store of
 * host XML files, plus the native key-state reset. The constructor creates a uniquely named
 * directory and points RDCLIENT_WMI_STORE at it, WriteHost drops one file per host there, and
 * Dispose removes the directory. xUnit builds a new instance for each test, so no two tests share
 * a store. Adapter and Setting build the WMI instances that the queries below read, and Run
 * executes shell commands for the neighbour-table test.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using RdClient.Networking;
using Xunit;

public class NetworkingTests : IDisposable
{
	/// <summary>
	/// The Guid in "N" format is 32 hex digits without hyphens, which makes the directory name
	/// unique per instance.
	/// </summary>
	private readonly string store = Path.Combine(Path.GetTempPath(), "rdwmi-" + Guid.NewGuid().ToString("N"));

	public NetworkingTests()
	{
		Directory.CreateDirectory(store);
		Environment.SetEnvironmentVariable("RDCLIENT_WMI_STORE", store);
	}

	public void Dispose()
	{
		Directory.Delete(store, true);
	}

	private void WriteHost(string host, string instances)
	{
		// The tests connect as admin with password pw; querying the same host with another
		// password is expected to throw UnauthorizedAccessException.
		File.WriteAllText(Path.Combine(store, host + ".xml"), "<host user=\"admin\" password=\"pw\">" + instances + "</host>");
	}

	/// <summary>
	/// Emits three root\WMI instances for one adapter, tied together by the same InstanceName: its
	/// medium type carrying the Active flag, its enumeration entry with an embedded header object
	/// and NetLuid, and its current address. The MAC is split on colons and each hex pair becomes a
	/// decimal &lt;v&gt; value, so "00:11:22:33:44:55" gives 0, 17, 34, 51, 68, 85.
	/// </summary>
	private static string Adapter(string name, bool active, ulong netLuid, string mac)
	{
		return "<instance namespace='root\\WMI' class='MSNdis_QueryPhysicalMediumTypeEx'><p name='InstanceName'>" + name + "</p><p name='Active' type='Boolean'>" + active + "</p></instance>"
			+ "<instance namespace='root\\WMI' class='MSNdis_EnumerateAdapterEx'><p name='InstanceName'>" + name + "</p><p name='Active' type='Boolean'>true</p>"
			+ "<p name='EnumerateAdapter' type='Object'><object class='MSNdis_WmiEnumAdapter'><p name='Header' type='Object'><object class='MSNdis_ObjectHeader'>"
			+ "<p name='Type' type='UInt8'>128</p><p name='Revision' type='UInt8'>1</p><p name='Size' type='UInt16'>40</p></object></p>"
			+ "<p name='NetLuid' type='UInt64'>" + netLuid + "</p><p name='DeviceName'>" + name + "</p></object></p></instance>"
			+ "<instance namespace='root\\WMI' class='MSNdis_EthernetCurrentAddress'><p name='InstanceName'>" + name + "</p>"
			+ "<p name='NdisCurrentAddress' type='Object'><object class='MSNdis_NetworkAddress'><p name='Address' type='UInt8' array='true'>"
			+ string.Concat(mac.Split(':').Select(b => "<v>" + Convert.ToByte(b, 16) + "</v>")) + "</p></object></p></instance>";
	}

	/// <summary>
	/// Emits a Win32_NetworkAdapter and a Win32_NetworkAdapterConfiguration under the same id, plus
	/// the Win32_NetworkAdapterSetting association that links them. The association's Element is a
	/// full path naming the host, while its Setting is a relative path. The status defaults to 2,
	/// and the lease time is in CIM datetime form with a +060 minute offset, so 03:04:05 local time
	/// is 02:04:05 UTC.
	/// </summary>
	private static string Setting(string host, int id, bool physical, string mac, int status = 2)
	{
		return "<instance class='Win32_NetworkAdapter' path='Win32_NetworkAdapter.DeviceID=\"" + id + "\"'><p name='DeviceID'>" + id + "</p>"
			+ "<p name='PhysicalAdapter' type='Boolean'>" + physical + "</p><p name='NetConnectionStatus' type='UInt16'>" + status + "</p><p name='MACAddress'>" + mac + "</p></instance>"
			+ "<instance class='Win32_NetworkAdapterConfiguration' path='Win32_NetworkAdapterConfiguration.Index=" + id + "'><p name='Index' type='UInt32'>" + id + "</p>"
			+ "<p name='MACAddress'>" + mac + "</p><p name='DHCPLeaseObtained' type='DateTime'>20240102030405.000000+060</p></instance>"
			+ "<instance class='Win32_NetworkAdapterSetting'><p name='Element' type='Reference'>\\\\" + host + "\\root\\cimv2:Win32_NetworkAdapter.DeviceID=\"" + id + "\"</p>"
			+ "<p name='Setting' type='Reference'>Win32_NetworkAdapterConfiguration.Index=" + id + "</p></instance>";
	}

	/// <summary>
	/// Runs the command through /bin/sh -c wrapped in double quotes, so the command must not
	/// contain double quotes itself; a non-zero exit fails the test.
	/// </summary>
	private static void Run(string command)
	{
		using (Process process = Process.Start(new ProcessStartInfo("/bin/sh", "-c \"" + command + "\"") { UseShellExecute = false }))
		{
			process.WaitForExit();
			Assert.Equal(0, process.ExitCode);
		}
	}

	[Fact]
	public void WakeOnLan_SendsMagicPacketToLoopbackBroadcast()
	{
		byte[] mac = { 0x02, 0x00, 0x5e, 0x10, 0x20, 0x30 };
		using (UdpClient receiver = new UdpClient(new IPEndPoint(IPAddress.Parse("127.255.255.255"), 12287)))
		{
			// After five seconds Receive throws instead of blocking the test forever.
			receiver.Client.ReceiveTimeout = 5000;
			// The receiver only gets the packet if SendWakeOnLan sends to the address and port it
			// is bound to.
			MacAddressLookup.SendWakeOnLan(new MACAddress(mac));
			IPEndPoint sender = null;
			byte[] packet = receiver.Receive(ref sender);
			// The packet starts with six 0xFF bytes and then holds the MAC 16 times, so the checks
			// cover 6 + 16 × 6 = 102 bytes.
			Assert.True(packet.Take(6).All(b => b == 0xFF));
			for (int i = 0; i < 16; i++)
			{
				Assert.Equal(mac, packet.Skip(6 + i * 6).Take(6).ToArray());
			}
		}
	}

	[Fact]
	public void FindLocalMacAddresses_ReadsNeighbourTable()
	{
		Run("ip link add rdtest0 type veth peer name rdtest1 && ip link set rdtest0 up && ip neigh replace 127.0.0.9 lladdr 02:00:5e:00:53:09 dev rdtest0 nud permanent");
		try
		{
			MACAddress[] found = MacAddressLookup.FindLocalMacAddresses(new[] { IPAddress.Parse("127.0.0.8"), IPAddress.Parse("127.0.0.9") });
			Assert.Single(found);
			Assert.Equal(new byte[] { 0x02, 0x00, 0x5e, 0x00, 0x53, 0x09 }, Enumerable.Range(0, 6).Select(i => found[0].GetOctet(i)).ToArray());
		}
		finally
		{
			// Deleting one end of a veth pair removes both ends.
			Run("ip link del rdtest0");
		}
	}

	[Fact]
	public void ConvertToObject_MapsEmbeddedObjectsAndReferences()
	{
		// One adapter is described in both namespaces with the same MAC: the NDIS classes under
		// root\WMI, and the cimv2 adapter, configuration and association.
		WriteHost("host", Adapter("NIC 1", true, 6UL << 48, "00:11:22:33:44:55") + Setting("HOST", 7, true, "00:11:22:33:44:55"));
		ManagementScope scope = new ManagementScope(@"\\HOST\root\cimv2", new ConnectionOptions { Username = @"CORP\admin", Password = "pw" });
		ManagementObject setting = new ManagementClass(scope, new ManagementPath("Win32_NetworkAdapterSetting"), null).GetInstances().Cast<ManagementObject>().Single();

		// ConvertToObject follows the association's Element and Setting references to typed
		// objects. Adapter fields are read through methods and configuration fields through
		// properties.
		Win32_NetworkAdapterSetting typed = (Win32_NetworkAdapterSetting)ManagementExtension.ConvertToObject(setting, typeof(Win32_NetworkAdapterSetting), scope);
		Assert.Equal("00:11:22:33:44:55", typed.Element.MacAddress());
		Assert.Equal((ushort?)2, typed.Element.NetConnectionStatus());
		Assert.Equal("00:11:22:33:44:55", typed.Setting.MacAddress);
		Assert.Equal(new DateTime(2024, 1, 2, 2, 4, 5, DateTimeKind.Utc), typed.Setting.DhcpLeaseObtained.Value.ToUniversalTime());
		// Converting to NetworkAdapterRecord gives null rather than throwing.
		Assert.Null(ManagementExtension.ConvertToObject(setting, typeof(NetworkAdapterRecord), scope));

		// The NDIS classes live under root\WMI, so the same scope is repointed there before
		// querying.
		scope.Path = new ManagementPath(@"\\HOST\root\WMI");
		ManagementObject adapter = new ManagementObjectSearcher(scope, new SelectQuery("MSNdis_EnumerateAdapterEx")).Get().Cast<ManagementObject>().Single();
		MSNdis_EnumerateAdapterEx enumerated = (MSNdis_EnumerateAdapterEx)ManagementExtension.ConvertToObject(adapter, typeof(MSNdis_EnumerateAdapterEx), scope);
		Assert.Equal("NIC 1", enumerated.InstanceName);
		// Address returns the whole NetLuid value, 6 shifted left by 48.
		Assert.Equal(6UL << 48, enumerated.EnumerateAdapter.Address());
		Assert.Equal((byte?)128, enumerated.EnumerateAdapter.Header().FirstByte());
		// The embedded header's Type of 128 and Size of 40 come back through FirstByte and
		// ShortValue.
		Assert.Equal((ushort?)40, enumerated.EnumerateAdapter.Header().ShortValue());
	}

	[Fact]
	public void GetRemoteMacAddresses_TakesPhysicalAdaptersThroughTheirSettings()
	{
		// Connected (2) physical adapters only: not the virtual one, nor the disconnected (0) one.
		WriteHost("127.0.0.1", Setting("127.0.0.1", 1, true, "00:11:22:33:44:55") + Setting("127.0.0.1", 2, false, "66:77:88:99:AA:BB")
			+ Setting("127.0.0.1", 3, true, "66:77:88:99:AA:CC", 0));
		// Adapter 1 is the only adapter that is both physical and connected, so its MAC, ending in
		// 0x55, is the single result.
		MACAddress[] found = MacAddressLookup.GetRemoteMacAddresses("127.0.0.1", new NetworkCredential("admin", "pw", "CORP"));
		Assert.Single(found);
		Assert.Equal(0x55, found[0].GetOctet(5));
		// Same host and user, but a different password.
		Assert.Throws<UnauthorizedAccessException>(() => MacAddressLookup.GetRemoteMacAddresses("127.0.0.1", new NetworkCredential("admin", "wrong", "CORP")));
	}

	[Fact]
	public void GetRemoteCurrentMacAddresses_TakesActiveEthernetAndWirelessAdapters()
	{
		// The top 16 bits of NetLuid are 6 for NIC 1 and NIC 2, 71 for WLAN and 24 for Loopback.
		// NIC 1 also has 5 in bits 24 and up, and NIC 2 is inactive.
		WriteHost("host", Adapter("NIC 1", true, 6UL << 48 | 5UL << 24, "00:11:22:33:44:55") + Adapter("WLAN", true, 71UL << 48, "00:11:22:33:44:66")
			+ Adapter("Loopback", true, 24UL << 48, "00:00:00:00:00:01") + Adapter("NIC 2", false, 6UL << 48, "00:11:22:33:44:77"));
		MACAddress[] found = MacAddressLookup.GetRemoteCurrentMacAddresses("host", new NetworkCredential("admin", "pw", "CORP"));
		// Only NIC 1 and WLAN are expected, in that order. The type-24 adapter and the inactive
		// one are left out, and NIC 1's extra low bits don't change the choice.
		Assert.Equal(new byte[] { 0x55, 0x66 }, found.Select(m => m.GetOctet(5)).ToArray());
	}

	[Fact]
	public void ResetState_ReleasesAHeldModifierKey()
	{
		// Both native methods are private statics of NativeMethods, which is why they are reached
		// by reflection.
		BindingFlags flags = BindingFlags.Static | BindingFlags.NonPublic;
		MethodInfo keyState = typeof(NativeMethods).GetMethod("GetAsyncKeyState", flags);
		// Presses virtual key 0xA2 (left Control) with flags 0, which is a key-down, and never
		// releases it.
		typeof(NativeMethods).GetMethod("keybd_event", flags).Invoke(null, new object[] { (byte)0xA2, (byte)0, 0u, UIntPtr.Zero });
		// GetAsyncKeyState sets the high bit, 0x8000, while the key is down; unchecked is needed
		// because 0x8000 doesn't fit in a short.
		Assert.Equal(unchecked((short)0x8000), keyState.Invoke(null, new object[] { 0xA2 }));
		NativeMethods.ResetState();
		// After ResetState the key reads as up with no recorded press, which is 0.
		Assert.Equal((short)0, keyState.Invoke(null, new object[] { 0xA2 }));
	}
}
