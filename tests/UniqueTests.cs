/*
 * Runs the program's device code over the files that DeviceFolder.Create lays out. The summary
 * screen's private DownloadUniqueInfo fills its text boxes from the device's unique file. A unique
 * downloaded with PWGCommand has its DATA section edited, and is then uploaded, installed and read
 * back both by command and from disk. The report is checked for one protocol file's CRC32 and
 * length. Each test creates a new folder and connects before any command; Connect returns 1 on
 * success and the commands return 0.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PWGBACKUPDEFS;
using PWGCOMMAND;
using PWGGlobals;
using PWGUser;
using Xunit;

/// <summary>
/// The device's unique file (status screen, upload and install) and its report, through the
/// program's own code against the device stand-in.
/// </summary>
public class UniqueTests
{
    private static string Text(Control form, string name)
    {
        // Searches every level below the form; an unknown name throws IndexOutOfRangeException
        // instead of returning null.
        return form.Controls.Find(name, true)[0].Text;
    }

    [Fact]
    public void Summary_ShowsTheUniqueOfTheDevice()
    {
        DeviceFolder.Create();
        // The screen uses the global PWGIII, so a main form is registered and that connection
        // opened before the screen is built.
        StaticGlobals.SetGlobalMain(new Form());
        Assert.Equal(1, StaticGlobals.PWGIII.Connect());

        SummaryForm form = new SummaryForm();
        // DownloadUniqueInfo is private, so it is invoked by reflection instead of through the
        // screen's usual trigger.
        typeof(SummaryForm).GetMethod("DownloadUniqueInfo", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);

        Assert.Equal("0A1B2C3D4E5F6071", Text(form, "textSN"));
        Assert.Equal("01.00", Text(form, "textHW"));
        Assert.Equal("EDC16C34", Text(form, "textEcuType"));
        Assert.Equal("WVWZZZ1KZ6W000001", Text(form, "textVinSN"));
        // status 0xA1: the description of the DIFF1 section
        Assert.Equal("Stage 1 - EGR off", Text(form, "textFileEcu"));
    }

    [Fact]
    public void UploadedUnique_IsInstalledAndReadBack()
    {
        string device = DeviceFolder.Create();
        PWGCommand pwg = new PWGCommand();
        Assert.Equal(1, pwg.Connect());
        byte[] unique = null;
        // The buffer arrives through ref, and 0 means success.
        Assert.Equal(0, pwg.Download_Unique(0, ref unique));

        // the same unique with another ECU type in its DATA section
        PWGSTRUCTURE U = new PWGSTRUCTURE();
        // The index is parsed first because it gives the DATA section's offset and length inside
        // the buffer.
        U.BufferToINDEX(unique, 0, ref U.INDEX);
        s_INDEX_ENTRY data = U.INDEX.SectionList.First(x => x.Type == (byte)SECTION_ID.DATA);
        U.BufferToDATA(unique, data.Start, ref U.DATA);
        U.StringToDesc("MED17", ref U.DATA.CarData.ECUDesc.Type);
        // The edited section is written back at the same offset and for data.Length bytes, so
        // every other byte of the unique stays as downloaded.
        Array.Copy(U.DATAToBuffer(U.DATA), 0, unique, data.Start, data.Length);

        Assert.Equal(0, pwg.Upload_Unique(0, unique));
        Assert.Equal(0, pwg.Install_Unique(0));
        // After the install, no UNIQUE.TMP is left in the tmp folder.
        Assert.False(File.Exists(Path.Combine(device, "tmp", "UNIQUE.TMP")));

        byte[] section = null;
        // The unique is opened before a section can be downloaded from it.
        Assert.Equal(0, pwg.Open_Unique(0));
        Assert.Equal(0, pwg.DownloadSection(0, (int)SECTION_ID.DATA, (int)data.Length, ref section));
        U.BufferToDATA(section, 0, ref U.DATA);
        Assert.Equal("MED17", U.DATA.CarData.ECUDesc.Type.Description);
        // The file on disk must equal the uploaded buffer byte for byte.
        Assert.Equal(unique, File.ReadAllBytes(Path.Combine(device, "data", "UNIQUE.BIN")));
    }

    [Fact]
    public void Report_ListsTheProtocolFilesWithTheirCrcAndLength()
    {
        string device = DeviceFolder.Create();
        PWGCommand pwg = new PWGCommand();
        Assert.Equal(1, pwg.Connect());
        List<s_REPORT> report = new List<s_REPORT>();

        Assert.Equal(0, pwg.Download_Report(0, ref report));

        byte[] prt = File.ReadAllBytes(Path.Combine(device, "Protocol", "PF001.prt"));
        // Report names are relative paths with a backslash; Single requires exactly one entry for
        // the file.
        s_REPORT pf = report.Single(r => r.FileName == "Protocol\\PF001.prt");
        // The expected CRC is computed here over the file's bytes with the same CRCCOMPUTE class.
        Assert.Equal(new CRCCOMPUTE.CRC32().Calculate(prt), pf.CRC32);
        Assert.Equal((uint)prt.Length, pf.Length);
    }
}
