using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PWGGlobals;

namespace CommonComponents
{
    /// <summary>
    /// A node of the tree menu: its name, the name of its parent, the key of its text,
    /// its image and its enable level (a StaticGlobals.NODE_MASK value).
    /// </summary>
    public class TreeMenuNode
    {
        /// <summary>
        /// The node name (the TreeNode name).
        /// </summary>
        public string Name { get; private set; }
        /// <summary>
        /// The key of the node text.
        /// </summary>
        public string textIDS;
        internal string parentName;
        internal int imageIndex;
        internal byte enableLevel;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">The node name.</param>
        /// <param name="parentName">The parent node name, "" for the root.</param>
        /// <param name="textIDS">The key of the node text.</param>
        /// <param name="imageIndex">The image index.</param>
        /// <param name="enableLevel">The enable level: the node is enabled when it shares a bit with the enable flag.</param>
        public TreeMenuNode(string name, string parentName, string textIDS, int imageIndex, byte enableLevel)
        {
            this.Name = name;
            this.parentName = parentName;
            this.textIDS = textIDS;
            this.imageIndex = imageIndex;
            this.enableLevel = enableLevel;
        }
    }//class TreeMenuNode

    /// <summary>
    /// The tree view menu: nodes enabled by level, disabled nodes drawn in DisabledColor and not selectable.
    /// </summary>
    public class TreeMenu : TreeView
    {
        /// <summary>
        /// The enable flag in force.
        /// </summary>
        private byte enableFlag = (byte)StaticGlobals.NODE_MASK.IDLE;

        /// <summary>
        /// The text colour of the disabled nodes.
        /// </summary>
        public Color DisabledColor { get; set; }
        /// <summary>
        /// The back colour of the idle nodes (level IDLE: the group nodes).
        /// </summary>
        public Color IdleBackColor { get; set; }
        /// <summary>
        /// True to draw the idle nodes with IdleBackColor.
        /// </summary>
        public bool IdleHighlight { get; set; }
        /// <summary>
        /// False when the root node is not shown (its children are the top nodes).
        /// </summary>
        public bool RootVisible { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public TreeMenu()
        {
            DisabledColor = SystemColors.GrayText;
            RootVisible = true;
        }

        /// <summary>
        /// Builds the tree from the given nodes (parents first).
        /// </summary>
        /// <param name="nodes">The nodes.</param>
        /// <param name="images">The node images.</param>
        public void Create(TreeMenuNode[] nodes, Image[] images)
        {
            Nodes.Clear();
            if (images.Length > 0)
            {
                ImageList = new ImageList();
                ImageList.Images.AddRange(images);
            }
            foreach (TreeMenuNode node in nodes)
                AddNode(node);
        }

        /// <summary>
        /// Adds a node under its parent, enabled as the flag in force says.
        /// </summary>
        /// <param name="node">The node.</param>
        public void AddNode(TreeMenuNode node)
        {
            TreeNodeCollection parent = Nodes;
            if (node.parentName != "")
            {
                // a parent that is not in the tree is the hidden root
                TreeNode[] found = Nodes.Find(node.parentName, true);
                if (found.Length > 0)
                {
                    parent = found[0].Nodes;
                    found[0].Expand();
                }
            }
            else if (!RootVisible)
                return;

            TreeNode treeNode = new TreeNode(StaticGlobals.LOC.GetString(node.textIDS));
            treeNode.Name = node.Name;
            treeNode.Tag = node;
            treeNode.ImageIndex = node.imageIndex;
            treeNode.SelectedImageIndex = node.imageIndex;
            if (IdleHighlight && node.enableLevel == (byte)StaticGlobals.NODE_MASK.IDLE)
                treeNode.BackColor = IdleBackColor;
            parent.Add(treeNode);
            ApplyEnable(treeNode);
        }

        /// <summary>
        /// Enables the nodes whose level shares a bit with the flag, disables the others.
        /// </summary>
        /// <param name="enableFlag">The enable flag (StaticGlobals.NODE_MASK).</param>
        public void EnableNodes(byte enableFlag)
        {
            this.enableFlag = enableFlag;
            foreach (TreeNode treeNode in AllNodes(Nodes))
                ApplyEnable(treeNode);
        }

        /// <summary>
        /// Returns the enable flag in force.
        /// </summary>
        public byte GetEnableLevel()
        {
            return enableFlag;
        }

        /// <summary>
        /// Translates the node texts again from their keys.
        /// </summary>
        /// <param name="LOC">The translation engine.</param>
        public void TranslateNodes(TRANSLATE.Translate LOC)
        {
            foreach (TreeNode treeNode in AllNodes(Nodes))
                treeNode.Text = LOC.GetString(((TreeMenuNode)treeNode.Tag).textIDS);
        }

        /// <summary>
        /// A disabled node cannot be selected.
        /// </summary>
        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            if (e.Node != null && !IsEnabled(e.Node))
                e.Cancel = true;
            base.OnBeforeSelect(e);
        }

        /// <summary>
        /// True when the node level shares a bit with the flag in force.
        /// </summary>
        private bool IsEnabled(TreeNode treeNode)
        {
            return (((TreeMenuNode)treeNode.Tag).enableLevel & enableFlag) != 0;
        }

        /// <summary>
        /// Draws the node in DisabledColor when it is disabled.
        /// </summary>
        private void ApplyEnable(TreeNode treeNode)
        {
            treeNode.ForeColor = IsEnabled(treeNode) ? Color.Empty : DisabledColor;
        }

        /// <summary>
        /// Returns the given nodes and all their descendants.
        /// </summary>
        private static IEnumerable<TreeNode> AllNodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode treeNode in nodes)
            {
                yield return treeNode;
                foreach (TreeNode child in AllNodes(treeNode.Nodes))
                    yield return child;
            }
        }
    }//class TreeMenu
}
