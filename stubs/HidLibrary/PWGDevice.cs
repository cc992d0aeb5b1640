// Stand-in of a PWG III device (the firmware side of the USB link): it takes the frames PWGCommand
// sends, answers them from its folder (files, identity.txt, log) and frames the replies. This file
// holds the state, the framing and the identification, session, time and status commands;
// PWGDevice.Log.cs the log, PWGDevice.Files.cs the file commands, PWGDevice.Unique.cs the unique file and the rest.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace HidLibrary
{
    internal partial class PWGDevice
    {
        const byte ID = 0x10;
        const byte CMD_RETURN = 0x30;
        const byte PHASE_START = 0xA0;
        const byte POSITIVE = 0x00;
        const byte NEGATIVE = 0x7F;
        const byte ERR_CKS = 0xE4;
        const byte ERR_COMMAND = 0xE3;
        const byte ERR_CRC = 0xE5;
        const int HID_PACKET_SIZE = 64;

        /// <summary>
        /// Thrown by a command handler: the reply is NEGATIVE with this error byte.
        /// </summary>
        internal class DeviceError : Exception
        {
            internal readonly byte Code;

            internal DeviceError(byte code)
                : base("device error 0x" + code.ToString("X2"))
            {
                Code = code;
            }
        }//class DeviceError

        /// <summary>
        /// The device folder.
        /// </summary>
        internal readonly string Root;

        private readonly List<byte> frame = new List<byte>();
        private byte[] lastReply;
        /// <summary>
        /// The device clock less the host clock, as set by the time/date command.
        /// </summary>
        private TimeSpan clock = TimeSpan.Zero;

        internal PWGDevice(string root)
        {
            Root = root;
        }

        /// <summary>
        /// Maps a device path as PWGCommand sends it ("\\data\\UNIQUE.BIN", "tmp\\\\log.bin",
        /// "&lt;root&gt;\\Test", "data\\") to the host path under Root, case as written. The parent
        /// folder is created when missing, so a file can be written there.
        /// </summary>
        internal string HostPath(string devicePath)
        {
            // The device's file system ignores case, as FAT does: an existing entry is found whatever its case.
            string path = Root;
            foreach (string part in devicePath.Replace("<root>", "").Split(new char[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string found = Directory.Exists(path) ? Directory.GetFileSystemEntries(path).FirstOrDefault(e => string.Equals(Path.GetFileName(e), part, StringComparison.OrdinalIgnoreCase)) : null;
                path = found ?? Path.Combine(path, part);
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            return path;
        }

        private string IdentityFile
        {
            get { return Path.Combine(Root, "identity.txt"); }
        }

        /// <summary>
        /// Returns the value of a key of identity.txt (lines key=value), "" when absent.
        /// </summary>
        internal string Ident(string key)
        {
            foreach (string line in File.ReadAllLines(IdentityFile))
            {
                int eq = line.IndexOf('=');
                if (eq > 0 && line.Substring(0, eq).Trim() == key)
                    return line.Substring(eq + 1).Trim();
            }
            return "";
        }

        /// <summary>
        /// Sets the value of a key of identity.txt.
        /// </summary>
        internal void SetIdent(string key, string value)
        {
            List<string> lines = File.ReadAllLines(IdentityFile).Where(l => !l.StartsWith(key + "=")).ToList();
            lines.Add(key + "=" + value);
            File.WriteAllLines(IdentityFile, lines);
        }

        /// <summary>
        /// Takes one 65-byte output report. When the frame is complete it runs it and returns the
        /// reply reports (65 bytes, report ID 0 at [0]); until then it returns none.
        /// </summary>
        internal List<byte[]> Receive(byte[] report)
        {
            List<byte[]> reports = new List<byte[]>();
            int need = frame.Count < 4 ? HID_PACKET_SIZE : FrameLength() - frame.Count;
            frame.AddRange(report.Skip(1).Take(Math.Min(HID_PACKET_SIZE, need)));
            if (frame.Count < 4 || frame.Count < FrameLength())
                return reports;

            byte[] f = frame.Take(FrameLength()).ToArray();
            frame.Clear();
            byte[] reply = Run(f);
            for (int pos = 0; pos < reply.Length; pos += HID_PACKET_SIZE)
            {
                byte[] r = new byte[HID_PACKET_SIZE + 1];
                Array.Copy(reply, pos, r, 1, Math.Min(HID_PACKET_SIZE, reply.Length - pos));
                reports.Add(r);
            }
            return reports;
        }

        /// <summary>
        /// The frame length: ID, phase, 2-byte length, that many bytes (command and parameters),
        /// checksum.
        /// </summary>
        private int FrameLength()
        {
            return 4 + ((frame[2] << 8) + frame[3]) + 1;
        }

        /// <summary>
        /// Checks a whole frame, runs its command (PHASE_START) and returns the reply frame. The
        /// other phases get the last reply again.
        /// </summary>
        private byte[] Run(byte[] f)
        {
            byte cks = 0;
            for (int i = 0; i < f.Length - 1; i++)
                cks += f[i];
            if (f[0] != ID || cks != f[f.Length - 1])
                return Negative(ERR_CKS);
            if (f[1] != PHASE_START && lastReply != null)
                return lastReply;
            try
            {
                byte[] payload = Dispatch(f[4], f.Skip(5).Take(f.Length - 6).ToArray());
                byte[] reply = new byte[payload.Length + 5];
                reply[0] = CMD_RETURN;
                reply[1] = (byte)((payload.Length + 1) >> 8);
                reply[2] = (byte)(payload.Length + 1);
                reply[3] = POSITIVE;
                Array.Copy(payload, 0, reply, 4, payload.Length);
                reply[reply.Length - 1] = Sum(reply, 0, reply.Length - 1);
                lastReply = reply;
            }
            catch (DeviceError e)
            {
                lastReply = Negative(e.Code);
            }
            return lastReply;
        }

        /// <summary>
        /// A NEGATIVE reply: status 0x7F, a zero byte, the error byte, checksum.
        /// </summary>
        private byte[] Negative(byte code)
        {
            byte[] reply = new byte[] { CMD_RETURN, 0x00, 0x03, NEGATIVE, 0x00, code, 0x00 };
            reply[6] = Sum(reply, 0, 6);
            return reply;
        }

        /// <summary>
        /// Byte sum of count bytes from start.
        /// </summary>
        private static byte Sum(byte[] buf, int start, int count)
        {
            byte s = 0;
            for (int i = start; i < start + count; i++)
                s += buf[i];
            return s;
        }

        /// <summary>
        /// Runs one command and returns the reply payload. Commands not handled here go to
        /// DispatchMore (PWGDevice.Unique.cs).
        /// </summary>
        private byte[] Dispatch(byte command, byte[] parameters)
        {
            switch (command)
            {
                case 0x10:
                    return Identification();
                case 0x11:
                    return new byte[] { Convert.ToByte(Ident("Mode"), 16), (byte)(Hex16("HW") >> 8), (byte)Hex16("HW"), (byte)(Hex16("SW") >> 8), (byte)Hex16("SW") };
                case 0x12:
                    SetIdent("Mode", parameters[0].ToString("X2"));
                    return new byte[0];
                case 0x13:
                    return SerialNumber();
                case 0x3F:
                    clock = new DateTime((parameters[0] << 8) + parameters[1], parameters[2], parameters[3], parameters[4], parameters[5], parameters[6]) - DateTime.Now;
                    return new byte[0];
                case 0x17:
                    AddToLog(parameters[0], Encoding.ASCII.GetString(parameters, 2, parameters[1]));
                    return new byte[0];
                case 0x14:
                    File.WriteAllBytes(HostPath("tmp\\log.bin"), PrepareLog());
                    return new byte[0];
                case 0x1F:
                    // The status now and the last status: the device keeps one status byte.
                    byte status = Convert.ToByte(Ident("Status"), 16);
                    return new byte[] { status, status };
                case 0x20:
                    return OpenRead(parameters);
                case 0x3B:
                    return ReadChunk(parameters);
                case 0x22:
                    return CloseRead(parameters);
                case 0x23:
                    return OpenWrite(parameters);
                case 0x3C:
                    return WriteChunk(parameters);
                case 0x25:
                case 0x46:
                    return CloseWrite(parameters);
                case 0x26:
                    return DeleteFile(parameters);
                case 0x27:
                    Directory.CreateDirectory(HostPath(Name(parameters, 0)));
                    return new byte[0];
                case 0x28:
                    return RemoveDir(parameters);
                case 0x29:
                    return Rename(parameters);
                case 0x30:
                    return ViewDir(parameters);
                case 0x44:
                    return FileExist(parameters);
                case 0x45:
                    return FileCrc(parameters);
                default:
                    return DispatchMore(command, parameters);
            }
        }

        /// <summary>
        /// Type and contracts (2 bytes each), owner (5 ASCII), locked, serial number (8 bytes).
        /// </summary>
        private byte[] Identification()
        {
            List<byte> answer = new List<byte>();
            answer.Add(0);
            answer.Add(byte.Parse(Ident("Type")));
            answer.Add(0);
            answer.Add(byte.Parse(Ident("Contracts")));
            answer.AddRange(Encoding.ASCII.GetBytes(Ident("Owner").PadRight(5).Substring(0, 5)));
            answer.Add(byte.Parse(Ident("Locked")));
            answer.AddRange(SerialNumber());
            return answer.ToArray();
        }

        private byte[] SerialNumber()
        {
            string sn = Ident("SN");
            byte[] answer = new byte[8];
            for (int i = 0; i < 8; i++)
                answer[i] = Convert.ToByte(sn.Substring(2 * i, 2), 16);
            return answer;
        }

        private ushort Hex16(string key)
        {
            return Convert.ToUInt16(Ident(key), 16);
        }
    }//class PWGDevice
}//namespace
