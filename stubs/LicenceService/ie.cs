// Stand-in for the maker's licence service (the trust check the licence manager asks, and its
// background check). The service is not here: it always refuses, and its check does nothing.

/// <summary>
/// The licence service.
/// </summary>
internal static class ie
{
	/// <summary>Gets whether the service trusts this installation: never, here</summary>
	/// <returns>False</returns>
	internal static bool dfj()
	{
		return false;
	}

	/// <summary>The background check: there is no service to ask, so it does nothing</summary>
	internal static void cdi()
	{
	}
}
