/*
 * Runs a template upgrade from a package the user picks. The package is opened with Ionic.Zip,
 * each entry is extracted into a tmp folder under UpdateDir, and exactly one template file there
 * is loaded into an s_TEMPLATE. Seven StaticGlobals.UpgradeTemplate* steps then run in a fixed
 * order, each only if the one before it returned 0. Progress goes to the shared progressForm,
 * whose handle is given to PWGIII when this form is shown. After the confirmation, every exit
 * restores the buttons, the status line and the tree menu.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace PWGUser
{
    public partial class UpgradeForm : Form
    {
        /// <summary>
        /// Full path of the chosen package; it stays empty until the first browse, and Start stays
        /// disabled until then.
        /// </summary>
        private string templateFileName = "";

        public UpgradeForm()
        {
            InitializeComponent();
        }

        // -------------------------------------------------------------------------------------------
        private void UpgradeForm_Shown(object sender, EventArgs e)
        {
            Dock = DockStyle.Fill;
            PWGGlobals.StaticGlobals.SetTheme(new List<PWGGlobals.StaticGlobals.s_PANEL> { new PWGGlobals.StaticGlobals.s_PANEL(this, labelTitle) });
            // Hands PWGIII the handle of the shared progressForm rather than this form's, since
            // this form has no WndProc override.
            PWGGlobals.StaticGlobals.PWGIII.SetMessageHandle(PWGGlobals.StaticGlobals.progressForm.Handle);
            // Start waits for a package, and buttonBrowseTemplate_Click enables it once a file is
            // picked.
            buttonStart.Enabled = false;
        }//UpgradeForm_Shown

        // -------------------------------------------------------------------------------------------
        private void buttonBrowseTemplate_Click(object sender, EventArgs e)
        {
            OpenFileDialog l_dialog = new OpenFileDialog();
            // Gives the extension without its dot: DefaultSlaveExtension ".SLT" gives "SLT".
            l_dialog.DefaultExt = PWGTEMPLATE.PWGTemplate.DefaultSlaveExtension.Substring(1, PWGTEMPLATE.PWGTemplate.DefaultSlaveExtension.Length - 1);
            l_dialog.Filter = PWGTEMPLATE.PWGTemplate.DefaultSlaveFilter;

            // Cancelling keeps the previous choice and leaves Start as it was.
            if (!l_dialog.ShowDialog().Equals(DialogResult.OK)) return;

            templateFileName = l_dialog.FileName;
            // Only the shortened text is shown; the full path in templateFileName is what the
            // upgrade opens.
            textBoxTemplateName.Text = PWGGlobals.StaticGlobals.Common.FileNameEllipsis(templateFileName);

            buttonStart.Enabled = true;
        }//buttonBrowseTemplate_Click

        // -------------------------------------------------------------------------------------------
        private void buttonStart_Click(object sender, EventArgs e)
        {
            int    l_ret           = 0;
            // Declared here so the catch below can close the package too.
            Ionic.Zip.ZipFile l_zipTemplateFile = null;

            try 
            {
                // Declining returns before anything is disabled, so this path needs no restore.
                if (PWGGlobals.StaticGlobals.LOC.QuestionMessage("IDS_CONFIRM_UPGRADE") != DialogResult.Yes)
                    return;

                buttonBrowseTemplate.Enabled = false;
                buttonStart.Enabled = false;

                // The browse button, Start and the tree menu stay locked for the whole run, and
                // the wrong-template branch, the normal end and the catch each unlock all three.
                PWGGlobals.StaticGlobals.DisableTreeMenu();

                PWGGlobals.StaticGlobals.progressForm.Show();
                PWGGlobals.StaticGlobals.progressForm.SetTitle(PWGGlobals.StaticGlobals.LOC.GetString("IDS_UPGRADING_DEVICE"));

                MemoryStream    l_entryStream;

                l_zipTemplateFile = new Ionic.Zip.ZipFile(templateFileName);
                l_zipTemplateFile.Password = "TEMPLATE_PASSWORD_PLACEHOLDER";

                // Extract template files
                PWGGlobals.StaticGlobals.progressForm.SetMessage(PWGGlobals.StaticGlobals.LOC.GetString("IDS_EXTRACTING_DATA"));

                // Only a fully successful upgrade deletes this folder; it is emptied here, so files
                // left by an earlier failed run do not count in the *.TPL search below.
                string        l_dirExtracted = PWGGlobals.StaticGlobals.UpdateDir + @"\tmp";
                
                // CreateDirectory does nothing if the folder already exists, so this works on a
                // first run and on a rerun alike.
                System.IO.Directory.CreateDirectory(l_dirExtracted);
                PWGGlobals.StaticGlobals.Common.DeleteDirectory(l_dirExtracted, false);

                // Stays true unless an entry fails, and a failed extraction is then treated like a
                // package with no template file.
                bool          l_extracted = true;
                
                foreach (Ionic.Zip.ZipEntry l_zipEntry in l_zipTemplateFile.Entries)
                {
                    // A fresh stream for each entry; MemoryStream.WriteTo copies the whole buffer
                    // whatever its Position, so no rewind is needed after extraction.
                    l_entryStream = new MemoryStream();

                    // A negative return stops the loop at the first bad entry, and files already
                    // written stay in the folder but are ignored through l_extracted.
                    if ((l_ret = PWGGlobals.StaticGlobals.Common.ExtractZipEntry(l_zipTemplateFile, l_zipEntry.FileName, l_entryStream)) < 0)
                    {
                        l_extracted = false;
                        break;
                    }

                    // Path.GetFileName drops folders inside the package, so entry gfx/logo.bmp
                    // becomes tmp\logo.bmp, and FileMode.Create lets a later entry with the same
                    // name replace an earlier one.
                    using (FileStream l_fileNewFile = new FileStream(l_dirExtracted + @"\" + Path.GetFileName(l_zipEntry.FileName), FileMode.Create, FileAccess.Write))
                    {
                        l_entryStream.WriteTo(l_fileNewFile);
                    }//using
                }//foreach

                // Closes the package once all entries are on disk, because the steps below work
                // from the extracted folder and the loaded template.
                l_zipTemplateFile.Dispose();

                // Upgrade
                string[] l_szTemplateFiles = l_extracted ? Directory.GetFiles(l_dirExtracted, "*" + PWGTEMPLATE.PWGTemplate.DefaultTemplateExtension) : new string[0];
                // Zero matches, including after a failed extraction, and two or more matches both
                // count as a wrong package; for example, two template files abort here before any
                // upgrade step runs.
                if (l_szTemplateFiles.Length != 1)
                {
                    PWGGlobals.StaticGlobals.LOC.ErrorMessage("IDS_UPGRADE_WRONG");
                    PWGGlobals.StaticGlobals.progressForm.Hide();
                    PWGGlobals.StaticGlobals.DisplayStatus("IDS_READY");
                    buttonBrowseTemplate.Enabled = true;
                    buttonStart.Enabled = true;
                    PWGGlobals.StaticGlobals.ResetTreeMenu();
                    return;
                }

                PWGGlobals.StaticGlobals.progressForm.SetMessage(PWGGlobals.StaticGlobals.LOC.GetString("IDS_UPGRADING_DEVICE"));

                string l_szTplFileName = l_szTemplateFiles[0];

                PWGTEMPLATE.s_TEMPLATE l_stTemplate = new PWGTEMPLATE.s_TEMPLATE("");
                // l_stTemplate is filled by reference and then passed to each of the seven steps.
                PWGGlobals.StaticGlobals.PWGTemplate.LoadFromXML(l_szTplFileName, ref l_stTemplate);

                // Upgrade template graphics, if needed
                if ((l_ret = PWGGlobals.StaticGlobals.UpgradeTemplateGraphics(l_dirExtracted, l_stTemplate, 0)) != 0)
                {
                    // The steps form an else-if chain in a fixed order: each runs only when all
                    // earlier ones returned 0, and the first non-zero code is shown through
                    // ErrorText and ends the chain. For example, if UpgradeTemplateReseller fails,
                    // the startup language and vehicle list steps never run and the tmp folder is
                    // kept.
                    PWGGlobals.StaticGlobals.LOC.ErrorMessage(PWGGlobals.StaticGlobals.PWGIII.ErrorText(l_ret));
                }//if
                else
                // Upgrade template language index, if needed
                if ((l_ret = PWGGlobals.StaticGlobals.UpgradeTemplateLanguageIndex(l_stTemplate, 0)) != 0)
                {
                    PWGGlobals.StaticGlobals.LOC.ErrorMessage(PWGGlobals.StaticGlobals.PWGIII.ErrorText(l_ret));
                }//if
                else
                // Upgrade template custom language files
                if ((l_ret = PWGGlobals.StaticGlobals.UpgradeTemplateCustomLanguages(l_dirExtracted, l_stTemplate, 0)) != 0)
                {
                    PWGGlobals.StaticGlobals.LOC.ErrorMessage(PWGGlobals.StaticGlobals.PWGIII.ErrorText(l_ret));
                }//if
                else
                // Upgrade template custom datalogging parameters files
                if ((l_ret = PWGGlobals.StaticGlobals.UpgradeTemplateCustomDatalogging(l_dirExtracted, l_stTemplate, 0)) != 0)
                {
                    PWGGlobals.StaticGlobals.LOC.ErrorMessage(PWGGlobals.StaticGlobals.PWGIII.ErrorText(l_ret));
                }//if
                else
                // Upgrade template reseller
                if ((l_ret = PWGGlobals.StaticGlobals.UpgradeTemplateReseller(l_stTemplate, 0)) != 0)
                {
                    PWGGlobals.StaticGlobals.LOC.ErrorMessage(PWGGlobals.StaticGlobals.PWGIII.ErrorText(l_ret));
                }//if
                else
                // Upgrade template startup language
                if ((l_ret = PWGGlobals.StaticGlobals.UpgradeTemplateStartupLanguage(l_stTemplate, 0)) != 0)
                {
                    PWGGlobals.StaticGlobals.LOC.ErrorMessage(PWGGlobals.StaticGlobals.PWGIII.ErrorText(l_ret));
                }//if
                else
                // Upgrade template vehicle list, if needed
                if ((l_ret = PWGGlobals.StaticGlobals.UpgradeTemplateVehicleList(l_dirExtracted, l_stTemplate, 0, false)) != 0)
                {
                    PWGGlobals.StaticGlobals.LOC.ErrorMessage(PWGGlobals.StaticGlobals.PWGIII.ErrorText(l_ret));
                }//if
                else
                {
                    PWGGlobals.StaticGlobals.Common.DeleteDirectory(l_dirExtracted, true);
                    // Shown only after all seven steps returned 0.
                    PWGGlobals.StaticGlobals.LOC.WaitMessage("IDS_UPGRADE_OK");
                }//if
                // End upgrade

                PWGGlobals.StaticGlobals.progressForm.Hide();
                // Runs after success and after a step error alike.
                PWGGlobals.StaticGlobals.DisplayStatus("IDS_READY");

                buttonBrowseTemplate.Enabled = true;
                buttonStart.Enabled = true;
                
                PWGGlobals.StaticGlobals.ResetTreeMenu();
            }//try
            catch (Exception ex)
            {
                // Any exception in the steps above ends here: the package is closed and the exception
                // written to the software log.
                if (l_zipTemplateFile != null)
                    l_zipTemplateFile.Dispose();
                PWGGlobals.StaticGlobals.WriteSoftwareLog(ex);            
                // Same restore as the normal end, so the form is usable again after an exception.
                PWGGlobals.StaticGlobals.progressForm.Hide();
                PWGGlobals.StaticGlobals.DisplayStatus("IDS_READY");
                buttonBrowseTemplate.Enabled = true;
                buttonStart.Enabled = true;
                PWGGlobals.StaticGlobals.ResetTreeMenu();
            }//catch
        }//buttonStart_Click
    }//class UpgradeForm
}//namespace
