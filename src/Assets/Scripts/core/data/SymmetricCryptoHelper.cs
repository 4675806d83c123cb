/*
 * Encrypts UTF-8 text with the algorithm type T under the key given to init, which must be called
 * first with a key length T accepts. Encrypt returns Base64 of the IV followed by the ciphertext.
 * Decrypt splits the first IV-length bytes back off and decrypts the rest with them.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace MileZa.Net
{
    // 对称加解密（密文为Base64文本）；每次加密一个新的随机IV，放在密文前面，解密时从那里读回
    public class SymmetricCryptoHelper<T> where T : SymmetricAlgorithm, new()
    {
        private byte[] m_bKey;

        public void init(byte[] key)
        {
            m_bKey = key;
        }

        public string Encrypt(string src)
        {
            byte[] data = Encoding.UTF8.GetBytes(src);
            using (T algorithm = Create())
            using (ICryptoTransform transform = algorithm.CreateEncryptor())
            {
                byte[] result = transform.TransformFinalBlock(data, 0, data.Length);
                // With Aes, for example, a 16-byte IV plus the 16-byte padded block of a 5-byte
                // string gives 32 bytes, or 44 Base64 characters.
                byte[] ivAndResult = new byte[algorithm.IV.Length + result.Length];
                algorithm.IV.CopyTo(ivAndResult, 0);
                result.CopyTo(ivAndResult, algorithm.IV.Length);
                return Convert.ToBase64String(ivAndResult);
            }
        }

        public string Decrypt(string src)
        {
            byte[] data = Convert.FromBase64String(src);
            using (T algorithm = Create())
            {
                byte[] iv = new byte[algorithm.IV.Length];
                Array.Copy(data, iv, iv.Length);
                using (ICryptoTransform transform = algorithm.CreateDecryptor(m_bKey, iv))
                {
                    return Encoding.UTF8.GetString(transform.TransformFinalBlock(data, iv.Length, data.Length - iv.Length));
                }
            }
        }

        private T Create()
        {
            T algorithm = new T();
            algorithm.Key = m_bKey;
            // Each instance gets a fresh random IV, which CreateEncryptor in Encrypt uses; Decrypt
            // passes the stored IV explicitly instead.
            algorithm.GenerateIV();
            return algorithm;
        }
    }
}
