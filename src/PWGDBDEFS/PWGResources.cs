/*
 * Defines byte layouts and holder types for several binary formats: enums give field offsets and
 * sizes in bytes, and structs hold the decoded values. PWGDBDEFS covers a header, mini-index
 * pages, rules, index entries and ORI, MOD and DIFF payloads. PWGBACKUPDEFS covers an archive of
 * typed sections with a 1024-byte data block. PWGDATALOGGING, PWGVEHICLELIST and PWGPUBLICLOG
 * cover signal records, vehicle-list columns and a sectioned log. Enum values must be cast to int
 * before use as an index or length, and several enums give one number to more than one member, so
 * turning such a value back into a name is ambiguous.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
namespace PWGDBDEFS
{
    /// <summary>
    /// A 32-byte header: Crypt spans bytes 0–9, Version 10–11 and MasterCode 18–19, with RECORD
    /// naming byte 17. CRYPT_SIZE and VER are both 10, so Enum.ToString on 10 may return either
    /// name; compare by value, not by name.
    /// </summary>
    public enum HEADER : int
    {
        CRYPT = 0,
        CRYPT_SIZE = 10,
        VER = 10,
        VER_SIZE = 2,
        RECORD = 17,
        MASTER_CODE = 18,
        MASTER_CODE_SIZE = 2,
        CLEAR_AREA = 16,
        TOT_SIZE = 32
    }
    public struct s_HEADER
    {
        public byte[] Crypt;
        public byte[] Version;
        public byte Index_number;
        public byte[] MasterCode;
    }
    public enum CHECKCODES : int
    { 
        WRONG_MASTER = -1,
	    WRONG_VERSION = -2
    }
    /// <summary>
    /// Two groups of offsets share this enum. FIST_MARKER, SECOND_MARKER and ELEMENTS name bytes 0,
    /// 1 and 2 at the head of a mini-index. ELEMENT_ID, ELEMENT_START and ELEMENT_DIM are relative
    /// to one 8-byte element entry: id at 0, a 3-byte start at 2–4 and a 3-byte size at 5–7, with
    /// byte 1 unnamed.
    /// </summary>
    public enum e_MINIINDEX : int
    {
        FIST_MARKER = 0,
        SECOND_MARKER = 1,
        ELEMENTS = 2,
        ELEMENT_ID = 0,
        ELEMENT_START = 2,
        ELEMENT_DIM = 5,
        TOT_SIZE = 8,
        ELEMENT_SIZE = 8,
        ELEMENT_START_SIZE = 3,
        ELEMENT_DIM_SIZE = 3
    }
    /// <summary>
    /// The markers are bitwise complements: 01010101 and 10101010, so 0x55 ^ 0xFF = 0xAA.
    /// </summary>
    public enum MARKERVALUE : int
    { 
        FIRST  = 0x55, //85
        SECOND = 0xAA, //170
    }
    /// <summary>
    /// Each DIFFn_DB is DIFFn with bit 4 set (64 | 0x10 = 80), while the MOD*_DB ids run 48–52 in
    /// MOD1–MOD5 order. The same numbers appear in PWGBACKUPDEFS.SECTION_ID, so changing one set
    /// without the other would give equal ids different meanings.
    /// </summary>
    public enum ELEMENT_ID : int
    {
        ORI = 1,
        MOD1 = 6,
        MOD2 = 7,
        MOD3 = 32,
        MOD4 = 33,
        MOD5 = 34,
        MOD1_DB = 48,
        MOD2_DB = 49,
        MOD3_DB = 50,
        MOD4_DB = 51,
        MOD5_DB = 52,
        DIFF1 = 64,
        DIFF2 = 65,
        DIFF3 = 66,
        DIFF4 = 67,
        DIFF5 = 68,
        DIFF1_DB = 80,
        DIFF2_DB = 81,
        DIFF3_DB = 82,
        DIFF4_DB = 83,
        DIFF5_DB = 84,
    }
    /// <summary>
    /// Copying this struct, for example by reading it out of a List, copies the fields, but the
    /// MemoryStream and List members inside the payload slots still refer to the same objects.
    /// </summary>
    public struct s_ELEMENTS
    {
        public byte ID;
        public byte[] Element_start;
        public byte[] Element_size;
        public bool IsPresent;
        public s_ORI ORI;
        public s_MOD MOD1;
        public s_MOD MOD2;
        public s_MOD MOD3;
        public s_MOD MOD4;
        public s_MOD MOD5;
        public s_DIFF DIFF1;
        public s_DIFF DIFF2;
        public s_DIFF DIFF3;
        public s_DIFF DIFF4;
        public s_DIFF DIFF5;
    }
    public struct s_MINIINDEX
    {
        public byte FirstMarker;
        public byte SecondMarker;
        public byte Element_num;
        /// <summary>
        /// Because this List sits in a struct, copies of s_MINIINDEX share one list, and
        /// default(s_MINIINDEX) leaves it null.
        /// </summary>
        public List<s_ELEMENTS> Elements;
    }
    public struct s_DATA_PAGE
    {
        public List<s_MINIINDEX> PAGEDATA;
    }
    public enum e_AREA_RULE : int
    {
        SIZE = 32,
        NUMBER = 3
    }
    public enum MD5 : int
    {
        PREDEFINED = 5,
        READ = 0,
        NOREAD = 1
    }
    public enum e_RULE : int
    {
        RULE_SIZE = 68
    }
    public struct s_RULE
    {
        public byte MD5_MODE;
        public byte ZONE;
        public byte[] ORIGINAL_SIZE;
        public byte MD5_PREDEFINED;
        public byte[] START_END_AREAS;
        public byte[] CHECKSUM;
    }
    /// <summary>
    /// One 32-byte index entry: a 16-byte MD5 digest at 0–15, a 3-byte page start at 16–18 and a
    /// 3-byte page size at 19–21; bytes 22–31 are unnamed. Three bytes limit start and size to
    /// 0xFFFFFF, which is 16,777,215.
    /// </summary>
    public enum e_INDEX : int
    {
        MD5 = 0,
        PAGE_START = 16,
        PAGE_DIM = 19,
        TOT_SIZE = 32,
        MD5_SIZE = 16,
        PAGE_START_SIZE = 3,
        PAGE_DIM_SIZE = 3
    }
    public struct s_INDEX
    {
        public byte[] MD5;
        public byte[] Page_start;
        public byte[] Page_dimension;
    }
    public struct s_SUMMARY
    {
        public s_HEADER Header;
        public List<s_INDEX> Index;
    }
    public enum VERIFYFILE : int
    {
        ERROR = 0xFF,
        WARNING = 0x00,
        BYTEPOSITION =  32
    }
    /// <summary>
    /// Values are implicit (0, 1, 2), so reordering the members changes the number each type is
    /// stored as.
    /// </summary>
    public enum DESC_TYPE : int
    { 
        ASCII, 
        BINARY,
        ASCIISWAP
    }
    /// <summary>
    /// A 32-byte description block: type byte at 0, length byte at 1 and text from 2, which leaves
    /// 32 − 2 = 30 bytes for the text.
    /// </summary>
    public enum DESC_OFFSET : int
    {
        TYPE = 0,
	    LENGTH = 1,
	    DESC = 2,
	    SIZE = 32
    } 
    public struct s_DESC
    {
        public byte Type;
        public byte Length;
        public string Description;
    }
    /// <summary>
    /// DIFF payload header: CRC32_START and CRC32_SIZE take 3 bytes each (0–2, 3–5) before
    /// CRC32_VALUE at 6. A 32-byte description fills 16–47, the block count sits at 48 and blocks
    /// start at 64. These values match the enum of the same name in PWGBACKUPDEFS.
    /// </summary>
    internal enum DIFF_OFFSET : int
    {
        CRC32_START = 0,
        CRC32_SIZE = 3,
        CRC32_VALUE = 6,
        DESC = 16,

        NUM_BLOCKS = 48,

        BLOCKS_START = 64
    }
    /// <summary>
    /// Each block takes 4 bytes: a 3-byte address at 0–2 and the value byte at 3. With blocks back
    /// to back from BLOCKS_START, block index 2 would begin at 64 + 2 × 4 = 72.
    /// </summary>
    internal enum DIFF_BLOCK_OFFSET : int
    {
        ADDRESS = 0,
        VALUE = 3,

        SIZE = 4
    }
    public struct s_DIFF_DATA
    {
        public uint CRC32Start;
        public uint CRC32Size;
        public uint CRC32Value;
        public s_DESC Desc;
        public uint NumberOfBlocks;

    }
    public struct s_DIFF_BLOCK
    {
        public uint Address;
        public byte Value;
    }
    public struct s_DIFF
    {
        public bool Present;
        public s_DIFF_DATA Data;
        public List<s_DIFF_BLOCK> BlockList;
    }
    public struct s_DIFF_AREA
    {
        public int Start;
        public int Size;
    }
    public struct s_MOD
    {
        public System.IO.MemoryStream M;
        public System.IO.MemoryStream Compressed;
        public s_DESC Desc;
        public bool Present;
    }
    public struct s_ORI
    {
        public System.IO.MemoryStream M;
        public System.IO.MemoryStream Compressed;
        public bool Present;
        public s_DESC Desc;
        public byte[] Regola;
    }
    /// <summary>
    /// 4 is the byte length of a 32-bit CRC.
    /// </summary>
    public enum COMMONS: int
    {
        CRC32 = 4
    }
}
/// <summary>
/// PWG Archive
/// </summary>
namespace PWGBACKUPDEFS
{
    /// <summary>
    /// The archive header is 16 bytes. The section count and version are 2-byte values at 12–13 and
    /// 14–15, matching the ushort fields of s_HEADER; bytes 0–11 are unnamed here.
    /// </summary>
    public enum HEADER_OFFSET : int
    {
        NUM_SECTIONS = 12,
        VERSION = 14,
        SIZE = 16
    }
    public struct s_HEADER
    {
        public ushort NumSections;
        public ushort Version;
    }
    /// <summary>
    /// Each 16-byte section entry holds a type byte at 0, a 3-byte start at 1–3, a 3-byte length at
    /// 4–6 and a CRC32 at 7–10, with bytes 11–15 unnamed. The uint fields of s_INDEX_ENTRY are
    /// wider than the 3-byte start and length, which can reach at most 16,777,215.
    /// </summary>
    public enum INDEX_ENTRY_OFFSET : int
    {
        TYPE = 0,
        START = 1,
        LENGTH = 4,
        CRC32 = 7,

        SIZE = 16
    }
    public struct s_INDEX
    {
        public s_HEADER Header;
        /// <summary>
        /// ICollection has no indexer, so entries are reached by enumeration, in the order the
        /// concrete collection gives.
        /// </summary>
        public ICollection<s_INDEX_ENTRY> SectionList;
    }
    public struct s_INDEX_ENTRY
    {
        public byte Type;
        public uint Start;
        public uint Length;
        public uint CRC32;
    }
    public struct s_DESC
    {
        public byte Type;
        public byte Length;
        public string Description;
        /// <summary>
        /// The bytes read by BufferToDesc, written back as they were: a hex, word or placeholder
        /// Description does not give them back. Null for a description made from a string.
        /// </summary>
        public byte[] Raw;
    }
    public enum DESC_TYPE : int
    {
        ASCII,
        BINARY,
        ASCIISWAP
    }
    public enum DESC_OFFSET : int
    { 
        TYPE = 0, 
        LENGTH = 1,
        DESC = 2,

        SIZE = 32
    }
    /// <summary>
    /// The two values differ only in the high byte (2 versus 1); both have a zero low byte.
    /// </summary>
    public enum UNIQUE_VERSION : int
    {
        COMPRESSED = 0x0200,
        NOT_COMPRESSED = 0x0100
    }
    /// <summary>
    /// Shares the ORI, MOD and DIFF numbers with PWGDBDEFS.ELEMENT_ID and adds DATA, PRT, CFG,
    /// OTHER and SWPC. No member is 2, so Enum.IsDefined returns false for that value.
    /// </summary>
    public enum SECTION_ID : int
    {
        DATA = 0,
        ORI = 1,

        PRT = 3,
        CFG = 4,
        OTHER = 5,

        SWPC = 8,

        MOD1 = 6,
        MOD2 = 7,
        MOD3 = 32,
        MOD4 = 33,
        MOD5 = 34,

        MOD1_DB = 48,
        MOD2_DB = 49,
        MOD3_DB = 50,
        MOD4_DB = 51,
        MOD5_DB = 52,

        DIFF1 = 64,
        DIFF2 = 65,
        DIFF3 = 66,
        DIFF4 = 67,
        DIFF5 = 68,

        DIFF1_DB = 80,
        DIFF2_DB = 81,
        DIFF3_DB = 82,
        DIFF4_DB = 83,
        DIFF5_DB = 84,
    }
    /// <summary>
    /// Byte positions in the 1024-byte data section. Seven 32-byte description blocks
    /// (DESC_OFFSET.SIZE) run from 96 to 319, one for each s_ECU_DESC field in the same order.
    /// FILEID, ECUUNIQUE, DBDIFFID and DIFFZONE follow in 32-byte steps from 320 to 447. ORI_MD5
    /// spans 448–463 and PRT_DESC 480–543.
    /// </summary>
    public enum DATA_OFFSET : int
    {
        SERIAL_NUMBER = 0,
        SERIAL_NUMBER_SIZE = 8,
        OLD_CUSTOMER_CODE = 8,
        CUSTOMER_CODE = 16,

        PWG_TYPE = 10,
        PWG_HW = 32,
        PWG_SW = 34,
        PWG_PRT_SW = 36,
        PWG_PROTOCOL = 48,

        ECU_FAM = 50,
        ECU_MODEL = 51,
        ECU_OPTION = 52,
        ECU_COMM_TYPE = 56,

        /// <summary>
        /// The two lengths sit 4 bytes apart (64, 68), the width of the uint OriSize and DatSize.
        /// PRT_FLAGS likewise spans 72–75 and ends where CKS_CODE begins.
        /// </summary>
        ECU_ORI_LENGTH = 64,
        ECU_DAT_LENGTH = 68,

        PRT_FLAGS = 72,
        PRT_FLAGS_SIZE  = 4,
        CKS_CODE = 76,
        RANDOM = 80,
        RANDOM_SIZE = 2,

        DBDIFF = 88,
        DBDIFF_SIZE = 6,

        /// <summary>
        /// DESC_ECU and DESC_ECU_TYPE are both 96, so either name points to the first description
        /// block.
        /// </summary>
        DESC_ECU = 96,

        DESC_ECU_TYPE = 96,
        DESC_ECU_HW = 128,
        DESC_ECU_SW = 160,
        DESC_ECU_CAL = 192,
        DESC_ECU_VIN = 224,

        DESC_ECU1 = 256,
        DESC_ECU2 = 288,

        FILEID = 320,
        FILEID_SIZE = 32,

        ECUUNIQUE = 352,
        ECUUNIQUE_SIZE = 32,

        DBDIFFID = 384,
        DBDIFFID_SIZE = 32,

        DIFFZONE = 416,
        DIFFZONE_SIZE = 32,

        ORI_MD5 = 448,
        ORI_MD5_SIZE = 16,

        PRT_DESC = 480,
        PRT_DESC_SIZE = 64,

        SIZE = 1024
    }
    public enum DATA_FILEID_OFFSET : int
    {
        NUMSECT = 0,
	    LEVEL = 1,
	    ADDRESS = 4
    }
    public enum DATA_FILEID_LEVEL : int
    { 
        ERROR = 0,
	    WARNING = 1
    }
    public enum DATA_DIFF_OFFSET : int
    {
        NUMSECT = 3,
	    ADDRESS = 8
    }
    internal enum DIFF_OFFSET : int
    {
        CRC32_START = 0,
        CRC32_SIZE = 3,
        CRC32_VALUE = 6,
        DESC = 16,

        NUM_BLOCKS = 48,

        BLOCKS_START = 64
    }
    internal enum DIFF_BLOCK_OFFSET : int
    {
        ADDRESS = 0,
        VALUE = 3,

        SIZE = 4
    }
    public enum DATA_MD5_OFFSET : int
    {
        NUMSECT = 1,
        PREDEFINED = 5,
        ADDRESS = 8,
    }
    public enum DATA_MD5_PREDEFINED : int
    {
        FILE = 0,
        PROTOCOL = 1,
    }
    public struct s_MOD
    { 
        public bool Present;
        public s_DESC Desc;
        public System.IO.MemoryStream M;
    }
    public struct s_SWPC_DATA
    {
        public ushort Counter;
        public byte Bypass;
    }     
    public struct s_SWPC
    {
        public bool Present;
        public s_SWPC_DATA Data;
    }
    /// <summary>
    /// A 128-byte block, with the 2-byte Counter of s_SWPC_DATA at 0 and the Bypass byte at 16.
    /// </summary>
    public enum SWPC_OFFSET : int
    {
        COUNTER = 0,
        BYPASS = 16,

        SIZE = 128
    }
    public struct s_DIFF_AREA
    {
        public int Start;
        public int Size;
    }
    public struct s_FILEID
    {
        public int Start;
        public int Size;
    }
    public struct s_DIFF_DATA
    { 
        public uint CRC32Start;
        public uint CRC32Size;
        public uint CRC32Value;
        public s_DESC Desc;
        public uint NumberOfBlocks;

    }
    public struct s_DIFF_BLOCK
    {
        public uint Address;
        public byte Value;
    }
    public struct s_DIFF
    {
        public bool Present;
        public s_DIFF_DATA Data;
        public ICollection<s_DIFF_BLOCK> BlockList;
    } 
    public struct s_CAR_DATA
    {
        public byte[] SerialNumber;
        public string CustomCode;
        public ushort PWG_Type;
        public ushort PWG_HW;
        public ushort PWG_SW;
        public ushort PWG_PRT_SW;
        public ushort PWG_Protocol;
        public byte EcuFam;
        public byte EcuModel;
        public byte EcuOption;
        public byte CommType;
        public uint OriSize;
        public uint DatSize;
        public byte[] PrtFlags;
        public uint CksCode;
        public byte[] Random;
        public byte[] DbDiff;
        public s_ECU_DESC ECUDesc;
        public byte[] FILEID;
        public byte[] ECUUNIQUE;
        public byte[] DBDIFFID;
        public byte[] DIFFZONE;
        public byte[] OriMd5;
        public byte[] PrtDesc;
    }
    public struct s_ECU_DESC
    {
        public s_DESC Type;
        public s_DESC HW;
        public s_DESC SW;
        public s_DESC CAL;
        public s_DESC VIN;

        public s_DESC ECU1;
        public s_DESC ECU2;
    }
    /// <summary>
    /// The three area arrays are null in default(s_DATA) until someone assigns them.
    /// </summary>
    public struct s_DATA
    {
        public bool Present;
        public s_CAR_DATA CarData;
        public s_DIFF_AREA[] DiffArea;
        public MD5COMPUTE.MD5Area[] MD5Area;
        public s_FILEID[] FileIDArea;
    }
    public struct s_ORI
    { 
        public bool Present;
        public System.IO.MemoryStream M;
    }
    public struct s_PRT
    {
        public bool Present;
        public System.IO.MemoryStream M;
    }
    public struct s_CFG
    {
        public bool Present;
        public System.IO.MemoryStream M;
    }

    public struct s_OTHER
    {
        public bool Present;
        public System.IO.MemoryStream M;
    }

    /// <summary>
    /// These are bit numbers, not masks: test one with flags &amp; (1u &lt;&lt; bit). For example,
    /// CKS_WR_OFF = 25 gives the mask 0x02000000. All five fall in bits 23–27 of a 32-bit word.
    /// </summary>
    public enum MFLAG_BIT : int
    {
        MD5_DISABLED 		= 23, 
        CKS_WR_OFF_MSG 		= 24,
        CKS_WR_OFF 			= 25,
        CKS_RD_OFF_MSG 		= 26,
        CKS_RD_OFF	 		= 27,
    };
}
/// <summary>
/// PWG Data logging
/// </summary>
namespace PWGDATALOGGING
{
    public enum BYTEORDER : int
    {
        HL = 0,
        LH
    }
    /// <summary>
    /// The logging header is 16 bytes: a 2-byte version at 0–1 and the Signal byte at 2.
    /// </summary>
    public enum e_HEADER : int
    {
        SIZE = 16,
        VERSION = 0,
        VERSION_LENGHT = 2,
        SIGNAL =  2
    }
    public struct s_HEADER
    {
        public byte[] Version;
        public byte Signal;
    }
    /// <summary>
    /// One 64-byte signal descriptor: start position at 0, value length at 1, byte order at 2, and
    /// four 4-byte parameters at 4–19. A 4-byte minimum and maximum sit at 20–23 and 24–27, and a
    /// 32-byte description fills 32–63. Bytes 3 and 28–31 are unnamed.
    /// </summary>
    public enum e_SIGNAL : int
    {
        SIZE = 64,
        STARTPOSITION = 0,
        VALUE_LENGHT = 1,
        BYTEORDER = 2,
        PARAMETERLENGHT = 4,
        P1 = 4,
        P2 = 8,
        P3 = 12,
        P4 = 16,
        DESCRIPTION = 32,
        DESCRIPTIONLENGHT = 32,
        MINSTART = 20,
        MAXSTART = 24,
        EXTREMELENGHT = 4,
    }
    public struct s_SIGNAL
    {
        public byte StartPosition;
        public byte Lenght;
        public byte ByteOrder;
        public byte[] p1;
        public byte[] p2;
        public byte[] p3;
        public byte[] p4;
        public byte[] Minimum;
        public byte[] Maximum;
        public byte[] Description;
    }
    /// <summary>
    /// Only sizes are fixed for the timestamp (4 bytes) and checksum (2 bytes), not their offsets.
    /// s_RESULT_INDEX carries int fields named for the data length, the timestamp and checksum
    /// positions, and the total size.
    /// </summary>
    public enum e_RESULT : int
    {
        DATA = 0,
        TIMESTAMPSIZE = 4,
        CHECKSUMLENGHT = 2
    }
    public struct s_RESULT
    {
        public byte[] Data;
        public byte[] TimeStamp;
        public byte [] Checksum;
    }
    public struct s_RESULT_INDEX
    {
        public int DATALENGHT;
        public int TIMESTAMP;
        public int CHECKSUM;
        public int SIZE;
    }
}
/// <summary>
/// Vehicle List
/// </summary>
namespace PWGVEHICLELIST
{
    /// <summary>
    /// Column positions in a vehicle-list record, numbered implicitly from 0. TOT_FIELDS comes out
    /// as 15, the count of the members before it, and inserting a member earlier shifts every later
    /// index. FIELD_DAT stops after OPTION, so it has 13 columns and no MANUAL or DBDIFF.
    /// </summary>
    enum FIELD_LST : int
    { 
        ID = 0,
        BRAND,
        MODEL,
        MODEL_DESC,
        ENGINE,
        HP,
        FUEL,
        ENGINE_DESC,
        ECU_MODEL,
        ECU_VERSION,
        PROTOCOL,
        PROTOCOL_ID,
        OPTION,
        MANUAL,
        DBDIFF,
        TOT_FIELDS
    }

    enum FIELD_DAT : int
    { 
        ID = 0,
        BRAND,
        MODEL,
        MODEL_DESC,
        ENGINE,
        HP,
        FUEL,
        ENGINE_DESC,
        ECU_MODEL,
        ECU_VERSION,
        PROTOCOL,
        PROTOCOL_ID,
        OPTION,
        TOT_FIELDS
    }

    /// <summary>
    /// Holds one string for each FIELD_LST column, in the same order.
    /// </summary>
    public struct s_VEHICLE
    { 
        public string ID;
        public string Brand;
	    public string Model;
        public string ModelDesc;
        public string Engine;
        public string HP;
        public string Fuel;
        public string EngineDesc;
        public string ECUModel;
        public string ECUVersion;
        public string Protocol;
        public string ProtocolID;
        public string Option;
        public string Manual;
        public string DBDiff; 
    }
}
/// <summary>
/// PWG Public log
/// </summary>
namespace PWGPUBLICLOG
{
    /// <summary>
    /// A 32-byte log header: a version byte at 0, then six sections of 5 bytes each, a 3-byte size
    /// followed by a 2-byte CRC16. For example, EEPROM uses 1–3 and 4–5, BACKUP 6–8 and 9–10, up to
    /// TESTDATA at 26–28 and 29–30; byte 31 is unnamed.
    /// </summary>
    public enum LOG_HEADER_OFFSET : int
    { 
        VERSION = 0,
        EEPROM_SIZE = 1,
        EEPROM_CRC16 = 4,
        BACKUP_SIZE = 6,
        BACKUP_CRC16 = 9,
        HISTORY_SIZE = 11,
        HISTORY_CRC16 = 14,
        MICRO_SIZE = 16,
        MICRO_CRC16 = 19,
        ECUDESC_SIZE = 21,
        ECUDESC_CRC16 = 24,
        TESTDATA_SIZE = 26,
        TESTDATA_CRC16 = 29,
        SIZE = 32
    }
    public struct s_LOG_HEADER
    {
        public byte Version;
        public s_LOG_HEADER_SECTION EEprom;
        public s_LOG_HEADER_SECTION Backup;
        public s_LOG_HEADER_SECTION History;
        public s_LOG_HEADER_SECTION Micro;
        public s_LOG_HEADER_SECTION ECUDesc;
        public s_LOG_HEADER_SECTION TestData;
    }
    /// <summary>
    /// Size is a uint, but its header field is 3 bytes, so values stay at or below 16,777,215; the
    /// ushort CRC16 fills its 2-byte field exactly.
    /// </summary>
    public struct s_LOG_HEADER_SECTION
    {
        public bool Present;
        public uint Size;
        public ushort CRC16;
    }
    public struct s_LOG
    {
        public byte[] EEprom;
        public byte[] Backup;
        public byte[] History;
        public byte[] Micro;
        public byte[] ECUDesc;
        public byte[] TestData;
    }
    /// <summary>
    /// Positions within one EEPROM record: length byte at 2, flag at 3, a 4-byte time at 4–7
    /// matching uint Time, and data from 8; bytes 0–1 are unnamed here.
    /// </summary>
    enum EEPROM_RECORD_OFFSET : int
    { 
        LENGTH = 2,
        FLAG = 3,
        TIME = 4,
        DATA = 8
    }
    public struct s_EEPROM_RECORD
    {
        public byte Length;
        public byte Flag;
        public uint Time;
        public byte[] Data;
        public byte Checksum;
    }
    public struct s_EEPROM_LINE
    {
        public bool Private;
        public string Text;
    }
}
