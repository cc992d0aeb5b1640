using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using HidLibrary;
using CRCCOMPUTE;
using CommonResources;
using System.Runtime.InteropServices;

namespace PWGCOMMAND
{
    public class PWGCommand
    {
        /// <summary>
        /// Result codes of the public calls: 0, or the error byte of a NEGATIVE reply.
        /// </summary>
        public enum Errors
        {
            PWGIII_ENOERROR = 0,
            PWGIII_EDELETEFILE = 0x43,
            PWGIII_ECREATEFILE = 0x60,
        }

        #region DEFINE_VARIABLE

        #region PWG_STATUS_VARIABLES

        const byte USB_GET_IDENTIFICATION = 0x10;
        const byte USB_GET_HWSW_VERSION = 0x11;
        const byte USB_CHANGE_SESSION = 0x12;
        const byte USB_GET_SERIAL_NUMBER = 0x13;
        const byte USB_PREPARE_LOG = 0x14;
        const byte USB_UPLOAD_CFG = 0x15;
        const byte USB_CREDITS_MANAGEMENT = 0x16;
        const byte USB_ADD_TO_LOG = 0x17;
        const byte USB_UNLOCK_PWG = 0x18;
        const byte USB_INSTALL_UNIQUE = 0x19;
        const byte USB_BACKUP = 0x1A;
        const byte USB_CREATE_REPORT = 0x1B;
        const byte USB_INSTALL_PRT = 0x1C;
        const byte USB_GET_DB = 0x1D;
        const byte USB_GET_DB_FILE = 0x1E;
        const byte USB_GET_STATUS = 0x1F;

        const byte USB_ERASE_PWG = 0x40;
        const byte USB_SET_LANGUAGE = 0x41;
        const byte USB_MAKE_SIGNATURE = 0x42;
        const byte USB_SET_TIME_DATE = 0x3F;

        #endregion PWG_STATUS_VARIABLES

        #region FILE_VARIABLES

        const byte USB_OPEN_FILE_READ = 0x20;
        const byte USB_READ_FILE = 0x21;
        const byte USB_CLOSE_FILE_READ = 0x22;
        const byte USB_OPEN_FILE_WRITE = 0x23;
        const byte USB_WRITE_FILE = 0x24;
        const byte USB_CLOSE_FILE_WRITE = 0x25;
        const byte USB_DELETE_FILE = 0x26;
        const byte USB_NEW_DIR = 0x27;
        const byte USB_REMOVE_DIR = 0x28;
        const byte USB_RENAME_FILE = 0x29;
        const byte USB_VIEW_DIR = 0x30;
        const byte USB_FILE_EXIST = 0x44;
        const byte USB_FILE_CRC = 0x45;
        const byte USB_CRYPT_CLOSE_WRITE = 0x46;
        const byte USB_READ_FILE_EX = 0x3B;
        const byte USB_WRITE_FILE_EX = 0x3C;
        const byte USB_READ_SECTION_EX = 0x3D;
        const byte USB_WRITE_SECTION_EX = 0x3E;
        const byte USB_FILE_NOT_EXIST = 0x8F;

        #endregion FILE_VARIABLES

        #region DATABASE_VARIABLES

        const byte USB_OPEN_UNIQUE = 0x31;
        const byte USB_SECTION_GET_INDEX = 0x32;
        const byte USB_OPEN_SECTION_READ = 0x33;
        const byte USB_READ_SECTION = 0x34;
        const byte USB_OPEN_SECTION_WRITE = 0x35;
        const byte USB_WRITE_SECTION = 0x36;
        const byte USB_CLOSE_SECTION_WRITE = 0x37;
        const byte USB_CLOSE_UNIQUE = 0x38;
        const byte USB_CLEAR_UNIQUE = 0x39;
        const byte USB_SECTION_GET_DESC = 0x3A;

        #endregion DATABASE_VARIABLES

        #region BL_VARIABLES

        const byte USB_APP_REQUEST_UPLOAD = 0xD0;
        const byte USB_APP_UPLOAD = 0xD1;
        const byte USB_APP_INSTALL = 0xD2;
        const byte USB_WRITE_SERIAL_NUMBER = 0xD3;

        #endregion BL_VARIABLES

        const byte RIV_SPECIAL_COMMAND = 0xFC;

        /// <summary>
        /// The frame header byte.
        /// </summary>
        const byte ID = 0x10;
        /// <summary>
        /// The value expected in the first header byte after the report ID of every reply.
        /// </summary>
        const byte CMD_RETURN = 0x30;

        #region PHASE_DEFINE

        const byte PHASE_START = 0xA0;
        const byte PHASE_STATUS = 0xA1;
        const byte PHASE_RESULT = 0xA2;
        const byte PHASE_RESET = 0xAF;

        #endregion PHASE_DEFINE

        #region TYPE_DEFINE

        /// <summary>
        /// Reply status bytes in Data[4].
        /// </summary>
        const byte POSITIVE = 0x00;
        const byte NEGATIVE = 0x7F;

        const byte RUNNING = 0x01;
        const byte TERMINATED = 0x02;

        const byte ERR_WRITE = 0xE0;
        const byte ERR_ID = 0xE1;
        const byte ERR_LENG = 0xE2;
        const byte ERR_COMMAND = 0xE3;
        const byte ERR_CKS = 0xE4;
        const byte ERR_CRC = 0xE5;
        const byte ERR_TIMEOUT = 0xE6;
        const byte ERR_DISCONNECTED = 0xE7;
        /// <summary>
        /// Internal codes for ExecuteCommand results; they are never sent to the device.
        /// </summary>
        const byte ERR_NEGATIVE = 0xF7;
        const byte ERR_RUNNING = 0xF8;
        const byte ERR_TERMINATED = 0xF9;

        #endregion TYPE_DEFINE

        /// <summary>
        /// The chunk size for all transfers. It must stay below MAX_SIZE minus the frame overhead
        /// and fit the 2-byte size fields.
        /// </summary>
        const int IO_SIZE = 4096;
        /// <summary>
        /// The HID report payload size, excluding the report ID byte.
        /// </summary>
        const int HID_PACKET_SIZE = 64;
        const int MAX_SIZE = 8192;
        const int CREDITS_SIZE = 256;

        /// <summary>
        /// Default reply wait. Slow commands pass their own timeouts instead.
        /// </summary>
        const int TIMEOUT_ms = 300;
        /// <summary>
        /// Polling interval while the device reports RUNNING.
        /// </summary>
        const int RETRY_TIME_ms = 250;

        const int __VID__ = 0x471;
        const int __PID__ = 0x114A;

        private string __PWGIIIROOT__ = "<root>";
        private string __PWGIIITEMPDIR__ = "tmp\\";
        private string __PWGIIIDATADIR__ = "data\\";

        private CommonFunctions Common = new CommonFunctions();

        private object LockHID = new object();

        private List<HidDevice> deviceList = null;
        private int connectedDevices = 0;

        private TRANSLATE.Translate LOC;

        private IntPtr m_MessageHandle = IntPtr.Zero;
        #endregion DEFINE_VARIABLE

        #region PUBLIC_FUNCTIONS

        /// <summary>
        /// Returns the device's root directory.
        /// </summary>
        public string DeviceRoot()
        {
            return __PWGIIIROOT__;
        }

        /// <summary>
        /// Connects to the Device. Internal use Only. Use this function only with <see cref="IdentifyDevice"/>.
        /// </summary>
        /// <returns>The number of devices connected.</returns>
        public int Connect()
        {
            Thread _exe;
            int RetCode = 0;
            connectedDevices = 0;

            // Enumeration runs on a worker thread while this thread pumps messages, so the UI
            // stays live. RetCode is captured by the lambda and read after the thread has ended.
            _exe = new Thread(() => USB_CONNECT(ref RetCode));
            _exe.Start();

            while (_exe.IsAlive)
            {
                Thread.Sleep(1);
                System.Windows.Forms.Application.DoEvents();
            }

            connectedDevices = RetCode;

            return RetCode;
        }

        private void USB_CONNECT(ref int RetCode)
        {
            lock (LockHID)
            {
                // Replaces the whole device list, closing the devices opened before. Indices used by
                // every other method refer to this order.
                if (deviceList != null)
                    deviceList.ForEach(d => d.CloseDevice());
                deviceList = HidDevices.Enumerate(__VID__, __PID__).ToList();

                foreach (HidDevice d in deviceList)
                {
                    // Read is overlapped and write is not, so HidDevice.Read can honour a timeout.
                    d.OpenDevice(HidDevice.DeviceMode.Overlapped, HidDevice.DeviceMode.NonOverlapped);
                }

                RetCode = deviceList.Count;
            }
        }

        /// <summary>
        /// Returns the number of device connected to your PC.
        /// </summary>
        /// <returns>The number of device connected.</returns>
        public int numberOfConnectedDevices()
        {
            return connectedDevices;
        }

        /// <summary>
        /// Sets the translation engine used for the messages. Must be setted as first function to work correcly
        /// </summary>
        /// <param name="LOC">The translation engine.</param>
        public void SetTranslate(TRANSLATE.Translate LOC)
        {
            this.LOC = LOC;
        }

        /// <summary>
        /// Sets the Handle that will received the progress bar messages. Must be setted before to do any dowload/upload action
        /// </summary>
        /// <param name="H">the Handle.</param>
        public void SetMessageHandle(IntPtr H)
        {
            m_MessageHandle = H;
        }


        /// <summary>
        /// Sends a progress message to the handlers registered. 
        /// </summary>
        /// <param name="Code">The type of messages. <see cref="PROGRESS_MESSAGE"/> for more info.</param>
        /// <param name="Value">The progress. if 0 and Code is 0 the progress bar is set to 0, if Code is 0 the the number id the byte size
        /// of the file to transfer.</param>
        private void ProgressMessage(PROGRESS_MESSAGE Code, int Value)
        {
            // Code and Value go as wParam and lParam of a synchronous SendMessage to
            // m_MessageHandle.
            Common.SendMessage(m_MessageHandle, (uint)0x008001, (IntPtr)(int)Code, (IntPtr)Value);
        }

        /// <summary>
        /// Send a progress message to the handlers registered. 
        /// </summary>
        /// <param name="Code">Only the progress messages</param>
        private void ProgressMessage(PROGRESS_MESSAGE Code)
        {
            ProgressMessage(Code, 0);
        }

        /// <summary>
        /// Sends a text message to the handle registered. 
        /// </summary>
        /// <param name="Text">The text message.</param>
        private void TextMessage(string Text)
        {
            TextMessage(PROGRESS_MESSAGE.PM_TEXT, Text);
        }

        private void TextMessage(PROGRESS_MESSAGE Code, string Text)
        {
            // The message carries the address of an unmanaged copy of Text, passed whole as lParam.
            Common.SendMessage(m_MessageHandle, (uint)0x008001, (IntPtr)(int)Code, Marshal.StringToHGlobalAuto(Text));
        }

        /// <summary>
        /// Return the string associated with the PWG error code. To obtain a correct error code 
        /// you have convert the ErrorCode to Int32 ((Int32)ErrorCode).
        /// </summary>
        /// <param name="Code">The Usb error code.</param>
        /// <returns>The error text.</returns>
        public string ErrorText(int Code)
        {
            // Codes with a default-value attribute on PWG_ERROR use that text. The others fall
            // into the groups below or into a generic hex message. Example: 0x5A gives "USB ERR
            // 0x5A".
            PWG_ERROR TmpErr = (PWG_ERROR)Enum.ToObject(typeof(PWG_ERROR), Code);
            string Tmp = Common.GetEnumDefaultValue(TmpErr);
            if (!string.IsNullOrEmpty(Tmp))
                return LOC.GetString(Tmp);

            switch (Code)
            {
                case 1:
                case 2:
                case 4:
                case 16:
                case 17:
                case 18:
                case 69:
                case 109:
                case 114:
                case 118:
                case 128:
                case 129:
                case 132:
                case 133:
                case 134:
                case 141:
                case 142:
                    Tmp = "USB_SYSTEM_ERROR";
                    break;
                case 66:
                case 67:
                case 68:
                case 70:
                case 72:
                case 80:
                case 81:
                case 82:
                case 83:
                case 85:
                    Tmp = "USB_FILE_SYSTEM_ERROR";
                    break;
                case 113:
                case 115:
                case 121:
                case 122:
                case 123:
                case 124:
                case 125:
                case 126:
                case 138:
                case 140:
                    Tmp = "USB_CONFIGURATION_ERROR";
                    break;
                case 98:
                case 99:
                case 106:
                case 107:
                case 108:
                case 116:
                case 117:
                    Tmp = "USB_UNIQUE_ERROR";
                    break;
                default:
                    Tmp = "USB ERR 0x{0:X2}";
                    break;
            }
            return LOC.GetString(Tmp, Code);
        }

        #endregion PUBLIC_FUNCTIONS

