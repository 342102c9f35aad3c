/*
 * Encrypt turns the text into UTF-8 bytes, encrypts them with AES in CBC mode and returns Base64;
 * Decrypt undoes these steps in reverse order. Both build the cipher through CreateAes, so the
 * same key and IV are used each time.
 */
using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Encrypts the credentials kept in the player's preferences; an empty text decrypts to empty.
/// </summary>
internal static class StringUtil
{
    static readonly byte[] Key = SHA256.HashData(Encoding.UTF8.GetBytes("StringUtil credentials"));

    public static string Encrypt(string text)
    {
        using (Aes aes = CreateAes())
            return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV));
    }

    public static string Decrypt(string text)
    {
        if (string.IsNullOrEmpty(text))
            return string.Empty;
        // Text that is not valid Base64 throws FormatException, and bad length or padding makes
        // DecryptCbc throw CryptographicException.
        using (Aes aes = CreateAes())
            return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(text), aes.IV));
    }

    static Aes CreateAes()
    {
        Aes aes = Aes.Create();
        aes.Key = Key;
        aes.IV = new byte[16];
        return aes;
    }
}
