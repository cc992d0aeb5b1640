/*
 * Parses a binary data-logging file downloaded from a device into a DataSet holding one "Results"
 * table. getFileFromDevices runs the steps in a fixed order. readHeader sets Header and the
 * per-descriptor Shift, and readSignals uses both to read the signal descriptors. The record
 * layout in r_Index is then derived from the signal lengths, and readResults cuts the remaining
 * bytes into records, keeping those whose checksum matches. BufferToDataset turns each kept record
 * into a row of scaled, clamped values with a cumulative time column; Shift, Header and r_Index
 * carry state between steps, so each step relies on the earlier ones having run on the same file.
 */
using PWGPUBLICLOG;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CONVERT;

namespace PWGDATALOGGING
{
    public class PWGDataLogging
    {
        /// <summary>
        /// Extra bytes in every signal descriptor: 3 for files of version 1.0, otherwise 0.
        /// readHeader sets it; readSignals adds it to each field offset and to the descriptor
        /// stride, and readResults adds it again when locating the first record.
        /// </summary>
        private int Shift = 0;
        s_HEADER Header;
        /// <summary>
        /// Layout of one result record: data bytes, then the timestamp, then the checksum.
        /// DATALENGHT, TIMESTAMP and CHECKSUM are lengths or offsets inside a record, and SIZE is
        /// the stride between records.
        /// </summary>
        s_RESULT_INDEX r_Index;
        public PWGDataLogging()
        {
        }

        /// <summary>
        /// Values must not be null; its tables are replaced by the single parsed table. Malformed
        /// input shows up as exceptions from Array.Copy or indexing.
        /// </summary>
        public void getFileFromDevices(byte[] DataFile, ref DataSet Values)
        {
            List<s_SIGNAL> Signals = new List<s_SIGNAL>();

            List<s_RESULT> Results = new List<s_RESULT>();

            readHeader(DataFile);

            readSignals(DataFile, ref Signals);
            // Must be built after readSignals and before readResults, which reads it. Example: two
            // signals of lengths 2 and 1 give DATALENGHT 3, TIMESTAMP at offset 3, CHECKSUM at 3
            // plus the timestamp size, and SIZE equal to 3 plus both sizes.
            r_Index = new s_RESULT_INDEX();
            Signals.ForEach(x => r_Index.DATALENGHT += x.Lenght);
            r_Index.SIZE = r_Index.DATALENGHT + (int)e_RESULT.CHECKSUMLENGHT + (int)e_RESULT.TIMESTAMPSIZE;
            r_Index.CHECKSUM = r_Index.SIZE - (int)e_RESULT.CHECKSUMLENGHT;
            r_Index.TIMESTAMP = r_Index.SIZE - (int)e_RESULT.CHECKSUMLENGHT - (int)e_RESULT.TIMESTAMPSIZE;

            readResults(DataFile, ref Results);

            BufferToDataset(Signals, Results, ref Values);


        }

        private void readHeader(byte[] Src)
        {
            Header.Version = new byte[(int)e_HEADER.VERSION_LENGHT];
            Array.Copy(Src, (int)e_HEADER.VERSION, Header.Version, 0, (int)e_HEADER.VERSION_LENGHT);
            // The first two version bytes are the major and minor numbers; only exactly 1.0 uses
            // the shifted descriptor layout.
            Version Ver = new Version(Header.Version[0], Header.Version[1]);
            if (Ver.Equals(new Version(1, 0)))
            {
                Shift = 3;
            }
            else
                Shift = 0;
            Header.Signal = Src[(int)e_HEADER.SIGNAL];

        }

        private void readSignals(byte[] Src, ref List<s_SIGNAL> Signals)
        {
            int offset = (int)e_HEADER.SIZE;

            // Descriptor i starts at e_HEADER.SIZE + i*(e_SIGNAL.SIZE+Shift), and each of its
            // fields is read Shift bytes beyond its e_SIGNAL offset, so with Shift 3 even the
            // first descriptor's fields begin 3 bytes later.
            for (int i = 0; i < Header.Signal; i++)
            {
                s_SIGNAL element = new s_SIGNAL();                

                // StartPosition, Lenght and ByteOrder are single bytes, so a signal's position in
                // the record data and its length are at most 255.
                element.StartPosition = Src[offset+Shift];
                element.Lenght = Src[offset + (int)e_SIGNAL.VALUE_LENGHT + Shift];
                element.ByteOrder = Src[offset + (int)e_SIGNAL.BYTEORDER + Shift];

                element.p1 = new byte[(int)e_SIGNAL.PARAMETERLENGHT];
                element.p2 = new byte[(int)e_SIGNAL.PARAMETERLENGHT];
                element.p3 = new byte[(int)e_SIGNAL.PARAMETERLENGHT];
                element.p4 = new byte[(int)e_SIGNAL.PARAMETERLENGHT];

                Array.Copy(Src, offset + (int)e_SIGNAL.P1 + Shift, element.p1, 0, (int)e_SIGNAL.PARAMETERLENGHT);
                Array.Copy(Src, offset + (int)e_SIGNAL.P2 + Shift, element.p2, 0, (int)e_SIGNAL.PARAMETERLENGHT);
                Array.Copy(Src, offset + (int)e_SIGNAL.P3 + Shift, element.p3, 0, (int)e_SIGNAL.PARAMETERLENGHT);
                Array.Copy(Src, offset + (int)e_SIGNAL.P4 + Shift, element.p4, 0, (int)e_SIGNAL.PARAMETERLENGHT);

                element.Minimum = new byte[(int)e_SIGNAL.EXTREMELENGHT];
                element.Maximum = new byte[(int)e_SIGNAL.EXTREMELENGHT];

                Array.Copy(Src, offset + (int)e_SIGNAL.MINSTART + Shift, element.Minimum, 0, (int)e_SIGNAL.EXTREMELENGHT);
                Array.Copy(Src, offset + (int)e_SIGNAL.MAXSTART + Shift, element.Maximum, 0, (int)e_SIGNAL.EXTREMELENGHT);

                element.Description = new byte[(int)e_SIGNAL.DESCRIPTIONLENGHT];

                Array.Copy(Src, offset + (int)e_SIGNAL.DESCRIPTION + Shift, element.Description, 0, (int)e_SIGNAL.DESCRIPTIONLENGHT);

                Signals.Add(element);

                offset += (int)e_SIGNAL.SIZE+Shift;
            }

        }