        #region PWG_IDENTIFY_COMMANDS

        /// <summary>
        /// Connect to the device.
        /// </summary>
        /// <param name="DeviceIndex">the index of the device connected.</param>
        /// <param name="DeviceInfo">A structure with the device information.</param>
        /// <returns>ErrorCode</returns>
        public int IdentifyDevice(int DeviceIndex, ref s_DEVICE_INFO DeviceInfo)
        {
            int RetCode;

            // The device must be in application mode before identification. Identification is then
            // tried up to 5 times, 1 s apart.
            RetCode = Start_Application(DeviceIndex);
            if (RetCode != 0)
                return RetCode;
            for (int i = 0; i < 5; i++)
            {
                RetCode = Get_Identification(DeviceIndex, ref DeviceInfo);
                if (RetCode == 0)
                    break;
                Thread.Sleep(1000);
            }

            return RetCode;
        }


        /// <summary>
        /// Returns the session to the boot and wait for the connection.
        /// </summary>
        /// <param name="DeviceIndex">the index of the device connected.</param>
        /// <returns>ErrorCode</returns>
        public int Start_Boot(int DeviceIndex)
        {
            byte Mode = 0;
            int RetCode = Get_Mode(DeviceIndex, ref Mode);

            if (RetCode == 0)
            {
                // The session is switched only if the device is not already in boot. The 2 s wait
                // gives the device time to restart in the new session.
                if (Mode != 0)
                {
                    RetCode = Change_Session(DeviceIndex, 0);
                    Thread.Sleep(2000);
                }
            }

            return RetCode;
        }


        /// <summary>
        /// Starts to application.
        /// </summary>
        /// <param name="DeviceIndex">the index of the device connected.</param>
        /// <returns>ErrorCode</returns>
        public int Start_Application(int DeviceIndex)
        {
            byte Mode = 0;
            int RetCode = Get_Mode(DeviceIndex, ref Mode);

            if (RetCode == 0)
            {
                // After the switch, identification is polled up to 5 times, 1 s apart, until the
                // application answers.
                if (Mode != 0x11)
                {
                    RetCode = Change_Session(DeviceIndex, 0x11);
                    if (RetCode == 0)
                    {
                        Thread.Sleep(2000);

                        s_DEVICE_INFO DeviceInfo = new s_DEVICE_INFO();
                        for (int i = 0; i < 5; i++)
                        {
                            RetCode = Get_Identification(DeviceIndex, ref DeviceInfo);
                            if (RetCode == 0)
                                break;
                            Thread.Sleep(1000);
                        }
                    }
                }
            }

            // Runs even when switching failed, and its result is ignored. The return value
            // reflects only the mode change.
            Set_TimeDate(DeviceIndex);
            return RetCode;
        }

        #endregion PWG_IDENTIFY_COMMANDS

        #region UPGRADE COMMANDS
        /// <summary>
        /// Upgrades the device. It will update the manager and the application.
        /// </summary>
        /// <param name="DeviceIndex">the index of the device connected.</param>
        /// <param name="Location">the directory of the upgrade data.</param>
        /// <returns>ErrorCode</returns>
        public int UpgradeDevice(int DeviceIndex, string Location)
        {
            int RetCode;


            // The manager is updated first, and the device is returned to application mode before
            // any file upload. The file commands below run only after that succeeds.
            string ManagerName = Location + "\\manager.mng";
            if (File.Exists(ManagerName))
            {
                TextMessage(ManagerName);
                byte[] data = File.ReadAllBytes(ManagerName);
                RetCode = Update_Manager(DeviceIndex, data);
                if (RetCode != 0)
                    return RetCode;

                RetCode = Start_Application(DeviceIndex);
                if (RetCode != 0)
                    return RetCode;
            }

            // Each stage stops the whole upgrade at the first non-zero code. Later stages are then
            // skipped.
            RetCode = Update_Protocol(DeviceIndex, Location);
            if (RetCode != 0)
                return RetCode;

            RetCode = Update_DBList(DeviceIndex, Location);
            if (RetCode != 0)
                return RetCode;

            RetCode = Update_Language(DeviceIndex, Location);
            if (RetCode != 0)
                return RetCode;

            RetCode = Update_Datalogging(DeviceIndex, Location);
            if (RetCode != 0)
                return RetCode;

            return 0;
        }

        /// <summary>
        /// Update the manager.
        /// </summary>
        /// <param name="DeviceIndex">the index of the device connected.</param>
        /// <param name="Data">the new manager.</param>
        /// <returns>ErrorCode</returns>
        public int Update_Manager(int DeviceIndex, byte[] Data)
        {
            // The manager file carries a big-endian payload size in bytes 4..7 and the payload
            // from offset 0x10. Example: 00 01 00 00 gives 65536.
            int RetCode;
            int size = 0;
            for (int i = 0; i < 4; i++)
            {
                size <<= 8;
                size |= Data[4 + i];
            }
            // Moves the payload to the front of the caller's array in place, so Data no longer
            // holds the original file afterwards.
            Array.Copy(Data, 0x10, Data, 0, size);

            // The result of Start_Boot is overwritten. Success is judged only by whether a device
            // can be enumerated again afterwards.
            RetCode = Start_Boot(DeviceIndex);
            RetCode = Connect();
            // Up to 5 enumeration attempts in total, 1 s apart. -1 is returned when none finds a
            // device.
            for (int i = 0; i < 4; i++)
            {
                if (RetCode > 0)
                    break;
                Thread.Sleep(1000);
                RetCode = Connect();
            }
            if (RetCode <= 0)
                return -1;

            RetCode = Upload_Manager(DeviceIndex, Data, size);
            if (RetCode != 0)
                return RetCode;

            return 0;
        }

        private int Upload_Manager(int DeviceIndex, byte[] Data, int Length)
        {
            int RetCode;
            // The upload is announced with its total size, sent in chunks and then installed. The
            // 3 s wait after install runs before returning.
            RetCode = Request_Upload_Application(DeviceIndex, Length);
            if (RetCode != 0)
                return RetCode;

            ProgressMessage(PROGRESS_MESSAGE.PM_START, Length);

            int IOsize = IO_SIZE;
            // Chunks are IO_SIZE bytes, with the last one trimmed. Example: 10000 bytes go as
            // 4096, 4096 and 1808. Progress reports the cumulative byte count.
            for (int Add = 0; Add < Length; Add += IOsize)
            {
                if (Add + IOsize > Length)
                    IOsize = Length - Add;
                RetCode = Upload_Application(DeviceIndex, Data, Add, IOsize);
                if (RetCode != 0)
                    return RetCode;

                ProgressMessage(PROGRESS_MESSAGE.PM_PROGRESS, Add + IOsize);
            }
            ProgressMessage(PROGRESS_MESSAGE.PM_STOP);

            TextMessage("Install...");
            RetCode = Install_Application(DeviceIndex);
            if (RetCode != 0)
                return RetCode;

            Thread.Sleep(3000);

            return 0;
        }


        /// <summary>
        /// Update all the .prt files in the directory.
        /// </summary>
        /// <param name="DeviceIndex">the index of the device connected.</param>
        /// <param name="Location">the directory of the upgrade data.</param>
        /// <returns>ErrorCode</returns>
        public int Update_Protocol(int DeviceIndex, string Location)
        {
            int RetCode;

            var di = new DirectoryInfo(Location);
            foreach (var file in di.GetFiles("*.*"))
            {
                if (file.Extension.Equals(".prt", StringComparison.OrdinalIgnoreCase))
                {
                    TextMessage(file.Name);
                    byte[] data = File.ReadAllBytes(file.FullName);
                    RetCode = Upload_Dir(DeviceIndex, "\\Protocol", file.Name, data);
                    if (RetCode != 0)
                        return RetCode;
                }
            }
            return 0;
        }

        /// <summary>
        /// Update all the .prt test files in the directory.
        /// </summary>
        /// <param name="DeviceIndex">the index of the device connected.</param>
        /// <param name="Location">the directory of the upgrade data.</param>
        /// <returns>ErrorCode</returns>
        public int Update_Test(int DeviceIndex, string Location)
        {
            int RetCode;

            // The Test directory is created only when File_Exist reports it missing. The New_Dir
            // result is not checked.
            RetCode = File_Exist(DeviceIndex, __PWGIIIROOT__, "Test");
            if (RetCode != 0)
            {
                RetCode = New_Dir(DeviceIndex, "\\Test");
            }

            var di = new DirectoryInfo(Location);
            foreach (var file in di.GetFiles("*.*"))
            {
                // Only files whose names start with PT and that have a .prt extension are
                // uploaded, compared case-insensitively.
                if (file.Extension.Equals(".prt", StringComparison.OrdinalIgnoreCase)
                    && file.Name.StartsWith("PT", StringComparison.OrdinalIgnoreCase))
                {
                    TextMessage(file.Name);
                    byte[] data = File.ReadAllBytes(file.FullName);
                    RetCode = Upload_Dir(DeviceIndex, "\\Test", file.Name, data);
                    if (RetCode != 0)
                        return RetCode;
                }
            }
            return 0;
        }

        /// <summary>
        /// Update all the .dat databases.
        /// </summary>
        /// <param name="DeviceIndex">the index of the device connected.</param>
        /// <param name="Location">the directory of the upgrade data.</param>
        /// <returns>ErrorCode</returns>
        public int Update_DBList(int DeviceIndex, string Location)
        {
            int RetCode;

            var di = new DirectoryInfo(Location);
            foreach (var file in di.GetFiles("*.*"))
            {
                if (file.Extension.Equals(".dat", StringComparison.OrdinalIgnoreCase))
                {
                    TextMessage(file.Name);
                    byte[] data = File.ReadAllBytes(file.FullName);
                    RetCode = Upload_Dir(DeviceIndex, "\\Protocol", file.Name, data);
                    if (RetCode != 0)
                        return RetCode;
                }
            }
            return 0;
        }

        /// <summary>
        /// Upload a dir. It will upload a file in the routine to fit the file extension.
        /// </summary>
        /// <param name="DeviceIndex">the index of the device connected.</param>
        /// <param name="DestPath">The name of the file on the pwg-iii file system.</param>
        /// <param name="FileName">The .prt file uploaded.</param>
        /// <returns>Error code.</returns>
        public int Upload_Dir(int DeviceIndex, string DestPath, string FileName, byte[] Data)
        {
            int RetCode;

            RetCode = UploadFile(DeviceIndex, (DestPath + "\\" + FileName), Data, Data.Length);
            return RetCode;
        }

        /// <summary>
        /// Update all the .lan and .fnt language files in the directory.
        /// </summary>
        /// <param name="DeviceIndex">the index of the device connected.</param>
        /// <param name="Location">the directory of the upgrade data.</param>
        /// <returns>ErrorCode</returns>
        public int Update_Language(int DeviceIndex, string Location)
        {
            int RetCode;

            var di = new DirectoryInfo(Location);
            foreach (var file in di.GetFiles("*.*"))
            {
                // Matches LANG.* in any case, or a .fnt extension compared case-sensitively.
                // Everything goes to \Language.
                if (Path.GetFileNameWithoutExtension(file.Name).Equals("LANG", StringComparison.OrdinalIgnoreCase) ||
                    (Path.GetExtension(file.Name).Equals(".fnt")))
                {
                    TextMessage(file.Name);
                    RetCode = Upload_Language(DeviceIndex, file.FullName);
                    if (RetCode != 0)
                        return RetCode;
                }
            }
            return 0;
        }


        /// <summary>
        /// Update all the DLOG datalogging files in the directory.
        /// </summary>
        /// <param name="DeviceIndex">the index of the device connected.</param>
        /// <param name="Location">the directory of the upgrade data.</param>
        /// <returns>ErrorCode</returns>
        public int Update_Datalogging(int DeviceIndex, string Location)
        {
            int RetCode;

            var di = new DirectoryInfo(Location);
            foreach (var file in di.GetFiles("*.*"))
            {
                // DLOG.* files go through the language upload, so they also land in \Language.
                if (Path.GetFileNameWithoutExtension(file.Name).Equals("DLOG", StringComparison.OrdinalIgnoreCase))
                {
                    TextMessage(file.Name);
                    RetCode = Upload_Language(DeviceIndex, file.FullName);
                    if (RetCode != 0)
                        return RetCode;
                }
            }
            return 0;
        }

        /// <summary>
        /// Uploads a language to the device. It really uploads a file.  
        /// </summary>
        /// <param name="DeviceIndex">the index of the device connected.</param>
        /// <param name="Data">the language memorystream.</param>
        /// <param name="FileName">the name of the file.</param>
        /// <returns>ErrorCode</returns>
        public int Upload_Language(int DeviceIndex, byte[] Data, string FileName)
        {
            int RetCode;

            RetCode = UploadFile(DeviceIndex, "\\Language\\" + Path.GetFileName(FileName), Data, Data.Length);
            return RetCode;
        }

