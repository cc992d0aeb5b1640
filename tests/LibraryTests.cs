using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PWGDATALOGGING;
using PWGGlobals;
using PWGTEMPLATE;
using PWGVEHICLELIST;
using Xunit;

/// <summary>
/// The library calls offered to other callers: datalogging, vehicle lists and the StaticGlobals
/// helpers built on them.
/// </summary>
public class LibraryTests
{
    /// <summary>
    /// This is the shipped protocol folder copied beside the test assembly; it holds AUTO.LST and
    /// the group lists read below.
    /// </summary>
    private static readonly string ProtocolDir = Path.Combine(Path.GetDirectoryName(typeof(LibraryTests).Assembly.Location), "ProgramData", "Protocol");

    [Fact]
    public void DataLogging_GivesOneRowARecordWithItsTimeAndPhysicalValue()
    {
        // version 2.0 (no shift), one 1-byte signal: physic = (1 * v + 0) / (0 * v + 1), clamped to 0..100
        byte[] file = new byte[16 + 64 + 2 * 7];
        file[0] = 2; file[2] = 1; file[17] = 1;
        // The floats at +4 and +16 are the two ones in the formula, and the float at +24 is the
        // clamp limit 100; the other float slots stay 0.
        Array.Copy(BitConverter.GetBytes(1f), 0, file, 16 + 4, 4);
        Array.Copy(BitConverter.GetBytes(1f), 0, file, 16 + 16, 4);
        Array.Copy(BitConverter.GetBytes(100f), 0, file, 16 + 24, 4);
        System.Text.Encoding.ASCII.GetBytes("RPM").CopyTo(file, 16 + 32);
        int[] raw = { 5, 200 };
        uint[] times = { 1000, 3500 };
        for (int i = 0; i < 2; i++)
        {
            int at = 80 + i * 7;
            file[at] = (byte)raw[i];
            // The time is written high byte first; the checksum is the sum of the data byte and
            // the four time bytes, also stored high byte first.
            byte[] ts = BitConverter.GetBytes(times[i]).Reverse().ToArray();
            ts.CopyTo(file, at + 1);
            ushort cks = (ushort)(file[at] + ts.Sum(b => b));
            file[at + 5] = (byte)(cks >> 8);
            file[at + 6] = (byte)cks;
        }

        DataSet values = new DataSet();
        new PWGDataLogging().getFileFromDevices(file, ref values);

        DataTable table = values.Tables["Results"];
        Assert.Equal(new[] { "Time[s]", "RPM" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
        Assert.Equal(2, table.Rows.Count);
        Assert.Equal(5f, table.Rows[0][1]);
        // The raw value 200 goes above the limit and is clamped to 100, while the raw 5 passes
        // through unchanged.
        Assert.Equal(100f, table.Rows[1][1]);
        // The time is counted from the first record and given in seconds as a decimal: (3500 -
        // 1000) / 1000 = 2.5.
        Assert.Equal(2.5m, table.Rows[1][0]);
    }

    [Fact]
    public void DataLogging_ReadsMultiByteSignalsInTheirByteOrder_AndLeavesOutAWrongRecord()
    {
        // a 2-byte signal high byte first and a 3-byte one low byte first: physic = v, up to 1e6
        byte[] file = new byte[16 + 2 * 64 + 2 * 11];
        file[0] = 2; file[2] = 2;
        for (int i = 0; i < 2; i++)
        {
            int at = 16 + i * 64;
            // Signal byte 0 is the offset inside the record and byte 1 is the size; byte 2 is the
            // byte order: 0 means high byte first, 1 means low byte first.
            file[at] = (byte)(2 * i); file[at + 1] = (byte)(2 + i); file[at + 2] = (byte)i;
            Array.Copy(BitConverter.GetBytes(1f), 0, file, at + 4, 4);
            Array.Copy(BitConverter.GetBytes(1f), 0, file, at + 16, 4);
            Array.Copy(BitConverter.GetBytes(1e6f), 0, file, at + 24, 4);
            file[at + 32] = (byte)('A' + i);
        }
        // the first record's checksum is wrong; the second: 0x0102 and 0x030201 at 1 s
        byte[] good = { 0x01, 0x02, 0x01, 0x02, 0x03, 0, 0, 0x03, 0xE8 };
        // Both records start with the same 9 bytes, 5 data bytes and the time 1000 ms, but the
        // first record's checksum bytes (153 and 154) stay 0.
        good.CopyTo(file, 144);
        good.CopyTo(file, 155);
        // The second record's checksum is 1+2+1+2+3+3+0xE8 = 244, which fits in its low byte at
        // 165 while the high byte at 164 stays 0.
        file[165] = (byte)good.Sum(b => b);

        DataSet values = new DataSet();
        // Decoding runs on a task and the assertion fails if it has not finished within 10
        // seconds.
        Assert.True(Task.Run(() => new PWGDataLogging().getFileFromDevices(file, ref values)).Wait(10000));

        DataTable table = values.Tables["Results"];
        Assert.Equal(1, table.Rows.Count);
        Assert.Equal((float)0x0102, table.Rows[0]["A"]);
        // B is read from offset 2, low byte first: the bytes 01 02 03 give 0x030201.
        Assert.Equal((float)0x030201, table.Rows[0]["B"]);
    }

    [Fact]
    public void Log_DecodesTheRecordsUpToTheEndOfTheEeprom_AndSkipsARecordTooShort()
    {
        // the records are a ring from 4096 to the end of the 4 MiB EEPROM, starting at the last
        // pointer of the table: "OLD" lies in its last 4096 bytes, then "NEW" and a framed record
        // of length 0 from 4096 on
        byte[] eeprom = Enumerable.Repeat((byte)0xFF, 0x400000).ToArray();
        int next = 4096;
        foreach (string text in new[] { "NEW", "" })
            next = PutLogRecord(eeprom, next, text);
        // OLD goes 20 bytes before the end and takes 14 bytes, so it ends 6 bytes before the end
        // and the ring then wraps to 4096.
        PutLogRecord(eeprom, eeprom.Length - 20, "OLD");
        new byte[] { 0, 0, 0x10, 0x80 }.CopyTo(eeprom, 4092);

        // version 1, then the EEPROM section alone: its size and a CRC-16 that Decode does not check
        List<byte> section = new List<byte> { 0x40, 0, 0, 0, 0, 0, 0, 0 };
        section.AddRange(Ionic.Zlib.ZlibStream.CompressBuffer(eeprom));
        byte[] log = new byte[32 + section.Count];
        // The 24-bit section length is stored high byte first in bytes 1 to 3, and the section
        // starts at byte 32.
        log[0] = 1; log[1] = (byte)(section.Count >> 16); log[2] = (byte)(section.Count >> 8); log[3] = (byte)section.Count; log[5] = 1;
        section.CopyTo(log, 32);
        // Every byte except the first is XORed with 0x3C, so the version byte stays readable as
        // written.
        for (int i = 1; i < log.Length; i++)
            log[i] ^= 0x3C;

        PWGPUBLICLOG.PWGLog decoder = new PWGPUBLICLOG.PWGLog();
        decoder.Decode(log, false);
        List<List<PWGPUBLICLOG.s_EEPROM_LINE>> sessions = null;
        decoder.DecodeSessions(ref sessions);
        // Only the last three characters are compared because each line carries text before its
        // record text; the empty record adds no line.
        Assert.Equal(new[] { "OLD", "NEW" }, sessions.SelectMany(l => l).Select(l => l.Text.Substring(l.Text.Length - 3)));
    }

    /// <summary>
    /// Writes a valid one-line record (55 AA, length, flag, time, text, checksum, 55 BB) at pos;
    /// an empty text gives a record of length 0. Returns the position after it.
    /// </summary>
    private static int PutLogRecord(byte[] eeprom, int pos, string text)
    {
        // The length counts the length byte, the flag, the 4 time bytes and the text: for "NEW"
        // that is 1 + 1 + 4 + 3 = 9.
        int length = text.Length == 0 ? 0 : text.Length + 6;
        eeprom[pos] = 0x55; eeprom[pos + 1] = 0xAA; eeprom[pos + 2] = (byte)length;
        if (length > 0)
        {
            eeprom[pos + 3] = 0xC0;
            new byte[] { 0, 0, 0x03, 0xE8 }.CopyTo(eeprom, pos + 4);
            System.Text.Encoding.ASCII.GetBytes(text).CopyTo(eeprom, pos + 8);
        }
        // The checksum is the low byte of the sum of the length bytes starting at the length byte.
        // For an empty text it overwrites the length byte with 0, which leaves the length at 0.
        eeprom[pos + length + 2] = (byte)eeprom.Skip(pos + 2).Take(length).Sum(b => b);
        eeprom[pos + length + 3] = 0x55; eeprom[pos + length + 4] = 0xBB;
        // Example: "NEW" at 4096 puts its checksum at 4107 and 55 BB at 4108 and 4109, and the
        // method returns 4110.
        return pos + length + 5;
    }

    [Fact]
    public void VehicleList_SavedAsLstAndDat_KeepsItsRowsAndGroup()
    {
        s_VEHICLE_FILE list = new s_VEHICLE_FILE("");
        StaticGlobals.VehicleList.LoadFromFile(Path.Combine(ProtocolDir, "AUTO.LST"), ref list);
        string lst = Path.GetTempFileName(), dat = Path.GetTempFileName();
        StaticGlobals.VehicleList.SaveToFile(list, lst);
        // The DAT file is written with the version read from AUTO.LST.
        StaticGlobals.VehicleList.SaveToDAT(list, dat, list.fileVersion);

        s_VEHICLE_FILE again = new s_VEHICLE_FILE("");
        StaticGlobals.VehicleList.LoadFromFile(lst, ref again);
        Assert.Equal("CAR", again.Group);
        // Brand and ECU version are joined so that one comparison checks every row in its original
        // order.
        Assert.Equal(list.Vehicles.Select(v => v.Brand + v.ECUVersion), again.Vehicles.Select(v => v.Brand + v.ECUVersion));

        // a group that starts with a letter of "GROUP" and holds "VER", and such a remark, come back
        again.Group = "ROVER";
        again.Remarks.Add("#1 COVERS ALL");
        StaticGlobals.VehicleList.SaveToFile(again, lst);
        s_VEHICLE_FILE third = new s_VEHICLE_FILE("");
        StaticGlobals.VehicleList.LoadFromFile(lst, ref third);
        Assert.Equal("ROVER", third.Group);
        Assert.Equal(new[] { "#1 COVERS ALL" }, third.Remarks);
        string[] rows = File.ReadAllLines(dat);
        Assert.Equal(list.Vehicles.Count, rows.Length);
        // The DAT file has one line per vehicle, and each line has 13 fields separated by
        // semicolons.
        Assert.Equal(13, rows[0].Split(';').Length);
    }

    [Fact]
    public void TemplateVehicleListInfo_NamesTheBrandsOfTheTemplateList()
    {
        StaticGlobals.ProtocolsDir = ProtocolDir;
        s_TEMPLATE template = new s_TEMPLATE("") { VehicleGroup = "CAR", Version = "2.00" };
        // With version 2.00 and no vehicles in the template, the brands come from the CAR list
        // under ProtocolsDir, one per line and each followed by a newline.
        Assert.Equal("Fiat" + Environment.NewLine + "Volkswagen" + Environment.NewLine + "Ford" + Environment.NewLine,
                     StaticGlobals.TemplateVehicleListInfo(template, false));

        template.Version = "1.00";
        for (int i = 0; i < 7; i++)
            template.VehicleList.Add(new s_TEMPLATE_VEHICLE("B" + i));
        // With version 1.00 the template's own list is used; when the second argument is false the
        // text stops after five names, B0 to B4, and ends with "...".
        Assert.EndsWith("B4" + Environment.NewLine + "...", StaticGlobals.TemplateVehicleListInfo(template, false));
        // When the second argument is true, all seven names are listed.
        Assert.Contains("B6", StaticGlobals.TemplateVehicleListInfo(template, true));
    }

    [Fact]
    public void CustomVehicleList_OfTheDevice_GivesTheInstalledProtocols()
    {
        DeviceFolder.Create();
        // StaticGlobals.PWGIII is shared by every test that uses StaticGlobals, so it connects
        // again after the new device folder is created.
        Assert.Equal(1, StaticGlobals.PWGIII.Connect());
        string work = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(work);
        // An empty work folder is used as ProtocolsDir, and GroupList is reset to just CAR, so
        // only the device's files decide the result.
        StaticGlobals.ProtocolsDir = work;
        StaticGlobals.GroupList.Clear();
        StaticGlobals.GroupList.Add(new VELRIRIX.s_GROUP { ID = "CAR" });
        Assert.False(StaticGlobals.IsCustomVehicleListPresent(0));

        // AUTO.LST goes to the device without its "##" lines, joined with CRLF, as the user's
        // custom CAR list.
        byte[] list = System.Text.Encoding.ASCII.GetBytes(string.Join("\r\n", File.ReadAllLines(Path.Combine(ProtocolDir, "AUTO.LST")).Where(l => !l.StartsWith("##"))));
        Assert.Equal(0, StaticGlobals.PWGIII.UploadFile(0, "\\user\\AUTOCST.DAT", list, list.Length));
        Assert.True(StaticGlobals.IsCustomVehicleListPresent(0));

        List<string> protocols = new List<string>();
        StaticGlobals.MakeAvailableProtocolList(ref protocols);
        StaticGlobals.ProtocolsList = protocols;
        // Only "001" is listed, yet PF001.prt counts as not installed and PF002.prt as installed.
        Assert.Equal(new[] { "001" }, protocols);
        Assert.False(StaticGlobals.IsProtocolInstalled("PF001.prt"));
        Assert.True(StaticGlobals.IsProtocolInstalled("PF002.prt"));
    }

    [Fact]
    public void MakePreview_DrawsTheLogoOfATemplateGraphicsFile()
    {
        string work = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(work);
        using (Bitmap logo = new Bitmap(40, 30))
        {
            using (Graphics g = Graphics.FromImage(logo))
                g.Clear(Color.Red);
            logo.Save(Path.Combine(work, "logo.bmp"), System.Drawing.Imaging.ImageFormat.Bmp);
        }
        using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile())
        {
            // The empty directory path puts logo.bmp at the root of the archive.
            zip.AddFile(Path.Combine(work, "logo.bmp"), "");
            zip.Save(Path.Combine(work, "T.GPH"));
        }

        Image preview = null;
        StaticGlobals.MakePreview(Path.Combine(work, "T.GPH"), ref preview);
        Bitmap thumb = new Bitmap(preview);
        // The 40 by 30 logo gives a 100 by 75 preview, the same 4:3 ratio.
        Assert.Equal(new Size(100, 75), thumb.Size);
        Assert.Equal(Color.Red.ToArgb(), thumb.GetPixel(5, 5).ToArgb());
        // The logo covers the top-left corner of the preview but not the bottom-right one.
        Assert.NotEqual(Color.Red.ToArgb(), thumb.GetPixel(90, 70).ToArgb());
    }
}
