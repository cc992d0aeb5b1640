using System;
using System.IO;
using System.Windows.Forms;

namespace HelpFileForm
{
    /// <summary>
    /// The help window: a message above the text of a help file. One instance is kept and shown
    /// again, so closing it only hides it.
    /// </summary>
    public partial class HelpFileForm : Form
    {
        public HelpFileForm()
        {
            InitializeComponent();
        }

        // -------------------------------------------------------------------------------------------
        /// <summary>
        /// Fills the window before it is shown.
        /// </summary>
        /// <param name="messageText">The message shown above the file.</param>
        /// <param name="fileName">The text file to show.</param>
        public void Init(string messageText, string fileName)
        {
            labelMessage.Text = messageText;
            textBoxFile.Text = File.ReadAllText(fileName);
        }//Init

        // -------------------------------------------------------------------------------------------
        private void HelpFileForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The instance stays alive for the next ShowHelp.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }//HelpFileForm_FormClosing
    }//class HelpFileForm
}//namespace
