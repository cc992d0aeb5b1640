//
// Project      : PIN WRITER.
// Description  : Log Decoder.
// 
//

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Data;
using Ionic;
using PWGResources;
using PWGBACKUPDEFS;
using CONVERT;

namespace PWGPUBLICLOG
{
    /// <summary>
    /// Log handler base class. It implements methods to extract and decode the buffer received from the device.
    /// </summary>
    /// <remarks></remarks>
    public class PWGLog
    {

        #region "COSTANTS"

        /// <summary>
        /// DecodeSessions tests the first line of each decoded record against this text, and that
        /// line starts with the time, hence a Contains test rather than equality.
        /// </summary>
        protected const string START_SESSION_RECORD = "JP6 Boot start";

        #endregion


        #region "VARIABLES"

        // This struct contains all the heder information parsed from the downloaded buffer
        protected s_LOG_HEADER Header = new s_LOG_HEADER();


        // This struct contains all the data extracted from the file once the download is completed
        protected s_LOG LogData = new s_LOG();

        // This list contains all the records from the eeprom
        protected ICollection<s_EEPROM_RECORD> RecordList = new List<s_EEPROM_RECORD>();

        // This structure contains the information parsed from the vehicle description
        protected s_ECU_DESC ECUDescInfo = new s_ECU_DESC();

        // This objet handles all the different conversions needed to get information out of the extracted buffers
        protected CONVERT.Convert CNV = new CONVERT.Convert();

        // Stores 4 bytes needed to decode the headers. They are extracted from the buffer..
        protected byte[] microKey = null;

        #endregion


        #region "METODI"

        /// <summary>
        /// Xors the buffer.
        /// </summary>
        /// <param name="SrcBuffer">The SRC buffer.</param>
        /// <param name="SrcOffset">The SRC offset.</param>
        /// <param name="Length">The length.</param>
        /// <param name="Key">The key.</param>
        /// <param name="ExcludedKeys">The excluded keys.</param>
        /// <param name="DstBuffer">The DST buffer.</param>
        /// <param name="DstOffset">The DST offset.</param>
        /// <remarks></remarks>
        /// The "Xor" function is used to decode the headers and the buffer information. Usually, the key value used to decrypt the information is 60
        /// but there's a specific set op values, not to be decrypted.
        protected void XorBuffer(byte[] SrcBuffer, uint SrcOffset, uint Length, byte Key, byte[] ExcludedKeys, byte[] DstBuffer, uint DstOffset)
        {
            // Each byte in range is XORed with Key unless it is one of ExcludedKeys, in which case
            // it is copied unchanged; a null or empty ExcludedKeys XORs every byte. Example with
            // Key 0x3C: 0x41 becomes 0x7D, and with ExcludedKeys {0x00, 0xFF} a 0x00 stays 0x00.
            // Any index past either array throws.
            ulong i;
            for (i = 0; i < Length; ++i)
            {
                // The eccluded key list is not present
                if (ExcludedKeys == null || ExcludedKeys.Length == 0)
                    DstBuffer[DstOffset + i] = (byte)(SrcBuffer[SrcOffset + i] ^ Key);
                else
                {
                    if (Array.IndexOf(ExcludedKeys, SrcBuffer[SrcOffset + i]) < 0)
                        DstBuffer[DstOffset + i] = (byte)(SrcBuffer[SrcOffset + i] ^ Key);
                    else
                        DstBuffer[DstOffset + i] = SrcBuffer[SrcOffset + i];
                }
            }
        }

