/// <summary>
/// Plain structs that hold address bytes and flag bits. The two address structs copy their octet
/// fields into byte arrays that the IPAddress constructor accepts, and FlagBits reads and sets the
/// two lowest bits of one uint.
/// </summary>
internal struct Ipv4AddressData
{
    internal ushort firstWord;
    internal ushort secondWord;
    internal byte octet1;
    internal byte octet2;
    internal byte octet3;
    internal byte octet4;

    /// <summary>
    /// Copies octet1 to octet4 in order and leaves out firstWord and secondWord. Octets 10, 0, 0, 1
    /// give the bytes {10, 0, 0, 1}, which IPAddress reads as 10.0.0.1.
    /// </summary>
    internal byte[] ToBytes()
    {
        byte[] bytes = new byte[4];
        bytes[0] = octet1;
        bytes[1] = octet2;
        bytes[2] = octet3;
        bytes[3] = octet4;
        return bytes;
    }
}

internal struct FlagBits
{
    internal uint flags;

    internal uint LowBit()
    {
        return (flags & 0x1);
    }

    /// <summary>
    /// ORs the value into flags, so it can set bits but never clear them; passing 0 changes
    /// nothing.
    /// </summary>
    internal void LowBit(uint value)
    {
        flags = (value | flags);
    }

    internal uint SecondBit()
    {
        return (flags & 0x2) >> 1;
    }

    /// <summary>
    /// Shifts the value left by one before ORing. Flags 1 with value 1 becomes 3, and SecondBit
    /// then returns 1.
    /// </summary>
    internal void SecondBit(uint value)
    {
        flags = (value << 1) | flags;
    }
}

internal struct Ipv6AddressData
{
    internal ushort firstWord;
    internal ushort secondWord;
    internal uint firstDWord;
    internal byte octet1;
    internal byte octet2;
    internal byte octet3;
    internal byte octet4;
    internal byte octet5;
    internal byte octet6;
    internal byte octet7;
    internal byte octet8;
    internal byte octet9;
    internal byte octet10;
    internal byte octet11;
    internal byte octet12;
    internal byte octet13;
    internal byte octet14;
    internal byte octet15;
    internal byte octet16;
    internal uint lastDWord;

    /// <summary>
    /// Only the sixteen octet fields are copied; both words and both dwords are ignored.
    /// </summary>
    internal byte[] ToBytes()
    {
        byte[] bytes = new byte[16];
        bytes[0] = octet1;
        bytes[1] = octet2;
        bytes[2] = octet3;
        bytes[3] = octet4;
        bytes[4] = octet5;
        bytes[5] = octet6;
        bytes[6] = octet7;
        bytes[7] = octet8;
        bytes[8] = octet9;
        bytes[9] = octet10;
        bytes[10] = octet11;
        bytes[11] = octet12;
        bytes[12] = octet13;
        bytes[13] = octet14;
        bytes[14] = octet15;
        bytes[15] = octet16;
        return bytes;
    }
}
