using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AvailableVehiclesForm
{
    partial class AvailableVehiclesForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AvailableVehiclesForm));
            this.labelTitle = new System.Windows.Forms.Label();
            this.dataGridViewVehicles = new System.Windows.Forms.DataGridView();
            this.columnBrand = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnModel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnModelDesc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnEngine = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnEngineDesc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnHP = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnFuel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnECUModel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnECUVersion = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewVehicles)).BeginInit();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            this.labelTitle.BackColor = System.Drawing.Color.LightGray;
            this.labelTitle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.Name = "labelTitle";
            // 
            // dataGridViewVehicles
            // 
            this.dataGridViewVehicles.AllowUserToAddRows = false;
            this.dataGridViewVehicles.AllowUserToDeleteRows = false;
            this.dataGridViewVehicles.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dataGridViewVehicles.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewVehicles.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnBrand,
            this.columnModel,
            this.columnModelDesc,
            this.columnEngine,
            this.columnEngineDesc,
            this.columnHP,
            this.columnFuel,
            this.columnECUModel,
            this.columnECUVersion});
            resources.ApplyResources(this.dataGridViewVehicles, "dataGridViewVehicles");
            this.dataGridViewVehicles.Name = "dataGridViewVehicles";
            this.dataGridViewVehicles.RowHeadersVisible = false;
            this.dataGridViewVehicles.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // columnBrand
            // 
            resources.ApplyResources(this.columnBrand, "columnBrand");
            this.columnBrand.Name = "columnBrand";
            // 
            // columnModel
            // 
            resources.ApplyResources(this.columnModel, "columnModel");
            this.columnModel.Name = "columnModel";
            // 
            // columnModelDesc
            // 
            resources.ApplyResources(this.columnModelDesc, "columnModelDesc");
            this.columnModelDesc.Name = "columnModelDesc";
            // 
            // columnEngine
            // 
            resources.ApplyResources(this.columnEngine, "columnEngine");
            this.columnEngine.Name = "columnEngine";
            // 
            // columnEngineDesc
            // 
            resources.ApplyResources(this.columnEngineDesc, "columnEngineDesc");
            this.columnEngineDesc.Name = "columnEngineDesc";
            // 
            // columnHP
            // 
            resources.ApplyResources(this.columnHP, "columnHP");
            this.columnHP.Name = "columnHP";
            // 
            // columnFuel
            // 
            resources.ApplyResources(this.columnFuel, "columnFuel");
            this.columnFuel.Name = "columnFuel";
            // 
            // columnECUModel
            // 
            resources.ApplyResources(this.columnECUModel, "columnECUModel");
            this.columnECUModel.Name = "columnECUModel";
            // 
            // columnECUVersion
            // 
            resources.ApplyResources(this.columnECUVersion, "columnECUVersion");
            this.columnECUVersion.Name = "columnECUVersion";
            // 
            // AvailableVehiclesForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.dataGridViewVehicles);
            this.Controls.Add(this.labelTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AvailableVehiclesForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Shown += new System.EventHandler(this.AvailableVehiclesForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewVehicles)).EndInit();
            this.ResumeLayout(false);

        }//InitializeComponent

        #endregion

        /// <summary>
        /// The title; public because the caller applies its theme to it.
        /// </summary>
        public Label labelTitle;
        private DataGridView dataGridViewVehicles;
        private DataGridViewTextBoxColumn columnBrand;
        private DataGridViewTextBoxColumn columnModel;
        private DataGridViewTextBoxColumn columnModelDesc;
        private DataGridViewTextBoxColumn columnEngine;
        private DataGridViewTextBoxColumn columnEngineDesc;
        private DataGridViewTextBoxColumn columnHP;
        private DataGridViewTextBoxColumn columnFuel;
        private DataGridViewTextBoxColumn columnECUModel;
        private DataGridViewTextBoxColumn columnECUVersion;
    }//class AvailableVehiclesForm
}//namespace
