namespace LANNOLOR.Amelia.Tools.SubmodelManagerUI
{
  partial class SubmodelManagerForm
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SubmodelManagerForm));
      this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
      this.tabPageExtract = new DevExpress.XtraTab.XtraTabPage();
      this.submodelExtractionToolControl1 = new SubmodelExtractionToolControl();
      this.tabControl = new DevExpress.XtraTab.XtraTabControl();
      this.tabPageMerge = new DevExpress.XtraTab.XtraTabPage();
      this.submodelMergeToolControl1 = new SubmodelMergeToolControl();
      this.tabPageExtract.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.tabControl)).BeginInit();
      this.tabControl.SuspendLayout();
      this.tabPageMerge.SuspendLayout();
      this.SuspendLayout();
      // 
      // labelControl1
      // 
      this.labelControl1.Appearance.Font = new System.Drawing.Font("Tahoma", 14.25F);
      this.labelControl1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.labelControl1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
      this.labelControl1.Dock = System.Windows.Forms.DockStyle.Top;
      this.labelControl1.Location = new System.Drawing.Point(0, 0);
      this.labelControl1.Name = "labelControl1";
      this.labelControl1.Size = new System.Drawing.Size(551, 34);
      this.labelControl1.TabIndex = 3;
      this.labelControl1.Text = "Extract model - Target database #1";
      // 
      // tabPageExtract
      // 
      this.tabPageExtract.AutoScroll = true;
      this.tabPageExtract.AutoScrollMinSize = new System.Drawing.Size(520, 280);
      this.tabPageExtract.Controls.Add(this.submodelExtractionToolControl1);
      this.tabPageExtract.Image = ((System.Drawing.Image)(resources.GetObject("tabPageExtract.Image")));
      this.tabPageExtract.Name = "tabPageExtract";
      this.tabPageExtract.Padding = new System.Windows.Forms.Padding(10);
      this.tabPageExtract.Size = new System.Drawing.Size(545, 431);
      this.tabPageExtract.Text = "Extract";
      // 
      // submodelExtractionToolControl1
      // 
      this.submodelExtractionToolControl1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.submodelExtractionToolControl1.Location = new System.Drawing.Point(10, 10);
      this.submodelExtractionToolControl1.Name = "submodelExtractionToolControl1";
      this.submodelExtractionToolControl1.Presenter = null;
      this.submodelExtractionToolControl1.Size = new System.Drawing.Size(525, 411);
      this.submodelExtractionToolControl1.TabIndex = 0;
      // 
      // tabControl
      // 
      this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tabControl.HeaderOrientation = DevExpress.XtraTab.TabOrientation.Horizontal;
      this.tabControl.Location = new System.Drawing.Point(0, 34);
      this.tabControl.Name = "tabControl";
      this.tabControl.SelectedTabPage = this.tabPageExtract;
      this.tabControl.Size = new System.Drawing.Size(551, 462);
      this.tabControl.TabIndex = 1;
      this.tabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabPageExtract,
            this.tabPageMerge});
      this.tabControl.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.TabControl_SelectedPageChanged);
      // 
      // tabPageMerge
      // 
      this.tabPageMerge.AutoScroll = true;
      this.tabPageMerge.AutoScrollMinSize = new System.Drawing.Size(520, 420);
      this.tabPageMerge.Controls.Add(this.submodelMergeToolControl1);
      this.tabPageMerge.Image = ((System.Drawing.Image)(resources.GetObject("tabPageMerge.Image")));
      this.tabPageMerge.Name = "tabPageMerge";
      this.tabPageMerge.Padding = new System.Windows.Forms.Padding(10);
      this.tabPageMerge.Size = new System.Drawing.Size(545, 431);
      this.tabPageMerge.Text = "Merge";
      // 
      // submodelMergeToolControl1
      // 
      this.submodelMergeToolControl1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.submodelMergeToolControl1.Location = new System.Drawing.Point(10, 10);
      this.submodelMergeToolControl1.Name = "submodelMergeToolControl1";
      this.submodelMergeToolControl1.Presenter = null;
      this.submodelMergeToolControl1.Size = new System.Drawing.Size(525, 411);
      this.submodelMergeToolControl1.TabIndex = 0;
      // 
      // SubmodelManagerForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoScroll = true;
      this.Controls.Add(this.tabControl);
      this.Controls.Add(this.labelControl1);
      this.Name = "SubmodelManagerForm";
      this.Size = new System.Drawing.Size(551, 496);
      this.tabPageExtract.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.tabControl)).EndInit();
      this.tabControl.ResumeLayout(false);
      this.tabPageMerge.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion

    private DevExpress.XtraEditors.LabelControl labelControl1;
    private DevExpress.XtraTab.XtraTabPage tabPageExtract;
    private SubmodelExtractionToolControl submodelExtractionToolControl1;
    private DevExpress.XtraTab.XtraTabControl tabControl;
    private DevExpress.XtraTab.XtraTabPage tabPageMerge;
    private SubmodelMergeToolControl submodelMergeToolControl1;
  }
}
