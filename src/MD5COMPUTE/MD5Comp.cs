using System;
using System.Security.Cryptography;

namespace MD5COMPUTE
{
    /// <summary>
    /// An area of a buffer covered by an MD5.
    /// </summary>
    public struct MD5Area
    {
        public int Start;
        public int Size;
    }//struct MD5Area

    /// <summary>
    /// Compares data with an MD5 given as hex text.
    /// </summary>
    public class MD5Comp
    {
        /// <summary>
        /// Tells whether data has changed.
        /// </summary>
        /// <param name="data">The data to check.</param>
        /// <param name="md5">The expected MD5 as 32 hex digits, in either case.</param>
        /// <returns>true when the MD5 of data differs from md5.</returns>
        public bool Compare(byte[] data, string md5)
        {
            using (MD5 hash = MD5.Create())
            {
                string dataMd5 = BitConverter.ToString(hash.ComputeHash(data)).Replace("-", string.Empty);
                return !string.Equals(dataMd5, md5, StringComparison.OrdinalIgnoreCase);
            }
        }
    }//class MD5Comp
}//namespace
