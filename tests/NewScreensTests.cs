using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PWGCOMMAND;
using PWGGlobals;
using PWGTEMPLATE;
using PWGUser;
using Xunit;

/// <summary>
/// The vehicles screen and the template upgrade, through the program's own code against the device
/// stand-in.
/// </summary>
public class NewScreensTests
{
    private static readonly string ProtocolDir = Path.Combine(Path.GetDirectoryName(typeof(NewScreensTests).Assembly.Location), "ProgramData", "Protocol");

    [Fact]
    public void VehiclesScreen_ShowsTheListOfTheDeviceContract()
    {
        DeviceFolder.Create();
        Assert.Equal(1, StaticGlobals.PWGIII.Connect());
        s_DEVICE_INFO info = new s_DEVICE_INFO();
        // The contract that IdentifyDevice reads selects the VehicleInfo node below.
        Assert.Equal(0, StaticGlobals.PWGIII.IdentifyDevice(0, ref info));

        // as MainForm: the contract's node, then its default list (no custom list shipped)
        StaticGlobals.s_VEHICLE_INFO vehicles = StaticGlobals.VehicleInfo.First(v => v.VehicleType == info.Contracts);
        AvailableVehiclesForm.AvailableVehiclesForm form = new AvailableVehiclesForm.AvailableVehiclesForm(false);
        // Setting VehiclesFileName is what loads the grid; no other call happens before the rows
        // are checked.
        form.VehiclesFileName = Path.Combine(ProtocolDir, vehicles.VehiclesFileName + StaticGlobals.VehicleList.DefaultListFileExt);

        DataGridView grid = (DataGridView)form.Controls["dataGridViewVehicles"];
        Assert.Equal("AUTO", vehicles.VehiclesFileName);
        Assert.Equal(3, grid.Rows.Count);
        Assert.Equal("Fiat", grid.Rows[0].Cells[0].Value);
        // The false given to the constructor leaves the grid read-only.
        Assert.True(grid.ReadOnly);
    }

    [Fact]
    public void DownloadAndDBDiff_ReadTheUniqueAndSendTheDatabaseFiles()
    {
        string device = DeviceFolder.Create();
        Assert.Equal(1, StaticGlobals.PWGIII.Connect());
        byte[] unique = null;
        Assert.Equal(0, StaticGlobals.PWGIII.Download_Unique(0, ref unique));
        // Download_Unique returns the bytes of data\UNIQUE.BIN unchanged.
        Assert.Equal(File.ReadAllBytes(Path.Combine(device, "data", "UNIQUE.BIN")), unique);

        // The DataBase folder sits next to the shipped Protocol folder.
        string dbDiffDir = Path.Combine(Path.GetDirectoryName(ProtocolDir), "DataBase");
        Assert.Equal(0, StaticGlobals.PWGIII.Update_DBList(0, dbDiffDir));
        // Update_DBList copies DB0001.dat into the device's Protocol folder with its bytes
        // unchanged.
        Assert.Equal(File.ReadAllBytes(Path.Combine(dbDiffDir, "DB0001.dat")), File.ReadAllBytes(Path.Combine(device, "Protocol", "DB0001.dat")));
    }

    [Fact]
    public void UpgradeSteps_SendTheTemplateOfAnSltToTheDevice()
    {
        string device = DeviceFolder.Create();
        Assert.Equal(1, StaticGlobals.PWGIII.Connect());
        string work = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        string tmp = Path.Combine(work, "tmp");
        Directory.CreateDirectory(tmp);
        // MakeTemplate also sets ProtocolsDir to work, and the upgrade steps below run with that
        // setting.
        MakeTemplate(work);

        // as UpgradeForm: extract, load the .TPL, then the steps in their order
        Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile(Path.Combine(work, "T.SLT"));
        // The password must match the one MakeTemplate gives the package, or the entries cannot be
        // extracted.
        zip.Password = "TEMPLATE_PASSWORD_PLACEHOLDER";
        foreach (Ionic.Zip.ZipEntry entry in zip.Entries)
            using (MemoryStream ms = new MemoryStream())
            {
                // ExtractZipEntry reports success with a value of 0 or more.
                Assert.True(StaticGlobals.Common.ExtractZipEntry(zip, entry.FileName, ms) >= 0);
                // The entries are flattened into tmp by file name, and the steps below look for
                // the files there.
                File.WriteAllBytes(Path.Combine(tmp, Path.GetFileName(entry.FileName)), ms.ToArray());
            }
        zip.Dispose();
        s_TEMPLATE loaded = new s_TEMPLATE("");
        Assert.Equal(0, StaticGlobals.PWGTemplate.LoadFromXML(Path.Combine(tmp, "T.TPL"), ref loaded));
        // The steps run in UpgradeForm's order, each reporting success with 0. The graphics step
        // gets a .GPH that holds no bitmaps.
        Assert.Equal(0, StaticGlobals.UpgradeTemplateGraphics(tmp, loaded, 0));
        Assert.Equal(0, StaticGlobals.UpgradeTemplateLanguageIndex(loaded, 0));
        Assert.Equal(0, StaticGlobals.UpgradeTemplateCustomLanguages(tmp, loaded, 0));
        Assert.Equal(0, StaticGlobals.UpgradeTemplateCustomDatalogging(tmp, loaded, 0));
        Assert.Equal(0, StaticGlobals.UpgradeTemplateReseller(loaded, 0));
        Assert.Equal(0, StaticGlobals.UpgradeTemplateStartupLanguage(loaded, 0));
        Assert.Equal(0, StaticGlobals.UpgradeTemplateVehicleList(tmp, loaded, 0, false));

        string[] onDevice = Directory.GetFiles(device, "*", SearchOption.AllDirectories);
        // Reseller.dat holds the template's DeviceName.
        Assert.Equal("Reseller", File.ReadAllText(onDevice.Single(f => Path.GetFileName(f).Equals("Reseller.dat", StringComparison.OrdinalIgnoreCase))));
        Assert.Equal(3, File.ReadAllLines(onDevice.Single(f => Path.GetFileName(f).Equals("AUTOCST.DAT", StringComparison.OrdinalIgnoreCase))).Length);
        Directory.Delete(work, true);
    }

