using System;

/// <summary>
/// A connection or settings file failure whose message is shown to the user.
/// </summary>
internal sealed class ConnectionException : Exception
{
	internal ConnectionException(string message) : base(message)
	{
	}
}