        /// <summary>
        /// Decodes the header.
        /// </summary>
        /// <param name="Data">The data.</param>
        /// <remarks></remarks>
        protected void DecodeHeader(byte[] Data)
        {
            // Works on a local copy of the first LOG_HEADER_OFFSET.SIZE bytes. The version byte is
            // taken before decoding, then bytes 1 to 31 are decoded from Data into the copy.
            byte[] locHeader = new byte[(int)LOG_HEADER_OFFSET.SIZE];
            Array.Copy(Data, 0, locHeader, 0, (int)LOG_HEADER_OFFSET.SIZE);


            // Read the firmware version, then decode the rest of the header
            Header.Version = locHeader[(int)LOG_HEADER_OFFSET.VERSION];
            // Version 0 headers leave bytes equal to 0x00 or 0xFF as stored; other versions XOR
            // all 31 bytes.
            if (Header.Version == 0)
                XorBuffer(Data, 1, 31, 0x3C, new byte[] { 0x00, 0xFF }, locHeader, 1);
            else
                XorBuffer(Data, 1, 31, 0x3C, null, locHeader, 1);


            // Decode inner part
            DecodeHeaderSection(locHeader, ref Header.EEprom, (uint)LOG_HEADER_OFFSET.EEPROM_SIZE, (int)LOG_HEADER_OFFSET.EEPROM_CRC16);
            // The Backup, History and Micro sizes are kept even though those sections are not
            // decoded, because Decode adds them up to locate the ECU description.
            DecodeHeaderSection(locHeader, ref Header.Backup, (uint)LOG_HEADER_OFFSET.BACKUP_SIZE, (int)LOG_HEADER_OFFSET.BACKUP_CRC16);
            DecodeHeaderSection(locHeader, ref Header.History, (uint)LOG_HEADER_OFFSET.HISTORY_SIZE, (int)LOG_HEADER_OFFSET.HISTORY_CRC16);
            DecodeHeaderSection(locHeader, ref Header.Micro, (uint)LOG_HEADER_OFFSET.MICRO_SIZE, (int)LOG_HEADER_OFFSET.MICRO_CRC16);
            DecodeHeaderSection(locHeader, ref Header.ECUDesc, (uint)LOG_HEADER_OFFSET.ECUDESC_SIZE, (int)LOG_HEADER_OFFSET.ECUDESC_CRC16);
            DecodeHeaderSection(locHeader, ref Header.TestData, (uint)LOG_HEADER_OFFSET.TESTDATA_SIZE, (int)LOG_HEADER_OFFSET.TESTDATA_CRC16);

            // Store the key values for the decype of the data sections
            microKey = new byte[4];
            // microKey takes decoded header bytes 4 and 5, then bytes 9 and 10, or the fixed pair
            // 0x2F, 0xCD when both of those are zero. It is rebuilt on every DecodeHeader call.
            microKey[0] = locHeader[4];
            microKey[1] = locHeader[5];
            if (locHeader[9] == 0 && locHeader[10] == 0)
            {
                microKey[2] = 0x2F;
                microKey[3] = 0xCD;
            }
            else
            {
                microKey[2] = locHeader[9];
                microKey[3] = locHeader[10];
            }


        }

        /// <summary>
        /// Decodes the header section.
        /// </summary>
        /// <param name="locHeader">The loc header.</param>
        /// <param name="Section">The section.</param>
        /// <param name="size_offset">The size_offset.</param>
        /// <param name="crc16_offset">The crc16_offset.</param>
        /// <remarks></remarks>
        private void DecodeHeaderSection(byte[] locHeader, ref s_LOG_HEADER_SECTION Section, uint size_offset, int crc16_offset)
        {
            // Size is a 24-bit value; the CRC is read with BitConverter and then passed through
            // ReverseUInt16.
            Section.Size = CNV.ReadINT24(locHeader, size_offset);
            Section.CRC16 = CNV.ReverseUInt16(BitConverter.ToUInt16(locHeader, crc16_offset));

            // A section is absent when both fields are all ones or the CRC is zero. Its Size is
            // then forced to 0, which keeps the offset sums in Decode correct.
            if ((Section.CRC16 == 0xFFFF && Section.Size == 0xFFFFFF) || Section.CRC16 == 0)
                Section.Present = false;
            else
                Section.Present = true;

            if (!Section.Present)
                Section.Size = 0;
        }

