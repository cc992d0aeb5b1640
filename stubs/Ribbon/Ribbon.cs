// Replacement of the outside Ribbon control (System.Windows.Forms.Ribbon and its items), written from
// MainForm's use only: a plain strip that draws its tabs, the panels of the selected tab with their text
// and the panels' buttons (image + text). A button of style DropDown opens a menu of its DropDownItems,
// a double click on the tab strip minimizes or expands the ribbon.
using System.Collections.Generic;
using System.Drawing;

namespace System.Windows.Forms
{
    /// <summary>
    /// How a RibbonButton reacts to a click: Normal raises Click, DropDown opens its DropDownItems.
    /// </summary>
    public enum RibbonButtonStyle
    {
        Normal,
        DropDown
    }//enum RibbonButtonStyle

    /// <summary>
    /// Side on which the drop-down of a button opens.
    /// </summary>
    public enum RibbonArrowDirection
    {
        Left
    }//enum RibbonArrowDirection

    /// <summary>
    /// The tabs of a ribbon.
    /// </summary>
    public class RibbonTabCollection : List<RibbonTab>
    {
    }//class RibbonTabCollection

    /// <summary>
    /// The panels of a tab.
    /// </summary>
    public class RibbonPanelCollection : List<RibbonPanel>
    {
    }//class RibbonPanelCollection

    /// <summary>
    /// The items of a panel, or the drop-down items of a button.
    /// </summary>
    public class RibbonItemCollection : List<RibbonItem>
    {
    }//class RibbonItemCollection

    /// <summary>
    /// The item a drop-down click was made on.
    /// </summary>
    public class RibbonItemEventArgs : EventArgs
    {
        public RibbonItemEventArgs(RibbonItem item)
        {
            Item = item;
        }

        public RibbonItem Item { get; private set; }
    }//class RibbonItemEventArgs

    /// <summary>
    /// The menu opened by the orb (the orb is not shown here, so only its layout values are kept).
    /// </summary>
    public class RibbonOrbDropDown
    {
        public int BorderRoundness { get; set; }
        public Point Location { get; set; }
        public string Name { get; set; }
        public Size Size { get; set; }
        public int TabIndex { get; set; }
    }//class RibbonOrbDropDown

    /// <summary>
    /// The quick access toolbar (not drawn).
    /// </summary>
    public class RibbonQuickAccessToolbar
    {
        public bool Visible { get; set; }
    }//class RibbonQuickAccessToolbar

    /// <summary>
    /// A tab of the ribbon: its text is drawn on the tab strip, its panels below it. A change of its
    /// text repaints the ribbon.
    /// </summary>
    public class RibbonTab
    {
        private string text = "";
        internal Ribbon Owner;
        internal Rectangle Bounds;

        public RibbonPanelCollection Panels { get; } = new RibbonPanelCollection();
        public object Tag { get; set; }

        public string Text
        {
            get { return text; }
            set { text = value; if (Owner != null) Owner.Invalidate(); }
        }
    }//class RibbonTab

    /// <summary>
    /// A panel of a tab: a box holding its items, with its text at the bottom. A change of its text
    /// repaints the ribbon.
    /// </summary>
    public class RibbonPanel
    {
        private string text = "";
        internal Ribbon Owner;

        public bool ButtonMoreVisible { get; set; }
        public RibbonItemCollection Items { get; } = new RibbonItemCollection();
        public object Tag { get; set; }

        public string Text
        {
            get { return text; }
            set { text = value; if (Owner != null) Owner.Invalidate(); }
        }
    }//class RibbonPanel

    /// <summary>
    /// An item of a panel or of a drop-down: image, text, tag and Click. A change of its image or text
    /// repaints the ribbon.
    /// </summary>
    public class RibbonItem
    {
        private string text = "";
        private Image image;
        internal Ribbon Owner;

        public event EventHandler Click;

