/*
 * Holds one network adapter's attributes as nullable fields. Each field is exposed through a
 * public method of the same name and written only through a matching private Set method, so code
 * outside the class can read these values but cannot assign them through these members. Value-type
 * attributes use nullable types, so a missing value reads as null rather than as zero or false.
 * String and array attributes also read as null until they are set. The type does nothing beyond
 * storing and returning these values.
 */
using System;

/// <summary>
/// Tags the class with the css name Win32_NetworkAdapter; nothing inside the class reads this
/// attribute.
/// </summary>
[CssClass(css = "Win32_NetworkAdapter")]
public sealed class NetworkAdapterRecord
{
    /// <summary>
    /// No field has an initializer and the constructor assigns none, so every field starts as null.
    /// A record therefore reports null for each attribute that no Set method has written.
    /// </summary>
    private string name;
    private ushort? netConnectionStatus;
    private bool? autoSenseEnabled;
    private ushort? availability;
    private string caption;
    private uint? statusCode;
    private bool? userConfigured;
    private string creationClass;
    private string description;
    private string deviceId;
    private bool? errorCleared;
    private string errorDescription;
    private string installPath;
    private uint? configCode;
    private DateTime? installDate;
    private bool? isPowered;
    private uint? linkSpeed;
    private uint? powerStateCount;
    private string serviceName;
    private string productName;
    private uint? powerMgmtCap;
    private ulong? maxBitrate;
    private string macAddress;
    private string manufacturer;
    private ushort? family;
    private bool? isNetworked;
    private string[] aliases;
    private string networkName;
    private bool? physicalAdapter;
    private string pnpDeviceId;
    private ushort[] capabilities;
    private bool? detected;
    private string speed;
    private string systemName;
    private ulong? totalBytes;
    private string status;
    private ushort? protocolVersion;
    private string serviceLabel;
    private string typeLabel;
    private DateTime? lastReset;

    /// <summary>
    /// The public parameterless constructor leaves every field null, so an instance can be created
    /// first and filled afterwards through the private setters.
    /// </summary>
    public NetworkAdapterRecord() { }

    public string Name()
    {
        return name;
    }

    /// <summary>
    /// Setters are private, so only code inside this class, or code that reaches members by
    /// reflection, can assign a value. Each setter stores its argument as given, null included,
    /// with no validation.
    /// </summary>
    private void SetName(string value)
    {
        name = value;
    }

    /// <summary>
    /// Returns null when no status was stored, which differs from every stored number, zero
    /// included. Callers that need a number must check HasValue or use GetValueOrDefault, which
    /// turns null into 0.
    /// </summary>
    public ushort? NetConnectionStatus()
    {
        return netConnectionStatus;
    }

    private void SetNetConnectionStatus(ushort? value)
    {
        netConnectionStatus = value;
    }

    /// <summary>
    /// A null result means the value is unknown, not false. Testing it with == true treats null and
    /// false alike.
    /// </summary>
    public bool? AutoSenseEnabled()
    {
        return autoSenseEnabled;
    }

    private void SetAutoSenseEnabled(bool? value)
    {
        autoSenseEnabled = value;
    }

    public ushort? Availability()
    {
        return availability;
    }

    private void SetAvailability(ushort? value)
    {
        availability = value;
    }

    public string Caption()
    {
        return caption;
    }

    private void SetCaption(string value)
    {
        caption = value;
    }

    public uint? StatusCode()
    {
        return statusCode;
    }

    private void SetStatusCode(uint? value)
    {
        statusCode = value;
    }

    public bool? UserConfigured()
    {
        return userConfigured;
    }

    private void SetUserConfigured(bool? value)
    {
        userConfigured = value;
    }

    public string CreationClass()
    {
        return creationClass;
    }

    private void SetCreationClass(string value)
    {
        creationClass = value;
    }

    public string Description()
    {
        return description;
    }

    private void SetDescription(string value)
    {
        description = value;
    }

    public string DeviceId()
    {
        return deviceId;
    }

    private void SetDeviceId(string value)
    {
        deviceId = value;
    }

    public bool? ErrorCleared()
    {
        return errorCleared;
    }

    private void SetErrorCleared(bool? value)
    {
        errorCleared = value;
    }

    public string ErrorDescription()
    {
        return errorDescription;
    }

    private void SetErrorDescription(string value)
    {
        errorDescription = value;
    }

    public string InstallPath()
    {
        return installPath;
    }

    private void SetInstallPath(string value)
    {
        installPath = value;
    }

    public uint? ConfigCode()
    {
        return configCode;
    }

    private void SetConfigCode(uint? value)
    {
        configCode = value;
    }

