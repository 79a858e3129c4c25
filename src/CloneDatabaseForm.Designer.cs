using LANNOLOR.Amelia.ProjectNodeData.Interface;
using LANNOLOR.Amelia.ProjectNodeData.SetupCommon;

namespace LANNOLOR.Amelia.Tools.SubmodelManagerUI
{
    partial class CloneDatabaseForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ProjectModuleSelectionData projectModuleSelectionData1 = new ProjectModuleSelectionData();
            this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonOK = new DevExpress.XtraEditors.SimpleButton();
            this.databaseControl1 = new DatabaseControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.SuspendLayout();
            // 
            // simpleButtonCancel
            // 
            this.simpleButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.simpleButtonCancel.Location = new System.Drawing.Point(393, 335);
            this.simpleButtonCancel.Name = "simpleButtonCancel";
            this.simpleButtonCancel.Size = new System.Drawing.Size(75, 23);
            this.simpleButtonCancel.TabIndex = 1;
            this.simpleButtonCancel.Text = "Cancel";
            // 
            // simpleButtonOK
            // 
            this.simpleButtonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButtonOK.Location = new System.Drawing.Point(312, 335);
            this.simpleButtonOK.Name = "simpleButtonOK";
            this.simpleButtonOK.Size = new System.Drawing.Size(75, 23);
            this.simpleButtonOK.TabIndex = 2;
            this.simpleButtonOK.Text = "OK";
            this.simpleButtonOK.Click += new System.EventHandler(this.SimpleButtonOK_Click);
            // 
            // databaseControl1
            // 
            this.databaseControl1.CreateNewDatabase = true;
            this.databaseControl1.Location = new System.Drawing.Point(12, 40);
            this.databaseControl1.Name = "databaseControl1";
            this.databaseControl1.Presenter = null;
            projectModuleSelectionData1.CollectionSystem = false;
            projectModuleSelectionData1.CreateNewDB = true;
            projectModuleSelectionData1.DBFilePath = "";
            projectModuleSelectionData1.DBName = "";
            projectModuleSelectionData1.DBType = DBTypes.NONE;
            projectModuleSelectionData1.Password = "";
            projectModuleSelectionData1.Port = 0;
            projectModuleSelectionData1.ServerName = "localhost";
            projectModuleSelectionData1.UserName = "";
            projectModuleSelectionData1.WaterDistribute = false;
            this.databaseControl1.ProjectData = projectModuleSelectionData1;
            this.databaseControl1.Size = new System.Drawing.Size(456, 277);
            this.databaseControl1.TabIndex = 3;
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Font = new System.Drawing.Font("Tahoma", 14.25F);
            this.labelControl1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelControl1.Location = new System.Drawing.Point(0, 0);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Padding = new System.Windows.Forms.Padding(15, 0, 0, 0);
            this.labelControl1.Size = new System.Drawing.Size(480, 34);
            this.labelControl1.TabIndex = 4;
            this.labelControl1.Text = "Target database";
            // 
            // CloneDatabaseForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.simpleButtonCancel;
            this.ClientSize = new System.Drawing.Size(480, 370);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.databaseControl1);
            this.Controls.Add(this.simpleButtonOK);
            this.Controls.Add(this.simpleButtonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "CloneDatabaseForm";
            this.Text = "Clone database";
            this.ResumeLayout(false);
        }

        private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;
        private DevExpress.XtraEditors.SimpleButton simpleButtonOK;
        private DatabaseControl databaseControl1;
        private DevExpress.XtraEditors.LabelControl labelControl1;
    }
}
