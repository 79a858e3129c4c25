namespace LANNOLOR.Amelia.Tools.SubmodelManagerUI
{
    partial class SubmodelExtractionToolControl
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
            this.components = new System.ComponentModel.Container();
            LANNOLOR.Amelia.ProjectNodeData.SetupCommon.ProjectModuleSelectionData projectModuleSelectionData1 = new LANNOLOR.Amelia.ProjectNodeData.SetupCommon.ProjectModuleSelectionData();
            LANNOLOR.Amelia.ProjectNodeData.SetupCommon.ProjectModuleSelectionData projectModuleSelectionData2 = new LANNOLOR.Amelia.ProjectNodeData.SetupCommon.ProjectModuleSelectionData();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SubmodelExtractionToolControl));
            this.tabControl = new LANNOLOR.Amelia.SharedComponents.UserControls.TabControlDX();
            this.tabPageSubmodelDatabase1 = new DevExpress.XtraTab.XtraTabPage();
            this.panelControl3 = new DevExpress.XtraEditors.PanelControl();
            this.labelError1 = new System.Windows.Forms.Label();
            this.checkEditDatabase1 = new DevExpress.XtraEditors.CheckEdit();
            this.databaseControl1 = new DatabaseControl();
            this.tabPageSubmodelDatabase2 = new DevExpress.XtraTab.XtraTabPage();
            this.panelControl4 = new DevExpress.XtraEditors.PanelControl();
            this.labelError2 = new System.Windows.Forms.Label();
            this.checkEditDatabase2 = new DevExpress.XtraEditors.CheckEdit();
            this.databaseControl2 = new DatabaseControl();
            this.tabPageSelection = new DevExpress.XtraTab.XtraTabPage();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbCreate = new System.Windows.Forms.ToolStripButton();
            this.tsbReport0 = new System.Windows.Forms.ToolStripButton();
            this.labelSubmodel2 = new System.Windows.Forms.Label();
            this.labelSubmodel1 = new System.Windows.Forms.Label();
            this.comboBoxEditLayer = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.lookUpEditPolygon = new DevExpress.XtraEditors.LookUpEdit();
            this.tabPageBoundaryConditions = new DevExpress.XtraTab.XtraTabPage();
            this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.tsbGenerateBoundaryConditions = new System.Windows.Forms.ToolStripButton();
            this.tsbReport = new System.Windows.Forms.ToolStripButton();
            this.labelControlTSFile2 = new DevExpress.XtraEditors.LabelControl();
            this.buttonEditTimeSeriesFile2 = new DevExpress.XtraEditors.ButtonEdit();
            this.checkEditBoundaryConditions = new DevExpress.XtraEditors.CheckEdit();
            this.labelControlTSFile1 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEditRes1DInputFile = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.buttonEditTimeSeriesFile1 = new DevExpress.XtraEditors.ButtonEdit();
            this.imageCollection1 = new DevExpress.Utils.ImageCollection(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).BeginInit();
            this.tabControl.SuspendLayout();
            this.tabPageSubmodelDatabase1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).BeginInit();
            this.panelControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditDatabase1.Properties)).BeginInit();
            this.tabPageSubmodelDatabase2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl4)).BeginInit();
            this.panelControl4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditDatabase2.Properties)).BeginInit();
            this.tabPageSelection.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditLayer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lookUpEditPolygon.Properties)).BeginInit();
            this.tabPageBoundaryConditions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
            this.panelControl2.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditTimeSeriesFile2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditBoundaryConditions.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditRes1DInputFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditTimeSeriesFile1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Left;
            this.tabControl.HeaderOrientation = DevExpress.XtraTab.TabOrientation.Horizontal;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedTabPage = this.tabPageSubmodelDatabase1;
            this.tabControl.Size = new System.Drawing.Size(502, 396);
            this.tabControl.TabIndex = 4;
            this.tabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabPageSubmodelDatabase1,
            this.tabPageSubmodelDatabase2,
            this.tabPageSelection,
            this.tabPageBoundaryConditions});
            this.tabControl.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.TabControl_SelectedPageChanged);
            // 
            // tabPageSubmodelDatabase1
            // 
            this.tabPageSubmodelDatabase1.Appearance.Header.ForeColor = System.Drawing.Color.Green;
            this.tabPageSubmodelDatabase1.Appearance.Header.Options.UseForeColor = true;
            this.tabPageSubmodelDatabase1.Appearance.HeaderActive.ForeColor = System.Drawing.Color.Green;
            this.tabPageSubmodelDatabase1.Appearance.HeaderActive.Options.UseForeColor = true;
            this.tabPageSubmodelDatabase1.Controls.Add(this.panelControl3);
            this.tabPageSubmodelDatabase1.Name = "tabPageSubmodelDatabase1";
            this.tabPageSubmodelDatabase1.Size = new System.Drawing.Size(371, 390);
            this.tabPageSubmodelDatabase1.Text = "Submodel database #1";
            // 
            // panelControl3
            // 
            this.panelControl3.Controls.Add(this.labelError1);
            this.panelControl3.Controls.Add(this.checkEditDatabase1);
            this.panelControl3.Controls.Add(this.databaseControl1);
            this.panelControl3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControl3.Location = new System.Drawing.Point(0, 0);
            this.panelControl3.LookAndFeel.UseDefaultLookAndFeel = false;
            this.panelControl3.LookAndFeel.UseWindowsXPTheme = true;
            this.panelControl3.Name = "panelControl3";
            this.panelControl3.Padding = new System.Windows.Forms.Padding(10);
            this.panelControl3.Size = new System.Drawing.Size(371, 390);
            this.panelControl3.TabIndex = 2;
            // 
            // labelError1
            // 
            this.labelError1.AutoSize = true;
            this.labelError1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.labelError1.Location = new System.Drawing.Point(14, 362);
            this.labelError1.Name = "labelError1";
            this.labelError1.Size = new System.Drawing.Size(59, 13);
            this.labelError1.TabIndex = 2;
            this.labelError1.Text = "labelError1";
            // 
            // checkEditDatabase1
            // 
            this.checkEditDatabase1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.checkEditDatabase1.AutoSizeInLayoutControl = true;
            this.checkEditDatabase1.EditValue = true;
            this.checkEditDatabase1.Location = new System.Drawing.Point(17, 17);
            this.checkEditDatabase1.Name = "checkEditDatabase1";
            this.checkEditDatabase1.Properties.Appearance.Options.UseTextOptions = true;
            this.checkEditDatabase1.Properties.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.checkEditDatabase1.Properties.Caption = "Create submodel";
            this.checkEditDatabase1.Properties.CheckedChanged += new System.EventHandler(this.checkEditDatabase1_CheckedChanged);
            this.checkEditDatabase1.Size = new System.Drawing.Size(337, 19);
            this.checkEditDatabase1.TabIndex = 1;
            // 
            // databaseControl1
            // 
            this.databaseControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.databaseControl1.CreateNewDatabase = true;
            this.databaseControl1.Location = new System.Drawing.Point(3, 42);
            this.databaseControl1.Name = "databaseControl1";
            this.databaseControl1.Padding = new System.Windows.Forms.Padding(10);
            this.databaseControl1.Presenter = null;
            projectModuleSelectionData1.CollectionSystem = false;
            projectModuleSelectionData1.CreateNewDB = true;
            projectModuleSelectionData1.DBFilePath = "";
            projectModuleSelectionData1.DBName = "";
            projectModuleSelectionData1.DBType = LANNOLOR.Amelia.ProjectNodeData.Interface.DBTypes.Unknown;
            projectModuleSelectionData1.Password = "";
            projectModuleSelectionData1.Port = 0;
            projectModuleSelectionData1.ServerName = "localhost";
            projectModuleSelectionData1.UserName = "";
            projectModuleSelectionData1.WaterDistribute = false;
            this.databaseControl1.ProjectData = projectModuleSelectionData1;
            this.databaseControl1.Size = new System.Drawing.Size(365, 317);
            this.databaseControl1.TabIndex = 0;
            // 
            // tabPageSubmodelDatabase2
            // 
            this.tabPageSubmodelDatabase2.Appearance.Header.ForeColor = System.Drawing.Color.Green;
            this.tabPageSubmodelDatabase2.Appearance.Header.Options.UseForeColor = true;
            this.tabPageSubmodelDatabase2.Appearance.HeaderActive.ForeColor = System.Drawing.Color.Green;
            this.tabPageSubmodelDatabase2.Appearance.HeaderActive.Options.UseForeColor = true;
            this.tabPageSubmodelDatabase2.Controls.Add(this.panelControl4);
            this.tabPageSubmodelDatabase2.Name = "tabPageSubmodelDatabase2";
            this.tabPageSubmodelDatabase2.Size = new System.Drawing.Size(371, 390);
            this.tabPageSubmodelDatabase2.Text = "Submodel database #2";
            // 
            // panelControl4
            // 
            this.panelControl4.Controls.Add(this.labelError2);
            this.panelControl4.Controls.Add(this.checkEditDatabase2);
            this.panelControl4.Controls.Add(this.databaseControl2);
            this.panelControl4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControl4.Location = new System.Drawing.Point(0, 0);
            this.panelControl4.LookAndFeel.UseDefaultLookAndFeel = false;
            this.panelControl4.LookAndFeel.UseWindowsXPTheme = true;
            this.panelControl4.Name = "panelControl4";
            this.panelControl4.Padding = new System.Windows.Forms.Padding(10);
            this.panelControl4.Size = new System.Drawing.Size(371, 390);
            this.panelControl4.TabIndex = 3;
            // 
            // labelError2
            // 
            this.labelError2.AutoSize = true;
            this.labelError2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.labelError2.Location = new System.Drawing.Point(14, 362);
            this.labelError2.Name = "labelError2";
            this.labelError2.Size = new System.Drawing.Size(59, 13);
            this.labelError2.TabIndex = 3;
            this.labelError2.Text = "labelError2";
            // 
            // checkEditDatabase2
            // 
            this.checkEditDatabase2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.checkEditDatabase2.AutoSizeInLayoutControl = true;
            this.checkEditDatabase2.EditValue = true;
            this.checkEditDatabase2.Location = new System.Drawing.Point(17, 17);
            this.checkEditDatabase2.Name = "checkEditDatabase2";
            this.checkEditDatabase2.Properties.Appearance.Options.UseTextOptions = true;
            this.checkEditDatabase2.Properties.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.checkEditDatabase2.Properties.Caption = "Create submodel";
            this.checkEditDatabase2.Properties.CheckedChanged += new System.EventHandler(this.checkEditDatabase2_CheckedChanged);
            this.checkEditDatabase2.Size = new System.Drawing.Size(337, 19);
            this.checkEditDatabase2.TabIndex = 2;
            // 
            // databaseControl2
            // 
            this.databaseControl2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.databaseControl2.CreateNewDatabase = true;
            this.databaseControl2.Location = new System.Drawing.Point(3, 42);
            this.databaseControl2.Name = "databaseControl2";
            this.databaseControl2.Padding = new System.Windows.Forms.Padding(10);
            this.databaseControl2.Presenter = null;
            projectModuleSelectionData2.CollectionSystem = false;
            projectModuleSelectionData2.CreateNewDB = true;
            projectModuleSelectionData2.DBFilePath = "";
            projectModuleSelectionData2.DBName = "";
            projectModuleSelectionData2.DBType = LANNOLOR.Amelia.ProjectNodeData.Interface.DBTypes.Unknown;
            projectModuleSelectionData2.Password = "";
            projectModuleSelectionData2.Port = 0;
            projectModuleSelectionData2.ServerName = "localhost";
            projectModuleSelectionData2.UserName = "";
            projectModuleSelectionData2.WaterDistribute = false;
            this.databaseControl2.ProjectData = projectModuleSelectionData2;
            this.databaseControl2.Size = new System.Drawing.Size(365, 317);
            this.databaseControl2.TabIndex = 1;
            // 
            // tabPageSelection
            // 
            this.tabPageSelection.Appearance.Header.ForeColor = System.Drawing.Color.Green;
            this.tabPageSelection.Appearance.Header.Options.UseForeColor = true;
            this.tabPageSelection.Appearance.HeaderActive.ForeColor = System.Drawing.Color.Green;
            this.tabPageSelection.Appearance.HeaderActive.Options.UseForeColor = true;
            this.tabPageSelection.Controls.Add(this.panelControl1);
            this.tabPageSelection.Name = "tabPageSelection";
            this.tabPageSelection.Size = new System.Drawing.Size(371, 390);
            this.tabPageSelection.Text = "Selection";
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.toolStrip1);
            this.panelControl1.Controls.Add(this.labelSubmodel2);
            this.panelControl1.Controls.Add(this.labelSubmodel1);
            this.panelControl1.Controls.Add(this.comboBoxEditLayer);
            this.panelControl1.Controls.Add(this.labelControl4);
            this.panelControl1.Controls.Add(this.labelControl2);
            this.panelControl1.Controls.Add(this.lookUpEditPolygon);
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControl1.Location = new System.Drawing.Point(0, 0);
            this.panelControl1.LookAndFeel.UseDefaultLookAndFeel = false;
            this.panelControl1.LookAndFeel.UseWindowsXPTheme = true;
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Padding = new System.Windows.Forms.Padding(10);
            this.panelControl1.Size = new System.Drawing.Size(371, 390);
            this.panelControl1.TabIndex = 9;
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbCreate,
            this.tsbReport0});
            this.toolStrip1.Location = new System.Drawing.Point(14, 14);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(343, 25);
            this.toolStrip1.TabIndex = 11;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tsbCreate
            // 
            this.tsbCreate.Image = ((System.Drawing.Image)(resources.GetObject("tsbCreate.Image")));
            this.tsbCreate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCreate.Name = "tsbCreate";
            this.tsbCreate.Size = new System.Drawing.Size(167, 22);
            this.tsbCreate.Text = "Create and clip submodels";
            this.tsbCreate.Click += new System.EventHandler(this.simpleButtonCreate_Click);
            // 
            // tsbReport0
            // 
            this.tsbReport0.Image = ((System.Drawing.Image)(resources.GetObject("tsbReport0.Image")));
            this.tsbReport0.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbReport0.Name = "tsbReport0";
            this.tsbReport0.Size = new System.Drawing.Size(62, 22);
            this.tsbReport0.Text = "Report";
            this.tsbReport0.Click += new System.EventHandler(this.tsbReport0_Click);
            // 
            // labelSubmodel2
            // 
            this.labelSubmodel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelSubmodel2.BackColor = System.Drawing.SystemColors.Info;
            this.labelSubmodel2.Location = new System.Drawing.Point(130, 144);
            this.labelSubmodel2.Name = "labelSubmodel2";
            this.labelSubmodel2.Size = new System.Drawing.Size(227, 35);
            this.labelSubmodel2.TabIndex = 10;
            this.labelSubmodel2.Text = "Submodel #2 is given by region ouside of selected polygon.";
            this.labelSubmodel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelSubmodel1
            // 
            this.labelSubmodel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelSubmodel1.BackColor = System.Drawing.SystemColors.Info;
            this.labelSubmodel1.Location = new System.Drawing.Point(130, 109);
            this.labelSubmodel1.Name = "labelSubmodel1";
            this.labelSubmodel1.Size = new System.Drawing.Size(227, 35);
            this.labelSubmodel1.TabIndex = 9;
            this.labelSubmodel1.Text = "Selected polygon defines area of submodel #1.";
            this.labelSubmodel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBoxEditLayer
            // 
            this.comboBoxEditLayer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxEditLayer.Location = new System.Drawing.Point(133, 60);
            this.comboBoxEditLayer.Name = "comboBoxEditLayer";
            this.comboBoxEditLayer.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEditLayer.Properties.Sorted = true;
            this.comboBoxEditLayer.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEditLayer.Size = new System.Drawing.Size(224, 20);
            this.comboBoxEditLayer.TabIndex = 6;
            this.comboBoxEditLayer.SelectedValueChanged += new System.EventHandler(this.comboBoxEditLayer_SelectedValueChanged);
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(14, 89);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(74, 13);
            this.labelControl4.TabIndex = 5;
            this.labelControl4.Text = "Polygon shape:";
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(14, 63);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(87, 13);
            this.labelControl2.TabIndex = 2;
            this.labelControl2.Text = "Background layer:";
            // 
            // lookUpEditPolygon
            // 
            this.lookUpEditPolygon.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lookUpEditPolygon.Location = new System.Drawing.Point(133, 86);
            this.lookUpEditPolygon.Name = "lookUpEditPolygon";
            this.lookUpEditPolygon.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.lookUpEditPolygon.Properties.NullText = "";
            this.lookUpEditPolygon.Properties.NullValuePromptShowForEmptyValue = true;
            this.lookUpEditPolygon.Size = new System.Drawing.Size(224, 20);
            this.lookUpEditPolygon.TabIndex = 8;
            this.lookUpEditPolygon.EditValueChanged += new System.EventHandler(this.lookUpEditPolygon_EditValueChanged);
            this.lookUpEditPolygon.CustomDisplayText += new DevExpress.XtraEditors.Controls.CustomDisplayTextEventHandler(this.lookUpEditPolygon_CustomDisplayText);
            // 
            // tabPageBoundaryConditions
            // 
            this.tabPageBoundaryConditions.Appearance.Header.ForeColor = System.Drawing.Color.Green;
            this.tabPageBoundaryConditions.Appearance.Header.Options.UseForeColor = true;
            this.tabPageBoundaryConditions.Appearance.HeaderActive.ForeColor = System.Drawing.Color.Green;
            this.tabPageBoundaryConditions.Appearance.HeaderActive.Options.UseForeColor = true;
            this.tabPageBoundaryConditions.Controls.Add(this.panelControl2);
            this.tabPageBoundaryConditions.Name = "tabPageBoundaryConditions";
            this.tabPageBoundaryConditions.Size = new System.Drawing.Size(371, 390);
            this.tabPageBoundaryConditions.Text = "Boundary conditions";
            // 
            // panelControl2
            // 
            this.panelControl2.Controls.Add(this.toolStrip2);
            this.panelControl2.Controls.Add(this.labelControlTSFile2);
            this.panelControl2.Controls.Add(this.buttonEditTimeSeriesFile2);
            this.panelControl2.Controls.Add(this.checkEditBoundaryConditions);
            this.panelControl2.Controls.Add(this.labelControlTSFile1);
            this.panelControl2.Controls.Add(this.comboBoxEditRes1DInputFile);
            this.panelControl2.Controls.Add(this.labelControl3);
            this.panelControl2.Controls.Add(this.buttonEditTimeSeriesFile1);
            this.panelControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControl2.Location = new System.Drawing.Point(0, 0);
            this.panelControl2.LookAndFeel.UseDefaultLookAndFeel = false;
            this.panelControl2.LookAndFeel.UseWindowsXPTheme = true;
            this.panelControl2.Name = "panelControl2";
            this.panelControl2.Padding = new System.Windows.Forms.Padding(10);
            this.panelControl2.Size = new System.Drawing.Size(371, 390);
            this.panelControl2.TabIndex = 9;
            // 
            // toolStrip2
            // 
            this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbGenerateBoundaryConditions,
            this.tsbReport});
            this.toolStrip2.Location = new System.Drawing.Point(14, 14);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new System.Drawing.Size(343, 25);
            this.toolStrip2.TabIndex = 12;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // tsbGenerateBoundaryConditions
            // 
            this.tsbGenerateBoundaryConditions.Image = ((System.Drawing.Image)(resources.GetObject("tsbGenerateBoundaryConditions.Image")));
            this.tsbGenerateBoundaryConditions.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbGenerateBoundaryConditions.Name = "tsbGenerateBoundaryConditions";
            this.tsbGenerateBoundaryConditions.Size = new System.Drawing.Size(149, 22);
            this.tsbGenerateBoundaryConditions.Text = "Set BC and generate TS";
            this.tsbGenerateBoundaryConditions.Click += new System.EventHandler(this.simpleButtonGenerateBoundaryConditions_Click);
            // 
            // tsbReport
            // 
            this.tsbReport.Image = ((System.Drawing.Image)(resources.GetObject("tsbReport.Image")));
            this.tsbReport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbReport.Name = "tsbReport";
            this.tsbReport.Size = new System.Drawing.Size(62, 22);
            this.tsbReport.Text = "Report";
            this.tsbReport.Click += new System.EventHandler(this.tsbReport_Click);
            // 
            // labelControlTSFile2
            // 
            this.labelControlTSFile2.Location = new System.Drawing.Point(17, 170);
            this.labelControlTSFile2.Name = "labelControlTSFile2";
            this.labelControlTSFile2.Size = new System.Drawing.Size(91, 13);
            this.labelControlTSFile2.TabIndex = 10;
            this.labelControlTSFile2.Text = "Time series file #2:";
            // 
            // buttonEditTimeSeriesFile2
            // 
            this.buttonEditTimeSeriesFile2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonEditTimeSeriesFile2.Location = new System.Drawing.Point(133, 167);
            this.buttonEditTimeSeriesFile2.Name = "buttonEditTimeSeriesFile2";
            this.buttonEditTimeSeriesFile2.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditTimeSeriesFile2.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.buttonEditTimeSeriesFile2.Properties.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditTimeSeriesFile2_Buttons_ButtonClick);
            this.buttonEditTimeSeriesFile2.Size = new System.Drawing.Size(224, 20);
            this.buttonEditTimeSeriesFile2.TabIndex = 11;
            // 
            // checkEditBoundaryConditions
            // 
            this.checkEditBoundaryConditions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.checkEditBoundaryConditions.AutoSizeInLayoutControl = true;
            this.checkEditBoundaryConditions.EditValue = true;
            this.checkEditBoundaryConditions.Location = new System.Drawing.Point(17, 54);
            this.checkEditBoundaryConditions.Name = "checkEditBoundaryConditions";
            this.checkEditBoundaryConditions.Properties.Appearance.Options.UseTextOptions = true;
            this.checkEditBoundaryConditions.Properties.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.checkEditBoundaryConditions.Properties.Caption = "Automatically generate network inflow and outflow boundary conditions for clipped submodel, based on given result file";
            this.checkEditBoundaryConditions.Size = new System.Drawing.Size(337, 30);
            this.checkEditBoundaryConditions.TabIndex = 0;
            this.checkEditBoundaryConditions.CheckedChanged += new System.EventHandler(this.checkEditBoundaryConditions_CheckedChanged);
            // 
            // labelControlTSFile1
            // 
            this.labelControlTSFile1.Location = new System.Drawing.Point(17, 144);
            this.labelControlTSFile1.Name = "labelControlTSFile1";
            this.labelControlTSFile1.Size = new System.Drawing.Size(91, 13);
            this.labelControlTSFile1.TabIndex = 7;
            this.labelControlTSFile1.Text = "Time series file #1:";
            // 
            // comboBoxEditRes1DInputFile
            // 
            this.comboBoxEditRes1DInputFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxEditRes1DInputFile.Location = new System.Drawing.Point(133, 103);
            this.comboBoxEditRes1DInputFile.Name = "comboBoxEditRes1DInputFile";
            this.comboBoxEditRes1DInputFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo),
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.comboBoxEditRes1DInputFile.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEditRes1DInputFile.Properties.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.comboBoxEditRes1DInputFile_Buttons_ButtonClick);
            this.comboBoxEditRes1DInputFile.Size = new System.Drawing.Size(224, 20);
            this.comboBoxEditRes1DInputFile.TabIndex = 1;
            this.comboBoxEditRes1DInputFile.SelectedValueChanged += new System.EventHandler(this.comboBoxEditRes1DInputFile_SelectedValueChanged);
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(17, 106);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(51, 13);
            this.labelControl3.TabIndex = 6;
            this.labelControl3.Text = "Result file:";
            // 
            // buttonEditTimeSeriesFile1
            // 
            this.buttonEditTimeSeriesFile1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonEditTimeSeriesFile1.Location = new System.Drawing.Point(133, 141);
            this.buttonEditTimeSeriesFile1.Name = "buttonEditTimeSeriesFile1";
            this.buttonEditTimeSeriesFile1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditTimeSeriesFile1.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.buttonEditTimeSeriesFile1.Properties.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditTimeSeriesFile1_Buttons_ButtonClick);
            this.buttonEditTimeSeriesFile1.Size = new System.Drawing.Size(224, 20);
            this.buttonEditTimeSeriesFile1.TabIndex = 8;
            // 
            // imageCollection1
            // 
            this.imageCollection1.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection1.ImageStream")));
            this.imageCollection1.InsertGalleryImage("clip_16x16.png", "office2013/actions/clip_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("office2013/actions/clip_16x16.png"), 0);
            this.imageCollection1.Images.SetKeyName(0, "clip_16x16.png");
            this.imageCollection1.InsertGalleryImage("fittopage_16x16.png", "devav/actions/fittopage_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("devav/actions/fittopage_16x16.png"), 1);
            this.imageCollection1.Images.SetKeyName(1, "fittopage_16x16.png");
            this.imageCollection1.InsertGalleryImage("report_16x16.png", "office2013/reports/report_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("office2013/reports/report_16x16.png"), 2);
            this.imageCollection1.Images.SetKeyName(2, "report_16x16.png");
            // 
            // SubmodelExtractionToolControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Name = "SubmodelExtractionToolControl";
            this.Size = new System.Drawing.Size(502, 396);
            this.Leave += new System.EventHandler(this.SubmodelExtractionToolControl_Leave);
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.tabPageSubmodelDatabase1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).EndInit();
            this.panelControl3.ResumeLayout(false);
            this.panelControl3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditDatabase1.Properties)).EndInit();
            this.tabPageSubmodelDatabase2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl4)).EndInit();
            this.panelControl4.ResumeLayout(false);
            this.panelControl4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditDatabase2.Properties)).EndInit();
            this.tabPageSelection.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditLayer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lookUpEditPolygon.Properties)).EndInit();
            this.tabPageBoundaryConditions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
            this.panelControl2.ResumeLayout(false);
            this.panelControl2.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditTimeSeriesFile2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditBoundaryConditions.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditRes1DInputFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditTimeSeriesFile1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private LANNOLOR.Amelia.SharedComponents.UserControls.TabControlDX tabControl;
        private DevExpress.XtraTab.XtraTabPage tabPageSubmodelDatabase1;
        private DevExpress.XtraEditors.PanelControl panelControl3;
        private DevExpress.XtraEditors.CheckEdit checkEditDatabase1;
        private DatabaseControl databaseControl1;
        private DevExpress.XtraTab.XtraTabPage tabPageSubmodelDatabase2;
        private DevExpress.XtraEditors.PanelControl panelControl4;
        private DevExpress.XtraEditors.CheckEdit checkEditDatabase2;
        private DatabaseControl databaseControl2;
        private DevExpress.XtraTab.XtraTabPage tabPageSelection;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private System.Windows.Forms.Label labelSubmodel2;
        private System.Windows.Forms.Label labelSubmodel1;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditLayer;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LookUpEdit lookUpEditPolygon;
        private DevExpress.XtraTab.XtraTabPage tabPageBoundaryConditions;
        private DevExpress.XtraEditors.PanelControl panelControl2;
        private DevExpress.XtraEditors.LabelControl labelControlTSFile2;
        private DevExpress.XtraEditors.ButtonEdit buttonEditTimeSeriesFile2;
        private DevExpress.XtraEditors.CheckEdit checkEditBoundaryConditions;
        private DevExpress.XtraEditors.LabelControl labelControlTSFile1;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditRes1DInputFile;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.ButtonEdit buttonEditTimeSeriesFile1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tsbCreate;
        private DevExpress.Utils.ImageCollection imageCollection1;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripButton tsbGenerateBoundaryConditions;
        private System.Windows.Forms.Label labelError1;
        private System.Windows.Forms.Label labelError2;
        private System.Windows.Forms.ToolStripButton tsbReport;
        private System.Windows.Forms.ToolStripButton tsbReport0;
    }
}