        /// <summary>
        /// Where the item was last drawn on its ribbon.
        /// </summary>
        public Rectangle Bounds { get; internal set; }

        public object Tag { get; set; }

        public Image Image
        {
            get { return image; }
            set { image = value; if (Owner != null) Owner.Invalidate(); }
        }

        public string Text
        {
            get { return text; }
            set { text = value; if (Owner != null) Owner.Invalidate(); }
        }

        /// <summary>
        /// Called when the item is clicked on the ribbon or chosen in a drop-down.
        /// </summary>
        internal virtual void OnClick()
        {
            if (Click != null)
                Click(this, EventArgs.Empty);
        }
    }//class RibbonItem

    /// <summary>
    /// A button: a plain one raises Click, a DropDown one opens its DropDownItems.
    /// </summary>
    public class RibbonButton : RibbonItem
    {
        public delegate void RibbonItemEventHandler(object sender, RibbonItemEventArgs e);

        /// <summary>
        /// Raised after the Click of the drop-down item that was chosen.
        /// </summary>
        public event RibbonItemEventHandler DropDownItemClicked;

        public RibbonItemCollection DropDownItems { get; } = new RibbonItemCollection();
        public Image SmallImage { get; set; }
        public RibbonButtonStyle Style { get; set; }
        public RibbonArrowDirection DropDownArrowDirection { get; set; }

        internal override void OnClick()
        {
            if (Style == RibbonButtonStyle.DropDown)
                Owner.ShowDropDown(this);
            else
                base.OnClick();
        }

        /// <summary>
        /// A drop-down item was chosen: its Click, then DropDownItemClicked.
        /// </summary>
        internal void OnDropDownItemClicked(RibbonItem item)
        {
            item.OnClick();
            if (DropDownItemClicked != null)
                DropDownItemClicked(this, new RibbonItemEventArgs(item));
        }
    }//class RibbonButton

    /// <summary>
    /// The ribbon: a tab strip, and below it (while expanded) the panels of the selected tab.
    /// </summary>
    public class Ribbon : Control
    {
        // height of the tab strip (all that is left of a minimized ribbon), side of a button's image area
        private const int TabHeight = 24;
        private const int ImageSide = 32;

        private bool expanded = true;
        private int expandedHeight;
        private int selectedTab;
        private readonly ContextMenuStrip dropDown = new ContextMenuStrip();

        /// <summary>
        /// Raised when the ribbon is minimized or expanded (a double click on the tab strip).
        /// </summary>
        public event EventHandler ExpandedChanged;

        public Ribbon()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public RibbonOrbDropDown OrbDropDown { get; } = new RibbonOrbDropDown();
        public Image OrbImage { get; set; }
        public bool OrbVisible { get; set; }
        public RibbonQuickAccessToolbar QuickAcessToolbar { get; } = new RibbonQuickAccessToolbar();
        public RibbonTabCollection Tabs { get; } = new RibbonTabCollection();
        public Padding TabsMargin { get; set; }

        /// <summary>
        /// True while the panels are shown.
        /// </summary>
        public bool Expanded { get { return expanded; } }

        /// <summary>
        /// True while only the tab strip is shown.
        /// </summary>
        public bool Minimized
        {
            get { return !expanded; }
            set { SetExpanded(!value); }
        }