    /// <summary>
    /// The DateTime is returned exactly as stored; this class applies no time-zone or Kind
    /// conversion.
    /// </summary>
    public DateTime? InstallDate()
    {
        return installDate;
    }

    private void SetInstallDate(DateTime? value)
    {
        installDate = value;
    }

    public bool? IsPowered()
    {
        return isPowered;
    }

    private void SetIsPowered(bool? value)
    {
        isPowered = value;
    }

    public uint? LinkSpeed()
    {
        return linkSpeed;
    }

    private void SetLinkSpeed(uint? value)
    {
        linkSpeed = value;
    }

    public uint? PowerStateCount()
    {
        return powerStateCount;
    }

    private void SetPowerStateCount(uint? value)
    {
        powerStateCount = value;
    }

    public string ServiceName()
    {
        return serviceName;
    }

    private void SetServiceName(string value)
    {
        serviceName = value;
    }

    public string ProductName()
    {
        return productName;
    }

    private void SetProductName(string value)
    {
        productName = value;
    }

    public uint? PowerMgmtCap()
    {
        return powerMgmtCap;
    }

    private void SetPowerMgmtCap(uint? value)
    {
        powerMgmtCap = value;
    }

    /// <summary>
    /// MaxBitrate is a ulong? while LinkSpeed is a uint?, so comparing the two needs a conversion
    /// by the caller.
    /// </summary>
    public ulong? MaxBitrate()
    {
        return maxBitrate;
    }

    private void SetMaxBitrate(ulong? value)
    {
        maxBitrate = value;
    }

    /// <summary>
    /// The MAC address is kept as a plain string with no format check, so its separators and letter
    /// case are whatever the setter received.
    /// </summary>
    public string MacAddress()
    {
        return macAddress;
    }

    private void SetMacAddress(string value)
    {
        macAddress = value;
    }

    public string Manufacturer()
    {
        return manufacturer;
    }

    private void SetManufacturer(string value)
    {
        manufacturer = value;
    }

    public ushort? Family()
    {
        return family;
    }

    private void SetFamily(ushort? value)
    {
        family = value;
    }

    public bool? IsNetworked()
    {
        return isNetworked;
    }

    private void SetIsNetworked(bool? value)
    {
        isNetworked = value;
    }

    /// <summary>
    /// Returns the stored array itself rather than a copy, so a caller that changes its elements
    /// changes the record too. Null is returned when nothing was set.
    /// </summary>
    public string[] Aliases()
    {
        return aliases;
    }

    private void SetAliases(string[] value)
    {
        aliases = value;
    }

    public string NetworkName()
    {
        return networkName;
    }

    private void SetNetworkName(string value)
    {
        networkName = value;
    }

    public bool? PhysicalAdapter()
    {
        return physicalAdapter;
    }

    private void SetPhysicalAdapter(bool? value)
    {
        physicalAdapter = value;
    }

    public string PnpDeviceId()
    {
        return pnpDeviceId;
    }

    private void SetPnpDeviceId(string value)
    {
        pnpDeviceId = value;
    }

    /// <summary>
    /// Like Aliases, this returns the stored ushort array by reference, or null when it is unset.
    /// </summary>
    public ushort[] Capabilities()
    {
        return capabilities;
    }

    private void SetCapabilities(ushort[] value)
    {
        capabilities = value;
    }

    public bool? Detected()
    {
        return detected;
    }

    private void SetDetected(bool? value)
    {
        detected = value;
    }

    public string Speed()
    {
        return speed;
    }

    private void SetSpeed(string value)
    {
        speed = value;
    }

    public string SystemName()
    {
        return systemName;
    }

    private void SetSystemName(string value)
    {
        systemName = value;
    }

    public ulong? TotalBytes()
    {
        return totalBytes;
    }

    private void SetTotalBytes(ulong? value)
    {
        totalBytes = value;
    }

    public string Status()
    {
        return status;
    }

    private void SetStatus(string value)
    {
        status = value;
    }

    public ushort? ProtocolVersion()
    {
        return protocolVersion;
    }

    private void SetProtocolVersion(ushort? value)
    {
        protocolVersion = value;
    }

    public string ServiceLabel()
    {
        return serviceLabel;
    }

    private void SetServiceLabel(string value)
    {
        serviceLabel = value;
    }

    public string TypeLabel()
    {
        return typeLabel;
    }

    private void SetTypeLabel(string value)
    {
        typeLabel = value;
    }

    /// <summary>
    /// Returns null when no reset time was stored; otherwise returns the stored value unchanged.
    /// </summary>
    public DateTime? LastReset()
    {
        return lastReset;
    }

    private void SetLastReset(DateTime? value)
    {
        lastReset = value;
    }
}
