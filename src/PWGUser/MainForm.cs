/*
 * Runs the main MDI window of a tool that finds a device plugged into a PWG unit, brings its
 * firmware and protocol files up to date and then opens task forms from a tree menu. The
 * constructor wires translation and builds folder paths under the executable's folder, and Shown
 * builds the tree with every node disabled and starts a one-second timer. Each tick tries to
 * connect to and identify the device, and the timer is turned back on after any failure, so the
 * tick repeats until it succeeds. On success the tick applies any local firmware in UpdateFmwDir
 * and starts the DownloadUpdates worker, whose mySearchUpdates collects updated files into
 * UpdateDir. The completion handler pushes those files to the device, unlocks it and enables tree
 * nodes by mask. Device data, paths and language live in StaticGlobals and are shared by all of
 * these steps.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Threading;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using System.Drawing;
using MD5COMPUTE;
using PWGCOMMAND;
using VELRIRIX;
using CommonComponents;
using PWGGlobals;
using TRANSLATE;

namespace PWGUser
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Set once in MainForm_Shown and later written to the device log by the timer tick as
        /// "Internet OK" or "No Internet"; it is not refreshed afterwards.
        /// </summary>
        private bool isConnected = false;

        /// <summary>
        /// Static title built in the constructor from the process name and the entry assembly's
        /// version, with the minor part padded to two digits: version 2.5.17 gives "&lt;name&gt;
        /// 2.05.17".
        /// </summary>
        private static string myTitle;
        /// <summary>
        /// Enable level that was active before the last EnableTreeMenu call; ResetTreeMenu restores
        /// it, and only one level is kept, so two EnableTreeMenu calls in a row lose the first one.
        /// </summary>
        private byte currentFlag;
        /// <summary>
        /// These names are node keys and parent references in treeMenuNodes; vehiclesParentNode is
        /// also matched in AfterSelect to spot vehicle nodes added at run time.
        /// </summary>
        private static string rootNode = "ROOT";
        private static string deviceParentNode = "Device";
        private static string vehiclesParentNode = "Vehicles";

        /// <summary>
        /// Empty on purpose for treeMenu.Create, so no node images are supplied.
        /// </summary>
        private static Image[] treeMenuImages = new Image[0];

        /// <summary>
        /// First element is the root (not displayed) and the first child is displayed on treeMenu.TopNode.
        /// </summary>
        private TreeMenuNode[] treeMenuNodes = new TreeMenuNode[]
        {
            new TreeMenuNode(rootNode, "", "",0,(byte)StaticGlobals.NODE_MASK.IDLE), 
            new TreeMenuNode(deviceParentNode, rootNode, "IDS_DEVICE",0,(byte)StaticGlobals.NODE_MASK.IDLE),  
            new TreeMenuNode("Status", deviceParentNode, "IDS_DEVICE_SUMMARY",0,(byte)StaticGlobals.NODE_MASK.DEVICE), 
            new TreeMenuNode("Download", deviceParentNode, "IDS_DOWNLOAD",0,(byte)StaticGlobals.NODE_MASK.DEVICE), 
            new TreeMenuNode("Upload", deviceParentNode, "IDS_UPLOAD",0,(byte)StaticGlobals.NODE_MASK.DEVICE), 
            new TreeMenuNode("Erase", deviceParentNode, "IDS_ERASE",0,(byte)StaticGlobals.NODE_MASK.SERVICE),
            new TreeMenuNode("Upgrade", deviceParentNode, "IDS_UPGRADE",0,(byte)StaticGlobals.NODE_MASK.DEVICE),
            new TreeMenuNode("DownloadLog", deviceParentNode, "IDS_DOWNLOAD_LOG",0,(byte)StaticGlobals.NODE_MASK.DEVICE),
            new TreeMenuNode("DBDiff",deviceParentNode, "IDS_DBDIFF",0,(byte)StaticGlobals.NODE_MASK.DEVICE),
            new TreeMenuNode(vehiclesParentNode, rootNode, "IDS_VEHICLES",0,(byte)StaticGlobals.NODE_MASK.IDLE),
        };

        /// <summary>
        /// Constructor.
        /// </summary>
        public MainForm()
        {
            // Any exception during setup is only logged, and the form is still created with
            // whatever had been set before the failure.
            try
            {
                // Must come first, because the lines below use treeMenu and the ribbon controls it
                // creates.
                InitializeComponent();

                // Set translation functions
                StaticGlobals.LOC.SetRule(StaticGlobals.translateRuleFunction);
                // The same LOC instance is passed to every component, so a language change through
                // LOC reaches all of their messages.
                StaticGlobals.VelriRix.SetTranslate(StaticGlobals.LOC);
                StaticGlobals.PWGIII.SetTranslate(StaticGlobals.LOC);
                StaticGlobals.PWGTemplate.SetTranslate(StaticGlobals.LOC);

                // Registers this form with StaticGlobals so that shared code can call back into
                // it, for example translateCallBack after a language change.
                StaticGlobals.SetGlobalMain(this);

                //set explorer theme for xp or vista visual style user
                StaticGlobals.Common.SetExplorerTheme(treeMenu);

                // set common information on constructor
                StaticGlobals.UpdateDir = Path.GetDirectoryName(Application.ExecutablePath) + "\\Update";
                // All working folders hang off the executable's folder: <exe>\ProgramData, its
                // Protocol, Test and DataBase subfolders, plus <exe>\Update and <exe>\UpdateFMW.
                StaticGlobals.WorkingDir = Path.GetDirectoryName(Application.ExecutablePath) + "\\ProgramData";
                StaticGlobals.ProtocolsDir = StaticGlobals.WorkingDir + "\\Protocol";
                StaticGlobals.UpdateFmwDir = Path.GetDirectoryName(Application.ExecutablePath) + "\\UpdateFMW";
                StaticGlobals.TestDir = StaticGlobals.WorkingDir + "\\Test";
                StaticGlobals.DBDiffDir = StaticGlobals.WorkingDir + "\\DataBase";

                //set the title on title bar of the form
                myTitle = Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName) + " " +
                          Assembly.GetEntryAssembly().GetName().Version.Major.ToString() + "." +
                          Assembly.GetEntryAssembly().GetName().Version.Minor.ToString("00") + "." + Assembly.GetEntryAssembly().GetName().Version.Build.ToString();
                // The progress window gets the same caption, so both windows show the program name
                // and version.
                this.Text = myTitle;
                StaticGlobals.progressForm.Text = this.Text;
                // The designer sets RootVisible to false, so the root label is normally left empty
                // and this branch is skipped.
                if (treeMenu.RootVisible)                   
                    treeMenuNodes.First(x => x.Name.Equals(rootNode)).textIDS = myTitle;
            }
            catch (Exception e)
            {
                // Logged only; the user sees no message for a constructor failure.
                StaticGlobals.WriteSoftwareLog(e); 
            }
        }
      
        /// <summary>
        /// Runs once the window exists, which is needed because the device libraries below receive
        /// this window's Handle.
        /// </summary>
        private void MainForm_Shown(object sender, EventArgs e)
        {
            try
            {
                // Connectivity is sampled only here, before the device connection is tried.
                isConnected = StaticGlobals.VelriRix.IsConnected();
                // create the TreeMenu
                treeMenu.Create(treeMenuNodes, treeMenuImages);

                // make visible all the nodes in the tree view menu
                treeMenu.ExpandAll();

                // Every node stays disabled until a device is identified; later EnableNodes calls
                // open the nodes by mask.
                StaticGlobals.DisableTreeMenu();

                // Applies the saved culture before the ribbon caption is matched to it.
                StaticGlobals.SetLanguage(PWGUser.Properties.Settings.Default.LastLanguage);

                // Each drop-down button's Tag holds a culture string such as "it-IT"; if none
                // matches the saved value, the ribbon keeps its designer image and text.
                foreach (RibbonButton aButton in ribbonButtonLanguage.DropDownItems)
                {
                    if (aButton.Tag.Equals(PWGUser.Properties.Settings.Default.LastLanguage))
                    {
                        RefreshLanguageButton(aButton);
                        break;
                    }
                }

                // Both libraries post their progress messages to this handle, where WndProc
                // handles them.
                StaticGlobals.PWGIII.SetMessageHandle(this.Handle);
                StaticGlobals.VelriRix.SetMessageHandle(this.Handle);

                // A missing ProgramData folder is fatal; the return is needed because
                // Application.Exit does not stop this handler, and without it the timer would
                // still start.
                if ( !Directory.Exists(StaticGlobals.WorkingDir) )
                {
                    StaticGlobals.LOC.ErrorMessage("IDS_CORRUPTED");
                    Application.Exit();
                    return;
                }

                // UpdateDir must exist because the worker saves downloaded files there.
                if (!Directory.Exists(StaticGlobals.UpdateDir))
                    Directory.CreateDirectory(StaticGlobals.UpdateDir);
                
                StaticGlobals.DisplayStatus("IDS_READY");
                // The first connection attempt happens on the first tick, about one second after
                // the window appears.
                timerDetectUser.Enabled = true;
            }
            catch (Exception exc)
            { 
                StaticGlobals.WriteSoftwareLog(exc);
            }
        }
  
        //callback for a language change, is called from StaticGlobals.translateRuleFunction
        public void translateCallBack()
        {
            // Redraws the texts that are already on screen in the new language: the status bar
            // from the last status key, and the device panel from masterDevice.
            try
            {
                // refresh status bar message
                StaticGlobals.DisplayStatus(StaticGlobals.lastStatusMessage);
                // refresh main window message
                StaticGlobals.DisplayDeviceInfo(StaticGlobals.PWGIII.DeviceInfo(StaticGlobals.masterDevice));
            }
            catch (Exception e)
            {
                StaticGlobals.WriteSoftwareLog(e);
            }
        }

        // called when messages are received
        protected override void WndProc(ref Message m)
        {
            // While the progress window is in Normal state the message is forwarded to it
            // unchanged; otherwise LParam is read as a string pointer and shown in the status bar.
            // Every message, this one included, still reaches base.WndProc.
            if (m.Msg == 0x8001)    // UWM_PROGRESS
            {
                if (StaticGlobals.progressForm.WindowState == FormWindowState.Normal)
                    StaticGlobals.Common.SendMessage(StaticGlobals.progressForm.Handle, (uint)m.Msg, m.WParam, m.LParam);
                else
                    StaticGlobals.DisplayStatus(Marshal.PtrToStringAuto(m.LParam));
            } 
            
            base.WndProc(ref m);
        }

        /// <summary>
        /// Write the given string in the status strip
        /// </summary>
        /// <param name="Text">to write</param>
        public void DisplayStatus(string Text)
        {
            // DoEvents lets the label repaint even while the caller keeps the UI thread busy, as
            // the timer tick does during its device steps.
            toolStripStatusLabel.Text = Text;
            Application.DoEvents();
        }

        /// <summary>
        /// Write the given string in the device info text box
        /// </summary>
        /// <param name="Text">to write</param>
        public void DisplayDeviceInfo(string Text)
        {
            // Same repaint reason as in DisplayStatus.
            textBoxDeviceInfo.Text = Text;
            Application.DoEvents();
        }

        /// <summary>
        /// Enable or disable nodes in the tree view.
        /// </summary>
        /// <param name="enableFlag">enable flag</param>
        public void EnableTreeMenu(Byte enableFlag)
        {
            // Saves the level before changing it, so that ResetTreeMenu can return to it.
            currentFlag = treeMenu.GetEnableLevel();
            treeMenu.EnableNodes(enableFlag);
        }

        /// <summary>
        /// disable all nodes in the tree view menu
        /// </summary>
        public void DisableTreeMenu()
        {
            // NEVER is the mask that disables every node; the previous level is saved on the way.
            EnableTreeMenu((byte)StaticGlobals.NODE_MASK.NEVER);
        }

        /// <summary>
        /// enable all nodes in the tree view menu
        /// </summary>
        public void ResetTreeMenu()
        {
            // Reapplies the level saved by the last EnableTreeMenu call; if none was made,
            // currentFlag is still 0.
            treeMenu.EnableNodes(currentFlag);
        }

        /// <summary>
        /// Hides, but does not close, every open child form, so that only the form opened for the
        /// new node is visible.
        /// </summary>
        private void treeViewMenu_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // A cancelled selection leaves the open forms visible.
            if (e.Cancel)
                return;

            foreach (Form f in this.MdiChildren)
                f.Hide();
        }

        /// <summary>
        /// Picks a form by node Name and opens a new instance on every selection, always as an MDI
        /// child of this window; any name not matched below, such as the Device parent, falls
        /// through to WIPForm.
        /// </summary>
        private void treeViewMenu_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node.Name == "Upload")   
            {
                new UploadForm() { MdiParent = this }.Show();
                return;          
            }

            if (e.Node.Name == "Download")
            {
                new DownloadForm() { MdiParent = this }.Show();
                return;
            }

            if (e.Node.Name == "DownloadLog")
            {
                new DownloadLogForm() { MdiParent = this }.Show();
                return;
            }

            if (e.Node.Name == "Erase")
            {
                new EraseForm() { MdiParent = this }.Show();
                return;
            }

            if (e.Node.Name == "Upgrade")
            {
                new UpgradeForm() { MdiParent = this }.Show();
                return;
            }

            if (e.Node.Name == "Status")
            {
                new SummaryForm() { MdiParent = this }.Show();
                return;
            }

            if (e.Node.Name.Equals("DBDiff"))
            {
                new DBDiffSync() { MdiParent = this }.Show();
                return;
            }

            // Only the vehicle node that the timer tick adds under Vehicles matches here.
            if ((e.Node.Parent != null) && (e.Node.Parent.Name.Equals(vehiclesParentNode)))   
            {
                AvailableVehiclesForm.AvailableVehiclesForm f_vehicles = new AvailableVehiclesForm.AvailableVehiclesForm(false);

                // First throws if VehicleInfo has no entry for this node name.
                StaticGlobals.s_VEHICLE_INFO x = StaticGlobals.VehicleInfo.First(v => v.NodeName == e.Node.Name);            
                f_vehicles.TitleIDS = x.NodeIDS;

                // Looks for the custom list first: ProtocolsDir\ + VehiclesFileName +
                // DefaultCustomSuffix + DefaultListFileExt.
                string userVehicleList = StaticGlobals.ProtocolsDir + "\\" + x.VehiclesFileName + StaticGlobals.VehicleList.DefaultCustomSuffix + StaticGlobals.VehicleList.DefaultListFileExt;
                    // If the custom list is missing, Replace swaps the suffixed name for the plain
                    // VehiclesFileName + DefaultListFileExt in the same folder.
                    if (File.Exists(userVehicleList))
                        f_vehicles.VehiclesFileName = userVehicleList;
                    else
                        f_vehicles.VehiclesFileName = userVehicleList.Replace(x.VehiclesFileName + StaticGlobals.VehicleList.DefaultCustomSuffix + StaticGlobals.VehicleList.DefaultListFileExt, x.VehiclesFileName + StaticGlobals.VehicleList.DefaultListFileExt);

                // The child form needs the shared translator before it is shown, so its texts come
                // out in the current language.
                f_vehicles.SetTranslate(StaticGlobals.LOC);

                List<StaticGlobals.s_PANEL> panels = new List<StaticGlobals.s_PANEL>();
                // The theme is applied to this window together with the child form's title label.
                panels.Add(new StaticGlobals.s_PANEL(this, f_vehicles.labelTitle));
                StaticGlobals.SetTheme(panels);

                f_vehicles.MdiParent = this;
                f_vehicles.Show();
                return;
            }

            // Fallback for every node without its own form.
            new WIPForm.WIPForm() { MdiParent = this }.Show();
        }

        /// <summary>
        /// Turned off first so no second tick starts while these steps run. Only the exitInvalid
        /// path turns it back on, so a failed attempt is retried a second later, and a full success
        /// leaves it off for good.
        /// </summary>
        private void timerDetectUser_Tick(object sender, EventArgs e)
        {
            timerDetectUser.Enabled = false;
            // Only labelEndTimer restores the cursor.
            Cursor.Current = Cursors.WaitCursor;
            StaticGlobals.progressForm.Show();

            StaticGlobals.progressForm.SetTitle(StaticGlobals.LOC.GetString("IDS_CONNECTING_PWG"));
            StaticGlobals.progressForm.SetMessage(StaticGlobals.LOC.GetString("IDS_CONNECTING_PWG"));
            // Only 1 counts as connected; any other value retries quietly, with no message.
            if (StaticGlobals.PWGIII.Connect() != 1)
                goto exitInvalid;

            // PWG is present
            StaticGlobals.progressForm.SetMessage(StaticGlobals.LOC.GetString("IDS_CONNECTED"));

            // identify the device which is plugged in the PWG and uninit it
            StaticGlobals.progressForm.SetMessage(StaticGlobals.LOC.GetString("IDS_IDENTIFYING"));
            // Fills masterDevice.Info, which the later steps read for Type, SN, Contracts and
            // OwnerID; any nonzero code goes to exitError.
            Int32 outcome = StaticGlobals.PWGIII.IdentifyDevice(0, ref StaticGlobals.masterDevice.Info);
            if (outcome != 0)
                goto exitError;

            // PWG with device in USER mode
            if (StaticGlobals.masterDevice.Info.Type != DEV_TYPE.USER)
            {
                // Any device type other than USER is rejected, and the tick waits for another
                // device.
                StaticGlobals.progressForm.SetMessage(StaticGlobals.LOC.GetString("IDS_NOT_A_USER"));
                goto exitInvalid;
            }

            // PWG with device initialized in USER mode, now set time and date:
            outcome = StaticGlobals.PWGIII.Set_TimeDate(0);
            // Time and date are written to device 0; a failure goes to the shared error path.
            if (outcome != 0)
                goto exitError;

            // set diagnostic log size
            outcome = StaticGlobals.PWGIII.WriteToLog(0);
            
            // Same error handling as the steps above.
            if (outcome != 0)
                goto exitError;

            // get the device version
            outcome = StaticGlobals.PWGIII.Get_Device_Version(0, ref StaticGlobals.masterDevice.Version);
            // Fills masterDevice.Version, whose SW value is formatted below and compared later
            // with the server version.
            if (outcome != 0)
                goto exitError;

            // The serial number is set as the product ID before the signature is made.
            StaticGlobals.VelriRix.SetProductID(StaticGlobals.masterDevice.Info.SN);
            StaticGlobals.progressForm.SetMessage(StaticGlobals.LOC.GetString("IDS_IDENTIFIED"));

            // write the extended serial number in the textbox
            textBoxDeviceInfo.Text = StaticGlobals.PWGIII.DeviceInfo(StaticGlobals.masterDevice);

            // Records on the device whether the internet check in Shown succeeded.
            StaticGlobals.PWGIII.WriteLogMessage(0, isConnected ? "Internet OK" : "No Internet");

            // make the signature
            string outMessage1 = "";
            // A signature failure is only shown to the user and does not stop the connection; the
            // statistics upload happens only when it succeeds.
            outcome = StaticGlobals.MakeSignature(0, ref outMessage1);
            if (outcome != 0)
            {
                StaticGlobals.LOC.ErrorMessage(StaticGlobals.VelriRix.ErrorText(outcome));
            }
            else
            {
                // ToString(2) keeps major.minor only, e.g. "2.5".
                string SW_Number = Assembly.GetExecutingAssembly().GetName().Version.ToString(2);
                // SW is printed as at least three hex digits with a dot after the first: 0x123
                // gives "1.23", 0x5 gives "0.05".
                string FMW_Number = StaticGlobals.masterDevice.Version.SW.ToString("X3").Insert(1, ".");
                StaticGlobals.VelriRix.UploadSwFmwStatistics(SW_Number, FMW_Number);
            }

            // set the complete vehicle list related to the contract
            StaticGlobals.s_VEHICLE_INFO confVeh = StaticGlobals.VehicleInfo.First(x => x.VehicleType == StaticGlobals.masterDevice.Info.Contracts);
            // This runs once per successful connection, since the timer stays off afterwards; the
            // node's ALWAYS level keeps it enabled at every mask. First throws if no entry matches
            // Contracts.
            treeMenu.AddNode(new TreeMenuNode(confVeh.NodeName, vehiclesParentNode, confVeh.NodeIDS, 0, (byte)StaticGlobals.NODE_MASK.ALWAYS)); // enable level ALWAYS = enable all protocols of this device, don't care about vehicle

            // Disabled again so nothing can be used while updates run;
            // DownloadUpdates_RunWorkerCompleted opens nodes afterwards.
            StaticGlobals.DisableTreeMenu();

            // download and install the updatable files on the PWG
            StaticGlobals.progressForm.SetTitle(StaticGlobals.LOC.GetString("IDS_SEARCH_FOR_UPGRADES"));
            StaticGlobals.progressForm.SetMessage(StaticGlobals.LOC.GetString("IDS_DWL_UPGRADES"));
            // Firmware that was placed locally in UpdateFmwDir is applied before the online
            // search, and only when the folder has at least one file.
            if (Directory.Exists(StaticGlobals.UpdateFmwDir))
            {
                if (Directory.GetFiles(StaticGlobals.UpdateFmwDir).Count() > 0)
                {
                    StaticGlobals.progressForm.SetTitle(StaticGlobals.LOC.GetString("IDS_UPGRADE_PRESENT"));
                    StaticGlobals.progressForm.SetMessage(StaticGlobals.LOC.GetString("IDS_UPGRADING_DEVICE"));
                    outcome = StaticGlobals.PWGIII.UpgradeDevice(0, StaticGlobals.UpdateFmwDir);
                    if (outcome != 0)
                        goto exitError;

                    // get the device version
                    outcome = StaticGlobals.PWGIII.Get_Device_Version(0, ref StaticGlobals.masterDevice.Version);
                    if (outcome != 0)
                        goto exitError;

                    // Display device info
                    StaticGlobals.DisplayDeviceInfo(StaticGlobals.PWGIII.DeviceInfo(StaticGlobals.masterDevice));

                    // The folder is deleted after a successful upgrade so the same files are not
                    // applied on the next run.
                    StaticGlobals.Common.DeleteDirectory(StaticGlobals.UpdateFmwDir, true);
                }
            }

            // The progress window stays open; the completion handler hides it.
            DownloadUpdates.RunWorkerAsync();
            goto labelEndTimer;

        // case of error
        exitError:
            if (outcome == 3 || outcome == 230)
            {
                // device is maybe in installation mode
                StaticGlobals.LOC.ErrorMessage("IDS_DEVICE_NOT_INITIALIZED");
                // For these two codes the program exits rather than retrying; the return keeps the
                // timer off.
                Application.Exit();
                return;
            }
            // Other codes show their text and then fall through into exitInvalid, so the timer
            // restarts and the whole sequence is tried again.
            StaticGlobals.LOC.ErrorMessage(StaticGlobals.PWGIII.ErrorText(outcome));

        exitInvalid:
            timerDetectUser.Enabled = true;
            // Skips the cursor reset.
            return;
        // Reached only after the worker has been started.
        labelEndTimer:
            Cursor.Current = Cursors.Default;
        }

     
        /// <summary>
        /// Runs on a pool thread; the int from mySearchUpdates becomes e.Result, which
        /// RunWorkerCompleted reads.
        /// </summary>
        private void DownloadUpdates_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            e.Result = mySearchUpdates(worker);    // return error code
        }

        /// <summary>
        /// Runs the online update steps in a fixed order and stops at the first failure, returning
        /// its code: updater, installer, device report, test protocols, signature, groups, then the
        /// file list. It returns 0 when every step passes and -1 on any exception.
        /// </summary>
        public int mySearchUpdates(BackgroundWorker backgroundWorker)
        {
            try
            {
                // The saved language is applied again at the start of the worker run, before any
                // message text is looked up.
                StaticGlobals.SetLanguage(PWGUser.Properties.Settings.Default.LastLanguage);

                StaticGlobals.progressForm.SetMessage(StaticGlobals.LOC.GetString("IDS_CONNECTING_INTERNET"));
                  
                int outcome;                                // result of the functions

                // update the updater
                string outMessage1 = "";
                StaticGlobals.progressForm.SetMessage(StaticGlobals.LOC.GetString("IDS_DWL_INSTALLER"));
                // The updater goes into the executable's folder; "no files" and "update locked"
                // both count as success.
                outcome = StaticGlobals.DownloadUpdater("PWG3Updater",
                                                                    Path.GetDirectoryName(Application.ExecutablePath),
                                                                    ref outMessage1);
                if (outcome != 0 && outcome != (int)CVelriRix.Error.PWGS_ENOFILES && outcome != (int)CVelriRix.Error.PWGS_EUPDATELOCKED)
                {
                    StaticGlobals.LOC.ErrorMessage(outMessage1);
                    return outcome;
                }
                
                // The same two codes are accepted here as well.
                outcome = StaticGlobals.DownloadInstallation("PWG3User", StaticGlobals.UpdateDir, ref outMessage1);
                if (outcome != 0)
                {
                    if (outcome != (int)CVelriRix.Error.PWGS_ENOFILES && outcome != (int)CVelriRix.Error.PWGS_EUPDATELOCKED)
                    {
                        StaticGlobals.LOC.ErrorMessage(outMessage1);
                        return outcome;
                    }
                }
                string installerName = "PWGUser.exe";
                // A new installer in UpdateDir takes priority over the rest: the installer starts,
                // the application exits and 0 is returned.
                if (File.Exists(StaticGlobals.UpdateDir + "\\" + installerName))
                {
                    StaticGlobals.LOC.WaitMessage("IDS_INSTALLER_FOUND");
                    StaticGlobals.StartInstallation(installerName);
                    Application.Exit();
                    return 0;
                }

                // start downloading
                // we have to install the product again: download the new config files
                StaticGlobals.progressForm.SetMessage(StaticGlobals.LOC.GetString("IDS_DWL_CONFIG_FILES"));
                // download the external report from the PWG device
                List<s_REPORT> reportFile = new List<s_REPORT>();
                // The file list reported by the device; its entries and CRC32 values are used
                // below to decide which protocols are out of date.
                outcome = StaticGlobals.PWGIII.Download_Report(0, ref reportFile);
                if (outcome != 0)
                {
                    StaticGlobals.LOC.ErrorMessage(StaticGlobals.PWGIII.ErrorText(outcome));
                    return outcome;    
                }

                StaticGlobals.progressForm.SetMessage(StaticGlobals.LOC.GetString("IDS_DWL_TEST_PROTOCOLS"));
                // download  test protocols
                if (!Directory.Exists(StaticGlobals.TestDir))
                    Directory.CreateDirectory(StaticGlobals.TestDir);
                // Test protocols are downloaded into TestDir, sent to the device, and the folder
                // is then deleted.
                outcome = StaticGlobals.DownloadTestProtocols(StaticGlobals.TestDir, reportFile);
                if (outcome != 0)
                    return outcome;

                // upload test protocols on PWG device
                StaticGlobals.progressForm.SetMessage(StaticGlobals.LOC.GetString("IDS_UPL_TEST_PROTOCOLS"));
                // Any failure returns the code as is, with no message.
                outcome = StaticGlobals.PWGIII.Update_Test(0, StaticGlobals.TestDir);
                if (outcome != 0)
                    return outcome;
                
                //remove temporary directory
                StaticGlobals.Common.DeleteDirectory(StaticGlobals.TestDir, true);

                //set product name name
                StaticGlobals.VelriRix.SetPackageID(StaticGlobals.ProductName);
                //make signature
                outcome = StaticGlobals.MakeSignature(0, ref outMessage1);
                // The ProductName package ID is set before this signature is made.
                if (outcome != 0)
                {
                    StaticGlobals.LOC.ErrorMessage(outMessage1);
                    return outcome;    
                }
                //get groups for owner
                outcome = StaticGlobals.VelriRix.GetGroups(StaticGlobals.masterDevice.Info.OwnerID, ref StaticGlobals.GroupList);
                // Fills GroupList for the device owner; a failure returns the code with no
                // message.
                if (outcome != 0)
                    return outcome;    

                // make download list
                List<s_UPDFILEINFO> updFileInfo = new List<s_UPDFILEINFO>();
                string serverVersion = "";
                updFileInfo.Clear();
                // Fills updFileInfo and serverVersion, a hex string; "no files" is accepted and
                // leaves the loop below with nothing to do.
                outcome = StaticGlobals.VelriRix.MakeDownloadList(ref updFileInfo, ref serverVersion);
                if (outcome != 0 && outcome != (int)CVelriRix.Error.PWGS_ENOFILES)
                {
                    StaticGlobals.LOC.ErrorMessage(StaticGlobals.VelriRix.ErrorText(outcome));
                    return outcome;    
                }

                // Each server file is skipped, compared or downloaded; downloads are saved in
                // UpdateDir under their bare file name.
                foreach (s_UPDFILEINFO au in updFileInfo)
                {
                    // Files the owner has not enabled are skipped first and never downloaded.
                    if (StaticGlobals.IsProtocolOfDisabledVehicle(au.Name))
                        continue;                   // protocol not allowed by owner

                    if (StaticGlobals.IsWrongVehicleList(au.Name))
                        continue;                   // protocol of device's language is set in the database
                                                    // and has to not be present in PWGUser

                    bool upload = false;
                    string UpdInfoFileName = Path.GetFileName(au.Name);
                    // A file counts as a language file when it has the list extension or the
                    // default language file name, and as a protocol whenever it lacks the list
                    // extension, so a language file without that extension is both.
                    bool IsLanguage = Path.GetExtension(UpdInfoFileName).Equals(StaticGlobals.VehicleList.DefaultListFileExt, StringComparison.OrdinalIgnoreCase) || Path.GetFileNameWithoutExtension(UpdInfoFileName).Equals(StaticGlobals.PWGTemplate.DefaultLanguageFileName, StringComparison.OrdinalIgnoreCase);
                    bool IsDBDiff = Path.GetFileNameWithoutExtension(UpdInfoFileName).Equals(StaticGlobals.PWGTemplate.DefaultDataloggingLanguage, StringComparison.OrdinalIgnoreCase);
                    bool IsProtocol = !Path.GetExtension(UpdInfoFileName).Equals(StaticGlobals.VehicleList.DefaultListFileExt, StringComparison.OrdinalIgnoreCase);
                    
                    // always download if parameter version is newer
                    if (Convert.ToUInt16(serverVersion, 16) > StaticGlobals.masterDevice.Version.SW)
                    {
                        // A newer server version forces every remaining file: serverVersion "124"
                        // reads as 0x124, which is more than SW 0x123, so no CRC or MD5 check is
                        // made.
                        upload = true;
                    }
                    else
                    {
                        // if manager.mng set updload to false because it is a parameter update (like manager.par / manager.sto)
                        if (UpdInfoFileName.Equals("manager.mng", StringComparison.OrdinalIgnoreCase))
                        {

                        }
                        else
                        {
                            // Check CRC with xml install
                            if(IsProtocol)
                            {
                                // Matches the device report by bare file name, ignoring case; a
                                // file the device does not have is always fetched.
                                int pos = reportFile.FindIndex(x => Path.GetFileName(x.FileName).Equals(UpdInfoFileName, StringComparison.OrdinalIgnoreCase));
                                if (pos < 0)
                                    upload = true;
                                else
                                {
                                    // Fetched only when the CRC32 on the device differs from the
                                    // server's.
                                    upload = (reportFile[pos].CRC32 != au.CRC32);
                                }
                            }

                            // if downloaded protocol hasn't the same name of the local one, upload the new one
                            if (IsLanguage)
                            {
                                // Language files are checked only when the protocol check has not
                                // already marked them.
                                if (!upload)
                                {
                                    // au.Name may contain a relative folder, which is kept under
                                    // WorkingDir.
                                    string appo = StaticGlobals.WorkingDir + "\\" + au.Name;
                                    if (!File.Exists(appo))
                                    {
                                        // A language file that does not exist locally is always
                                        // fetched.
                                        upload = true;
                                    }
                                    else
                                    {
                                        byte[] localBuffer = File.ReadAllBytes(appo);
                                        // upload takes whatever MD5Comp.Compare returns for the
                                        // local bytes against the server MD5.
                                        upload = (new MD5Comp().Compare(localBuffer, au.MD5));
                                    }
                                }
                            }
                        }
                    }

                    // Only the file name is kept, so files from different server folders land side
                    // by side in UpdateDir.
                    string saveAsFilename = StaticGlobals.UpdateDir + "\\" + Path.GetFileName(au.Name);
                    if (upload)
                    {
                        //download file
                        byte[] fileBuffer = null;
                        // "No files" is accepted here too, and the code then goes on to write
                        // fileBuffer.
                        outcome = StaticGlobals.VelriRix.DownloadFile(au, ref fileBuffer);
                        if (outcome != 0 && outcome != (int)CVelriRix.Error.PWGS_ENOFILES)
                        {
                            StaticGlobals.LOC.ErrorMessage(StaticGlobals.VelriRix.ErrorText(outcome));
                            return outcome;
                        }  
                       
                        File.WriteAllBytes(saveAsFilename, fileBuffer);

                        // VEHICLE LIST and DBDIFF
                        if (IsLanguage)
                        {
                            // Language files are also copied into WorkingDir at their relative
                            // path, creating the folder and overwriting any existing file.
                            string dwfilename = StaticGlobals.WorkingDir + "\\" + au.Name;
                            string dwdirname = Path.GetDirectoryName(dwfilename);
                            if (!Directory.Exists(dwdirname))
                                Directory.CreateDirectory(dwdirname);
                            File.Copy(saveAsFilename, dwfilename, true);
                        }
                        // Non-protocol files are removed, so UpdateDir holds only protocol files
                        // when the completion handler uploads it to the device.
                        if (!IsProtocol)
                            File.Delete(saveAsFilename);
                    }
                }
                // Every file was handled, even if none was downloaded.
                return 0;
            }
            catch (Exception e)
            {
                StaticGlobals.WriteSoftwareLog(e); 
                // Any exception, including file I/O errors, becomes -1, which the completion
                // handler treats as a failure.
                return -1;
            }
        }

        /// <summary>
        /// Runs on the UI thread after mySearchUpdates ends or the worker is cancelled, and turns
        /// its code into the final menu state.
        /// </summary>
        private void DownloadUpdates_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Cursor.Current = Cursors.Default;

            int outcome = 0;

            // defaults: enable only disable device - read log
            if (e.Cancelled)
            {            
               // A cancelled worker counts as failed, so only the DEVICE-level nodes are enabled.
               StaticGlobals.LOC.ErrorMessage("IDS_UPGRADE_WRONG");
               outcome = 1;
            }
            else
            {    
                #region onlyUpdate

                // Treats only the "no files" code as success; every other nonzero result is folded
                // to 1.
                outcome = (int)e.Result;
                if (outcome != 0)
                {
                    // "No files" becomes 0, but the upgrade and unlock branch is still skipped,
                    // and the menu opens at SERVICE level.
                    outcome = (outcome == (int)CVelriRix.Error.PWGS_ENOFILES) ? 0 : 1;
                }
                else
                {
                    // Files that mySearchUpdates left in UpdateDir are sent to the device before
                    // the unlock.
                    if (Directory.GetFiles(StaticGlobals.UpdateDir).Count() > 0)
                    {
                        StaticGlobals.progressForm.SetTitle(StaticGlobals.LOC.GetString("IDS_UPGRADE_PRESENT"));
                        StaticGlobals.progressForm.SetMessage(StaticGlobals.LOC.GetString("IDS_UPGRADING_DEVICE"));
                        outcome = StaticGlobals.PWGIII.UpgradeDevice(0, StaticGlobals.UpdateDir);
                        // A failure skips the unlock and goes straight to the mask choice with a
                        // nonzero outcome.
                        if (outcome != 0)
                            goto exitUpdateFailure;

                        // get the device version
                        outcome = StaticGlobals.PWGIII.Get_Device_Version(0, ref StaticGlobals.masterDevice.Version);
                        if (outcome != 0)
                            goto exitUpdateFailure;

                        // Display device info
                        StaticGlobals.DisplayDeviceInfo(StaticGlobals.PWGIII.DeviceInfo(StaticGlobals.masterDevice));
                    }

                    //remove temporary directory
                    StaticGlobals.Common.DeleteDirectory(StaticGlobals.UpdateDir, false);

                    // unlock device --> send signature
                    string outMessage1 = "";
                    // A signature is made before every unlock attempt; a failure here leaves
                    // outcome nonzero, so the DEVICE level follows.
                    outcome = StaticGlobals.MakeSignature(0, ref outMessage1);
                    if (outcome != 0)
                    {
                        StaticGlobals.LOC.ErrorMessage(StaticGlobals.VelriRix.ErrorText(outcome));
                    }
                    else
                    {
                        // Only code 230 is retried, up to three more times two seconds apart,
                        // stopping at the first other code; this handler is blocked for up to six
                        // seconds meanwhile.
                        outcome = StaticGlobals.UnlockDevice(0, ref outMessage1);
                        if (outcome != 0)
                        {
                            // prendo 3 tentativi...
                            if (outcome == 230)
                            {
                                for (int k = 0; k < 3; k++)
                                {
                                    Thread.Sleep(2000);
                                    outcome = StaticGlobals.UnlockDevice(0, ref outMessage1);
                                    if (outcome != 230)
                                        break;
                                }
                            }
                            // Any failure left after the retries shows its text in the progress
                            // window.
                            if (outcome != 0)
                                StaticGlobals.progressForm.SetMessage(outMessage1);
                        }
                        if (outcome == 0)
                        {
                            // create local vehicle list database
                            outcome = StaticGlobals.CreateCustomVehicleList();
                            // A failure to build the local vehicle list also leaves outcome
                            // nonzero.
                            if (outcome != 0)
                            {
                                StaticGlobals.LOC.ErrorMessage(StaticGlobals.PWGIII.ErrorText(outcome));
                            }
                        }
                    }
                }

            // Every path lands here: a nonzero outcome opens the DEVICE-level nodes, and zero
            // opens the SERVICE-level ones.
            exitUpdateFailure:
                // enable only disable device and download log
                if (outcome != 0)
                    treeMenu.EnableNodes((byte)StaticGlobals.NODE_MASK.DEVICE);
                else
                    treeMenu.EnableNodes((byte)StaticGlobals.NODE_MASK.SERVICE);
                #endregion 
            } 
            // Hidden in every case, cancelled or not.
            StaticGlobals.progressForm.Hide();  
        }

        /// <summary>
        /// CancelAsync only sets the worker's cancellation request; closing goes ahead without
        /// waiting for it.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DownloadUpdates.IsBusy)
                DownloadUpdates.CancelAsync();
        }

        /// <summary>
        /// Only updates the caption and image; the language itself is changed by the Click handlers
        /// below.
        /// </summary>
        private void ribbonButtonLanguage_DropDownItemClicked(object sender, RibbonItemEventArgs e)
        {
            RefreshLanguageButton(e.Item);
        }

        /// <summary>
        /// Copies the chosen item's image and text onto the drop-down button, so it shows the
        /// active language.
        /// </summary>
        private void RefreshLanguageButton(RibbonItem sourceItem)
        {
            ribbonButtonLanguage.Image = sourceItem.Image;
            ribbonButtonLanguage.Text = sourceItem.Text;
        }

        /// <summary>
        /// The three language buttons differ only by the culture string in their Tag.
        /// </summary>
        private void ribbonButtonITA_Click(object sender, EventArgs e)
        {
            SetLanguage(((RibbonButton)sender).Tag.ToString());
        }

        private void ribbonButtonENU_Click(object sender, EventArgs e)
        {
            SetLanguage(((RibbonButton)sender).Tag.ToString());
        }

        private void ribbonButtonDEU_Click(object sender, EventArgs e)
        {
            SetLanguage(((RibbonButton)sender).Tag.ToString());
        }

        private void SetLanguage(string currentLanguage)
        {
            // Set language of the application according to SelectedIndex of the combobox
            StaticGlobals.SetLanguage(currentLanguage);

            // Save last language in settings
            PWGUser.Properties.Settings.Default.LastLanguage = currentLanguage;
            // The saved value is read back by MainForm_Shown and by mySearchUpdates on the next
            // run.
            PWGUser.Properties.Settings.Default.Save();
        }

        private void ribbonMenu_ExpandedChanged(object sender, EventArgs e)
        {
            // The device info text is shown only while the ribbon is expanded.
            textBoxDeviceInfo.Visible = ribbonMenu.Expanded;
        }
    }
}
