using System;
using System.Windows.Forms;

namespace PWGUser
{
    static class Program
    {
        /// <summary>
        /// Kept in a static field so the mutex, and with it the claim on the name, lasts as long as
        /// the process.
        /// </summary>
        static System.Threading.Mutex m;

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
        static void Main()
        {
            bool createdNew;
            // createdNew is true only if this call created the named mutex; any later copy gets false
            // and just shows the warning.
            m = new System.Threading.Mutex(true, Application.ProductName, out createdNew);
            if (createdNew)
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new MainForm());
            }
            else
            {
                MessageBox.Show("Application is already running", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
