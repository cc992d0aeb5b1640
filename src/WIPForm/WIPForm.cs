using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace WIPForm
{
    /// <summary>
    /// The screen opened by the menu entries whose screen is not ready yet.
    /// </summary>
    public partial class WIPForm : Form
    {
        public WIPForm()
        {
            InitializeComponent();
        }

        // -------------------------------------------------------------------------------------------
        private void WIPForm_Shown(object sender, EventArgs e)
        {
            Dock = DockStyle.Fill;
            PWGGlobals.StaticGlobals.SetTheme(new List<PWGGlobals.StaticGlobals.s_PANEL>() { new PWGGlobals.StaticGlobals.s_PANEL(this, labelTitle) });
        }//WIPForm_Shown
    }//class WIPForm
}//namespace
