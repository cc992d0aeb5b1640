/*
 * Reads a byte array through PWGIII.Download_Unique and writes it to a file the user picks. While
 * the form is visible its window handle is registered with StaticGlobals, and WndProc passes each
 * WM_DOWNLOAD_PROGRESS message, with progressBar, to Common.ProgressMessage. The Start handler
 * locks the button and the tree menu around the blocking call and unlocks them in finally.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PWGUser
{
    public partial class DownloadForm : Form
    {
        /// <summary>
        /// 0x8001 is WM_APP + 1, in the range Windows sets aside for application-defined messages.
        /// </summary>
        private const int WM_DOWNLOAD_PROGRESS = 0x8001;

        public DownloadForm()
        {
            InitializeComponent();
        }

        // -------------------------------------------------------------------------------------------
        private void DownloadForm_Shown(object sender, EventArgs e)
        {
            Dock = DockStyle.Fill;
            PWGGlobals.StaticGlobals.SetTheme(new List<PWGGlobals.StaticGlobals.s_PANEL>(){ new PWGGlobals.StaticGlobals.s_PANEL(this, labelTitle)});
        }

        // -------------------------------------------------------------------------------------------
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_DOWNLOAD_PROGRESS)
                PWGGlobals.StaticGlobals.Common.ProgressMessage(m, progressBar);

            // Runs for every message, including WM_DOWNLOAD_PROGRESS, so default processing is not
            // skipped.
            base.WndProc(ref m);
        }//WndProc

        // -------------------------------------------------------------------------------------------
        private void buttonStart_Click(object sender, EventArgs e)
        {
            int         l_ret;
            byte[]      l_arrResult = null;

            PWGGlobals.StaticGlobals.DisableTreeMenu();

            buttonStart.Enabled = false;

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                PWGGlobals.StaticGlobals.DisplayStatus("IDS_READING");
                // Synchronous call on the UI thread: 0 means success with l_arrResult filled, and
                // any other value is an error code for ErrorText.
                l_ret = PWGGlobals.StaticGlobals.PWGIII.Download_Unique(0, ref l_arrResult);
                PWGGlobals.StaticGlobals.DisplayStatus("");
                Cursor.Current = Cursors.Default;

                if (l_ret != 0)
                {
                    PWGGlobals.StaticGlobals.LOC.ErrorMessage(PWGGlobals.StaticGlobals.PWGIII.ErrorText(l_ret));
                }//if
                else
                {
                    // Cancelling discards the bytes, and WriteAllBytes replaces an existing file
                    // of the same name.
                    if (saveFileDialog.ShowDialog().Equals(DialogResult.OK))
                        System.IO.File.WriteAllBytes(saveFileDialog.FileName, l_arrResult);
                }//if
            }//try
            finally
            {
                // Reached after success, error, cancel or an exception, so Start and the tree menu
                // come back in each case.
                buttonStart.Enabled = true;

                PWGGlobals.StaticGlobals.ResetTreeMenu();
            }//finally
        }//buttonStart_Click

        // -------------------------------------------------------------------------------------------
        private void DownloadForm_VisibleChanged(object sender, EventArgs e)
        {
            // Registers Handle when the form becomes visible and clears it when it is hidden, so
            // the registration lasts only while this form is shown.
            if (Visible)
                PWGGlobals.StaticGlobals.SetMessageHandle(Handle);
            else
                PWGGlobals.StaticGlobals.ResetMessageHandle();
        }//DownloadForm_VisibleChanged
    }//class DownloadForm
}//namespace
