/*
 * Works like DownloadForm, but reads through PWGIII.Download_Log and saves the bytes to a file
 * chosen in saveFileDialog. Visibility switches the handle registered with StaticGlobals on and
 * off, and WndProc forwards WM_DOWNLOAD_PROGRESS messages, with progressBar, to
 * Common.ProgressMessage. The status line shows IDS_PLEASE_WAIT during the call and is set to
 * IDS_READY in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using PWGGlobals;

namespace PWGUser
{
    public partial class DownloadLogForm : Form
    {
        /// <summary>
        /// Messages with any other code go straight to base.WndProc, and DownloadForm tests the
        /// same 0x8001.
        /// </summary>
        private const int WM_DOWNLOAD_PROGRESS = 0x8001;

        public DownloadLogForm()
        {
            InitializeComponent();
        }

        // -------------------------------------------------------------------------------------------
        private void DownloadLogForm_Shown(object sender, EventArgs e)
        {
            Dock = DockStyle.Fill;
            PWGGlobals.StaticGlobals.SetTheme(new List<PWGGlobals.StaticGlobals.s_PANEL>() { new PWGGlobals.StaticGlobals.s_PANEL(this, labelTitle) });
        }

        // -------------------------------------------------------------------------------------------
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_DOWNLOAD_PROGRESS)
                PWGGlobals.StaticGlobals.Common.ProgressMessage(m, progressBar);

            base.WndProc(ref m);
        }//WndProc

        // -------------------------------------------------------------------------------------------
        private void buttonStart_Click(object sender, EventArgs e)
        {
            int        l_ret;
            byte[]     l_arrResult = null;

            PWGGlobals.StaticGlobals.DisableTreeMenu();

            // Disabled before the try so a second click cannot start another read while this one
            // blocks, and the finally turns it back on.
            buttonStart.Enabled = false;

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                PWGGlobals.StaticGlobals.DisplayStatus("IDS_PLEASE_WAIT");
                // Returns 0 on success with l_arrResult filled, while a non-zero code is turned
                // into message text by ErrorText below.
                l_ret = PWGGlobals.StaticGlobals.PWGIII.Download_Log(0, ref l_arrResult);
                Cursor.Current = Cursors.Default;

                if (l_ret != 0)
                {
                    PWGGlobals.StaticGlobals.LOC.ErrorMessage(PWGGlobals.StaticGlobals.PWGIII.ErrorText(l_ret));
                }//if
                else
                {
                    // Bytes are written only on success and only when the user confirms a file
                    // name.
                    if (saveFileDialog.ShowDialog().Equals(DialogResult.OK))
                        System.IO.File.WriteAllBytes(saveFileDialog.FileName, l_arrResult);
                }//if
            }//try
            finally
            {
                // DownloadForm clears the status right after its call, but here the reset sits in
                // finally, so an exception also leaves IDS_READY.
                PWGGlobals.StaticGlobals.DisplayStatus("IDS_READY");

                buttonStart.Enabled = true;

                PWGGlobals.StaticGlobals.ResetTreeMenu();
            }//finally
        }//buttonStart_Click

        // -------------------------------------------------------------------------------------------
        private void DownloadLogForm_VisibleChanged(object sender, EventArgs e)
        {
            // Registering on show and resetting on hide means the handle is held only while this
            // form is on screen.
            if (Visible)
                PWGGlobals.StaticGlobals.SetMessageHandle(Handle);
            else
                PWGGlobals.StaticGlobals.ResetMessageHandle();
        }//DownloadLogForm_VisibleChanged
    }//class DownloadLogForm
}//namespace
