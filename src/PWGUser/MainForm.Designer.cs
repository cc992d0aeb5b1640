namespace PWGUser
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.timerDetectUser = new System.Windows.Forms.Timer(this.components);
            this.DownloadUpdates = new System.ComponentModel.BackgroundWorker();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.ribbonMenu = new System.Windows.Forms.Ribbon();
            this.ribbonTabTools = new System.Windows.Forms.RibbonTab();
            this.ribbonPanelLanguages = new System.Windows.Forms.RibbonPanel();
            this.ribbonButtonLanguage = new System.Windows.Forms.RibbonButton();
            this.ribbonButtonITA = new System.Windows.Forms.RibbonButton();
            this.ribbonButtonENU = new System.Windows.Forms.RibbonButton();
            this.ribbonButtonDEU = new System.Windows.Forms.RibbonButton();
            this.textBoxDeviceInfo = new CommonComponents.TranspControl();
            this.treeMenu = new CommonComponents.TreeMenu();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // timerDetectUser
            // 
            this.timerDetectUser.Interval = 1000;
            this.timerDetectUser.Tick += new System.EventHandler(this.timerDetectUser_Tick);
            // 
            // DownloadUpdates
            // 
            this.DownloadUpdates.WorkerReportsProgress = true;
            this.DownloadUpdates.WorkerSupportsCancellation = true;
            this.DownloadUpdates.DoWork += new System.ComponentModel.DoWorkEventHandler(this.DownloadUpdates_DoWork);
            this.DownloadUpdates.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.DownloadUpdates_RunWorkerCompleted);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel});
            resources.ApplyResources(this.statusStrip, "statusStrip");
            this.statusStrip.Name = "statusStrip";
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            resources.ApplyResources(this.toolStripStatusLabel, "toolStripStatusLabel");
            // 
            // ribbonMenu
            // 
            resources.ApplyResources(this.ribbonMenu, "ribbonMenu");
            this.ribbonMenu.Minimized = false;
            this.ribbonMenu.Name = "ribbonMenu";
            // 
            // 
            // 
            this.ribbonMenu.OrbDropDown.BorderRoundness = 8;
            this.ribbonMenu.OrbDropDown.Location = ((System.Drawing.Point)(resources.GetObject("ribbonMenu.OrbDropDown.Location")));
            this.ribbonMenu.OrbDropDown.Name = "";
            this.ribbonMenu.OrbDropDown.Size = ((System.Drawing.Size)(resources.GetObject("ribbonMenu.OrbDropDown.Size")));
            this.ribbonMenu.OrbDropDown.TabIndex = ((int)(resources.GetObject("ribbonMenu.OrbDropDown.TabIndex")));
            this.ribbonMenu.OrbImage = null;
            this.ribbonMenu.OrbVisible = false;
            // 
            // 
            // 
            this.ribbonMenu.QuickAcessToolbar.Visible = false;
            this.ribbonMenu.Tabs.Add(this.ribbonTabTools);
            this.ribbonMenu.TabsMargin = new System.Windows.Forms.Padding(12, 0, 20, 0);
            this.ribbonMenu.ExpandedChanged += new System.EventHandler(this.ribbonMenu_ExpandedChanged);
            // 
            // ribbonTabTools
            // 
            this.ribbonTabTools.Panels.Add(this.ribbonPanelLanguages);
            this.ribbonTabTools.Tag = "IDS_RIBBON_TOOLS";
            resources.ApplyResources(this.ribbonTabTools, "ribbonTabTools");
            // 
            // ribbonPanelLanguages
            // 
            this.ribbonPanelLanguages.ButtonMoreVisible = false;
            this.ribbonPanelLanguages.Items.Add(this.ribbonButtonLanguage);
            this.ribbonPanelLanguages.Tag = "IDS_RIBBON_LANGUAGES";
            resources.ApplyResources(this.ribbonPanelLanguages, "ribbonPanelLanguages");
            // 
            // ribbonButtonLanguage
            // 
            this.ribbonButtonLanguage.DropDownItems.Add(this.ribbonButtonITA);
            this.ribbonButtonLanguage.DropDownItems.Add(this.ribbonButtonENU);
            this.ribbonButtonLanguage.DropDownItems.Add(this.ribbonButtonDEU);
            this.ribbonButtonLanguage.Image = global::PWGUser.Properties.Resources.bandiera_ita;
            this.ribbonButtonLanguage.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonLanguage.SmallImage")));
            this.ribbonButtonLanguage.Style = System.Windows.Forms.RibbonButtonStyle.DropDown;
            resources.ApplyResources(this.ribbonButtonLanguage, "ribbonButtonLanguage");
            this.ribbonButtonLanguage.DropDownItemClicked += new System.Windows.Forms.RibbonButton.RibbonItemEventHandler(this.ribbonButtonLanguage_DropDownItemClicked);
            // 
            // ribbonButtonITA
            // 
            this.ribbonButtonITA.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Left;
            this.ribbonButtonITA.Image = global::PWGUser.Properties.Resources.bandiera_ita;
            this.ribbonButtonITA.SmallImage = global::PWGUser.Properties.Resources.bandiera_ita_piccola;
            this.ribbonButtonITA.Tag = "it-IT";
            resources.ApplyResources(this.ribbonButtonITA, "ribbonButtonITA");
            this.ribbonButtonITA.Click += new System.EventHandler(this.ribbonButtonITA_Click);
            // 
            // ribbonButtonENU
            // 
            this.ribbonButtonENU.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Left;
            this.ribbonButtonENU.Image = global::PWGUser.Properties.Resources.bandiera_enu;
            this.ribbonButtonENU.SmallImage = global::PWGUser.Properties.Resources.bandiera_enu_piccola;
            this.ribbonButtonENU.Tag = "en-US";
            resources.ApplyResources(this.ribbonButtonENU, "ribbonButtonENU");
            this.ribbonButtonENU.Click += new System.EventHandler(this.ribbonButtonENU_Click);
            // 
            // ribbonButtonDEU
            // 
            this.ribbonButtonDEU.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Left;
            this.ribbonButtonDEU.Image = global::PWGUser.Properties.Resources.bandiera_deu;
            this.ribbonButtonDEU.SmallImage = global::PWGUser.Properties.Resources.bandiera_deu_piccola;
            this.ribbonButtonDEU.Tag = "de-DE";
            resources.ApplyResources(this.ribbonButtonDEU, "ribbonButtonDEU");
            this.ribbonButtonDEU.Click += new System.EventHandler(this.ribbonButtonDEU_Click);
            // 
            // textBoxDeviceInfo
            // 
            resources.ApplyResources(this.textBoxDeviceInfo, "textBoxDeviceInfo");
            this.textBoxDeviceInfo.BackColor = System.Drawing.Color.Transparent;
            this.textBoxDeviceInfo.BackImage = null;
            this.textBoxDeviceInfo.FillColor = System.Drawing.Color.Transparent;
            this.textBoxDeviceInfo.GlassColor = System.Drawing.Color.Transparent;
            this.textBoxDeviceInfo.GlassMode = true;
            this.textBoxDeviceInfo.LineWidth = 0;
            this.textBoxDeviceInfo.Name = "textBoxDeviceInfo";
            this.textBoxDeviceInfo.Opacity = 0;
            this.textBoxDeviceInfo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.textBoxDeviceInfo.TextColor = System.Drawing.Color.Black;
            this.textBoxDeviceInfo.TranspKey = System.Drawing.Color.Transparent;
            // 
            // treeMenu
            // 
            this.treeMenu.BackColor = System.Drawing.Color.Lavender;
            this.treeMenu.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeMenu.DisabledColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.treeMenu, "treeMenu");
            this.treeMenu.ForeColor = System.Drawing.Color.Black;
            this.treeMenu.FullRowSelect = true;
            this.treeMenu.HideSelection = false;
            this.treeMenu.HotTracking = true;
            this.treeMenu.IdleBackColor = System.Drawing.Color.DeepSkyBlue;
            this.treeMenu.IdleHighlight = true;
            this.treeMenu.ItemHeight = 20;
            this.treeMenu.Name = "treeMenu";
            this.treeMenu.RootVisible = false;
            this.treeMenu.ShowLines = false;
            this.treeMenu.ShowNodeToolTips = true;
            this.treeMenu.ShowPlusMinus = false;
            this.treeMenu.ShowRootLines = false;
            this.treeMenu.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewMenu_BeforeSelect);
            this.treeMenu.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewMenu_AfterSelect);
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBoxDeviceInfo);
            this.Controls.Add(this.treeMenu);
            this.Controls.Add(this.ribbonMenu);
            this.Controls.Add(this.statusStrip);
            this.IsMdiContainer = true;
            this.Name = "MainForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Timer timerDetectUser;
        private System.ComponentModel.BackgroundWorker DownloadUpdates;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
        private CommonComponents.TranspControl textBoxDeviceInfo;
        private CommonComponents.TreeMenu treeMenu;
        private System.Windows.Forms.Ribbon ribbonMenu;
        private System.Windows.Forms.RibbonTab ribbonTabTools;
        private System.Windows.Forms.RibbonPanel ribbonPanelLanguages;
        private System.Windows.Forms.RibbonButton ribbonButtonLanguage;
        private System.Windows.Forms.RibbonButton ribbonButtonITA;
        private System.Windows.Forms.RibbonButton ribbonButtonENU;
        private System.Windows.Forms.RibbonButton ribbonButtonDEU;
    }
}
