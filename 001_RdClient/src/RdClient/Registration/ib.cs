using System;
using System.Globalization;

/// <summary>
/// A licence error, with its code (1030 not licensed, 1040 registering failed, 1100 the licence
/// belongs to another machine) as message and HResult.
/// </summary>
internal sealed class ib : Exception
{
	/// <summary>Makes the error</summary>
	/// <param name="code">The error's code</param>
	internal ib(int code) : base(code.ToString(CultureInfo.InvariantCulture))
	{
		HResult = code;
	}
}
