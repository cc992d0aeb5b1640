using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using PWGCOMMAND;

namespace CommonResources
{
    /// <summary>
    /// Helpers shared by the forms and the libraries: window messages, progress bars, folders,
    /// zip entries, file names, enum attributes and themes.
    /// </summary>
    public class CommonFunctions
    {
        /// <summary>
        /// Longest file name shown whole by <see cref="FileNameEllipsis"/>.
        /// </summary>
        private const int MAX_FILENAME_LENGTH = 64;

        /// <summary>
        /// The protected Control.WndProc(ref Message), called by <see cref="SendMessage"/>.
        /// </summary>
        private static readonly MethodInfo WndProcMethod = typeof(Control).GetMethod(
            "WndProc", BindingFlags.Instance | BindingFlags.NonPublic, null,
            new[] { typeof(Message).MakeByRefType() }, null);

        [DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
        private static extern int SetWindowTheme(IntPtr hWnd, string pszSubAppName, string pszSubIdList);

        /// <summary>
        /// Sends a message to the window of a control of this program and waits until its WndProc
        /// has handled it. A message for another thread's control is handled on that thread.
        /// </summary>
        /// <param name="hWnd">The handle of the control.</param>
        /// <param name="msg">The message.</param>
        /// <param name="wParam">The first parameter.</param>
        /// <param name="lParam">The second parameter.</param>
        /// <returns>The message result; zero when no control has that handle.</returns>
        public IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam)
        {
            // user32's SendMessage does not reach a managed WndProc under Mono, so the message is
            // delivered through the control itself.
            Control c = Control.FromHandle(hWnd);
            if (c == null)
                return IntPtr.Zero;

            Func<IntPtr> call = () =>
            {
                object[] args = { Message.Create(hWnd, (int)msg, wParam, lParam) };
                WndProcMethod.Invoke(c, args);
                return ((Message)args[0]).Result;
            };
            if (c.InvokeRequired)
                return (IntPtr)c.Invoke(call);
            return call();
        }

        /// <summary>
        /// Moves a progress bar by a 0x8001 progress message: wParam is a
        /// <see cref="PROGRESS_MESSAGE"/>, lParam its value.
        /// </summary>
        /// <param name="m">The progress message.</param>
        /// <param name="bar">The progress bar.</param>
        public void ProgressMessage(Message m, ProgressBar bar)
        {
            int value = (int)m.LParam;

            switch ((PROGRESS_MESSAGE)(int)m.WParam)
            {
                case PROGRESS_MESSAGE.PM_START:
                    // The total to transfer; 0 only resets the bar.
                    if (value > 0)
                        bar.Maximum = value;
                    bar.Value = 0;
                    break;
                case PROGRESS_MESSAGE.PM_PROGRESS:
                    bar.Value = Math.Min(value, bar.Maximum);
                    break;
                case PROGRESS_MESSAGE.PM_STOP:
                    bar.Value = bar.Maximum;
                    break;
                default:
                    return;
            }
            // The transfers run on the UI thread, so the bar is repainted now.
            bar.Refresh();
        }//ProgressMessage

        /// <summary>
        /// Deletes a folder with all it holds, or only empties it.
        /// </summary>
        /// <param name="path">The folder.</param>
        /// <param name="deleteFolder">true to delete the folder too, false to keep it empty.</param>
        public void DeleteDirectory(string path, bool deleteFolder)
        {
            if (deleteFolder)
            {
                Directory.Delete(path, true);
                return;
            }

            foreach (string file in Directory.GetFiles(path))
                File.Delete(file);
            foreach (string dir in Directory.GetDirectories(path))
                Directory.Delete(dir, true);
        }//DeleteDirectory

        /// <summary>
        /// Extracts an entry of a zip file (its password already set) into a stream.
        /// </summary>
        /// <param name="zip">The zip file.</param>
        /// <param name="entryFileName">The entry's name in the zip.</param>
        /// <param name="output">Receives the entry's data.</param>
        /// <returns>0, or -1 when the entry cannot be extracted (absent, wrong password, damaged).</returns>
        public int ExtractZipEntry(Ionic.Zip.ZipFile zip, string entryFileName, MemoryStream output)
        {
            try
            {
                zip.Entries.First(e => e.FileName == entryFileName).Extract(output);
                return 0;
            }
            catch (Exception)
            {
                return -1;
            }
        }//ExtractZipEntry

        /// <summary>
        /// Shortens a long path for a text box: the start of the path, "..." and the file name.
        /// Example: "C:\Users\me\Documents\...\Template.SLT".
        /// </summary>
        /// <param name="fileName">The full path.</param>
        /// <returns>The path, shortened when longer than 64 characters.</returns>
        public string FileNameEllipsis(string fileName)
        {
            if (fileName.Length <= MAX_FILENAME_LENGTH)
                return fileName;

            string name = Path.GetFileName(fileName);
            string ellipsis = "..." + Path.DirectorySeparatorChar;
            int start = Math.Max(MAX_FILENAME_LENGTH - ellipsis.Length - name.Length, 3);
            return fileName.Substring(0, start) + ellipsis + name;
        }//FileNameEllipsis

        /// <summary>
        /// Returns the [DefaultValue] text of an enum member.
        /// </summary>
        /// <param name="value">The enum value.</param>
        /// <returns>The text, or null when the value has no member or no [DefaultValue].</returns>
        public string GetEnumDefaultValue(Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            if (field == null)
                return null;

            DefaultValueAttribute attribute = (DefaultValueAttribute)Attribute.GetCustomAttribute(field, typeof(DefaultValueAttribute));
            return attribute == null ? null : attribute.Value.ToString();
        }//GetEnumDefaultValue

        /// <summary>
        /// Returns the [Description] text of an enum member, else its name.
        /// </summary>
        /// <param name="value">The enum value.</param>
        /// <returns>The description, else value.ToString().</returns>
        public string GetEnumDescriptionFromValue(Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            if (field == null)
                return value.ToString();

            DescriptionAttribute attribute = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attribute == null ? value.ToString() : attribute.Description;
        }//GetEnumDescriptionFromValue

        /// <summary>
        /// Returns the member of an enum whose [DefaultValue] text equals defaultValue.
        /// </summary>
        /// <param name="defaultValue">The text to look for.</param>
        /// <param name="enumType">The enum type.</param>
        /// <returns>The member (boxed), or null when none has that text.</returns>
        public object GetEnumItemFromDefaultValue(string defaultValue, Type enumType)
        {
            foreach (FieldInfo field in enumType.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                DefaultValueAttribute attribute = (DefaultValueAttribute)Attribute.GetCustomAttribute(field, typeof(DefaultValueAttribute));
                if (attribute != null && defaultValue == attribute.Value.ToString())
                    return field.GetValue(null);
            }
            return null;
        }//GetEnumItemFromDefaultValue

        /// <summary>
        /// Gives a tree view the look of the Windows explorer, where Windows offers it.
        /// </summary>
        /// <param name="tree">The tree view.</param>
        public void SetExplorerTheme(TreeView tree)
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                SetWindowTheme(tree.Handle, "explorer", null);
        }//SetExplorerTheme
    }//class CommonFunctions
}//namespace