        private void readResults(byte[] Src, ref List<s_RESULT> Results)
        {
            // The first record begins right after the last descriptor, using the same stride as
            // readSignals.
            int offset = (int)e_HEADER.SIZE + ((int)e_SIGNAL.SIZE + Shift) * Header.Signal;
            byte[] dataBuffer = new byte[Src.Length - offset];
            Array.Copy(Src, offset, dataBuffer, 0, dataBuffer.Length);
            int recordOffset = 0;
            // Each pass reads one record of r_Index.SIZE bytes. A record whose checksum fails is
            // dropped without notice. A trailing partial record makes Array.Copy throw.
            do
            {
                s_RESULT Result = new s_RESULT();
                Result.Data = new byte[r_Index.DATALENGHT];
                Result.Checksum = new byte[(int)e_RESULT.CHECKSUMLENGHT];
                Result.TimeStamp = new byte[(int)e_RESULT.TIMESTAMPSIZE];

                Array.Copy(dataBuffer, recordOffset, Result.Data, 0, r_Index.DATALENGHT);
                Array.Copy(dataBuffer, recordOffset + r_Index.TIMESTAMP, Result.TimeStamp, 0, (int)e_RESULT.TIMESTAMPSIZE);
                Array.Copy(dataBuffer, recordOffset + r_Index.CHECKSUM, Result.Checksum, 0, (int)e_RESULT.CHECKSUMLENGHT);

                // The checksum covers the data followed by the timestamp. It is rebuilt here
                // without the checksum bytes, and because r_Index.TIMESTAMP equals DATALENGHT the
                // timestamp lands right after the data.
                byte[] input = new byte[r_Index.DATALENGHT+(int)e_RESULT.TIMESTAMPSIZE];

                Array.Copy(Result.Data, 0, input, 0, r_Index.DATALENGHT);
                Array.Copy(Result.TimeStamp, 0, input, r_Index.TIMESTAMP, (int)e_RESULT.TIMESTAMPSIZE);

                if (checksumCorrect(input, Result.Checksum))
                {

                    Results.Add(Result);
                }
                recordOffset += r_Index.SIZE;
            } while (recordOffset < dataBuffer.Length);


        }

        private bool checksumCorrect(byte[] Input, byte[] Comparer)
        {
            // The stored bytes are reversed before BitConverter reads them, so on a little-endian
            // machine the last stored byte becomes the low byte.
            ushort cs = (ushort)BitConverter.ToInt16(Comparer.Reverse().ToArray(), 0);

            if (checksum(Input) != cs) return false;
            return true;
        }

        /// <summary>
        /// 16-bit sum of all bytes, wrapping in the default unchecked context; e.g. 300 bytes of
        /// 0xFF give 76500 mod 65536 = 10964.
        /// </summary>
        private ushort checksum(byte[] Buff)
        {
            ushort cs = 0;
            for (int i = 0; i < Buff.Length; i++)
            {
                cs += Buff[i];
            }
            return cs;
        }

        /// <summary>
        /// Applies the rational calibration (p1*v+p2)/(p3*v+p4), rounded to 2 decimals; each
        /// coefficient is a float read from the first four bytes of its array. Example: p1=2, p2=1,
        /// p3=0, p4=1 and v=10 give 21. A zero denominator yields infinity or NaN, and the decimal
        /// cast then throws OverflowException.
        /// </summary>
        private float BinaryToPhysic(short Value, byte[] P1, byte[] P2, byte[] P3, byte[] P4)
        {
            float calCoeff_1 = BitConverter.ToSingle(P1, 0);
            float calCoeff_2 = BitConverter.ToSingle(P2, 0);
            float calCoeff_3 = BitConverter.ToSingle(P3, 0);
            float calCoeff_4 = BitConverter.ToSingle(P4, 0);
            return (float)Math.Round((decimal)((calCoeff_1 * Value + calCoeff_2) / (calCoeff_3 * Value + calCoeff_4)), 2);
        }

