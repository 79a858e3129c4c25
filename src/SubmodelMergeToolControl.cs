/*
 * Hosts a three-tab merge workflow: the user picks several source databases, picks a target
 * database, merges the sources into the target through the presenter, and then reviews boundary
 * candidates in the merged target and removes some of them. Source entries live in _sourceList,
 * which is bound to gridView1. The focused entry is edited in databaseControlSource, and each edit
 * is written back into the list. Every source or target change reruns ValidateSources and
 * ValidateTarget, which set the tab error states and enable the merge button only when both pass.
 * Most handlers read _presenter, so Presenter is expected to be assigned before the user interacts
 * with the control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Images;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraSplashScreen;
using DevExpress.XtraTab;
using LANNOLOR.Amelia.DataModule.Interface;
using LANNOLOR.Amelia.DataModule.Interface.Services;
using LANNOLOR.Amelia.DataModule.Services.DataSource;
using LANNOLOR.Amelia.ProjectLoaderPFS.Interface.Service;
using LANNOLOR.Amelia.ProjectNodeData.Interface;
using LANNOLOR.Amelia.ProjectNodeData.SetupCommon;
using LANNOLOR.Amelia.SharedComponents.UserControls;
using LANNOLOR.Amelia.Tools.ReportingEngine;
using LANNOLOR.Amelia.Tools.ReportingUI;
using LANNOLOR.Amelia.Tools.SubmodelManager;
using LANNOLOR.Amelia.Tools.SubmodelManagerUI.Properties;

namespace LANNOLOR.Amelia.Tools.SubmodelManagerUI
{
    public class SubmodelMergeToolControl : UserControl
    {
        /// <summary>
        /// Bound as gridView1's data source. Edits replace items in place by data-source index, and
        /// the whole list is handed to the presenter as the merge sources.
        /// </summary>
        private readonly List<ProjectModuleSelectionData> _sourceList = new List<ProjectModuleSelectionData>();
        /// <summary>
        /// Maps a database name from SubmodelManagerHelper.GetDatabaseName to that database's
        /// active scenario name. It is filled lazily while cells are drawn, so each database is
        /// opened once, and it is emptied whenever a drawn row fails validation.
        /// </summary>
        private readonly Dictionary<string, string> _sourceScenarioDictionary = new Dictionary<string, string>();
        /// <summary>
        /// Backing delegate for OnTabChanged; it is raised only from
        /// TabControl_SelectedPageChanged.
        /// </summary>
        private EventHandler<string> _onTabChanged;
        private SubmodelManagerPresenter _presenter;
        /// <summary>
        /// Set by ValidateSources and read by ValidateTarget. The merge button is enabled only when
        /// this flag and _validTarget are both true.
        /// </summary>
        private bool _validSources;
        private bool _validTarget;
        /// <summary>
        /// Module data of the currently open project. Sources and the target are checked against it
        /// with ValidateSelfReflection, and it is set when Presenter is assigned.
        /// </summary>
        private ProjectModuleSelectionData _projectCurrent;

        private IContainer components;
        private TabControlDX tabControl1;
        private XtraTabPage tabPageSubmodelSources;
        private DatabaseControl databaseControlSource;
        private XtraTabPage tabPageSubmodelTarget;
        private PanelControl panelControl4;
        private DatabaseControl databaseControlTarget;
        private SplitContainerControl splitContainerControl1;
        private GridControl gridControl1;
        private GridView gridView1;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripButtonAdd;
        private ToolStripButton toolStripButtonRemove;
        private ImageCollection imageCollection1;
        private XtraTabPage tabPageBoundaryConditions;
        private GridControl gridControl2;
        private GridView gridView2;
        private ToolStrip toolStrip2;
        private ToolStripButton toolStripButtonBCRemove;
        private ToolStripButton toolStripButtonBCSelectAll;
        private ToolStripButton toolStripButtonBCSelectNone;
        private ToolStripButton toolStripButtonBCReset;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStrip toolStrip3;
        private ToolStripButton tsbCreateMerge;
        private ToolStripButton tsbReport;
        private Label labelError2;

        /// <summary>
        /// InitControl works on controls created by InitializeComponent, so it must run after it.
        /// ResetControl then puts the tabs into their starting states.
        /// </summary>
        public SubmodelMergeToolControl()
        {
            InitializeComponent();

            InitControl();
            ResetControl();
        }

        /// <summary>
        /// Subscribers receive a resource text describing the page that was selected.
        /// </summary>
        public event EventHandler<string> OnTabChanged
        {
            add { _onTabChanged += value; }
            remove { _onTabChanged -= value; }
        }

        /// <summary>
        /// Assigning null stores it and returns, leaving the database controls with their previous
        /// presenters. Otherwise the setter caches the project's module data, gives each database
        /// control its own CloneDatabasePresenter, and reloads both controls' connection data.
        /// </summary>
        public SubmodelManagerPresenter Presenter
        {
            get { return _presenter; }
            set
            {
                _presenter = value;
                if (_presenter == null) return;

                _projectCurrent = _presenter.WorkItem.RootWorkItem.Services.Get<IProjectFileOperations>(true).ProjectRootNodeData.ModuleData;

                databaseControlSource.Presenter = new CloneDatabasePresenter { View = _presenter.View, WorkItem = _presenter.WorkItem };
                databaseControlTarget.Presenter = new CloneDatabasePresenter { View = _presenter.View, WorkItem = _presenter.WorkItem };

                ResetDatabaseControls();
            }
        }

        /// <summary>
        /// Replays a page change for the current page, passing it as both old and new page, so
        /// subscribers receive its description again.
        /// </summary>
        public void UpdateSelectedTab()
        {
            TabControl_SelectedPageChanged(tabControl1, new TabPageChangedEventArgs(tabControl1.SelectedTabPage, tabControl1.SelectedTabPage));
        }

        /// <summary>
        /// Sources and target start in the error state, and the boundary tab stays disabled until a
        /// merge completes. The source list and the validity flags are not touched here.
        /// </summary>
        public void ResetControl()
        {
            tabControl1.SetTabPageState(tabPageSubmodelSources, TabControlDX.TabPageState.Error);
            tabControl1.SetTabPageState(tabPageSubmodelTarget, TabControlDX.TabPageState.Error);
            tabControl1.SetTabPageState(tabPageBoundaryConditions, TabControlDX.TabPageState.Disabled);
            tsbReport.Enabled = false;
        }

        /// <summary>
        /// The source control gets the project's DB type and port with a blank server name, user
        /// name and password. The target control gets a full copy of the project's connection with
        /// CreateNewDB set, so a new database can be created for the merge.
        /// </summary>
        public void ResetDatabaseControls()
        {
            var projectOperations = _presenter.WorkItem.RootWorkItem.Services.Get<IProjectFileOperations>(true);

            databaseControlSource.ProjectData = new ProjectModuleSelectionData
                {
                    DBType = projectOperations.ProjectRootNodeData.ModuleData.DBType,
                    ServerName = String.Empty,
                    Port = projectOperations.ProjectRootNodeData.ModuleData.Port,
                    UserName = String.Empty,
                    Password = String.Empty,
                    CreateNewDB = false
                };

            databaseControlTarget.ProjectData = new ProjectModuleSelectionData
                {
                    DBType = projectOperations.ProjectRootNodeData.ModuleData.DBType,
                    ServerName = projectOperations.ProjectRootNodeData.ModuleData.ServerName,
                    Port = projectOperations.ProjectRootNodeData.ModuleData.Port,
                    UserName = projectOperations.ProjectRootNodeData.ModuleData.UserName,
                    Password = projectOperations.ProjectRootNodeData.ModuleData.Password,
                    CreateNewDB = true
                };
        }

        /// <summary>
        /// Hides the connection columns in the source grid and makes that grid read-only. The
        /// source editor starts disabled until a row is focused. The boundary grid gets its columns
        /// ordered with Remove first as a checkbox.
        /// </summary>
        private void InitControl()
        {
            toolStripButtonAdd.Image = imageCollection1.Images["additem_16x16.png"];
            toolStripButtonRemove.Image = imageCollection1.Images["deletelist_16x16.png"];

            gridControl1.DataSource = _sourceList;
            gridView1.Appearance.FocusedRow.BackColor = Color.Transparent;
            gridView1.FocusedRowChanged += GridView1_FocusedRowChanged;
            gridView1.CustomDrawCell += GridView1_CustomDrawCell;
            gridView1.RowStyle += GridView1_RowStyle;

            gridView1.Columns["DBType"].Visible = false;
            gridView1.Columns["Port"].Visible = false;
            gridView1.Columns["UserName"].Visible = false;
            gridView1.Columns["Password"].Visible = false;
            gridView1.Columns["CreateNewDB"].Visible = false;
            gridView1.Columns["CollectionSystem"].Visible = false;
            gridView1.Columns["WaterDistribute"].Visible = false;

            // The column has a Name but no FieldName, so GridView1_CustomDrawCell recognises it by
            // e.Column.Name and supplies its text.
            var column = new GridColumn { Name = "Scenario", Caption = "Active scenario", Visible = true, SortMode = ColumnSortMode.DisplayText };
            gridView1.Columns.Add(column);

            gridView1.OptionsBehavior.Editable = false;

            databaseControlSource.OnDataChanged += DatabaseControlSource_OnDataChanged;
            databaseControlSource.CreateNewDatabase = false;
            databaseControlSource.Enabled = false;

            tsbCreateMerge.Image = imageCollection1.Images["merge_16x16.png"];
            tsbReport.Image = imageCollection1.Images["report_16x16.png"];
            databaseControlTarget.OnDataChanged += DatabaseControlTarget_OnDataChanged;

            toolStripButtonBCRemove.Image = imageCollection1.Images["deletelist_16x16.png"];
            // The boundary handlers below cast gridView2.DataSource to this list type, so the grid
            // has to be bound to such a list from the start.
            gridControl2.DataSource = new List<SubmodelManagerHelper.BoundaryRemoveCandidates>();
            gridView2.Columns["Remove"].VisibleIndex = 0;
            gridView2.Columns["Remove"].ColumnEdit = new RepositoryItemCheckEdit();
            // Lets the Remove selected button react while a checkbox is still being edited, before
            // the value reaches the list item.
            gridView2.Columns["Remove"].ColumnEdit.EditValueChanged += ColumnEdit_EditValueChanged;
            gridView2.Columns["Muid"].VisibleIndex = 1;
            gridView2.Columns["Muid"].OptionsColumn.AllowEdit = false;
            gridView2.Columns["Type"].VisibleIndex = 2;
            gridView2.Columns["Type"].OptionsColumn.AllowEdit = false;

            gridView2.DataSourceChanged += GridView2_DataSourceChanged;
        }

        /// <summary>
        /// Blanks cells that do not apply to a row's DB type: DBFilePath for FileDB rows, and
        /// ServerName and DBName for GeoDB rows. It fills the Scenario column from the scenario
        /// cache.
        /// </summary>
        private void GridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            // Negative handles are rows with no list item behind them, so they are skipped before
            // indexing _sourceList.
            if (e.RowHandle < 0) return;

            // Maps the visible row to its list position, so sorting the grid still resolves to the
            // right item.
            var listIndex = gridView1.ViewRowHandleToDataSourceIndex(e.RowHandle);
            var sourceModule = _sourceList[listIndex];

            if (sourceModule.DBType == DBTypes.FileDB && e.Column.FieldName == "DBFilePath")
            {
                e.DisplayText = String.Empty;
                return;
            }

            if (sourceModule.DBType == DBTypes.GeoDB && e.Column.FieldName == "ServerName")
            {
                e.DisplayText = String.Empty;
                return;
            }

            if (sourceModule.DBType == DBTypes.GeoDB && e.Column.FieldName == "DBName")
            {
                e.DisplayText = String.Empty;
                return;
            }

            if (e.Column.Name == "Scenario")
            {
                string error;
                // The scenario is read only from a source that passes Validate with the true flag
                // and also Exists.
                var hasValue = DatasourceHelper.Validate(sourceModule, out error, true) && DatasourceHelper.Exists(sourceModule, out error);

                if (hasValue)
                {
                    // Opens the database only on a cache miss, reads the active scenario name and
                    // closes it again. Later paints reuse the cached name.
                    if (!_sourceScenarioDictionary.ContainsKey(SubmodelManagerHelper.GetDatabaseName(sourceModule)))
                    {
                        var dataSource = DatasourceHelper.AsDataSource(sourceModule);
                        dataSource.OpenDatabase();
                        _sourceScenarioDictionary[SubmodelManagerHelper.GetDatabaseName(sourceModule)] = dataSource.ScenarioManager.ActiveScenario.Name;
                        dataSource.CloseDatabase();
                    }

                    e.DisplayText = _sourceScenarioDictionary[SubmodelManagerHelper.GetDatabaseName(sourceModule)];
                    // Tints the cell when the cache holds more than one distinct scenario.
                    // Example: with A→"Base" and B→"Base" there is 1 distinct name, so the cell
                    // stays transparent. Adding C→"Future" makes 2, so every Scenario cell drawn
                    // after that is tinted.
                    e.Appearance.BackColor = _sourceScenarioDictionary.Values.Distinct().Count() > 1 ?
                        Color.FromArgb(30, Color.OrangeRed) :
                        Color.Transparent;
                }
                else
                {
                    e.DisplayText = String.Empty;
                    // One invalid row empties the whole cache, so every scenario name is read
                    // again on later paints.
                    _sourceScenarioDictionary.Clear();
                }
            }
        }

        /// <summary>
        /// Marks a row orange-red when it fails Validate or Exists, when it conflicts with the
        /// current project, or when it conflicts with the target or with another source. This
        /// mirrors, row by row, the checks in ValidateSources.
        /// </summary>
        private void GridView1_RowStyle(object sender, RowStyleEventArgs e)
        {
            if (e.RowHandle < 0) return;

            string error;
            var listIndex = gridView1.ViewRowHandleToDataSourceIndex(e.RowHandle);
            var sourceModule = _sourceList[listIndex];
            var hasValue = DatasourceHelper.Validate(sourceModule, out error, true) && DatasourceHelper.Exists(sourceModule, out error);

            if (hasValue)
            {
                var targetModule = databaseControlTarget.ProjectData;

                if (!DatasourceHelper.ValidateSelfReflection(_projectCurrent, sourceModule, out error))
                    hasValue = false;

                // The target is compared only when it passes Validate with the false flag, so a
                // target that is not yet filled in never marks sources red.
                if (DatasourceHelper.Validate(targetModule, out error, false) && !DatasourceHelper.ValidateSelfReflection(sourceModule, targetModule, out error))
                    hasValue = false;

                // Other sources count only if they validate themselves. The argument order puts
                // the other module first and this row's module second.
                foreach (var module in _sourceList)
                    if (sourceModule != module && DatasourceHelper.Validate(module, out error, false) && !DatasourceHelper.ValidateSelfReflection(module, sourceModule, out error))
                    {
                        hasValue = false;
                        break;
                    }
            }

            e.Appearance.BackColor = hasValue ? Color.Transparent : Color.OrangeRed;
        }

        /// <summary>
        /// Switches on the page's TabIndex, not its position in TabPages. Values 0, 1 and 2 map to
        /// the three descriptions, and anything else sends an empty string.
        /// </summary>
        private void TabControl_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            if (_onTabChanged == null) return;

            switch (e.Page.TabIndex)
            {
                case 0:
                    _onTabChanged(sender, Resources.SubmodelManagerMergeSources);
                    break;
                case 1:
                    _onTabChanged(sender, Resources.SubmodelManagerMergeTarget);
                    break;
                case 2:
                    _onTabChanged(sender, Resources.SubmodelManagerMergeBoundaryConditions);
                    break;
                default:
                    _onTabChanged(sender, String.Empty);
                    break;
            }
        }

        /// <summary>
        /// A handle of -1 or less (for example after the last row is removed) disables the editor
        /// and the Remove button and shows a blank template. Otherwise the editor is given the list
        /// item itself.
        /// </summary>
        private void GridView1_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            databaseControlSource.Enabled = e.FocusedRowHandle > -1;
            toolStripButtonRemove.Enabled = e.FocusedRowHandle > -1;

            if (e.FocusedRowHandle < 0)
            {
                var projectOperations = _presenter.WorkItem.RootWorkItem.Services.Get<IProjectFileOperations>(true);

                databaseControlSource.ProjectData = new ProjectModuleSelectionData
                {
                    DBType = projectOperations.ProjectRootNodeData.ModuleData.DBType,
                    ServerName = String.Empty,
                    Port = projectOperations.ProjectRootNodeData.ModuleData.Port,
                    UserName = String.Empty,
                    Password = String.Empty,
                    CreateNewDB = false
                };

                return;
            }

            databaseControlSource.ProjectData = _sourceList[gridView1.GetDataSourceRowIndex(e.FocusedRowHandle)];
        }

        private void DatabaseControlSource_OnDataChanged(object sender, EventArgs e)
        {
            // Guards against change events raised while nothing is focused, such as when a new
            // ProjectData is assigned in GridView1_FocusedRowChanged.
            if (!_sourceList.Any() || gridView1.FocusedRowHandle < 0) return;

            // Writes the edited connection back into the focused slot. Both validators then run,
            // because target validity also depends on the sources.
            _sourceList[gridView1.GetDataSourceRowIndex(gridView1.FocusedRowHandle)] = databaseControlSource.ProjectData;
            gridView1.RefreshData();

            ValidateSources();
            ValidateTarget();
        }

        private void ToolStripButtonAdd_Click(object sender, EventArgs e)
        {
            var projectOperations = _presenter.WorkItem.RootWorkItem.Services.Get<IProjectFileOperations>(true);

            // A new source starts as a copy of the project's connection, with CreateNewDB off
            // because sources must already exist.
            var projectData = new ProjectModuleSelectionData
                {
                    DBType = projectOperations.ProjectRootNodeData.ModuleData.DBType,
                    ServerName = projectOperations.ProjectRootNodeData.ModuleData.ServerName,
                    Port = projectOperations.ProjectRootNodeData.ModuleData.Port,
                    UserName = projectOperations.ProjectRootNodeData.ModuleData.UserName,
                    Password = projectOperations.ProjectRootNodeData.ModuleData.Password,
                    CreateNewDB = false
                };

            _sourceList.Add(projectData);
            gridView1.RefreshData();

            ValidateSources();
        }

        private void ToolStripButtonRemove_Click(object sender, EventArgs e)
        {
            // Deleting rows through the view removes them from the bound _sourceList.
            // FocusedRowChanged then reloads or blanks the editor.
            gridView1.DeleteSelectedRows();
            gridView1.RefreshData();
            ValidateSources();
        }

        private void DatabaseControlTarget_OnDataChanged(object sender, EventArgs e)
        {
            ValidateSources();
            ValidateTarget();
        }

        /// <summary>
        /// At least two sources are required: Count &gt; 1, so a single source is invalid. Every
        /// source must then pass Validate with the true flag and Exists before any pairwise check
        /// runs.
        /// </summary>
        private void ValidateSources()
        {
            _validSources = _sourceList.Count > 1;
            string error;

            if (_validSources)
                foreach (var module in _sourceList)
                    if (!DatasourceHelper.Validate(module, out error, true) || !DatasourceHelper.Exists(module, out error))
                    {
                        _validSources = false;
                        break;
                    }

            if (_validSources)
            {
                var targetModule = databaseControlTarget.ProjectData;

                // For each source, checks it against the current project, against the target when
                // the target validates, and against every other validating source. Once the flag
                // is cleared it stays false, even though the inner break leaves only the inner
                // loop.
                foreach (var module in _sourceList)
                {
                    if (!DatasourceHelper.ValidateSelfReflection(_projectCurrent, module, out error))
                    {
                        _validSources = false;
                        break;
                    }

                    if (DatasourceHelper.Validate(targetModule, out error, false) && !DatasourceHelper.ValidateSelfReflection(module, targetModule, out error))
                    {
                        _validSources = false;
                        break;
                    }

                    foreach (var otherModule in _sourceList)
                        if (module != otherModule && DatasourceHelper.Validate(otherModule, out error, false) && !DatasourceHelper.ValidateSelfReflection(otherModule, module, out error))
                        {
                            _validSources = false;
                            break;
                        }
                }
            }

            tabControl1.SetTabPageState(tabPageSubmodelSources, _validSources ? TabControlDX.TabPageState.Normal : TabControlDX.TabPageState.Error);

            // Combines the fresh source result with whatever _validTarget held from its last run.
            tsbCreateMerge.Enabled = _validSources && _validTarget;
        }

        /// <summary>
        /// The target passes when Validate succeeds with the false flag, it does not conflict with
        /// the current project, and no validating source conflicts with it.
        /// </summary>
        private void ValidateTarget()
        {
            var targetModule = databaseControlTarget.ProjectData;
            string error;

            _validTarget = DatasourceHelper.Validate(targetModule, out error, false);

            if (_validTarget)
            {
                if (!DatasourceHelper.ValidateSelfReflection(_projectCurrent, targetModule, out error))
                    _validTarget = false;

                foreach (var sourceModule in _sourceList)
                    if (DatasourceHelper.Validate(sourceModule, out error, false) && !DatasourceHelper.ValidateSelfReflection(sourceModule, targetModule, out error))
                    {
                        _validTarget = false;
                        break;
                    }
            }

            tabControl1.SetTabPageState(tabPageSubmodelTarget, _validTarget ? TabControlDX.TabPageState.Normal : TabControlDX.TabPageState.Error);
            // When invalid, the label shows the error out-parameter of the last check that ran.
            // When valid, the label is emptied.
            labelError2.Text = _validTarget ? String.Empty : error;

            tsbCreateMerge.Enabled = _validSources && _validTarget;
        }

        /// <summary>
        /// When the target already exists, the user must confirm overwriting it, and any answer
        /// other than Yes cancels. A wait form then covers the presenter's merge call.
        /// </summary>
        private void TsbCreateMerge_Click(object sender, EventArgs e)
        {
            var target = databaseControlTarget.ProjectData;
            string error;

            if (DatasourceHelper.Exists(target, out error) && XtraMessageBox.Show(this, String.Format(Resources.CloneDatabaseOverwritePattern, SubmodelManagerHelper.GetDatabaseName(target)), Resources.SubmodelManagerTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            SplashScreenManager.ShowForm(this, typeof(ReportingWaitForm), true, true);
            SplashScreenManager.Default.SetWaitFormDescription(Resources.MergeDatabasesProgress);

            _presenter.MergeSources = _sourceList;
            _presenter.MergeTarget = target;

            // When MergeDatabases returns true, this branch shows the error text and returns,
            // leaving Report and the boundary tab disabled. When it returns false, Report is
            // enabled and the boundary candidates of the target are loaded.
            if (_presenter.MergeDatabases(out error))
            {
                SplashScreenManager.CloseForm(false);

                // BeginInvoke queues the message box on the UI thread, so it appears after this
                // handler returns and the wait form has closed.
                MethodInvoker failMessage = () => XtraMessageBox.Show(this, error, Resources.SubmodelManagerTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                BeginInvoke(failMessage);

                return;
            }

            SplashScreenManager.CloseForm(false);

            tsbReport.Enabled = true;

            gridControl2.DataSource = SubmodelManagerHelper.GetBoundaryCandidates(target, _presenter.DataTables);
            // The boundary tab becomes usable only after this success path.
            tabControl1.SetTabPageState(tabPageBoundaryConditions, TabControlDX.TabPageState.Normal);
        }

        /// <summary>
        /// CloseEditor commits a checkbox still being edited, so its Remove flag counts. The
        /// checked Muids are removed from the merged target, and the grid is rebound to the
        /// unchecked rows. That rebind fires GridView2_DataSourceChanged, which disables the button
        /// because no remaining row is marked.
        /// </summary>
        private void ToolStripButtonBCRemove_Click(object sender, EventArgs e)
        {
            gridView2.CloseEditor();
            var candidates = (List<SubmodelManagerHelper.BoundaryRemoveCandidates>)gridView2.DataSource;
            var target = databaseControlTarget.ProjectData;

            SubmodelManagerHelper.RemoveBoundariesFromMergedModel(target, candidates.Where(l => l.Remove).Select(l => l.Muid), _presenter.DataTables);

            gridControl2.DataSource = candidates.Where(l => !l.Remove).ToList();
        }

        /// <summary>
        /// Reloads candidates from the target, discarding all checkbox choices.
        /// </summary>
        private void ToolStripButtonBCReset_Click(object sender, EventArgs e)
        {
            var target = databaseControlTarget.ProjectData;

            gridControl2.DataSource = SubmodelManagerHelper.GetBoundaryCandidates(target, _presenter.DataTables);
        }

        /// <summary>
        /// Marks every candidate for removal and refreshes the grid so the checkboxes show it.
        /// </summary>
        private void ToolStripButtonBCSelectAll_Click(object sender, EventArgs e)
        {
            var candidates = (List<SubmodelManagerHelper.BoundaryRemoveCandidates>)gridView2.DataSource;

            foreach (var candidate in candidates)
                candidate.Remove = true;

            gridView2.RefreshData();

            toolStripButtonBCRemove.Enabled = true;
        }

        /// <summary>
        /// Clears every removal mark and disables Remove selected.
        /// </summary>
        private void ToolStripButtonBCSelectNone_Click(object sender, EventArgs e)
        {
            var candidates = (List<SubmodelManagerHelper.BoundaryRemoveCandidates>)gridView2.DataSource;

            foreach (var candidate in candidates)
                candidate.Remove = false;

            gridView2.RefreshData();

            toolStripButtonBCRemove.Enabled = false;
        }

        private void ColumnEdit_EditValueChanged(object sender, EventArgs e)
        {
            // EditValue is the new value of the row being edited, and it is not yet written to its
            // list item, so the count below still sees that row's old flag. Example: two rows
            // checked, one is unchecked, the count is still 2, so the button stays enabled. One
            // row checked and then unchecked gives a count of 1, so the button is disabled.
            var hasValue = (bool)((CheckEdit)sender).EditValue;

            var candidates = (List<SubmodelManagerHelper.BoundaryRemoveCandidates>)gridView2.DataSource;

            toolStripButtonBCRemove.Enabled = hasValue || candidates.Count(bc => bc.Remove) > 1;
        }

        /// <summary>
        /// Runs on every rebind, including the one in ToolStripButtonBCRemove_Click, so the button
        /// always matches the new list.
        /// </summary>
        private void GridView2_DataSourceChanged(object sender, EventArgs e)
        {
            var candidates = (List<SubmodelManagerHelper.BoundaryRemoveCandidates>)gridView2.DataSource;

            toolStripButtonBCRemove.Enabled = candidates.Any(bc => bc.Remove);
        }

        /// <summary>
        /// Report is enabled only after a merge takes the success path.
        /// </summary>
        private void TsbReport_Click(object sender, EventArgs e)
        {
            _presenter.ReportMerge();
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the tab control and the image collection created with it.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout, with tab headers on the left. Both database controls get placeholder
        /// connection data that ResetDatabaseControls replaces once Presenter is assigned. The
        /// image keys registered here are the ones InitControl looks up.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            var projectModuleSelectionData1 = new ProjectModuleSelectionData();
            var projectModuleSelectionData2 = new ProjectModuleSelectionData();
            var resources = new ComponentResourceManager(typeof(SubmodelMergeToolControl));
            this.tabControl1 = new TabControlDX(this.components);
            this.tabPageSubmodelSources = new XtraTabPage();
            this.splitContainerControl1 = new SplitContainerControl();
            this.gridControl1 = new GridControl();
            this.gridView1 = new GridView();
            this.toolStrip1 = new ToolStrip();
            this.toolStripButtonAdd = new ToolStripButton();
            this.toolStripButtonRemove = new ToolStripButton();
            this.databaseControlSource = new DatabaseControl();
            this.tabPageSubmodelTarget = new XtraTabPage();
            this.panelControl4 = new PanelControl();
            this.labelError2 = new Label();
            this.databaseControlTarget = new DatabaseControl();
            this.toolStrip3 = new ToolStrip();
            this.tsbCreateMerge = new ToolStripButton();
            this.tsbReport = new ToolStripButton();
            this.tabPageBoundaryConditions = new XtraTabPage();
            this.gridControl2 = new GridControl();
            this.gridView2 = new GridView();
            this.toolStrip2 = new ToolStrip();
            this.toolStripButtonBCReset = new ToolStripButton();
            this.toolStripButtonBCSelectAll = new ToolStripButton();
            this.toolStripButtonBCSelectNone = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.toolStripButtonBCRemove = new ToolStripButton();
            this.imageCollection1 = new ImageCollection(this.components);
            ((ISupportInitialize)(this.tabControl1)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabPageSubmodelSources.SuspendLayout();
            ((ISupportInitialize)(this.splitContainerControl1)).BeginInit();
            this.splitContainerControl1.SuspendLayout();
            ((ISupportInitialize)(this.gridControl1)).BeginInit();
            ((ISupportInitialize)(this.gridView1)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.tabPageSubmodelTarget.SuspendLayout();
            ((ISupportInitialize)(this.panelControl4)).BeginInit();
            this.panelControl4.SuspendLayout();
            this.toolStrip3.SuspendLayout();
            this.tabPageBoundaryConditions.SuspendLayout();
            ((ISupportInitialize)(this.gridControl2)).BeginInit();
            ((ISupportInitialize)(this.gridView2)).BeginInit();
            this.toolStrip2.SuspendLayout();
            ((ISupportInitialize)(this.imageCollection1)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Dock = DockStyle.Fill;
            this.tabControl1.HeaderLocation = TabHeaderLocation.Left;
            this.tabControl1.HeaderOrientation = TabOrientation.Horizontal;
            this.tabControl1.Location = new Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedTabPage = this.tabPageSubmodelSources;
            this.tabControl1.Size = new Size(582, 376);
            this.tabControl1.TabIndex = 4;
            this.tabControl1.TabPages.AddRange(new XtraTabPage[] {
                this.tabPageSubmodelSources,
                this.tabPageSubmodelTarget,
                this.tabPageBoundaryConditions});
            this.tabControl1.SelectedPageChanged += new TabPageChangedEventHandler(this.TabControl_SelectedPageChanged);
            // 
            // tabPageSubmodelSources
            // 
            this.tabPageSubmodelSources.Appearance.Header.ForeColor = Color.Green;
            this.tabPageSubmodelSources.Appearance.Header.Options.UseForeColor = true;
            this.tabPageSubmodelSources.Appearance.HeaderActive.ForeColor = Color.Green;
            this.tabPageSubmodelSources.Appearance.HeaderActive.Options.UseForeColor = true;
            this.tabPageSubmodelSources.Controls.Add(this.splitContainerControl1);
            this.tabPageSubmodelSources.Name = "tabPageSubmodelSources";
            this.tabPageSubmodelSources.Size = new Size(465, 370);
            this.tabPageSubmodelSources.Text = "Source models";
            // 
            // splitContainerControl1
            // 
            this.splitContainerControl1.Dock = DockStyle.Fill;
            this.splitContainerControl1.Horizontal = false;
            this.splitContainerControl1.Location = new Point(0, 0);
            this.splitContainerControl1.Name = "splitContainerControl1";
            this.splitContainerControl1.Panel1.Controls.Add(this.gridControl1);
            this.splitContainerControl1.Panel1.Controls.Add(this.toolStrip1);
            this.splitContainerControl1.Panel1.MinSize = 150;
            this.splitContainerControl1.Panel1.Padding = new Padding(10);
            this.splitContainerControl1.Panel1.Text = "Panel1";
            this.splitContainerControl1.Panel2.Controls.Add(this.databaseControlSource);
            this.splitContainerControl1.Panel2.Text = "Panel2";
            this.splitContainerControl1.Size = new Size(465, 370);
            this.splitContainerControl1.SplitterPosition = 165;
            this.splitContainerControl1.TabIndex = 1;
            this.splitContainerControl1.Text = "splitContainerControl1";
            // 
            // gridControl1
            // 
            this.gridControl1.Dock = DockStyle.Fill;
            this.gridControl1.Location = new Point(10, 35);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.Size = new Size(445, 120);
            this.gridControl1.TabIndex = 1;
            this.gridControl1.ViewCollection.AddRange(new BaseView[] {
                this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsView.ShowGroupPanel = false;
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
                this.toolStripButtonAdd,
                this.toolStripButtonRemove});
            this.toolStrip1.Location = new Point(10, 10);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new Size(445, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripButtonAdd
            // 
            this.toolStripButtonAdd.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonAdd.Name = "toolStripButtonAdd";
            this.toolStripButtonAdd.Size = new Size(33, 22);
            this.toolStripButtonAdd.Text = "Add";
            this.toolStripButtonAdd.Click += new EventHandler(this.ToolStripButtonAdd_Click);
            // 
            // toolStripButtonRemove
            // 
            this.toolStripButtonRemove.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonRemove.Name = "toolStripButtonRemove";
            this.toolStripButtonRemove.Size = new Size(54, 22);
            this.toolStripButtonRemove.Text = "Remove";
            this.toolStripButtonRemove.Click += new EventHandler(this.ToolStripButtonRemove_Click);
            // 
            // databaseControlSource
            // 
            this.databaseControlSource.AutoScroll = true;
            this.databaseControlSource.AutoScrollMargin = new Size(0, 10);
            this.databaseControlSource.CreateNewDatabase = true;
            this.databaseControlSource.Dock = DockStyle.Fill;
            this.databaseControlSource.Location = new Point(0, 0);
            this.databaseControlSource.Name = "databaseControlSource";
            this.databaseControlSource.Padding = new Padding(10);
            this.databaseControlSource.Presenter = null;
            projectModuleSelectionData1.CollectionSystem = false;
            projectModuleSelectionData1.CreateNewDB = true;
            projectModuleSelectionData1.DBFilePath = "";
            projectModuleSelectionData1.DBName = "";
            projectModuleSelectionData1.DBType = DBTypes.None;
            projectModuleSelectionData1.Password = "";
            projectModuleSelectionData1.Port = 0;
            projectModuleSelectionData1.ServerName = "localhost";
            projectModuleSelectionData1.UserName = "";
            projectModuleSelectionData1.WaterDistribute = false;
            this.databaseControlSource.ProjectData = projectModuleSelectionData1;
            this.databaseControlSource.Size = new Size(465, 200);
            this.databaseControlSource.TabIndex = 0;
            // 
            // tabPageSubmodelTarget
            // 
            this.tabPageSubmodelTarget.Appearance.Header.ForeColor = Color.Green;
            this.tabPageSubmodelTarget.Appearance.Header.Options.UseForeColor = true;
            this.tabPageSubmodelTarget.Appearance.HeaderActive.ForeColor = Color.Green;
            this.tabPageSubmodelTarget.Appearance.HeaderActive.Options.UseForeColor = true;
            this.tabPageSubmodelTarget.Controls.Add(this.panelControl4);
            this.tabPageSubmodelTarget.Name = "tabPageSubmodelTarget";
            this.tabPageSubmodelTarget.Size = new Size(465, 370);
            this.tabPageSubmodelTarget.Text = "Target database";
            // 
            // panelControl4
            // 
            this.panelControl4.Controls.Add(this.labelError2);
            this.panelControl4.Controls.Add(this.databaseControlTarget);
            this.panelControl4.Controls.Add(this.toolStrip3);
            this.panelControl4.Dock = DockStyle.Fill;
            this.panelControl4.Location = new Point(0, 0);
            this.panelControl4.LookAndFeel.UseDefaultLookAndFeel = false;
            this.panelControl4.LookAndFeel.UseWindowsXPTheme = true;
            this.panelControl4.Name = "panelControl4";
            this.panelControl4.Padding = new Padding(10);
            this.panelControl4.Size = new Size(465, 370);
            this.panelControl4.TabIndex = 3;
            // 
            // labelError2
            // 
            this.labelError2.AutoSize = true;
            this.labelError2.Dock = DockStyle.Bottom;
            this.labelError2.Location = new Point(14, 342);
            this.labelError2.Name = "labelError2";
            this.labelError2.Size = new Size(59, 13);
            this.labelError2.TabIndex = 4;
            this.labelError2.Text = "labelError2";
            // 
            // databaseControlTarget
            // 
            this.databaseControlTarget.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.databaseControlTarget.CreateNewDatabase = true;
            this.databaseControlTarget.Location = new Point(14, 39);
            this.databaseControlTarget.Name = "databaseControlTarget";
            this.databaseControlTarget.Presenter = null;
            projectModuleSelectionData2.CollectionSystem = false;
            projectModuleSelectionData2.CreateNewDB = true;
            projectModuleSelectionData2.DBFilePath = "";
            projectModuleSelectionData2.DBName = "";
            projectModuleSelectionData2.DBType = DBTypes.None;
            projectModuleSelectionData2.Password = "";
            projectModuleSelectionData2.Port = 0;
            projectModuleSelectionData2.ServerName = "localhost";
            projectModuleSelectionData2.UserName = "";
            projectModuleSelectionData2.WaterDistribute = false;
            this.databaseControlTarget.ProjectData = projectModuleSelectionData2;
            this.databaseControlTarget.Size = new Size(437, 300);
            this.databaseControlTarget.TabIndex = 1;
            // 
            // toolStrip3
            // 
            this.toolStrip3.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip3.Items.AddRange(new ToolStripItem[] {
                this.tsbCreateMerge,
                this.tsbReport});
            this.toolStrip3.Location = new Point(14, 14);
            this.toolStrip3.Name = "toolStrip3";
            this.toolStrip3.Size = new Size(437, 25);
            this.toolStrip3.TabIndex = 3;
            this.toolStrip3.Text = "toolStrip3";
            // 
            // tsbCreateMerge
            // 
            this.tsbCreateMerge.Image = ((Image)(resources.GetObject("tsbCreateMerge.Image")));
            this.tsbCreateMerge.ImageTransparentColor = Color.Magenta;
            this.tsbCreateMerge.Name = "tsbCreateMerge";
            this.tsbCreateMerge.Size = new Size(121, 22);
            this.tsbCreateMerge.Text = "Create and merge";
            this.tsbCreateMerge.Click += new EventHandler(this.TsbCreateMerge_Click);
            // 
            // tsbReport
            // 
            this.tsbReport.Image = ((Image)(resources.GetObject("tsbReport.Image")));
            this.tsbReport.ImageTransparentColor = Color.Magenta;
            this.tsbReport.Name = "tsbReport";
            this.tsbReport.Size = new Size(62, 22);
            this.tsbReport.Text = "Report";
            this.tsbReport.Click += new EventHandler(this.TsbReport_Click);
            // 
            // tabPageBoundaryConditions
            // 
            this.tabPageBoundaryConditions.Appearance.Header.ForeColor = Color.ForestGreen;
            this.tabPageBoundaryConditions.Appearance.Header.Options.UseForeColor = true;
            this.tabPageBoundaryConditions.Appearance.HeaderActive.ForeColor = Color.ForestGreen;
            this.tabPageBoundaryConditions.Appearance.HeaderActive.Options.UseForeColor = true;
            this.tabPageBoundaryConditions.Controls.Add(this.gridControl2);
            this.tabPageBoundaryConditions.Controls.Add(this.toolStrip2);
            this.tabPageBoundaryConditions.Name = "tabPageBoundaryConditions";
            this.tabPageBoundaryConditions.Padding = new Padding(10);
            this.tabPageBoundaryConditions.Size = new Size(465, 370);
            this.tabPageBoundaryConditions.Text = "Boundary conditions";
            // 
            // gridControl2
            // 
            this.gridControl2.Dock = DockStyle.Fill;
            this.gridControl2.Location = new Point(10, 35);
            this.gridControl2.MainView = this.gridView2;
            this.gridControl2.Name = "gridControl2";
            this.gridControl2.Size = new Size(445, 325);
            this.gridControl2.TabIndex = 2;
            this.gridControl2.ViewCollection.AddRange(new BaseView[] {
                this.gridView2});
            // 
            // gridView2
            // 
            this.gridView2.GridControl = this.gridControl2;
            this.gridView2.Name = "gridView2";
            this.gridView2.OptionsView.ShowGroupPanel = false;
            // 
            // toolStrip2
            // 
            this.toolStrip2.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip2.Items.AddRange(new ToolStripItem[] {
                this.toolStripButtonBCReset,
                this.toolStripButtonBCSelectAll,
                this.toolStripButtonBCSelectNone,
                this.toolStripSeparator1,
                this.toolStripButtonBCRemove});
            this.toolStrip2.Location = new Point(10, 10);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new Size(445, 25);
            this.toolStrip2.TabIndex = 3;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // toolStripButtonBCReset
            // 
            this.toolStripButtonBCReset.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.toolStripButtonBCReset.Image = ((Image)(resources.GetObject("toolStripButtonBCReset.Image")));
            this.toolStripButtonBCReset.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonBCReset.Name = "toolStripButtonBCReset";
            this.toolStripButtonBCReset.Size = new Size(39, 22);
            this.toolStripButtonBCReset.Text = "Reset";
            this.toolStripButtonBCReset.Click += new EventHandler(this.ToolStripButtonBCReset_Click);
            // 
            // toolStripButtonBCSelectAll
            // 
            this.toolStripButtonBCSelectAll.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.toolStripButtonBCSelectAll.Image = ((Image)(resources.GetObject("toolStripButtonBCSelectAll.Image")));
            this.toolStripButtonBCSelectAll.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonBCSelectAll.Name = "toolStripButtonBCSelectAll";
            this.toolStripButtonBCSelectAll.Size = new Size(57, 22);
            this.toolStripButtonBCSelectAll.Text = "Select all";
            this.toolStripButtonBCSelectAll.Click += new EventHandler(this.ToolStripButtonBCSelectAll_Click);
            // 
            // toolStripButtonBCSelectNone
            // 
            this.toolStripButtonBCSelectNone.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.toolStripButtonBCSelectNone.Image = ((Image)(resources.GetObject("toolStripButtonBCSelectNone.Image")));
            this.toolStripButtonBCSelectNone.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonBCSelectNone.Name = "toolStripButtonBCSelectNone";
            this.toolStripButtonBCSelectNone.Size = new Size(71, 22);
            this.toolStripButtonBCSelectNone.Text = "Unselect all";
            this.toolStripButtonBCSelectNone.Click += new EventHandler(this.ToolStripButtonBCSelectNone_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 25);
            // 
            // toolStripButtonBCRemove
            // 
            this.toolStripButtonBCRemove.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonBCRemove.Name = "toolStripButtonBCRemove";
            this.toolStripButtonBCRemove.Size = new Size(100, 22);
            this.toolStripButtonBCRemove.Text = "Remove selected";
            this.toolStripButtonBCRemove.Click += new EventHandler(this.ToolStripButtonBCRemove_Click);
            // 
            // imageCollection1
            // 
            this.imageCollection1.ImageStream = ((ImageCollectionStreamer)(resources.GetObject("imageCollection1.ImageStream")));
            this.imageCollection1.InsertGalleryImage("additem_16x16.png", "office2013/actions/additem_16x16.png", ImageResourceCache.Default.GetImage("office2013/actions/additem_16x16.png"), 0);
            this.imageCollection1.Images.SetKeyName(0, "additem_16x16.png");
            this.imageCollection1.InsertGalleryImage("deletelist_16x16.png", "office2013/actions/deletelist_16x16.png", ImageResourceCache.Default.GetImage("office2013/actions/deletelist_16x16.png"), 1);
            this.imageCollection1.Images.SetKeyName(1, "deletelist_16x16.png");
            this.imageCollection1.InsertGalleryImage("merge_16x16.png", "office2013/actions/merge_16x16.png", ImageResourceCache.Default.GetImage("office2013/actions/merge_16x16.png"), 2);
            this.imageCollection1.Images.SetKeyName(2, "merge_16x16.png");
            this.imageCollection1.InsertGalleryImage("report_16x16.png", "office2013/reports/report_16x16.png", ImageResourceCache.Default.GetImage("office2013/reports/report_16x16.png"), 3);
            this.imageCollection1.Images.SetKeyName(3, "report_16x16.png");
            // 
            // SubmodelMergeToolControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Name = "SubmodelMergeToolControl";
            this.Size = new Size(582, 376);
            ((ISupportInitialize)(this.tabControl1)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabPageSubmodelSources.ResumeLayout(false);
            ((ISupportInitialize)(this.splitContainerControl1)).EndInit();
            this.splitContainerControl1.ResumeLayout(false);
            ((ISupportInitialize)(this.gridControl1)).EndInit();
            ((ISupportInitialize)(this.gridView1)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.tabPageSubmodelTarget.ResumeLayout(false);
            ((ISupportInitialize)(this.panelControl4)).EndInit();
            this.panelControl4.ResumeLayout(false);
            this.panelControl4.PerformLayout();
            this.toolStrip3.ResumeLayout(false);
            this.toolStrip3.PerformLayout();
            this.tabPageBoundaryConditions.ResumeLayout(false);
            this.tabPageBoundaryConditions.PerformLayout();
            ((ISupportInitialize)(this.gridControl2)).EndInit();
            ((ISupportInitialize)(this.gridView2)).EndInit();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            ((ISupportInitialize)(this.imageCollection1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