        /// <summary>
        /// Sections decoder
        /// </summary>
        /// <param name="Data"></param>
        /// <param name="Offset"></param>
        /// <param name="compSize"></param>
        /// <param name="decodedData"></param>
        /// <remarks></remarks>
        protected void DecodeSection(byte[] Data, uint Offset, uint compSize, ref byte[] decodedData)
        {
            // The section layout at LOG_HEADER_OFFSET.SIZE + Offset is 8 XOR-coded bytes, whose
            // first three give the decompressed size, followed by compSize - 8 XOR-coded zlib
            // bytes. compSize therefore counts those 8 bytes.
            byte[] locBuf = new byte[8];

            XorBuffer(Data, (uint)LOG_HEADER_OFFSET.SIZE + Offset, 8, 0x3C, null, locBuf, 0);
            uint origSize = CNV.ReadINT24(locBuf, 0);

            byte[] buffSrc = new byte[compSize - 8];

            XorBuffer(Data, (uint)LOG_HEADER_OFFSET.SIZE + Offset + 8, compSize - 8, 0x3C, null, buffSrc, 0);

            // decodedData is replaced by a new array of the decompressed size; the caller's
            // earlier array is not reused.
            decodedData = new byte[origSize];

            Ionic.Zlib.ZlibStream Decompressor = new Ionic.Zlib.ZlibStream(new MemoryStream(buffSrc), Ionic.Zlib.CompressionMode.Decompress);

            Decompressor.Read(decodedData, 0, decodedData.Length);
        }

        /// <summary>
        /// Decodes the downloaded buffer
        /// </summary>
        /// <param name="Data"></param>
        /// <param name="addBadRecords"></param>
        /// <remarks></remarks>
        public virtual void Decode(byte[] Data, bool addBadRecords)
        {
            // Find and decode the header
            DecodeHeader(Data);

            // Decode all the section where present
            if (Header.EEprom.Present)
            {
                // EEprom is read at offset 0, the first section after the header. DecodeLogRecords
                // then rebuilds RecordList from it, and DecodeSessions reads that list, so Decode
                // must run before DecodeSessions.
                DecodeSection(Data, 0, Header.EEprom.Size, ref LogData.EEprom);
                DecodeLogRecords(LogData.EEprom, addBadRecords);
            }
            if (Header.ECUDesc.Present)
            {
                // The ECU description follows the EEprom, Backup, History and Micro sections, so
                // its start is the header size plus their sizes, with 0 for any absent one. It is
                // only XOR-decoded, not decompressed.
                LogData.ECUDesc = new byte[(int)Header.ECUDesc.Size];
                XorBuffer(Data, (uint)LOG_HEADER_OFFSET.SIZE + Header.EEprom.Size + Header.Backup.Size + Header.History.Size + Header.Micro.Size, Header.ECUDesc.Size, 0x3C, null, LogData.ECUDesc, 0);
                // A buffer of all 0xFF is treated as blank, and ECUDescInfo keeps whatever value
                // it had before.
                if (Array.TrueForAll(LogData.ECUDesc, x => x == 0xFF) == false)
                {
                    PWGBACKUPDEFS.PWGSTRUCTURE PWGSTRUCT = new PWGSTRUCTURE();
                    PWGSTRUCT.BufferToVehicleInfo(LogData.ECUDesc, 0, ref ECUDescInfo);
                }
            }
        }

