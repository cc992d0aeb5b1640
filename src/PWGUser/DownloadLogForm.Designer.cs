using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PWGUser
{
    partial class DownloadLogForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DownloadLogForm));
            this.buttonStart = new System.Windows.Forms.Button();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.labelTitle = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.textBoxWarning = new System.Windows.Forms.Label();
            this.textBoxUserMessage = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // buttonStart
            // 
            resources.ApplyResources(this.buttonStart, "buttonStart");
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.UseVisualStyleBackColor = true;
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "*.usrlog";
            resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
            // 
            // labelTitle
            // 
            this.labelTitle.BackColor = System.Drawing.Color.LightGray;
            this.labelTitle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.Name = "labelTitle";
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.Name = "progressBar";
            // 
            // textBoxWarning
            // 
            resources.ApplyResources(this.textBoxWarning, "textBoxWarning");
            this.textBoxWarning.BackColor = System.Drawing.Color.Yellow;
            this.textBoxWarning.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxWarning.Name = "textBoxWarning";
            // 
            // textBoxUserMessage
            // 
            resources.ApplyResources(this.textBoxUserMessage, "textBoxUserMessage");
            this.textBoxUserMessage.BackColor = System.Drawing.SystemColors.Info;
            this.textBoxUserMessage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxUserMessage.Name = "textBoxUserMessage";
            // 
            // DownloadLogForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.textBoxWarning);
            this.Controls.Add(this.textBoxUserMessage);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.buttonStart);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DownloadLogForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.DownloadLogForm_Shown);
            this.VisibleChanged += new System.EventHandler(this.DownloadLogForm_VisibleChanged);
            this.ResumeLayout(false);

        }//InitializeComponents

        #endregion

        private Button buttonStart;
        private SaveFileDialog saveFileDialog;
        private Label labelTitle;
        private ProgressBar progressBar;
        private Label textBoxWarning;
        private Label textBoxUserMessage;
    }//class DownloadLogForm
}//namespace
