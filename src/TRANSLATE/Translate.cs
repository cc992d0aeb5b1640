using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;

namespace TRANSLATE
{
    /// <summary>
    /// The translation engine: the IDS keys are looked up in the string tables embedded in the
    /// assemblies accepted by the rule, for the calling thread's CurrentUICulture (the it-IT and
    /// de-DE texts come from the satellite assemblies of the same tables).
    /// </summary>
    public class Translate
    {
        /// <summary>
        /// One ResourceManager for each embedded .resources of the accepted assemblies.
        /// </summary>
        private List<ResourceManager> tables = new List<ResourceManager>();

        /// <summary>
        /// Constructor.
        /// </summary>
        public Translate()
        {
        }

        /// <summary>
        /// Sets the rule choosing the assemblies whose string tables are read.
        /// </summary>
        /// <param name="rule">Receives an assembly name, returns true when its tables are read.</param>
        public void SetRule(Func<string, bool> rule)
        {
            tables.Clear();
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                AssemblyName name = asm.GetName();
                // satellite assemblies are reached through the tables of their main assembly
                if (asm.IsDynamic || !string.IsNullOrEmpty(name.CultureName) || !rule(name.Name))
                    continue;
                foreach (string resource in asm.GetManifestResourceNames().Where(x => x.EndsWith(".resources")))
                    tables.Add(new ResourceManager(resource.Substring(0, resource.Length - ".resources".Length), asm));
            }
        }

        /// <summary>
        /// Returns the text of the given key in the current language, null when no table holds it.
        /// </summary>
        /// <param name="IDS">The key.</param>
        private string Find(string IDS)
        {
            foreach (ResourceManager table in tables)
            {
                string text = table.GetObject(IDS) as string;
                if (text != null)
                    return text;
            }
            return null;
        }

        /// <summary>
        /// Returns the text of the given key in the current language, or the key itself.
        /// </summary>
        /// <param name="IDS">The key (or a text already translated).</param>
        public string GetString(string IDS)
        {
            return Find(IDS) ?? IDS;
        }

        /// <summary>
        /// Returns the text of the given key (or the key itself) formatted with the arguments.
        /// </summary>
        /// <param name="IDS">The key, or a format text.</param>
        /// <param name="args">The format arguments.</param>
        public string GetString(string IDS, params object[] args)
        {
            return string.Format(GetString(IDS), args);
        }

        /// <summary>
        /// Shows an error box with the translated text.
        /// </summary>
        /// <param name="IDS">The key (or a text already translated).</param>
        public void ErrorMessage(string IDS)
        {
            MessageBox.Show(GetString(IDS), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Shows an information box with the translated text.
        /// </summary>
        /// <param name="IDS">The key (or a text already translated).</param>
        public void WaitMessage(string IDS)
        {
            MessageBox.Show(GetString(IDS), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Asks a Yes/No question with the translated text.
        /// </summary>
        /// <param name="IDS">The key (or a text already translated).</param>
        /// <returns>The answer.</returns>
        public DialogResult QuestionMessage(string IDS)
        {
            return MessageBox.Show(GetString(IDS), Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        /// <summary>
        /// Sets the language of the calling thread.
        /// </summary>
        /// <param name="cultureName">The culture name ("it-IT", "en-US", "de-DE").</param>
        public void SetLanguage(string cultureName)
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(cultureName);
        }

        /// <summary>
        /// Translates again every open form: the controls and the ribbon items whose Tag is a key,
        /// the tree menu nodes, then the form's translateCallBack() when it has one.
        /// A form is translated on its own thread (the update worker also calls this).
        /// </summary>
        public void TranslateAll()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (form.InvokeRequired)
                    form.Invoke((MethodInvoker)delegate { TranslateForm(form); });
                else
                    TranslateForm(form);
            }
        }

        /// <summary>
        /// Translates the given form and calls its translateCallBack().
        /// </summary>
        /// <param name="form">The form.</param>
        private void TranslateForm(Form form)
        {
            TranslateControl(form);
            MethodInfo mi = form.GetType().GetMethod("translateCallBack");
            if (mi != null)
                mi.Invoke(form, null);
        }

        /// <summary>
        /// Translates the given control and its children.
        /// </summary>
        /// <param name="control">The control.</param>
        private void TranslateControl(Control control)
        {
            string text = TagText(control.Tag);
            if (text != null)
                control.Text = text;

            if (control is Ribbon)
            {
                foreach (RibbonTab tab in ((Ribbon)control).Tabs)
                {
                    tab.Text = TagText(tab.Tag) ?? tab.Text;
                    foreach (RibbonPanel panel in tab.Panels)
                    {
                        panel.Text = TagText(panel.Tag) ?? panel.Text;
                        foreach (RibbonItem item in panel.Items)
                            item.Text = TagText(item.Tag) ?? item.Text;
                    }
                }
            }

            if (control is CommonComponents.TreeMenu)
                ((CommonComponents.TreeMenu)control).TranslateNodes(this);

            foreach (Control child in control.Controls)
                TranslateControl(child);
        }

        /// <summary>
        /// Returns the text of a Tag that is a key, null for any other Tag.
        /// </summary>
        /// <param name="tag">The Tag.</param>
        private string TagText(object tag)
        {
            string key = tag as string;
            return (key == null) ? null : Find(key);
        }
    }//class Translate
}
