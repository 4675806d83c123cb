/*
 * Hashes a string's UTF-8 bytes with one shared MD5 instance and returns the digest as lowercase
 * hex.
 */
using System.Security.Cryptography;
using System.Text;

public class DigestTools
{
    public DigestTools()
    {
    }

    private static readonly MD5 md5 = MD5.Create();

    public static string GetMD5(string src)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(src);
        byte[] hashValue = md5.ComputeHash(bytes);
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < hashValue.Length; i++)
        {
            // "x2" writes two hex digits per byte, so the 16-byte digest yields 32 characters.
            builder.Append(hashValue[i].ToString("x2"));
        }
        return builder.ToString();
    }
}
