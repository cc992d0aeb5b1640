using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using CommonResources;
using PWGCOMMAND;
using VelriRix.ServiceReference;

namespace VELRIRIX
{
    /// <summary>
    /// A group of vehicles the owner may use, as the service lists it.
    /// </summary>
    public struct s_GROUP
    {
        /// <summary>
        /// The group ID: the [DefaultValue] of a <see cref="VEHICLE_TYPE"/>.
        /// </summary>
        public string ID;
    }//struct s_GROUP

    /// <summary>
    /// A licence of the owner.
    /// </summary>
    public struct s_LICENSE
    {
    }//struct s_LICENSE

    /// <summary>
    /// A file of the download list.
    /// </summary>
    public struct s_UPDFILEINFO
    {
        /// <summary>
        /// The file path relative to the product folder, e.g. "Protocol\Car\X.prt".
        /// </summary>
        public string Name;
        /// <summary>
        /// The MD5 of the file as 32 hex digits.
        /// </summary>
        public string MD5;
        /// <summary>
        /// The CRC-32 of the file.
        /// </summary>
        public uint CRC32;
    }//struct s_UPDFILEINFO

    /// <summary>
    /// The vehicle groups; the [DefaultValue] is the group ID of the service and of the templates.
    /// </summary>
    public enum VEHICLE_TYPE
    {
        [DefaultValue("CAR")]
        CAR,
        [DefaultValue("BIKE")]
        BIKE,
        [DefaultValue("TRACTOR")]
        TRACTOR,
        [DefaultValue("BOAT")]
        BOAT,
    }

    /// <summary>
    /// The client of the maker's web service (pwg3service): signature, keys, groups and the
    /// download of the update files. Every call returns an <see cref="Error"/> code as int.
    /// </summary>
    public class CVelriRix
    {
        /// <summary>
        /// Result codes of the public calls. The service answers 0 or the negative code itself;
        /// the [DefaultValue] is the key of the text in the Errors table.
        /// </summary>
        public enum Error
        {
            [DefaultValue("SUCCESS")]
            PWGS_PWGS_ENOERROR = 0,
            [DefaultValue("ERR_GENERIC")]
            PWGS_EGENERIC = -1,
            [DefaultValue("NO_AUTH")]
            PWGS_ENOAUTH = -2,
            [DefaultValue("INVALID_SIGN")]
            PWGS_EINVALIDSIGN = -3,
            [DefaultValue("INVALID_SIGNATURE")]
            PWGS_EINVALIDSIGNATURE = -4,
            [DefaultValue("NOSN")]
            PWGS_ENOSN = -5,
            [DefaultValue("NODATA")]
            PWGS_ENODATA = -6,
            /// <summary>
            /// The download list holds no file (tolerated by the callers).
            /// </summary>
            [DefaultValue("UPD_FILE_NA")]
            PWGS_ENOFILES = -7,
            [DefaultValue("FILE_NOT_EXIST")]
            PWGS_EFILENOTEXIST = -8,
            /// <summary>
            /// The updates of the device are locked (tolerated after DownloadUpdater/DownloadInstallation).
            /// </summary>
            [DefaultValue("UPDATE_LOCKED")]
            PWGS_EUPDATELOCKED = -9,
            [DefaultValue("UPGRADE_LOCKED")]
            PWGS_EUPGRADELOCKED = -10,
            [DefaultValue("NO_LIC")]
            PWGS_ENOLIC = -11,
            [DefaultValue("INVALID_LIC")]
            PWGS_EINVALIDLIC = -12,
            [DefaultValue("NO_CREDIT")]
            PWGS_ENOCREDIT = -13,
            [DefaultValue("NO_REGISTERED")]
            PWGS_ENOTREGISTERED = -14,
            [DefaultValue("ALREADYREG")]
            PWGS_EALREADYREG = -15,
            [DefaultValue("BLACKLIST")]
            PWGS_EBLACKLIST = -16,
            [DefaultValue("NOT_MASTER")]
            PWGS_ENOTMASTER = -17,
            [DefaultValue("NOAUTH")]
            PWGS_EAUTHREQUIRED = -18,
            [DefaultValue("INVALID_PERS")]
            PWGS_EINVALIDPERS = -19,
            [DefaultValue("INVALID_INPUT_DATA")]
            PWGS_EINVALIDINPUT = -20,
            [DefaultValue("STRING_TOO_LONG")]
            PWGS_ESTRINGTOOLONG = -21,
            [DefaultValue("FILELEN_WRONG")]
            PWGS_EFILELEN = -22,
            [DefaultValue("SEGLEN_WRONG")]
            PWGS_ESEGLEN = -23,
            [DefaultValue("OPEN_ERR")]
            PWGS_EOPEN = -24,
            [DefaultValue("FILE_SYSTEM_ERROR")]
            PWGS_EFILESYSTEM = -25,
            [DefaultValue("DELETE_FILE_ERROR")]
            PWGS_EDELETEFILE = -26,
            [DefaultValue("DBERROR")]
            PWGS_EDATABASE = -27,
            [DefaultValue("ALGOERROR")]
            PWGS_EALGORITHM = -28,
            [DefaultValue("ENC_ERROR")]
            PWGS_EENCRYPT = -29,
            [DefaultValue("DEC_ERROR")]
            PWGS_EDECRYPT = -30,
            [DefaultValue("CFG_EXCEPTION")]
            PWGS_ECONFIG = -31,
            [DefaultValue("SYRIMEX_ERR_GRP")]
            PWGS_ESYRIMEXGRP = -32,
            [DefaultValue("SYRIMEX_ERR_LIC")]
            PWGS_ESYRIMEXLIC = -33,
            [DefaultValue("SYRIMEX_GEN_ERR")]
            PWGS_ESYRIMEXGEN = -34,
            /// <summary>
            /// The call threw: no service, a SOAP fault or a timeout.
            /// </summary>
            [DefaultValue("WBS_EXCEPTION")]
            PWGS_EWBSEXCEPTION = -35,
        }

