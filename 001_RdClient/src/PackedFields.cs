/// <summary>
/// Packs three fields into one ulong: bits 0–23, 24–47 and 48–63. Setters only OR bits in, so
/// setting a field twice merges both values rather than replacing the first.
/// </summary>
internal struct PackedFields
{
	internal ulong packedValue;

	public ulong GetLowBits()
	{
		return packedValue & 0xffffff;
	}

	public void SetLowBits(ulong value)
	{
		packedValue |= value;
	}

	internal ulong GetMidBits()
	{
		return (packedValue & 0xffffff000000) >> 24;
	}

	internal void SetMidBits(ulong value)
	{
		packedValue = (value << 24) | packedValue;
	}

	internal ulong GetHighBits()
	{
		return (packedValue & 0xffff000000000000) >> 48;
	}

	internal void SetHighBits(ulong value)
	{
		packedValue = (value << 48) | packedValue;
	}
}
