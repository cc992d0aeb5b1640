namespace CRCCOMPUTE
{
    /// <summary>
    /// This class is used to calculate and get a CRC-32 checksum
    /// </summary>
    public class CRC32
    {
        private uint _checksum;
        private uint[] _arrTable;
        private const int TABLE_SIZE = 256;

        /// <summary>
        /// Constructor for CRC-32
        /// </summary>
        public CRC32()
        {
            LoadTable();
            _checksum = 0;
        }

        /// <summary>
        /// This method is used to reverse bits
        /// </summary>
        /// <param name="value">Number of which to reverse bits</param>
        /// <param name="size">Number of bits in value</param>
        /// <returns>Number with reversed bits</returns>
        private uint Reflect(uint value, byte size)
        {
            uint y = 0;
            for (byte x = 1; x <= size; x++)
            {
                // Moves bit x-1 of value to bit size-x, so Reflect(1, 8) gives 0x80.
                if( 0 != (value & 1) )
                {
                    y +=(uint) 1 << size - x;
                }
                value >>= 1;
            }
            return y;
        }

        /// <summary>
        /// Method used to load table of uints, for faster calculation
        /// </summary>
        private void LoadTable()
        {
            uint polynomial = 0x04c11db7;
            _arrTable = new uint[TABLE_SIZE];
            
            for (uint i = 0; i < TABLE_SIZE; i++)
            {
                // Each entry is built MSB-first from the bit-reversed index, then reversed back by
                // the Reflect after the inner loop, which gives the LSB-first table used by AddZone.
                _arrTable[ i ] = Reflect( i, 8 ) << 24;
                for (int j = 0; j< 8; j++)
                {
                    _arrTable[ i ] = ( _arrTable[ i ] << 1 ) ^ ( ( ( _arrTable[ i ] & 0x80000000 ) != 0x00 ) ? polynomial : 0 );
                }
                _arrTable[ i ] = Reflect( _arrTable[ i ], 32 );
            }
        }

        /// <summary>
        /// Method for adding a byte array to calculate crc from
        /// </summary>
        /// <param name="arr">byte array</param>
        /// <param name="start">not used; bytes are read from index 0</param>
        /// <param name="size">number of bytes to read</param>
        public void AddZone( byte[] arr, uint start, uint size )
        {
            // Complementing on entry and again on exit lets separate calls continue one running
            // checksum; starting from 0, the first call begins at 0xFFFFFFFF.
            _checksum = ~_checksum;
            uint i = 0;
            // Reads arr[0] to arr[size - 1], so a size larger than the array throws.
            while ( i < size )
            {
                // Mixes the low byte of the running value with the next data byte to pick one of
                // the 256 table entries, so the index always stays within 0 to 255.
                _checksum = ( _checksum >> 8 ) ^ _arrTable[ ( ( byte )( _checksum & 0xFF ) ) ^ arr[i] ];
                i++;
            }
            _checksum = ~_checksum;
        }

        /// <summary>
        /// Method to get calculated checksum
        /// </summary>
        /// <returns>Checksum</returns>
        public uint GetChecksum()
        {
            return _checksum;
        }

        /// <summary>
        /// Calculates the CRC-32 of a whole byte array (the zlib CRC-32).
        /// </summary>
        /// <param name="data">byte array</param>
        /// <returns>Checksum</returns>
        public uint Calculate(byte[] data)
        {
            _checksum = 0;
            AddZone(data, 0, (uint)data.Length);
            return GetChecksum();
        }
    }
}
