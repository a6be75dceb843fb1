using System;
using System.Security.Cryptography;
using System.Text;

namespace Utility
{
    /// <summary>
    /// AES-128 over text. The key text is hashed to the 16-byte key (MD5 gives exactly 128 bits),
    /// each encryption draws a fresh IV, and the result is Base64 of the IV followed by the cipher.
    /// Null or empty text is passed through unchanged, so a field never written reads back as it was.
    /// </summary>
    public static class AES
    {
        /// <summary>
        /// The key of the keyless overloads.
        /// </summary>
        private const string defaultKey = "Utility.AES.DefaultKey";

        public static string AESEncrypt128(string plain)
        {
            return AESEncrypt128(plain, defaultKey);
        }

        public static string AESDecrypt128(string cipher)
        {
            return AESDecrypt128(cipher, defaultKey);
        }

        public static string AESEncrypt128(string plain, string key)
        {
            if (string.IsNullOrEmpty(plain))
            {
                return plain;
            }
            using (Aes aes = Create(key))
            {
                byte[] data = aes.EncryptCbc(Encoding.UTF8.GetBytes(plain), aes.IV);
                byte[] result = new byte[aes.IV.Length + data.Length];
                aes.IV.CopyTo(result, 0);
                data.CopyTo(result, aes.IV.Length);
                return Convert.ToBase64String(result);
            }
        }

        public static string AESDecrypt128(string cipher, string key)
        {
            if (string.IsNullOrEmpty(cipher))
            {
                return cipher;
            }
            byte[] data = Convert.FromBase64String(cipher);
            using (Aes aes = Create(key))
            {
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                return Encoding.UTF8.GetString(aes.DecryptCbc(new ReadOnlySpan<byte>(data, iv.Length, data.Length - iv.Length), iv));
            }
        }

        private static Aes Create(string key)
        {
            Aes aes = Aes.Create();
            aes.Key = MD5.HashData(Encoding.UTF8.GetBytes(key));
            return aes;
        }
    }
}
