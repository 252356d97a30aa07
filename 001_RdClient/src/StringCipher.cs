/*
 * Encrypts and decrypts strings with AES in CBC mode. The key is derived from a pass phrase and
 * salt held in static fields, and the initialization vector also comes from a static field.
 * Encrypt turns UTF-8 text into Base64 ciphertext and Decrypt reverses it, so a round trip only
 * works when both use the same field values. Decrypt returns an empty string when decryption
 * itself fails.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

internal sealed class StringCipher
{
    private StringCipher()
    {
    }

    /// <summary>
    /// The pass phrase, salt, iteration count, hash name and vector below are shared by both
    /// directions. Changing any one of them stops earlier ciphertext from decrypting to its
    /// original text.
    /// </summary>
    private static string passPhrase = @"PASSPHRASE_PLACEHOLDER";
    private static int passwordIterations = 2;
    /// <summary>
    /// A key size of 256 bits gives 256 / 8 = 32 key bytes, which sets AES to a 256-bit key.
    /// </summary>
    private static int keySize = 256;
    private static string hashAlgorithm = "SHA1";
    private static string saltValue = @"SALT_PLACEHOLDER";
    /// <summary>
    /// The ASCII bytes of this string form the IV, so the string must encode to the 16-byte AES
    /// block size, or creating the transform throws.
    /// </summary>
    private static string initVector = @"IV_PLACEHOLDER16";

    internal static string Encrypt(string inputPassword)
    {
        return Encrypt<AesManaged>(inputPassword, passPhrase);
    }

    internal static string Decrypt(string inputValue)
    {
        return Decrypt<AesManaged>(inputValue, passPhrase);
    }

    /// <summary>
    /// Derives the key, encrypts the UTF-8 bytes through a CryptoStream into memory, and returns
    /// the result as Base64. With the default PKCS7 padding, an empty string still yields one
    /// 16-byte block, which is 24 Base64 characters.
    /// </summary>
    private static string Encrypt<TAlgorithm>(string gvUTF8EncryptString, string gvEncryptionKeyString)
        where TAlgorithm : SymmetricAlgorithm, new()
    {
        byte[] initVectorBytes = Encoding.ASCII.GetBytes(initVector);
        byte[] saltBytes = Encoding.ASCII.GetBytes(saltValue);
        byte[] gvUTF8SourceBytes = Encoding.UTF8.GetBytes(gvUTF8EncryptString);

        byte[] gvUTF8DestBytes;

        using (TAlgorithm symmetricAlgorithm = new TAlgorithm())
        {
            using (PasswordDeriveBytes passwordDeriveBytes = new PasswordDeriveBytes(gvEncryptionKeyString, saltBytes, hashAlgorithm, passwordIterations))
            {
                byte[] keyBytes = passwordDeriveBytes.GetBytes(keySize / 8);

                symmetricAlgorithm.Mode = CipherMode.CBC;
                using (ICryptoTransform encryptor = symmetricAlgorithm.CreateEncryptor(keyBytes, initVectorBytes))
                {
                    using (MemoryStream memoryStream = new MemoryStream())
                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                    {
                        cryptoStream.Write(gvUTF8SourceBytes, 0, gvUTF8SourceBytes.Length);
                        // FlushFinalBlock writes the padded last block; reading the memory stream
                        // before this call would miss that block.
                        cryptoStream.FlushFinalBlock();
                        gvUTF8DestBytes = memoryStream.ToArray();
                    }
                }
                symmetricAlgorithm.Clear();
            }
        }
        return Convert.ToBase64String(gvUTF8DestBytes);
    }

    private static string Decrypt<TAlgorithm>(string gvEncryptedString, string gvEncryptionKeyString)
        where TAlgorithm : SymmetricAlgorithm, new()
    {
        byte[] initVectorBytes = Encoding.ASCII.GetBytes(initVector);
        byte[] saltBytes = Encoding.ASCII.GetBytes(saltValue);
        // Base64 decoding happens outside the try, so malformed input throws FormatException
        // instead of returning an empty string.
        byte[] gvUTF8SourceBytes = Convert.FromBase64String(gvEncryptedString);
        byte[] gvUTF8DestBytes;
        int length = 0;

        using (TAlgorithm symmetricAlgorithm = new TAlgorithm())
        using (PasswordDeriveBytes passwordDeriveBytes = new PasswordDeriveBytes(gvEncryptionKeyString, saltBytes, hashAlgorithm, passwordIterations))
        {
            byte[] keyBytes = passwordDeriveBytes.GetBytes(keySize / 8);

            symmetricAlgorithm.Mode = CipherMode.CBC;
            ICryptoTransform decryptor = null;
            MemoryStream memoryStream = null;
            CryptoStream cryptoStream = null;
            try
            {
                try
                {
                    decryptor = symmetricAlgorithm.CreateDecryptor(keyBytes, initVectorBytes);
                    memoryStream = new MemoryStream(gvUTF8SourceBytes);
                    cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);
                    // The output buffer is as long as the ciphertext, and the padded ciphertext is
                    // never shorter than the plaintext it holds.
                    gvUTF8DestBytes = new byte[gvUTF8SourceBytes.Length];
                    // A single Read call is made. Length holds the count it returned, and only
                    // that many bytes are decoded at the end.
                    length = cryptoStream.Read(gvUTF8DestBytes, 0, gvUTF8DestBytes.Length);
                }
                catch (Exception)
                {
                    // Any failure while creating the transform or reading, such as bad padding
                    // from a wrong key, returns an empty string. The finally block still disposes
                    // whatever was created.
                    return string.Empty;
                }
            }
            finally
            {
                try
                {
                    if (cryptoStream != null)
                    {
                        cryptoStream.Dispose();
                        // Disposing the CryptoStream also disposes the memory stream under it, so
                        // that reference is dropped to skip a second dispose. Exceptions from this
                        // dispose are swallowed.
                        memoryStream = null;
                    }
                }
                catch (Exception)
                {
                }
                if (memoryStream != null)
                {
                    memoryStream.Dispose();
                }
                if (decryptor != null)
                {
                    decryptor.Dispose();
                }
            }
            symmetricAlgorithm.Clear();
        }
        return Encoding.UTF8.GetString(gvUTF8DestBytes, 0, length);
    }
}