        /// <summary>
        /// The time IsConnected waits for the service.
        /// </summary>
        const int CONNECT_TIMEOUT_ms = 5000;
        /// <summary>
        /// The size of the segments a file is downloaded in.
        /// </summary>
        const int SEGMENT_SIZE = 32768;

        private CommonFunctions Common = new CommonFunctions();

        private TRANSLATE.Translate LOC;

        private IntPtr m_MessageHandle = IntPtr.Zero;

        /// <summary>
        /// The serial number of the device, sent with each call.
        /// </summary>
        private string m_ProductID = "";
        /// <summary>
        /// The product category ("PWG3", "PWG3Updater", ...), sent with the list and file calls.
        /// </summary>
        private string m_PackageID = "";
        /// <summary>
        /// The signature accepted by the service, sent with the later calls.
        /// </summary>
        private byte[] m_Signature = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        public CVelriRix()
        {
        }

        /// <summary>
        /// Returns a proxy of the service at the URL of the settings.
        /// </summary>
        private pwg3service Service()
        {
            return new pwg3service();
        }

        /// <summary>
        /// Turns an answer of the service into a code: a negative answer is the code itself.
        /// </summary>
        /// <param name="Answer">The answer of the service.</param>
        private int Result(long Answer)
        {
            return (Answer < 0) ? (int)Answer : (int)Error.PWGS_PWGS_ENOERROR;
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
        /// Sets the Handle that receives the progress messages of the downloads.
        /// </summary>
        /// <param name="H">the Handle.</param>
        public void SetMessageHandle(IntPtr H)
        {
            m_MessageHandle = H;
        }

        /// <summary>
        /// Sets the serial number of the device, sent with each call.
        /// </summary>
        /// <param name="SN">The serial number.</param>
        public void SetProductID(string SN)
        {
            m_ProductID = SN;
        }

        /// <summary>
        /// Sets the product category of the list and file calls.
        /// </summary>
        /// <param name="PackageID">The product category.</param>
        public void SetPackageID(string PackageID)
        {
            m_PackageID = PackageID;
        }

        /// <summary>
        /// Tells whether the service answers within a short time.
        /// </summary>
        public bool IsConnected()
        {
            try
            {
                pwg3service WS = Service();
                WS.Timeout = CONNECT_TIMEOUT_ms;
                WS.getseed();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Return the translated text of a code of this library.
        /// </summary>
        /// <param name="Code">The code.</param>
        /// <returns>The error text.</returns>
        public string ErrorText(int Code)
        {
            // Codes without a member (e.g. a device error) get the generic text.
            string Tmp = Common.GetEnumDefaultValue((Error)Code);
            if (string.IsNullOrEmpty(Tmp))
                Tmp = Common.GetEnumDefaultValue(Error.PWGS_EGENERIC);
            return LOC.GetString(Tmp);
        }

        /// <summary>
        /// Gets from the service the seed of a new signature.
        /// </summary>
        /// <param name="Seed">The seed.</param>
        public int GetSignatureSeed(ref long Seed)
        {
            try
            {
                long Answer = Service().getseed();
                if (Answer < 0)
                    return (int)Answer;
                Seed = Answer;
                return (int)Error.PWGS_PWGS_ENOERROR;
            }
            catch (Exception)
            {
                return (int)Error.PWGS_EWBSEXCEPTION;
            }
        }

        /// <summary>
        /// Has the service validate the signature made by the device; once accepted it goes with the later calls.
        /// </summary>
        /// <param name="Signature">The signature.</param>
        public int ValidateSignature(byte[] Signature)
        {
            try
            {
                int Code = Result(Service().auth(m_ProductID, Signature));
                if (Code == (int)Error.PWGS_PWGS_ENOERROR)
                    m_Signature = Signature;
                return Code;
            }
            catch (Exception)
            {
                return (int)Error.PWGS_EWBSEXCEPTION;
            }
        }

        /// <summary>
        /// Gets from the service the unlock key of the device's seed; a key 0 is a refusal.
        /// </summary>
        /// <param name="Seed">The unlock seed of the device.</param>
        /// <param name="Key">The unlock key.</param>
        public int GetUnlockKey(uint Seed, ref uint Key)
        {
            try
            {
                uint Answer = Service().unlock(m_ProductID, Seed, m_Signature);
                if (Answer == 0)
                    return (int)Error.PWGS_ENOAUTH;
                Key = Answer;
                return (int)Error.PWGS_PWGS_ENOERROR;
            }
            catch (Exception)
            {
                return (int)Error.PWGS_EWBSEXCEPTION;
            }
        }

        /// <summary>
        /// Gets from the service the erase package of the device's erase seed.
        /// </summary>
        /// <param name="SN">The serial number of the device.</param>
        /// <param name="SubSeed">The erase seed (640 bytes).</param>
        /// <param name="ErasePackage">The erase package for the device.</param>
        public int GetEraseKey(string SN, byte[] SubSeed, ref byte[] ErasePackage)
        {
            try
            {
                byte[] Output = null;
                int Code = Result(Service().erase_pwg(SN, SubSeed, ref Output, m_Signature));
                if (Code == (int)Error.PWGS_PWGS_ENOERROR)
                    ErasePackage = Output;
                return Code;
            }
            catch (Exception)
            {
                return (int)Error.PWGS_EWBSEXCEPTION;
            }
        }

        /// <summary>
        /// Gets from the service the vehicle groups of the owner.
        /// </summary>
        /// <param name="OwnerID">The owner of the device.</param>
        /// <param name="Groups">The groups, one per row of the first table (column "ID").</param>
        public int GetGroups(string OwnerID, ref List<s_GROUP> Groups)
        {
            try
            {
                DataSet DS = null;
                int Code = Result(Service().get_grp(OwnerID, m_ProductID, m_Signature, ref DS));
                if (Code != (int)Error.PWGS_PWGS_ENOERROR)
                    return Code;
                Groups.Clear();
                foreach (DataRow Row in DS.Tables[0].Rows)
                    Groups.Add(new s_GROUP() { ID = Row["ID"].ToString() });
                return Code;
            }
            catch (Exception)
            {
                return (int)Error.PWGS_EWBSEXCEPTION;
            }
        }

        /// <summary>
        /// Gets from the service the list of the files of the product category.
        /// The list is ASCII text: the first line is the release as 4 hex digits ("0123" is 1.23),
        /// each other line is "Name;MD5;CRC32" (MD5 as 32 hex digits, CRC32 as 8 hex digits).
        /// </summary>
        /// <param name="List">The files.</param>
        /// <param name="LastRelease">The release of the files as 4 hex digits.</param>
        /// <returns>PWGS_ENOFILES when the list holds no file.</returns>
        public int MakeDownloadList(ref List<s_UPDFILEINFO> List, ref string LastRelease)
        {
            try
            {
                pwg3service WS = Service();
                long Length = WS.getinfofilelength(m_ProductID, m_PackageID, m_Signature);
                if (Length < 0)
                    return (int)Length;
                byte[] Info = WS.getupdinfo(m_ProductID, m_PackageID, m_Signature);
                if ((Info == null) || (Info.Length == 0))
                    return (int)Error.PWGS_ENODATA;

                string[] Lines = Encoding.ASCII.GetString(Info).Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                LastRelease = Lines[0].Trim();
                for (int i = 1; i < Lines.Length; i++)
                {
                    string[] Fields = Lines[i].Split(';');
                    s_UPDFILEINFO UpdInfo = new s_UPDFILEINFO();
                    UpdInfo.Name = Fields[0];
                    UpdInfo.MD5 = Fields[1];
                    UpdInfo.CRC32 = Convert.ToUInt32(Fields[2], 16);
                    List.Add(UpdInfo);
                }
                return (Lines.Length > 1) ? (int)Error.PWGS_PWGS_ENOERROR : (int)Error.PWGS_ENOFILES;
            }
            catch (Exception)
            {
                return (int)Error.PWGS_EWBSEXCEPTION;
            }
        }

        /// <summary>
        /// Downloads a file of the list, segment by segment, until a segment comes back short.
        /// Its name goes as a text message to the handle of <see cref="SetMessageHandle"/>.
        /// </summary>
        /// <param name="UpdInfo">The file.</param>
        /// <param name="Data">The content of the file.</param>
        public int DownloadFile(s_UPDFILEINFO UpdInfo, ref byte[] Data)
        {
            try
            {
                // The message carries the address of an unmanaged copy of the name, as PWGCommand's text messages do.
                Common.SendMessage(m_MessageHandle, (uint)0x008001, (IntPtr)(int)PROGRESS_MESSAGE.PM_TEXT, Marshal.StringToHGlobalAuto(UpdInfo.Name));

                pwg3service WS = Service();
                MemoryStream MS = new MemoryStream();
                while (true)
                {
                    string MD5 = UpdInfo.MD5;
                    // the file length is not known to the client: 0
                    byte[] Segment = WS.getfile(Path.GetDirectoryName(UpdInfo.Name), Path.GetFileName(UpdInfo.Name), SEGMENT_SIZE, (int)MS.Length, ref MD5, 0, m_ProductID, m_PackageID);
                    if (Segment == null)
                        return (int)Error.PWGS_EFILENOTEXIST;
                    MS.Write(Segment, 0, Segment.Length);
                    if (Segment.Length < SEGMENT_SIZE)
                        break;
                }
                Data = MS.ToArray();
                return (int)Error.PWGS_PWGS_ENOERROR;
            }
            catch (Exception)
            {
                return (int)Error.PWGS_EWBSEXCEPTION;
            }
        }

        /// <summary>
        /// Sends to the service the software and firmware versions in use.
        /// </summary>
        /// <param name="SW">The software version.</param>
        /// <param name="FW">The firmware version.</param>
        public int UploadSwFmwStatistics(string SW, string FW)
        {
            try
            {
                return Result(Service().send_info(m_ProductID, SW, FW, m_Signature));
            }
            catch (Exception)
            {
                return (int)Error.PWGS_EWBSEXCEPTION;
            }
        }
    }//class CVelriRix
}//namespace