        /// <summary>
        /// Decodes all the records that compose the buffer items.
        /// </summary>
        /// <param name="EEprom"></param>
        private void DecodeLogRecords(byte[] EEprom, bool addBadRecords)
        {
            // Walks down from offset 4092 in 4-byte steps, passing each 32-bit word through
            // ReverseUInt32. It stops at the first word that is not 0xFFFFFFFF and takes that
            // value as the point where the ring of records resumes.
            RecordList.Clear(); // Cancella tutti gli elementi della lista
            int iEepromRitorn = 4092;
            uint uLastFrameOff;
            do
            {
                uLastFrameOff = CNV.ReverseUInt32(BitConverter.ToUInt32(EEprom, iEepromRitorn));
                iEepromRitorn -= 4;
            } while ((uLastFrameOff == 0xFFFFFFFF) && (iEepromRitorn > 0));

            // Records occupy offsets 4096 to 4194304 (4096 + 4190208), so the decoded EEprom must
            // be at least that long.
            int TotalRecordSize = 4190208;

            byte[] orderedRecord = new byte[TotalRecordSize];
            // The records fill the section from 4096 to its end (4096 + TotalRecordSize); those from
            // uLastFrameOff on come first, then those from 4096 up to it.
            Array.Copy(EEprom, uLastFrameOff, orderedRecord, 0, (TotalRecordSize + 4096 - uLastFrameOff));
            // Unrolls the ring so the search can run straight through. Example: with uLastFrameOff
            // 10000, the 4184304 bytes from 10000 go first, and the 5904 bytes from 4096 follow at
            // 4184304.
            Array.Copy(EEprom, 4096, orderedRecord, TotalRecordSize + 4096 - uLastFrameOff, uLastFrameOff - 4096);

            // Setup the rough byte sequence to search for the records
            byte[] rawSeq = new byte[] {0x55, 0xAA };
            int StartOffset = 0;

            // Literally looks for syncs
            while (true)
            {
                // A record is 0x55 0xAA, a length byte at LENGTH, then data, a checksum byte at
                // FoundAt+RecordLeng+2, and the footer 0x55 0xBB at FoundAt+RecordLeng+3.
                int FoundAt = FindSequence(orderedRecord, StartOffset, orderedRecord.Length, rawSeq); //Search for the raw sequence vs. the eeprom in question
                                                                                                      // Quit if not found
                if (FoundAt < 0) return;

                // Find our record's length [1Byte]
                int RecordLeng = orderedRecord[FoundAt + (int)EEPROM_RECORD_OFFSET.LENGTH];
                // Verify that the record's footer [2bytes] follows the data
                int NextRecord = FoundAt + RecordLeng + 3;
                // Example: RecordLeng 6 puts the footer at FoundAt+9. The bytes
                // FoundAt+2..FoundAt+7 are summed against the checksum at FoundAt+8, and the
                // search resumes at FoundAt+11, just past the footer.
                if (orderedRecord[NextRecord] == (byte)0x55 && orderedRecord[NextRecord + 1]==(byte)0xBB)
                {
                    // Correct
                    // The length counts its own byte, the flag and the time, so it is at least 6; a
                    // shorter one is bad.
                    if (RecordLeng >= 6 && ValidateChecksum(orderedRecord, FoundAt + 2, NextRecord - 1)) 
                    {
                        // Starts Valid record...               
                        AddRecord(orderedRecord, FoundAt);
                    }
                    else if(addBadRecords)
                    {
                        // Undoes the rotation to report an EEprom offset: with uLastFrameOff
                        // 10000, FoundAt 0 maps to 10000 and FoundAt 4184304 wraps to 4096.
                        AddBadRecord((int)(uLastFrameOff - 4096 + FoundAt) % TotalRecordSize + 4096);
                    }

                    // Restart searching after this record
                    StartOffset = FoundAt + RecordLeng + 5;

                }
                else
                {
                    // This was a false mark... we will move forward
                    if (addBadRecords)
                        AddBadRecord((int)(uLastFrameOff - 4096 + FoundAt) % TotalRecordSize + 4096);
                    // Only the two sync bytes are skipped, so a real record starting inside the
                    // false one is still found.
                    StartOffset = FoundAt + 2;
                }

            } // End of While Loop
        }

        /// <summary>
        /// Adds a record marked as "Bad Record" to the list 
        /// </summary>
        /// <param name="RecordStart">The record start.</param>
        /// <remarks></remarks>
        private void AddBadRecord(int RecordStart)
        {
            // Flag 0xC0 sets both bits DecodeRecord tests, so the record is accepted and its Data
            // printed as text. Time 0 gives the placeholder time, and the offset is printed as six
            // hex digits, e.g. 10000 as 0x002710.
            s_EEPROM_RECORD Record = new s_EEPROM_RECORD();

            Record.Length = 0;
            Record.Flag = 0xC0;
            Record.Time = 0x00;
            string locString = "Bad record at 0x" + RecordStart.ToString("X6");
            Record.Data = Encoding.ASCII.GetBytes(locString);
            Record.Checksum = 0;

            RecordList.Add(Record);
        }

