using System.Security.Cryptography;
using System.Text;

namespace LANNELIO.Database
{
    /// <summary>
    /// One-way hash (hardware ids, passwords) and two-way encryption (licence file, activation keys,
    /// stored passwords). Two-way texts are AES encrypted and written as hex; the same text and key
    /// always give the same result, so an encrypted password can be compared with a stored one.
    /// </summary>
    public static class ServerEncryption
    {
        /// <summary>The key the settings passwords are stored with; a null or empty key means this one.</summary>
        private const string DefaultKey = "<ENCRYPTION_KEY>";

        public static string EncryptOneWay(string text)
        {
            using var sha = SHA256.Create();
            return GetHexStr(sha.ComputeHash(GetBytes(text)));
        }

        public static string EncryptTwoWay(string text, string? key = null)
        {
            using var aes = CreateAes(key);
            using var encryptor = aes.CreateEncryptor();
            var plain = GetBytes(text);
            return GetHexStr(encryptor.TransformFinalBlock(plain, 0, plain.Length));
        }

        /// <exception cref="FormatException">The text is no hex string.</exception>
        /// <exception cref="CryptographicException">The text was not encrypted with this key.</exception>
        public static string Decrypt(string text, string? key = null)
        {
            if (text.Length % 2 != 0)
                throw new FormatException("Encrypted text has an odd length.");
            var cipher = new byte[text.Length / 2];
            for (int i = 0; i < cipher.Length; i++)
                cipher[i] = Convert.ToByte(text.Substring(i * 2, 2), 16);

            using var aes = CreateAes(key);
            using var decryptor = aes.CreateDecryptor();
            return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
        }

        public static string GetHexStr(byte[] bytes) => string.Concat(bytes.Select(b => b.ToString("X2")));

        public static byte[] GetBytes(string text) => Encoding.UTF8.GetBytes(text ?? string.Empty);

        private static Aes CreateAes(string? key)
        {
            var keyBytes = GetBytes(string.IsNullOrEmpty(key) ? DefaultKey : key);
            var aes = Aes.Create();
            using (var sha = SHA256.Create())
                aes.Key = sha.ComputeHash(keyBytes);
            using (var md5 = MD5.Create())
                aes.IV = md5.ComputeHash(keyBytes);
            return aes;
        }
    }
}
