using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PWGUser
{
    public partial class DBDiffSync : Form
    {
        /// <summary>
        /// 0x8001 is WM_APP + 1, the progress message PWGCommand sends; the same value as in
        /// DownloadForm.
        /// </summary>
        private const int WM_DBDIFF_PROGRESS = 0x8001;

        public DBDiffSync()
        {
            InitializeComponent();
        }

        // -------------------------------------------------------------------------------------------
        private void DBDiffSync_Shown(object sender, EventArgs e)
        {
            Dock = DockStyle.Fill;
            PWGGlobals.StaticGlobals.SetTheme(new List<PWGGlobals.StaticGlobals.s_PANEL>() { new PWGGlobals.StaticGlobals.s_PANEL(this, labelTitle) });
        }

        // -------------------------------------------------------------------------------------------
        protected override void WndProc(ref Message m)
        {
            // Progress messages update the bar and are still passed on to the base handler.
            if (m.Msg == WM_DBDIFF_PROGRESS)
                PWGGlobals.StaticGlobals.Common.ProgressMessage(m, progressBar);

            base.WndProc(ref m);
        }//WndProc

        // -------------------------------------------------------------------------------------------
        private void buttonStart_Click(object sender, EventArgs e)
        {
            int         l_ret;

            PWGGlobals.StaticGlobals.DisableTreeMenu();

            buttonStart.Enabled = false;

            Cursor.Current = Cursors.WaitCursor;
            PWGGlobals.StaticGlobals.DisplayStatus("IDS_PLEASE_WAIT");
            // Every .dat file of the database folder goes to the device's Protocol folder; the
            // first failure stops the rest.
            l_ret = PWGGlobals.StaticGlobals.PWGIII.Update_DBList(0, PWGGlobals.StaticGlobals.DBDiffDir);
            PWGGlobals.StaticGlobals.DisplayStatus("IDS_READY");
            Cursor.Current = Cursors.Default;

            if (l_ret != 0)
                PWGGlobals.StaticGlobals.LOC.ErrorMessage(PWGGlobals.StaticGlobals.PWGIII.ErrorText(l_ret));
            else
                PWGGlobals.StaticGlobals.LOC.WaitMessage("IDS_OPERATION_COMPLETED");

            buttonStart.Enabled = true;

            PWGGlobals.StaticGlobals.ResetTreeMenu();
        }//buttonStart_Click

        // -------------------------------------------------------------------------------------------
        private void DBDiffSync_VisibleChanged(object sender, EventArgs e)
        {
            // Only the visible form receives progress messages; hiding it gives them back to the
            // main form.
            if (Visible)
                PWGGlobals.StaticGlobals.SetMessageHandle(Handle);
            else
                PWGGlobals.StaticGlobals.ResetMessageHandle();
        }//DBDiffSync_VisibleChanged
    }//class DBDiffSync
}//namespace