        /// <summary>
        /// Uploads a language to the device. It really uploads a file.  
        /// </summary>
        /// <param name="DeviceIndex">the index of the device connected.</param>
        /// <param name="M">the language memorystream.</param>
        /// <param name="FileName">the name of the file.</param>
        /// <returns>ErrorCode</returns>
        public int Upload_Language(int DeviceIndex, MemoryStream M, string FileName)
        {
            int RetCode;

            RetCode = Upload_Language(DeviceIndex, M.ToArray(), FileName);
            return RetCode;
        }

        /// <summary>
        /// Uploads a language to the device. It really uploads a file.  
        /// </summary>
        /// <param name="DeviceIndex">the index of the device connected.</param>
        /// <param name="FileName">the name of the file.</param>
        /// <returns>ErrorCode</returns>
        public int Upload_Language(int DeviceIndex, string FileName)
        {
            byte[] data = File.ReadAllBytes(FileName);
            int RetCode = Upload_Language(DeviceIndex, data, FileName);
            return RetCode;
        }

        /// <summary>
        /// Uploads a language from file stored in the current directory.
        /// </summary>
        /// <param name="DeviceIndex">The device index.</param>
        /// <param name="FileName">The file name.</param>
        /// <param name="EXT">The language extension.</param>
        /// <returns>ErrorCode</returns>
        public int Upload_Language(int DeviceIndex, string FileName, string EXT)
        {
            byte[] data = File.ReadAllBytes(FileName);
            // The device name is always LANG.<EXT>, whatever the source file is called.
            int RetCode = Upload_Language(DeviceIndex, data, ("LANG." + EXT));
            return RetCode;
        }

        /// <summary>
        /// Uploads a language from file stored in the current directory.
        /// </summary>
        /// <param name="DeviceIndex">The device index.</param>
        /// <param name="FileName">The file name.</param>
        /// <param name="EXT">The language extension.</param>
        /// <returns>ErrorCode</returns>
        public int Upload_Datalogging_Language(int DeviceIndex, string FileName, string EXT)
        {
            byte[] data = File.ReadAllBytes(FileName);
            int RetCode = Upload_Language(DeviceIndex, data, ("DLOG." + EXT));
            return RetCode;
        }

        /// <summary>
        /// Uploads an image to the PWG Device. It converts automatically a generic format to a 16bit bmp.
        /// </summary>
        /// <param name="DeviceIndex">The device index.</param>
        /// <param name="LoadedBitmap">The image</param>
        /// <param name="FileName">The file name.</param>
        public int Upload_Image(int DeviceIndex, Bitmap LoadedBitmap, string FileName)
        {
            int RetCode;


            Image img = LoadedBitmap;
            // The image is redrawn into 16-bit RGB565 before saving as BMP.
            Bitmap newBmp = new Bitmap(img.Width, img.Height, PixelFormat.Format16bppRgb565);
            using (Graphics gr = Graphics.FromImage(newBmp))
            {
                gr.DrawImage(img, new Rectangle(0, 0, img.Width, img.Height));
            }

            // Rotate180FlipX amounts to a vertical flip of the image.
            newBmp.RotateFlip(RotateFlipType.Rotate180FlipX);

            MemoryStream M = new MemoryStream();
            newBmp.Save(M, ImageFormat.Bmp);

            RetCode = UploadFile(DeviceIndex, "IMG\\" + FileName, M.ToArray(), (int)M.Length);
            newBmp.Dispose();
            M.Dispose();
            return RetCode;
        }

        /// <summary>
        /// Uploads an image to the PWG Device. It converts automatically a generic format to a 16bit bmp.
        /// </summary>
        /// <param name="DeviceIndex">The device index.</param>
        /// <param name="FileName">The file name.</param>
        /// <returns>Error Code.</returns>
        public int Upload_Image(int DeviceIndex, string FileName)
        {
            int RetCode;

            using (Bitmap LoadedBitmap = new Bitmap(FileName))
                RetCode = Upload_Image(DeviceIndex, LoadedBitmap, Path.GetFileName(FileName));
            return RetCode;
        }

        /// <summary>
        /// Uploads an image to the PWG Device. It converts automatically a generic format to a 16bit bmp.
        /// </summary>
        /// <param name="DeviceIndex">The device index.</param>
        /// <param name="StreamName">the Stream.</param>
        /// <param name="FileName">The file name.</param>
        /// <returns>Error Code.</returns>
        public int Upload_Image(int DeviceIndex, Stream StreamName, string FileName)
        {
            int RetCode;

            using (Bitmap LoadedBitmap = new Bitmap(StreamName))
                RetCode = Upload_Image(DeviceIndex, LoadedBitmap, Path.GetFileName(FileName));
            return RetCode;
        }

        ////////////////////////////////////////////////////////////////////////
        //Upload Unique Function
        public int Upload_Unique(int DeviceIndex, byte[] Data)
        {
            int RetCode;

            RetCode = UploadFile(DeviceIndex, (__PWGIIITEMPDIR__ + "\\UNIQUE.TMP"), Data, Data.Length);
            if (RetCode != 0)
                return RetCode;

            return 0;
        }

        public int Download_Unique(int DeviceIndex, ref byte[] Data)
        {
            int RetCode;

            RetCode = DownloadFile(DeviceIndex, (__PWGIIIDATADIR__ + "\\UNIQUE.BIN"), ref Data);
            if (RetCode != 0)
                return RetCode;

            return 0;
        }

        /// <summary>
        /// Downloads a file from the PWG-III file system and saves it in a byte[] array. Internal use only.
        /// </summary>
        /// <param name="DeviceIndex">The device index.</param>
        /// <param name="FileName">The file path in the PWG File System.</param>
        /// <param name="Data">The file data.</param>
        /// <returns>Error Code.</returns>
        public int DownloadFile(int DeviceIndex, string FileName, ref byte[] Data)
        {
            int RetCode;

            int Lenght = 0;
            RetCode = Open_Read_File(DeviceIndex, FileName, ref Lenght);
            if (RetCode != 0)
                return RetCode;

            ProgressMessage(PROGRESS_MESSAGE.PM_START, Lenght);

            // The buffer is sized from the length the device reports at open.
            Data = new byte[Lenght];
            int IOsize = IO_SIZE;
            for (int Add = 0; Add < Lenght; Add += IOsize)
            {
                if (Add + IOsize > Lenght)
                    IOsize = Lenght - Add;
                RetCode = Read_File(DeviceIndex, Data, Add, IOsize);
                if (RetCode != 0)
                    return RetCode;

                ProgressMessage(PROGRESS_MESSAGE.PM_PROGRESS, Add + IOsize);
            }

            // The CRC of the received data is sent at close so the device can compare it with its
            // copy.
            ulong crc32 = (ulong)new CRC32().Calculate(Data);

            RetCode = Close_Read_File(DeviceIndex, crc32);
            if (RetCode != 0)
                return RetCode;

            ProgressMessage(PROGRESS_MESSAGE.PM_STOP);
            return 0;
        }

        /// <summary>
        /// Uploads a file to the PWG-III file system from the byte[] array. Internal use only.
        /// </summary>
        /// <param name="DeviceIndex">The device index.</param>
        /// <param name="FileName">The file path in the PWG File System.</param>
        /// <param name="Data">The file data.</param>
        /// <param name="Length">The data length.</param>
        public int UploadFile(int DeviceIndex, string FileName, byte[] Data, int Length)
        {
            int RetCode;

            RetCode = Open_Write_File(DeviceIndex, Length);
            if (RetCode != 0)
                return RetCode;

            ProgressMessage(PROGRESS_MESSAGE.PM_START, Length);

            int IOsize = IO_SIZE;
            for (int Add = 0; Add < Length; Add += IOsize)
            {
                if (Add + IOsize > Length)
                    IOsize = Length - Add;
                RetCode = Write_File(DeviceIndex, Data, Add, IOsize);
                if (RetCode != 0)
                    return RetCode;

                ProgressMessage(PROGRESS_MESSAGE.PM_PROGRESS, Add + IOsize);
            }

            // The CRC covers the whole Data array, so Length should equal Data.Length.
            ulong crc32 = (ulong)new CRC32().Calculate(Data);

            RetCode = Close_Write_File(DeviceIndex, FileName, crc32);
            if (RetCode != 0)
                return RetCode;

            ProgressMessage(PROGRESS_MESSAGE.PM_STOP);
            return 0;
        }

        public int UploadAndCryptFile(int DeviceIndex, string FileName, byte[] Data, int Length)
        {
            int RetCode;

            RetCode = Open_Write_File(DeviceIndex, Length);
            if (RetCode != 0)
                return RetCode;

            ProgressMessage(PROGRESS_MESSAGE.PM_START, Length);

            int IOsize = IO_SIZE;
            for (int Add = 0; Add < Length; Add += IOsize)
            {
                if (Add + IOsize > Length)
                    IOsize = Length - Add;
                RetCode = Write_File(DeviceIndex, Data, Add, IOsize);
                if (RetCode != 0)
                    return RetCode;

                ProgressMessage(PROGRESS_MESSAGE.PM_PROGRESS, Add + IOsize);
            }

            ulong crc32 = (ulong)new CRC32().Calculate(Data);

            RetCode = Close_Crypt_Write_File(DeviceIndex, FileName, crc32);
            if (RetCode != 0)
                return RetCode;

            ProgressMessage(PROGRESS_MESSAGE.PM_STOP);
            return 0;
        }

        public int UploadRamFile(int DeviceIndex, byte[] Data, int Length, ref byte[] Rule)
        {
            int RetCode;


            RetCode = Open_Write_File(DeviceIndex, Length);
            if (RetCode != 0)
                return RetCode;

            ProgressMessage(PROGRESS_MESSAGE.PM_START, Length);

            int IOsize = IO_SIZE;
            for (int Add = 0; Add < Length; Add += IOsize)
            {
                if (Add + IOsize > Length)
                    IOsize = Length - Add;
                RetCode = Write_File(DeviceIndex, Data, Add, IOsize);
                if (RetCode != 0)
                    return RetCode;

                ProgressMessage(PROGRESS_MESSAGE.PM_PROGRESS, Add + IOsize);
            }

            ulong crc = (ulong)new CRC32().Calculate(Data);
            // Instead of a close, the CRC is sent to read the database record.
            RetCode = Get_DBRecord_fromFile(DeviceIndex, ref Rule, crc);
            if (RetCode != 0)
                return RetCode;


            ProgressMessage(PROGRESS_MESSAGE.PM_STOP);
            return 0;
        }

        #endregion PIC I/O

        #region DATABASE COMMANDS

        /// <summary>
        /// Downloads a section of the database from the device to a byte[] array.
        /// </summary>
        /// <param name="DeviceIndex">The device index.</param>
        /// <param name="Section">The section to download.</param>
        /// <param name="Length">The len of the section.</param>
        /// <param name="Data">The byte[] container.</param>
        /// <returns>ErrorCode</returns>
        public int DownloadSection(int DeviceIndex, int Section, int Length, ref byte[] Data)
        {
            int RetCode;

            RetCode = Open_Read_Section(DeviceIndex, Section);
            if (RetCode != 0)
                return RetCode;

            Data = new byte[Length];
            ProgressMessage(PROGRESS_MESSAGE.PM_START, Length);
            // Read in IO_SIZE chunks. The section is not closed with a CRC here.
            int IOsize = IO_SIZE;
            for (int Add = 0; Add < Length; Add += IOsize)
            {
                if (Add + IOsize > Length)
                    IOsize = Length - Add;
                RetCode = Read_Section(DeviceIndex, Section, Data, Add, IOsize);
                if (RetCode != 0)
                    return RetCode;

                ProgressMessage(PROGRESS_MESSAGE.PM_PROGRESS, Add + IOsize);
            }

            ProgressMessage(PROGRESS_MESSAGE.PM_STOP);
            return 0;
        }

        /// <summary>
        /// Uploads a section of the database to the device.
        /// </summary>
        /// <param name="DeviceIndex">The device index.</param>
        /// <param name="Section">The section number.</param>
        /// <param name="Data">The data.</param>
        /// <param name="Length">The data's length.</param>
        /// <returns>ErrorCode.</returns>
        public int UploadSection(int DeviceIndex, int Section, byte[] Data, int Length)
        {
            int RetCode;

            RetCode = Open_Write_Section(DeviceIndex, Section, Length);
            if (RetCode != 0)
                return RetCode;

            ProgressMessage(PROGRESS_MESSAGE.PM_START, Length);

            int IOsize = IO_SIZE;
            for (int Add = 0; Add < Length; Add += IOsize)
            {
                if (Add + IOsize > Length)
                    IOsize = Length - Add;
                RetCode = Write_Section(DeviceIndex, Section, Data, Add, IOsize);
                if (RetCode != 0)
                    return RetCode;
                ProgressMessage(PROGRESS_MESSAGE.PM_PROGRESS, Add + IOsize);
            }

            // As in UploadFile, the CRC covers the whole Data array.
            ulong crc32 = (ulong)new CRC32().Calculate(Data);
            RetCode = Close_Write_Section(DeviceIndex, Section, crc32);
            if (RetCode != 0)
                return RetCode;

            ProgressMessage(PROGRESS_MESSAGE.PM_STOP);
            return 0;
        }
        #endregion DATABASE COMMANDS

