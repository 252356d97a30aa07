using System.Globalization;

/// <summary>
/// Resolves the keys under which the program's own strings are kept. The keys are not decoded:
/// each name returns the key's invariant decimal text, which stands in for the string.
/// </summary>
internal static class ResourceKeyDecoder
{
	/// <summary>Gets the text that stands for a key</summary>
	/// <param name="key">The key</param>
	/// <returns>The key's invariant decimal text</returns>
	public static string Decode(int key)
	{
		return key.ToString(CultureInfo.InvariantCulture);
	}

	/// <summary>Same as <see cref="Decode"/>, under the name some callers use</summary>
	public static string ath(int key)
	{
		return Decode(key);
	}

	/// <summary>Same as <see cref="Decode"/>, under the name some callers use</summary>
	public static string DecodeString(int key)
	{
		return Decode(key);
	}
}
