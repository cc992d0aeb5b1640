using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using PWGCOMMAND;

namespace ProgressForm
{
    /// <summary>
    /// The window that shows a long operation: a title, a message and a progress bar moved by
    /// the 0x8001 progress messages.
    /// </summary>
    public partial class ProgressForm : Form
    {
        /// <summary>
        /// 0x8001 is WM_APP + 1, the progress message sent by PWGCommand and forwarded by MainForm.
        /// </summary>
        private const int WM_PROGRESS = 0x8001;

        private CommonResources.CommonFunctions Common = new CommonResources.CommonFunctions();

        public ProgressForm()
        {
            InitializeComponent();
        }

        // -------------------------------------------------------------------------------------------
        /// <summary>
        /// Shows the title of the operation. Callable from any thread.
        /// </summary>
        /// <param name="title">The title, already translated.</param>
        public void SetTitle(string title)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<string>(SetTitle), title);
                return;
            }
            labelTitle.Text = title;
            labelTitle.Refresh();
        }//SetTitle

        // -------------------------------------------------------------------------------------------
        /// <summary>
        /// Shows the current step of the operation. Callable from any thread.
        /// </summary>
        /// <param name="message">The message, already translated.</param>
        public void SetMessage(string message)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<string>(SetMessage), message);
                return;
            }
            labelMessage.Text = message;
            labelMessage.Refresh();
        }//SetMessage

        // -------------------------------------------------------------------------------------------
        protected override void WndProc(ref Message m)
        {
            // A text message carries a pointer to its text; the others move the bar.
            if (m.Msg == WM_PROGRESS)
            {
                if ((PROGRESS_MESSAGE)(int)m.WParam == PROGRESS_MESSAGE.PM_TEXT)
                    SetMessage(Marshal.PtrToStringAuto(m.LParam));
                else
                    Common.ProgressMessage(m, progressBar);
            }

            base.WndProc(ref m);
        }//WndProc
    }//class ProgressForm
}//namespace
