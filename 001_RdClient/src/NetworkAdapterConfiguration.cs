/*
 * Holds the TCP/IP settings of one network adapter, shaped after the WMI class
 * Win32_NetworkAdapterConfiguration named in its attribute. Each private field backs one public
 * property with a public getter and a private setter, so code outside the class can read every
 * value but assign none. Scalar settings use nullable types, so a field that was never assigned
 * reads as null rather than false or zero. Array properties hand out the stored array itself, so
 * an element changed by one caller is seen by every later reader of the same instance.
 */
using System;
using System.Management; // For ManagementObject

//
// Win32_NetworkAdapterConfiguration
//
// Summary:
//      Represents the properties and methods of a TCP/IP traffic-specific network adapter
//
[CssClass(css = "Win32_NetworkAdapterConfiguration")]
public sealed class NetworkAdapterConfiguration
{
    //
    // Private fields
    //

    private Nullable<bool> m_IpEnabled;
    /// <summary>
    /// Nullable flags such as this one have three states, true, false and null; a caller testing
    /// them with == true or GetValueOrDefault() treats null the same as false, which hides the
    /// difference between off and unknown.
    /// </summary>
    private Nullable<bool> m_DhcpEnabled;
    private string m_Caption;
    private string m_Description;
    private Nullable<bool> m_IpFilterEnabled;
    /// <summary>
    /// Array fields start out null, not empty, so a caller must check for null before looping over
    /// them or reading Length.
    /// </summary>
    private string[] m_IpAddresses;
    /// <summary>
    /// Held as a byte, so any value stored here lies between 0 and 255.
    /// </summary>
    private Nullable<byte> m_NetbiosOptions;
    private Nullable<byte> m_TcpMaxDataRetransmissions;
    private string m_ServiceName;
    private Nullable<bool> m_DomainDnsRegistrationEnabled;
    /// <summary>
    /// The two lease times are nullable DateTime values; before subtracting them to get a lease
    /// length, a caller must check that both HasValue, or the subtraction yields null.
    /// </summary>
    private Nullable<DateTime> m_DhcpLeaseObtained;
    private Nullable<DateTime> m_DhcpLeaseExpires;
    /// <summary>
    /// Addresses and host names are kept as plain strings with no parsing here, so a caller that
    /// needs an IP address must convert them itself, for example with IPAddress.TryParse, and
    /// handle failure.
    /// </summary>
    private string m_DhcpServerAddress;
    private string m_DnsHostName;
    private string[] m_DnsServerSearchOrder;
    private Nullable<bool> m_FullDnsRegistrationEnabled;
    private string m_DnsDomain;
    private string[] m_DefaultGateways;
    private Nullable<bool> m_DnsEnabledForWinsResolution;
    /// <summary>
    /// Unsigned 32-bit values range from 0 to 4294967295; anything above 2147483647 does not fit in
    /// int, so a cast to int throws in a checked context and wraps negative in an unchecked one.
    /// </summary>
    private Nullable<uint> m_IpConnectionMetric;
    private Nullable<bool> m_IpSecEnabled;
    /// <summary>
    /// Each TCP port entry is a ushort, limited to 0 through 65535, while the UDP list in
    /// m_IpSecPermitUdpPorts holds strings that a caller must parse before comparing them with
    /// these.
    /// </summary>
    private ushort[] m_IpSecPermitTcpPorts;
    /// <summary>
    /// Typed as a byte, so any interface index stored here is capped at 255.
    /// </summary>
    private Nullable<byte> m_InterfaceIndex;
    private Nullable<uint> m_Mtu;
    private Nullable<uint> m_KeepAliveInterval;
    private string[] m_DnsSuffixSearchOrder;
    private Nullable<uint> m_TcpMaxConnectRetransmissions;
    private Nullable<bool> m_WinsEnableLmHostsLookup;
    private Nullable<bool> m_TcpUseRfc1122UrgentPointer;
    private Nullable<bool> m_ArpAlwaysSourceRoute;
    private string[] m_IpGatewayCostMetrics;
    private string[] m_IpSubnets;
    private string[] m_WinsHostNames;
    private string[] m_IpSecPermitUdpPorts;
    private Nullable<bool> m_ArpUseEtherSnap;
    private string m_DhcpClassId;
    private Nullable<bool> m_IpxEnabled;
    /// <summary>
    /// Unlike the string arrays around it, this list holds numbers directly as uint values.
    /// </summary>
    private uint[] m_IpxNetworkNumbers;
    private Nullable<uint> m_IpxFrameType;
    private string[] m_WinsServerSearchOrder;
    private string m_SettingId;
    private Nullable<uint> m_Ipv6DefaultHopLimit;
    private Nullable<uint> m_Ipv6Metric;
    private string m_PnpDeviceId;
    private Nullable<uint> m_ArpCacheTimeout;
    private Nullable<uint> m_TcpMaxDataRetransmissionCount;
    private Nullable<bool> m_DeadGatewayDetectEnabled;
    private Nullable<bool> m_ForwardBroadcastEnabled;
    /// <summary>
    /// The MAC address is kept as a string, so comparing two adapters by it depends on both using
    /// the same letter case and separator.
    /// </summary>
    private string m_MacAddress;
    private string m_PermanentAddress;
    private Nullable<uint> m_NetbtTcpPort;
    private Nullable<uint> m_NetbiosScopeOffset;
    private Nullable<uint> m_DhcpServerTimeout;
    private Nullable<uint> m_PpNicTypeId;
    private Nullable<bool> m_WinsScopeIdEnabled;
    /// <summary>
    /// A ushort, so any value stored here lies between 0 and 65535.
    /// </summary>
    private Nullable<ushort> m_TcpAckFrequency;
    private Nullable<bool> m_DhcpRenewEnabled;
    private string m_IpsecVersion;
    /// <summary>
    /// Both metrics are strings, so sorting them as text puts "10" before "9"; parse them to
    /// numbers before comparing.
    /// </summary>
    private string m_GatewayMetric;
    private string m_InterfaceMetric;
    /// <summary>
    /// A single address string kept next to the m_IpAddresses array; nothing in this class keeps
    /// the two in step.
    /// </summary>
    private string m_Ipv4Address;

