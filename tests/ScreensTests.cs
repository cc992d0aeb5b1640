/*
 * Drives MainForm the way a user would. Each test shows the form, pumps messages with
 * Application.DoEvents, finds controls by type and acts on them. The ribbon test opens the
 * language drop-down through ChooseFromDropDown, which raises the protected OnMouseClick by
 * reflection at the button's drawn position and then clicks an item of the ribbon's private
 * dropDown menu. Both tests set StaticGlobals.WorkingDir and UpdateDir after constructing
 * MainForm, and both always close and dispose the form; the first also restores the thread's UI
 * culture, which choosing a language changes.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PWGGlobals;
using PWGUser;
using Xunit;

/// <summary>
/// The program's screens built from their resources, and what the user does on them.
/// </summary>
public class ScreensTests
{
    [Fact]
    public void LanguageButton_OfTheRibbon_ChangesTheLanguage()
    {
        // MainForm takes its title from the entry assembly, which a test AppDomain does not have
        Assert.True(Assembly.GetEntryAssembly() != null, "run xunit with -noappdomain");
        // Choosing a language switches the thread's UI culture, so the current one is kept and
        // restored in finally to leave later tests on this thread unaffected.
        CultureInfo saved = Thread.CurrentThread.CurrentUICulture;
        // Every run gets a new path under the temp folder that the test never creates; the "N"
        // format gives 32 hex digits without dashes.
        Environment.SetEnvironmentVariable("PWG_DEVICE", Path.Combine(Path.GetTempPath(), "no-device-" + Guid.NewGuid().ToString("N")));
        MainForm form = new MainForm();
        // the folders MainForm sets beside its exe, here beside the tests
        StaticGlobals.WorkingDir = Path.Combine(Path.GetDirectoryName(typeof(ScreensTests).Assembly.Location), "ProgramData");
        // GetRandomFileName only builds a fresh name; no directory is created here.
        StaticGlobals.UpdateDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        try
        {
            // Showing and then pumping messages lets the form's load and layout run before its
            // controls are searched.
            form.Show();
            Application.DoEvents();
            Ribbon ribbon = form.Controls.OfType<Ribbon>().Single();
            // The language button is taken as the first item of the first panel of the first tab;
            // moving it makes this cast fail.
            RibbonButton language = (RibbonButton)ribbon.Tabs[0].Panels[0].Items[0];
            RibbonItem clicked = null;
            // Records the item the ribbon reports, so the test checks the event as well as its
            // effect.
            language.DropDownItemClicked += (sender, e) => clicked = e.Item;

            ChooseFromDropDown(ribbon, language, 0);
            // Index 0 is Italian: the culture becomes it-IT, the first tab reads "Strumenti", and
            // the button takes the item's text and the same Image instance.
            Assert.Same(language.DropDownItems[0], clicked);
            Assert.Equal("it-IT", Thread.CurrentThread.CurrentUICulture.Name);
            Assert.Equal("Strumenti", ribbon.Tabs[0].Text);
            Assert.Equal("Italiano", language.Text);
            Assert.Same(language.DropDownItems[0].Image, language.Image);

            // Index 1 switches back, so the texts are checked as reloaded in both directions, not
            // only on the first change.
            ChooseFromDropDown(ribbon, language, 1);
            Assert.Equal("en-US", Thread.CurrentThread.CurrentUICulture.Name);
            Assert.Equal("Tools", ribbon.Tabs[0].Text);
            Assert.Equal("English", language.Text);
        }
        finally
        {
            // Runs even when an assertion fails, so the form never outlives the test.
            form.Close();
            form.Dispose();
            Thread.CurrentThread.CurrentUICulture = saved;
        }
    }

    [Fact]
    public void NodesWithoutAScreen_OpenTheWorkInProgressScreen()
    {
        Environment.SetEnvironmentVariable("PWG_DEVICE", Path.Combine(Path.GetTempPath(), "no-device-" + Guid.NewGuid().ToString("N")));
        MainForm form = new MainForm();
        StaticGlobals.WorkingDir = Path.Combine(Path.GetDirectoryName(typeof(ScreensTests).Assembly.Location), "ProgramData");
        StaticGlobals.UpdateDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        try
        {
            form.Show();
            Application.DoEvents();
            // Enables the tree for the DEVICE flag before any node is selected.
            form.EnableTreeMenu((byte)StaticGlobals.NODE_MASK.DEVICE);
            CommonComponents.TreeMenu tree = form.Controls.OfType<CommonComponents.TreeMenu>().Single();
            // Find with searchAll true also looks in child nodes; Single fails if "Vehicles" is
            // missing or appears twice.
            tree.SelectedNode = tree.Nodes.Find("Vehicles", true).Single();
            // Pumps messages so the selection handler can open its child form before MdiChildren
            // is read.
            Application.DoEvents();
            // Requires exactly one visible MDI child, and it must be the WIPForm.
            Assert.IsType<WIPForm.WIPForm>(form.MdiChildren.Single(f => f.Visible));
        }
        finally
        {
            form.Close();
            form.Dispose();
        }
    }

    /// <summary>
    /// Clicks a drop-down button of the ribbon where it is drawn, then the given item of the menu it opens.
    /// </summary>
    private static void ChooseFromDropDown(Ribbon ribbon, RibbonButton button, int index)
    {
        // Repaints the ribbon first, because the click point is taken from the button's Bounds
        // where it is drawn.
        ribbon.Refresh();
        // Horizontal centre, 10 pixels below the top; Bounds (100, 30, 60, 70) give the point
        // (130, 40).
        Point at = new Point(button.Bounds.X + button.Bounds.Width / 2, button.Bounds.Y + 10);
        // OnMouseClick is protected on Control, so it is invoked by reflection; virtual dispatch
        // runs the Ribbon's own handling as for a real click.
        typeof(Control).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(ribbon, new object[] { new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0) });
        // Reads the Ribbon's private field named "dropDown"; renaming that field breaks this
        // helper.
        ContextMenuStrip menu = (ContextMenuStrip)typeof(Ribbon).GetField("dropDown", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ribbon);
        // Fails early if the click did not open the menu, before an item is clicked.
        Assert.True(menu.Visible);
        menu.Items[index].PerformClick();
    }
}//class ScreensTests