        private void SetExpanded(bool value)
        {
            if (value == expanded)
                return;
            expanded = value;
            if (expanded)
                Height = expandedHeight;
            else
            {
                expandedHeight = Height;
                Height = TabHeight + 1;
            }
            Invalidate();
            if (ExpandedChanged != null)
                ExpandedChanged(this, EventArgs.Empty);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;

            // tab strip
            int x = TabsMargin.Left;
            for (int t = 0; t < Tabs.Count; t++)
            {
                RibbonTab tab = Tabs[t];
                tab.Owner = this;
                tab.Bounds = new Rectangle(x, 3, TextRenderer.MeasureText(tab.Text, Font).Width + 16, TabHeight - 3);
                if (t == selectedTab)
                {
                    g.FillRectangle(SystemBrushes.Window, tab.Bounds);
                    g.DrawRectangle(SystemPens.ControlDark, tab.Bounds);
                }
                TextRenderer.DrawText(g, tab.Text, Font, tab.Bounds, ForeColor);
                x = tab.Bounds.Right + 2;
            }
            g.DrawLine(SystemPens.ControlDark, 0, TabHeight, Width, TabHeight);
            if (!expanded || selectedTab >= Tabs.Count)
                return;

            // panels of the selected tab, each a box of buttons (image above text) with its text below
            int top = TabHeight + 3;
            int bottom = Height - 3;
            int lineHeight = Font.Height;
            x = TabsMargin.Left;
            foreach (RibbonPanel panel in Tabs[selectedTab].Panels)
            {
                panel.Owner = this;
                int left = x;
                x += 4;
                foreach (RibbonItem item in panel.Items)
                {
                    item.Owner = this;
                    int width = Math.Max(TextRenderer.MeasureText(item.Text, Font).Width, ImageSide) + 12;
                    item.Bounds = new Rectangle(x, top + 2, width, ImageSide + 2 * lineHeight + 12);
                    if (item.Image != null)
                        g.DrawImage(item.Image, x + (width - item.Image.Width) / 2, top + 6 + (ImageSide - item.Image.Height) / 2);
                    Rectangle textArea = new Rectangle(x, top + 8 + ImageSide, width, lineHeight);
                    TextRenderer.DrawText(g, item.Text, Font, textArea, ForeColor, TextFormatFlags.HorizontalCenter);
                    RibbonButton button = item as RibbonButton;
                    if (button != null && button.Style == RibbonButtonStyle.DropDown)
                    {
                        int cx = x + width / 2;
                        int cy = textArea.Bottom + 4;
                        g.FillPolygon(SystemBrushes.ControlText, new Point[] { new Point(cx - 4, cy), new Point(cx + 4, cy), new Point(cx, cy + 4) });
                    }
                    x += width + 4;
                }
                x = Math.Max(x, left + TextRenderer.MeasureText(panel.Text, Font).Width + 16);
                g.DrawRectangle(SystemPens.ControlDark, left, top, x - left, bottom - top);
                Rectangle caption = new Rectangle(left, bottom - lineHeight - 2, x - left, lineHeight);
                TextRenderer.DrawText(g, panel.Text, Font, caption, SystemColors.GrayText, TextFormatFlags.HorizontalCenter);
                x += 6;
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            for (int t = 0; t < Tabs.Count; t++)
            {
                if (Tabs[t].Bounds.Contains(e.Location))
                {
                    selectedTab = t;
                    Invalidate();
                    return;
                }
            }
            if (!expanded || selectedTab >= Tabs.Count)
                return;
            foreach (RibbonPanel panel in Tabs[selectedTab].Panels)
                foreach (RibbonItem item in panel.Items)
                    if (item.Bounds.Contains(e.Location))
                    {
                        item.OnClick();
                        return;
                    }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (e.Y < TabHeight)
                SetExpanded(!expanded);
        }

        /// <summary>
        /// Opens the drop-down of a button under it: one menu entry (small image + text) per item.
        /// </summary>
        internal void ShowDropDown(RibbonButton button)
        {
            dropDown.Items.Clear();
            foreach (RibbonItem item in button.DropDownItems)
            {
                RibbonButton itemButton = item as RibbonButton;
                Image image = (itemButton != null && itemButton.SmallImage != null) ? itemButton.SmallImage : item.Image;
                dropDown.Items.Add(item.Text, image, (sender, e) => button.OnDropDownItemClicked(item));
            }
            dropDown.Show(this, new Point(button.Bounds.Left, button.Bounds.Bottom));
        }
    }//class Ribbon
}//namespace