    [Fact]
    public void UpgradeForm_UpgradesAfterAFailedRun_AndIsReadyAgainAfterAnException()
    {
        string device = DeviceFolder.Create();
        Assert.Equal(1, StaticGlobals.PWGIII.Connect());
        // UpgradeForm is given a main form, and UpdateDir makes work\tmp the folder it extracts
        // into.
        StaticGlobals.SetGlobalMain(new Form());
        string work = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        StaticGlobals.UpdateDir = work;
        string slt = MakeTemplate(work);
        // a second .TPL left in Update\tmp by a failed run
        Directory.CreateDirectory(Path.Combine(work, "tmp"));
        // OLD.TPL is an empty .TPL beside the one extracted from the package; the upgrade must
        // still succeed.
        File.WriteAllText(Path.Combine(work, "tmp", "OLD.TPL"), "");
        UpgradeForm form = new UpgradeForm();

        Start(form, slt);
        // only a successful upgrade deletes the folder
        Assert.False(Directory.Exists(Path.Combine(work, "tmp")));
        Assert.Contains(Directory.GetFiles(device, "*", SearchOption.AllDirectories), f => Path.GetFileName(f).Equals("Reseller.dat", StringComparison.OrdinalIgnoreCase));

        // a text file given as a template: after the software log the screen can be used again
        File.WriteAllText(Path.Combine(work, "TEXT.SLT"), "text");
        // A text file is not a valid package, so the upgrade fails; the timer answers No to the
        // offer to save the software log.
        Start(form, Path.Combine(work, "TEXT.SLT"));
        Assert.False(StaticGlobals.progressForm.Visible);
        // After the failure the progress form is hidden and both buttons are enabled again, so the
        // screen can be used.
        Assert.True(form.Controls.Find("buttonStart", true)[0].Enabled);
        Assert.True(form.Controls.Find("buttonBrowseTemplate", true)[0].Enabled);
        Directory.Delete(work, true);
    }

    /// <summary>
    /// Upgrades from a template as the Start button does, answering Yes to its question and No to the
    /// offer to save the software log.
    /// </summary>
    private static void Start(UpgradeForm form, string template)
    {
        // The private field is set the same way the Browse button would set it.
        typeof(UpgradeForm).GetField("templateFileName", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, template);
        int answered = 0;
        // A Windows Forms timer ticks while a modal box runs its message loop, so it can close the
        // boxes the click handler opens.
        using (Timer answer = new Timer() { Interval = 200 })
        {
            answer.Tick += (sender, e) =>
            {
                // The topmost modal form is answered: the first one gets Yes and every later one
                // gets No.
                Form box = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                if (box != null)
                    box.DialogResult = answered++ == 0 ? DialogResult.Yes : DialogResult.No;
            };
            answer.Start();
            // Invoke runs the handler synchronously, so by the time this returns the upgrade has
            // finished.
            typeof(UpgradeForm).GetMethod("buttonStart_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
        }
    }

    /// <summary>
    /// Makes work\T.SLT, a template package that upgrades the device, and points the protocols folder at work.
    /// </summary>
    private static string MakeTemplate(string work)
    {
        string src = Path.Combine(work, "src");
        Directory.CreateDirectory(src);
        // Later steps read ProtocolsDir, so the files are looked up in work.
        StaticGlobals.ProtocolsDir = work;

        // the package: graphics without bitmaps (libgdiplus cannot draw into the 16 bpp RGB565
        // bitmap Upload_Image makes), the vehicle list and the .TPL
        using (Ionic.Zip.ZipFile gph = new Ionic.Zip.ZipFile())
            gph.Save(Path.Combine(src, "GRAPH.GPH"));
        // AUTO.LST goes into the package.
        File.Copy(Path.Combine(ProtocolDir, "AUTO.LST"), Path.Combine(src, "AUTO.LST"));
        // GRAPH and AUTO are given without extensions and match GRAPH.GPH and AUTO.LST; DeviceName
        // ends up as the contents of Reseller.dat.
        s_TEMPLATE tpl = new s_TEMPLATE("") { VehicleGroup = "CAR", DeviceName = "Reseller", GraphicsFileName = "GRAPH", VehiclesFileName = "AUTO" };
        tpl.LanguageList.Add(new s_TEMPLATE_LANGUAGE("ENU", true));
        StaticGlobals.PWGTemplate.SaveToXML(tpl, Path.Combine(src, "T.TPL"));
        using (Ionic.Zip.ZipFile slt = new Ionic.Zip.ZipFile())
        {
            // This is the same password the extraction uses.
            slt.Password = "TEMPLATE_PASSWORD_PLACEHOLDER";
            // The empty directory path puts the files at the archive root, so they extract as
            // T.TPL, GRAPH.GPH and AUTO.LST.
            slt.AddDirectory(src, "");
            slt.Save(Path.Combine(work, "T.SLT"));
        }
        return Path.Combine(work, "T.SLT");
    }
}//class NewScreensTests
