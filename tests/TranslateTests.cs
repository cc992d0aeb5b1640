/*
 * Two tests on shared globals. The first sets StaticGlobals.LOC's rule and language, then checks a
 * known key, an unknown key and a format string, restoring the thread's UI culture afterwards. The
 * second builds a TreeMenu with MainForm's nodes and flags and checks EnableNodes. Nodes outside
 * the given flag are drawn in DisabledColor and refuse selection, while the other nodes stay
 * selectable.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CommonComponents;
using PWGGlobals;
using Xunit;

namespace PWGUser.Tests
{
    public class TranslateTests
    {
        [Fact]
        public void GetString_GivesTheTextOfTheLanguage_AndUnknownKeysBack()
        {
            // Kept because SetLanguage in this test may leave the thread on it-IT for later tests.
            CultureInfo saved = Thread.CurrentThread.CurrentUICulture;
            try
            {
                // The rule is set before the language, the same order SetTranslation uses in
                // VelriRixTests.
                StaticGlobals.LOC.SetRule(StaticGlobals.translateRuleFunction);   // as MainForm does

                StaticGlobals.LOC.SetLanguage("it-IT");
                Assert.Equal("Dispositivo vuoto", StaticGlobals.LOC.GetString("IDS_DEVICE_EMPTY"));

                // A key with no translation comes back unchanged rather than as an error or empty
                // text.
                Assert.Equal("No such key", StaticGlobals.LOC.GetString("No such key"));
                // Extra arguments are formatted into the key's text; 0x5A with the X2 format gives
                // "5A".
                Assert.Equal("USB ERR 0x5A", StaticGlobals.LOC.GetString("USB ERR 0x{0:X2}", 0x5A));
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = saved;
            }
        }

        [Fact]
        public void EnableNodes_LeavesEnabledTheNodesSharingABitWithTheFlag()
        {
            // MainForm's nodes and levels; the root is hidden as in MainForm.Designer
            TreeMenu tree = new TreeMenu() { RootVisible = false, DisabledColor = Color.Gray };
            // Each node names its parent, so the flat list becomes a tree; with the root hidden,
            // Device and Vehicles become the top level. No images are supplied.
            tree.Create(new TreeMenuNode[]
            {
                new TreeMenuNode("ROOT", "", "", 0, (byte)StaticGlobals.NODE_MASK.IDLE),
                new TreeMenuNode("Device", "ROOT", "IDS_DEVICE", 0, (byte)StaticGlobals.NODE_MASK.IDLE),
                new TreeMenuNode("Status", "Device", "IDS_DEVICE_SUMMARY", 0, (byte)StaticGlobals.NODE_MASK.DEVICE),
                new TreeMenuNode("Download", "Device", "IDS_DOWNLOAD", 0, (byte)StaticGlobals.NODE_MASK.DEVICE),
                new TreeMenuNode("Upload", "Device", "IDS_UPLOAD", 0, (byte)StaticGlobals.NODE_MASK.DEVICE),
                new TreeMenuNode("Erase", "Device", "IDS_ERASE", 0, (byte)StaticGlobals.NODE_MASK.SERVICE),
                new TreeMenuNode("Upgrade", "Device", "IDS_UPGRADE", 0, (byte)StaticGlobals.NODE_MASK.DEVICE),
                new TreeMenuNode("DownloadLog", "Device", "IDS_DOWNLOAD_LOG", 0, (byte)StaticGlobals.NODE_MASK.DEVICE),
                new TreeMenuNode("DBDiff", "Device", "IDS_DBDIFF", 0, (byte)StaticGlobals.NODE_MASK.DEVICE),
                new TreeMenuNode("Vehicles", "ROOT", "IDS_VEHICLES", 0, (byte)StaticGlobals.NODE_MASK.IDLE),
            }, new Image[0]);
            // Nodes can be added after Create; Cars goes under Vehicles with the ALWAYS flag.
            tree.AddNode(new TreeMenuNode("Cars", "Vehicles", "IDS_VEHICLES_CARS", 0, (byte)StaticGlobals.NODE_MASK.ALWAYS));

            tree.EnableNodes((byte)StaticGlobals.NODE_MASK.DEVICE);     // the check-in failed: device screens only

            // Only the root's children show at top level, which confirms the hidden root.
            Assert.Equal(new[] { "Device", "Vehicles" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Name));
            // Flattens two levels, each top node followed by its children, so Cars under Vehicles
            // is included.
            TreeNode[] all = tree.Nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(n.Nodes.Cast<TreeNode>())).ToArray();
            // Erase, flagged SERVICE, is the only grey node; the IDLE, DEVICE and ALWAYS nodes
            // keep their colour.
            Assert.Equal(new[] { "Erase" }, all.Where(n => n.ForeColor == Color.Gray).Select(n => n.Name));
            // The tree reports back the last flag it was enabled with.
            Assert.Equal((byte)StaticGlobals.NODE_MASK.DEVICE, tree.GetEnableLevel());

            IntPtr handle = tree.Handle;    // selecting raises BeforeSelect once the window exists
            // Erase is disabled, so the selection is refused and SelectedNode stays null.
            tree.SelectedNode = tree.Nodes.Find("Erase", true)[0];
            Assert.Null(tree.SelectedNode);
            // Status carries the DEVICE flag and is accepted.
            tree.SelectedNode = tree.Nodes.Find("Status", true)[0];
            Assert.Equal("Status", tree.SelectedNode.Name);
        }
    }//class TranslateTests
}
