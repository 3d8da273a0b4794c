using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Crypto helpers for remote data. Encrypted remote data is not supported here: the shipped configs
/// set isUsingEncryption to false, and decrypting refuses.
/// </summary>
public class SollerioCrypto
{
    public string DecryptFromBase64String(string input)
    {
        throw new NotSupportedException("Encrypted remote data is not supported; set isUsingEncryption to false.");
    }

    /// <summary>
    /// The MD5 hash of the text's UTF-8 bytes as 32 lowercase hex digits.
    /// </summary>
    public string Md5Sum(string input)
    {
        using (MD5 md5 = MD5.Create())
        {
            byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
            StringBuilder sb = new StringBuilder(hash.Length * 2);
            foreach (byte b in hash)
                sb.Append(b.ToString("x2"));
            return sb.ToString();
        }
    }
}
