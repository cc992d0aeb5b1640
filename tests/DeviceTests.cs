/*
 * Runs PWGCommand end to end against a device folder. Each test gets its own fresh folder from
 * DeviceFolder.Create and its own PWGCommand, and calls Connect before sending commands. A test
 * checks that a command returns 0, then checks what the command changed, either by reading it back
 * through another command or by looking at the files in the folder. The tests share
 * StaticGlobals.progressForm and the thread's UI culture, and the assembly-level attribute that
 * turns off test parallelization keeps them from running at the same time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using PWGCOMMAND;
using PWGGlobals;
using PWGPUBLICLOG;
using PWGResources;
using Xunit;

/// <summary>
/// PWGCommand against the device stand-in kept in a fresh copy of the shipped device folder.
/// </summary>
public class DeviceTests
{
    /// <summary>
    /// xUnit makes a new instance for every test, so each field initializer runs again and every
    /// test starts from an unchanged copy of the device folder.
    /// </summary>
    private readonly string folder = DeviceFolder.Create();
    private readonly PWGCommand pwg = new PWGCommand();

    public DeviceTests()
    {
        // The translator is set up before any command runs, so any text PWGCommand produces from
        // here on goes through it.
        TRANSLATE.Translate LOC = new TRANSLATE.Translate();
        LOC.SetRule(StaticGlobals.translateRuleFunction);
        pwg.SetTranslate(LOC);
    }

    [Fact]
    public void IdentifyDevice_ReadsTheIdentityOfTheDevice()
    {
        // Connect reports success with 1, while the device commands below report success with 0.
        Assert.Equal(1, pwg.Connect());
        // IdentifyDevice and Get_Device_Version fill the Info and Version fields of this s_DEVICE
        // by reference; DeviceInfo then formats the whole struct.
        s_DEVICE device = new s_DEVICE(DEV_TYPE.NONE);
        Assert.Equal(0, pwg.IdentifyDevice(0, ref device.Info));
        Assert.Equal(0, pwg.Get_Device_Version(0, ref device.Version));

        Assert.Equal(DEV_TYPE.USER, device.Info.Type);
        Assert.Equal(CONTRACTS.CAR, device.Info.Contracts);
        Assert.Equal("RSL01", device.Info.OwnerID);
        Assert.Contains("SN: 0A1B2C3D4E5F6071", pwg.DeviceInfo(device));
        // DeviceInfo puts each part on its own line, joined with Environment.NewLine, and the
        // hardware and firmware versions come last.
        Assert.EndsWith("HW: 01.00" + Environment.NewLine + "FW: 01.23", pwg.DeviceInfo(device));
    }

    [Fact]
    public void UpgradeDevice_FromUpdateFmw_InstallsTheManagerAndFiles_ShowingTheirNames()
    {
        // The firmware folder goes beside the device folder under a random name, so it cannot
        // collide with the device files.
        string fmw = Path.Combine(folder, "..", Path.GetRandomFileName());
        Directory.CreateDirectory(fmw);
        // The manager file is a 16-byte header followed by 8 payload bytes, 0x10 to 0x17; header
        // byte 7 is set to 8, the payload length.
        byte[] manager = new byte[0x10 + 8];
        manager[7] = 8;
        for (int i = 0x10; i < manager.Length; i++)
            manager[i] = (byte)i;
        File.WriteAllBytes(Path.Combine(fmw, "manager.mng"), manager);
        File.WriteAllBytes(Path.Combine(fmw, "NEW001.prt"), new byte[] { 1, 2, 3 });

        // as MainForm: the text messages reach the shown progress form
        StaticGlobals.progressForm.Show();
        // Progress texts are sent to this window handle, so the form must already be shown when
        // UpgradeDevice runs.
        pwg.SetMessageHandle(StaticGlobals.progressForm.Handle);
        Assert.Equal(1, pwg.Connect());
        Assert.Equal(0, pwg.UpgradeDevice(0, fmw));
        StaticGlobals.progressForm.Hide();

        // FIRMWARE.BIN receives only the payload: the manager's first 16 bytes are not written.
        Assert.Equal(manager.Skip(0x10), File.ReadAllBytes(Path.Combine(folder, "data", "FIRMWARE.BIN")));
        Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(folder, "Protocol", "NEW001.prt")));
        // Controls.Find searches nested controls too; the label is left showing the name of the
        // last file sent.
        Assert.Equal("NEW001.prt", StaticGlobals.progressForm.Controls.Find("labelMessage", true)[0].Text);
    }

    [Fact]
    public void StartApplication_FromBoot_SwitchesTheSession()
    {
        pwg.Connect();
        Assert.Equal(0, pwg.Start_Boot(0));
        // The mode starts at 0xFF, so reading 0 afterwards proves that Get_Mode wrote it.
        byte mode = 0xFF;
        pwg.Get_Mode(0, ref mode);
        Assert.Equal(0, mode);

        Assert.Equal(0, pwg.Start_Application(0));
        pwg.Get_Mode(0, ref mode);
        Assert.Equal(0x11, mode);
    }

    [Fact]
    public void UploadFile_ComesBackThroughDownloadFile_WithItsCrc()
    {
        // a chunk of one repeated byte goes compressed, the rest as data
        byte[] data = new byte[4096].Concat(Enumerable.Range(0, 5000).Select(i => (byte)(i * 7))).ToArray();
        pwg.Connect();
        // The length is passed separately from the array, and device paths use backslashes.
        Assert.Equal(0, pwg.UploadFile(0, "USER\\AUTO_C.DAT", data, data.Length));

        byte[] back = null;
        Assert.Equal(0, pwg.DownloadFile(0, "USER\\AUTO_C.DAT", ref back));
        Assert.Equal(data, back);
        // as StaticGlobals.IsCustomVehicleListPresent checks it
        Assert.Equal(0, pwg.File_Exist(0, "USER", "AUTO_C.DAT"));
        uint crc = 0;
        Assert.Equal(0, pwg.File_CRC32(0, "USER\\AUTO_C.DAT", ref crc));
        // File_CRC32 gives the CRC-32 of the data with its byte order reversed, so the expected
        // value runs CRC32 first and then ReverseUInt32.
        Assert.Equal(new CONVERT.Convert().ReverseUInt32(new CRCCOMPUTE.CRC32().Calculate(data)), crc);
    }

    [Fact]
    public void WriteLogMessage_ComesBackInTheDecodedLog()
    {
        pwg.Connect();
        Assert.Equal(0, pwg.WriteLogMessage(0, "Internet OK"));

        byte[] data = null;
        Assert.Equal(0, pwg.Download_Log(0, ref data));
        PWGLog log = new PWGLog();
        log.Decode(data, false);
        List<List<s_EEPROM_LINE>> sessions = null;
        log.DecodeSessions(ref sessions);
        // A decoded line has text before the message, so the match looks for the message preceded
        // by a space at the end of the line.
        Assert.Contains(sessions.SelectMany(s => s), line => line.Text.EndsWith(" Internet OK"));
    }

    [Fact]
    public void DownloadFile_OfAMissingFile_GivesTheDeviceErrorText()
    {
        // The English text is expected only under en-US, so the caller's UI culture is saved here
        // and restored in finally, even when an assertion fails.
        CultureInfo saved = Thread.CurrentThread.CurrentUICulture;
        try
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            pwg.Connect();
            byte[] data = null;
            int code = pwg.DownloadFile(0, "\\data\\MISSING.BIN", ref data);
            // A missing file is reported as PWGIII_ECREATEFILE; the device has no separate
            // not-found code.
            Assert.Equal((int)PWGCommand.Errors.PWGIII_ECREATEFILE, code);
            Assert.Equal("File not found", pwg.ErrorText(code));
        }
        finally
        {
            Thread.CurrentThread.CurrentUICulture = saved;
        }
    }

    [Fact]
    public void RenameFile_MovesTheFile_AndViewDirListsIt()
    {
        byte[] data = { 1, 2, 3 };
        pwg.Connect();
        pwg.UploadFile(0, "\\USER\\A.BIN", data, data.Length);
        Assert.Equal(0, pwg.Rename_File(0, "\\USER\\A.BIN", "\\USER\\B.BIN"));

        List<s_FILEDESC> files = new List<s_FILEDESC>();
        // Single fails unless exactly one entry is listed, so this also proves that A.BIN no
        // longer exists.
        Assert.Equal(0, pwg.View_Dir(0, "\\USER", ref files));
        Assert.Equal("B.BIN", files.Single().Name);
        Assert.Equal(3, files.Single().Size);
    }
}//class DeviceTests
