using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using PWGBACKUPDEFS;
using PWGCOMMAND;
using PWGGlobals;
using Xunit;

/// <summary>
/// The shared helpers through their callers: progress messages, the CRC and byte order of a
/// DIFF section, folders, and the enum attributes the program reads.
/// </summary>
public class CommonTests
{
    private const uint WM_PROGRESS = 0x8001;

    [Fact]
    public void ProgressMessages_MoveTheBarOfTheProgressForm()
    {
        using (ProgressForm.ProgressForm form = new ProgressForm.ProgressForm())
        {
            ProgressBar bar = form.Controls.OfType<ProgressBar>().Single();
            Func<PROGRESS_MESSAGE, IntPtr, IntPtr> send = (code, value) =>
                StaticGlobals.Common.SendMessage(form.Handle, WM_PROGRESS, (IntPtr)(int)code, value);

            send(PROGRESS_MESSAGE.PM_START, (IntPtr)4096);
            send(PROGRESS_MESSAGE.PM_PROGRESS, (IntPtr)1024);
            Assert.Equal(4096, bar.Maximum);
            Assert.Equal(1024, bar.Value);

            send(PROGRESS_MESSAGE.PM_TEXT, Marshal.StringToHGlobalAuto("Install..."));
            Assert.Equal("Install...", form.Controls.Find("labelMessage", true)[0].Text);

            send(PROGRESS_MESSAGE.PM_STOP, IntPtr.Zero);
            Assert.Equal(4096, bar.Value);
            send(PROGRESS_MESSAGE.PM_START, IntPtr.Zero);
            Assert.Equal(0, bar.Value);
        }
    }

    [Fact]
    public void DiffSection_RoundTripsWithTheStandardCrc()
    {
        // a change above 64 KiB needs all three bytes of a 24-bit address
        byte[] ori = new byte[0x12000];
        byte[] mod = (byte[])ori.Clone();
        mod[0x10] = 0x55;
        mod[0x11234] = 0xAA;

        PWGSTRUCTURE U = new PWGSTRUCTURE();
        s_ORI O = new s_ORI() { M = new MemoryStream(ori) };
        s_MOD M = new s_MOD() { M = new MemoryStream(mod) };
        M.Desc.Description = "MOD";
        s_DIFF D = new s_DIFF();
        U.CreateDiff(new[] { new s_DIFF_AREA() { Start = 0, Size = ori.Length } }, O, ref M, ref D);

        byte[] buffer = U.DIFFToBuffer(D);
        s_DIFF read = new s_DIFF();
        U.BufferToDIFF(buffer, 0, 0, ref read);

        // the device reads the CRC and the block addresses big-endian
        uint crc = (uint)new Ionic.Crc.CRC32().GetCrc32(new MemoryStream(mod));
        Assert.Equal(BitConverter.GetBytes(crc).Reverse(), buffer.Skip(6).Take(4));
        Assert.Equal(new byte[] { 0x01, 0x12, 0x34, 0xAA }, buffer.Skip(68).Take(4));
        Assert.Equal(crc, read.Data.CRC32Value);
        Assert.Equal((uint)ori.Length, read.Data.CRC32Size);
        Assert.Equal(new uint[] { 0x10, 0x11234 }, read.BlockList.Select(b => b.Address));
        Assert.Equal(new byte[] { 0x55, 0xAA }, read.BlockList.Select(b => b.Value));
    }

    [Fact]
    public void UniqueBuffers_ReadAndWriteBigEndian_AndLeaveTheCallersBuffer()
    {
        PWGSTRUCTURE U = new PWGSTRUCTURE();

        // a word description swaps the bytes of every word, the last one too
        s_DESC desc = new s_DESC();
        U.BufferToDesc(new byte[] { 2, 6, (byte)'B', (byte)'A', (byte)'D', (byte)'C', (byte)'F', (byte)'E' }, 0, ref desc);
        Assert.Equal("ABCDEF", desc.Description);

        // a word, hex or non-ASCII description is written back with the bytes it was read from
        foreach (byte[] read in new[] { new byte[] { 2, 2, (byte)'B', (byte)'A' }, new byte[] { 1, 2, 0x12, 0xAB }, new byte[] { 0, 2, (byte)'A', 0xE9 } })
        {
            U.BufferToDesc(read, 0, ref desc);
            Assert.Equal(read, U.DescToBuffer(desc).Take(4));
        }

        // the index version is big-endian, as the section count beside it
        byte[] index = new byte[16];
        index[14] = 0x02;
        U.BufferToINDEX(index, 0, ref U.INDEX);
        Assert.Equal(0x0200, U.INDEX.Header.Version);

        // the SWPC counter is written as it is read
        s_SWPC swpc = new s_SWPC();
        swpc.Data.Counter = 0x1234;
        U.BufferToSWPC(U.SWPCToBuffer(swpc), 0, 128, ref U.SWPC);
        Assert.Equal(0x1234, U.SWPC.Data.Counter);

        // PrtFlags keep the order DATAToBuffer writes back, and the parsed buffer is left as it was
        byte[] data = new byte[1024];
        data[72] = 1; data[73] = 2; data[74] = 3; data[75] = 4;
        U.BufferToDATA(data, 0, ref U.DATA);
        U.BufferToDATA(data, 0, ref U.DATA);
        Assert.Equal(new byte[] { 1, 2, 3, 4 }, U.DATA.CarData.PrtFlags);
        Assert.Equal(new byte[] { 1, 2, 3, 4 }, data.Skip(72).Take(4));
    }

    [Fact]
    public void DeleteDirectory_EmptiesTheFolderOrRemovesIt()
    {
        string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(Path.Combine(dir, "sub"));
        File.WriteAllText(Path.Combine(dir, "a.bin"), "a");
        File.WriteAllText(Path.Combine(dir, "sub", "b.bin"), "b");

        StaticGlobals.Common.DeleteDirectory(dir, false);
        Assert.True(Directory.Exists(dir));
        Assert.Empty(Directory.GetFileSystemEntries(dir));

        StaticGlobals.Common.DeleteDirectory(dir, true);
        Assert.False(Directory.Exists(dir));
    }

    [Fact]
    public void ErrorText_UsesTheDefaultValueOfPwgErrorElseTheHexCode()
    {
        StaticGlobals.PWGIII.SetTranslate(StaticGlobals.LOC);

        Assert.Equal(StaticGlobals.LOC.GetString("U_FILE_NOTFOUND"), StaticGlobals.PWGIII.ErrorText((int)PWGCommand.Errors.PWGIII_ECREATEFILE));
        Assert.Equal("USB ERR 0x5A", StaticGlobals.PWGIII.ErrorText(0x5A));
    }

    [Fact]
    public void DefaultVehiclesFileName_FindsTheVehicleTypeOfAGroup()
    {
        Assert.Equal("TRTT", StaticGlobals.DefaultVehiclesFileName("TRACTOR"));
        Assert.Equal("BOAT", StaticGlobals.DefaultVehiclesFileName("BOAT"));
    }
}
