// Stand-in of a PWG III device: the unique file data\UNIQUE.BIN (16-byte header with
// the section count at 12 and the version at 14, 16-byte index entries: type, 3-byte start,
// 3-byte length, CRC32 at 7, all big-endian, then the sections), its install, backup and section
// commands, the report of the protocol files, protocol/configuration/language install, database
// records, the signature, the key commands (unlock, erase, credits: every key and charge is
// refused) and the boot-loader commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace HidLibrary
{
    internal partial class PWGDevice
    {
        const string UNIQUE_FILE = "data\\UNIQUE.BIN";
        const byte SECTION_PRT = 3;
        const byte SECTION_CFG = 4;
        /// <summary>
        /// The section is not in the unique (one of ErrorText's USB_UNIQUE_ERROR codes).
        /// </summary>
        const byte ERR_SECTION = 0x62;
        /// <summary>
        /// The database files hold no record for the file in RAM (a USB_UNIQUE_ERROR code).
        /// </summary>
        const byte ERR_RECORD = 0x6A;
        /// <summary>
        /// An unlock key, erase package or credits charge is refused.
        /// </summary>
        const byte ERR_KEY = 0x6E;
        const int SUBSEED_SIZE = 640;
        const int CREDITS_SIZE = 256;

        private static readonly Random random = new Random();

        private byte[] sectionData;
        private byte[] firmware;

        /// <summary>
        /// Runs the commands that PWGDevice.cs does not handle; an unknown command is refused with
        /// ERR_COMMAND.
        /// </summary>
        private byte[] DispatchMore(byte command, byte[] p)
        {
            byte[] none = new byte[0];
            switch (command)
            {
                case 0x31:  // open unique
                    ReadUnique();
                    return none;
                case 0x32:  // header and index
                    byte[] u = ReadUnique();
                    return u.Take((((u[12] << 8) | u[13]) + 1) * 16).ToArray();
                case 0x33:  // open section to read
                    Entry(ReadUnique(), p[0]);
                    return none;
                case 0x3D:  // read section ex: section, 3-byte offset, 2-byte size
                    return new byte[] { 0x00, 0xFF }.Concat(Section(p[0]).Skip(Int24(p, 1)).Take((p[4] << 8) | p[5])).ToArray();
                case 0x3A:  // section description: the 32-byte description at 0 of a MOD, at 16 of a DIFF
                    return Description(p[0]);
                case 0x35:  // open section to write: section, 3-byte length
                    sectionData = new byte[Int24(p, 1)];
                    return none;
                case 0x3E:  // write section ex: section, 0x00 0xFF or 0x80 fill, 3-byte offset, 2-byte size, data
                    int size = (p[6] << 8) | p[7];
                    if (p[1] == 0x80)
                        Array.Copy(Enumerable.Repeat(p[2], size).ToArray(), 0, sectionData, Int24(p, 3), size);
                    else
                        Array.Copy(p, 8, sectionData, Int24(p, 3), size);
                    return none;
                case 0x37:  // close section written: section, CRC32 of the section
                    if (Crc32(sectionData) != UInt32(p, 1))
                        throw new DeviceError(ERR_CRC);
                    WriteUnique(p[0], sectionData);
                    sectionData = null;
                    return none;
                case 0x38:  // close unique
                    sectionData = null;
                    return none;
                case 0x39:  // clear a section
                    ReadUnique();
                    WriteUnique(p[0], null);
                    return none;
                case 0x19:  // install the unique uploaded as tmp\UNIQUE.TMP
                    if (!File.Exists(HostPath("tmp\\UNIQUE.TMP")))
                        throw new DeviceError(ECREATEFILE);
                    File.Copy(HostPath("tmp\\UNIQUE.TMP"), HostPath(UNIQUE_FILE), true);
                    File.Delete(HostPath("tmp\\UNIQUE.TMP"));
                    return none;
                case 0x1A:  // backup (0) to or restore (1) from tmp\backup.tmp
                    if (p[0] == 0)
                        File.WriteAllBytes(HostPath("tmp\\backup.tmp"), ReadUnique());
                    else if (File.Exists(HostPath("tmp\\backup.tmp")))
                        File.Copy(HostPath("tmp\\backup.tmp"), HostPath(UNIQUE_FILE), true);
                    else
                        throw new DeviceError(ECREATEFILE);
                    return none;
                case 0x1B:
                    Report();
                    return none;
                case 0x1C:  // install the protocol whose file name holds the three characters
                    string number = Encoding.ASCII.GetString(p, 0, 3);
                    string prt = Files("*.prt").FirstOrDefault(f => Path.GetFileName(f).Contains(number));
                    if (prt == null)
                        throw new DeviceError(ECREATEFILE);
                    WriteUnique(SECTION_PRT, File.ReadAllBytes(prt));
                    return none;
                case 0x15:  // configuration
                    WriteUnique(SECTION_CFG, p);
                    return none;
                case 0x41:  // startup language, two letters
                    SetIdent("Language", Encoding.ASCII.GetString(p, 0, 2));
                    return none;
                case 0x1D:  // database record of the first 3-byte-size bytes of the file in RAM
                    return Record(writeData.Take(Int24(p, 0)).ToArray());
                case 0x1E:  // database record of the file in RAM (written, not closed), checked with its CRC32
                    byte[] ram = writeData;
                    writeData = null;
                    if (Crc32(ram) != UInt32(p, 0))
                        throw new DeviceError(ERR_CRC);
                    return Record(ram);
                case 0x42:
                    return Signature(p);
                case 0x18:  // unlock: 1 = seed, 2 = key
                    if (p[0] == 0x01)
                        return Fresh(4);
                    throw new DeviceError(ERR_KEY);
                case 0x40:  // erase: 0 = seed (3 bytes, then the 640-byte subseed), 1 = package
                    if (p[0] == 0x00)
                        return new byte[] { 0x00, SUBSEED_SIZE >> 8, SUBSEED_SIZE & 0xFF }.Concat(Fresh(SUBSEED_SIZE)).ToArray();
                    throw new DeviceError(ERR_KEY);
                case 0x16:  // credits: 0 = used count, 1 = seed, 2 = charge
                    if (p[0] == 0x00)
                    {
                        int credits = Ident("Credits") == "" ? 0 : int.Parse(Ident("Credits"));
                        return new byte[] { (byte)(credits >> 8), (byte)credits };
                    }
                    if (p[0] == 0x01)
                        return Fresh(CREDITS_SIZE);
                    throw new DeviceError(ERR_KEY);
                case 0xD0:  // boot: request firmware upload, 3-byte size
                    Boot();
                    firmware = new byte[Int24(p, 0)];
                    return none;
                case 0xD1:  // boot: firmware chunk, 3-byte offset, 2-byte size, data
                    Boot();
                    Array.Copy(p, 5, firmware, Int24(p, 0), (p[3] << 8) | p[4]);
                    return none;
                case 0xD2:  // boot: install the firmware uploaded; SW stays as it is
                    Boot();
                    File.WriteAllBytes(HostPath("data\\FIRMWARE.BIN"), firmware);
                    firmware = null;
                    return none;
                case 0xD3:  // boot: write the serial number, 8 bytes
                    Boot();
                    SetIdent("SN", BitConverter.ToString(p, 0, 8).Replace("-", ""));
                    return none;
                case 0xFC:  // special command: stops a firmware upload in progress
                    firmware = null;
                    return none;
                default:
                    throw new DeviceError(ERR_COMMAND);
            }
        }

        private static byte[] Fresh(int size)
        {
            byte[] b = new byte[size];
            random.NextBytes(b);
            return b;
        }

        /// <summary>
        /// The bootloader commands are known only in boot mode (Mode 0).
        /// </summary>
        private void Boot()
        {
            if (Convert.ToByte(Ident("Mode"), 16) != 0)
                throw new DeviceError(ERR_COMMAND);
        }

        /// <summary>
        /// The files of the Protocol folder that match a pattern.
        /// </summary>
        private string[] Files(string pattern)
        {
            string dir = Path.Combine(Root, "Protocol");
            return Directory.Exists(dir) ? Directory.GetFiles(dir, pattern) : new string[0];
        }

        private byte[] ReadUnique()
        {
            if (!File.Exists(HostPath(UNIQUE_FILE)))
                throw new DeviceError(ECREATEFILE);
            return File.ReadAllBytes(HostPath(UNIQUE_FILE));
        }

        /// <summary>
        /// Returns the offset of the index entry of a section.
        /// </summary>
        private static int Entry(byte[] u, byte type)
        {
            for (int e = 16; e < (((u[12] << 8) | u[13]) + 1) * 16; e += 16)
                if (u[e] == type)
                    return e;
            throw new DeviceError(ERR_SECTION);
        }

        private byte[] Section(byte type)
        {
            byte[] u = ReadUnique();
            int e = Entry(u, type);
            return u.Skip(Int24(u, e + 1)).Take(Int24(u, e + 4)).ToArray();
        }

        /// <summary>
        /// The description of a section: its length byte and text. Sections other than MOD and
        /// DIFF have none.
        /// </summary>
        private byte[] Description(byte type)
        {
            byte[] s = Section(type);
            int at = type >= 64 ? 16 : (type == 6 || type == 7 || type >= 32) ? 0 : -1;
            if (at < 0)
                return new byte[1];
            return s.Skip(at + 1).Take(s[at + 1] + 1).ToArray();
        }

        /// <summary>
        /// Writes data\UNIQUE.BIN again with one section replaced, added (at the end) or, when
        /// data is null, removed. The header's first 12 bytes and version are kept; a new unique
        /// gets version 0x0100 (not compressed).
        /// </summary>
        private void WriteUnique(byte type, byte[] data)
        {
            List<KeyValuePair<byte, byte[]>> sections = new List<KeyValuePair<byte, byte[]>>();
            byte[] header = new byte[16];
            header[14] = 0x01;
            if (File.Exists(HostPath(UNIQUE_FILE)))
            {
                byte[] u = ReadUnique();
                Array.Copy(u, header, 16);
                for (int e = 16; e < (((u[12] << 8) | u[13]) + 1) * 16; e += 16)
                    sections.Add(new KeyValuePair<byte, byte[]>(u[e], u.Skip(Int24(u, e + 1)).Take(Int24(u, e + 4)).ToArray()));
            }
            int at = sections.FindIndex(s => s.Key == type);
            if (at >= 0)
                sections.RemoveAt(at);
            else
                at = sections.Count;
            if (data != null)
                sections.Insert(at, new KeyValuePair<byte, byte[]>(type, data));

            header[12] = (byte)(sections.Count >> 8);
            header[13] = (byte)sections.Count;
            MemoryStream m = new MemoryStream();
            m.Write(header, 0, 16);
            int start = 16 + sections.Count * 16;
            foreach (KeyValuePair<byte, byte[]> s in sections)
            {
                uint crc = Crc32(s.Value);
                byte[] entry = new byte[16];
                entry[0] = s.Key;
                entry[1] = (byte)(start >> 16);
                entry[2] = (byte)(start >> 8);
                entry[3] = (byte)start;
                entry[4] = (byte)(s.Value.Length >> 16);
                entry[5] = (byte)(s.Value.Length >> 8);
                entry[6] = (byte)s.Value.Length;
                entry[7] = (byte)(crc >> 24);
                entry[8] = (byte)(crc >> 16);
                entry[9] = (byte)(crc >> 8);
                entry[10] = (byte)crc;
                m.Write(entry, 0, 16);
                start += s.Value.Length;
            }
            foreach (KeyValuePair<byte, byte[]> s in sections)
                m.Write(s.Value, 0, s.Value.Length);
            File.WriteAllBytes(HostPath(UNIQUE_FILE), m.ToArray());
        }

        /// <summary>
        /// Writes tmp\report.txt: a "Report" line, then one line "name;0xCRC32;0xLENGTH" for each
        /// file under Protocol and Test.
        /// </summary>
        private void Report()
        {
            StringBuilder report = new StringBuilder("Report;" + Ident("SN") + "\r\n");
            foreach (string dir in new string[] { "Protocol", "Test" })
            {
                if (!Directory.Exists(Path.Combine(Root, dir)))
                    continue;
                foreach (string f in Directory.GetFiles(Path.Combine(Root, dir), "*", SearchOption.AllDirectories).OrderBy(f => f))
                {
                    byte[] data = File.ReadAllBytes(f);
                    string name = f.Substring(Root.Length).TrimStart(Path.DirectorySeparatorChar).Replace(Path.DirectorySeparatorChar, '\\');
                    report.AppendFormat("{0};0x{1:X8};0x{2:X8}\r\n", name, Crc32(data), data.Length);
                }
            }
            File.WriteAllText(HostPath("tmp\\report.txt"), report.ToString(), Encoding.ASCII);
        }

        /// <summary>
        /// Looks the MD5 of a file up in the index of the database files Protocol\*.dat (a 32-byte
        /// header with the entry count at 17, then 32-byte entries: MD5, 3-byte page start, 3-byte
        /// page length) and returns the 68-byte record at the start of its page.
        /// </summary>
        private byte[] Record(byte[] file)
        {
            byte[] md5 = MD5.Create().ComputeHash(file);
            foreach (string f in Files("*.dat"))
            {
                byte[] db = File.ReadAllBytes(f);
                for (int e = 32; db.Length >= 32 && e < 32 + db[17] * 32 && e + 22 <= db.Length; e += 32)
                    if (db.Skip(e).Take(16).SequenceEqual(md5))
                        return db.Skip(Int24(db, e + 16)).Take(68).ToArray();
            }
            throw new DeviceError(ERR_RECORD);
        }

        /// <summary>
        /// The 128-byte signature of a seed: SHA-512 of the seed and the serial number, then of
        /// the serial number and the seed.
        /// </summary>
        private byte[] Signature(byte[] seed)
        {
            byte[] sn = SerialNumber();
            SHA512 sha = SHA512.Create();
            return sha.ComputeHash(seed.Take(4).Concat(sn).ToArray()).Concat(sha.ComputeHash(sn.Concat(seed.Take(4)).ToArray())).ToArray();
        }
    }//class PWGDevice
}