    //
    // Public properties
    //

    public Nullable<bool> IpEnabled
    {
        get { return this.m_IpEnabled; }
        // The private setter means only code inside this class can change the value; the same
        // holds for every property below.
        private set { this.m_IpEnabled = value; }
    }
    public Nullable<bool> DhcpEnabled
    {
        get { return this.m_DhcpEnabled; }
        private set { this.m_DhcpEnabled = value; }
    }
    public string Caption
    {
        get { return this.m_Caption; }
        private set { this.m_Caption = value; }
    }
    public string Description
    {
        get { return this.m_Description; }
        private set { this.m_Description = value; }
    }
    public Nullable<bool> IpFilterEnabled
    {
        get { return this.m_IpFilterEnabled; }
        private set { this.m_IpFilterEnabled = value; }
    }
    public string[] IpAddresses
    {
        // Returns the stored array, not a copy, so writing an element through the result changes
        // what later reads of IpAddresses return.
        get { return this.m_IpAddresses; }
        private set { this.m_IpAddresses = value; }
    }
    public Nullable<byte> NetbiosOptions
    {
        get { return this.m_NetbiosOptions; }
        private set { this.m_NetbiosOptions = value; }
    }
    public Nullable<byte> TcpMaxDataRetransmissions
    {
        get { return this.m_TcpMaxDataRetransmissions; }
        private set { this.m_TcpMaxDataRetransmissions = value; }
    }
    public string ServiceName
    {
        get { return this.m_ServiceName; }
        private set { this.m_ServiceName = value; }
    }
    public Nullable<bool> DomainDnsRegistrationEnabled
    {
        get { return this.m_DomainDnsRegistrationEnabled; }
        private set { this.m_DomainDnsRegistrationEnabled = value; }
    }
    public Nullable<DateTime> DhcpLeaseObtained
    {
        // Returns null when no lease time was ever set, so callers must check HasValue before
        // reading Value.
        get { return this.m_DhcpLeaseObtained; }
        private set { this.m_DhcpLeaseObtained = value; }
    }
    public Nullable<DateTime> DhcpLeaseExpires
    {
        get { return this.m_DhcpLeaseExpires; }
        private set { this.m_DhcpLeaseExpires = value; }
    }
    public string DhcpServerAddress
    {
        get { return this.m_DhcpServerAddress; }
        private set { this.m_DhcpServerAddress = value; }
    }
    public string DnsHostName
    {
        get { return this.m_DnsHostName; }
        private set { this.m_DnsHostName = value; }
    }
    public string[] DnsServerSearchOrder
    {
        get { return this.m_DnsServerSearchOrder; }
        private set { this.m_DnsServerSearchOrder = value; }
    }
    public Nullable<bool> FullDnsRegistrationEnabled
    {
        get { return this.m_FullDnsRegistrationEnabled; }
        private set { this.m_FullDnsRegistrationEnabled = value; }
    }
    public string DnsDomain
    {
        get { return this.m_DnsDomain; }
        private set { this.m_DnsDomain = value; }
    }
    public string[] DefaultGateways
    {
        get { return this.m_DefaultGateways; }
        private set { this.m_DefaultGateways = value; }
    }
    public Nullable<bool> DnsEnabledForWinsResolution
    {
        get { return this.m_DnsEnabledForWinsResolution; }
        private set { this.m_DnsEnabledForWinsResolution = value; }
    }
    public Nullable<uint> IpConnectionMetric
    {
        get { return this.m_IpConnectionMetric; }
        private set { this.m_IpConnectionMetric = value; }
    }
    public Nullable<bool> IpSecEnabled
    {
        get { return this.m_IpSecEnabled; }
        private set { this.m_IpSecEnabled = value; }
    }
    public ushort[] IpSecPermitTcpPorts
    {
        // Returns the stored ushort array itself; the same sharing applies as for IpAddresses.
        get { return this.m_IpSecPermitTcpPorts; }
        private set { this.m_IpSecPermitTcpPorts = value; }
    }
    public Nullable<byte> InterfaceIndex
    {
        get { return this.m_InterfaceIndex; }
        private set { this.m_InterfaceIndex = value; }
    }
    public Nullable<uint> Mtu
    {
        get { return this.m_Mtu; }
        private set { this.m_Mtu = value; }
    }
    public Nullable<uint> KeepAliveInterval
    {
        get { return this.m_KeepAliveInterval; }
        private set { this.m_KeepAliveInterval = value; }
    }
    public string[] DnsSuffixSearchOrder
    {
        get { return this.m_DnsSuffixSearchOrder; }
        private set { this.m_DnsSuffixSearchOrder = value; }
    }
    public Nullable<uint> TcpMaxConnectRetransmissions
    {
        get { return this.m_TcpMaxConnectRetransmissions; }
        private set { this.m_TcpMaxConnectRetransmissions = value; }
    }
    public Nullable<bool> WinsEnableLmHostsLookup
    {
        get { return this.m_WinsEnableLmHostsLookup; }
        private set { this.m_WinsEnableLmHostsLookup = value; }
    }
    public Nullable<bool> TcpUseRfc1122UrgentPointer
    {
        get { return this.m_TcpUseRfc1122UrgentPointer; }
        private set { this.m_TcpUseRfc1122UrgentPointer = value; }
    }
    public Nullable<bool> ArpAlwaysSourceRoute
    {
        get { return this.m_ArpAlwaysSourceRoute; }
        private set { this.m_ArpAlwaysSourceRoute = value; }
    }
    public string[] IpGatewayCostMetrics
    {
        get { return this.m_IpGatewayCostMetrics; }
        private set { this.m_IpGatewayCostMetrics = value; }
    }
    public string[] IpSubnets
    {
        get { return this.m_IpSubnets; }
        private set { this.m_IpSubnets = value; }
    }
    public string[] WinsHostNames
    {
        get { return this.m_WinsHostNames; }
        private set { this.m_WinsHostNames = value; }
    }
    public string[] IpSecPermitUdpPorts
    {
        get { return this.m_IpSecPermitUdpPorts; }
        private set { this.m_IpSecPermitUdpPorts = value; }
    }
    public Nullable<bool> ArpUseEtherSnap
    {
        get { return this.m_ArpUseEtherSnap; }
        private set { this.m_ArpUseEtherSnap = value; }
    }
    public string DhcpClassId
    {
        get { return this.m_DhcpClassId; }
        private set { this.m_DhcpClassId = value; }
    }
    public Nullable<bool> IpxEnabled
    {
        get { return this.m_IpxEnabled; }
        private set { this.m_IpxEnabled = value; }
    }
    public uint[] IpxNetworkNumbers
    {
        get { return this.m_IpxNetworkNumbers; }
        private set { this.m_IpxNetworkNumbers = value; }
    }
    public Nullable<uint> IpxFrameType
    {
        get { return this.m_IpxFrameType; }
        private set { this.m_IpxFrameType = value; }
    }
    public string[] WinsServerSearchOrder
    {
        get { return this.m_WinsServerSearchOrder; }
        private set { this.m_WinsServerSearchOrder = value; }
    }
    public string SettingId
    {
        get { return this.m_SettingId; }
        private set { this.m_SettingId = value; }
    }
    public Nullable<uint> Ipv6DefaultHopLimit
    {
        get { return this.m_Ipv6DefaultHopLimit; }
        private set { this.m_Ipv6DefaultHopLimit = value; }
    }
    public Nullable<uint> Ipv6Metric
    {
        get { return this.m_Ipv6Metric; }
        private set { this.m_Ipv6Metric = value; }
    }
    public string PnpDeviceId
    {
        get { return this.m_PnpDeviceId; }
        private set { this.m_PnpDeviceId = value; }
    }
    public Nullable<uint> ArpCacheTimeout
    {
        get { return this.m_ArpCacheTimeout; }
        private set { this.m_ArpCacheTimeout = value; }
    }
    public Nullable<uint> TcpMaxDataRetransmissionCount
    {
        get { return this.m_TcpMaxDataRetransmissionCount; }
        private set { this.m_TcpMaxDataRetransmissionCount = value; }
    }
    public Nullable<bool> DeadGatewayDetectEnabled
    {
        get { return this.m_DeadGatewayDetectEnabled; }
        private set { this.m_DeadGatewayDetectEnabled = value; }
    }
    public Nullable<bool> ForwardBroadcastEnabled
    {
        get { return this.m_ForwardBroadcastEnabled; }
        private set { this.m_ForwardBroadcastEnabled = value; }
    }
    public string MacAddress
    {
        get { return this.m_MacAddress; }
        private set { this.m_MacAddress = value; }
    }
    public string PermanentAddress
    {
        get { return this.m_PermanentAddress; }
        private set { this.m_PermanentAddress = value; }
    }
    public Nullable<uint> NetbtTcpPort
    {
        get { return this.m_NetbtTcpPort; }
        private set { this.m_NetbtTcpPort = value; }
    }
    public Nullable<uint> NetbiosScopeOffset
    {
        get { return this.m_NetbiosScopeOffset; }
        private set { this.m_NetbiosScopeOffset = value; }
    }
    public Nullable<uint> DhcpServerTimeout
    {
        get { return this.m_DhcpServerTimeout; }
        private set { this.m_DhcpServerTimeout = value; }
    }
    public Nullable<uint> PpNicTypeId
    {
        get { return this.m_PpNicTypeId; }
        private set { this.m_PpNicTypeId = value; }
    }
    public Nullable<bool> WinsScopeIdEnabled
    {
        get { return this.m_WinsScopeIdEnabled; }
        private set { this.m_WinsScopeIdEnabled = value; }
    }
    public Nullable<ushort> TcpAckFrequency
    {
        // A nullable ushort, so callers get null or a value from 0 to 65535.
        get { return this.m_TcpAckFrequency; }
        private set { this.m_TcpAckFrequency = value; }
    }
    public Nullable<bool> DhcpRenewEnabled
    {
        get { return this.m_DhcpRenewEnabled; }
        private set { this.m_DhcpRenewEnabled = value; }
    }
    public string IpsecVersion
    {
        get { return this.m_IpsecVersion; }
        private set { this.m_IpsecVersion = value; }
    }
    public string GatewayMetric
    {
        // Returns the metric text unparsed; see the note on m_GatewayMetric about numeric
        // comparison.
        get { return this.m_GatewayMetric; }
        private set { this.m_GatewayMetric = value; }
    }
    public string InterfaceMetric
    {
        get { return this.m_InterfaceMetric; }
        private set { this.m_InterfaceMetric = value; }
    }
    public string Ipv4Address
    {
        // Returns the single address string, which may be null even when IpAddresses holds
        // entries.
        get { return this.m_Ipv4Address; }
        private set { this.m_Ipv4Address = value; }
    }
}
