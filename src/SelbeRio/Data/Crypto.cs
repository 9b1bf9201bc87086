using System;
using System.Security.Cryptography;
using System.Text;
using SelbeRio.Interface;

namespace SelbeRio.Data
{
    /// <summary>
    /// Signatures for activation data and the encryption of DRM data and save files.
    /// The AES key is the SHA-256 of the product's activation secret.
    /// </summary>
    public class Crypto
    {
        private readonly byte[] key;

        public Crypto()
        {
            key = SHA256.HashData(Encoding.UTF8.GetBytes(ProductConfig.getInstance().ACTIVATION_SECRET));
        }

        /// <summary>
        /// HMAC-SHA256 of data under secret, as lowercase hex.
        /// </summary>
        public string SignActivation(string data, string secret)
        {
            return Convert.ToHexStringLower(HMACSHA256.HashData(Encoding.UTF8.GetBytes(secret), Encoding.UTF8.GetBytes(data)));
        }

        /// <summary>
        /// AES-CBC with a random IV; Base64 of the IV followed by the cipher text.
        /// </summary>
        public string DRMEncrypt(string plainText)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                byte[] iv = aes.IV;
                byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), iv);
                byte[] result = new byte[iv.Length + cipher.Length];
                iv.CopyTo(result, 0);
                cipher.CopyTo(result, iv.Length);
                return Convert.ToBase64String(result);
            }
        }

        /// <summary>
        /// The inverse of DRMEncrypt.
        /// </summary>
        public string DRMDecrypt(string encrypted)
        {
            byte[] data = Convert.FromBase64String(encrypted);
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                int ivLength = aes.BlockSize / 8;
                byte[] plain = aes.DecryptCbc(new ReadOnlySpan<byte>(data, ivLength, data.Length - ivLength), new ReadOnlySpan<byte>(data, 0, ivLength));
                return Encoding.UTF8.GetString(plain);
            }
        }
    }
}
