using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace PiSoLib.Security
{
	/// <summary>
	/// A text kept encrypted (AES, under the key set with <see cref="SetKey"/>), in memory and when
	/// serialized.
	/// </summary>
	[Serializable]
	public sealed class SecureString
	{
		#region Fields

		/// <summary>The empty text</summary>
		public static readonly SecureString Empty = new SecureString(string.Empty);

		private static byte[] key = new byte[24];

		private static byte[] iv = new byte[16];

		private readonly byte[] data;

		#endregion

		#region Constructor

		/// <summary>Keeps a text</summary>
		/// <param name="text">The text</param>
		public SecureString(string text)
		{
			data = Transform(Encoding.UTF8.GetBytes(text), true);
		}

		#endregion

		#region Public Properties

		/// <summary>Gets the text</summary>
		public string String
		{
			get { return Encoding.UTF8.GetString(Transform(data, false)); }
		}

		/// <summary>Gets the text's length</summary>
		public int Length
		{
			get { return this.String.Length; }
		}

		#endregion

		#region Public Methods

		/// <summary>Sets the key of the texts made and read from now on</summary>
		/// <param name="newKey">A 24-byte key</param>
		/// <param name="newIv">A 16-byte initialization vector</param>
		public static void SetKey(byte[] newKey, byte[] newIv)
		{
			key = newKey;
			iv = newIv;
		}

		/// <summary>Gets the text</summary>
		public static explicit operator string(SecureString value)
		{
			return value.String;
		}

		#endregion

		#region Private Methods

		private static byte[] Transform(byte[] input, bool encrypt)
		{
			using (Aes aes = Aes.Create())
			using (ICryptoTransform transform = encrypt ? aes.CreateEncryptor(key, iv) : aes.CreateDecryptor(key, iv))
			{
				return transform.TransformFinalBlock(input, 0, input.Length);
			}
		}

		#endregion
	}
}