        /// <summary>
        /// Same formula for the int raw values that BufferToDataset extracts.
        /// </summary>
        private float BinaryToPhysic(int Value, byte[] P1, byte[] P2, byte[] P3, byte[] P4)
        {
            float calCoeff_1 = BitConverter.ToSingle(P1, 0);
            float calCoeff_2 = BitConverter.ToSingle(P2, 0);
            float calCoeff_3 = BitConverter.ToSingle(P3, 0);
            float calCoeff_4 = BitConverter.ToSingle(P4, 0);

            return (float)Math.Round((decimal)((calCoeff_1 * Value + calCoeff_2) / (calCoeff_3 * Value + calCoeff_4)), 2);
        }

        private string DescryptionToString(byte[] Desc)
        {
            // Descriptions are fixed-width ASCII padded with NULs; trailing NULs are dropped so
            // they don't appear in column names.
            return System.Text.Encoding.ASCII.GetString(Desc).TrimEnd('\0');

        }

        private void BufferToDataset(List<s_SIGNAL> Signals, List<s_RESULT> Results, ref DataSet Values)
        {
            DataTable dt = new DataTable();

            dt.Clear();
            dt.TableName = "Results";

            // Column 0 holds elapsed seconds; columns 1..n follow Signals order, which the col
            // counter in the row loop relies on.
            dt.Columns.Add("Time[s]", typeof(decimal));

            uint previousTimeStamp = 0;
            uint thisTimeStamp = 0;
            uint compensation = 0;

            foreach (s_SIGNAL signal in Signals)
            {
                // Two signals with the same description make Columns.Add throw
                // DuplicateNameException.
                dt.Columns.Add(DescryptionToString(signal.Description), typeof(float));

            }
            foreach (var item in Results)
            {
                int col = 1;
                DataRow row = dt.NewRow();
                
                CONVERT.Convert cnvTimeStamp= new CONVERT.Convert();
                thisTimeStamp = cnvTimeStamp.ReverseUInt32(BitConverter.ToUInt32(item.TimeStamp, 0));
                uint msec = thisTimeStamp - previousTimeStamp;

                foreach (s_SIGNAL signal in Signals)
                {
                    int nValue = 0;
                    float fMin = BitConverter.ToSingle(signal.Minimum, 0);
                    float fMax = BitConverter.ToSingle(signal.Maximum, 0);
                    // Multi-byte values go into a buffer of at least 4 bytes so ToInt32 can read
                    // them. For HL order they are placed at the end and the buffer is reversed;
                    // otherwise they stay at the start. Example with Lenght 2 and bytes 01 02 on a
                    // little-endian machine: HL gives 00 00 01 02, reversed to 02 01 00 00, which
                    // is 258, while other orders give 01 02 00 00, which is 513. Values shorter
                    // than 4 bytes are not sign-extended.
                    if (signal.Lenght > 1)
                    {
                        byte[] tmp = new byte[Math.Max(4, (int)signal.Lenght)];
                        Array.Copy(item.Data, (int)signal.StartPosition, tmp, signal.ByteOrder != (byte)BYTEORDER.HL ? 0 : tmp.Length - signal.Lenght, (int)signal.Lenght);

                        if (signal.ByteOrder != (byte)BYTEORDER.HL)
                            nValue = BitConverter.ToInt32(tmp, 0);
                        else
                            nValue = BitConverter.ToInt32(tmp.Reverse().ToArray(), 0);
                    }
                    else
                    {
                        // A one-byte value is read unsigned, 0 to 255.
                        nValue = item.Data[(int)signal.StartPosition];
                    }

                    var fPhysic = BinaryToPhysic(nValue, signal.p1, signal.p2, signal.p3, signal.p4);

                    // Results outside the signal's Minimum..Maximum are clamped to the nearer
                    // bound.
                    if (fPhysic > fMax)
                    {
                        fPhysic = fMax;
                    }
                    else if (fPhysic < fMin)
                    {
                        fPhysic = fMin;
                    }
                    row[col] = fPhysic;
                    col++;


                }
                // byte[] Equals compares references, so FindIndex finds this record itself and the
                // test is true for every record except the first.
                if (Results.FindIndex(x => x.TimeStamp.Equals(item.TimeStamp)) > 0)
                {
                    // Time is cumulative: the gap since the previous timestamp plus the previous
                    // row's time, both in ms. Timestamps 1000, 1500 and 2250 give 0, 0.5 and 1.25
                    // s.
                    row[0] = Math.Round(((decimal)msec + compensation) / 1000, 2);
                }
                else
                {
                    row[0] = 0;
                }

                // The rounded seconds are read back and kept in ms, so each row's rounding carries
                // into the next.
                compensation = (uint)(decimal.Parse(row[0].ToString()) * 1000);
                dt.Rows.Add(row);
                previousTimeStamp = thisTimeStamp;

            }

            Values.Tables.Clear();
            Values.Tables.Add(dt);

        }

    }
}
