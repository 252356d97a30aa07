using System;
using System.Security.Cryptography;
using System.Text;
using PiSoLib.Security;

/// <summary>
/// The licence cipher: RC2 with a 64-bit key, used as the key and as the initialization vector.
/// It encrypts the licence key and the serialized licence.
/// </summary>
internal sealed class hz : IDisposable
{
	#region Fields

	private readonly RC2 algorithm = RC2.Create();

	#endregion

	#region Constructor

	/// <summary>Makes a cipher</summary>
	/// <param name="key">An 8-byte key</param>
	internal hz(byte[] key)
	{
		algorithm.Key = key;
		algorithm.EffectiveKeySize = 64;
		algorithm.IV = key;
	}

	#endregion

	#region Public Methods

	/// <summary>Encrypts a licence key</summary>
	/// <returns>The encrypted key, as Base64 text</returns>
	internal SecureString cbj(SecureString key)
	{
		return new SecureString(Convert.ToBase64String(cbj(Encoding.UTF8.GetBytes(key.String))));
	}

	/// <summary>Decrypts a licence key that <see cref="cbj(SecureString)"/> encrypted</summary>
	internal SecureString cbi(SecureString key)
	{
		return new SecureString(Encoding.UTF8.GetString(cbk(Convert.FromBase64String(key.String))));
	}

	/// <summary>Encrypts bytes</summary>
	internal byte[] cbj(byte[] data)
	{
		using (ICryptoTransform transform = algorithm.CreateEncryptor())
		{
			return transform.TransformFinalBlock(data, 0, data.Length);
		}
	}

	/// <summary>Decrypts bytes that <see cref="cbj(byte[])"/> encrypted</summary>
	internal byte[] cbk(byte[] data)
	{
		using (ICryptoTransform transform = algorithm.CreateDecryptor())
		{
			return transform.TransformFinalBlock(data, 0, data.Length);
		}
	}

	public void Dispose()
	{
		algorithm.Dispose();
	}

	#endregion
}