        #region PWG COMMANDS

        /// <summary>
        /// Connects to the Device and gets the information about the device. 
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="DeviceInfo">Contains the information taken from the device.</param>
        /// <returns>ErrorCode</returns>
        public int Get_Identification(int DeviceIndex, ref s_DEVICE_INFO DeviceInfo)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;

            Index = 0;
            // Every command frame has the same layout. Byte 0 is the 0x10 header, bytes 1-2 are a
            // big-endian length and byte 3 is the sub-command, followed by its parameters and a
            // trailing checksum. The length counts the sub-command and its parameters, not the
            // header or the checksum; here it is 1 for the bare sub-command.
            Command[Index++] = ID;
            Command[Index++] = 0x00;
            Command[Index++] = 0x01;
            Command[Index++] = USB_GET_IDENTIFICATION;
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, TIMEOUT_ms);
            if (RetCode != 0)
                return RetCode;

            //DeviceType
            int Type = Answer[4];
            Type <<= 8;
            Type |= Answer[5];
            // Two bytes are read, but the cast to byte keeps only Answer[5]. The same holds for
            // Contracts.
            DeviceInfo.Type = (DEV_TYPE)(byte)Type;

            //DeviceContracts
            int Contracts = Answer[6];
            Contracts <<= 8;
            Contracts |= Answer[7];
            DeviceInfo.Contracts = (CONTRACTS)(byte)Contracts;

            // OwnerID is 5 ASCII bytes at 8 and Locked is byte 13. SN is 8 raw bytes shown as 16
            // hex digits, for example 0102030405060708.
            DeviceInfo.OwnerID = Encoding.ASCII.GetString(Answer, 8, 5);
            DeviceInfo.Locked = Answer[13];
            DeviceInfo.SN = BitConverter.ToString(Answer, 14, 8).Replace("-", string.Empty);

