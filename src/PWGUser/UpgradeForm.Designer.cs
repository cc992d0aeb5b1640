using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PWGUser
{
    partial class UpgradeForm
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpgradeForm));
            this.labelTitle = new System.Windows.Forms.Label();
            this.workingPanel = new System.Windows.Forms.Panel();
            this.textBoxInstrStart = new System.Windows.Forms.Label();
            this.textBoxTemplateName = new System.Windows.Forms.TextBox();
            this.buttonBrowseTemplate = new System.Windows.Forms.Button();
            this.textBoxInstrUpgrade = new System.Windows.Forms.Label();
            this.buttonStart = new System.Windows.Forms.Button();
            this.workingPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            this.labelTitle.BackColor = System.Drawing.Color.LightGray;
            this.labelTitle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.Name = "labelTitle";
            // 
            // workingPanel
            // 
            this.workingPanel.Controls.Add(this.textBoxInstrStart);
            this.workingPanel.Controls.Add(this.textBoxTemplateName);
            this.workingPanel.Controls.Add(this.buttonBrowseTemplate);
            this.workingPanel.Controls.Add(this.textBoxInstrUpgrade);
            this.workingPanel.Controls.Add(this.buttonStart);
            resources.ApplyResources(this.workingPanel, "workingPanel");
            this.workingPanel.Name = "workingPanel";
            // 
            // textBoxInstrStart
            // 
            resources.ApplyResources(this.textBoxInstrStart, "textBoxInstrStart");
            this.textBoxInstrStart.BackColor = System.Drawing.SystemColors.Info;
            this.textBoxInstrStart.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxInstrStart.Name = "textBoxInstrStart";
            // 
            // textBoxTemplateName
            // 
            resources.ApplyResources(this.textBoxTemplateName, "textBoxTemplateName");
            this.textBoxTemplateName.Name = "textBoxTemplateName";
            this.textBoxTemplateName.ReadOnly = true;
            // 
            // buttonBrowseTemplate
            // 
            resources.ApplyResources(this.buttonBrowseTemplate, "buttonBrowseTemplate");
            this.buttonBrowseTemplate.Name = "buttonBrowseTemplate";
            this.buttonBrowseTemplate.UseVisualStyleBackColor = true;
            this.buttonBrowseTemplate.Click += new System.EventHandler(this.buttonBrowseTemplate_Click);
            // 
            // textBoxInstrUpgrade
            // 
            resources.ApplyResources(this.textBoxInstrUpgrade, "textBoxInstrUpgrade");
            this.textBoxInstrUpgrade.BackColor = System.Drawing.SystemColors.Info;
            this.textBoxInstrUpgrade.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxInstrUpgrade.Name = "textBoxInstrUpgrade";
            // 
            // buttonStart
            // 
            resources.ApplyResources(this.buttonStart, "buttonStart");
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.UseVisualStyleBackColor = true;
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // UpgradeForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.workingPanel);
            this.Controls.Add(this.labelTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpgradeForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Shown += new System.EventHandler(this.UpgradeForm_Shown);
            this.workingPanel.ResumeLayout(false);
            this.workingPanel.PerformLayout();
            this.ResumeLayout(false);

        }//InitializeComponent

        #endregion

        private Label labelTitle;
        private Panel workingPanel;
        private Label textBoxInstrStart;
        private TextBox textBoxTemplateName;
        private Button buttonBrowseTemplate;
        private Label textBoxInstrUpgrade;
        private Button buttonStart;
    }//class UpgradeForm
}//namespace
