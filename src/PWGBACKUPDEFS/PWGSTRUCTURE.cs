/*
 * Reads and writes the sections of a backup file held in one PWGSTRUCTURE: an index, a
 * fixed-layout DATA block, the original image, up to five modified images with matching byte-level
 * diffs, and CFG, PRT, SWPC and OTHER sections. The BufferToX methods parse a section out of a
 * byte buffer at a given offset, and the matching XToBuffer methods rebuild that section's bytes.
 * Multi-byte fields go through CNV's Reverse and INT24 helpers in both directions, so reading and
 * writing use the same byte order. CreateDiff and ApplyDiff convert between a modified image and
 * its list of changed bytes against ORI. The Compress and Decompress helpers wrap a payload in an
 * 8-byte header (3-byte length, 4-byte CRC, type byte) ahead of a zlib stream.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.IO;
using System.Data;
using System.Linq;
using System.Text;
using PWGBACKUPDEFS;

namespace PWGBACKUPDEFS
{
  /// <summary>
  /// Holds every section of one backup and owns the MemoryStreams inside them, which Dispose
  /// releases.
  /// </summary>
  public class PWGSTRUCTURE: IDisposable
  {
    public s_INDEX INDEX;
    public s_DATA DATA;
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
    public s_CFG CFG;
    public s_PRT PRT;
    public s_SWPC SWPC;
    public s_OTHER OTHER;
    /// <summary>
    /// One converter instance shared by every parse and build method for byte reversal and 24-bit
    /// reads and writes.
    /// </summary>
    private CONVERT.Convert CNV = new CONVERT.Convert();
    /// <summary>
    /// Set on the first Dispose so that later calls, including the finalizer, do nothing.
    /// </summary>
    private bool disposed = false;

    public PWGSTRUCTURE()
    {
      INDEX = new PWGBACKUPDEFS.s_INDEX();
      DATA = new PWGBACKUPDEFS.s_DATA();
      // The CarData byte arrays get their fixed sizes here because BufferToDATA copies into them
      // and DATAToBuffer copies out of them by length; an s_DATA built anywhere else needs the
      // same allocation first.
      DATA.CarData.SerialNumber = new byte[(int)DATA_OFFSET.SERIAL_NUMBER_SIZE];
      DATA.CarData.Random = new byte[(int)DATA_OFFSET.RANDOM_SIZE];
      DATA.CarData.PrtFlags = new byte[(int)DATA_OFFSET.PRT_FLAGS_SIZE];
      DATA.CarData.DbDiff = new byte[(int)DATA_OFFSET.DBDIFF_SIZE];
      DATA.CarData.FILEID = new byte[(int)DATA_OFFSET.FILEID_SIZE];
      DATA.CarData.ECUUNIQUE = new byte[(int)DATA_OFFSET.ECUUNIQUE_SIZE];
      DATA.CarData.DBDIFFID = new byte[(int)DATA_OFFSET.DBDIFFID_SIZE];
      DATA.CarData.DIFFZONE = new byte[(int)DATA_OFFSET.DIFFZONE_SIZE];
      DATA.CarData.OriMd5 = new byte[(int)DATA_OFFSET.ORI_MD5_SIZE];
      DATA.CarData.PrtDesc = new byte[(int)DATA_OFFSET.PRT_DESC_SIZE];
      ORI = new PWGBACKUPDEFS.s_ORI();
      MOD1 = new PWGBACKUPDEFS.s_MOD();
      MOD2 = new PWGBACKUPDEFS.s_MOD();
      MOD3 = new PWGBACKUPDEFS.s_MOD();
      MOD4 = new PWGBACKUPDEFS.s_MOD();
      MOD5 = new PWGBACKUPDEFS.s_MOD();
      DIFF1 = new PWGBACKUPDEFS.s_DIFF();
      DIFF2 = new PWGBACKUPDEFS.s_DIFF();
      DIFF3 = new PWGBACKUPDEFS.s_DIFF();
      DIFF4 = new PWGBACKUPDEFS.s_DIFF();
      DIFF5 = new PWGBACKUPDEFS.s_DIFF();
      CFG = new PWGBACKUPDEFS.s_CFG();
      PRT = new PWGBACKUPDEFS.s_PRT();
      SWPC = new PWGBACKUPDEFS.s_SWPC();
      OTHER = new PWGBACKUPDEFS.s_OTHER();
    }
    /// <summary>
    /// Standard dispose pattern: release the streams now, and skip the finalizer since nothing is
    /// left for it to do.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
    private void Dispose(bool disposing)
    {
      if (!this.disposed)
      {
        // Managed streams are touched only on an explicit Dispose; the finalizer path passes false
        // and just marks the object disposed.
        if (disposing)
        {
          // Only the sections that carry a stream are disposed; DIFF and SWPC hold parsed values
          // and INDEX and DATA hold arrays, so they need no cleanup.
          if(ORI.M!=null) ORI.M.Dispose();
          if(MOD1.M!=null)MOD1.M.Dispose();
          if(MOD2.M!=null)MOD2.M.Dispose();
          if(MOD3.M!=null)MOD3.M.Dispose();
          if(MOD4.M!=null)MOD4.M.Dispose();
          if(MOD5.M!=null)MOD5.M.Dispose();
          if(CFG.M!=null)CFG.M.Dispose();
          if(PRT.M!=null)PRT.M.Dispose();
          if (OTHER.M != null) OTHER.M.Dispose();
        }
        this.disposed = true;
      }
    }
    ~PWGSTRUCTURE()
    {
      Dispose(false);
    }
    /// <summary>
    /// Appends one readable line per CarData field to the caller's list; nothing is cleared first,
    /// so repeated calls keep adding lines.
    /// </summary>
    public void DumpDATA(s_DATA DATA, ref List<string>DstList)
    {
      DstList.Add("Ser.Number: " + BitConverter.ToString(DATA.CarData.SerialNumber).Replace("-", string.Empty));
      DstList.Add("Customer: " + DATA.CarData.CustomCode);
      DstList.Add("Type: " + Convert.ToString(DATA.CarData.PWG_Type));
      // The value is printed in hex and a dot goes in after the first digit, e.g. 0x0123 becomes
      // "123" and then "1.23".
      DstList.Add("Hardware: " + Convert.ToString(DATA.CarData.PWG_HW, 16).Insert(1, "."));
      DstList.Add("Firmware: " + Convert.ToString(DATA.CarData.PWG_SW, 16).Insert(1, "."));
      DstList.Add("Protocol: " + Convert.ToString(DATA.CarData.PWG_Protocol));
      DstList.Add("Prt SW: " + Convert.ToString(DATA.CarData.PWG_PRT_SW, 16).Insert(1, "."));
      DstList.Add("ECU Fam.: 0x" + Convert.ToString(DATA.CarData.EcuFam, 16));
      DstList.Add("ECU Model: 0x" + Convert.ToString(DATA.CarData.EcuModel, 16));
      DstList.Add("ECU Type: " + DATA.CarData.ECUDesc.Type.Description);
      DstList.Add("ECU HW: " + DATA.CarData.ECUDesc.HW.Description);
      DstList.Add("ECU SW: " + DATA.CarData.ECUDesc.SW.Description);
      DstList.Add("CAL: " + DATA.CarData.ECUDesc.CAL.Description);
      DstList.Add("VIN/SN: " + DATA.CarData.ECUDesc.VIN.Description);
      DstList.Add("ECU1: " + DATA.CarData.ECUDesc.ECU1.Description);
      DstList.Add("ECU2: " + DATA.CarData.ECUDesc.ECU2.Description);
    }
    /// <summary>
    /// Decodes one descriptor: a type byte, a length byte, then Length payload bytes starting at
    /// DESC_OFFSET.DESC. Raw keeps the payload as stored, and Description is a display string built
    /// from it.
    /// </summary>
    public void BufferToDesc(byte[] SrcBuffer, uint Offset, ref s_DESC Desc)
    {
      Desc.Type = SrcBuffer[Offset];
      Desc.Length = SrcBuffer[Offset + (uint)DESC_OFFSET.LENGTH];
      Desc.Description = "";
      Desc.Raw = null;
      // A zero length leaves Description empty and Raw null, so DescToBuffer will encode the empty
      // Description instead.
      if (Desc.Length == 0) return;
      byte[] Desc_bytes = new byte[Desc.Length];
      Array.Copy(SrcBuffer, Offset + (uint)DESC_OFFSET.DESC, Desc_bytes, 0, Desc.Length);
      // Raw is cloned before the ASCIISWAP pair swap below, so it keeps the stored byte order that
      // DescToBuffer writes back.
      Desc.Raw = (byte[])Desc_bytes.Clone();
      if (Desc.Type == (byte)DESC_TYPE.BINARY)
      {
        Desc.Description = BitConverter.ToString(Desc_bytes).Replace("-", "");
      }
      else
      {
        if (Desc.Type == (byte)DESC_TYPE.ASCIISWAP)
        {
          // An odd length loses its last byte from Length so the pair loop stays inside the array;
          // with 5 bytes, pairs (0,1) and (2,3) are swapped and byte 4 stays put.
          if (Desc.Length % 2 == 1) Desc.Length--;
          for (int i = 0; i < Desc.Length; i += 2)
            Array.Reverse(Desc_bytes, i, 2);
        }
        // Text is shown only when it fits in 32 bytes and every byte is 7-bit ASCII; anything else
        // is masked as "*****".
        if (Desc.Length <= 32 && Array.TrueForAll(Desc_bytes, c => (c & 0x80) == 0))
          Desc.Description = System.Text.Encoding.ASCII.GetString(Desc_bytes);
        else
          Desc.Description = "*****";
      }
    }
    /// <summary>
    /// Builds a descriptor from user text: it is cut to 20 characters, and Raw is set to null so
    /// DescToBuffer encodes Description as ASCII.
    /// </summary>
    public void StringToDesc(string SrcString, ref s_DESC Desc)
    {
      if (SrcString.Length > 20) SrcString = SrcString.Substring(0, 20);
      Desc.Type = (byte)DESC_TYPE.ASCII;
      Desc.Length = (byte)SrcString.Length;
      Desc.Description = SrcString;
      Desc.Raw = null;
    }
    /// <summary>
    /// Parses the index header and then NumSections entries stored back to back after it. Each
    /// entry gives a section type, a 24-bit start and length, and a CRC32.
    /// </summary>
    public void BufferToINDEX(byte[] SrcBuffer, uint Offset,ref s_INDEX INDEX)
    {
      INDEX.Header.NumSections = CNV.ReverseUInt16(BitConverter.ToUInt16(SrcBuffer, (int)Offset + (int)HEADER_OFFSET.NUM_SECTIONS));
      INDEX.Header.Version = CNV.ReverseUInt16(BitConverter.ToUInt16(SrcBuffer, (int)Offset + (int)HEADER_OFFSET.VERSION));
      INDEX.SectionList = new List<s_INDEX_ENTRY>();
      for (int i = 0; i < INDEX.Header.NumSections; i++)
      {
        // Entry i sits at Offset + HEADER_OFFSET.SIZE + i * INDEX_ENTRY_OFFSET.SIZE; no bounds
        // check is made against SrcBuffer, so a count larger than the buffer holds ends in an
        // exception.
        uint Index_Offset = Offset + (uint)HEADER_OFFSET.SIZE + (uint)i * (uint)INDEX_ENTRY_OFFSET.SIZE;
        s_INDEX_ENTRY temp;
        temp.Type = SrcBuffer[Index_Offset];
        temp.Start = CNV.ReadINT24(SrcBuffer, Index_Offset+(uint)INDEX_ENTRY_OFFSET.START);
        temp.Length = CNV.ReadINT24(SrcBuffer, Index_Offset+(uint)INDEX_ENTRY_OFFSET.LENGTH);
        temp.CRC32 = CNV.ReverseUInt32(BitConverter.ToUInt32(SrcBuffer, (int)Index_Offset + (int)INDEX_ENTRY_OFFSET.CRC32));
        INDEX.SectionList.Add(temp);
      }
    }
    /// <summary>
    /// Returns the length of the first index entry with this type, or 0 when there is none, so a
    /// missing section and an empty one look the same. It needs SectionList filled by
    /// BufferToINDEX.
    /// </summary>
    public int SectionSize(SECTION_ID SectionID)
    {
      foreach (s_INDEX_ENTRY E in INDEX.SectionList)
        if (E.Type == (byte)SectionID) return (int)E.Length;
      return 0;
    }
    /// <summary>
    /// Rebuilds a modified image by copying ORI and overwriting one byte per diff block; MOD gets
    /// the new stream and the diff's descriptor.
    /// </summary>
    public void ApplyDiff(s_ORI ORI, ref s_MOD MOD, ref s_DIFF DIFF)
    {
      byte[] O = ORI.M.ToArray();
      foreach (s_DIFF_BLOCK B in DIFF.BlockList)
        if (B.Address < O.Length)
          O[B.Address] = B.Value;
      MOD.M = new MemoryStream(O);
      MOD.Desc = DIFF.Data.Desc;
      MOD.Present = true;
    }
    /// <summary>
    /// Records every byte that differs between ORI and MOD inside the given areas as an
    /// address/value block. The diff is kept only when its blocks take up no more bytes than the
    /// original image.
    /// </summary>
    public void CreateDiff(s_DIFF_AREA[] DiffArea, s_ORI ORI, ref s_MOD MOD, ref s_DIFF DIFF)
    {
      List<s_DIFF_BLOCK> blocks = new List<s_DIFF_BLOCK>();
      byte[] O = ORI.M.ToArray();
      byte[] M = MOD.M.ToArray();

      foreach (s_DIFF_AREA Area in DiffArea)
      {
        // Each area is clipped to the shorter image. For example, Start=-5 and Size=20 over images
        // of 10 and 12 bytes scans indexes 0 to 9.
        int AreaStart = Math.Max(Area.Start, 0);
        int AreaEnd = (int)Math.Min((long)Area.Start + Area.Size, (long)Math.Min(O.Length, M.Length));
        for (int i = AreaStart; i < AreaEnd; i++)
        {
          if (O[i] != M[i])
          {
            s_DIFF_BLOCK temp;
            temp.Address = (uint)i;
            temp.Value = M[i];
            blocks.Add(temp);
          }
        }
      }
      
      // When the blocks would outgrow the image, Present is cleared and BlockList and Data keep
      // whatever they held before.
      if (blocks.Count * (int)DIFF_BLOCK_OFFSET.SIZE > O.Length)
      {
        DIFF.Present = false;
      }
      else
      {
        DIFF.BlockList = new List<s_DIFF_BLOCK>(blocks);
        // The CRC is taken over ORI with only the recorded blocks applied, i.e. exactly what
        // ApplyDiff rebuilds, not over MOD itself, which may also differ outside the areas.
        byte[] ModData = new byte[O.Length];
        Array.Copy(O, ModData, ModData.Length);
        foreach (s_DIFF_BLOCK B in DIFF.BlockList)
          ModData[B.Address] = B.Value;
        DIFF.Data.CRC32Start = 0;
        DIFF.Data.CRC32Size = (uint)ORI.M.Length;
        DIFF.Data.CRC32Value = new CRCCOMPUTE.CRC32().Calculate(ModData);
        DIFF.Data.NumberOfBlocks = (uint)DIFF.BlockList.Count;
        DIFF.Data.Desc = MOD.Desc;
        DIFF.Present = true;
      }
    }
    /// <summary>
    /// Compares each FileID area of the modified and original images. It returns 0 when all match
    /// or no areas exist, and on the first mismatch returns 1 if the FILEID level byte equals
    /// WARNING, otherwise -1.
    /// </summary>
    public int VerifyFileID(byte[] ModData, byte[] OriData, s_DATA DATA)
    {
      int Result = 0;
      foreach (s_FILEID E in DATA.FileIDArea)
      {
        byte[] O = new byte[E.Size];
        byte[] M = new byte[E.Size];
        // Array.Copy throws if an area's Start + Size runs past the end of either image.
        Array.Copy(OriData, E.Start, O, 0, E.Size);
        Array.Copy(ModData, E.Start, M, 0, E.Size);
        if (!M.SequenceEqual(O))
        {
          if (DATA.CarData.FILEID[(int)DATA_FILEID_OFFSET.LEVEL] == (int)DATA_FILEID_LEVEL.WARNING)
            Result = 1;
          else
            Result = -1;
          break;
        }
      }
      return Result;
    }
    /// <summary>
    /// Parses the fixed DATA layout at Offset into the caller's s_DATA, whose CarData arrays must
    /// already have their sizes. It then expands the FILEID, DBDIFFID and DIFFZONE tables into area
    /// arrays and sets Present.
    /// </summary>
    public void BufferToDATA(byte[] SrcBuffer, uint Offset, ref s_DATA DATA)
    {
      // SerialNumber
      Array.Copy(SrcBuffer, Offset, DATA.CarData.SerialNumber, 0, (int)DATA_OFFSET.SERIAL_NUMBER_SIZE);
      // The customer code is always 5 bytes decoded with the system default encoding, the same
      // encoding and width DATAToBuffer uses to write it.
      DATA.CarData.CustomCode = System.Text.Encoding.Default.GetString(SrcBuffer, (int)Offset + (int)DATA_OFFSET.CUSTOMER_CODE, 5);
      DATA.CarData.PWG_Type = CNV.ReverseUInt16(BitConverter.ToUInt16(SrcBuffer, (int)Offset + (int)DATA_OFFSET.PWG_TYPE));
      DATA.CarData.PWG_HW = CNV.ReverseUInt16(BitConverter.ToUInt16(SrcBuffer, (int)Offset + (int)DATA_OFFSET.PWG_HW));
      DATA.CarData.PWG_SW = CNV.ReverseUInt16(BitConverter.ToUInt16(SrcBuffer, (int)Offset + (int)DATA_OFFSET.PWG_SW));
      DATA.CarData.PWG_PRT_SW = CNV.ReverseUInt16(BitConverter.ToUInt16(SrcBuffer, (int)Offset + (int)DATA_OFFSET.PWG_PRT_SW));
      DATA.CarData.PWG_Protocol = CNV.ReverseUInt16(BitConverter.ToUInt16(SrcBuffer, (int)Offset + (int)DATA_OFFSET.PWG_PROTOCOL));
      DATA.CarData.EcuFam = SrcBuffer[Offset + (uint)DATA_OFFSET.ECU_FAM];
      DATA.CarData.EcuModel = SrcBuffer[Offset + (uint)DATA_OFFSET.ECU_MODEL];
      DATA.CarData.EcuOption = SrcBuffer[Offset + (uint)DATA_OFFSET.ECU_OPTION];
      DATA.CarData.CommType = SrcBuffer[Offset + (uint)DATA_OFFSET.ECU_COMM_TYPE];
      DATA.CarData.OriSize = CNV.ReverseUInt32(BitConverter.ToUInt32(SrcBuffer, (int)Offset + (int)DATA_OFFSET.ECU_ORI_LENGTH));
      DATA.CarData.DatSize = CNV.ReverseUInt32(BitConverter.ToUInt32(SrcBuffer, (int)Offset + (int)DATA_OFFSET.ECU_DAT_LENGTH));
      Array.Copy(SrcBuffer, (Int32)Offset + (int)DATA_OFFSET.PRT_FLAGS, DATA.CarData.PrtFlags, 0, (int)DATA_OFFSET.PRT_FLAGS_SIZE);
      DATA.CarData.CksCode = CNV.ReverseUInt32(BitConverter.ToUInt32(SrcBuffer, (int)Offset + (int)DATA_OFFSET.CKS_CODE));
      Array.Copy(SrcBuffer, Offset + (uint)DATA_OFFSET.RANDOM, DATA.CarData.Random, 0, (int)DATA_OFFSET.RANDOM_SIZE);
      Array.Copy(SrcBuffer, Offset + (uint)DATA_OFFSET.DBDIFF, DATA.CarData.DbDiff, 0, (int)DATA_OFFSET.DBDIFF_SIZE);
      // The seven ECU descriptors start at DESC_ECU; BufferToVehicleInfo steps through them.
      BufferToVehicleInfo(SrcBuffer, Offset + (uint)DATA_OFFSET.DESC_ECU, ref DATA.CarData.ECUDesc);
      Array.Copy(SrcBuffer, Offset + (uint)DATA_OFFSET.FILEID, DATA.CarData.FILEID, 0, (int)DATA_OFFSET.FILEID_SIZE);
      // The entry count is the stored count byte, capped by how many 4-byte entries fit after
      // ADDRESS. For example, a count of 9 with room for 20 bytes gives 5 entries.
      int FileIDEntries = Math.Min((int)DATA.CarData.FILEID[(int)DATA_FILEID_OFFSET.NUMSECT], (DATA.CarData.FILEID.Length - (int)DATA_FILEID_OFFSET.ADDRESS) / 4);
      DATA.FileIDArea = new s_FILEID[FileIDEntries];
      for (int i = 0; i < FileIDEntries; i++)
      {
        // A FileID entry is a 24-bit start followed by a one-byte size, so one area covers at most
        // 255 bytes.
        DATA.FileIDArea[i].Start = (int)CNV.ReadINT24(DATA.CarData.FILEID, (uint)((int)DATA_FILEID_OFFSET.ADDRESS + i * 4));
        DATA.FileIDArea[i].Size = DATA.CarData.FILEID[((int)DATA_FILEID_OFFSET.ADDRESS + i * 4) + 3];
      }
      Array.Copy(SrcBuffer, Offset + (uint)DATA_OFFSET.ECUUNIQUE, DATA.CarData.ECUUNIQUE, 0, (int)DATA_OFFSET.ECUUNIQUE_SIZE);
      Array.Copy(SrcBuffer, Offset + (uint)DATA_OFFSET.DBDIFFID, DATA.CarData.DBDIFFID, 0, (int)DATA_OFFSET.DBDIFFID_SIZE);
      // MD5 and diff-zone tables use 6-byte entries, and their count is capped the same way as the
      // FileID table.
      int Md5Entries = Math.Min((int)DATA.CarData.DBDIFFID[(int)DATA_MD5_OFFSET.NUMSECT], (DATA.CarData.DBDIFFID.Length - (int)DATA_MD5_OFFSET.ADDRESS) / 6);
      DATA.MD5Area = new MD5COMPUTE.MD5Area[Md5Entries];
      for (int i = 0; i < Md5Entries; i++)
      {
        DATA.MD5Area[i].Start = (int)CNV.ReadINT24(DATA.CarData.DBDIFFID, (uint)((int)DATA_MD5_OFFSET.ADDRESS + i * 6));
        // The second 24-bit value is an end address, so Size = end - start; start 0x001000 with
        // end 0x001800 gives 0x800.
        DATA.MD5Area[i].Size = (int)CNV.ReadINT24(DATA.CarData.DBDIFFID, (uint)((int)DATA_MD5_OFFSET.ADDRESS + i * 6 + 3)) - DATA.MD5Area[i].Start;
      }
      Array.Copy(SrcBuffer, Offset + (uint)DATA_OFFSET.DIFFZONE, DATA.CarData.DIFFZONE, 0, (int)DATA_OFFSET.DIFFZONE_SIZE);
      int DiffZoneEntries = Math.Min((int)DATA.CarData.DIFFZONE[(int)DATA_DIFF_OFFSET.NUMSECT], (DATA.CarData.DIFFZONE.Length - (int)DATA_DIFF_OFFSET.ADDRESS) / 6);
      DATA.DiffArea = new s_DIFF_AREA[DiffZoneEntries];
      for (int i = 0; i < DiffZoneEntries; i++)
      {
        DATA.DiffArea[i].Start = (int)CNV.ReadINT24(DATA.CarData.DIFFZONE, (uint)((int)DATA_DIFF_OFFSET.ADDRESS + i * 6));
        DATA.DiffArea[i].Size = (int)CNV.ReadINT24(DATA.CarData.DIFFZONE, (uint)((int)DATA_DIFF_OFFSET.ADDRESS + i * 6 + 3)) - DATA.DiffArea[i].Start;
      }
      Array.Copy(SrcBuffer, Offset + (uint)DATA_OFFSET.ORI_MD5, DATA.CarData.OriMd5, 0, (int)DATA_OFFSET.ORI_MD5_SIZE);
      Array.Copy(SrcBuffer, Offset + (uint)DATA_OFFSET.PRT_DESC, DATA.CarData.PrtDesc, 0, (int)DATA_OFFSET.PRT_DESC_SIZE);
      DATA.Present = true;
    }
    /// <summary>
    /// Reads seven consecutive descriptors, each DESC_OFFSET.SIZE bytes apart, in the order Type,
    /// HW, SW, CAL, VIN, ECU1, ECU2; DATAToBuffer writes them back in the same order.
    /// </summary>
    public void BufferToVehicleInfo(byte[] SrcBuffer, uint Offset, ref s_ECU_DESC ECUDesc)
    {
      uint i = 0;
      BufferToDesc(SrcBuffer, Offset + (uint)DESC_OFFSET.SIZE * i, ref ECUDesc.Type);
      i++;
      BufferToDesc(SrcBuffer, Offset + (uint)DESC_OFFSET.SIZE * i, ref ECUDesc.HW);
      i++;
      BufferToDesc(SrcBuffer, Offset + (uint)DESC_OFFSET.SIZE * i, ref ECUDesc.SW);
      i++;
      BufferToDesc(SrcBuffer, Offset + (uint)DESC_OFFSET.SIZE * i, ref ECUDesc.CAL);
      i++;
      BufferToDesc(SrcBuffer, Offset + (uint)DESC_OFFSET.SIZE * i, ref ECUDesc.VIN);
      i++;
      BufferToDesc(SrcBuffer, Offset + (uint)DESC_OFFSET.SIZE * i, ref ECUDesc.ECU1);
      i++;
      BufferToDesc(SrcBuffer, Offset + (uint)DESC_OFFSET.SIZE * i, ref ECUDesc.ECU2);
      i++;
    }
    /// <summary>
    /// Copies Size bytes into a new growable stream whose Position ends up at the end; ORIToBuffer
    /// uses ToArray, so the position does not matter there.
    /// </summary>
    public void BufferToORI(byte[] SrcBuffer, uint Offset, uint Size, ref s_ORI ORI)
    {
      ORI.M = new System.IO.MemoryStream();
      ORI.M.Write(SrcBuffer, (int)Offset, (int)Size);
      ORI.Present = true;
    }
    /// <summary>
    /// A MOD section is a descriptor followed by the image, so Size counts both and the stream gets
    /// Size minus DESC_OFFSET.SIZE bytes.
    /// </summary>
    public void BufferToMOD(byte[] SrcBuffer, uint Offset, uint Size, ref s_MOD MOD)
    {
      MOD.M = new System.IO.MemoryStream();
      BufferToDesc(SrcBuffer, Offset, ref MOD.Desc);
      MOD.M.Write(SrcBuffer, (int)Offset + (int)DESC_OFFSET.SIZE, (int)Size - (int)DESC_OFFSET.SIZE);
      MOD.Present = true;
    }
    /// <summary>
    /// Loads ORI or MOD1 to MOD5 straight from an image; any other section ID is ignored. MOD
    /// sections take Desc as their descriptor text, while ORI has none.
    /// </summary>
    public void AssignSection(SECTION_ID SectionID, byte[] SrcBuffer, string Desc)
    {
      switch (SectionID)
      {
        case SECTION_ID.ORI:
          // MemoryStream(byte[]) wraps SrcBuffer without copying, so the section shares that array
          // with the caller, and the stream cannot grow past its length.
          ORI.M = new System.IO.MemoryStream(SrcBuffer);
          ORI.M.Write(SrcBuffer, 0, SrcBuffer.Length);
          ORI.Present = true;
          break;
        case SECTION_ID.MOD1:
          StringToDesc(Desc, ref MOD1.Desc);
          MOD1.M = new System.IO.MemoryStream(SrcBuffer);
          MOD1.M.Write(SrcBuffer, 0, SrcBuffer.Length);
          MOD1.Present = true;
          break;
        case SECTION_ID.MOD2:
          StringToDesc(Desc, ref MOD2.Desc);
          MOD2.M = new System.IO.MemoryStream(SrcBuffer);
          MOD2.M.Write(SrcBuffer, 0, SrcBuffer.Length);
          MOD2.Present = true;
          break;
        case SECTION_ID.MOD3:
          StringToDesc(Desc, ref MOD3.Desc);
          MOD3.M = new System.IO.MemoryStream(SrcBuffer);
          MOD3.M.Write(SrcBuffer, 0, SrcBuffer.Length);
          MOD3.Present = true;
          break;
        case SECTION_ID.MOD4:
          StringToDesc(Desc, ref MOD4.Desc);
          MOD4.M = new System.IO.MemoryStream(SrcBuffer);
          MOD4.M.Write(SrcBuffer, 0, SrcBuffer.Length);
          MOD4.Present = true;
          break;
        case SECTION_ID.MOD5:
          StringToDesc(Desc, ref MOD5.Desc);
          MOD5.M = new System.IO.MemoryStream(SrcBuffer);
          MOD5.M.Write(SrcBuffer, 0, SrcBuffer.Length);
          MOD5.Present = true;
          break;
      }
    }
    /// <summary>
    /// Parses the diff header (CRC range and value, descriptor, block count) and then the 4-field
    /// blocks starting at BLOCKS_START.
    /// </summary>
    public void BufferToDIFF(byte[] SrcBuffer, uint Offset, uint Size, ref s_DIFF DIFF)
    {
      DIFF.Data.CRC32Start = CNV.ReadINT24(SrcBuffer, Offset);
      DIFF.Data.CRC32Size = CNV.ReadINT24(SrcBuffer, Offset + (uint)DIFF_OFFSET.CRC32_SIZE);
      DIFF.Data.CRC32Value = CNV.ReverseUInt32(BitConverter.ToUInt32(SrcBuffer, (int)Offset + (int)DIFF_OFFSET.CRC32_VALUE));
      BufferToDesc(SrcBuffer, Offset + (uint)DIFF_OFFSET.DESC, ref DIFF.Data.Desc);
      DIFF.Data.NumberOfBlocks = CNV.ReverseUInt32(BitConverter.ToUInt32(SrcBuffer, (int)Offset + (int)DIFF_OFFSET.NUM_BLOCKS));
      DIFF.BlockList = new List<s_DIFF_BLOCK>();
      // Blocks are read only while whole ones fit between BLOCKS_START and the end of SrcBuffer
      // (not the Size argument), so a count larger than the data holds reads fewer blocks instead
      // of throwing.
      long AvailableBlocks = Math.Max(((long)SrcBuffer.Length - Offset - (int)DIFF_OFFSET.BLOCKS_START) / (int)DIFF_BLOCK_OFFSET.SIZE, 0);
      for (int i = 0; i < DIFF.Data.NumberOfBlocks && i < AvailableBlocks; i++)
      {
        uint DiffOffset = Offset + (uint)DIFF_OFFSET.BLOCKS_START + (uint)i * (uint)DIFF_BLOCK_OFFSET.SIZE;
        s_DIFF_BLOCK DiffBlock;
        DiffBlock.Address = CNV.ReadINT24(SrcBuffer, DiffOffset);
        DiffBlock.Value = SrcBuffer[DiffOffset + (uint)DIFF_BLOCK_OFFSET.VALUE];
        DIFF.BlockList.Add(DiffBlock);
      }
      DIFF.Present = true;
    }
    public void BufferToPRT(byte[] SrcBuffer, uint Offset, uint Size, ref s_PRT PRT)
    {
      PRT.M = new System.IO.MemoryStream();
      PRT.M.Write(SrcBuffer, (int)Offset, (int)Size);
      PRT.Present = true;
    }
    public void BufferToCFG(byte[] SrcBuffer, uint Offset, uint Size, ref s_CFG CFG)
    {
      CFG.M = new System.IO.MemoryStream();
      CFG.M.Write(SrcBuffer, (int)Offset, (int)Size);
      CFG.Present = true;
    }
    public void BufferToSWPC(byte[] SrcBuffer, uint Offset, uint Size, ref s_SWPC SWPC)
    {
      // Only the counter at the section start and the bypass byte are kept; Size is not used.
      SWPC.Data.Counter = CNV.ReverseUInt16(BitConverter.ToUInt16(SrcBuffer, (int)Offset));
      SWPC.Data.Bypass = SrcBuffer[Offset+(uint)SWPC_OFFSET.BYPASS];
      SWPC.Present = true;
    }
    public void BufferToOTHER(byte[] SrcBuffer, uint Offset, uint Size, ref s_OTHER OTHER)
    {
      OTHER.M = new System.IO.MemoryStream();
      OTHER.M.Write(SrcBuffer, (int)Offset, (int)Size);
      OTHER.Present = true;
    }
    /// <summary>
    /// Builds a DATA block of DATA_OFFSET.SIZE bytes, pre-filled with 0xFF so any byte no field
    /// covers stays 0xFF. Fields go back at the same offsets BufferToDATA reads them from.
    /// </summary>
    public byte[] DATAToBuffer(s_DATA DATA)
    {
      byte[] Buffer = Enumerable.ToArray(Enumerable.Repeat((byte)0xFF, (int)DATA_OFFSET.SIZE));
      Array.Copy(DATA.CarData.SerialNumber, 0, Buffer, (int)DATA_OFFSET.SERIAL_NUMBER, (int)DATA_OFFSET.SERIAL_NUMBER_SIZE);
      // The four bytes from index 8 are written as zeros instead of being left 0xFF.
      Array.Copy(Enumerable.ToArray(Enumerable.Repeat((byte)0x00, 4)), 0, Buffer, 8, 4);
      // CustomCode must encode to at least 5 bytes or Array.Copy throws; any bytes after the fifth
      // are dropped.
      Array.Copy(System.Text.Encoding.Default.GetBytes(DATA.CarData.CustomCode), 0, Buffer, (int)DATA_OFFSET.CUSTOMER_CODE, 5);
      Array.Copy(BitConverter.GetBytes(CNV.ReverseUInt16(DATA.CarData.PWG_Type)), 0, Buffer, (int)DATA_OFFSET.PWG_TYPE, 2);
      Array.Copy(BitConverter.GetBytes(CNV.ReverseUInt16(DATA.CarData.PWG_HW)), 0, Buffer, (int)DATA_OFFSET.PWG_HW, 2);
      Array.Copy(BitConverter.GetBytes(CNV.ReverseUInt16(DATA.CarData.PWG_SW)), 0, Buffer, (int)DATA_OFFSET.PWG_SW, 2);
      Array.Copy(BitConverter.GetBytes(CNV.ReverseUInt16(DATA.CarData.PWG_PRT_SW)), 0, Buffer, (int)DATA_OFFSET.PWG_PRT_SW, 2);
      Array.Copy(BitConverter.GetBytes(CNV.ReverseUInt16(DATA.CarData.PWG_Protocol)), 0, Buffer, (int)DATA_OFFSET.PWG_PROTOCOL, 2);
      Buffer[(int)DATA_OFFSET.ECU_FAM] = DATA.CarData.EcuFam;
      Buffer[(int)DATA_OFFSET.ECU_MODEL] = DATA.CarData.EcuModel;
      Buffer[(int)DATA_OFFSET.ECU_OPTION] = DATA.CarData.EcuOption;
      Buffer[(int)DATA_OFFSET.ECU_COMM_TYPE] = DATA.CarData.CommType;
      Array.Copy(BitConverter.GetBytes(CNV.ReverseUInt32(DATA.CarData.OriSize)), 0, Buffer, (int)DATA_OFFSET.ECU_ORI_LENGTH, 4);
      Array.Copy(BitConverter.GetBytes(CNV.ReverseUInt32(DATA.CarData.DatSize)), 0, Buffer, (int)DATA_OFFSET.ECU_DAT_LENGTH, 4);
      Array.Copy(DATA.CarData.PrtFlags, 0, Buffer, (int)DATA_OFFSET.PRT_FLAGS, (int)DATA_OFFSET.PRT_FLAGS_SIZE);
      Array.Copy(BitConverter.GetBytes(CNV.ReverseUInt32(DATA.CarData.CksCode)), 0, Buffer, (int)DATA_OFFSET.CKS_CODE, 4);
      Array.Copy(DATA.CarData.Random, 0, Buffer, (int)DATA_OFFSET.RANDOM, (int)DATA_OFFSET.RANDOM_SIZE);
      Array.Copy(DATA.CarData.DbDiff, 0, Buffer, (int)DATA_OFFSET.DBDIFF, (int)DATA_OFFSET.DBDIFF_SIZE);
      // Each descriptor is re-encoded by DescToBuffer, so one parsed from a buffer is written back
      // from its unswapped Raw bytes.
      Array.Copy(DescToBuffer(DATA.CarData.ECUDesc.Type), 0, Buffer, (int)DATA_OFFSET.DESC_ECU_TYPE, (int)DESC_OFFSET.SIZE);
      Array.Copy(DescToBuffer(DATA.CarData.ECUDesc.HW), 0, Buffer, (int)DATA_OFFSET.DESC_ECU_HW, (int)DESC_OFFSET.SIZE);
      Array.Copy(DescToBuffer(DATA.CarData.ECUDesc.SW), 0, Buffer, (int)DATA_OFFSET.DESC_ECU_SW, (int)DESC_OFFSET.SIZE);
      Array.Copy(DescToBuffer(DATA.CarData.ECUDesc.CAL), 0, Buffer, (int)DATA_OFFSET.DESC_ECU_CAL, (int)DESC_OFFSET.SIZE);
      Array.Copy(DescToBuffer(DATA.CarData.ECUDesc.VIN), 0, Buffer, (int)DATA_OFFSET.DESC_ECU_VIN, (int)DESC_OFFSET.SIZE);
      Array.Copy(DescToBuffer(DATA.CarData.ECUDesc.ECU1), 0, Buffer, (int)DATA_OFFSET.DESC_ECU1, (int)DESC_OFFSET.SIZE);
      Array.Copy(DescToBuffer(DATA.CarData.ECUDesc.ECU2), 0, Buffer, (int)DATA_OFFSET.DESC_ECU2, (int)DESC_OFFSET.SIZE);
      Array.Copy(DATA.CarData.FILEID, 0, Buffer, (int)DATA_OFFSET.FILEID, (int)DATA_OFFSET.FILEID_SIZE);
      Array.Copy(DATA.CarData.ECUUNIQUE, 0, Buffer, (int)DATA_OFFSET.ECUUNIQUE, (int)DATA_OFFSET.ECUUNIQUE_SIZE);
      Array.Copy(DATA.CarData.DBDIFFID, 0, Buffer, (int)DATA_OFFSET.DBDIFFID, (int)DATA_OFFSET.DBDIFFID_SIZE);
      Array.Copy(DATA.CarData.DIFFZONE, 0, Buffer, (int)DATA_OFFSET.DIFFZONE, (int)DATA_OFFSET.DIFFZONE_SIZE);
      Array.Copy(DATA.CarData.OriMd5, 0, Buffer, (int)DATA_OFFSET.ORI_MD5, (int)DATA_OFFSET.ORI_MD5_SIZE);
      Array.Copy(DATA.CarData.PrtDesc, 0, Buffer, (int)DATA_OFFSET.PRT_DESC, (int)DATA_OFFSET.PRT_DESC_SIZE);
      return Buffer;
    }

    /// <summary>
    /// Builds an ID as "00" plus protocol, family and model in two-digit uppercase hex. Protocol 3,
    /// family 0x1A and model 5 give "00031A05"; a protocol above 0xFF prints more than two digits.
    /// </summary>
    public string DATAToEcuID(s_DATA DATA)
    {
      return string.Format("00{0:X2}{1:X2}{2:X2}", DATA.CarData.PWG_Protocol, DATA.CarData.EcuFam, DATA.CarData.EcuModel);
    }
    /// <summary>
    /// Encodes a descriptor into DESC_OFFSET.SIZE bytes pre-filled with 0xFF: type, length, then
    /// Raw if present or else the ASCII bytes of Description.
    /// </summary>
    public byte[] DescToBuffer(s_DESC Desc)
    {
      byte[] Buffer = Enumerable.ToArray(Enumerable.Repeat((byte)0xFF, (int)DESC_OFFSET.SIZE));
      Buffer[(int)DESC_OFFSET.TYPE] = Desc.Type;
      Buffer[(int)DESC_OFFSET.LENGTH] = Desc.Length;
      byte[] _buff;
      _buff = Desc.Raw ?? System.Text.Encoding.ASCII.GetBytes(Desc.Description);
      // A payload longer than the space after DESC_OFFSET.DESC makes Array.Copy throw;
      // StringToDesc's 20-character cap keeps typed text short.
      Array.Copy(_buff, 0, Buffer, (int)DESC_OFFSET.DESC, _buff.Length);
      return Buffer;
    }

    public byte[] ORIToBuffer(s_ORI ORI)
    {
      return ORI.M.ToArray();
    }

    /// <summary>
    /// Output is the descriptor bytes followed by the whole image, matching the layout BufferToMOD
    /// reads.
    /// </summary>
    public byte[] MODToBuffer(s_MOD MOD)//it is assumed that MOD.DESC already contains the description as needed.
    {
      byte[] Buffer = Enumerable.ToArray(Enumerable.Repeat((byte)0xFF, (int)MOD.M.Length + (int)DESC_OFFSET.SIZE));
      Array.Copy(DescToBuffer(MOD.Desc), 0, Buffer, 0, (int)DESC_OFFSET.SIZE);
      // Rewinding is needed because the stream's Position is left at the end after it is filled;
      // this read then leaves it at the end again.
      MOD.M.Position = 0;
      MOD.M.Read(Buffer, (int)DESC_OFFSET.SIZE, (int)MOD.M.Length);
      return Buffer;
    }
    /// <summary>
    /// Lays out the diff header and then one fixed-size block per entry, with unused header bytes
    /// left 0xFF. NumberOfBlocks is written from Data and not from BlockList.Count; CreateDiff sets
    /// the two equal.
    /// </summary>
    public byte[] DIFFToBuffer(s_DIFF DIFF)//it is assumed that DIFF.DESC already contains the description as needed.
    {
      int size = (int)DIFF_OFFSET.BLOCKS_START + (int)DIFF_BLOCK_OFFSET.SIZE * DIFF.BlockList.Count;
      byte[] Buffer = Enumerable.ToArray(Enumerable.Repeat((byte)0xFF, size));
      Array.Copy(DescToBuffer(DIFF.Data.Desc), 0, Buffer, (int)DIFF_OFFSET.DESC, (int)DESC_OFFSET.SIZE);
      CNV.WriteINT24(DIFF.Data.CRC32Start, Buffer, (uint)DIFF_OFFSET.CRC32_START);
      CNV.WriteINT24(DIFF.Data.CRC32Size, Buffer, (uint)DIFF_OFFSET.CRC32_SIZE);
      Array.Copy(BitConverter.GetBytes(CNV.ReverseUInt32(DIFF.Data.CRC32Value)), 0, Buffer, (int)DIFF_OFFSET.CRC32_VALUE, 4);
      Array.Copy(BitConverter.GetBytes(CNV.ReverseUInt32(DIFF.Data.NumberOfBlocks)), 0, Buffer, (int)DIFF_OFFSET.NUM_BLOCKS, 4);
      for (int i = 0; i < DIFF.BlockList.Count; i++)
      {
        uint DiffOffset = (uint)((int)DIFF_OFFSET.BLOCKS_START + i * (int)DIFF_BLOCK_OFFSET.SIZE);
        CNV.WriteINT24(DIFF.BlockList.ElementAt(i).Address, Buffer, DiffOffset);
        Buffer[DiffOffset + (uint)DIFF_BLOCK_OFFSET.VALUE] = DIFF.BlockList.ElementAt(i).Value;
      }
      return Buffer;
    }
    /// <summary>
    /// Copies the first Length bytes of the stream's backing array; GetBuffer works for streams
    /// from BufferToCFG, which uses the parameterless MemoryStream constructor.
    /// </summary>
    public byte[] CFGToBuffer(s_CFG CFG)
    {
      byte[] Buffer = Enumerable.ToArray(Enumerable.Repeat((byte)0xFF, (int)CFG.M.Length));
      Array.Copy(CFG.M.GetBuffer(), Buffer, CFG.M.Length);
      return Buffer;
    }
    public byte[] PRTToBuffer(s_PRT PRT)
    {
      byte[] Buffer = Enumerable.ToArray(Enumerable.Repeat((byte)0xFF, (int)PRT.M.Length));
      Array.Copy(PRT.M.GetBuffer(), Buffer, PRT.M.Length);
      return Buffer;
    }
    public byte[] OTHERToBuffer(s_OTHER OTHER)
    {
      byte[] Buffer = Enumerable.ToArray(Enumerable.Repeat((byte)0xFF, (int)OTHER.M.Length));
      Array.Copy(OTHER.M.GetBuffer(), Buffer, OTHER.M.Length);
      return Buffer;
    }
    /// <summary>
    /// Writes the bypass byte and the counter into an SWPC_OFFSET.SIZE buffer, with every other
    /// byte left 0xFF.
    /// </summary>
    public byte[] SWPCToBuffer(s_SWPC SWPC)
    {
      byte[] Buffer = Enumerable.ToArray(Enumerable.Repeat((byte)0xFF, (int)SWPC_OFFSET.SIZE));
      Buffer[(int)SWPC_OFFSET.BYPASS] = SWPC.Data.Bypass;
      Array.Copy(BitConverter.GetBytes(CNV.ReverseUInt16(SWPC.Data.Counter)), 0, Buffer, (int)SWPC_OFFSET.COUNTER, 2);
      return Buffer;
    }
    /// <summary>
    /// Compresses a MOD buffer while keeping its leading descriptor readable. Only the bytes after
    /// DESC_OFFSET.SIZE go through Compress, and Buff is replaced only on success.
    /// </summary>
    public int CreateCompressedMod(ref byte[] Buff)
    {
      int Result;
      byte[] Desc = new byte[(int)DESC_OFFSET.SIZE];
      byte[] Data = new byte[Buff.Length - Desc.Length];
      Array.Copy(Buff, 0, Desc, 0, Desc.Length);
      Array.Copy(Buff, Desc.Length, Data, 0, Data.Length);
      byte[] retCompressed = null;
      Result = Compress(Data, ref retCompressed);
      if (Result != 0) return Result;
      Buff = new byte[Desc.Length + retCompressed.Length];
      Array.Copy(Desc, 0, Buff, 0, Desc.Length);
      Array.Copy(retCompressed, 0, Buff, Desc.Length, retCompressed.Length);
      return 0;
    }
    /// <summary>
    /// Reverses CreateCompressedMod: the descriptor is kept as is and the rest is decompressed
    /// after it; on failure Buff is left unchanged and the error code is returned.
    /// </summary>
    public int DecompressMod(ref byte[] Buff)
    {
      int Result;
      byte[] Desc = new byte[(int)DESC_OFFSET.SIZE];
      byte[] Data = new byte[Buff.Length - Desc.Length];
      Array.Copy(Buff, 0, Desc, 0, Desc.Length);
      Array.Copy(Buff, Desc.Length, Data, 0, Data.Length);
      byte[] retDecompressed = null;
      Result = Decompress(Data, ref retDecompressed);
      if (Result != 0) return Result;
      Buff = new byte[Desc.Length + retDecompressed.Length];
      Array.Copy(Desc, 0, Buff, 0, Desc.Length);
      Array.Copy(retDecompressed, 0, Buff, Desc.Length, retDecompressed.Length);
      return 0;
    }
    /// <summary>
    /// Compresses a diff buffer after its first 64 bytes, which stay uncompressed in front.
    /// </summary>
    public int CreateCompressedDiff(ref byte[] Buff)
    {
      int Result;
      byte[] Data = null;
      byte[] Desc = null;
      // A buffer of exactly 64 bytes has nothing after the header, so 16 bytes of 0xFF are
      // compressed in place of an empty payload; DecompressDiff recognises that pattern and drops
      // it again.
      if (Buff.Length == 64)
      {
        Desc = new byte[64];
        Data = Enumerable.ToArray(Enumerable.Repeat((byte)0xFF, 16));
        Array.Copy(Buff, 0, Desc, 0, Desc.Length);
      }
      else
      {
        Desc = new byte[64];
        Data = new byte[Buff.Length - Desc.Length];
        Array.Copy(Buff, 0, Desc, 0, Desc.Length);
        Array.Copy(Buff, Desc.Length, Data, 0, Data.Length);
      }
      byte[] retCompressed = null;
      Result = Compress(Data, ref retCompressed);
      if (Result != 0) return Result;
      Buff = new byte[Desc.Length + retCompressed.Length];
      Array.Copy(Desc, 0, Buff, 0, Desc.Length);
      Array.Copy(retCompressed, 0, Buff, Desc.Length, retCompressed.Length);
      return 0;
    }
    /// <summary>
    /// Splits off the 64-byte head, decompresses the rest, and reassembles them; Buff must be
    /// longer than 64 bytes or the Data allocation fails.
    /// </summary>
    public int DecompressDiff(ref byte[] Buff)
    {
      int Result;
      byte[] Desc = new byte[64];
      byte[] Data = new byte[Buff.Length - Desc.Length];
      Array.Copy(Buff, 0, Desc, 0, Desc.Length);
      Array.Copy(Buff, Desc.Length, Data, 0, Data.Length);
      byte[] retDecompressed = null;
      Result = Decompress(Data, ref retDecompressed);
      if (Result != 0) return Result;
      // A payload of exactly 16 bytes that are all 0xFF is the filler CreateCompressedDiff adds,
      // so only the 64-byte head is returned.
      if ((retDecompressed.Length == 16) && (retDecompressed.All(x => x.Equals((byte)0xFF))))
        Buff = Desc;
      else
      {
        Buff = new byte[Desc.Length + retDecompressed.Length];
        Array.Copy(Desc, 0, Buff, 0, Desc.Length);
        Array.Copy(retDecompressed, 0, Buff, Desc.Length, retDecompressed.Length);
      }
      return 0;
    }
    public int GenericDecompress(ref byte[] Buff)
    {
      // Passing Buff twice works because Data holds the old array while Compressed or Decompressed
      // is only assigned on success, so a failure leaves Buff untouched.
      int Result = Decompress(Buff, ref Buff);
      if (Result != 0) return Result;
      return 0;
    }
    public int GenericCompress(ref byte[] Buff)
    {
      int Result = Compress(Buff, ref Buff);
      if (Result != 0) return Result;
      return 0;
    }
    /// <summary>
    /// Produces an 8-byte header followed by a zlib stream at level 6. The header holds the input
    /// length as 3 big-endian bytes, the input's CRC32 as 4 big-endian bytes, and a type byte of 0.
    /// It returns 0, or 97 if compression throws.
    /// </summary>
    public int Compress(byte[] Data, ref byte[] Compressed)
    {
      byte[] File_Header = new byte[8];
      MemoryStream input = new MemoryStream(Data);
      MemoryStream output = new MemoryStream();
      // +0,3 Original length
      File_Header[0] = (byte)(input.Length >> 16);
      File_Header[1] = (byte)(input.Length >> 8);
      File_Header[2] = (byte)(input.Length);
      // +3,4 CRC
      uint file_crc = (uint)new Ionic.Crc.CRC32().GetCrc32(input);
      File_Header[3] = (byte)(file_crc >> 24);
      File_Header[4] = (byte)(file_crc >> 16);
      File_Header[5] = (byte)(file_crc >> 8);
      File_Header[6] = (byte)(file_crc);
      File_Header[7] = 0; //Compressed Type
      try
      {
        // leaveOpen is true so output can still be read with ToArray after the zlib stream is
        // closed and flushed.
        using (Ionic.Zlib.ZlibStream ouStream = new Ionic.Zlib.ZlibStream(output, Ionic.Zlib.CompressionMode.Compress, Ionic.Zlib.CompressionLevel.Level6, true))
        {
          ouStream.Write(Data, 0, Data.Length);
          ouStream.Close();
        }
      }
      catch (Exception)
      {
        input.Dispose();
        output.Dispose();
        return 97;
      }
      Compressed = new byte[File_Header.Length + output.ToArray().Length];
      Array.Copy(File_Header, 0, Compressed, 0, File_Header.Length);
      Array.Copy(output.ToArray(), 0, Compressed, File_Header.Length, output.ToArray().Length);
      return 0;
    }

    /// <summary>
    /// Reverses Compress: reads the 8-byte header, inflates the rest, and accepts the result only
    /// when its CRC32 matches header bytes 3 to 6. It returns 0 and sets Decompressed, or
    /// FILE_ERROR_DECOMPRESS on a CRC mismatch or any exception.
    /// </summary>
    public int Decompress(byte[] Data, ref byte[] Decompressed)
    {
      Ionic.Crc.CRC32 CrcChecker = new Ionic.Crc.CRC32();
      uint file_crc;
      ushort file_len;
      byte[] File_Header = new byte[8];
      // Data shorter than the 8-byte header makes this allocation fail before the try block, so
      // that case throws instead of returning an error code.
      byte[] Compressed = new byte[Data.Length - File_Header.Length];
      Array.Copy(Data, 0, File_Header, 0, File_Header.Length);
      Array.Copy(Data, File_Header.Length, Compressed, 0, Compressed.Length);
      System.IO.MemoryStream input = new System.IO.MemoryStream(Compressed);
      MemoryStream output = new MemoryStream();
      file_len = File_Header[0];
      file_len <<= 8;
      file_len |= File_Header[1];
      file_len <<= 8;
      file_len |= File_Header[2];
      // The CRC is assembled big-endian from header bytes 3 to 6, mirroring how Compress stored
      // it.
      file_crc = File_Header[3];
      file_crc <<= 8;
      file_crc |= File_Header[4];
      file_crc <<= 8;
      file_crc |= File_Header[5];
      file_crc <<= 8;
      file_crc |= File_Header[6];
      try
      {
        // In decompress mode, writing the compressed bytes into the zlib stream writes the
        // inflated bytes to output, which is why output is read back for the CRC check.
        using (Ionic.Zlib.ZlibStream outStream = new Ionic.Zlib.ZlibStream(output, Ionic.Zlib.CompressionMode.Decompress, Ionic.Zlib.CompressionLevel.Level6, true))
        {
          outStream.Write(Compressed, 0, Compressed.Length);
          CrcChecker.SlurpBlock(output.ToArray(), 0, output.ToArray().Length);
          UInt32 curCrc = (UInt32)CrcChecker.Crc32Result;
          if (!(curCrc == file_crc))
          {
            input.Dispose();
            output.Dispose();
            return (int)PWGCOMMAND.PWG_ERROR.FILE_ERROR_DECOMPRESS;
          }
          else
          {
            CrcChecker.Reset();
            Decompressed = output.ToArray();
            outStream.Close();
            return 0;
          }
        }
      }
      catch (Exception)
      {
        input.Dispose();
        output.Dispose();
        return (int)PWGCOMMAND.PWG_ERROR.FILE_ERROR_DECOMPRESS;
      }
    }
  }
}
