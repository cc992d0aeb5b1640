using System.ComponentModel;

namespace PWGCOMMAND
{
    /// <summary>
    /// The device type byte of the identification answer.
    /// </summary>
    public enum DEV_TYPE
    {
        [Description("Unknown")]
        DEVICE_UNKNOWN = 0x00,
        [Description("Unknown")]
        NONE = DEVICE_UNKNOWN,
        [Description("Master")]
        DEVICE_MASTER = 0x01,
        [Description("User")]
        USER = 0x02,
    }

    /// <summary>
    /// The contract byte of the identification answer: the vehicles the device works with.
    /// </summary>
    public enum CONTRACTS
    {
        [Description("Cars")]
        CAR = 1,
        [Description("Bikes")]
        BIKE = 2,
        [Description("Tractors")]
        TRACTOR = 3,
        [Description("Boats")]
        BOAT = 4,
    }

    /// <summary>
    /// The wParam of the 0x8001 progress message; lParam is the value.
    /// </summary>
    public enum PROGRESS_MESSAGE
    {
        /// <summary>
        /// lParam is the total to transfer; 0 resets the bar.
        /// </summary>
        PM_START = 0,
        /// <summary>
        /// lParam is the count transferred so far.
        /// </summary>
        PM_PROGRESS = 1,
        /// <summary>
        /// The transfer is over.
        /// </summary>
        PM_STOP = 2,
        /// <summary>
        /// lParam is a Marshal.StringToHGlobalAuto pointer to the text.
        /// </summary>
        PM_TEXT = 3,
    }

    /// <summary>
    /// Device error bytes. A member with a default value names the IDS key of its text;
    /// the other codes are grouped by <see cref="PWGCommand.ErrorText"/>.
    /// </summary>
    public enum PWG_ERROR
    {
        [DefaultValue("U_FILE_NOTFOUND")]
        FILE_NOTFOUND = 96,
        [DefaultValue("U_FILE_ERROR_DECOMPRESS")]
        FILE_ERROR_DECOMPRESS = 97,
    }

    /// <summary>
    /// The identification of a device.
    /// </summary>
    public struct s_DEVICE_INFO
    {
        public DEV_TYPE Type;
        public CONTRACTS Contracts;
        /// <summary>
        /// 5 ASCII characters.
        /// </summary>
        public string OwnerID;
        public byte Locked;
        /// <summary>
        /// 16 hex digits.
        /// </summary>
        public string SN;
    }//struct s_DEVICE_INFO

    /// <summary>
    /// The HW/FW version of a device: 0x0123 is "01.23".
    /// </summary>
    public struct s_DEVICE_VER
    {
        public ushort HW;
        public ushort SW;
    }//struct s_DEVICE_VER

    /// <summary>
    /// A device: its identification and its version.
    /// </summary>
    public struct s_DEVICE
    {
        public s_DEVICE_INFO Info;
        public s_DEVICE_VER Version;

        public s_DEVICE(DEV_TYPE type)
        {
            Info = new s_DEVICE_INFO();
            Info.Type = type;
            Version = new s_DEVICE_VER();
        }
    }//struct s_DEVICE

    /// <summary>
    /// A line of the device's report: a file, its CRC-32 and its length.
    /// </summary>
    public struct s_REPORT
    {
        public string FileName;
        public uint CRC32;
        public uint Length;
    }//struct s_REPORT

    /// <summary>
    /// An entry of a device directory.
    /// </summary>
    public struct s_FILEDESC
    {
        public string Name;
        public byte Type;
        public int Size;
    }//struct s_FILEDESC
}//namespace
