/*
 * Stores PlayerPrefs strings under the uppercase hex MD5 of their key, with values DES-encrypted
 * under a password. Encrypt picks a random IV, derives an 8-byte key from the password with PBKDF2
 * using the IV as salt, and returns base64 of the IV followed by the ciphertext; TryDecrypt reads
 * those 8 bytes back to rebuild the same key.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class SecurePlayerPrefs
{
    
    public static void SetString(string key, string value, string password)
    {
        DESEncryption encryption = new DESEncryption();
        string md5 = GenerateMD5(key);
        // Encrypt throws on a null value or an empty password, and the pref is then not written.
        string str = encryption.Encrypt(value, password);
        PlayerPrefs.SetString(md5, str);
    }
    
    public static string GetString(string key, string password)
    {
        string md5 = GenerateMD5(key);
        if (PlayerPrefs.HasKey(md5))
        {
            DESEncryption encryption = new DESEncryption();
            string cipherText = PlayerPrefs.GetString(md5);
            string decryptedString;
            // The success flag is not checked, so a wrong password or corrupt data returns an
            // empty string, the same as a missing key.
            encryption.TryDecrypt(cipherText, password, out decryptedString);
            return decryptedString;
        }

        return string.Empty;
    }

    public static string GetString(string key, string defaultValue, string password)
    {
        // The default is used only for a missing key; a stored value that fails to decrypt still
        // comes back empty.
        if (HasKey(key))
        {
            return GetString(key, password);
        }

        return defaultValue;
    }

    public static bool HasKey(string key)
    {
        string md5 = GenerateMD5(key);
        return PlayerPrefs.HasKey(md5);
    }
    
    private static string GenerateMD5(string text)
    {
        MD5 md5 = MD5.Create();
        byte[] inputBytes = Encoding.UTF8.GetBytes(text);
        byte[] hash = md5.ComputeHash(inputBytes);
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            // X2 gives two uppercase hex digits per byte, so the 16-byte hash becomes a
            // 32-character name.
            sb.Append(hash[i].ToString("X2"));
        }

        return sb.ToString();
    }
}


public class DESEncryption : IEncryption
{
    private const int Iterations = 1000;

    public string Encrypt(string plainText, string password)
    {
        if (plainText == null)
            throw new ArgumentNullException("plainText");
        if (string.IsNullOrEmpty(password))
            throw new ArgumentNullException("password");

        DESCryptoServiceProvider crypto = new DESCryptoServiceProvider();
        crypto.GenerateIV();

        Rfc2898DeriveBytes keyGenerator = new Rfc2898DeriveBytes(password, crypto.IV, Iterations);
        byte[] key = keyGenerator.GetBytes(8);

        using (MemoryStream ms = new MemoryStream())
        using (CryptoStream cryptoStream = new CryptoStream(ms, crypto.CreateEncryptor(key, crypto.IV), CryptoStreamMode.Write))
        {
            // The IV goes to the raw stream ahead of any ciphertext, unencrypted, so it forms the
            // first 8 bytes.
            ms.Write(crypto.IV, 0, crypto.IV.Length);
            byte[] bytes = Encoding.UTF8.GetBytes(plainText);
            cryptoStream.Write(bytes, 0, bytes.Length);
            cryptoStream.FlushFinalBlock();
            // Read only after FlushFinalBlock, which writes the last padded block.
            return Convert.ToBase64String(ms.ToArray());
        }
    }

    public bool TryDecrypt(string cipherText, string password, out string plainText)
    {
        if (string.IsNullOrEmpty(cipherText) || string.IsNullOrEmpty(password))
        {
            plainText = string.Empty;
            return false;
        }
        
        try
        {
            byte[] bytes = Convert.FromBase64String(cipherText);
            using (MemoryStream ms = new MemoryStream(bytes))
            {
            	DESCryptoServiceProvider crypto = new DESCryptoServiceProvider();
                byte[] ivBytes = new byte[8];
                // The first 8 bytes are the IV written by Encrypt; the rest is ciphertext.
                ms.Read(ivBytes, 0, ivBytes.Length);
                Rfc2898DeriveBytes keyGenerator = new Rfc2898DeriveBytes(password, ivBytes, Iterations);
                byte[] key = keyGenerator.GetBytes(8);

                using (CryptoStream cryptoStream = new CryptoStream(ms, crypto.CreateDecryptor(key, ivBytes), CryptoStreamMode.Read))
                using (StreamReader srDecrypt = new StreamReader(cryptoStream))
               {
                    plainText = srDecrypt.ReadToEnd();
                    return true;
                }
            }
        }
        catch (Exception e)
        {
            // Bad base64 or a failed decryption lands here and yields false with an empty string.
            Console.WriteLine(e);
            plainText = string.Empty;
            return false;
        }
    }
}
