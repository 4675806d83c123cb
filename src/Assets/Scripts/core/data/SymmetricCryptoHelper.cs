using System;
using System.Security.Cryptography;
using System.Text;

namespace MileZa.Net
{
    // 对称加解密（密文为Base64文本）；IV取自密钥，重启后仍能解开以前保存的数据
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
                return Convert.ToBase64String(transform.TransformFinalBlock(data, 0, data.Length));
            }
        }

        public string Decrypt(string src)
        {
            byte[] data = Convert.FromBase64String(src);
            using (T algorithm = Create())
            using (ICryptoTransform transform = algorithm.CreateDecryptor())
            {
                return Encoding.UTF8.GetString(transform.TransformFinalBlock(data, 0, data.Length));
            }
        }

        private T Create()
        {
            T algorithm = new T();
            algorithm.Key = m_bKey;
            byte[] iv = new byte[algorithm.BlockSize / 8];
            Array.Copy(m_bKey, iv, Math.Min(iv.Length, m_bKey.Length));
            algorithm.IV = iv;
            return algorithm;
        }
    }
}
