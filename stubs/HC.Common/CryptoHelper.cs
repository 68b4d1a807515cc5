// Stand-in for HC.Common.Helpers.CryptoHelper, Hosting Controller's shared library.
// Decrypts what `openssl enc -aes-256-cbc -pbkdf2 -a -A -pass pass:<key>` makes:
// Base64 of "Salted__", an 8-byte salt and the ciphertext; key and IV from PBKDF2-HMAC-SHA256, 10,000 iterations.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace HC.Common.Helpers
{
    public static class CryptoHelper
    {
        public static string Decrypt(string cipherText, string key)
        {
            byte[] data = Convert.FromBase64String(cipherText);
            byte[] salt = new byte[8];
            Array.Copy(data, 8, salt, 0, 8);
            using (Rfc2898DeriveBytes kdf = new Rfc2898DeriveBytes(key, salt, 10000, HashAlgorithmName.SHA256))
            using (Aes aes = Aes.Create())
            {
                byte[] keyIv = kdf.GetBytes(48);
                aes.Key = keyIv.Take(32).ToArray();
                aes.IV = keyIv.Skip(32).ToArray();
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    byte[] plain = decryptor.TransformFinalBlock(data, 16, data.Length - 16);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }
    }
}
