/*
 * Hashes the UTF-8 bytes of text with SHA-512 or SHA-1 and returns the digest as lowercase hex,
 * formatting each byte with {0:x2}. This gives 128 characters for SHA-512 and 40 for SHA-1. The
 * same input always produces the same string, and null text throws.
 */
using System.Security.Cryptography;
using System.Text;

namespace CALSAFEN.Client.Libs.Util
{
    /// <summary>
    /// SHA512 해시
    /// </summary>
    public class SHA512Encryptor
    {
        public static string Encrypt(string text)
        {
            SHA512 shaM = new SHA512Managed();
            byte[] hashVal = shaM.ComputeHash(System.Text.Encoding.UTF8.GetBytes(text));
            StringBuilder sb = new StringBuilder();
            foreach (var tb in hashVal)
            {
                sb.AppendFormat("{0:x2}", tb);
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// SHA1 해시
    /// </summary>
    public class SHA1Encryptor
    {
        public static string Encrypt(string text)
        {
            SHA1 shaM = new SHA1Managed();
            byte[] hashVal = shaM.ComputeHash(System.Text.Encoding.UTF8.GetBytes(text));
            StringBuilder sb = new StringBuilder();
            foreach (var tb in hashVal)
            {
                sb.AppendFormat("{0:x2}", tb);
            }
            return sb.ToString();
        }

    }
}