        private bool ValidateChecksum(byte[] Buffer, int Start, int End)
        {
            int cnt;
            byte sum = 0;

            // Byte sum wrapping mod 256 over Start..End-1; the loop leaves cnt at End, which holds
            // the stored checksum.
            for (cnt = Start; cnt < End; ++cnt)
                sum += Buffer[cnt];

            return (sum) == Buffer[cnt];

        }

        /// <summary>
        /// Populates the record chain.
        /// </summary>
        /// <param name="SrcBuffer">The SRC buffer.</param>
        /// <param name="Offset">The offset.</param>
        /// <remarks></remarks>
        private void AddRecord(byte[] SrcBuffer, int Offset)
        {
            s_EEPROM_RECORD Record = new s_EEPROM_RECORD();
            Record.Length = SrcBuffer[Offset + (int)EEPROM_RECORD_OFFSET.LENGTH];
            Record.Time = CNV.ReverseUInt32(BitConverter.ToUInt32(SrcBuffer, Offset + (int)EEPROM_RECORD_OFFSET.TIME));
            Record.Flag = SrcBuffer[Offset + (int)EEPROM_RECORD_OFFSET.FLAG];
            // DecodeLogRecords checks RecordLeng >= 6 before calling, so Length - 6 is never
            // negative. Checksum is the same byte that ValidateChecksum compared.
            Record.Data = new byte[Record.Length - 6];
            Array.Copy(SrcBuffer, Offset + (int)EEPROM_RECORD_OFFSET.DATA, Record.Data, 0, Record.Data.Length);
            Record.Checksum = SrcBuffer[Offset + Record.Length + 2];

            RecordList.Add(Record);
        }


        /// <summary>
        /// Finds a sequence of bytes within a buffer
        /// </summary>
        /// <param name="Buffer">The buffer.</param>
        /// <param name="Start">The start.</param>
        /// <param name="End">The end.</param>
        /// <param name="Sequence">The sequence.</param>
        /// <returns></returns>
        /// <remarks></remarks>
        private int FindSequence(byte[] Buffer, int Start, int End, byte[] Sequence)
        {
            int cnt;
            int sqIndex;

            // The inner loop breaks at the first mismatch, so sqIndex reaches Sequence.Length only
            // on a full match, which then ends the outer loop with cnt at the match.
            for (cnt = Start; cnt < (End - Sequence.Length); ++cnt)
            {
                for (sqIndex = 0; sqIndex < Sequence.Length; ++sqIndex)
                {
                    if (Buffer[cnt + sqIndex] != Sequence[sqIndex])
                        break;
                }
                if (sqIndex == Sequence.Length)
                    break;
            }

            // Also when Start is already past the last place the sequence fits.
            if (cnt >= (End - Sequence.Length))
                return -1;
            else
                return cnt;

        }

        /// <summary>
        /// Gets the version
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        public byte GetVersion()
        {
            return Header.Version;
        }

        /// <summary>
        /// Reports if the eeprom section is present in the header
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        public bool IsEEpromPresent()
        {
            return Header.EEprom.Present;
        }

        /// <summary>
        /// Reports if the vehicle description buffer is present
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        public bool IsEcuDescPresent()
        {
            return Header.ECUDesc.Present;
        }

        /// <summary>
        /// Gets the decoded eeprom
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        public byte[] GetEEprom()
        {
            // Filled only by Decode when the EEprom section is present.
            return LogData.EEprom;
        }

        /// <summary>
        /// Gets the decoded vehicle description
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        public s_ECU_DESC GetECUDescInfo()
        {
            // Keeps the result of an earlier Decode when the latest buffer had no usable
            // description.
            return ECUDescInfo;
        }

        /// <summary>
        /// Gets the decoded vehicle description
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>        
        public byte[] GetECUDescData()
        {
            return LogData.ECUDesc;
        }