            return 0;
        }


        /// <summary>
        /// Modulo-256 byte sum of buf[0..len-1], with overflow wrapping silently in the byte.
        /// Example: 10 00 01 10 sums to 0x21.
        /// </summary>
        private byte CommandCks(byte[] buf, int len)
        {
            byte Sum = 0;
            for (int i = 0; i < len; i++)
                Sum += buf[i];
            return Sum;
        }

        /// <summary>
        /// Returns the session mode.
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="Mode">The session. 0 is the main Boot session, 0x11 is the main App session. </param>
        /// <returns>ErrorCode</returns>
        public int Get_Mode(int DeviceIndex, ref byte Mode)
        {
            int RetCode;
            s_DEVICE_VER DeviceVersion = new s_DEVICE_VER();


            RetCode = Get_HwFw_Version(DeviceIndex, ref DeviceVersion, ref Mode);
            return RetCode;
        }

        /// <summary>
        /// Returns the HW/FW version.
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="DeviceVersion">the HW/FW version.</param>
        /// <returns>ErrorCode</returns>
        public int Get_Device_Version(int DeviceIndex, ref s_DEVICE_VER DeviceVersion)
        {
            int RetCode;
            byte Mode = 0;


            RetCode = Get_HwFw_Version(DeviceIndex, ref DeviceVersion, ref Mode);
            return RetCode;
        }

        /// <summary>
        /// Returns the HW/FW and session mode.
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="DeviceVersion">the HW/FW version.</param>
        /// <param name="Mode">The session. 0 is the main Boot session, 0x11 is the main App session.</param>
        private int Get_HwFw_Version(int DeviceIndex, ref s_DEVICE_VER DeviceVersion, ref byte Mode)
        {
            int RetCode;

            ////////////////////////////////
            // 1.Connection phase
            ////////////////////////////////
            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = 0x00;
            Command[Index++] = 0x01;
            Command[Index++] = USB_GET_HWSW_VERSION;
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, 10000);

            //Check completed task
            if (RetCode == 0)
            {
                Thread.Sleep(1000);
                // Mode is 0 in boot and 0x11 in application. HW and SW are 16-bit big-endian. The
                // 1 s wait only delays the return after a successful reply.
                Mode = Answer[4];
                DeviceVersion.HW = (ushort)((Answer[5] << 8) + Answer[6]);
                DeviceVersion.SW = (ushort)((Answer[7] << 8) + Answer[8]);
            }

            return RetCode;
        }

        /// <summary>
        /// Retrieves information from the device in a friendly format.
        /// </summary>
        /// <param name="myDevice">The device retrieved by <see cref="IdentifyDevice"/></param>
        /// <returns>Information about the device.</returns>
        public string DeviceInfo(s_DEVICE myDevice)
        {
            string strDev = "";
            if (myDevice.Info.Type.Equals(DEV_TYPE.DEVICE_UNKNOWN))
                return strDev;
            strDev = LOC.GetString("IDS_TYPE") + ": " + Common.GetEnumDescriptionFromValue(myDevice.Info.Type) + Environment.NewLine;
            if (myDevice.Info.Type!=DEV_TYPE.DEVICE_MASTER)
                strDev = strDev + LOC.GetString("IDS_VEHICLES") + ": " + Common.GetEnumDescriptionFromValue(myDevice.Info.Contracts) + Environment.NewLine;
            strDev = strDev + "SN: " + myDevice.Info.SN + Environment.NewLine;
            // The 16-bit version is printed as 4 hex digits with a dot after the first two.
            // Example: 0x0123 gives "01.23".
            strDev = strDev + "HW: " + String.Format("{0:X4}", myDevice.Version.HW).Insert(2, ".") + Environment.NewLine;
            strDev = strDev + "FW: " + String.Format("{0:X4}", myDevice.Version.SW).Insert(2, ".");

            return strDev;
        }

        /// <summary>
        /// Changes the device session. 0 is the Boot and 0x11 is the App.
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="Mode">The session. 0 is the main Boot session, 0x11 is the main App session.</param>
        /// <returns>ErrorCode</returns>
        public int Change_Session(int DeviceIndex, byte Mode)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = 0x00;
            Command[Index++] = 0x02;
            Command[Index++] = USB_CHANGE_SESSION;
            Command[Index++] = Mode;
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, 3000);
            // Switching to boot (mode 0) always reports 0, whatever USB_cmd returned.
            if (Mode == 0)
                return 0;
            return RetCode;
        }

        /// <summary>
        /// Returns the device serial number.  
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="SerialNumber">The device serial number.</param>
        /// <returns>ErrorCode</returns>
        public int Get_Serial_Number(int DeviceIndex, ref string SerialNumber)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = 0x00;
            Command[Index++] = 0x01;
            Command[Index++] = USB_GET_SERIAL_NUMBER;
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, TIMEOUT_ms);

            //Check completed task
            if (RetCode == 0)
                SerialNumber = BitConverter.ToString(Answer, 4, 8).Replace("-", "");

            return RetCode;
        }

        /// <summary>
        /// Prepares the log to be downloaded. Internal use only.
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <returns>ErrorCode</returns>
        private int Prepare_LOG(int DeviceIndex)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = 0x00;
            Command[Index++] = 0x01;
            Command[Index++] = USB_PREPARE_LOG;
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, TIMEOUT_ms);
            return RetCode;
        }

        /// <summary>
        /// Downloads the device log.
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="Data">The log.</param>
        /// <returns>ErrorCode</returns>
        public int Download_Log(int DeviceIndex, ref byte[] Data)
        {
            int RetCode;

            RetCode = Prepare_LOG(DeviceIndex);
            if (RetCode != 0)
                return RetCode;

            RetCode = DownloadFile(DeviceIndex, (__PWGIIITEMPDIR__ + "\\log.bin"), ref Data);
            if (RetCode != 0)
                return RetCode;

            return 0;
        }

        /// <summary>
        /// Prepares a backup of the device. Internal use only.
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="Flag">The operation needed: 0 is backup, 1 restore.</param>
        /// <returns>ErrorCode</returns>
        private int Prepare_Backup(int DeviceIndex, byte Flag)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = 0x00;
            Command[Index++] = 0x02;
            Command[Index++] = USB_BACKUP;
            Command[Index++] = Flag;
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, TIMEOUT_ms);
            return RetCode;
        }

        /// <summary>
        /// Downloads a backup's device and store it in a byte[] array. Internal use.
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="Data">The byte[] data.</param>
        /// <returns>ErrorCode</returns>
        public int Download_Backup(int DeviceIndex, ref byte[] Data)
        {
            int RetCode;

            string FileName = __PWGIIITEMPDIR__ + "\\backup.tmp";

            // Flag 0 makes the device write its backup to tmp\backup.tmp, which is downloaded and
            // then deleted.
            RetCode = Prepare_Backup(DeviceIndex, 0);
            if (RetCode != 0)
                return RetCode;

            RetCode = DownloadFile(DeviceIndex, FileName, ref Data);
            if (RetCode != 0)
                return RetCode;

            RetCode = Delete_File(DeviceIndex,FileName);
            if (RetCode != 0)
                return RetCode;

            return 0;
        }

        /// <summary>
        /// Uploads a backup's device. Internal use.
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="FileName">The file backup's name.</param>
        /// <returns>ErrorCode</returns>
        public int Upload_Backup(int DeviceIndex, string FileName)
        {
            int RetCode;

            string FN = __PWGIIITEMPDIR__ + "\\backup.tmp";
            byte[] Data = File.ReadAllBytes(FileName);


            // The backup is uploaded to tmp\backup.tmp, restored with flag 1 and then deleted.
            RetCode = UploadFile(DeviceIndex, FN, Data, Data.Length);
            if (RetCode != 0)
                return RetCode;

            RetCode = Prepare_Backup(DeviceIndex, 1);
            if (RetCode != 0)
                return RetCode;

            RetCode = Delete_File(DeviceIndex, FN);
            if (RetCode != 0)
                return RetCode;

            return 0;
        }

        /// <summary>
        /// Uploads the device configuration.
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="Data">The configuration information.</param>
        /// <param name="Size">The size of the Data.</param>
        /// <returns>ErrorCode</returns>
        public int Upload_CFG(int DeviceIndex, byte[] Data, int Size)
        {
            int RetCode;           

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;
            int len = Size + 1;

            Index = 0;
            Command[Index++] = ID;
            // Length is Size + 1 for the sub-command byte. Size must leave room in MAX_SIZE for
            // the 4 header bytes and the checksum.
            Command[Index++] = (byte)(len >> 8);
            Command[Index++] = (byte)(len & 0xFF);
            Command[Index++] = USB_UPLOAD_CFG;
            Array.Copy(Data, 0, Command, Index, Size);
            Index += Size;
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, 20000);
            return RetCode;
        }

        /// <summary>
        /// Returns the used credits on the PWG-III.
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="Credits">The used credits.</param>
        /// <returns>ErrorCode</returns>
        public int Credits_Request(int DeviceIndex, ref int Credits)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = 0x00;
            Command[Index++] = 0x02;
            Command[Index++] = USB_CREDITS_MANAGEMENT;
            Command[Index++] = 0x00;
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, TIMEOUT_ms);

            //Check completed task
            if (RetCode == 0)
            {
                // Used credits come back as a 16-bit big-endian value.
                Credits = Answer[4];
                Credits <<= 8;
                Credits |= Answer[5];
            }
            return RetCode;
        }

        /// <summary>
        /// Returns the credit's seed to process.
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="bufSeed">teh byte[] container for the seed.</param>
        /// <returns>ErrorCode</returns>
        public int Credits_Seed(int DeviceIndex, ref byte[] bufSeed)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = 0x00;
            Command[Index++] = 0x02;
            Command[Index++] = USB_CREDITS_MANAGEMENT;
            Command[Index++] = 0x01;
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, TIMEOUT_ms);

            //Check completed task
            if (RetCode == 0)
            {
                bufSeed = new byte[CREDITS_SIZE];
                Array.Copy(Answer, 4, bufSeed, 0, CREDITS_SIZE);
            }
            return RetCode;
        }

        /// <summary>
        /// Charges a credit to the device.
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="Data">The byte[] container with the credit information.</param>
        /// <returns>ErrorCode</returns>
        public int Credits_Charge(int DeviceIndex, byte[] Data)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;
            // 258 covers the sub-command, the option byte 0x02 and the CREDITS_SIZE (256) bytes of
            // Data. Data must hold at least 256 bytes.
            int len = CREDITS_SIZE + 2;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = (byte)(len >> 8);
            Command[Index++] = (byte)(len & 0xFF);
            Command[Index++] = USB_CREDITS_MANAGEMENT;
            Command[Index++] = 0x02;
            Array.Copy(Data, 0, Command, Index, CREDITS_SIZE);
            Index += CREDITS_SIZE;
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, TIMEOUT_ms);

            return RetCode;
        }

        /// <summary>
        /// Returns the device unlock seed. Device must be in BOOT mode.
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="Seed">The seed received.</param>
        /// <returns>ErrorCode</returns>
        public int Get_Unlock_Seed(int DeviceIndex, ref UInt32 Seed)
        {
            int i, RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = 0x00;
            Command[Index++] = 0x02;
            Command[Index++] = USB_UNLOCK_PWG;
            Command[Index++] = 0x01;
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, TIMEOUT_ms);

            //Check completed task
            if (RetCode == 0)
            {
                Seed = 0;
                for (i = 0; i < 4; i++)
                {
                    // The seed is 4 big-endian bytes from Answer[4..7].
                    Seed <<= 8;
                    Seed |= Answer[4 + i];
                }
            }
            return RetCode;
        }

        /// <summary>
        /// Unlocks the device with the KEY sent.
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="Key">The unlock key.</param>
        /// <returns>ErrorCode</returns>
        public int Unlock_Device(int DeviceIndex, UInt32 Key)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = 0x00;
            // Length 6 covers the sub-command, the option byte and the 4 key bytes. The key is
            // sent big-endian.
            Command[Index++] = 0x06;
            Command[Index++] = USB_UNLOCK_PWG;
            Command[Index++] = 0x02;
            Command[Index++] = (byte)(Key >> 24);
            Command[Index++] = (byte)(Key >> 16);
            Command[Index++] = (byte)(Key >> 8);
            Command[Index++] = (byte)Key;
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, 1000);

            return RetCode;
        }

        /// <summary>
        /// Installs the unique information. Unique area must be prepared before calling this function.
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <returns>ErrorCode</returns>
        public int Install_Unique(int DeviceIndex)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = 0x00;
            Command[Index++] = 0x01;
            Command[Index++] = USB_INSTALL_UNIQUE;
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, 10000);
            ProgressMessage(PROGRESS_MESSAGE.PM_STOP);

            return RetCode;
        }

        /// <summary>
        /// Downloads the report file of the updated unique. Internal use.
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="ReportList">the byte[] container of the file.</param>
        /// <returns>ErrorCode.</returns>
        public int Download_Report(int DeviceIndex, ref List<s_REPORT> ReportList)
        {
            int RetCode;

            RetCode = Create_Report(DeviceIndex);
            if (RetCode != 0)
                return RetCode;

            byte[] Data = null;

            // The report is a set of lines of ASCII text.
            RetCode = DownloadFile(DeviceIndex, (__PWGIIITEMPDIR__ + "report.txt"), ref Data);
            if (RetCode != 0)
                return RetCode;

            string myData = Encoding.ASCII.GetString(Data);

            string[] Line = myData.Split(new char[2] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

            // The list is cleared only after the report has been downloaded, so a failed download
            // leaves it unchanged.
            ReportList.Clear();

            foreach (string s in Line)
            {
                string[] subs = s.Split(';');
                // The header line is skipped. The other lines are "name;0x<crc>;0x<length>", and
                // Substring(2) strips the 0x prefix. Example: "A.prt;0x1A2B3C4D;0x00000400" gives
                // a length of 1024.
                if (subs[0].StartsWith("Report", StringComparison.Ordinal))
                    continue;

                s_REPORT Report = new s_REPORT();

                Report.FileName = subs[0];
                Report.CRC32 = UInt32.Parse(subs[1].Substring(2, subs[1].Length - 2), System.Globalization.NumberStyles.HexNumber);
                Report.Length = UInt32.Parse(subs[2].Substring(2, subs[2].Length - 2), System.Globalization.NumberStyles.HexNumber);

                ReportList.Add(Report);
            }

            return 0;

        }

        private int Create_Report(int DeviceIndex)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = 0x00;
            Command[Index++] = 0x01;
            Command[Index++] = USB_CREATE_REPORT;
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, TIMEOUT_ms);

            return RetCode;
        }

        /// <summary>
        /// Installs the chosen protocol. Internal use only.
        /// </summary>
        /// <param name="DeviceIndex">THe index of the device</param>
        /// <param name="PrtNum">The three numbers that identifies the protocol.</param>
        /// <returns>ErrorCode</returns>
        public int Install_Protocol(int DeviceIndex, byte[] PrtNum)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = 0x00;
            Command[Index++] = 0x04;
            Command[Index++] = USB_INSTALL_PRT;
            Command[Index++] = PrtNum[0];
            Command[Index++] = PrtNum[1];
            Command[Index++] = PrtNum[2];
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, 1000);

            return RetCode;
        }

        /// <summary>
        /// Reads the status of the device.
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="last">The last status read.</param>
        /// <returns>ErrorCode</returns>
        public int Get_Status(int DeviceIndex, ref byte last)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = 0x00;
            Command[Index++] = 0x01;
            Command[Index++] = USB_GET_STATUS;
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, TIMEOUT_ms);

            // The status value is read from Answer[5]; Answer[4] is not used here.
            if (RetCode == 0)
                last = Answer[5];

            return RetCode;
        }

        /// <summary>
        /// Special command to sign messages. Internal use.
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="Seed">The number to sign.</param>
        /// <param name="Data">The signature.</param>
        /// <returns>ErrorCode</returns>
        public int Generate_Signature(int DeviceIndex, Int64 Seed, ref byte[] Data)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = 0x00;
            Command[Index++] = 0x05;
            Command[Index++] = USB_MAKE_SIGNATURE;
            // Only the low 32 bits of Seed are sent.
            Command[Index++] = (byte)(Seed >> 24);
            Command[Index++] = (byte)(Seed >> 16);
            Command[Index++] = (byte)(Seed >> 8);
            Command[Index++] = (byte)(Seed);
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, TIMEOUT_ms);

            //Check completed task
            if (RetCode == 0)
            {
                Thread.Sleep(1000);
                Data = new byte[128];
                // The signature is a fixed 128 bytes from Answer[4]. The 1 s wait delays the
                // return after a successful reply.
                Array.Copy(Answer, 4, Data, 0, 128);
            }
            return RetCode;
        }

        /// <summary>
        /// Writes the Program information in the Datalog file.
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <returns>ErrorCode</returns>
        public int WriteToLog(int DeviceIndex)
        {
            int RetCode;
            string log = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString() +
                " - " + Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName) + " " + Application.ProductVersion;
            RetCode = WriteLogMessage(DeviceIndex, log);
            return RetCode;
        }

        /// <summary>
        /// Writes a message in the datalog file.
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="Message">The message.</param>
        /// <returns>ErrorCode</returns>
        public int WriteLogMessage(int DeviceIndex, string Message)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;
            // Length covers the sub-command, 0x40, a one-byte message length and the message. The
            // message should be ASCII and at most 255 characters, because both the length byte and
            // the byte copy use the character count.
            int len = Message.Length + 3;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = (byte)(len >> 8);
            Command[Index++] = (byte)(len & 0xFF);
            Command[Index++] = USB_ADD_TO_LOG;
            Command[Index++] = 0x40;
            Command[Index++] = (byte)Message.Length;
            Array.Copy((new ASCIIEncoding()).GetBytes(Message), 0, Command, Index, Message.Length);
            Index += Message.Length;
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, TIMEOUT_ms);

            return RetCode;
        }

        /// <summary>
        /// Update the device date and time.
        /// </summary>
        /// <param name="DeviceIndex">THe index of the device.</param>
        /// <returns>ErrorCode</returns>
        public int Set_TimeDate(int DeviceIndex)
        {
            int Year = System.DateTime.Now.Year;
            int Month = System.DateTime.Now.Month;
            int Day = System.DateTime.Now.Day;
            int Hour = System.DateTime.Now.Hour;
            int Min = System.DateTime.Now.Minute;
            int Sec = System.DateTime.Now.Second;
            int Index;
            int RetCode;
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = 0x00;
            Command[Index++] = 0x08;
            Command[Index++] = USB_SET_TIME_DATE;
            Command[Index++] = (byte)(Year >> 8);
            Command[Index++] = (byte)Year;
            Command[Index++] = (byte)Month;
            Command[Index++] = (byte)Day;
            Command[Index++] = (byte)Hour;
            Command[Index++] = (byte)Min;
            Command[Index++] = (byte)Sec;
            Command[Index++] = CommandCks(Command, Index);
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, TIMEOUT_ms);
            return RetCode;
        }

        #endregion PWG COMMANDS

        #region ERASE OPERATION

        /// <summary>
        /// Returns the seed to be used to erase the entire device.<para/>
        /// << <b>WARNING!</b> >>
        /// This function and <see cref="Erase_PWG_SendKey"/> together will erase the entire device. 
        /// You can receive a special key to read the content of the device, but you have to contact your local representative.
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="Data">The struct containing the parameters.</param>
        /// <returns>ErrorCode</returns>
        public int Erase_PWG_GetSeed(int DeviceIndex, ref byte[] Data)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = 0x00;
            Command[Index++] = 0x02;
            Command[Index++] = USB_ERASE_PWG;
            Command[Index++] = 0x00;
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, TIMEOUT_ms);

            //Check completed task
            if (RetCode == 0)
            {
                // The seed is a fixed 643 bytes from Answer[4].
                Data = new byte[643];
                Array.Copy(Answer, 4, Data, 0, 643);
            }
            return RetCode;
        }

        /// <summary>
        /// Erases the device. <para/>
        /// << <b>WARNING!</b> >>
        /// This function and <see cref="Erase_PWG_GetSeed"/> together will erase the entire device. 
        /// You can receive a special key to read the content of the device, but you have to contact your local representative.
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="Key">The special key received with the directive of the Dealer.</param>
        /// <returns>ErrorCode</returns>
        public int Erase_PWG_SendKey(int DeviceIndex, byte[] Key)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;
            // Length covers the sub-command USB_ERASE_PWG, the option 0x01 and the key bytes.
            int Len = 2 + Key.Length;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = (byte)(Len >> 8);
            Command[Index++] = (byte)(Len & 0xFF);
            Command[Index++] = USB_ERASE_PWG;
            Command[Index++] = 0x01;
            Array.Copy(Key, 0, Command, Index, Key.Length);
            Index += Key.Length;
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, TIMEOUT_ms);
            ProgressMessage(PROGRESS_MESSAGE.PM_STOP);
            return RetCode;
        }
        #endregion ERASE OPERATION

        #region PIC FILE I/O

        /// <summary>
        /// Returns the CRC32 of any file in the device.
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="FileName">The file CRC32.</param>
        /// <param name="CRC32">the CRC32.</param>
        /// <returns>ErrorCode</returns>
        public int File_CRC32(int DeviceIndex, string FileName, ref UInt32 CRC32)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;
            int len = FileName.Length + 2;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = (byte)(len >> 8);
            Command[Index++] = (byte)(len & 0xFF);
            Command[Index++] = USB_FILE_CRC;
            Command[Index++] = (byte)(FileName.Length);
            // The name is prefixed with a one-byte character count, and only that many UTF-8 bytes
            // are copied. The two match only for ASCII names of at most 255 characters.
            Array.Copy((new UTF8Encoding()).GetBytes(FileName), 0, Command, Index, FileName.Length);
            Index += FileName.Length;
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, 1000);

            //Check completed task
            if (RetCode == 0)
                CRC32 = (UInt32)BitConverter.ToInt32(Answer, 4);

            return RetCode;
        }

        /// <summary>
        /// Opens a file to read.
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="FileName">The file name.</param>
        /// <param name="FileLength">The byte size of the file.</param>
        /// <returns>ErrorCode</returns>
        public int Open_Read_File(int DeviceIndex, string FileName, ref Int32 FileLength)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;
            // Length covers the sub-command, the name-length byte and the name.
            int len = FileName.Length + 2;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = (byte)(len >> 8);
            Command[Index++] = (byte)(len & 0xFF);
            Command[Index++] = USB_OPEN_FILE_READ;
            Command[Index++] = (byte)(FileName.Length);
            Array.Copy((new UTF8Encoding()).GetBytes(FileName), 0, Command, Index, FileName.Length);
            Index += FileName.Length;
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, 1000);

            //Check completed task
            if (RetCode == 0)
                FileLength = (Answer[4] << 16) + (Answer[5] << 8) + Answer[6];
            else
                FileLength = 0;

            return RetCode;
        }

        /// <summary>
        /// Reads a part of the opened file.
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="Data">The byte[] data container.</param>
        /// <param name="Offset">The offset in the file.</param>
        /// <param name="Size">The cunk size to read.</param>
        /// <returns>ErrorCode</returns>
        public int Read_File(int DeviceIndex, byte[] Data, int Offset, int Size)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = 0x00;
            Command[Index++] = 0x06;
            Command[Index++] = USB_READ_FILE_EX;
            // Offset goes out as 3 bytes and Size as 2, so offsets must stay below 16 MiB and
            // chunks below 64 KiB. IO_SIZE (4096) fits.
            Command[Index++] = (byte)(Offset >> 16);
            Command[Index++] = (byte)(Offset >> 8);
            Command[Index++] = (byte)(Offset);
            Command[Index++] = (byte)(Size >> 8);
            Command[Index++] = (byte)(Size);
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, TIMEOUT_ms);

            //Check completed task
            if (RetCode == 0)
            {
                // A reply marker of 0x80 means the whole chunk is one repeated byte, held in
                // Answer[5]. Otherwise the raw data starts at Answer[6]. This mirrors the
                // compressed form Write_File sends.
                if (Answer[4] == 0x80)
                {
                    Array.Copy(Enumerable.Repeat<byte>(Answer[5], Size).ToArray(), 0, Data, Offset, Size);
                }
                else
                    Array.Copy(Answer, 6, Data, Offset, Size);
            }
            return RetCode;
        }

        /// <summary>
        /// Close the device reading file.
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="CRC32">The CRC32 of the file.</param>
        /// <returns>ErrorCode</returns>
        public int Close_Read_File(int DeviceIndex, ulong CRC32)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = 0x00;
            Command[Index++] = 0x05;
            Command[Index++] = USB_CLOSE_FILE_READ;
            Command[Index++] = (byte)(CRC32 >> 24);
            Command[Index++] = (byte)(CRC32 >> 16);
            Command[Index++] = (byte)(CRC32 >> 8);
            Command[Index++] = (byte)(CRC32);
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, 1000);

            return RetCode;
        }

        /// <summary>
        /// Opens a file in the device to upload a file.
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="FileLength">The file byte size.</param>
        /// <returns>ErrorCode</returns>
        public int Open_Write_File(int DeviceIndex, int FileLength)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = 0x00;
            Command[Index++] = 0x04;
            Command[Index++] = USB_OPEN_FILE_WRITE;
            Command[Index++] = (byte)(FileLength >> 16);
            Command[Index++] = (byte)(FileLength >> 8);
            Command[Index++] = (byte)(FileLength);
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, 1000);

            return RetCode;
        }

        /// <summary>
        /// Uploads a part of a file with the device.
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="Data">The whole content of the file.</param>
        /// <param name="Offset">The chunk offset.</param>
        /// <param name="Size">The chunk size</param>
        /// <returns>ErrorCode</returns>
        public int Write_File(int DeviceIndex, byte[] Data, int Offset, int Size)
        {
            int RetCode;

            byte[] tmp = new byte[Size];
            Array.Copy(Data,Offset,tmp,0,Size);

            // A chunk in which every byte is equal is sent as one value plus offset and size
            // instead of the full data. Example: 4096 zero bytes go out as a 13-byte frame.
            if (tmp.All(x => x == tmp[0])) 
                RetCode = Write_File_Compressed(DeviceIndex, tmp[0], Offset, Size);
            else
                RetCode = Write_File_Standard(DeviceIndex, tmp, Offset, Size);
            
            return RetCode;
        }

        private int Write_File_Standard(int DeviceIndex, byte[] Data, int Offset, int Size)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;
            // Length covers the sub-command, the 0x00 0xFF marker, 3 offset bytes, 2 size bytes
            // and the data. A full chunk is 4096 + 8 = 4104, which fits MAX_SIZE.
            int len = Size + 8;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = (byte)(len >> 8);
            Command[Index++] = (byte)(len & 0xFF);
            Command[Index++] = USB_WRITE_FILE_EX;
            // 0x00 0xFF marks an uncompressed chunk. The compressed form uses 0x80 followed by the
            // fill value.
            Command[Index++] = 0x00;
            Command[Index++] = 0xFF;
            Command[Index++] = (byte)(Offset >> 16);
            Command[Index++] = (byte)(Offset >> 8);
            Command[Index++] = (byte)(Offset);
            Command[Index++] = (byte)(Size >> 8);
            Command[Index++] = (byte)Size;
            Array.Copy(Data, 0, Command, Index, Size);
            Index += Size;
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, TIMEOUT_ms);
            return RetCode;

        }

        private int Write_File_Compressed(int DeviceIndex, byte Data, int Offset, int Size)
        {
            int RetCode;
            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = 0x00;
            // Fixed length 8: the sub-command, 0x80, the fill byte, 3 offset bytes and 2 size
            // bytes.
            Command[Index++] = 0x08;
            Command[Index++] = USB_WRITE_FILE_EX;
            Command[Index++] = 0x80;
            Command[Index++] = Data;
            Command[Index++] = (byte)(Offset >> 16);
            Command[Index++] = (byte)(Offset >> 8);
            Command[Index++] = (byte)(Offset);
            Command[Index++] = (byte)(Size >> 8);
            Command[Index++] = (byte)Size;
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, TIMEOUT_ms);
            return RetCode;
        }


        /// <summary>
        /// Closes the device file.
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="FileName">The file name in the device file system.</param>
        /// <param name="CRC32">The CRC32 of the file.</param>
        /// <returns>ErrorCode</returns>
        public int Close_Write_File(int DeviceIndex, string FileName, ulong CRC32)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;
            // Length covers the sub-command, the name-length byte, the name and 4 CRC bytes. The
            // device gets the target name only here, after all chunks have been written.
            int len = FileName.Length + 6;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = (byte)(len >> 8);
            Command[Index++] = (byte)(len & 0xFF);
            Command[Index++] = USB_CLOSE_FILE_WRITE;
            Command[Index++] = (byte)(FileName.Length);
            Array.Copy((new UTF8Encoding()).GetBytes(FileName), 0, Command, Index, FileName.Length);
            Index += FileName.Length;
            Command[Index++] = (byte)(CRC32 >> 24);
            Command[Index++] = (byte)(CRC32 >> 16);
            Command[Index++] = (byte)(CRC32 >> 8);
            Command[Index++] = (byte)(CRC32);
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, 2000);

            return RetCode;
        }

        /// <summary>
        /// Closes the device file.
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="FileName">The file name in the device file system.</param>
        /// <param name="CRC32">The CRC32 of the file.</param>
        /// <returns>ErrorCode</returns>
        public int Close_Crypt_Write_File(int DeviceIndex, string FileName, ulong CRC32)
        {
            int RetCode;

            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;
            int len = FileName.Length + 6;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = (byte)(len >> 8);
            Command[Index++] = (byte)(len & 0xFF);
            Command[Index++] = USB_CRYPT_CLOSE_WRITE;
            Command[Index++] = (byte)(FileName.Length);
            Array.Copy((new UTF8Encoding()).GetBytes(FileName), 0, Command, Index, FileName.Length);
            Index += FileName.Length;
            Command[Index++] = (byte)(CRC32 >> 24);
            Command[Index++] = (byte)(CRC32 >> 16);
            Command[Index++] = (byte)(CRC32 >> 8);
            Command[Index++] = (byte)(CRC32);
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, 2000);

            return RetCode;
        }

        /// <summary>
        /// Deletes a file in the device file system.
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="FileName">The file path in the device file system.</param>
        /// <returns>ErrorCode</returns>
        public int Delete_File(int DeviceIndex, string FileName)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;
            int len = FileName.Length + 2;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = 0x00;
            // Only the low length byte is sent and the high byte is fixed at 0, so the path must
            // be at most 253 characters.
            Command[Index++] = (byte)(len);
            Command[Index++] = USB_DELETE_FILE;
            Command[Index++] = (byte)(FileName.Length);
            Array.Copy((new UTF8Encoding()).GetBytes(FileName), 0, Command, Index, FileName.Length);
            Index += FileName.Length;
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, TIMEOUT_ms);

            return RetCode;
        }

        /// <summary>
        /// Creates a directory in the device file system.
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="PathName">The directory path to create.</param>
        /// <returns>ErrorCode</returns>
        public int New_Dir(int DeviceIndex, string PathName)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;
            int len = PathName.Length + 2;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = 0x00;
            // Only the low length byte is sent, as in Delete_File.
            Command[Index++] = (byte)(len);
            Command[Index++] = USB_NEW_DIR;
            Command[Index++] = (byte)(PathName.Length);
            Array.Copy((new UTF8Encoding()).GetBytes(PathName), 0, Command, Index, PathName.Length);
            Index += PathName.Length;
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, 10000);

            return RetCode;
        }

        /// <summary>
        /// Deletes a directory and all its content in the device file system.
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="PathName">The directory path name.</param>
        /// <returns>ErrorCode</returns>
        public int Delete_Dir(int DeviceIndex, string PathName)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;
            int len = PathName.Length + 2;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = (byte)(len >> 8);
            Command[Index++] = (byte)(len & 0xFF);
            Command[Index++] = USB_REMOVE_DIR;
            Command[Index++] = (byte)(PathName.Length);
            Array.Copy((new UTF8Encoding()).GetBytes(PathName), 0, Command, Index, PathName.Length);
            Index += PathName.Length;
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, 1000);

            return RetCode;
        }

        /// <summary>
        /// Renames a file in the device file system.
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="OldName">The current path name.</param>
        /// <param name="NewName">The new path name.</param>
        /// <returns>ErrorCode</returns>
        public int Rename_File(int DeviceIndex, string OldName, string NewName)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;
            int oldlen = OldName.Length;
            int newlen = NewName.Length;

            // Length covers the sub-command, the old-name length byte, the old name and the new
            // name. The new name has no length prefix of its own and runs up to the checksum.
            int len = oldlen + newlen + 2;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = 0x00;
            Command[Index++] = (byte)(len);
            Command[Index++] = USB_RENAME_FILE;
            Command[Index++] = (byte)oldlen;
            Array.Copy((new UTF8Encoding()).GetBytes(OldName), 0, Command, Index, OldName.Length);
            Index += oldlen;
            Array.Copy((new UTF8Encoding()).GetBytes(NewName), 0, Command, Index, NewName.Length);
            Index += newlen;
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, TIMEOUT_ms);

            return RetCode;
        }

        /// <summary>
        /// Lists the content of a directory in the device file system. 
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="PathName">The file path name</param>
        /// <param name="FileList">the file descriptor struct.</param>
        /// <returns>ErrorCode</returns>
        public int View_Dir(int DeviceIndex, string PathName, ref List<s_FILEDESC> FileList)
        {
            int RetCode, Len, Index, l, pos;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int len = PathName.Length + 2;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = (byte)(len >> 8);
            Command[Index++] = (byte)(len & 0xFF);
            Command[Index++] = USB_VIEW_DIR;
            Command[Index++] = (byte)(PathName.Length);
            Array.Copy((new UTF8Encoding()).GetBytes(PathName), 0, Command, Index, PathName.Length);
            Index += PathName.Length;
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, TIMEOUT_ms);

            //Check completed task
            if (RetCode == 0)
            {
                // Answer[1..2] is the reply length. Subtracting 1 removes the status byte and
                // leaves the entry bytes that start at Answer[4].
                Len = Answer[1];
                Len <<= 8;
                Len |= Answer[2];
                Len--;
                byte[] Tmp = new byte[Len];
                Array.Copy(Answer, 4, Tmp, 0, Len);

                //Lettura delle singole entry della dir
                pos = 0;
                // Each entry is a type byte, a 4-byte big-endian size, a one-byte name length and
                // an ASCII name. A type of 0xFF ends the list. Entries are appended to FileList,
                // which is not cleared first.
                while (true)
                {
                    byte Type = Tmp[pos++];
                    if (Type == 0xFF)
                        break;

                    l = 0;
                    int FileSize = 0;
                    for (; l < 4; l++)
                    {
                        FileSize <<= 8;
                        FileSize |= Tmp[pos++];
                    }

                    int lenStr = Tmp[pos++];

                    s_FILEDESC FileData = new s_FILEDESC();
                    FileData.Name = Encoding.ASCII.GetString(Tmp, pos, lenStr);
                    FileData.Type = Type;
                    FileData.Size = FileSize;
                    FileList.Add(FileData);
                    pos += lenStr;
                }
            }


            return RetCode;
        }

        /// <summary>
        /// Checks if a file exists in the device file system. 
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="PathName">The file path name</param>
        /// <param name="Name">The file name</param>
        /// <returns>ErrorCode</returns>
        public int File_Exist(int DeviceIndex, string PathName, string Name)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;
            int len;

            // Length covers the sub-command, two length bytes and both strings, with the high
            // length byte fixed at 0. A non-zero return is taken by Update_Test as "not found".
            len = 3 + PathName.Length + Name.Length;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = 0x00;
            Command[Index++] = (byte)len;
            Command[Index++] = USB_FILE_EXIST;
            Command[Index++] = (byte)PathName.Length;
            Array.Copy((new UTF8Encoding()).GetBytes(PathName), 0, Command, Index, PathName.Length);
            Index += PathName.Length;
            Command[Index++] = (byte)Name.Length;
            Array.Copy((new UTF8Encoding()).GetBytes(Name), 0, Command, Index, Name.Length);
            Index += Name.Length;
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, TIMEOUT_ms);

            return RetCode;
        }
        #endregion PIC FILE I/O

        #region PWG ACCESS COMMANDS

        /// <summary>
        /// Downloads the device database and stores it in a byte[] array.
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="Size">The database's lenght.</param>
        /// <param name="Rule">The database.</param>
        /// <returns>ErrorCode</returns>
        public int Get_DBRecord(int DeviceIndex, int Size, ref byte[] Rule)
        {
            int RetCode;

            //Preparazione del comando
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;

            //Read Database
            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = 0x00;
            Command[Index++] = 0x04;
            Command[Index++] = USB_GET_DB;
            Command[Index++] = (byte)(Size >> 16);
            Command[Index++] = (byte)(Size >> 8);
            Command[Index++] = (byte)(Size);
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, TIMEOUT_ms);
            if (RetCode != 0)
                return RetCode;

            // The record is a fixed 68 bytes taken from Answer[4].
            Rule = new byte[68];
            Array.Copy(Answer, 4, Rule, 0, 68);

            return RetCode;
        }

        /// <summary>
        /// Reads the database from the device file system.
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="Rule">The byte[] container.</param>
        /// <param name="Crc32">The CRC32 of the .dat database file in the device file system.</param>
        /// <returns>ErrorCode</returns>
        public int Get_DBRecord_fromFile(int DeviceIndex, ref byte[] Rule, ulong Crc32)
        {
            int RetCode;

            //Preparazione del comando
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;

            //Read Database
            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = 0x00;
            Command[Index++] = 0x05;
            Command[Index++] = USB_GET_DB_FILE;
            Command[Index++] = (byte)(Crc32 >> 24);
            Command[Index++] = (byte)(Crc32 >> 16);
            Command[Index++] = (byte)(Crc32 >> 8);
            Command[Index++] = (byte)(Crc32);
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, 5000);

            //Check completed task
            if (RetCode == 0)
            {
                Rule = new byte[68];
                Array.Copy(Answer, 4, Rule, 0, 68);
            }
            return RetCode;
        }

        /// <summary>
        /// Prepares the unique area to be read.
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <returns>ErrorCode</returns>
        public int Open_Unique(int DeviceIndex)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = 0x00;
            Command[Index++] = 0x01;
            Command[Index++] = USB_OPEN_UNIQUE;
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, TIMEOUT_ms);

            return RetCode;
        }

        /// <summary>
        /// Downloads the unique header.
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="Data">The header's content.</param>
        /// <returns>ErrorCode</returns>
        public int Read_Header(int DeviceIndex, ref byte[] Data)
        {
            int RetCode;
            int Len;

            //Preparation of command
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = 0x00;
            Command[Index++] = 0x01;
            Command[Index++] = USB_SECTION_GET_INDEX;
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, TIMEOUT_ms);

            //Check completed task

            if (RetCode == 0)
            {
                // The entry count is read from payload bytes 12-13, and the header is (count + 1)
                // blocks of 16 bytes. Example: 3 gives 64 bytes. The size must stay within the
                // received buffer.
                Len = Answer[16];
                Len <<= 8;
                Len |= Answer[17];
                Data = new byte[(Len + 1) * 16];
                Array.Copy(Answer, 4, Data, 0, Data.Length);
            }

            return RetCode;
        }

        /// <summary>
        /// Prepares the related data section to be read.
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="section">The section to prepare.</param>
        /// <returns>ErrorCode</returns>
        public int Open_Read_Section(int DeviceIndex, int section)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = 0x00;
            Command[Index++] = 0x02;
            Command[Index++] = USB_OPEN_SECTION_READ;
            Command[Index++] = (byte)section;
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, 1000);

            return RetCode;
        }

        /// <summary>
        /// Reads a chunk from the opened area.
        /// </summary>
        /// <param name="DeviceIndex">the index of the device.</param>
        /// <param name="Section">The section to read.</param>
        /// <param name="Data">The byte[] with the information read.</param>
        /// <param name="Offset">The address of the chunk start.</param>
        /// <param name="Size">The size of the chunk.</param>
        /// <returns>ErrorCode</returns>
        public int Read_Section(int DeviceIndex, int Section, byte[] Data, int Offset, int Size)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = 0x00;
            Command[Index++] = 0x07;
            Command[Index++] = USB_READ_SECTION_EX;
            Command[Index++] = (byte)Section;
            Command[Index++] = (byte)(Offset >> 16);
            Command[Index++] = (byte)(Offset >> 8);
            Command[Index++] = (byte)(Offset);
            Command[Index++] = (byte)(Size >> 8);
            Command[Index++] = (byte)Size;
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, TIMEOUT_ms);

            //Check completed task
            if (RetCode == 0)
            {
                if (Answer[4] == 0x80)
                {
                    Array.Copy(Enumerable.Repeat<byte>(Answer[5], Size).ToArray(), 0, Data, Offset, Size);
                }
                else
                    Array.Copy(Answer, 6, Data, Offset, Size);
            }
            return RetCode;
        }

        /// <summary>
        /// Returns the Section Description.
        /// </summary>
        /// <param name="DeviceIndex">the index of the device.</param>
        /// <param name="Section">The section to read description.</param>
        /// <param name="Description">The byte[] with the information.</param>
        /// <returns>ErrorCode</returns>
        public int Read_Description(int DeviceIndex, int Section, ref string Description)
        {
            int RetCode, len;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = 0x00;
            Command[Index++] = 0x02;
            Command[Index++] = USB_SECTION_GET_DESC;
            Command[Index++] = (byte)Section;
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, TIMEOUT_ms);

            //Check completed task
            if (RetCode == 0)
            {
                // The description is one length byte at Answer[4] followed by that many UTF-8
                // bytes.
                len = Answer[4];
                byte[] Desc = new byte[len];
                Array.Copy(Answer, 5, Desc, 0, len);
                Description = Encoding.UTF8.GetString(Desc);
            }

            return RetCode;
        }

        /// <summary>
        /// Prepares a section to be uploaded.
        /// </summary>
        /// <param name="DeviceIndex">the index of the device.</param>
        /// <param name="Section">The section to update.</param>
        /// <param name="Length">The new section's length.</param>
        /// <returns>ErrorCode</returns>
        public int Open_Write_Section(int DeviceIndex, int Section, int Length)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = 0x00;
            Command[Index++] = 0x05;
            Command[Index++] = USB_OPEN_SECTION_WRITE;
            Command[Index++] = (byte)Section;
            Command[Index++] = (byte)(Length >> 16);
            Command[Index++] = (byte)(Length >> 8);
            Command[Index++] = (byte)(Length);
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, TIMEOUT_ms);

            return RetCode;
        }

        /// <summary>
        /// Uploads a chunk of the section.
        /// </summary>
        /// <param name="DeviceIndex">THe index of the device.</param>
        /// <param name="Section">The section to update.</param>
        /// <param name="Data">The byte[] with the update.</param>
        /// <param name="Offset">The chunk start.</param>
        /// <param name="Size">The chunk size.</param>
        /// <returns>ErrorCode</returns>
        public int Write_Section(int DeviceIndex, int Section, byte[] Data, int Offset, int Size)
        {
            int RetCode;

            // Same uniform-chunk test as Write_File, applied to the section at Offset.
            byte[] locData = new byte[Size];
            Array.Copy(Data, Offset, locData, 0, Size);

            if (locData.All(x => x == locData[0]))
                RetCode = Write_Section_Compressed(DeviceIndex, Section, Data[Offset], Offset, Size);
            else
                RetCode = Write_Section_Standard(DeviceIndex, Section, Data, Offset, Size);

            return RetCode;
        }

        private int Write_Section_Standard(int DeviceIndex, int Section, byte[] Data, int Offset, int Size)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;
            // Length covers the sub-command, the section byte, the 0x00 0xFF marker, 3 offset
            // bytes, 2 size bytes and the data.
            int len = Size + 9;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = (byte)(len >> 8);
            Command[Index++] = (byte)(len & 0xFF);
            Command[Index++] = USB_WRITE_SECTION_EX;
            Command[Index++] = (byte)Section;
            Command[Index++] = 0x00;
            Command[Index++] = 0xFF;
            Command[Index++] = (byte)(Offset >> 16);
            Command[Index++] = (byte)(Offset >> 8);
            Command[Index++] = (byte)(Offset);
            Command[Index++] = (byte)(Size >> 8);
            Command[Index++] = (byte)Size;
            // The data is taken from Data at Offset, unlike Write_File_Standard, which receives a
            // copy that already starts at 0.
            Array.Copy(Data, Offset, Command, Index, Size);
            Index += Size;
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, TIMEOUT_ms);
            return RetCode;
        }

        private int Write_Section_Compressed(int DeviceIndex, int Section, byte Data, int Offset, int Size)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = 0x00;
            // Fixed length 9: the sub-command, the section byte, 0x80, the fill byte, 3 offset
            // bytes and 2 size bytes.
            Command[Index++] = 0x09;
            Command[Index++] = USB_WRITE_SECTION_EX;
            Command[Index++] = (byte)Section;
            Command[Index++] = 0x80;
            Command[Index++] = Data;
            Command[Index++] = (byte)(Offset >> 16);
            Command[Index++] = (byte)(Offset >> 8);
            Command[Index++] = (byte)(Offset);
            Command[Index++] = (byte)(Size >> 8);
            Command[Index++] = (byte)Size;
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, TIMEOUT_ms);
            return RetCode;
        }

        /// <summary>
        /// Closes the section operation.
        /// </summary>
        /// <param name="DeviceIndex">THe index of the device.</param>
        /// <param name="Section">The section to close.</param>
        /// <param name="CRC32">The CRC32 of the section.</param>
        /// <returns>ErrorCode</returns>
        public int Close_Write_Section(int DeviceIndex, int Section, ulong CRC32)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = 0x00;
            Command[Index++] = 0x06;
            Command[Index++] = USB_CLOSE_SECTION_WRITE;
            Command[Index++] = (byte)Section;
            Command[Index++] = (byte)(CRC32 >> 24);
            Command[Index++] = (byte)(CRC32 >> 16);
            Command[Index++] = (byte)(CRC32 >> 8);
            Command[Index++] = (byte)(CRC32);
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, 1000);

            return RetCode;
        }

        /// <summary>
        /// Closes all the open section.
        /// </summary>
        /// <param name="DeviceIndex">THe index of the device.</param>
        /// <returns>ErrorCode</returns>
        public int Close_Unique(int DeviceIndex)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = 0x00;
            Command[Index++] = 0x01;
            Command[Index++] = USB_CLOSE_UNIQUE;
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, TIMEOUT_ms);

            return RetCode;
        }

        /// <summary>
        /// Clears the desired section.</summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="SectionID">The section to clear.</param>
        /// <returns>ErrorCode</returns>
        public int Clear_Unique(int DeviceIndex, byte SectionID)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = 0x00;
            Command[Index++] = 0x02;
            Command[Index++] = USB_CLEAR_UNIQUE;
            Command[Index++] = SectionID;
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, TIMEOUT_ms);

            return RetCode;
        }
        #endregion PWG ACCESS COMMANDS

        #region PWG-III BOOTLOADER COMMANDS

        /// <summary>
        /// Requests the upload of the device application.
        /// </summary>
        /// <param name="DeviceIndex">the index of the device.</param>
        /// <param name="Size">the size of the content.</param>
        /// <returns>ErrorCode</returns>
        public int Request_Upload_Application(int DeviceIndex, int Size)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = 0x00;
            Command[Index++] = 0x04;
            Command[Index++] = USB_APP_REQUEST_UPLOAD;
            Command[Index++] = (byte)(Size >> 16);
            Command[Index++] = (byte)(Size >> 8);
            Command[Index++] = (byte)(Size);
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, TIMEOUT_ms);

            return RetCode;
        }

        /// <summary>
        /// Uploads the chunk of the application.
        /// </summary>
        /// <param name="DeviceIndex">the index of the device.</param>
        /// <param name="Data">the applicaton total content.</param>
        /// <param name="Offset">the chunk starting point.</param>
        /// <param name="Size">the chunk lenght.</param>
        /// <returns>ErrorCode</returns>
        public int Upload_Application(int DeviceIndex, byte[] Data, int Offset, int Size)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;
            // Length covers the sub-command, 3 offset bytes, 2 size bytes and the chunk.
            int len = Size + 6;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = (byte)(len >> 8);
            Command[Index++] = (byte)(len & 0xFF);
            Command[Index++] = USB_APP_UPLOAD;
            Command[Index++] = (byte)(Offset >> 16);
            Command[Index++] = (byte)(Offset >> 8);
            Command[Index++] = (byte)(Offset);
            Command[Index++] = (byte)(Size >> 8);
            Command[Index++] = (byte)(Size);
            Array.Copy(Data, Offset, Command, Index, Size);
            Index += Size;
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, TIMEOUT_ms);

            return RetCode;
        }

        /// <summary>
        /// Installs the content of the application upload.
        /// </summary>
        /// <param name="DeviceIndex">the index of the device.</param>
        /// <returns>ErrorCode</returns>
        public int Install_Application(int DeviceIndex)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = 0x00;
            Command[Index++] = 0x01;
            Command[Index++] = USB_APP_INSTALL;
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, 10000);

            return RetCode;
        }

        /// <summary>
        /// Writes the serial number of the device. It must be called as very first command sent to the device.
        /// Sending some commands will permanently "lock" the S/N and implies that this command does not execute anymore.
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="Data">The 8 bytes byte[] containing the S/N.</param>
        /// <returns>ErrorCode</returns>
        public int Write_Serial_Number(int DeviceIndex, byte[] Data)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = 0x00;
            // Length 9 covers the sub-command and exactly 8 serial-number bytes. Data must hold at
            // least 8.
            Command[Index++] = 0x09;
            Command[Index++] = USB_WRITE_SERIAL_NUMBER;
            Array.Copy(Data, 0, Command, Index, 8);
            Index += 8;
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, TIMEOUT_ms);

            return RetCode;
        }

        #endregion PWG-III BOOTLOADER COMMANDS

        /// <summary>
        /// Sets the device language. Internal use only.
        /// </summary>
        /// <param name="DeviceIndex">the index of the device.</param>
        /// <param name="Lang">A 2 letter name of the design language.</param>
        /// <returns>ErrorCode</returns>
        public int Set_Language(int DeviceIndex, byte[] Lang)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = 0x00;
            Command[Index++] = 0x03;
            Command[Index++] = USB_SET_LANGUAGE;
            Command[Index++] = Lang[0];
            Command[Index++] = Lang[1];
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, TIMEOUT_ms);

            return RetCode;
        }

        #region PRIVATE_FUNCTIONS

        #region WRITELOG FUNCTIONS

        #endregion WRITELOG FUNCTIONS

        #region SPECIAL COMMANDS

        /// <summary>
        /// Special Riv command used to clear the nvram and stop the boot update.
        /// </summary>
        /// <param name="DeviceIndex">The index of the device.</param>
        /// <param name="Option">Special command option.</param>
        /// <returns>ErrorCode</returns>
        public int RIV_SpecialCommand(int DeviceIndex, byte Option)
        {
            int RetCode;

            //Command Preparation
            byte[] Command = new byte[MAX_SIZE];
            byte[] Answer = null;
            int Index;

            Index = 0;
            Command[Index++] = ID;
            Command[Index++] = 0x00;
            Command[Index++] = 0x02;
            Command[Index++] = RIV_SPECIAL_COMMAND;
            Command[Index++] = Option;
            Command[Index++] = CommandCks(Command, Index);

            //USB Command
            RetCode = USB_cmd(DeviceIndex, Command, Index, ref Answer, 600);

            // Option 0x01 waits 60 s after the reply and any other option waits 2 s, whatever the
            // result.
            if (Option == 0x01)
                Thread.Sleep(60000);
            else
                Thread.Sleep(2000);

            return RetCode;
        }


        #endregion SPECIAL COMMANDS

        #region LOW_LEVEL_FUNCTION

        /// <summary>
        /// Runs one command through the phase protocol. START sends the command. While the device
        /// answers RUNNING, STATUS is polled every RETRY_TIME_ms. After TERMINATED, RESULT fetches
        /// the final reply. Returns 0 on success. On a NEGATIVE reply it returns the error byte,
        /// which may be a device code or one of the library's own ERR_ values, as a positive int.
        /// </summary>
        private int USB_cmd(int DeviceIndex, byte[] Command, int Length, ref byte[] Answer, int timeout)
        {
            int RetCode = 0;

            // One byte longer than Length to leave room for the phase byte that USB_COMMAND
            // inserts.
            byte[] tcmd = new byte[Length + 1];
            // The fixed frame sent for the STATUS and RESULT phases. Its checksum byte is
            // rewritten in USB_COMMAND like any other frame.
            byte[] cmd = new byte[] { ID, 0x00, 0x01, 0x55, 0x66 };

            Array.Copy(Command, tcmd, Length);
            ExecuteCommand(DeviceIndex, PHASE_START, tcmd, Length, ref Answer, ref RetCode, timeout);

            if (RetCode == ERR_RUNNING)
            {
                // In the running state Answer[0] is a progress value, reported against a range of
                // 100.
                ProgressMessage(PROGRESS_MESSAGE.PM_START, 100);
                do
                {
                    // DoEvents keeps the UI responsive during long device operations. Event
                    // handlers can re-enter this class meanwhile.
                    ProgressMessage(PROGRESS_MESSAGE.PM_PROGRESS, Answer[0]);
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(RETRY_TIME_ms);
                    Array.Copy(cmd, tcmd, cmd.Length);
                    ExecuteCommand(DeviceIndex, PHASE_STATUS, tcmd, cmd.Length, ref Answer, ref RetCode, timeout);
                }
                while (RetCode == ERR_RUNNING);

                // Only a TERMINATED reply is followed by the RESULT phase. After a NEGATIVE reply
                // during polling, that error byte is returned directly.
                if (RetCode == ERR_TERMINATED)
                {
                    Array.Copy(cmd, tcmd, cmd.Length);
                    ExecuteCommand(DeviceIndex, PHASE_RESULT, tcmd, cmd.Length, ref Answer, ref RetCode, timeout);
                    ProgressMessage(PROGRESS_MESSAGE.PM_STOP);
                }

                // After the RESULT phase, success leaves the result payload in Answer for the
                // caller to parse.
                if (RetCode == ERR_NEGATIVE)
                    return Answer[0];
                else
                    return 0;
            }
            else if (RetCode == ERR_NEGATIVE)
            {
                return Answer[0];
            }
            else
                return 0;
        }

        /// <summary>
        /// Every HID exchange holds LockHID. The same lock guards enumeration in USB_CONNECT, so
        /// deviceList is not replaced in the middle of a command and frames from two threads never
        /// interleave.
        /// </summary>
        private void ExecuteCommand(int DeviceIndex, byte Phase, byte[] Command, int Length, ref byte[] Answer, ref int RetCode, int timeout)
        {
            int locRetCode;

            lock (LockHID)
            {
                locRetCode = 0;
                USB_COMMAND(DeviceIndex, Phase, Command, Length, ref Answer, ref locRetCode, timeout);
                RetCode = locRetCode;
            }
        }

        private void USB_COMMAND(int DeviceIndex, byte Phase, byte[] Command, int Length, ref byte[] Answer, ref int RetCode, int timeout)
        {
            // A missing (no Connect yet, or index out of range) or disconnected device is reported
            // as a device-style negative reply carrying ERR_TIMEOUT, so callers see it as return
            // value 0xE6.
            if (deviceList == null || DeviceIndex > deviceList.Count - 1 || !deviceList[DeviceIndex].IsConnected)
            {
                Answer = new byte[1];
                Answer[0] = ERR_TIMEOUT;
                RetCode = ERR_NEGATIVE;
                return;
            }

            int i;
            int Len = Length;

            // Inserts the phase byte at index 1 by shifting bytes 1..Length-1 one place to the
            // right. The caller's buffer is one byte longer than Length (see tcmd in USB_cmd), so
            // the last shifted byte still fits. Example: 10 00 01 10 cks becomes 10 A0 00 01 10
            // cks.
            Array.Copy(Command, 1, Command, 2, Length - 1);
            Command[1] = Phase;

            // The shifted inner checksum sits at index Len, so this overwrites it with a sum over
            // the whole frame, phase byte included. The checksum that CommandCks wrote in the
            // command builders never reaches the wire. Example: 10 A0 00 01 10 becomes 10 A0 00 01
            // 10 with a new sum, 6 bytes in total.
            Command[Len] = CommandCks(Command, Len);
            Len++;

            int tmpLen;
            int pos;
            byte[] Packet = new byte[65];

            pos = 0;
            while (Len > 0)
            {
                if (Len > HID_PACKET_SIZE)
                    tmpLen = HID_PACKET_SIZE;
                else
                    tmpLen = Len;

                // Byte 0 of the 65-byte packet stays 0 as the HID report ID, and the frame goes in
                // bytes 1..64. A 70-byte frame takes two writes: 64 bytes, then 6.
                Array.Copy(Command, pos, Packet, 1, tmpLen);

                deviceList[DeviceIndex].Write(Packet);
                pos += HID_PACKET_SIZE;
                Len -= HID_PACKET_SIZE;
            }

            HidDeviceData hidData = new HidDeviceData(HidDeviceData.ReadStatus.NoDataRead);
            hidData = deviceList[DeviceIndex].Read(timeout);

            if (hidData.Status.Equals(HidDeviceData.ReadStatus.WaitTimedOut))
            {
                Answer = new byte[1];
                Answer[0] = ERR_TIMEOUT;
                RetCode = ERR_NEGATIVE;
                return;
            }

            int AnsPos = 0;
            // Data[0] is the report ID. Data[2..3] is the big-endian payload length and Data[4] is
            // the status byte. A length of 0 is treated as a malformed reply.
            int AnsLen = (hidData.Data[2] << 8) + hidData.Data[3];

            if (AnsLen == 0)
            {
                Answer = new byte[1];
                Answer[0] = ERR_LENG;
                RetCode = ERR_NEGATIVE;
                return;
            }

            if (hidData.Data[1] != CMD_RETURN)
            {
                Answer = new byte[1];
                Answer[0] = ERR_ID;
                RetCode = ERR_NEGATIVE;
                return;
            }

            // A NEGATIVE status carries the device error code in Data[6]. RUNNING and TERMINATED
            // carry a progress value in Data[5]. Each case returns it as a one-byte Answer.
            switch (hidData.Data[4])
            {
                case NEGATIVE:
                    Answer = new byte[1];
                    Answer[0] = hidData.Data[6];
                    RetCode = ERR_NEGATIVE;
                    break;
                case RUNNING:
                    Answer = new byte[1];
                    Answer[0] = hidData.Data[5];
                    RetCode = ERR_RUNNING;
                    break;
                case TERMINATED:
                    Answer = new byte[1];
                    Answer[0] = hidData.Data[5];
                    RetCode = ERR_TERMINATED;
                    break;
            }

            // Any non-POSITIVE status ends the call here. ERR_COMMAND is reported only for an
            // unknown status when Answer is still null. Answer is a ref, so when the caller passes
            // in an earlier reply, that reply is kept and RetCode is left as it was.
            if (hidData.Data[4] != POSITIVE)
            {
                if (Answer == null)
                {
                    Answer = new byte[1];
                    Answer[0] = 0xFF;
                    RetCode = ERR_COMMAND;
                }
                return;
            }

            Answer = new byte[MAX_SIZE];
            // Dropping the report ID shifts everything by one. Answer[1..2] is the length,
            // Answer[3] the status and Answer[4] the first payload byte. Every command parser
            // reads its fields from Answer[4] onward.
            Array.Copy(hidData.Data, 1, Answer, AnsPos, HID_PACKET_SIZE);
            AnsPos += HID_PACKET_SIZE;

            // Further 64-byte packets are read until the buffer holds AnsLen + 4 bytes (header,
            // payload and checksum). Example: AnsLen 5 needs 9 bytes, so the first packet is
            // enough.
            while (AnsPos < (AnsLen + 4))
            {
                hidData = deviceList[DeviceIndex].Read(timeout);
                if (hidData.Status.Equals(HidDeviceData.ReadStatus.WaitTimedOut))
                {
                    Answer = new byte[1];
                    Answer[0] = ERR_TIMEOUT;
                    RetCode = ERR_NEGATIVE;
                    return;
                }
                Array.Copy(hidData.Data, 1, Answer, AnsPos, HID_PACKET_SIZE);
                AnsPos += HID_PACKET_SIZE;
            }

            byte CKS = 0;
            // The reply checksum is the byte sum of Answer[0..AnsLen+2], compared with
            // Answer[AnsLen+3]. Example: AnsLen 5 sums Answer[0..7] and checks Answer[8].
            for (i = 0; i < (AnsLen + 3); i++)
                CKS += Answer[i];
            if (CKS != Answer[i])
            {
                Answer = new byte[1];
                Answer[0] = ERR_CKS;
                RetCode = ERR_NEGATIVE;
                return;
            }
            RetCode = 0;
            return;
        }
        #endregion LOW_LEVEL_FUNCTION

        #endregion PRIVATE_FUNCTIONS
    }
}
