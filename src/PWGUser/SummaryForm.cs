/*
 * Reads a backup's header, device data and a section description from the PWGIII device and shows
 * them in the red value labels. Opening the form fires SummaryForm_Shown, which applies the theme,
 * starts the marquee, disables the tree menu and runs DownloadUniqueInfo on the UI thread. The
 * download opens the backup, parses the header index into U, fetches and decompresses the DATA
 * section when needed, then reads the device status. That status picks a row of AllSection, which
 * names the section whose description is shown. Every exit path restores the cursor, the progress
 * bar and the tree menu.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using PWGGlobals;
using PWGBACKUPDEFS;

namespace PWGUser
{
    public partial class SummaryForm : Form
    {
        /// <summary>
        /// One row of AllSection: a device status byte and the four section IDs tried for it, in
        /// the order DownloadUniqueInfo checks them.
        /// </summary>
        public struct s_DATA
        {
            public byte Status;
            public byte SectionDiff;
            public byte SectionMod;
            public byte SectionDiff_DB;
            public byte SectionMod_DB;

            public s_DATA(byte Status, byte SectionDiff, byte SectionMod, byte SectionDiff_DB, byte SectionMod_DB)
            {
                this.Status = Status;
                this.SectionDiff = SectionDiff;
                this.SectionMod = SectionMod;
                this.SectionDiff_DB = SectionDiff_DB;
                this.SectionMod_DB = SectionMod_DB;
            }
        }

        /// <summary>
        /// Holds the parsed header index and DATA record for the current download; the section
        /// lookups after parsing read U.INDEX.
        /// </summary>
        PWGSTRUCTURE U = new PWGSTRUCTURE();
        /// <summary>
        /// Set from the header version and read before parsing DATA; nothing in this form sets it
        /// back to false.
        /// </summary>
        bool Compressed = false;

        /// <summary>
        /// Status bytes 160 to 165 each map to their own set of sections. For example, status 162
        /// tries DIFF2, then DIFF2_DB, then MOD2, then MOD2_DB. The row for 160 uses ORI in all
        /// four places.
        /// </summary>
        s_DATA[] AllSection = new s_DATA[]  {   new s_DATA(160, (byte)SECTION_ID.ORI, (byte)SECTION_ID.ORI, (byte)SECTION_ID.ORI, (byte)SECTION_ID.ORI),
                                                new s_DATA(161, (byte)SECTION_ID.DIFF1, (byte)SECTION_ID.MOD1, (byte)SECTION_ID.DIFF1_DB, (byte)SECTION_ID.MOD1_DB),
                                                new s_DATA(162, (byte)SECTION_ID.DIFF2, (byte)SECTION_ID.MOD2, (byte)SECTION_ID.DIFF2_DB, (byte)SECTION_ID.MOD2_DB),
                                                new s_DATA(163, (byte)SECTION_ID.DIFF3, (byte)SECTION_ID.MOD3, (byte)SECTION_ID.DIFF3_DB, (byte)SECTION_ID.MOD3_DB),
                                                new s_DATA(164, (byte)SECTION_ID.DIFF4, (byte)SECTION_ID.MOD4, (byte)SECTION_ID.DIFF4_DB, (byte)SECTION_ID.MOD4_DB),
                                                new s_DATA(165, (byte)SECTION_ID.DIFF5, (byte)SECTION_ID.MOD5, (byte)SECTION_ID.DIFF5_DB, (byte)SECTION_ID.MOD5_DB)
                                            };

        public SummaryForm()
        {
            InitializeComponent();
        }

        private void SummaryForm_Shown(object sender, EventArgs e)
        {
            Dock = DockStyle.Fill;

            // Theme and menu changes run before the download, so the form is styled and the tree
            // menu is locked while the device is read.
            StaticGlobals.SetTheme(new List<StaticGlobals.s_PANEL>() { new StaticGlobals.s_PANEL(this, labelTitle) });
            progressBarInfo.Style = ProgressBarStyle.Marquee;
            progressBarInfo.MarqueeAnimationSpeed = 50;
            StaticGlobals.DisableTreeMenu();

            DownloadUniqueInfo();
        }

        /// <summary>
        /// While the form is visible its window handle is registered with StaticGlobals; hiding the
        /// form clears that registration.
        /// </summary>
        private void SummaryForm_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
                StaticGlobals.SetMessageHandle(Handle);
            else
                StaticGlobals.ResetMessageHandle();
        }

        void DownloadUniqueInfo()
        {
            byte Status = 0;
            int i;
            byte[] Buffer = null;
            CONVERT.Convert convert = new CONVERT.Convert();
            string Desc = "";
            string Message;
            
            StaticGlobals.DisplayStatus("IDS_PLEASE_WAIT");
            Cursor = Cursors.WaitCursor;
            // Every device call returns 0 on success. When a call returns anything else, the
            // nested ifs are skipped and control falls through to Error with that code still in i.
            i = StaticGlobals.PWGIII.Open_Unique(0);
            if (i == 0)
            {
                i = StaticGlobals.PWGIII.Read_Header(0, ref Buffer);
                if (i == 0)
                {
                    // The VERSION bytes of the header are stored big-endian, so they are reversed
                    // before comparing; only UNIQUE_VERSION.COMPRESSED marks the backup as
                    // compressed, any other value is read as plain data.
                    if (convert.ReverseUInt16(BitConverter.ToUInt16(Buffer, (int)HEADER_OFFSET.VERSION)) == (int)UNIQUE_VERSION.COMPRESSED)
                        Compressed = true;

                    U.BufferToINDEX(Buffer, 0, ref U.INDEX);
                    // Section DATA holds the device and vehicle data; First throws if the index
                    // lists no DATA section, so the header is expected to always carry one.
                    int Size = (int)U.INDEX.SectionList.First(x => (x.Type.Equals((byte)SECTION_ID.DATA))).Length;
                    // The section length comes from the index parsed just above. The download
                    // reuses Buffer, so the header bytes are replaced by the DATA section.
                    i = StaticGlobals.PWGIII.DownloadSection(0, (int)SECTION_ID.DATA, Size, ref Buffer);
                    if (i == 0)
                    {
                        if (Compressed)
                        {
                            // Decompression replaces Buffer through ref; a nonzero result is
                            // reported by the switch at Error.
                            i = U.GenericDecompress(ref Buffer);
                            if (i != 0)
                                goto Error;
                        }

                        U.BufferToDATA(Buffer, 0, ref U.DATA);
                        // The serial number bytes are shown as hex without separators, so bytes
                        // 0x12, 0xAB become "12AB".
                        textSN.Text = BitConverter.ToString(U.DATA.CarData.SerialNumber).Replace("-", String.Empty);
                        // PWG_Type is cast through byte to DEV_TYPE, and the enum's description
                        // text is what the label shows.
                        textType.Text = StaticGlobals.Common.GetEnumDescriptionFromValue((PWGCOMMAND.DEV_TYPE)(byte)U.DATA.CarData.PWG_Type);
                        textHW.Text = convert.WordToVersionNumber(U.DATA.CarData.PWG_HW);
                        textFW.Text = convert.WordToVersionNumber(U.DATA.CarData.PWG_SW);
                        textEcuType.Text = U.DATA.CarData.ECUDesc.Type.Description;
                        textEcuHW.Text = U.DATA.CarData.ECUDesc.HW.Description;
                        textEcuSW.Text = U.DATA.CarData.ECUDesc.SW.Description;
                        textCal.Text = U.DATA.CarData.ECUDesc.CAL.Description;
                        textVinSN.Text = U.DATA.CarData.ECUDesc.VIN.Description;
                        textECU1.Text = U.DATA.CarData.ECUDesc.ECU1.Description;
                        textECU2.Text = U.DATA.CarData.ECUDesc.ECU2.Description;
                        
                        // Pumps pending messages so the filled labels repaint before the further
                        // blocking device calls.
                        Application.DoEvents();

                        Status = 0;
                        i = StaticGlobals.PWGIII.Get_Status(0, ref Status);
                        if (i != 0)
                            goto Error;
                       
                        // Only a row whose Status equals the device status reads a description. If
                        // no row matches, i stays 0 from Get_Status and Desc stays empty, so
                        // textFileEcu is cleared.
                        foreach (s_DATA myData in AllSection)
                        {
                            if (Status.Equals(myData.Status))
                            {
                                // The first of the row's sections listed in the index is used.
                                // When none is listed, the DIFF DB section is requested anyway.
                                if (U.INDEX.SectionList.Any(x => x.Type.Equals(myData.SectionDiff)))
                                    i = StaticGlobals.PWGIII.Read_Description(0, myData.SectionDiff, ref Desc);
                                else
                                    if (U.INDEX.SectionList.Any(x => x.Type.Equals(myData.SectionDiff_DB)))
                                        i = StaticGlobals.PWGIII.Read_Description(0, myData.SectionDiff_DB, ref Desc);
                                    else
                                        if (U.INDEX.SectionList.Any(x => x.Type.Equals(myData.SectionMod)))
                                            i = StaticGlobals.PWGIII.Read_Description(0, myData.SectionMod, ref Desc);
                                        else
                                            if (U.INDEX.SectionList.Any(x => x.Type.Equals(myData.SectionMod_DB)))
                                                i = StaticGlobals.PWGIII.Read_Description(0, myData.SectionMod_DB, ref Desc);
                                            else
                                                i = StaticGlobals.PWGIII.Read_Description(0, myData.SectionDiff_DB, ref Desc);
                            }
                        }

                        if (i != 0)
                            goto Error;

                        textFileEcu.Text = Desc;
                        StaticGlobals.DisplayStatus("IDS_READY");

                        goto Exit;
                    }
                }
            }

        Error:

            switch (i)
            {
                // FILE_NOTFOUND means the backup file is absent, so an extra error dialog reports
                // the device as empty.
                case (int)PWGCOMMAND.PWG_ERROR.FILE_NOTFOUND:
                    Message = StaticGlobals.LOC.GetString("U_FILE_NOTFOUND");
                    StaticGlobals.LOC.ErrorMessage("IDS_DEVICE_EMPTY");
                    break;
                case (int)PWGCOMMAND.PWG_ERROR.FILE_ERROR_DECOMPRESS:
                    Message = StaticGlobals.LOC.GetString("U_FILE_ERROR_DECOMPRESS");
                    break;
                default:
                    // The numeric error code is passed to the localized communication-error text.
                    Message = StaticGlobals.LOC.GetString("IDS_COMM_ERROR", i);
                    break;
            }

            StaticGlobals.DisplayStatus(Message);

        // Reached both after success and after Error. It stops the marquee by switching the bar to
        // Continuous at 0 and restores the tree menu that the Shown handler disabled.
        Exit:

            Cursor = Cursors.Default;
            progressBarInfo.Style = ProgressBarStyle.Continuous;
            progressBarInfo.Value = 0;
            StaticGlobals.ResetTreeMenu();
        }
    }
}
