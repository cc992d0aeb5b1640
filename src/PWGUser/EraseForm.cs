using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PWGUser
{
    public partial class EraseForm : Form
    {
        /// <summary>
        /// 0x8001 is WM_APP + 1, the progress message PWGCommand sends; the same value as in
        /// DownloadForm.
        /// </summary>
        private const int WM_ERASE_PROGRESS = 0x8001;

        public EraseForm()
        {
            InitializeComponent();
        }

        // -------------------------------------------------------------------------------------------
        private void EraseForm_Shown(object sender, EventArgs e)
        {
            Dock = DockStyle.Fill;
            PWGGlobals.StaticGlobals.SetTheme(new List<PWGGlobals.StaticGlobals.s_PANEL>() { new PWGGlobals.StaticGlobals.s_PANEL(this, labelTitle) });
        }

        // -------------------------------------------------------------------------------------------
        protected override void WndProc(ref Message m)
        {
            // Progress messages update the bar and are still passed on to the base handler.
            if (m.Msg == WM_ERASE_PROGRESS)
                PWGGlobals.StaticGlobals.Common.ProgressMessage(m, progressBar);

            base.WndProc(ref m);
        }//WndProc

        // -------------------------------------------------------------------------------------------
        private void buttonStart_Click(object sender, EventArgs e)
        {
            int         l_ret;
            string      l_message = "";

            PWGGlobals.StaticGlobals.DisableTreeMenu();

            buttonStart.Enabled = false;

            Cursor.Current = Cursors.WaitCursor;
            PWGGlobals.StaticGlobals.DisplayStatus("IDS_PLEASE_WAIT");
            // The erase key comes from the service; on failure l_message holds the label of the
            // error, from the device or from the service.
            l_ret = PWGGlobals.StaticGlobals.EraseDevice(0, ref l_message);
            PWGGlobals.StaticGlobals.DisplayStatus("IDS_READY");
            Cursor.Current = Cursors.Default;

            if (l_ret != 0)
                PWGGlobals.StaticGlobals.LOC.ErrorMessage(l_message);
            else
                PWGGlobals.StaticGlobals.LOC.WaitMessage("IDS_OPERATION_COMPLETED");

            buttonStart.Enabled = true;

            // Restores the nodes enabled before the erase; the erase node stays a service node.
            PWGGlobals.StaticGlobals.ResetTreeMenu();
        }//buttonStart_Click

        // -------------------------------------------------------------------------------------------
        private void EraseForm_VisibleChanged(object sender, EventArgs e)
        {
            // Only the visible form receives progress messages; hiding it gives them back to the
            // main form.
            if (Visible)
                PWGGlobals.StaticGlobals.SetMessageHandle(Handle);
            else
                PWGGlobals.StaticGlobals.ResetMessageHandle();
        }//EraseForm_VisibleChanged
    }//class EraseForm
}//namespace
