// Stand-in for ConfigurationLibrary's CryptoString: AES with a fixed key, UTF-8 text in, Base64 text out; Decrypt throws on anything else.
using System;
using System.Security.Cryptography;
using System.Text;

namespace ConfigurationLibrary
{
    public static class CryptoString
    {
        static readonly byte[] Key = SHA256.HashData(Encoding.UTF8.GetBytes("CryptoString stand-in key"));
        static readonly byte[] IV = SHA256.HashData(Encoding.UTF8.GetBytes("CryptoString stand-in iv"))[..16];
        const string Mark = "CS1\n";

        public static string Encrypt(string text)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = Key;
                return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(Mark + text), IV));
            }
        }

        // The mark inside the cipher text tells this class's output from any other Base64 text.
        public static string Decrypt(string text)
        {
            byte[] data = Convert.FromBase64String(text);
            using (var aes = Aes.Create())
            {
                aes.Key = Key;
                string plain = Encoding.UTF8.GetString(aes.DecryptCbc(data, IV));
                if (!plain.StartsWith(Mark, StringComparison.Ordinal)) throw new CryptographicException("not a CryptoString text");
                return plain.Substring(Mark.Length);
            }
        }
    }
}
