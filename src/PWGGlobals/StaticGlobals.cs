/*
 * Holds the program's shared state and helpers: static objects for the service (VelriRix), the
 * device commands (PWGIII), templates, vehicle lists, translation and shared forms, plus the
 * working directory paths, all reached through this one class. The main form is registered once
 * through SetGlobalMain; after that, the status and menu helpers forward calls to it by
 * reflection, and the message-handle helpers choose which window receives library messages. Device
 * and download operations first call MakeSignature, which caches a validated signature for three
 * minutes, then talk to VelriRix and PWGIII, and report failures as integer codes plus an
 * ErrorMessage string. The group-dependent helpers all read GroupList[0], so GroupList must be
 * filled before they are called.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using System.Text;
using System.Threading;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text.RegularExpressions;
using System.Linq;

using CommonResources;
using Ionic.Zip;
using VELRIRIX;
using PWGCOMMAND;
using MD5COMPUTE;
using CONVERT;
using CRCCOMPUTE;
using PWGTEMPLATE;
using PWGVEHICLELIST;
using TRANSLATE;
using ProgressForm;
using HelpFileForm;

namespace PWGGlobals
{
    /// <summary>
    /// This is a package-wide static global definitions class.
    /// It contains utility functions for many packages.
    /// </summary>
    public class StaticGlobals
    {
        /// <summary>
        /// The main form of the application.
        /// </summary>
        private static System.Windows.Forms.Form Main = null;
        /// <summary>
        /// The last status message.
        /// </summary>
        public static string lastStatusMessage = "";
        /// <summary>
        /// The Common library global pointer.
        /// </summary>
        public static CommonResources.CommonFunctions Common = new CommonResources.CommonFunctions();
        /// <summary>
        /// The Translation library global pointer.
        /// </summary>
        public static TRANSLATE.Translate LOC = new TRANSLATE.Translate();
        /// <summary>
        /// The Product Name.
        /// </summary>
        public static string ProductName = "PWG3";
        /// <summary>
        /// The NODE type masks.
        /// </summary>
        public enum NODE_MASK : byte
        {
			/// <summary>
			/// ALWAYS is DEVICE and SERVICE combined (0x02 | 0x01 = 0x03), IDLE sets all eight bits
			/// and NEVER sets none, so a test such as (mask &amp; SERVICE) != 0 holds for SERVICE,
			/// ALWAYS and IDLE.
			/// </summary>
			NEVER = 0x00,
			IDLE = 0xFF,
			ALWAYS = 0x03,
			DEVICE = 0x02,
			SERVICE = 0x01
        }
        /// <summary>
        /// The Service definition.
        /// </summary>
        public static VELRIRIX.CVelriRix VelriRix = new VELRIRIX.CVelriRix();
        /// <summary>
        /// The Group List.
        /// </summary>
		public static List<VELRIRIX.s_GROUP> GroupList = new List<VELRIRIX.s_GROUP>();
        /// <summary>
        /// The License List.
        /// </summary>
		public static List<VELRIRIX.s_LICENSE> LicenseList = new List<VELRIRIX.s_LICENSE>();
        /// <summary>
        /// The Protocol List.
        /// </summary>
        public static List<string> ProtocolsList = new List<string>();
        /// <summary>
        /// The Command definition.
        /// </summary>
        public static PWGCOMMAND.PWGCommand PWGIII = new PWGCOMMAND.PWGCommand();
        /// <summary>
        /// The POWERGATE device global pointer.
        /// </summary>
        public static PWGCOMMAND.s_DEVICE masterDevice = new s_DEVICE(DEV_TYPE.NONE);
        /// <summary>
        /// The Package-to-PWG Template definition.
        /// </summary>
        public static PWGTEMPLATE.PWGTemplate PWGTemplate = new PWGTEMPLATE.PWGTemplate();
        /// <summary>
        /// The Package-to-PWG Vehicle List Description definition.
        /// </summary>
        public static PWGVEHICLELIST.PWGVehicleList VehicleList = new PWGVEHICLELIST.PWGVehicleList();
        /// <summary>
        /// The shared Template to Upgrade progress Form.
        /// </summary>
        public static ProgressForm.ProgressForm progressForm = new ProgressForm.ProgressForm();
        /// <summary>
        /// The Help Form.
        /// </summary>
        public static HelpFileForm.HelpFileForm HelpForm = new HelpFileForm.HelpFileForm();
        /// <summary>
        /// The PowergateDeviceName definition.
        /// </summary>
        public const string PowergateDeviceName = "Powergate";
        /// <summary>
        /// A structure that keeps the relation between Vehicle Types and Node Names.
        /// </summary>
		public struct s_VEHICLE_INFO
		{
			/// <summary>
			/// VehicleType and VehicleGroup tie the two enumerations to one row. SubDirName is
			/// matched after "Protocol\\" in protocol paths. VehiclesFileName is the upper-case
			/// stem to which the list, data and custom suffixes are appended elsewhere in this
			/// class.
			/// </summary>
			public CONTRACTS VehicleType;
			public VELRIRIX.VEHICLE_TYPE VehicleGroup;
			public string SubDirName;
			public string NodeName;
			public string NodeIDS;
			public string VehiclesFileName;
			public string TemplateFileName;
			public string ImageFileName;
            public string ProtocolDir;
			public s_VEHICLE_INFO (CONTRACTS VehicleType, VELRIRIX.VEHICLE_TYPE VehicleGroup, string SubDirName, string NodeName, string NodeIDS, string VehiclesFileName, string TemplateFileName, string ImageFileName, string ProtocolDir)
			{
				this.VehicleType = VehicleType;
				this.VehicleGroup = VehicleGroup;
				this.SubDirName = SubDirName;
				this.NodeName = NodeName;
				this.NodeIDS = NodeIDS;
				this.VehiclesFileName = VehiclesFileName;
				this.TemplateFileName = TemplateFileName;
				this.ImageFileName = ImageFileName;
				this.ProtocolDir = ProtocolDir;
			}
		}
        /// <summary>
        /// An array of the s_VEHICLE_INFO structures.
        /// </summary>
        public static s_VEHICLE_INFO[] VehicleInfo =
            {
				new s_VEHICLE_INFO(CONTRACTS.CAR,		VELRIRIX.VEHICLE_TYPE.CAR,		"Car",		"Cars",		"IDS_VEHICLES_CARS",	"AUTO",		PWGTemplate.DTCars,		PWGTemplate.DICars, "Car"),
                    new s_VEHICLE_INFO(CONTRACTS.BIKE,		VELRIRIX.VEHICLE_TYPE.BIKE,		"Bike",		"Bike",		"IDS_VEHICLES_BIKES",	"MOTO",		PWGTemplate.DTBike,		PWGTemplate.DIBike, "Bike"),
				    new s_VEHICLE_INFO(CONTRACTS.TRACTOR,	VELRIRIX.VEHICLE_TYPE.TRACTOR,	"Tractor",	"Tractors",	"IDS_VEHICLES_TRACTORS","TRTT",		PWGTemplate.DTTractor,	PWGTemplate.DITractor, "Tractor"),
                    new s_VEHICLE_INFO(CONTRACTS.BOAT,		VELRIRIX.VEHICLE_TYPE.BOAT,		"Boat",		"Boat",		"IDS_VEHICLES_BOATS",	"BOAT",		PWGTemplate.DTBoat,		PWGTemplate.DIBoat, "Boat")
			};
        /// <summary>
        /// The software-upgrade directory definition.
        /// </summary>
        public static string UpdateDir = "";
        /// <summary>
        /// The Working directory definition.
        /// </summary>
        public static string WorkingDir = "";
        /// <summary>
        /// The Template directory definition.
        /// </summary>
        public static string TemplatesDir = "";
        /// <summary>
        /// The Graphics directory definition.
        /// </summary>
        public static string GraphicsDir = "";
        /// <summary>
        /// The Language directory definition.
        /// </summary>
        public static string LanguagesDir = "";
        /// <summary>
        /// The Protocol directory definition.
        /// </summary>
        public static string ProtocolsDir = "";
        /// <summary>
        /// The User directory definition.
        /// </summary>
        public static string UserDir = "";
        /// <summary>
        /// The POWERGATE firmware software-upgrade directory definition.
        /// </summary>
        public static string UpdateFmwDir = "";
        /// <summary>
        /// The Test directory definition.
        /// </summary>
        public static string TestDir = "";
        /// <summary>
        /// The Data-Base Diff directory definition.
        /// </summary>
        public static string DBDiffDir = "";
        /// <summary>
        /// The On-Line Installations directory definition.
        /// </summary>
        public static string InstallDir = "";

        /// <summary>
        /// The current theme.
        /// </summary>
        private static s_THEME currentTheme;

        /// <summary>
        /// A structure that keeps the properties of panel label.
        /// </summary>
        public struct s_THEME_LABEL
        {
            /// <summary>
            /// SetTheme copies these values onto a Label; fontStyle is applied to the label's
            /// existing font, so the family and size stay as they were.
            /// </summary>
            public Color backColor;
            public Color foreColor;
            public BorderStyle borderStyle;
            public FontStyle fontStyle;
            public s_THEME_LABEL(Color backColor, Color foreColor, BorderStyle borderStyle, FontStyle fontStyle)
            {
                this.backColor = backColor;
                this.foreColor = foreColor;
                this.borderStyle = borderStyle;
                this.fontStyle = fontStyle;
            }
        };
        /// <summary>
        /// A structure that keeps the properties of panel title.
        /// </summary>
        public struct s_THEME_PANEL
        {
            public Color backColor;
            public s_THEME_LABEL labelTitle;
            public s_THEME_PANEL(Color backColor, s_THEME_LABEL labelTitle)
            {
                this.backColor = backColor;
                this.labelTitle = labelTitle;
            }
        }
        /// <summary>
        /// A structure that keeps the properties of a theme.
        /// </summary>
        public struct s_THEME
        {
            /// <summary>
            /// SetTheme styles the first entry of its panel list with panelForm and every later
            /// entry with panelChildren.
            /// </summary>
            public s_THEME_PANEL panelForm;
            public s_THEME_PANEL panelChildren;
            public s_THEME(s_THEME_PANEL panelForm, s_THEME_PANEL panelChildren)
            {
                this.panelForm = panelForm;
                this.panelChildren = panelChildren;
            }
        }
        /// <summary>
        /// A structure that keeps the properties of a panel.
        /// </summary>
        public struct s_PANEL
        {
            /// <summary>
            /// Either member may be null; SetTheme then styles only the one that is present.
            /// </summary>
            public Control panelName;
            public Label labelTitle;
            public s_PANEL(Control panelName, Label labelTitle)
            {
                this.panelName = panelName;
                this.labelTitle = labelTitle;
            }
        };
        /// <summary>
        /// Indicates that no theme has been assigned yet.
        /// </summary>
        private static bool firstTheme = true;
        /// <summary>
        /// The array of the available themes.
        /// </summary>
        private static s_THEME[] PWGTheme = new s_THEME[]
        {
            new s_THEME(
                new s_THEME_PANEL(
                    Color.FromArgb(233, 241, 252),
                    new s_THEME_LABEL(Color.FromArgb(191, 219, 255), Color.Black, BorderStyle.FixedSingle, FontStyle.Bold | FontStyle.Italic)
                ),
                new s_THEME_PANEL(
                    Color.FromArgb(233, 241, 252),
                    new s_THEME_LABEL(Color.Silver, Color.Black, BorderStyle.None, FontStyle.Regular)
                )
            )
        };
        /// <summary>
        /// This function allow us to receive only desired exception thrown from dynamic compiled package.
        /// </summary>
        public static bool translateRuleFunction(String assemblyName)
        {
            // The prefix test is case-sensitive, so "pwgX" or "MyPWG" gives false, and a null name
            // throws NullReferenceException.
            return assemblyName.StartsWith("PWG");
        }
        /// <summary>
        /// Set the main form reference.
        /// </summary>
        /// <param name="myMain">The main form reference to set.</param>
        public static void SetGlobalMain(Form myMain)
        {
            // This must run before any Display, tree-menu or ResetMessageHandle call, because all
            // of those dereference Main.
            Main = myMain;
        }
        /// <summary>
        /// This methodCallBack dynamically invokes references without knowing their class type.
        /// </summary>
        /// <param name="control">The anonymous control reference.</param>
        /// <param name="methodName">The method name to invoke.</param>
        /// <param name="parameters">The parmeters array.</param>
        private static void methodCallBack(Control control, string methodName, object[] parameters)
        {
            // GetMethod with only a name finds public methods alone and throws
            // AmbiguousMatchException if the form has overloads of that name. When the form lacks
            // the method, the call is skipped without any error.
            MethodInfo mi = control.GetType().GetMethod(methodName);
            if (mi != null)
                mi.Invoke(control, parameters);		
        }
        /// <summary>
        /// Display the application status in the main form.
        /// </summary>
        /// <param name="IDS">The application status to display.</param>
        public static void DisplayStatus(string IDS)
        {
            // lastStatusMessage keeps the untranslated key, while the form receives the text that
            // LOC returns for that key.
            lastStatusMessage = IDS;
            methodCallBack(Main, "DisplayStatus", new object[] { LOC.GetString(IDS) });
        }
        /// <summary>
        /// Display the status of directly connected POWERGATE.
        /// </summary>
        /// <param name="Text">The source of the message to display.</param>
        public static void DisplayDeviceInfo(string Text)
        {
            // Unlike DisplayStatus, the text goes to the form as given, without passing through
            // LOC.
            methodCallBack(Main, "DisplayDeviceInfo", new object[] { Text });
        }
        /// <summary>
        /// Display the main form background.
        /// </summary>
        /// <param name="visible">Flag indicating visibility mode.</param>
        public static void DisplayBackground(bool visible)
        {
            methodCallBack(Main, "DisplayBackground", new object[] { visible });
	    }
        /// <summary>
        /// Enable the main form tab buttons.
        /// </summary>
        /// <param name="enableFlag">The enable flag.</param>
        public static void EnableTreeMenu(byte enableFlag)
        {
            // The flag is forwarded unchanged, boxed as the single argument of the form's
            // EnableTreeMenu.
            methodCallBack(Main, "EnableTreeMenu", new object[] { enableFlag });
	    }
        /// <summary>
        /// Disable the main form tab buttons.
        /// </summary>
        public static void DisableTreeMenu()
        {
            // A null argument array matches a public parameterless method on the form.
            methodCallBack(Main, "DisableTreeMenu", null);
	    }
        /// <summary>
        /// Reset the main form tab buttons.
        /// </summary>
        public static void ResetTreeMenu()
        {
            methodCallBack(Main, "ResetTreeMenu", null);
	    }
        /// <summary>
        /// Sets the current Theme.
        /// </summary>
        /// <param name="myTheme">The theme to assign.</param>
        public static void AssignTheme(s_THEME myTheme)
        {
            // Any assignment, including one made through SetThemeIndex, clears firstTheme, so
            // SetTheme stops falling back to theme 0.
            currentTheme = myTheme;
            firstTheme = false;
        }
        /// <summary>
        /// Sets the current Theme by index.
        /// </summary>
        /// <param name="index">The index of the theme to assign.</param>
        public static void SetThemeIndex(int index)
        {
            // An out-of-range index is ignored and the current theme stays; with the single entry
            // in PWGTheme, only 0 is accepted.
            if ((0 <= index) && (index < PWGTheme.Length))
                AssignTheme(PWGTheme[index]);
        }
        /// <summary>
        /// Applies the current Theme to the panels.
        /// </summary>
        /// <param name="panelList">The list of the panels to be themed.</param>
        public static void SetTheme(ICollection<s_PANEL> panelList)
        {
            // Until a theme is assigned, SetTheme falls back to the first PWGTheme entry.
            if (firstTheme)
                AssignTheme(PWGTheme[0]);

            // The first element gets the panelForm settings and the rest get panelChildren, so
            // callers must put the owning form's panel first. An empty collection throws
            // ArgumentOutOfRangeException here.
            s_PANEL panel = panelList.ElementAt(0);
            if (panel.labelTitle != null)
            {
                panel.labelTitle.ForeColor = currentTheme.panelForm.labelTitle.foreColor;
                panel.labelTitle.BackColor = currentTheme.panelForm.labelTitle.backColor;
                // new Font(prototype, style) keeps the size and family and changes only the style;
                // with the default theme, a 9pt Regular title becomes 9pt Bold Italic.
                panel.labelTitle.Font = new Font(panel.labelTitle.Font, currentTheme.panelForm.labelTitle.fontStyle);
                panel.labelTitle.BorderStyle = currentTheme.panelForm.labelTitle.borderStyle;
            }
            if (panel.panelName != null)
            {
                panel.panelName.BackColor = currentTheme.panelForm.backColor;
            }
            if (panelList != null)
                for (int index = 1; index < panelList.Count; index++)
                {
                    panel = panelList.ElementAt(index);
                    if (panel.labelTitle != null)
                    {
                        // Child titles use the panelChildren label settings, which in the default
                        // theme are silver, borderless and Regular.
                        panel.labelTitle.ForeColor = currentTheme.panelChildren.labelTitle.foreColor;
                        panel.labelTitle.BackColor = currentTheme.panelChildren.labelTitle.backColor;
                        panel.labelTitle.Font = new Font(panel.labelTitle.Font, currentTheme.panelChildren.labelTitle.fontStyle);
                        panel.labelTitle.BorderStyle = currentTheme.panelChildren.labelTitle.borderStyle;
                    }
                    if (panel.panelName != null)
                    {
                        panel.panelName.BackColor = currentTheme.panelChildren.backColor;
                    }
                }
        }
        /// <summary>
        /// The time stamp of the last signature.
        /// </summary>
        private static DateTime lastTimeStamp = DateTime.MinValue;
        /// <summary>
        /// The last signature.
        /// </summary>
        private static byte[] lastSignature = null;
        /// <summary>
		/// Make a new Signature.
        /// </summary>
        /// <param name="DeviceIndex">A reference index to the connected device.</param>
        /// <param name="ErrorMessage">A reference string containing the label of the last error.</param>
        public static int MakeSignature(int DeviceIndex, ref string ErrorMessage)
        {
            int Error;
            long Seed;
            int Attempts;

            // A fresh signature is made only on the first call or once more than three minutes
            // have passed since the last success. Otherwise lastSignature is reused and success
            // returns at once. For example, a success at time t lets every call up to t plus 3
            // minutes skip the exchange.
            if ((lastTimeStamp == DateTime.MinValue) || (DateTime.Now.Subtract(lastTimeStamp) > TimeSpan.FromMinutes(3)))
            {
                // Attempts counts only failed validations; a failure to get a seed or to generate
                // a signature returns at once with no retry.
                Attempts = 0;
                while (true)
                {
                    Seed = -1;
                    Error = VelriRix.GetSignatureSeed(ref Seed);
                    if (Error != (int)VELRIRIX.CVelriRix.Error.PWGS_PWGS_ENOERROR)
                    {
                        ErrorMessage = VelriRix.ErrorText(Error);
                        return Error;
                    }
                    // Each pass waits 100 ms after the seed and 100 ms after generation, so three
                    // rejected passes cost at least 600 ms plus the call times.
                    Thread.Sleep(100);
                    // The device at DeviceIndex signs the seed, and the result is written straight
                    // into the shared lastSignature field that later calls reuse.
                    Error = PWGIII.Generate_Signature(DeviceIndex, Seed, ref lastSignature);
                    if (Error != (int)PWGCommand.Errors.PWGIII_ENOERROR)
                    {
                        ErrorMessage = PWGIII.ErrorText(Error);
                        return Error;
                    }
                    Thread.Sleep(100);
                    Error = VelriRix.ValidateSignature(lastSignature);
                    if (Error != (int)VELRIRIX.CVelriRix.Error.PWGS_PWGS_ENOERROR)
                    {
                        // Validation is tried three times in all. The first two failures loop back
                        // for a new seed and signature; the third clears lastTimeStamp, so the
                        // next call starts over, and returns the service error text.
                        if (++Attempts < 3)
                            continue;
                        lastTimeStamp = DateTime.MinValue;
                        ErrorMessage = VelriRix.ErrorText(Error);
                        return Error;
                    }
                    break;
                }
                // Only a validated signature restarts the three-minute reuse window.
                lastTimeStamp = DateTime.Now;
            }
            // The cached path also returns the service's no-error code, which is what callers
            // compare against.
            return (int)VELRIRIX.CVelriRix.Error.PWGS_PWGS_ENOERROR;
        }
        /// <summary>
        /// Send Unlock.
        /// </summary>
        /// <param name="DeviceIndex">A reference index to the connected device.</param>
        /// <param name="ErrorMessage">A reference string containing the label of the last error.</param>
        public static int UnlockDevice(int DeviceIndex, ref string ErrorMessage)
        {
            int Error;
            uint Seed = 0;
            uint Key = 0;

            // This is a three-step challenge: the device gives a seed, the service turns it into a
            // key, and the device receives the key. The first failing step's code is returned and
            // the later steps are skipped.
            Error = PWGIII.Get_Unlock_Seed(DeviceIndex, ref Seed);
            if (Error != (int)PWGCommand.Errors.PWGIII_ENOERROR)
            {
                // Here the error label passes through LOC.GetString, so ErrorMessage holds
                // translated text, unlike in MakeSignature and EraseDevice.
                ErrorMessage = LOC.GetString(PWGIII.ErrorText(Error));
                return Error;
            }
            Error = VelriRix.GetUnlockKey(Seed, ref Key);
            if (Error != (int)VELRIRIX.CVelriRix.Error.PWGS_PWGS_ENOERROR)
            {
                ErrorMessage = LOC.GetString(VelriRix.ErrorText(Error));
                return Error;
            }
            Error = PWGIII.Unlock_Device(DeviceIndex, Key);
            if (Error != (int)PWGCommand.Errors.PWGIII_ENOERROR)
            {
                ErrorMessage = LOC.GetString(PWGIII.ErrorText(Error));
                return Error;
            }
            // Success is reported with the command library's no-error code, not the service's.
            return (int)PWGCommand.Errors.PWGIII_ENOERROR;
        }
        /// <summary>
        /// Send Erase Key.
        /// </summary>
        /// <param name="DeviceIndex">A reference index to the connected device.</param>
        /// <param name="ErrorMessage">A reference string containing the label of the last error.</param>
        public static int EraseDevice(int DeviceIndex, ref string ErrorMessage)
        {
            int Error;
            byte[] Seed = null;

            // The device supplies the erase seed buffer, and its bytes from offset 3 onward feed
            // the key request.
            Error = PWGIII.Erase_PWG_GetSeed(DeviceIndex, ref Seed);
            if (Error != (int)PWGCommand.Errors.PWGIII_ENOERROR)
            {
                ErrorMessage = PWGIII.ErrorText(Error);
                return Error;
            }
            byte[] SubSeed = new byte[640];
            // The seed must be at least 643 bytes long, since 640 bytes are copied starting at
            // index 3; a shorter or null buffer makes Array.Copy throw.
            Array.Copy(Seed, 3, SubSeed, 0, 640);

            byte[] ErasePackage = null;

            // The signature step runs after the seed is read and before the key request. Its
            // failure returns its own code, with ErrorMessage already set by MakeSignature.
            Error = MakeSignature(DeviceIndex, ref ErrorMessage);
            if (Error != (int)VELRIRIX.CVelriRix.Error.PWGS_PWGS_ENOERROR)
                return Error;
            // The erase package is requested for the serial number held in masterDevice, not for
            // DeviceIndex, so masterDevice must describe the device being erased.
            Error = VelriRix.GetEraseKey(masterDevice.Info.SN, SubSeed, ref ErasePackage);
            if (Error != (int)VELRIRIX.CVelriRix.Error.PWGS_PWGS_ENOERROR)
            {
                ErrorMessage = VelriRix.ErrorText(Error);
                return Error;
            }

            // The package from the service is sent back to the device unchanged.
            Error = PWGIII.Erase_PWG_SendKey(DeviceIndex, ErasePackage);
            if (Error != (int)PWGCommand.Errors.PWGIII_ENOERROR)
            {
                ErrorMessage = PWGIII.ErrorText(Error);
                return Error;
            }
            return (int)PWGCommand.Errors.PWGIII_ENOERROR;
        }
        /// <summary>
        /// Download Updater.
        /// </summary>
        /// <param name="UpdaterName">The Updater Name.</param>
        /// <param name="UpdateDir">The download directory.</param>
        /// <param name="ErrorMessage">A reference string containing the label of the last error.</param>
        public static int DownloadUpdater(string UpdaterName, string UpdateDir, ref string ErrorMessage)
        {
            int Error;
            List<s_UPDFILEINFO> UpdInfoList = new List<s_UPDFILEINFO>();
            UpdInfoList.Clear();
            string LastRelease = "";

            // SetPackageID selects the package that the following signature and download list
            // refer to. It runs before MakeSignature, and signing always uses device index 0.
            VelriRix.SetPackageID(UpdaterName);
            Error = MakeSignature(0, ref ErrorMessage);
            if (Error != (int)VELRIRIX.CVelriRix.Error.PWGS_PWGS_ENOERROR)
                return Error;
            // PWGS_ENOFILES counts as success and lets the loop run over whatever the list holds,
            // possibly nothing; any other code is returned as is.
            Error = VelriRix.MakeDownloadList(ref UpdInfoList, ref LastRelease);
            if ((Error != (int)VELRIRIX.CVelriRix.Error.PWGS_PWGS_ENOERROR) && (Error != (int)VELRIRIX.CVelriRix.Error.PWGS_ENOFILES))
                return Error;
            foreach (s_UPDFILEINFO UpdInfo in UpdInfoList)
            {
                bool download = false;
                // Only the file-name part of each entry is kept, so every file lands directly in
                // UpdateDir even when the package name contains folders.
                string TargetFile = UpdateDir + "\\" + Path.GetFileName(UpdInfo.Name);
                if (File.Exists(TargetFile))
                {
                    // An existing file is read in full and checked against the entry's MD5; the
                    // value Compare returns alone decides whether the file is fetched again.
                    var Buffer = File.ReadAllBytes(TargetFile);
                    download = new MD5Comp().Compare(Buffer, UpdInfo.MD5);
                }
                else
                    download = true;
                // A missing target file is always fetched.
                if (download)
                {
                    byte[] ByteStream = null;
                    // A download error ends the whole loop, and files written earlier in this pass
                    // stay on disk.
                    Error = VelriRix.DownloadFile(UpdInfo, ref ByteStream);
                    if ((Error != (int)VELRIRIX.CVelriRix.Error.PWGS_PWGS_ENOERROR) && (Error != (int)VELRIRIX.CVelriRix.Error.PWGS_ENOFILES))
                        return Error;
                    // WriteAllBytes replaces an existing file; UpdateDir itself is not created
                    // here, so it must already exist.
                    File.WriteAllBytes(TargetFile, ByteStream);
                }
            }
            return (int)VELRIRIX.CVelriRix.Error.PWGS_PWGS_ENOERROR;
        }
        /// <summary>
        /// Download Installation.
        /// </summary>
        /// <param name="InstallationName">The Installation Name.</param>
        /// <param name="UpdateDir">The download directory.</param>
        /// <param name="ErrorMessage">A reference string containing the label of the last error.</param>
        public static int DownloadInstallation(string InstallationName, string UpdateDir, ref string ErrorMessage)
        {
            int Error;
            List<s_UPDFILEINFO> UpdInfoList = new List<s_UPDFILEINFO>();
            UpdInfoList.Clear();
            string LastRelease = "";

            // This uses the same package selection and signing order as DownloadUpdater, with the
            // installation name as the package ID.
            VelriRix.SetPackageID(InstallationName);
            Error = MakeSignature(0, ref ErrorMessage);
            if (Error != (int)VELRIRIX.CVelriRix.Error.PWGS_PWGS_ENOERROR)
                return Error;
            Error = VelriRix.MakeDownloadList(ref UpdInfoList, ref LastRelease);
            // Unlike DownloadUpdater, a list failure here also fills ErrorMessage with the
            // service's error text.
            if ((Error != (int)VELRIRIX.CVelriRix.Error.PWGS_PWGS_ENOERROR) && (Error != (int)VELRIRIX.CVelriRix.Error.PWGS_ENOFILES))
            {
                ErrorMessage = VelriRix.ErrorText(Error);
                return Error;
            }
            if ((new Version(LastRelease.Insert(2, "."))) > Assembly.GetEntryAssembly().GetName().Version)
                foreach (s_UPDFILEINFO UpdInfo in UpdInfoList)
                {
                    byte[] ByteStream = null;
                    // Each file is downloaded before its path is checked, so an entry that is
                    // later skipped still costs a download.
                    Error = VelriRix.DownloadFile(UpdInfo, ref ByteStream);
                    if ((Error != (int)VELRIRIX.CVelriRix.Error.PWGS_PWGS_ENOERROR) && (Error != (int)VELRIRIX.CVelriRix.Error.PWGS_ENOFILES))
                        return Error;
                    // Unlike the updater, the entry name keeps its folders here, so the package
                    // layout is rebuilt under UpdateDir.
                    string NewFile1 = UpdateDir + "\\" + UpdInfo.Name;
                    // An entry whose resolved path falls outside UpdateDir, such as one named
                    // "..\\x.exe", is skipped instead of written.
                    if (!IsInsideFolder(UpdateDir, NewFile1))
                        continue;
                    string Dir = Path.GetDirectoryName(NewFile1);
                    // Missing subfolders are created, and CreateDirectory also creates every
                    // missing parent folder.
                    if (!Directory.Exists(Dir))
                        Directory.CreateDirectory(Dir);
                    File.WriteAllBytes(NewFile1, ByteStream);
                }
            return (int)VELRIRIX.CVelriRix.Error.PWGS_PWGS_ENOERROR;
        }
        /// <summary>
        /// Tells whether a path lies inside the given folder.
        /// </summary>
        /// <param name="baseDir">The folder.</param>
        /// <param name="path">The path to test.</param>
        private static bool IsInsideFolder(string baseDir, string path)
        {
            // The added backslash makes the root end with a separator, so "C:\\Upd2\\a" does not
            // count as inside "C:\\Upd". GetFullPath resolves ".." segments before the
            // case-insensitive prefix test.
            string root = Path.GetFullPath(baseDir + "\\");
            string full = Path.GetFullPath(path);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// Download DLLs.
        /// </summary>
        /// <param name="UpdateDir">The download directory.</param>
        public static int DownloadDLLs(string UpdateDir)
        {
            int Error;
            // This method has no ErrorMessage parameter, so a signature failure is shown through
            // LOC.ErrorMessage; later failures return only the code.
            string ErrorMessage = "";
            List<s_UPDFILEINFO> UpdInfoList = new List<s_UPDFILEINFO>();
            UpdInfoList.Clear();
            string LastRelease = "";

            // This uses a fixed package ID, where the updater and installation methods take theirs
            // from an argument.
            VelriRix.SetPackageID("PWG3dll");
            Error = MakeSignature(0, ref ErrorMessage);
            if (Error != (int)VELRIRIX.CVelriRix.Error.PWGS_PWGS_ENOERROR)
            {
                LOC.ErrorMessage(ErrorMessage);
                return Error;
            }
            Error = VelriRix.MakeDownloadList(ref UpdInfoList, ref LastRelease);
            if ((Error != (int)VELRIRIX.CVelriRix.Error.PWGS_PWGS_ENOERROR) && (Error != (int)VELRIRIX.CVelriRix.Error.PWGS_ENOFILES))
                return Error;
            foreach (s_UPDFILEINFO UpdInfo in UpdInfoList)
            {
                bool download = false;
                string TargetFile = "";
                // The two named libraries go next to the executable in Application.StartupPath and
                // every other file goes to UpdateDir. The names are compared exactly, including
                // case.
                if (!UpdInfo.Name.Equals("PWGChecksum.dll") && !UpdInfo.Name.Equals("Cktrl.dll"))
                    TargetFile = UpdateDir + "\\" + Path.GetFileName(UpdInfo.Name);
                else
                    TargetFile = Application.StartupPath + "\\" + Path.GetFileName(UpdInfo.Name);
                if (File.Exists(TargetFile))
                {
                    var Buffer = File.ReadAllBytes(TargetFile);
                    // As in DownloadUpdater, the value Compare returns for the existing bytes and
                    // the listed MD5 is the download decision.
                    download = new MD5Comp().Compare(Buffer, UpdInfo.MD5);
                }
                else
                    download = true;
                if (download)
                {
                    byte[] ByteStream = null;
                        Error = VelriRix.DownloadFile(UpdInfo, ref ByteStream);
                    if ((Error != (int)VELRIRIX.CVelriRix.Error.PWGS_PWGS_ENOERROR) && (Error != (int)VELRIRIX.CVelriRix.Error.PWGS_ENOFILES))
                        return Error;
                    // The target folder is created if missing, for both UpdateDir and the startup
                    // folder.
                    string Dir = Path.GetDirectoryName(TargetFile);
                    if (!Directory.Exists(Dir))
                        Directory.CreateDirectory(Dir);
                    File.WriteAllBytes(TargetFile, ByteStream);
                }
           }
            return (int)VELRIRIX.CVelriRix.Error.PWGS_PWGS_ENOERROR;
        }
        /// <summary>
        /// Download Test Protocols.
        /// </summary>
        /// <param name="UpdateDir">The download directory.</param>
        /// <param name="ReportList">The report list.</param>
        public static int DownloadTestProtocols(string UpdateDir, List<s_REPORT> ReportList)
        {
            int Error;
            string ErrorMessage = "";
            List<s_UPDFILEINFO> UpdInfoList = new List<s_UPDFILEINFO>();
            UpdInfoList.Clear();
            string LastRelease = "";

            VelriRix.SetPackageID("PWG3Test");
            // The signature error text lands in a local variable, so callers get only the code.
            Error = MakeSignature(0, ref ErrorMessage);
            if (Error != (int)VELRIRIX.CVelriRix.Error.PWGS_PWGS_ENOERROR)
                return Error;
            Error = VelriRix.MakeDownloadList(ref UpdInfoList, ref LastRelease);
            if ((Error != (int)VELRIRIX.CVelriRix.Error.PWGS_PWGS_ENOERROR) && (Error != (int)VELRIRIX.CVelriRix.Error.PWGS_ENOFILES))
                return Error;
            foreach (s_UPDFILEINFO UpdInfo in UpdInfoList)
            {
                bool download = false;
                string TargetFile = UpdateDir + "\\" + Path.GetFileName(UpdInfo.Name);
                // A report matches when its upper-cased FileName contains the upper-cased entry
                // name, so entry "pf12.x" matches report "C:\\T\\PF12.X". FindIndex returns the
                // first match.
                int Index = ReportList.FindIndex(x => x.FileName.ToUpper().Contains(UpdInfo.Name.ToUpper()));
                if (Index >= 0)
                {
                    var Protocol = ReportList.ElementAt(Index);
                    
                    // A file already in ReportList is fetched again only when its CRC32 differs
                    // from the entry's; an entry with no matching report is always fetched.
                    if (Protocol.CRC32 != UpdInfo.CRC32)
                        download = true;
                }
                else
                {
                    download = true;
                }
                if (download)
                {
                    byte[] ByteStream = null;
                        // As in the other download loops, the first failing download returns its
                        // code and skips the remaining entries.
                        Error = VelriRix.DownloadFile(UpdInfo, ref ByteStream);
                    if ((Error != (int)VELRIRIX.CVelriRix.Error.PWGS_PWGS_ENOERROR) && (Error != (int)VELRIRIX.CVelriRix.Error.PWGS_ENOFILES))
                        return Error;
                    string Dir = Path.GetDirectoryName(TargetFile);
                    if (!Directory.Exists(Dir))
                        Directory.CreateDirectory(Dir);
                    File.WriteAllBytes(TargetFile, ByteStream);
                }
           }
            return (int)VELRIRIX.CVelriRix.Error.PWGS_PWGS_ENOERROR;
        }
        /// <summary>
        /// Start installing the updater.
        /// </summary>
        /// <param name="InstallationName">The Installation Name.</param>
        public static void StartInstallation(string InstallationName)
        {
            ProcessStartInfo InstallationInfo = new ProcessStartInfo();
            // Updater.exe must sit next to the running executable; Process.Start throws
            // Win32Exception if it cannot be started.
            InstallationInfo.FileName = Path.GetDirectoryName(Application.ExecutablePath) + "\\Updater.exe";
            string AppName = AppDomain.CurrentDomain.FriendlyName;
            string VSupString = ".vshost";
            // The ".vshost" part that appears when running under the debugger's hosting process is
            // removed, so the updater receives the plain program name.
            if (AppName.Contains(VSupString))
                AppName = AppName.Replace(VSupString, "");
            // Three quoted arguments go in fixed order: the installation name, the static
            // UpdateDir field, and the program name. The quotes keep paths with spaces as single
            // arguments.
            InstallationInfo.Arguments = "\"" + InstallationName +  "\"" + " " +
                                         "\"" + UpdateDir +  "\"" + " " +
                                         "\"" + AppName + "\"";
            // The updater is started without waiting, so this method returns at once.
            Process.Start(InstallationInfo);
        }
        /// <summary>
        /// Check for disable vehicle groups.
        /// </summary>
        /// <param name="FileName">The file name containing full path string located in protocol directory.</param>
        public static bool IsProtocolOfDisabledVehicle(string FileName)
        {
            bool Disabled = false;

            foreach (s_VEHICLE_INFO item in VehicleInfo)
            {
                // The first vehicle whose SubDirName follows "Protocol\\" in the path decides the
                // result. The substring match is case-sensitive, so "Protocol\\Car" also matches
                // "Protocol\\Cargo\\x". A path under no vehicle folder is never reported as
                // disabled.
                if (FileName.Contains("Protocol\\" + item.SubDirName))
                {
                    var myID = Common.GetEnumDefaultValue(item.VehicleGroup);
                    // A group counts as enabled when GroupList has an entry whose ID equals the
                    // enum default value of that vehicle group.
                    Disabled = !GroupList.Any(x => ((x.ID == myID)));
                    break;
                }
            }
            return Disabled;
        }
        /// <summary>
        /// Download The Custom Vehicle List from POWERGATE.
        /// </summary>
        /// <param name="DeviceIndex">A reference index to the connected device.</param>
        public static bool IsCustomVehicleListPresent(int DeviceIndex)
        {
            int Error;
            // The vehicle row comes from the first GroupList entry mapped back to a VEHICLE_TYPE.
            // An empty GroupList throws ArgumentOutOfRangeException, and a type with no row makes
            // First throw InvalidOperationException.
            var vehicle = VehicleInfo.First(x => (x.VehicleGroup).Equals((VEHICLE_TYPE)Common.GetEnumItemFromDefaultValue(GroupList[0].ID, typeof(VEHICLE_TYPE))));
            // The same custom data file name is used locally in ProtocolsDir and on the device
            // under the USER folder.
            string VehiclesFileName = vehicle.VehiclesFileName + VehicleList.DefaultCustomSuffix + VehicleList.DefaultDataFileExt;
            string FileName1 = Path.Combine(ProtocolsDir, VehiclesFileName);
            string FileName2 = "USER" + "\\" + VehiclesFileName;

			// When the device lacks the file, any local copy is deleted and false is returned, so
			// the local file follows the device.
			Error = PWGIII.File_Exist(DeviceIndex, "USER", VehiclesFileName);
            if (Error == (int)PWGCommand.Errors.PWGIII_ENOERROR)
            {
                if (File.Exists(FileName1))
                {
                    uint CRC32 = 0;
                    Error = PWGIII.File_CRC32(DeviceIndex, FileName2, ref CRC32);
                    if (Error != (int)PWGCommand.Errors.PWGIII_ENOERROR)
                        return false;
                    // The checksum covers the whole local file, read fully into memory.
                    uint FileCRC32 = new CRCCOMPUTE.CRC32().Calculate(File.ReadAllBytes(FileName1));
                    // The local CRC32 passes through ReverseUInt32 before the comparison, so the
                    // device value is compared with the reversed local checksum.
                    uint FileCRC32Reversed = new CONVERT.Convert().ReverseUInt32(FileCRC32);
                    // Equal checksums mean nothing is transferred; otherwise the device file
                    // overwrites the local copy.
                    if (CRC32 != FileCRC32Reversed)
                    {
                        byte[] Buffer = null;
			            Error = PWGIII.DownloadFile(DeviceIndex, FileName2, ref Buffer);
                        if (Error != (int)PWGCommand.Errors.PWGIII_ENOERROR)
                            return false;
                        // FileMode.Create truncates any existing file, so the local copy becomes
                        // exactly the downloaded bytes.
                        FileStream FS1 = new FileStream(Path.Combine(ProtocolsDir, VehiclesFileName), FileMode.Create, FileAccess.ReadWrite);
                        FS1.Write(Buffer, 0, Buffer.Length);
                        FS1.Close();
                        return true;
                    }
                    else
                        return true;
                }
                else
                {
                    // With no local copy, the device file is downloaded unconditionally and
                    // written to ProtocolsDir.
                    byte[] Buffer = null;
			        Error = PWGIII.DownloadFile(DeviceIndex, FileName2, ref Buffer);
                    if (Error != (int)PWGCommand.Errors.PWGIII_ENOERROR)
                        return false;
                    FileStream FS1 = new FileStream(Path.Combine(ProtocolsDir, VehiclesFileName), FileMode.Create, FileAccess.ReadWrite);
                    FS1.Write(Buffer, 0, Buffer.Length);
                    FS1.Close();
                    return true;
                }
            }
            else // Not Present
            {
                if (File.Exists(FileName1))
                    File.Delete(FileName1);
                return false;
            }
        }
        /// <summary>
        /// List of available protocols from the installation.
        /// </summary>
        /// <param name="ProtocolsList">The Pointer to the available list.</param>
        public static void MakeAvailableProtocolList(ref List<string> ProtocolsList)
        {
            // The vehicle is chosen from GroupList[0], with the same failure cases as in
            // IsCustomVehicleListPresent.
            var vehicle = VehicleInfo.First(x => (x.VehicleGroup).Equals((VEHICLE_TYPE)Common.GetEnumItemFromDefaultValue(GroupList[0].ID, typeof(VEHICLE_TYPE))));
            string VehiclesFileName = vehicle.VehiclesFileName + VehicleList.DefaultCustomSuffix + VehicleList.DefaultDataFileExt;
		    string FileName = Path.Combine(ProtocolsDir, VehiclesFileName);
            // This reads the local custom data file, which must exist or ReadAllLines throws
            // FileNotFoundException.
            foreach (var ProtocolsLine in File.ReadAllLines(FileName)) // Now we get all protocols listed
            {
                // Each line is a ';'-separated record with at least twelve fields; a shorter line
                // throws IndexOutOfRangeException.
                var Contract = ProtocolsLine.Split(';')[10];
                var Protocol = ProtocolsLine.Split(';')[11];
				// Field 10 is always added as a contract entry, and field 11 is added as a
				// protocol unless it is "000".
				ProtocolsList.Add(Contract); // add the Contract as a "special protocol"
				if (!Protocol.Equals("000"))
					ProtocolsList.Add(Protocol);
            }
            // Entries are appended to whatever the list already held, and then duplicates are
            // dropped, keeping first-seen order. The ref parameter receives a new list object.
            ProtocolsList = ProtocolsList.Distinct().ToList();
        }
        /// <summary>
        /// Check for protocol contents inside the included files.
        /// </summary>
        /// <param name="FileName">The file name containing full path string located in protocol directory.</param>
        public static bool IsProtocolInstalled(string FileName)
        {
            bool Installed = false;

		    // Only file names starting with one of these four prefixes, in any case, are examined;
		    // any other name returns false.
		    string [] FilePrefixList = { "PF", "PI", "RT", "RI" };
			string FName = Path.GetFileName(FileName);
			// For prefixed names, the result is true when no entry of the static ProtocolsList
			// occurs in the name, with case-sensitive matching. An empty ProtocolsList therefore
			// gives true.
			if(FilePrefixList.Any(x => FName.StartsWith(x, StringComparison.OrdinalIgnoreCase)))
				Installed = (!(ProtocolsList.Any(x => FName.Contains(x))));
			return Installed;
        }
        /// <summary>
        /// Check for custom vehicle lists.
        /// </summary>
        /// <param name="FileName">The file name containing full path string located in protocol directory.</param>
        public static bool IsWrongVehicleList(string FileName)
        {
            bool Wrong = false;

            // The name without folder or extension is upper-cased, so the upper-case stems such as
            // "AUTO" match regardless of the file's case.
            string FName = Path.GetFileNameWithoutExtension(FileName).ToUpper();
            foreach (s_VEHICLE_INFO item in VehicleInfo)
            {
                // No vehicle ends the loop early, so when several stems occur in one name, the
                // last matching row decides.
                if (FName.Contains(item.VehiclesFileName))
                {
                    // The result is true when GroupList lacks that row's group ID; a name
                    // containing no stem gives false.
                    Wrong = !GroupList.Any(x => ((x.ID == Common.GetEnumDefaultValue(item.VehicleGroup))));
                }
            }
            return Wrong;
        }
        /// <summary>
        /// Returns the default vehicle file name from the group.
        /// </summary>
        public static string DefaultVehiclesFileName(string VehicleGroup)
        {
            // VehicleGroup is a group default-value string, as stored in GroupList IDs. It is
            // mapped back to the enum and the matching row's stem is returned, so a car group
            // yields "AUTO". First throws if no row matches.
            var Group = (VELRIRIX.VEHICLE_TYPE)Common.GetEnumItemFromDefaultValue(VehicleGroup, typeof(VELRIRIX.VEHICLE_TYPE));
            var VehicleInfoData = VehicleInfo.First(x => (x.VehicleGroup == Group));
            return VehicleInfoData.VehiclesFileName;
        }
        /// <summary>
        /// get the vehicle list information of the template
        /// </summary>
        public static string TemplateVehicleListInfo(s_TEMPLATE Data, bool fullList)
        {
            string info = "";
            bool elaborateHalf;
            int index;
            int maxItems;

            // Templates of version "1.00" carry their brands inline, so Data.VehicleList is listed
            // in stored order without grouping; other versions read a vehicle list file.
            if (Data.Version == "1.00")
            {
                // assume custom list (item assembled only)
                if (fullList)
                    elaborateHalf = false;
                else
                    elaborateHalf = Data.VehicleList.Count > maxVehicles;
                if (elaborateHalf)
                    maxItems = maxVehicles;
                else
                    maxItems = Data.VehicleList.Count;
                for (index = 0; index < maxItems; index++)
                    info += Data.VehicleList[index].Brand + Environment.NewLine;
                if (elaborateHalf)
                    info += "...";
            }
            else
            {
                string VehiclesFileName;
                // An empty VehiclesFileName falls back to the default stem of the template's
                // group.
                if (!string.IsNullOrEmpty(Data.VehiclesFileName))
                    VehiclesFileName = Data.VehiclesFileName;
                else
                    VehiclesFileName = DefaultVehiclesFileName(Data.VehicleGroup);
                s_VEHICLE_FILE vehicleFile = new s_VEHICLE_FILE(Data.VehicleGroup);
                // The list file is loaded from ProtocolsDir with the list extension, not from the
                // template's own folder.
                VehicleList.LoadFromFile(ProtocolsDir + "\\" + VehiclesFileName + VehicleList.DefaultListFileExt, ref vehicleFile);
                // Grouping by Brand lists each brand once, in order of first appearance, and each
                // group's key is what gets printed.
                var Items = vehicleFile.Vehicles.GroupBy(x => x.Brand);
                if (fullList)
                    elaborateHalf = false;
                else
                    elaborateHalf = Items.Count() > maxVehicles;
                if (elaborateHalf)
                    maxItems = maxVehicles;
                else
                    maxItems = Items.Count();
                // Every brand line ends with a newline, so the ellipsis ends up on a line of its
                // own.
                for (index = 0; index < maxItems; index++)
                    info += Items.ElementAt(index).Key + Environment.NewLine;
                if (elaborateHalf)
                    info += "...";
            }
            return info;
        }
		/// <summary>
        /// Create a Custom Vehicle List from the list stored in POWERGATE.
        /// </summary>
        public static int CreateCustomVehicleList()
        {
				int Error;
				byte [] Buffer = null;

                string uploadFileName = @"\user\" + DefaultVehiclesFileName(GroupList.ElementAt(0).ID) + VehicleList.DefaultCustomSuffix + VehicleList.DefaultDataFileExt;
				Error = PWGIII.DownloadFile(0, uploadFileName, ref Buffer);
				if (Error != (int)PWGCommand.Errors.PWGIII_ENOERROR)
                {
				    // PWGIII_ECREATEFILE is treated as no custom list on the device: the local
				    // custom list file is removed if present and success is returned. Any other
				    // error is returned as is.
				    if (Error == (int)PWGCommand.Errors.PWGIII_ECREATEFILE)
                    { // just delete local file (if present)
                        if (File.Exists(ProtocolsDir + "\\" + DefaultVehiclesFileName(GroupList.ElementAt(0).ID) + VehicleList.DefaultCustomSuffix + VehicleList.DefaultListFileExt))
                            File.Delete(ProtocolsDir + "\\" + DefaultVehiclesFileName(GroupList.ElementAt(0).ID) + VehicleList.DefaultCustomSuffix + VehicleList.DefaultListFileExt);
                        return (int)PWGCommand.Errors.PWGIII_ENOERROR;
                    }
                    else
				        return Error;
                }
				// The device file is decoded with the system default code page and split on CRLF,
				// dropping empty lines. The first ';' field of each line is taken as a vehicle ID.
				var BrandList = Encoding.Default.GetString(Buffer).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
				var filterCodes = BrandList.Select(x => x.Split(';')[0]).ToList();
                
                s_VEHICLE_FILE vehicleFile = new s_VEHICLE_FILE(GroupList.ElementAt(0).ID);
                VehicleList.LoadFromFile(ProtocolsDir + "\\" + DefaultVehiclesFileName(GroupList.ElementAt(0).ID) + VehicleList.DefaultListFileExt, ref vehicleFile);
				// The full group list loaded from ProtocolsDir is cut down to the vehicles whose
				// ID appears among those codes, keeping the full list's order. Device lines
				// starting "12;" and "40;" keep only vehicles 12 and 40. The result is saved under
				// the custom suffix with the list extension.
				vehicleFile.Vehicles = vehicleFile.Vehicles.Where(x => filterCodes.Contains(x.ID)).ToList();
                VehicleList.SaveToFile(vehicleFile, ProtocolsDir + "\\" + DefaultVehiclesFileName(GroupList.ElementAt(0).ID) + VehicleList.DefaultCustomSuffix + VehicleList.DefaultListFileExt);
                return (int)PWGCommand.Errors.PWGIII_ENOERROR;
		}
        /// <summary>
        /// Maximum number of vehicles in Template Info.
        /// </summary>
        private static int maxVehicles = 5;
        /// <summary>
        /// Show the HELP windows form.
        /// </summary>
        /// <param name="MessageText">The string message contained in MessageBox HELP form.</param>
        /// <param name="FileName">The file name to load in HELP form.</param>
        public static void ShowHelp(string MessageText, string FileName)
        {
            // One shared HelpForm instance serves every call; it is initialised with the new
            // message and file, shown, and raised above other windows.
            HelpForm.Init(MessageText, FileName);
            HelpForm.Show();
            HelpForm.BringToFront();
        }
        /// <summary>
        /// Call the Command and Service library functions.
        /// </summary>
        /// <param name="Handle">The Message handle receiver.</param>
        public static void SetMessageHandle(IntPtr Handle)
        {
            // The command and service objects are both pointed at the same window, so their
            // messages reach one receiver until ResetMessageHandle hands them back to the main
            // form.
            PWGIII.SetMessageHandle(Handle);
            StaticGlobals.VelriRix.SetMessageHandle(Handle);
        }
        /// <summary>
        /// Call the Command and Service library functions.
        /// </summary>
        public static void ResetMessageHandle()
        {
            // Main must already be set through SetGlobalMain; reading Handle creates the form's
            // window handle if it does not exist yet.
            PWGIII.SetMessageHandle(Main.Handle);
            StaticGlobals.VelriRix.SetMessageHandle(Main.Handle);       
        }
        /// <summary>
        /// Uploads the template images from the ZIP container.
        /// </summary>
		///  <param name="dataPath">The path Template Images.</param>
		///  <param name="TEMPLATE">The template data.</param>
        /// <param name="DeviceIndex">A reference index to the connected device.</param>
        public static int UpgradeTemplateGraphics(string dataPath, s_TEMPLATE TEMPLATE, int DeviceIndex)
        {
            // Error starts at no-error, so an archive with no .bmp entries returns success.
            int Error = (int)PWGCommand.Errors.PWGIII_ENOERROR;
            MemoryStream MS;

            // The archive path is dataPath plus the template's graphics file name and the template
            // graphics extension.
            ZipFile ZIP = new ZipFile(dataPath + @"\" + TEMPLATE.GraphicsFileName + PWGTemplate.DefaultGraphicsExtension);
            ZipEntry e = null;
            for (int Index = 0; Index < ZIP.Entries.Count; Index++)
            {
                e = ZIP.Entries.ElementAt(Index);
                if (e == null) break;
                // Only the bare file name is sent, so images in archive subfolders upload under
                // their plain names. The .bmp test ignores case.
                string FileName = Path.GetFileName(e.FileName);
                if (Path.GetExtension(FileName).Equals(".bmp", StringComparison.OrdinalIgnoreCase))
                {
                    MS = new MemoryStream();
                    e.Extract(MS);
                    progressForm.SetMessage(FileName);
                    Error = PWGIII.Upload_Image(DeviceIndex, MS, FileName);
                    // The first failed upload stops the loop, and its code is returned after the
                    // archive is disposed; images uploaded earlier stay on the device.
                    if (Error != (int)PWGCommand.Errors.PWGIII_ENOERROR) break;
                }
            }
            ZIP.Dispose();

            return Error;
        }
        /// <summary>
        /// Uploads the template language index.
        /// </summary>
		///  <param name="TEMPLATE">The template data.</param>
        /// <param name="DeviceIndex">A reference index to the connected device.</param>
        public static int UpgradeTemplateLanguageIndex(s_TEMPLATE TEMPLATE, int DeviceIndex)
        {
            int Error;
            MemoryStream MS;

            // Index lines are numbered upward from 8000 in a four-digit field, so the first
            // language gets "M8000" and the second "M8001".
            int index = 8000;
            MS = new MemoryStream();
            foreach (var item in TEMPLATE.LanguageList)
            {
				// Each line reads M<number>;<language extension followed by "1">;<device
				// description>, followed by a newline.
				string outputString = "M" + index.ToString("D4") + ";" + PWGTemplate.GetDefaultExtension(item.ID) + "1" + ";" + PWGTemplate.GetDeviceDesc(item.ID) + Environment.NewLine;
				MS.Write(Encoding.Default.GetBytes(outputString), 0, outputString.Length);
                index++;
            }
            // The whole index is uploaded as one in-memory buffer, named after the template's
            // default language file with ".IDX".
            string FileName = PWGTemplate.DefaultLanguageFileName + ".IDX";
            progressForm.SetMessage(FileName);
            Error = PWGIII.Upload_Language(DeviceIndex, MS.ToArray(), FileName);
            if (Error != (int)PWGCommand.Errors.PWGIII_ENOERROR) return Error;
            return (int)PWGCommand.Errors.PWGIII_ENOERROR;
        }
        /// <summary>
        /// Uploads the template language files to the device.
        /// </summary>
		///  <param name="dataPath">The path Template Languages.</param>
		///  <param name="TEMPLATE">The template data.</param>
        /// <param name="DeviceIndex">A reference index to the connected device.</param>
        public static int UpgradeTemplateCustomLanguages(string dataPath, s_TEMPLATE TEMPLATE, int DeviceIndex)
        {
            int Error;

            foreach (var item in TEMPLATE.LanguageList)
            {
                // Languages with no FileName are skipped, as are those whose file is missing from
                // dataPath; neither case counts as an error.
                if (string.IsNullOrEmpty(item.FileName))
                    continue;
                string FileName = dataPath + @"\" + item.FileName + PWGTemplate.DefaultLanguageExtension;
                if (File.Exists(FileName))
                {
                    progressForm.SetMessage(Path.GetFileName(FileName));
                    // The device name ends in "2", whereas the index built by
                    // UpgradeTemplateLanguageIndex uses "1" for the same language.
                    Error = PWGIII.Upload_Language(DeviceIndex, FileName, PWGTemplate.GetDefaultExtension(item.ID) + "2");
                    if (Error != (int)PWGCommand.Errors.PWGIII_ENOERROR) return Error;
                }
            }
            return (int)PWGCommand.Errors.PWGIII_ENOERROR;
        }
        /// <summary>
        /// Uploads the template datalogging files to the device.
        /// </summary>
		///  <param name="dataPath">The path Template Datalogging.</param>
		///  <param name="TEMPLATE">The template data.</param>
        /// <param name="DeviceIndex">A reference index to the connected device.</param>
        public static int UpgradeTemplateCustomDatalogging(string dataPath, s_TEMPLATE TEMPLATE, int DeviceIndex)
        {
            int Error;

            foreach (var item in TEMPLATE.LanguageList)
            {
                // This mirrors the custom-language loop but uses DlfileName, the datalogging
                // extension and Upload_Datalogging_Language.
                if (string.IsNullOrEmpty(item.DlfileName))
                    continue;
                string FileName = dataPath + @"\" + item.DlfileName + PWGTemplate.DefaultDatalogginExtension;
                if (File.Exists(FileName))
                {
                    progressForm.SetMessage(Path.GetFileName(FileName));
					Error = PWGIII.Upload_Datalogging_Language(DeviceIndex, FileName, PWGTemplate.GetDefaultExtension(item.ID) + "2");
                    if (Error != (int)PWGCommand.Errors.PWGIII_ENOERROR) return Error;
                }
            }
            return (int)PWGCommand.Errors.PWGIII_ENOERROR;
        }
        /// <summary>
        /// Uploads the template reseller name to the device.
        /// </summary>
		///  <param name="TEMPLATE">The template data.</param>
        /// <param name="DeviceIndex">A reference index to the connected device.</param>
        public static int UpgradeTemplateReseller(s_TEMPLATE TEMPLATE, int DeviceIndex)
        {
            int Error;
			string ResellerFileName = "\\user\\Reseller.dat";
            // The device name, in the system default code page, becomes the entire file content
            // with no terminator; a null DeviceName makes GetBytes throw.
            byte[] DeviceNameBuffer = Encoding.Default.GetBytes(TEMPLATE.DeviceName);
            progressForm.SetMessage(Path.GetFileNameWithoutExtension(ResellerFileName));
            Error = PWGIII.UploadFile(DeviceIndex, ResellerFileName, DeviceNameBuffer, DeviceNameBuffer.Length);
            if (Error != (int)PWGCommand.Errors.PWGIII_ENOERROR) return Error;
            return (int)PWGCommand.Errors.PWGIII_ENOERROR;
        }
        /// <summary>
        /// Sets the template startup language file to the device.
        /// </summary>
		///  <param name="TEMPLATE">The template data.</param>
        /// <param name="DeviceIndex">A reference index to the connected device.</param>
        public static int UpgradeTemplateStartupLanguage(s_TEMPLATE TEMPLATE, int DeviceIndex)
        {
            int Error;

            // Only the first language with Startup set is used, and the device receives its
            // extension as default-code-page bytes.
            var LanguageItem = TEMPLATE.LanguageList.Find(x => x.Startup);
            progressForm.SetMessage("Startup: " + PWGTemplate.GetDeviceDesc(LanguageItem.ID));
            Error = PWGIII.Set_Language(DeviceIndex, System.Text.Encoding.Default.GetBytes(PWGTemplate.GetDefaultExtension(LanguageItem.ID)));
            if (Error != (int)PWGCommand.Errors.PWGIII_ENOERROR) return Error;
			return (int)PWGCommand.Errors.PWGIII_ENOERROR;
        }
        /// <summary>
        /// Uploads the template vehicle list file to the device.
        /// </summary>
		///  <param name="dataPath">The path Template Vehicle Lists.</param>
		///  <param name="TEMPLATE">The template data.</param>
        /// <param name="DeviceIndex">A reference index to the connected device.</param>
        public static int UpgradeTemplateVehicleList(string dataPath, s_TEMPLATE TEMPLATE, int DeviceIndex, bool ToBeConfigured)
        {
            int Error;
            MemoryStream MS;
			// The device's custom data name comes from the vehicle row whose group default value
			// equals TEMPLATE.VehicleGroup; First throws if no row matches.
			string uploadFileName = @"\user\" + VehicleInfo.First(x => StaticGlobals.Common.GetEnumDefaultValue(x.VehicleGroup).Equals(TEMPLATE.VehicleGroup)).VehiclesFileName + VehicleList.DefaultCustomSuffix + VehicleList.DefaultDataFileExt;
					
            // A template without VehiclesFileName carries brands inline. In that case the custom
            // list is removed from the device and the brands go to a separate file.
            if (String.IsNullOrEmpty(TEMPLATE.VehiclesFileName))
            { // handle special item-assembled bundle stored in the custom list
				// When ToBeConfigured is set, files on the device are never deleted; only uploads
				// take place.
				if (!ToBeConfigured)
				{
				    Error = PWGIII.Delete_File(DeviceIndex, uploadFileName);
				    // PWGIII_EDELETEFILE is accepted alongside success, so a failed delete does
				    // not stop the upgrade.
				    if (Error != (int)PWGCommand.Errors.PWGIII_ENOERROR)
                        if (Error != (int)PWGCommand.Errors.PWGIII_EDELETEFILE)
				            return Error;
				}
                // From here on, uploadFileName names the brand file instead of the custom list.
                uploadFileName = @"\user\Automfg.dat";
				// With no brands, the brand file is deleted (unless ToBeConfigured) and nothing is
				// uploaded.
				if (TEMPLATE.VehicleList.Count == 0)
				{
				    if (!ToBeConfigured)
				    {
				        Error = PWGIII.Delete_File(DeviceIndex, uploadFileName);
				        if (Error != (int)PWGCommand.Errors.PWGIII_ENOERROR)
                            if (Error != (int)PWGCommand.Errors.PWGIII_EDELETEFILE)
				                return Error;
				    }
				}
				else
				{
                    MS = new MemoryStream();
					// add brand names to the "special" file
					foreach (var item in TEMPLATE.VehicleList)
					{
					    // One brand per line, encoded with the default code page.
					    string outputString = item.Brand + Environment.NewLine;
						MS.Write(Encoding.Default.GetBytes(outputString), 0, outputString.Length);
					}
                    progressForm.SetMessage(uploadFileName);
				    Error = PWGIII.UploadFile(DeviceIndex, uploadFileName, MS.ToArray(), (int)MS.Length);
					if (Error != (int)PWGCommand.Errors.PWGIII_ENOERROR)
				        return Error;
				}
            }
            else
            {
                // The template's list file is copied over the custom list in ProtocolsDir, so the
                // local custom list matches what is sent.
                string FileName1 = dataPath + @"\" + TEMPLATE.VehiclesFileName + VehicleList.DefaultListFileExt;
                string FileName2 = ProtocolsDir + @"\" + VehicleInfo.First(x => StaticGlobals.Common.GetEnumDefaultValue(x.VehicleGroup).Equals(TEMPLATE.VehicleGroup)).VehiclesFileName + VehicleList.DefaultCustomSuffix + VehicleList.DefaultListFileExt;
                File.Copy(FileName1, FileName2, true);
                s_VEHICLE_FILE vehicleFile = new s_VEHICLE_FILE(TEMPLATE.VehicleGroup);
                // The list is loaded, written as a version 1.0 data file beside the template, then
                // read back and uploaded under the device's custom data name.
                VehicleList.LoadFromFile(FileName1, ref vehicleFile);
                string FileName = dataPath + @"\" + TEMPLATE.VehiclesFileName + VehicleList.DefaultDataFileExt;
                VehicleList.SaveToDAT(vehicleFile, FileName, new Version(1, 0));
                progressForm.SetMessage(uploadFileName);
                MS = new MemoryStream(File.ReadAllBytes(FileName));
                Error = PWGIII.UploadFile(DeviceIndex, uploadFileName, MS.ToArray(), (int)MS.Length);
                if (Error != (int)PWGCommand.Errors.PWGIII_ENOERROR) return Error;
            }
            return (int)PWGCommand.Errors.PWGIII_ENOERROR;
        }
        /// <summary>
        /// Set current Language.
        /// </summary>
        /// <param name="currentLanguage">Current language</param>
        public static void SetLanguage(string currentLanguage)
        {
            // The language is set before TranslateAll, so the retranslation uses the new language.
            LOC.SetLanguage(currentLanguage);
            LOC.TranslateAll();
        }
        /// <summary>
        /// Returns the supplied picture.
        /// </summary>
        /// <param name="FileName">The local filename.</param>
        public static void MakePreview(string FileName, ref Image previewImage)
        {
            // The colour key makes pure black pixels transparent, so black areas of each bitmap
            // leave what lies under them visible.
            ImageAttributes attributes = new ImageAttributes();
            attributes.SetColorKey(Color.Black, Color.Black, ColorAdjustType.Default);
            // A 320x240 canvas is composed and later reduced to a 100x75 thumbnail, a factor of
            // 3.2 on both axes that keeps the 4:3 shape.
            Image Picture = new Bitmap(320, 240);
            ZipFile ZIP = new ZipFile(FileName);
            foreach (ZipEntry e in ZIP)
            {
                // Only the first logo entry is drawn, at the origin and at its own size; anything
                // beyond 320x240 is clipped.
                if (Path.GetFileName(e.FileName).Equals("logo.bmp", StringComparison.OrdinalIgnoreCase))
                {
                    MemoryStream MS = new MemoryStream();
                    e.Extract(MS);
                    Image Picture1 = new Bitmap(MS);
                    using(Graphics GDIPlus = Graphics.FromImage(Picture))
					    GDIPlus.DrawImage(Picture1, new Rectangle(0, 0, Picture1.Width, Picture1.Height), 0, 0, Picture1.Width, Picture1.Height, GraphicsUnit.Pixel, attributes);
                    Picture1.Dispose();
                    break;
                }
            }
            foreach (ZipEntry e in ZIP)
            {
                // The menu image is drawn after the logo, offset 20 right and 10 down, so it
                // covers the logo wherever it is not black.
                if (Path.GetFileName(e.FileName).Equals("Cmmnu01.bmp", StringComparison.OrdinalIgnoreCase))
                {
                    MemoryStream MS = new MemoryStream();
                    e.Extract(MS);
                    Image Picture1 = new Bitmap(MS);
                    using(Graphics GDIPlus = Graphics.FromImage(Picture))
					    GDIPlus.DrawImage(Picture1, new Rectangle(20, 10, Picture1.Width, Picture1.Height), 0, 0, Picture1.Width, Picture1.Height, GraphicsUnit.Pixel, attributes);
                    Picture1.Dispose();
                    break;
                }
            }
            Image.GetThumbnailImageAbort myCallback = new Image.GetThumbnailImageAbort(ThumbnailCallback);
            // previewImage receives a new image that the caller owns, while the composed canvas is
            // disposed here.
            previewImage = Picture.GetThumbnailImage(100, 75, myCallback, IntPtr.Zero);
            Picture.Dispose();
            attributes.Dispose();
            ZIP.Dispose();
        }
        /// <summary>
        /// A Callback function
        /// </summary>
        private static bool ThumbnailCallback()
        {
            return false;
        }
        /// <summary>
        /// Writes Exception log in encrypted archive.
        /// </summary>
        /// <param name="Ex">The Exception data.</param>
        public static void WriteSoftwareLog(Exception Ex)
        {
            // Both the archive and the temporary log use relative names, so they live in the
            // process's current directory.
            string LogErrName = "SwLog.err";
            bool LogExists = false;
            if (File.Exists(LogErrName)) LogExists = true;
            string ExMessage = Ex.Message;
            // H, m and s are unpadded, so a time of 05:07:09 gives the tail "579".
            string LogFileName = DateTime.Now.ToString("ddMMyyyyHms") + ".log";
            // The log file is created fresh, not appended to, in the default code page.
            StreamWriter SWriter = new StreamWriter(LogFileName, false, Encoding.Default);
            SWriter.WriteLine(DateTime.Now.ToString());
            SWriter.WriteLine("");
            SWriter.WriteLine("Exception: " + Ex.GetType().ToString());
            SWriter.WriteLine("Error: " + Ex.Message);
            SWriter.WriteLine("Source: " + Ex.Source);
            // InnerException is written through its ToString, which includes its type, message and
            // stack, or nothing when it is null.
            SWriter.WriteLine("Inner: " + Ex.InnerException);
            SWriter.WriteLine("Stack: " + Ex.StackTrace);
            SWriter.Close();
            ZipFile ZIP;
            // An existing archive is opened and the new log added, so earlier logs build up;
            // otherwise a new archive is created under the same name. The password is set before
            // AddFile so that it applies to the added entry.
            if (LogExists)
            {
                ZIP = ZipFile.Read(LogErrName);
                ZIP.Password = "<LOG_ARCHIVE_PASSWORD>";
                ZIP.AddFile(LogFileName);
                ZIP.Save();
            }
            else
            {
                ZIP = new ZipFile();
                ZIP.Password = "<LOG_ARCHIVE_PASSWORD>";
                ZIP.AddFile(LogFileName);
                ZIP.Save(LogErrName);
            }
            ZIP.Dispose();
            // The plain log is deleted once archived, leaving only the copy inside the archive.
            File.Delete(LogFileName);
            // The user sees the exception message first and is then asked, through LOC, whether to
            // save the archive.
            System.Windows.Forms.MessageBox.Show(ExMessage, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
            if (LOC.QuestionMessage("IDS_SAVE_LOG").Equals(System.Windows.Forms.DialogResult.Yes))
            {
                System.Windows.Forms.SaveFileDialog SFD = new System.Windows.Forms.SaveFileDialog();
                SFD.AddExtension = true;
                SFD.Filter = "Log file (.Err)|*.Err";
                if (!SFD.ShowDialog().Equals(System.Windows.Forms.DialogResult.OK))
                    return;
                // The whole archive, with every earlier log, is copied to the chosen path,
                // overwriting any existing file; cancelling the dialog simply returns.
                File.Copy(LogErrName, SFD.FileName, true);
            }
        }
    }
}
