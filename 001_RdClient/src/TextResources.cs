using System.Runtime.CompilerServices;

/// <summary>
/// Only static members carry behaviour, so creating an instance gains nothing.
/// </summary>
public sealed class TextResources
{
	/// <summary>Constructor of the class</summary>
	public TextResources()
	{
	}

	/// <summary>Retrieves the title text</summary>
	/// <returns>The title text</returns>
	public static string GetTitle()
	{
		// The key is decoded again on every call; callers that need the text often can keep the
		// result.
		return ResourceKeyDecoder.ath(-287574338);
	}
}
