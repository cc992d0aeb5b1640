namespace PWGUser
{
    partial class SummaryForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SummaryForm));
            this.labelTitle = new System.Windows.Forms.Label();
            this.panelScreen = new System.Windows.Forms.Panel();
            this.textFileEcu = new System.Windows.Forms.Label();
            this.labelFileEcu = new System.Windows.Forms.Label();
            this.textECU2 = new System.Windows.Forms.Label();
            this.textECU1 = new System.Windows.Forms.Label();
            this.labelNote = new System.Windows.Forms.Label();
            this.textVinSN = new System.Windows.Forms.Label();
            this.labelVinSN = new System.Windows.Forms.Label();
            this.textCal = new System.Windows.Forms.Label();
            this.labelCal = new System.Windows.Forms.Label();
            this.textEcuSW = new System.Windows.Forms.Label();
            this.labelEcuSW = new System.Windows.Forms.Label();
            this.textEcuHW = new System.Windows.Forms.Label();
            this.labelEcuHW = new System.Windows.Forms.Label();
            this.textEcuType = new System.Windows.Forms.Label();
            this.labelEcuType = new System.Windows.Forms.Label();
            this.textFW = new System.Windows.Forms.Label();
            this.labelFW = new System.Windows.Forms.Label();
            this.textHW = new System.Windows.Forms.Label();
            this.labelHW = new System.Windows.Forms.Label();
            this.textSN = new System.Windows.Forms.Label();
            this.labelSN = new System.Windows.Forms.Label();
            this.textType = new System.Windows.Forms.Label();
            this.labelType = new System.Windows.Forms.Label();
            this.panelInfo = new System.Windows.Forms.Panel();
            this.progressBarInfo = new System.Windows.Forms.ProgressBar();
            this.textBoxInfoInstr = new System.Windows.Forms.Label();
            this.panelScreen.SuspendLayout();
            this.panelInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            this.labelTitle.BackColor = System.Drawing.Color.LightGray;
            this.labelTitle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.Name = "labelTitle";
            // 
            // panelScreen
            // 
            resources.ApplyResources(this.panelScreen, "panelScreen");
            this.panelScreen.BackColor = System.Drawing.SystemColors.InfoText;
            this.panelScreen.Controls.Add(this.textFileEcu);
            this.panelScreen.Controls.Add(this.labelFileEcu);
            this.panelScreen.Controls.Add(this.textECU2);
            this.panelScreen.Controls.Add(this.textECU1);
            this.panelScreen.Controls.Add(this.labelNote);
            this.panelScreen.Controls.Add(this.textVinSN);
            this.panelScreen.Controls.Add(this.labelVinSN);
            this.panelScreen.Controls.Add(this.textCal);
            this.panelScreen.Controls.Add(this.labelCal);
            this.panelScreen.Controls.Add(this.textEcuSW);
            this.panelScreen.Controls.Add(this.labelEcuSW);
            this.panelScreen.Controls.Add(this.textEcuHW);
            this.panelScreen.Controls.Add(this.labelEcuHW);
            this.panelScreen.Controls.Add(this.textEcuType);
            this.panelScreen.Controls.Add(this.labelEcuType);
            this.panelScreen.Controls.Add(this.textFW);
            this.panelScreen.Controls.Add(this.labelFW);
            this.panelScreen.Controls.Add(this.textHW);
            this.panelScreen.Controls.Add(this.labelHW);
            this.panelScreen.Controls.Add(this.textSN);
            this.panelScreen.Controls.Add(this.labelSN);
            this.panelScreen.Controls.Add(this.textType);
            this.panelScreen.Controls.Add(this.labelType);
            this.panelScreen.ForeColor = System.Drawing.Color.LightGray;
            this.panelScreen.Name = "panelScreen";
            // 
            // textFileEcu
            // 
            resources.ApplyResources(this.textFileEcu, "textFileEcu");
            this.textFileEcu.ForeColor = System.Drawing.Color.Red;
            this.textFileEcu.Name = "textFileEcu";
            // 
            // labelFileEcu
            // 
            resources.ApplyResources(this.labelFileEcu, "labelFileEcu");
            this.labelFileEcu.ForeColor = System.Drawing.Color.LightGray;
            this.labelFileEcu.Name = "labelFileEcu";
            // 
            // textECU2
            // 
            resources.ApplyResources(this.textECU2, "textECU2");
            this.textECU2.ForeColor = System.Drawing.Color.Red;
            this.textECU2.Name = "textECU2";
            // 
            // textECU1
            // 
            resources.ApplyResources(this.textECU1, "textECU1");
            this.textECU1.ForeColor = System.Drawing.Color.Red;
            this.textECU1.Name = "textECU1";
            // 
            // labelNote
            // 
            resources.ApplyResources(this.labelNote, "labelNote");
            this.labelNote.ForeColor = System.Drawing.Color.LightGray;
            this.labelNote.Name = "labelNote";
            // 
            // textVinSN
            // 
            resources.ApplyResources(this.textVinSN, "textVinSN");
            this.textVinSN.ForeColor = System.Drawing.Color.Red;
            this.textVinSN.Name = "textVinSN";
            // 
            // labelVinSN
            // 
            resources.ApplyResources(this.labelVinSN, "labelVinSN");
            this.labelVinSN.ForeColor = System.Drawing.Color.LightGray;
            this.labelVinSN.Name = "labelVinSN";
            // 
            // textCal
            // 
            resources.ApplyResources(this.textCal, "textCal");
            this.textCal.ForeColor = System.Drawing.Color.Red;
            this.textCal.Name = "textCal";
            // 
            // labelCal
            // 
            resources.ApplyResources(this.labelCal, "labelCal");
            this.labelCal.ForeColor = System.Drawing.Color.LightGray;
            this.labelCal.Name = "labelCal";
            // 
            // textEcuSW
            // 
            resources.ApplyResources(this.textEcuSW, "textEcuSW");
            this.textEcuSW.ForeColor = System.Drawing.Color.Red;
            this.textEcuSW.Name = "textEcuSW";
            // 
            // labelEcuSW
            // 
            resources.ApplyResources(this.labelEcuSW, "labelEcuSW");
            this.labelEcuSW.ForeColor = System.Drawing.Color.LightGray;
            this.labelEcuSW.Name = "labelEcuSW";
            // 
            // textEcuHW
            // 
            resources.ApplyResources(this.textEcuHW, "textEcuHW");
            this.textEcuHW.ForeColor = System.Drawing.Color.Red;
            this.textEcuHW.Name = "textEcuHW";
            // 
            // labelEcuHW
            // 
            resources.ApplyResources(this.labelEcuHW, "labelEcuHW");
            this.labelEcuHW.ForeColor = System.Drawing.Color.LightGray;
            this.labelEcuHW.Name = "labelEcuHW";
            // 
            // textEcuType
            // 
            resources.ApplyResources(this.textEcuType, "textEcuType");
            this.textEcuType.ForeColor = System.Drawing.Color.Red;
            this.textEcuType.Name = "textEcuType";
            // 
            // labelEcuType
            // 
            resources.ApplyResources(this.labelEcuType, "labelEcuType");
            this.labelEcuType.ForeColor = System.Drawing.Color.LightGray;
            this.labelEcuType.Name = "labelEcuType";
            // 
            // textFW
            // 
            this.textFW.BackColor = System.Drawing.SystemColors.InfoText;
            resources.ApplyResources(this.textFW, "textFW");
            this.textFW.ForeColor = System.Drawing.Color.Red;
            this.textFW.Name = "textFW";
            // 
            // labelFW
            // 
            resources.ApplyResources(this.labelFW, "labelFW");
            this.labelFW.ForeColor = System.Drawing.Color.LightGray;
            this.labelFW.Name = "labelFW";
            // 
            // textHW
            // 
            this.textHW.BackColor = System.Drawing.SystemColors.InfoText;
            resources.ApplyResources(this.textHW, "textHW");
            this.textHW.ForeColor = System.Drawing.Color.Red;
            this.textHW.Name = "textHW";
            // 
            // labelHW
            // 
            resources.ApplyResources(this.labelHW, "labelHW");
            this.labelHW.ForeColor = System.Drawing.Color.LightGray;
            this.labelHW.Name = "labelHW";
            // 
            // textSN
            // 
            this.textSN.BackColor = System.Drawing.SystemColors.InfoText;
            resources.ApplyResources(this.textSN, "textSN");
            this.textSN.ForeColor = System.Drawing.Color.Red;
            this.textSN.Name = "textSN";
            // 
            // labelSN
            // 
            resources.ApplyResources(this.labelSN, "labelSN");
            this.labelSN.ForeColor = System.Drawing.Color.LightGray;
            this.labelSN.Name = "labelSN";
            // 
            // textType
            // 
            this.textType.BackColor = System.Drawing.SystemColors.InfoText;
            resources.ApplyResources(this.textType, "textType");
            this.textType.ForeColor = System.Drawing.Color.Red;
            this.textType.Name = "textType";
            // 
            // labelType
            // 
            resources.ApplyResources(this.labelType, "labelType");
            this.labelType.ForeColor = System.Drawing.Color.LightGray;
            this.labelType.Name = "labelType";
            // 
            // panelInfo
            // 
            this.panelInfo.Controls.Add(this.progressBarInfo);
            this.panelInfo.Controls.Add(this.textBoxInfoInstr);
            resources.ApplyResources(this.panelInfo, "panelInfo");
            this.panelInfo.Name = "panelInfo";
            // 
            // progressBarInfo
            // 
            resources.ApplyResources(this.progressBarInfo, "progressBarInfo");
            this.progressBarInfo.Name = "progressBarInfo";
            // 
            // textBoxInfoInstr
            // 
            resources.ApplyResources(this.textBoxInfoInstr, "textBoxInfoInstr");
            this.textBoxInfoInstr.BackColor = System.Drawing.SystemColors.Info;
            this.textBoxInfoInstr.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxInfoInstr.Name = "textBoxInfoInstr";
            // 
            // SummaryForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelScreen);
            this.Controls.Add(this.panelInfo);
            this.Controls.Add(this.labelTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SummaryForm";
            this.Shown += new System.EventHandler(this.SummaryForm_Shown);
            this.VisibleChanged += new System.EventHandler(this.SummaryForm_VisibleChanged);
            this.panelScreen.ResumeLayout(false);
            this.panelInfo.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Panel panelScreen;
        private System.Windows.Forms.Label textECU2;
        private System.Windows.Forms.Label textECU1;
        private System.Windows.Forms.Label labelNote;
        private System.Windows.Forms.Label textVinSN;
        private System.Windows.Forms.Label labelVinSN;
        private System.Windows.Forms.Label textCal;
        private System.Windows.Forms.Label labelCal;
        private System.Windows.Forms.Label textEcuSW;
        private System.Windows.Forms.Label labelEcuSW;
        private System.Windows.Forms.Label textEcuHW;
        private System.Windows.Forms.Label labelEcuHW;
        private System.Windows.Forms.Label textEcuType;
        private System.Windows.Forms.Label labelEcuType;
        private System.Windows.Forms.Label textFW;
        private System.Windows.Forms.Label labelFW;
        private System.Windows.Forms.Label textHW;
        private System.Windows.Forms.Label labelHW;
        private System.Windows.Forms.Label textSN;
        private System.Windows.Forms.Label labelSN;
        private System.Windows.Forms.Label textType;
        private System.Windows.Forms.Label labelType;
        private System.Windows.Forms.Label textFileEcu;
        private System.Windows.Forms.Label labelFileEcu;
        private System.Windows.Forms.Panel panelInfo;
        private System.Windows.Forms.Label textBoxInfoInstr;
        private System.Windows.Forms.ProgressBar progressBarInfo;
    }
}
