/*
 * Round-trips a password with a non-ASCII character and a space through StringCipher, and checks
 * that undecryptable input gives an empty string.
 */
using Xunit;

public class StringCipherTests
{
	[Fact]
	public void EncryptedPasswordDecryptsToItself_AndGarbageDecryptsToEmpty()
	{
		string encrypted = StringCipher.Encrypt("p\u00e4ss w0rd");
		Assert.NotEqual("p\u00e4ss w0rd", encrypted);
		Assert.Equal("p\u00e4ss w0rd", StringCipher.Decrypt(encrypted));
		Assert.Equal(string.Empty, StringCipher.Decrypt(System.Convert.ToBase64String(new byte[16])));
	}
}
