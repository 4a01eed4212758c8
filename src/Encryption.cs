using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Encryption of saved values. The key must be 16 characters (AES-128). The result is Base64 of a
/// random IV followed by the cipher text, so PlayerPrefs can hold it as a string.
/// </summary>
public static class Encryption
{
    public static string EncryptString(string text, string key)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = Encoding.UTF8.GetBytes(key);
            aes.GenerateIV();
            byte[] plain = Encoding.UTF8.GetBytes(text);
            byte[] cipher = aes.EncryptCbc(plain, aes.IV);
            byte[] all = new byte[aes.IV.Length + cipher.Length];
            aes.IV.CopyTo(all, 0);
            cipher.CopyTo(all, aes.IV.Length);
            return Convert.ToBase64String(all);
        }
    }

    /// <summary>
    /// Throws on text that is not Base64, too short, or not encrypted under this key (callers catch
    /// it or TryParse the result).
    /// </summary>
    public static string DecryptString(string text, string key)
    {
        byte[] all = Convert.FromBase64String(text);
        using (Aes aes = Aes.Create())
        {
            aes.Key = Encoding.UTF8.GetBytes(key);
            byte[] iv = all[..16];
            return Encoding.UTF8.GetString(aes.DecryptCbc(all[16..], iv));
        }
    }

    /// <summary>
    /// XORs each character of text with the key's characters in turn; applying it twice gives the
    /// text back. An empty key leaves the text as it is.
    /// </summary>
    public static string XorEncryptDecrypt(string text, string key)
    {
        if (string.IsNullOrEmpty(key))
        {
            return text;
        }
        StringBuilder result = new StringBuilder(text.Length);
        for (int i = 0; i < text.Length; i++)
        {
            result.Append((char)(text[i] ^ key[i % key.Length]));
        }
        return result.ToString();
    }
}
