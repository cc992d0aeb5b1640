using System;

namespace CONVERT
{
    /// <summary>
    /// Byte order conversions between the device's big-endian data and the PC.
    /// </summary>
    public class Convert
    {
        /// <summary>
        /// Swaps the two bytes of a word: 0x1234 gives 0x3412.
        /// </summary>
        public ushort ReverseUInt16(ushort value)
        {
            return (ushort)((value >> 8) | (value << 8));
        }

        /// <summary>
        /// Swaps the four bytes of a double word: 0x12345678 gives 0x78563412.
        /// </summary>
        public uint ReverseUInt32(uint value)
        {
            return (value >> 24) | ((value >> 8) & 0x0000FF00) | ((value << 8) & 0x00FF0000) | (value << 24);
        }

        /// <summary>
        /// Reads a 24-bit big-endian number: 12 34 56 gives 0x123456.
        /// </summary>
        /// <param name="buffer">The source buffer.</param>
        /// <param name="offset">The offset of the first (most significant) byte.</param>
        public uint ReadINT24(byte[] buffer, uint offset)
        {
            return ((uint)buffer[offset] << 16) | ((uint)buffer[offset + 1] << 8) | buffer[offset + 2];
        }

        /// <summary>
        /// Writes the low 24 bits of value big-endian: 0x123456 gives 12 34 56.
        /// </summary>
        /// <param name="value">The number to write.</param>
        /// <param name="buffer">The target buffer.</param>
        /// <param name="offset">The offset of the first (most significant) byte.</param>
        public void WriteINT24(uint value, byte[] buffer, uint offset)
        {
            buffer[offset] = (byte)(value >> 16);
            buffer[offset + 1] = (byte)(value >> 8);
            buffer[offset + 2] = (byte)value;
        }

        /// <summary>
        /// The version word as 4 hex digits with a dot after the first two: 0x0123 gives "01.23".
        /// </summary>
        public string WordToVersionNumber(ushort word)
        {
            return String.Format("{0:X4}", word).Insert(2, ".");
        }
    }//class Convert
}//namespace
