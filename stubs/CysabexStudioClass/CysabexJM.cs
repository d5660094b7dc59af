// Stand-in for the maker's CysabexStudioClass.CysabexJM: MD5 hashing and a reversible cipher of its own
// (XOR with the key's MD5 stream, Base64 text). Not the maker's algorithm.
using System;
using System.Security.Cryptography;
using System.Text;

namespace CysabexStudioClass
{
    public class CysabexJM
    {
        /// <summary>
        /// MD5 of the UTF-8 text as 32 hex characters, upper case when upper is true.
        /// </summary>
        public static string MD5String(string text, bool upper)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? ""));
                string hex = BitConverter.ToString(hash).Replace("-", "");
                return upper ? hex : hex.ToLowerInvariant();
            }
        }

        /// <summary>
        /// Encrypts text with key.
        /// </summary>
        public static string JMout(string text, string key)
        {
            if (text == null)
            {
                return null;
            }
            return Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(text), key));
        }

        /// <summary>
        /// Decrypts what JMout made with the same key.
        /// </summary>
        public static string JMin(string text, string key)
        {
            if (text == null)
            {
                return null;
            }
            return Encoding.UTF8.GetString(Xor(Convert.FromBase64String(text), key));
        }

        private static byte[] Xor(byte[] data, string key)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] block = Encoding.UTF8.GetBytes(key ?? "");
                byte[] res = new byte[data.Length];
                for (int i = 0; i < data.Length; i++)
                {
                    if (i % 16 == 0)
                    {
                        block = md5.ComputeHash(Combine(block, BitConverter.GetBytes(i)));
                    }
                    res[i] = (byte)(data[i] ^ block[i % 16]);
                }
                return res;
            }
        }

        private static byte[] Combine(byte[] a, byte[] b)
        {
            byte[] r = new byte[a.Length + b.Length];
            a.CopyTo(r, 0);
            b.CopyTo(r, a.Length);
            return r;
        }
    }
}
