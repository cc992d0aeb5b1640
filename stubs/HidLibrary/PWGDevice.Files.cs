// Stand-in of a PWG III device, file commands: the device file system is the device folder.
// Reads and writes go through a whole-file buffer checked with CRC-32 at close.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace HidLibrary
{
    internal partial class PWGDevice
    {
        const byte EDELETEFILE = 0x43;
        const byte ECREATEFILE = 0x60;
        const byte FILE_NOT_EXIST = 0x8F;
        /// <summary>
        /// View_Dir entry types (FAT attributes).
        /// </summary>
        const byte ATTR_DIRECTORY = 0x10;
        const byte ATTR_FILE = 0x20;

        /// <summary>
        /// The file open for reading, and the file being written (null when none is open).
        /// </summary>
        private byte[] readData;
        private byte[] writeData;

        /// <summary>
        /// Standard CRC-32 (as zlib) of data.
        /// </summary>
        internal static uint Crc32(byte[] data)
        {
            Ionic.Crc.CRC32 crc = new Ionic.Crc.CRC32();
            crc.SlurpBlock(data, 0, data.Length);
            return (uint)crc.Crc32Result;
        }

        /// <summary>
        /// Reads a name sent as a one-byte length and that many bytes, starting at pos.
        /// </summary>
        private static string Name(byte[] p, int pos)
        {
            return Encoding.UTF8.GetString(p, pos + 1, p[pos]);
        }

        private static int Int24(byte[] p, int pos)
        {
            return (p[pos] << 16) + (p[pos + 1] << 8) + p[pos + 2];
        }

        private static uint UInt32(byte[] p, int pos)
        {
            return ((uint)p[pos] << 24) + ((uint)p[pos + 1] << 16) + ((uint)p[pos + 2] << 8) + p[pos + 3];
        }

        private static byte[] BigEndian(uint value, int bytes)
        {
            byte[] b = new byte[bytes];
            for (int i = 0; i < bytes; i++)
                b[i] = (byte)(value >> (8 * (bytes - 1 - i)));
            return b;
        }

        /// <summary>
        /// Name -> the file length (3 bytes). A missing file gives ECREATEFILE.
        /// </summary>
        private byte[] OpenRead(byte[] p)
        {
            string path = HostPath(Name(p, 0));
            if (!File.Exists(path))
                throw new DeviceError(ECREATEFILE);
            readData = File.ReadAllBytes(path);
            return BigEndian((uint)readData.Length, 3);
        }

        /// <summary>
        /// Offset (3 bytes), size (2) -> 0x80 and the value when the chunk is one repeated byte,
        /// else 0x00 0xFF and the data.
        /// </summary>
        private byte[] ReadChunk(byte[] p)
        {
            byte[] chunk = readData.Skip(Int24(p, 0)).Take((p[3] << 8) + p[4]).ToArray();
            if (chunk.Length > 0 && chunk.All(x => x == chunk[0]))
                return new byte[] { 0x80, chunk[0] };
            return new byte[] { 0x00, 0xFF }.Concat(chunk).ToArray();
        }

        /// <summary>
        /// CRC-32 (4 bytes) of what the host received; it must match the file.
        /// </summary>
        private byte[] CloseRead(byte[] p)
        {
            byte[] data = readData;
            readData = null;
            if (UInt32(p, 0) != Crc32(data))
                throw new DeviceError(ERR_CRC);
            return new byte[0];
        }

        /// <summary>
        /// File length (3 bytes): a new write buffer.
        /// </summary>
        private byte[] OpenWrite(byte[] p)
        {
            writeData = new byte[Int24(p, 0)];
            return new byte[0];
        }

        /// <summary>
        /// 0x00 0xFF, offset (3), size (2), data; or 0x80, fill value, offset (3), size (2).
        /// </summary>
        private byte[] WriteChunk(byte[] p)
        {
            int offset = Int24(p, 2);
            int size = (p[5] << 8) + p[6];
            if (p[0] == 0x80)
                for (int i = 0; i < size; i++)
                    writeData[offset + i] = p[1];
            else
                Array.Copy(p, 7, writeData, offset, size);
            return new byte[0];
        }

        /// <summary>
        /// Name, CRC-32 (4 bytes): the buffer is stored under the name when the CRC matches. The
        /// crypted close stores it the same way.
        /// </summary>
        private byte[] CloseWrite(byte[] p)
        {
            byte[] data = writeData;
            writeData = null;
            if (UInt32(p, 1 + p[0]) != Crc32(data))
                throw new DeviceError(ERR_CRC);
            File.WriteAllBytes(HostPath(Name(p, 0)), data);
            return new byte[0];
        }

        private byte[] DeleteFile(byte[] p)
        {
            string path = HostPath(Name(p, 0));
            if (!File.Exists(path))
                throw new DeviceError(EDELETEFILE);
            File.Delete(path);
            return new byte[0];
        }

        /// <summary>
        /// Removes a directory and all its content.
        /// </summary>
        private byte[] RemoveDir(byte[] p)
        {
            string path = HostPath(Name(p, 0));
            if (!Directory.Exists(path))
                throw new DeviceError(EDELETEFILE);
            Directory.Delete(path, true);
            return new byte[0];
        }

        /// <summary>
        /// Old name (length-prefixed), then the new name up to the checksum.
        /// </summary>
        private byte[] Rename(byte[] p)
        {
            string from = HostPath(Name(p, 0));
            string to = HostPath(Encoding.UTF8.GetString(p, 1 + p[0], p.Length - 1 - p[0]));
            if (!File.Exists(from))
                throw new DeviceError(ECREATEFILE);
            File.Move(from, to);
            return new byte[0];
        }

        /// <summary>
        /// Entries: type, size (4 bytes), name (length-prefixed ASCII); 0xFF ends the list.
        /// </summary>
        private byte[] ViewDir(byte[] p)
        {
            string path = HostPath(Name(p, 0));
            if (!Directory.Exists(path))
                throw new DeviceError(FILE_NOT_EXIST);
            List<byte> answer = new List<byte>();
            foreach (string dir in Directory.GetDirectories(path))
                AddEntry(answer, ATTR_DIRECTORY, 0, Path.GetFileName(dir));
            foreach (string file in Directory.GetFiles(path))
                AddEntry(answer, ATTR_FILE, (uint)new FileInfo(file).Length, Path.GetFileName(file));
            answer.Add(0xFF);
            return answer.ToArray();
        }

        private static void AddEntry(List<byte> answer, byte type, uint size, string name)
        {
            answer.Add(type);
            answer.AddRange(BigEndian(size, 4));
            answer.Add((byte)name.Length);
            answer.AddRange(Encoding.ASCII.GetBytes(name));
        }

        /// <summary>
        /// Path and name (each length-prefixed): POSITIVE when the file or directory is there.
        /// </summary>
        private byte[] FileExist(byte[] p)
        {
            string path = HostPath(Name(p, 0) + "\\" + Name(p, 1 + p[0]));
            if (!File.Exists(path) && !Directory.Exists(path))
                throw new DeviceError(FILE_NOT_EXIST);
            return new byte[0];
        }

        /// <summary>
        /// Name -> its CRC-32 (4 bytes, big-endian).
        /// </summary>
        private byte[] FileCrc(byte[] p)
        {
            string path = HostPath(Name(p, 0));
            if (!File.Exists(path))
                throw new DeviceError(ECREATEFILE);
            return BigEndian(Crc32(File.ReadAllBytes(path)), 4);
        }
    }//class PWGDevice
}//namespace