        /// <summary>
        /// Decodes all the session inside the log
        /// </summary>
        /// <param name="SessionList"></param>
        /// <remarks></remarks>
        public virtual void DecodeSessions(ref List<List<s_EEPROM_LINE>> SessionList)
        {
            bool valid;
            string[] SplittedString = null;

            // SessionList is replaced, not appended to. The first list collects lines before any
            // boot marker and may stay empty.
            SessionList = new List<List<s_EEPROM_LINE>>();
            SessionList.Add(new List<s_EEPROM_LINE>());

            foreach (s_EEPROM_RECORD Record in RecordList)
            {
                valid = DecodeRecord(Record, ref SplittedString);

                if (valid)
                {
                    // Only a record's first line is tested for the marker, and that record's lines
                    // go into the new session.
                    if (SplittedString[0].Contains(START_SESSION_RECORD))
                        SessionList.Add(new List<s_EEPROM_LINE>());

                    foreach (var item in SplittedString)
                    {
                        s_EEPROM_LINE locLine = new s_EEPROM_LINE();
                        locLine.Private = false;
                        // Hex lines from BitConverter.ToString separate bytes with '-', so this
                        // makes them comma-separated; dashes inside text records are changed too.
                        locLine.Text = item.Replace('-', ',');
                        SessionList.Last().Add(locLine);
                    }

                }
            }
        }

        /// <summary>
        /// Decodes each record from the record list 
        /// </summary>
        /// <param name="R"></param>
        /// <param name="DstStrings"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        private bool DecodeRecord(s_EEPROM_RECORD R, ref string[] DstStrings)
        {
            byte[] RData = new byte[R.Data.Length];
            string strTime;
            int nLine;
            int Offset;
            int ActualLength;
            byte[] tmpString;

            // Records without bit 0x80 in Flag produce no lines, and DecodeSessions skips them.
            if ((R.Flag & 0x80) != 0x80)
                return false;

            Array.Copy(R.Data, RData, R.Data.Length);

            if (R.Time == 0)
            {
                strTime = "**:**:**:***";
            }
            else
            {
                // TimeSpan text ends in seven fraction digits when there is a fraction, and
                // cutting four leaves milliseconds. Example: 3723456 ms gives 01:02:03.4560000,
                // cut to 01:02:03.456, while 3723000 ms gives 01:02:03 plus :000.
                strTime = TimeSpan.FromMilliseconds(R.Time).ToString();
                if (R.Time % 1000 != 0)
                    strTime = strTime.Substring(0, strTime.Length - 4);
                else
                    strTime += ":000";
            }

            // Whole as a string
            if ((R.Flag & 0x40) == 0x40)
            {
                // Bit 0x40 marks a text record: one line of the time plus the data as ASCII.
                DstStrings = new string[1];
                DstStrings[0] = strTime + " " + Encoding.ASCII.GetString(RData);
            }
            else
            {
                int BytesPerLine = 16;
                nLine = 0;
                // One line per 16 bytes, rounded up: 20 bytes give lines of 16 and 4. Empty data
                // still gives one line, because (0-1)/16 truncates to 0, and that line holds only
                // the time and a space.
                DstStrings = new string[((RData.Length - 1) / BytesPerLine) + 1];

                do
                {
                    Offset = nLine * BytesPerLine;

                    if (Offset + BytesPerLine < RData.Length)
                        ActualLength = BytesPerLine;
                    else
                        ActualLength = RData.Length - Offset;

                    tmpString = new byte[ActualLength];

                    Array.Copy(RData, Offset, tmpString, 0, ActualLength);
                    DstStrings[nLine] = BitConverter.ToString(tmpString);

                    if (nLine == 0)
                        DstStrings[nLine] = strTime + " " + DstStrings[nLine];
                    else
                        DstStrings[nLine] = new string(' ', strTime.Length + 1) + DstStrings[nLine];

                    ++nLine;
                } while (nLine < DstStrings.Length);
            }

            return true;
        }

        #endregion
    }




}
