/*
 * Gathers MAC addresses, checks host reachability and sends Wake-on-LAN packets through static
 * methods that keep no fields. Local MACs come from the native adapter-info buffer, matched
 * against IP addresses the caller passes in. Remote MACs come from WMI. GetRemoteMacAddresses
 * queries root\cimv2 for adapter settings. GetRemoteCurrentMacAddresses queries root\WMI for
 * current addresses and keeps only instances whose names also appear in the results of two other
 * queries. SendWakeOnLan computes the broadcast address of each local IPv4 subnet and sends one
 * packet per distinct address through BroadcastUdpClient.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Management;
using RdClient.Networking;

internal sealed class MacAddressLookup
{
    /// <summary>
    /// The private constructor prevents instances; every member is static.
    /// </summary>
    private MacAddressLookup()
    {
    }

    /// <summary>
    /// Resolves the name through DNS and pings each address in turn, stopping at the first success.
    /// If resolution gives an empty list, it returns false without sending any ping.
    /// </summary>
    internal static bool IsHostReachable(string inputAddress)
    {
        bool result = false;
        IPAddress[] hostIPAddresses = ResolveAddresses(inputAddress);
        foreach (IPAddress address in hostIPAddresses)
        {
            // The result is overwritten on each try, so it ends true only when the loop broke on a
            // success.
            result = PingAddress(address);
            if (result)
            {
                break;
            }
        }
        return result;
    }

    internal static bool PingAddress(IPAddress address)
    {
        Ping ping = new Ping();
        PingReply reply;
        try
        {
            // Waits at most 300 ms per address. If Send throws, the finally still disposes the
            // Ping and the exception leaves the method before reply is read.
            reply = ping.Send(address, 300);
        }
        finally
        {
            ping.Dispose();
        }
        // Any status other than Success, a timeout included, counts as unreachable.
        return reply.Status == IPStatus.Success;
    }

    /// <summary>
    /// Returns an empty array rather than null when DNS gives no addresses, so callers can loop
    /// over the result directly. Lookup failures surface as exceptions from Dns.GetHostEntry.
    /// </summary>
    internal static IPAddress[] ResolveAddresses(string hostName)
    {
        IPAddress[] hostIPAddresses = new IPAddress[0];
        IPHostEntry hostEntry = Dns.GetHostEntry(hostName);
        if (hostEntry != null && hostEntry.AddressList.Length > 0)
        {
            hostIPAddresses = hostEntry.AddressList;
        }
        return hostIPAddresses;
    }

    /// <summary>
    /// Returns at most one MAC per input address that matches an adapter, in input order. Addresses
    /// of other families, unmatched addresses and adapters with an all-zero hardware address add
    /// nothing. The result can therefore be shorter than the input, and it is an empty array rather
    /// than null when nothing matches.
    /// </summary>
    internal static MACAddress[] FindLocalMacAddresses(IPAddress[] ipAddresses)
    {
        MACAddress[] macAddresses = new MACAddress[0];
        IntPtr pAdapterInfo = IntPtr.Zero;
        try
        {
            int retCode = NativeMethods.GetAdaptersInfo(0, out pAdapterInfo);
            // A failure code throws here, before the buffer is parsed; the finally still frees any
            // pointer that was returned.
            Marshal.ThrowExceptionForHR(retCode);

            IP_ADAPTER_INFO[] allAdapters = AdapterInfoBuffer.GetAdaptersInfoStructureFromBuffer(pAdapterInfo);
            foreach (IPAddress ipAddress in ipAddresses)
            {
                // Only IPv4 and IPv6 inputs are compared; inputs of any other family are skipped.
                if ((ipAddress.AddressFamily == AddressFamily.InterNetwork) || (ipAddress.AddressFamily == AddressFamily.InterNetworkV6))
                {
                    foreach (IP_ADAPTER_INFO adapterInfo in allAdapters)
                    {
                        // Adapters that report a zero-length hardware address are passed over.
                        if (adapterInfo.AddressLength > 0)
                        {
                            IPAddress adapterIPAddress = null;
                            if (ipAddress.AddressFamily == AddressFamily.InterNetwork)
                            {
                                // Only the address held directly in IpAddressList is compared, and
                                // it is read in the same family as the input address.
                                Ipv4AddressData info = adapterInfo.IpAddressList.IpAddress;
                                adapterIPAddress = new IPAddress(info.ToBytes());
                            }
                            else
                            {
                                Ipv6AddressData info = adapterInfo.IpAddressList.IpAddressV6;
                                adapterIPAddress = new IPAddress(info.ToBytes());
                            }
                            if (ipAddress.Equals(adapterIPAddress))
                            {
                                // Sums the 32 address bytes to test whether any is nonzero. A sum
                                // of 0 means an all-zero hardware address, which is not returned.
                                int addressSum = 0;
                                for (int i = 0; i < 32; i++)
                                {
                                    addressSum += adapterInfo.Address[i];
                                }
                                if (addressSum > 0)
                                {
                                    System.Array.Resize(ref macAddresses, macAddresses.Length + 1);
                                    // Only the first AddressLength bytes form the MAC, so for a
                                    // 6-byte address the other 26 of the 32 bytes are dropped. The
                                    // break moves on to the next input address, so each input
                                    // yields at most one MAC.
                                    macAddresses[macAddresses.Length - 1] = new MACAddress(adapterInfo.Address.Take((int)adapterInfo.AddressLength).ToArray());
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
        finally
        {
            if (pAdapterInfo != IntPtr.Zero)
            {
                // The buffer is released with FreeCoTaskMem, so it must come from the COM task
                // allocator.
                Marshal.FreeCoTaskMem(pAdapterInfo);
            }
        }
        return macAddresses;
    }

    /// <summary>
    /// Connects to root\cimv2 on the given host and returns, in query order, the MACs of adapters
    /// that pass the filter in GetWin32_NetworkAdapterSettingList.
    /// </summary>
    internal static MACAddress[] GetRemoteMacAddresses(string hostNameIP, NetworkCredential credentials)
    {
        ConnectionOptions options = new ConnectionOptions();
        if (credentials != null)
        {
            // With credentials, the user name is sent as Domain\UserName. Without credentials,
            // neither the user name nor the password is set.
            options.Username = string.Format(CultureInfo.InvariantCulture, @"{0}\{1}", credentials.Domain, credentials.UserName);
            options.Password = credentials.Password;
        }
        options.EnablePrivileges = true;
        options.Impersonation = ImpersonationLevel.Impersonate;
        options.Authentication = AuthenticationLevel.Default;
        options.Timeout = new TimeSpan(0, 0, 5);
        string path = string.Empty;
        IPAddress inputAddress = null;
        // A string that parses as an IP address is written into the path in IPAddress's own text
        // form; any other string, such as a host name, goes into the path unchanged.
        bool inputIPAddress = IPAddress.TryParse(hostNameIP, out inputAddress);
        if (inputIPAddress)
        {
            path = string.Format(CultureInfo.InvariantCulture, @"\\{0}\root\cimv2", inputAddress);
        }
        else
        {
            path = string.Format(CultureInfo.InvariantCulture, @"\\{0}\root\cimv2", hostNameIP);
        }
        ManagementScope scope = new ManagementScope(path, options);

        List<Win32_NetworkAdapterSetting> win32_NetworkAdapterSettingList = GetWin32_NetworkAdapterSettingList(scope);

        MACAddress[] macAddresses = new MACAddress[0];

        foreach (Win32_NetworkAdapterSetting instance in win32_NetworkAdapterSettingList)
        {
            System.Array.Resize(ref macAddresses, macAddresses.Length + 1);
            // Workaround the " : " Notation.
            macAddresses[macAddresses.Length - 1] = MACAddress.Parse(instance.Setting.MacAddress.Replace(":", string.Empty));
        }
        return macAddresses;
    }

    /// <summary>
    /// Uses the same connection setup as GetRemoteMacAddresses, but against root\WMI. It returns
    /// the current address of each adapter that is active and whose interface type passes
    /// GetEthernetInstanceNameList.
    /// </summary>
    internal static MACAddress[] GetRemoteCurrentMacAddresses(string hostNameIP, NetworkCredential credentials)
    {
        ConnectionOptions options = new ConnectionOptions();
        if (credentials != null)
        {
            options.Username = string.Format(CultureInfo.InvariantCulture, @"{0}\{1}", credentials.Domain, credentials.UserName);
            options.Password = credentials.Password;
        }
        options.EnablePrivileges = true;
        options.Impersonation = ImpersonationLevel.Impersonate;
        options.Authentication = AuthenticationLevel.Default;
        options.Timeout = new TimeSpan(0, 0, 5);
        string path = string.Empty;
        IPAddress inputAddress = null;
        bool inputIPAddress = IPAddress.TryParse(hostNameIP, out inputAddress);
        if (inputIPAddress)
        {
            path = string.Format(CultureInfo.InvariantCulture, @"\\{0}\root\WMI", inputAddress);
        }
        else
        {
            path = string.Format(CultureInfo.InvariantCulture, @"\\{0}\root\WMI", hostNameIP);
        }
        ManagementScope scope = new ManagementScope(path, options);

        List<MSNdis_EthernetCurrentAddress> currentMacAddressList = GetCurrentMacAddressList(scope);

        MACAddress[] macAddresses = new MACAddress[0];
        foreach (MSNdis_EthernetCurrentAddress instance in currentMacAddressList)
        {
            // Instances with no address object, or whose GetAddress returns null, are skipped, so
            // the result can be shorter than the list.
            if ((instance.NdisCurrentAddress != null) && (instance.NdisCurrentAddress.GetAddress() != null))
            {
                System.Array.Resize(ref macAddresses, macAddresses.Length + 1);
                macAddresses[macAddresses.Length - 1] = new MACAddress(instance.NdisCurrentAddress.GetAddress());
            }
        }
        return macAddresses;
    }

    /// <summary>
    /// Runs three queries against one scope. An MSNdis_EthernetCurrentAddress is kept only when its
    /// InstanceName is in both name lists, and names must match exactly, with case counted.
    /// </summary>
    private static List<MSNdis_EthernetCurrentAddress> GetCurrentMacAddressList(ManagementScope scope)
    {
        List<string> activeInstanceNameList = GetActiveInstanceNameList(scope);
        List<string> ethernetInstanceNameList = GetEthernetInstanceNameList(scope);
        List<MSNdis_EthernetCurrentAddress> resultMacAddresses = new List<MSNdis_EthernetCurrentAddress>();

        SelectQuery query = new SelectQuery("MSNdis_EthernetCurrentAddress");
        using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query))
        using (ManagementObjectCollection instances = searcher.Get())
        {
            foreach (ManagementObject instance in instances)
            {
                MSNdis_EthernetCurrentAddress macAddressObject = ManagementExtension.ConvertToObject(instance, typeof(MSNdis_EthernetCurrentAddress), scope) as MSNdis_EthernetCurrentAddress;

                if ((macAddressObject != null) && activeInstanceNameList.Contains(macAddressObject.InstanceName) && ethernetInstanceNameList.Contains(macAddressObject.InstanceName))
                {
                    resultMacAddresses.Add(macAddressObject);
                }
            }
        }
        return resultMacAddresses;
    }

    private static List<Win32_NetworkAdapterSetting> GetWin32_NetworkAdapterSettingList(ManagementScope scope)
    {
        List<Win32_NetworkAdapterSetting> resultSettings = new List<Win32_NetworkAdapterSetting>();

        SelectQuery query = new SelectQuery("Win32_NetworkAdapterSetting");
        using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query))
        using (ManagementObjectCollection instances = searcher.Get())
        {
            foreach (ManagementObject instance in instances)
            {
                Win32_NetworkAdapterSetting instanceObject = ManagementExtension.ConvertToObject(instance, typeof(Win32_NetworkAdapterSetting), scope) as Win32_NetworkAdapterSetting;
                if (instanceObject != null)
                {
                    bool? physicalAdapter = instanceObject.Element.PhysicalAdapter();
                    // A null PhysicalAdapter counts as false, and so does a null or empty
                    // MacAddress.
                    if (((physicalAdapter.GetValueOrDefault() == true) && (physicalAdapter != null)) && !string.IsNullOrEmpty(instanceObject.Setting.MacAddress))
                    {
                        ushort? connectionStatusValue = instanceObject.Element.NetConnectionStatus();
                        ushort connectionStatus = connectionStatusValue.GetValueOrDefault();
                        // A missing status excludes the adapter; of the values that are present,
                        // only 2 and 9 pass.
                        if (connectionStatusValue != null)
                        {
                            if ((connectionStatus == 2) || (connectionStatus == 9))
                            {
                                resultSettings.Add(instanceObject);
                            }
                        }
                    }
                }
            }
        }
        return resultSettings;
    }

    private static List<string> GetActiveInstanceNameList(ManagementScope scope)
    {
        List<string> resultList = new List<string>();

        SelectQuery query = new SelectQuery("MSNdis_QueryPhysicalMediumTypeEx");
        using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query))
        using (ManagementObjectCollection instances = searcher.Get())
        {
            foreach (ManagementObject instance in instances)
            {
                MSNdis_QueryPhysicalMediumTypeEx wmiObject = ManagementExtension.ConvertToObject(instance, typeof(MSNdis_QueryPhysicalMediumTypeEx), scope) as MSNdis_QueryPhysicalMediumTypeEx;
                if (wmiObject != null)
                {
                    bool? active = wmiObject.Active;
                    // The two tests together equal active == true, so null is treated as not
                    // active.
                    if ((active.GetValueOrDefault() == true) && (active != null))
                    {
                        resultList.Add(wmiObject.InstanceName);
                    }
                }
            }
        }
        return resultList;
    }

    private static List<string> GetEthernetInstanceNameList(ManagementScope scope)
    {
        List<string> resultList = new List<string>();
        SelectQuery query = new SelectQuery("MSNdis_EnumerateAdapterEx");
        using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query))
        using (ManagementObjectCollection instances = searcher.Get())
        {
            foreach (ManagementObject instance in instances)
            {
                MSNdis_EnumerateAdapterEx wmiObject = ManagementExtension.ConvertToObject(instance, typeof(MSNdis_EnumerateAdapterEx), scope) as MSNdis_EnumerateAdapterEx;
                if (wmiObject != null)
                {
                    InterfaceTypeUnion interfaceTypeUnion = default(InterfaceTypeUnion);
                    // The adapter's Address value goes into the union's Source, and the high bits
                    // of its Target are read back as the interface type, which is then compared
                    // with 6 and 71.
                    interfaceTypeUnion.Source = wmiObject.EnumerateAdapter.Address();
                    ulong interfaceType = interfaceTypeUnion.Target.GetHighBits();
                    // Based on the Network Mib Trees for Hardware Interfaces (* Node 71 is the IEEEE 802 TYPE)
                    if ((interfaceType == 6) || (interfaceType == 71))
                    {
                        resultList.Add(wmiObject.InstanceName);
                    }
                }
            }
        }
        return resultList;
    }

    /// <summary>
    /// Builds a magic packet of six 0xFF bytes followed by the six MAC octets repeated sixteen
    /// times. It sends the packet to each distinct IPv4 broadcast address of the local interfaces.
    /// A null MAC throws ArgumentNullException before any socket is opened.
    /// </summary>
    internal static void SendWakeOnLan(MACAddress macAddress)
    {
        if (macAddress == null)
        {
            throw new ArgumentNullException("macAddress");
        }
        
        UdpClient receiveUdpClient = null;
        IPAddress[] networkAdapterAddressList = GetNetworkAdapterAddressList();
        foreach (IPAddress adapterIPAddress in networkAdapterAddressList)
        {
            try
            {
                receiveUdpClient = new BroadcastUdpClient(adapterIPAddress);
                int offset = 0;
                // The packet fills 6 + 16 × 6 = 102 bytes; the rest of the 1024-byte buffer stays
                // zero and is sent as well.
                byte[] bytes = new byte[1024];
                for (int i = 0; i < 6; i++)
                {
                    bytes[offset++] = 255;
                }
                for (int j = 0; j < 16; j++)
                {
                    for (int l = 0; l < 6; l++)
                    {
                        bytes[offset++] = macAddress.GetOctet(l);
                    }
                }
                // Send goes to the address given to Connect in the BroadcastUdpClient constructor.
                // An exception on one address ends the loop, so later broadcast addresses get no
                // packet.
                receiveUdpClient.Send(bytes, 1024);
            }
            finally
            {
                if (receiveUdpClient != null)
                {
                    receiveUdpClient.Close();
                    // Resetting to null means that if the next constructor throws, the finally
                    // finds null and does not close the previous client again.
                    receiveUdpClient = null;
                }
            }
        }
    }

    /// <summary>
    /// Returns broadcast addresses, one per distinct IPv4 subnet that has a mask, in first-seen
    /// order. Interfaces are not filtered by type or status.
    /// </summary>
    private static IPAddress[] GetNetworkAdapterAddressList()
    {
        IPAddress[] broadcastAddresses = new IPAddress[0];
        foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
        {
            foreach (UnicastIPAddressInformation uniCast in networkInterface.GetIPProperties().UnicastAddresses)
            {
                if ((uniCast.IPv4Mask != null) && (uniCast.Address.AddressFamily == AddressFamily.InterNetwork))
                {
                    IPAddress broadcastAddress = GetBroadCastAddress(uniCast.Address, uniCast.IPv4Mask);
                    bool alreadyExists = false;
                    // A linear scan removes duplicates, so two addresses on the same subnet yield
                    // one broadcast address.
                    foreach (IPAddress adapterAddress in broadcastAddresses)
                    {
                        if (adapterAddress.Equals(broadcastAddress))
                        {
                            alreadyExists = true;
                            break;
                        }
                    }
                    if (!alreadyExists)
                    {
                        System.Array.Resize(ref broadcastAddresses, broadcastAddresses.Length + 1);
                        broadcastAddresses[broadcastAddresses.Length - 1] = broadcastAddress;
                    }
                }
            }
        }
        return broadcastAddresses;
    }

    private static IPAddress GetBroadCastAddress(IPAddress address, IPAddress mask)
    {
        byte[] ipAdressBytes = address.GetAddressBytes();
        byte[] subnetMaskBytes = mask.GetAddressBytes();

        if (ipAdressBytes.Length != subnetMaskBytes.Length)
        {
            throw new ArgumentException("Lengths of IP address and subnet mask do not match.");
        }
        byte[] broadcastAddress = new byte[ipAdressBytes.Length];

        for (int i = 0; i < broadcastAddress.Length; i++)
        {
            broadcastAddress[i] = (byte)((ipAdressBytes[i]) | (subnetMaskBytes[i] ^ 255));
        }
        return new IPAddress(broadcastAddress);
    }
}
