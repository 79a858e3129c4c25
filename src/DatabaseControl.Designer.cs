namespace LANNOLOR.Amelia.Tools.SubmodelManagerUI
{
    partial class DatabaseControl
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.labelType = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEditType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.panelServer = new System.Windows.Forms.Panel();
            this.labelServer = new DevExpress.XtraEditors.LabelControl();
            this.textEditServer = new DevExpress.XtraEditors.TextEdit();
            this.labelPort = new DevExpress.XtraEditors.LabelControl();
            this.textEditPort = new DevExpress.XtraEditors.TextEdit();
            this.labelUser = new DevExpress.XtraEditors.LabelControl();
            this.textEditUser = new DevExpress.XtraEditors.TextEdit();
            this.labelPassword = new DevExpress.XtraEditors.LabelControl();
            this.textEditPassword = new DevExpress.XtraEditors.TextEdit();
            this.labelDatabase = new DevExpress.XtraEditors.LabelControl();
            this.textEditDatabase = new DevExpress.XtraEditors.TextEdit();
            this.simpleButtonTest = new DevExpress.XtraEditors.SimpleButton();
            this.panelFile = new System.Windows.Forms.Panel();
            this.labelFile = new DevExpress.XtraEditors.LabelControl();
            this.buttonEditFile = new DevExpress.XtraEditors.ButtonEdit();
            this.panelServer.SuspendLayout();
            this.panelFile.SuspendLayout();
            this.SuspendLayout();
            //
            // labelType
            //
            this.labelType.Location = new System.Drawing.Point(13, 16);
            this.labelType.Name = "labelType";
            this.labelType.Text = "Database type:";
            //
            // comboBoxEditType
            //
            this.comboBoxEditType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxEditType.Location = new System.Drawing.Point(120, 13);
            this.comboBoxEditType.Name = "comboBoxEditType";
            this.comboBoxEditType.Properties.Items.AddRange(new object[] { "SQLite", "SQL Server" });
            this.comboBoxEditType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEditType.Size = new System.Drawing.Size(164, 20);
            this.comboBoxEditType.TabIndex = 0;
            this.comboBoxEditType.SelectedIndexChanged += new System.EventHandler(this.ComboBoxEditType_SelectedIndexChanged);
            //
            // panelServer
            //
            this.panelServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.panelServer.Controls.Add(this.labelServer);
            this.panelServer.Controls.Add(this.textEditServer);
            this.panelServer.Controls.Add(this.labelPort);
            this.panelServer.Controls.Add(this.textEditPort);
            this.panelServer.Controls.Add(this.labelUser);
            this.panelServer.Controls.Add(this.textEditUser);
            this.panelServer.Controls.Add(this.labelPassword);
            this.panelServer.Controls.Add(this.textEditPassword);
            this.panelServer.Controls.Add(this.labelDatabase);
            this.panelServer.Controls.Add(this.textEditDatabase);
            this.panelServer.Controls.Add(this.simpleButtonTest);
            this.panelServer.Location = new System.Drawing.Point(0, 40);
            this.panelServer.Name = "panelServer";
            this.panelServer.Size = new System.Drawing.Size(300, 166);
            this.panelServer.TabIndex = 1;
            //
            // labelServer
            //
            this.labelServer.Location = new System.Drawing.Point(13, 6);
            this.labelServer.Name = "labelServer";
            this.labelServer.Text = "Server:";
            //
            // textEditServer
            //
            this.textEditServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.textEditServer.Location = new System.Drawing.Point(120, 3);
            this.textEditServer.Name = "textEditServer";
            this.textEditServer.Size = new System.Drawing.Size(164, 20);
            this.textEditServer.TabIndex = 0;
            this.textEditServer.EditValueChanged += new System.EventHandler(this.Field_EditValueChanged);
            //
            // labelPort
            //
            this.labelPort.Location = new System.Drawing.Point(13, 32);
            this.labelPort.Name = "labelPort";
            this.labelPort.Text = "Port:";
            //
            // textEditPort
            //
            this.textEditPort.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.textEditPort.Location = new System.Drawing.Point(120, 29);
            this.textEditPort.Name = "textEditPort";
            this.textEditPort.Size = new System.Drawing.Size(164, 20);
            this.textEditPort.TabIndex = 1;
            this.textEditPort.EditValueChanged += new System.EventHandler(this.Field_EditValueChanged);
            //
            // labelUser
            //
            this.labelUser.Location = new System.Drawing.Point(13, 58);
            this.labelUser.Name = "labelUser";
            this.labelUser.Text = "User name:";
            //
            // textEditUser
            //
            this.textEditUser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.textEditUser.Location = new System.Drawing.Point(120, 55);
            this.textEditUser.Name = "textEditUser";
            this.textEditUser.Size = new System.Drawing.Size(164, 20);
            this.textEditUser.TabIndex = 2;
            this.textEditUser.EditValueChanged += new System.EventHandler(this.Field_EditValueChanged);
            //
            // labelPassword
            //
            this.labelPassword.Location = new System.Drawing.Point(13, 84);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Text = "Password:";
            //
            // textEditPassword
            //
            this.textEditPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.textEditPassword.Location = new System.Drawing.Point(120, 81);
            this.textEditPassword.Name = "textEditPassword";
            this.textEditPassword.Size = new System.Drawing.Size(164, 20);
            this.textEditPassword.TabIndex = 3;
            this.textEditPassword.EditValueChanged += new System.EventHandler(this.Field_EditValueChanged);
            //
            // labelDatabase
            //
            this.labelDatabase.Location = new System.Drawing.Point(13, 110);
            this.labelDatabase.Name = "labelDatabase";
            this.labelDatabase.Text = "Database name:";
            //
            // textEditDatabase
            //
            this.textEditDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.textEditDatabase.Location = new System.Drawing.Point(120, 107);
            this.textEditDatabase.Name = "textEditDatabase";
            this.textEditDatabase.Size = new System.Drawing.Size(164, 20);
            this.textEditDatabase.TabIndex = 4;
            this.textEditDatabase.EditValueChanged += new System.EventHandler(this.Field_EditValueChanged);
            this.textEditPassword.Properties.UseSystemPasswordChar = true;
            //
            // simpleButtonTest
            //
            this.simpleButtonTest.Location = new System.Drawing.Point(120, 133);
            this.simpleButtonTest.Name = "simpleButtonTest";
            this.simpleButtonTest.Size = new System.Drawing.Size(110, 23);
            this.simpleButtonTest.TabIndex = 5;
            this.simpleButtonTest.Text = "Test connection";
            this.simpleButtonTest.Click += new System.EventHandler(this.SimpleButtonTest_Click);
            //
            // panelFile
            //
            this.panelFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.panelFile.Controls.Add(this.labelFile);
            this.panelFile.Controls.Add(this.buttonEditFile);
            this.panelFile.Location = new System.Drawing.Point(0, 40);
            this.panelFile.Name = "panelFile";
            this.panelFile.Size = new System.Drawing.Size(300, 40);
            this.panelFile.TabIndex = 2;
            //
            // labelFile
            //
            this.labelFile.Location = new System.Drawing.Point(13, 6);
            this.labelFile.Name = "labelFile";
            this.labelFile.Text = "Database file:";
            //
            // buttonEditFile
            //
            this.buttonEditFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonEditFile.Location = new System.Drawing.Point(120, 3);
            this.buttonEditFile.Name = "buttonEditFile";
            this.buttonEditFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditFile.Properties.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.ButtonEditFile_ButtonClick);
            this.buttonEditFile.Size = new System.Drawing.Size(164, 20);
            this.buttonEditFile.TabIndex = 0;
            this.buttonEditFile.EditValueChanged += new System.EventHandler(this.Field_EditValueChanged);
            //
            // DatabaseControl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelFile);
            this.Controls.Add(this.panelServer);
            this.Controls.Add(this.comboBoxEditType);
            this.Controls.Add(this.labelType);
            this.Name = "DatabaseControl";
            this.Size = new System.Drawing.Size(300, 210);
            this.panelServer.ResumeLayout(false);
            this.panelFile.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.LabelControl labelType;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditType;
        private System.Windows.Forms.Panel panelServer;
        private DevExpress.XtraEditors.LabelControl labelServer;
        private DevExpress.XtraEditors.TextEdit textEditServer;
        private DevExpress.XtraEditors.LabelControl labelPort;
        private DevExpress.XtraEditors.TextEdit textEditPort;
        private DevExpress.XtraEditors.LabelControl labelUser;
        private DevExpress.XtraEditors.TextEdit textEditUser;
        private DevExpress.XtraEditors.LabelControl labelPassword;
        private DevExpress.XtraEditors.TextEdit textEditPassword;
        private DevExpress.XtraEditors.LabelControl labelDatabase;
        private DevExpress.XtraEditors.TextEdit textEditDatabase;
        private DevExpress.XtraEditors.SimpleButton simpleButtonTest;
        private System.Windows.Forms.Panel panelFile;
        private DevExpress.XtraEditors.LabelControl labelFile;
        private DevExpress.XtraEditors.ButtonEdit buttonEditFile;
    }
}
