/*
 * Computes MD5 digests and returns them as lowercase hexadecimal strings. Each overload creates
 * and disposes its own MD5 instance, then passes the 16-byte digest to Compute for formatting.
 */
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Lorrorio.Backend
{
    public static class Cryptography
    {
        /// <summary>
        /// Hashes from the stream's current position to its end, and leaves the stream open for the
        /// caller.
        /// </summary>
        public static string MD5(Stream inputStream)
        {
            string hash = string.Empty;
            using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
            {
                hash = Compute(md5.ComputeHash(inputStream));
            }
            return hash;
        }

        public static string MD5(byte[] input)
        {
            string hash = string.Empty;
            using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
            {
                hash = Compute(md5.ComputeHash(input));
            }
            return hash;
        }

        /// <summary>
        /// The string is encoded as UTF-8 before hashing.
        /// </summary>
        public static string MD5(string input)
        {
            string hash = string.Empty;
            using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
            {
                hash = Compute(md5.ComputeHash(Encoding.UTF8.GetBytes(input)));
            }
            return hash;
        }

        /// <summary>
        /// Each byte becomes two digits, so 0x0A becomes "0a" and a 16-byte digest gives 32
        /// characters.
        /// </summary>
        private static string Compute(byte[] data)
        {
            StringBuilder sBuilder = new StringBuilder();
            for (int i = 0; i < data.Length; ++i)
            {
                sBuilder.Append(data[i].ToString("x2"));
            }
            return sBuilder.ToString();
        }
    }
}
