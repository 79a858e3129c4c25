/*
 * Runs a submodel-extraction workflow across four tabs: two target-database tabs, a polygon
 * selection tab, and a boundary-conditions tab. Three flags (_validDatabase1, _validDatabase2,
 * _validPolygon) are recomputed by their handlers, and together they decide whether the Create
 * button is enabled. Create copies the source data source into each target that is switched on,
 * then clips each copy with the selected polygon, using flag true for the first target and false
 * for the second. The upstream and downstream node and edge lists it gets back are stored on the
 * presenter, and the boundary-conditions tab checks the chosen result file against them before
 * generation writes time-series files. Handlers read _presenter without null checks, so the
 * Presenter property must be set before the user interacts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraSplashScreen;
using DevExpress.XtraTab;
using LANNOLOR.Amelia.DataModule.Interface.Services;
using LANNOLOR.Amelia.DataModule.Services.DataSource;
using LANNOLOR.Amelia.Infrastructure.Interface;
using LANNOLOR.Amelia.ProjectLoaderPFS.Interface.Service;
using LANNOLOR.Amelia.ProjectNodeData.Interface;
using LANNOLOR.Amelia.ProjectNodeData.ProjectCommon;
using LANNOLOR.Amelia.ProjectNodeData.SetupCommon;
using LANNOLOR.Amelia.ResultView.Interface;
using LANNOLOR.Amelia.SharedComponents.Forms;
using LANNOLOR.Amelia.SharedComponents.UserControls;
using LANNOLOR.Amelia.Tools.ReportingUI;
using LANNOLOR.Amelia.Tools.SubmodelManager;
using LANNOLOR.Amelia.Tools.SubmodelManagerUI.Properties;
using LANNOLOR.ResultPresenter.ResultDataService.Interface;
using Microsoft.Practices.CompositeUI.EventBroker;
using ThinkGeo.MapSuite.Core;

namespace LANNOLOR.Amelia.Tools.SubmodelManagerUI
{
    public partial class SubmodelExtractionToolControl : UserControl
    {
        /// <summary>
        /// Shared workflow state: create flags, target data sources, polygon layer and record
        /// index, node and edge lists, and boundary-condition settings. Almost every handler reads
        /// this field.
        /// </summary>
        SubmodelManagerPresenter _presenter;
        /// <summary>
        /// False until databaseControl1_OnDataChanged validates the first target. It is also set to
        /// true when only the second target is being created.
        /// </summary>
        bool _validDatabase1;
        bool _validDatabase2;
        /// <summary>
        /// True only while a background layer is chosen and PolygonRecordIndex is non-negative;
        /// ValidatePolygon recomputes it.
        /// </summary>
        bool _validPolygon;
        /// <summary>
        /// Written only by ValidateRes1DInputFile, and only when a result file name is present.
        /// ValidateBoundaryConditions also requires a non-empty name, so a value left over from an
        /// earlier file cannot enable generation on its own.
        /// </summary>
        bool _validRes1D;

        #region Constructor and Destructor

        public SubmodelExtractionToolControl()
        {
            // Must run first, because the subscriptions and image assignments below use controls
            // created here.
            InitializeComponent();
            //
            // Additional event handlers attachment
            //
            databaseControl1.OnDataChanged += databaseControl1_OnDataChanged;
            // Raised when the user edits a target's connection data. Each handler re-validates its
            // own target and then recomputes the Create button.
            databaseControl2.OnDataChanged += databaseControl2_OnDataChanged;
            lookUpEditPolygon.CustomDisplayText +=lookUpEditPolygon_CustomDisplayText;
            //
            // Setup toolstrip buttons
            //
	        tsbCreate.Image = imageCollection1.Images["clip_16x16.png"];
            // Overrides the resource images set in InitializeComponent. The keys are the names
            // registered with SetKeyName on imageCollection1.
            tsbGenerateBoundaryConditions.Image = imageCollection1.Images["fittopage_16x16.png"];
            tsbReport0.Image = imageCollection1.Images["report_16x16.png"];
            tsbReport.Image = imageCollection1.Images["report_16x16.png"];
            //
            // Reset control
            //
            ResetControl();
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Carries the subtitle string for the newly selected tab. It is raised only when at least
        /// one subscriber is attached.
        /// </summary>
        public event EventHandler<string> OnTabChanged;

        #endregion

        #region Properties

        public SubmodelManagerPresenter Presenter
        {
            get { return _presenter; }
            set
            {
                // The field is stored even when the value is null; in that case the database
                // presenters and lists below are left as they were.
                _presenter = value;
                if (_presenter == null)
                    return;
                // Each database control gets its own CloneDatabasePresenter, and both share the
                // view and work item of the main presenter.
                databaseControl1.Presenter = new CloneDatabasePresenter {View = _presenter.View, WorkItem = _presenter.WorkItem};
                databaseControl2.Presenter = new CloneDatabasePresenter {View = _presenter.View, WorkItem = _presenter.WorkItem };
                // Both calls read _presenter, so they run only after a non-null presenter is
                // assigned.
                ResetDatabaseControls();
                UpdatePolygonLayer();
            }
        }

        #endregion

        #region Reset function

        /// <summary>
        /// Builds two fresh target descriptions from the project's own connection settings (type,
        /// server, port, user, password), with CreateNewDB set to true. DBName and DBFilePath are
        /// not set here.
        /// </summary>
        public void ResetDatabaseControls()
        {
            var projectOperations = _presenter.WorkItem.RootWorkItem.Services.Get<IProjectFileOperations>(true);
            databaseControl1.ProjectData = new ProjectModuleSelectionData
            {
                DBType = projectOperations.ProjectRootNodeData.ModuleData.DBType,
                ServerName = projectOperations.ProjectRootNodeData.ModuleData.ServerName,
                Port = projectOperations.ProjectRootNodeData.ModuleData.Port,
                UserName = projectOperations.ProjectRootNodeData.ModuleData.UserName,
                Password = projectOperations.ProjectRootNodeData.ModuleData.Password,
                CreateNewDB = true
            };
            databaseControl2.ProjectData = new ProjectModuleSelectionData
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
        /// Reloads the layer names from the presenter and empties both pickers. It then sets the
        /// presenter's layer to null and its record index to -1, the state ValidatePolygon treats
        /// as no polygon selected, which disables Create.
        /// </summary>
        public void UpdatePolygonLayer()
        {
            _presenter.UpdatePolygonBackgroundLayerList();
            comboBoxEditLayer.Properties.Items.Clear();
            comboBoxEditLayer.EditValue = null;
            comboBoxEditLayer.Properties.Items.AddRange(_presenter.PolygonBackgroundLayerList.Keys);
            lookUpEditPolygon.Properties.Columns.Clear();
            lookUpEditPolygon.Properties.DataSource = null;
            lookUpEditPolygon.EditValue = null;
            _presenter.PolygonBackgroundLayer = null;
            // -1 is the "no record selected" value that ValidatePolygon and
            // lookUpEditPolygon_EditValueChanged rely on.
            _presenter.PolygonRecordIndex = -1;
            ValidatePolygon();
        }

        /// <summary>
        /// Puts the tabs back into their starting states and clears the presenter's polygon choice.
        /// The database tabs' data is left unchanged.
        /// </summary>
        public void ResetControl()
        {
            // Submodel database forbliver. Dvs. TC forbliver.
            tabControl.SetTabPageState(tabPageSubmodelDatabase1, TabControlDX.TabPageState.Information);
            tabControl.SetTabPageState(tabPageSubmodelDatabase2, TabControlDX.TabPageState.Information);
            // Submodel polygon oplysninger nulstilles. Dvs. TC ændret, evt. TP2 og 3.
            tabControl.SetTabPageState(tabPageSelection, TabControlDX.TabPageState.Information);
            // Boundary conditions stay disabled until a successful clip calls
            // ValidateBoundaryConditions.
            tabControl.SetTabPageState(tabPageBoundaryConditions, TabControlDX.TabPageState.Disabled);
            // The constructor calls this before any presenter is assigned, so the polygon reset is
            // skipped in that case.
            if (_presenter != null)
            {
                _presenter.PolygonBackgroundLayer = null;
                _presenter.PolygonRecordIndex = -1;
            }
        }

        #endregion

        /// <summary>
        /// Returns false with an empty error for a null target. Otherwise it runs the basic
        /// data-source check and, if that passes, compares the target with the project's own module
        /// data through ValidateSelfReflection. That second failure is also shown to the user.
        /// </summary>
        public bool Validate(ProjectModuleSelectionData target, out string error)
        {
            if (target == null)
            {
                error = string.Empty;
                return false;
            }
            var valid = DatasourceHelper.Validate(target, out error, false);
            if (valid)
            {
                var operations = Presenter.WorkItem.RootWorkItem.Services.Get<IProjectFileOperations>(true);
                valid = ValidateSelfReflection(operations.ProjectRootNodeData.ModuleData, target, out error);
                if (!valid)
                {
                    // C# lambdas cannot capture out parameters, so the message is copied into a
                    // local first.
                    var err = error;
                    // BeginInvoke defers the message box until the current handler returns, so
                    // validation and tab updates finish first.
                    BeginInvoke((MethodInvoker)(() => XtraMessageBox.Show(this, err, Resources.SubmodelManagerTitle, MessageBoxButtons.OK, MessageBoxIcon.Error)));
                }
            }
            return valid;
        }

        /// <summary>
        /// Checks the two targets as a pair, but only when each passes the basic check on its own.
        /// If either fails alone, this returns true and leaves that target's own validation to
        /// report it. The error then holds the second target's message.
        /// </summary>
        public bool Validate(ProjectModuleSelectionData target1, ProjectModuleSelectionData target2, out string error)
        {
            var valid1 = DatasourceHelper.Validate(target1, out error, false);
            var valid2 = DatasourceHelper.Validate(target2, out error, false);
            if (!valid1 || !valid2)
                return true;
            return ValidateReflection(target1, target2, out error);
        }

        public bool ValidateSelfReflection(ProjectModuleSelectionData source, ProjectModuleSelectionData target, out string error)
        {
            return DatasourceHelper.ValidateSelfReflection(source, target, out error);
        }

        public bool ValidateReflection(ProjectModuleSelectionData target1, ProjectModuleSelectionData target2, out string error)
        {
            return SubmodelManagerHelper.ValidateReflection(target1, target2, out error);
        }

        /// <summary>
        /// Called from Create with the source data source's SRID, so each new database uses the
        /// same spatial reference as the source.
        /// </summary>
        public IDataSource CreateDatabase(ProjectModuleSelectionData target, int srid, out string error)
        {
            return DatasourceHelper.CreateDatabase(target, srid, out error);
        }

        /// <summary>
        /// The caller casts both arguments to BaseDataSource, so both data sources must be of that
        /// type.
        /// </summary>
        public void CopyDatabase(BaseDataSource source, BaseDataSource target)
        {
            Presenter.CopyDatabase(source, target);
        }

        public void UpdateSelectedTab()
        {
            // Passes the current page as both old and new page, so subscribers receive the
            // subtitle for the tab already shown.
            TabControl_SelectedPageChanged(tabControl, new TabPageChangedEventArgs(tabControl.SelectedTabPage, tabControl.SelectedTabPage));
        }

        #region Event handlers

        /// <summary>
        /// The first target needs no checks when it is off and the second is on. In every other
        /// case, including both off, it is validated alone, and when both are on it is also
        /// validated against the second.
        /// </summary>
        private void databaseControl1_OnDataChanged(object sender, EventArgs e)
        {
            var error = string.Empty;
            // Database1 not create submodel but database2 create submodels
            if (!Presenter.CreateDatabase1 && Presenter.CreateDatabase2)
            {
                _validDatabase1 = true;
            }
            else
            {
                _validDatabase1 = Validate(databaseControl1.ProjectData, out error);
                if (_validDatabase1 && Presenter.CreateDatabase1 && Presenter.CreateDatabase2)
                    _validDatabase1 = Validate(databaseControl1.ProjectData, databaseControl2.ProjectData, out error);
            }
            tabControl.SetTabPageState(tabPageSubmodelDatabase1, _validDatabase1 ? TabControlDX.TabPageState.Ok : TabControlDX.TabPageState.Information);
            labelError1.Text = _validDatabase1 ? string.Empty : error;
            // Create needs all three flags. For example, a valid first target with no polygon
            // chosen leaves the button disabled.
            tsbCreate.Enabled = _validDatabase1 && _validDatabase2 && _validPolygon;
            // Any change to the target invalidates the last clip, so its report and the
            // boundary-conditions tab are switched off until Create runs again.
            tsbReport0.Enabled = false;
            tabControl.SetTabPageState(tabPageBoundaryConditions, TabControlDX.TabPageState.Disabled);
        }

        /// <summary>
        /// Mirror of databaseControl1_OnDataChanged with the two targets swapped, including the
        /// pairwise check in reverse order.
        /// </summary>
        private void databaseControl2_OnDataChanged(object sender, EventArgs e)
        {
            var error = string.Empty;
            // Database2 not create submodel but database1 create submodels
            if (!Presenter.CreateDatabase2 && Presenter.CreateDatabase1)
            {
                _validDatabase2 = true;
            }
            else
            {
                _validDatabase2 = Validate(databaseControl2.ProjectData, out error);
                if (_validDatabase2 && Presenter.CreateDatabase1 && Presenter.CreateDatabase2)
                    _validDatabase2 = Validate(databaseControl2.ProjectData, databaseControl1.ProjectData, out error);
            }
            tabControl.SetTabPageState(tabPageSubmodelDatabase2, _validDatabase2 ? TabControlDX.TabPageState.Ok : TabControlDX.TabPageState.Information);
            labelError2.Text = _validDatabase2 ? string.Empty : error;
            tsbCreate.Enabled = _validDatabase1 && _validDatabase2 && _validPolygon;
            tsbReport0.Enabled = false;
            tabControl.SetTabPageState(tabPageBoundaryConditions, TabControlDX.TabPageState.Disabled);
        }

        /// <summary>
        /// Unchecking the first target disables the second checkbox, and the second handler does
        /// the reverse. Together they stop the user from unchecking both targets.
        /// </summary>
        private void checkEditDatabase1_CheckedChanged(object sender, EventArgs e)
        {
            _presenter.CreateDatabase1 = ((CheckEdit) sender).Checked;
            databaseControl1.Enabled = _presenter.CreateDatabase1;
            checkEditDatabase2.Enabled = _presenter.CreateDatabase1;
            labelSubmodel1.Enabled = _presenter.CreateDatabase1;
            labelControlTSFile1.Enabled = _presenter.CreateDatabase1;
            buttonEditTimeSeriesFile1.Enabled = _presenter.CreateDatabase1;
            // Re-validates straight away, because CreateDatabase1 decides which branch the
            // data-changed handler takes.
            databaseControl1_OnDataChanged(databaseControl1, EventArgs.Empty);
        }

        private void checkEditDatabase2_CheckedChanged(object sender, EventArgs e)
        {
            _presenter.CreateDatabase2 = ((CheckEdit)sender).Checked;
            databaseControl2.Enabled = _presenter.CreateDatabase2;
            checkEditDatabase1.Enabled = _presenter.CreateDatabase2;
            labelSubmodel2.Enabled = _presenter.CreateDatabase2;
            labelControlTSFile2.Enabled = _presenter.CreateDatabase2;
            buttonEditTimeSeriesFile2.Enabled = _presenter.CreateDatabase2;
            databaseControl2_OnDataChanged(databaseControl2, EventArgs.Empty);
        }

        /// <summary>
        /// A null selection clears the presenter's layer and returns before ValidatePolygon,
        /// leaving the tab states as they were.
        /// </summary>
        private void comboBoxEditLayer_SelectedValueChanged(object sender, EventArgs e)
        {
            var item = comboBoxEditLayer.EditValue;
            if (item == null)
            {
                _presenter.PolygonBackgroundLayer = null;
                comboBoxEditLayer.ToolTip = string.Empty;
                return;
            }
            _presenter.PolygonBackgroundLayer = item.ToString();
            lookUpEditPolygon.EditValue = null;
            lookUpEditPolygon.Properties.Columns.Clear();
            // The lookup is bound to every feature record of the chosen layer, and PopulateColumns
            // creates one column per field.
            lookUpEditPolygon.Properties.DataSource = _presenter.GetAllFeatureData(item.ToString());
            lookUpEditPolygon.Properties.PopulateColumns();
            lookUpEditPolygon.Properties.BestFitMode = BestFitMode.BestFitResizePopup;
            // Resetting to 0 lets BestFit size the popup. The width is fixed below only when the
            // best fit is wider than the screen.
            lookUpEditPolygon.Properties.PopupFormWidth = 0;
            var width = Screen.FromControl(lookUpEditPolygon).Bounds.Width;
            // Columns are kept from left to right while the running total stays below the screen
            // width, and the others are hidden. For example, on a 1920-wide screen with columns
            // 800, 700, 600 and 300: 800 and 700 are kept (total 1500), 600 is hidden (2100 would
            // be too wide), and 300 is kept (1800). The popup width is then 1800.
            if (width < lookUpEditPolygon.Properties.BestFit())
            {
                var currentWidth = 0;
                foreach (LookUpColumnInfo column in lookUpEditPolygon.Properties.Columns)
                {
                    if (currentWidth + column.Width < width)
                        currentWidth += column.Width;
                    else
                        column.Visible = false;
                } 
                lookUpEditPolygon.Properties.PopupFormWidth = currentWidth;
            }
            // The tooltip shows the full layer name in case the combo box cuts it off.
            comboBoxEditLayer.ToolTip = _presenter.PolygonBackgroundLayer;
            ValidatePolygon();
        }

        private void lookUpEditPolygon_EditValueChanged(object sender, EventArgs e)
        {
            // The lookup's data source is a table, so a selected record arrives as a DataRowView.
            // Anything else, including null, is treated as no selection.
            var target = lookUpEditPolygon.EditValue as DataRowView;
            if (target != null)
            {
                // The row's position in its table is the record index that Create later passes to
                // GetPolygonShape with the layer name.
                _presenter.PolygonRecordIndex = target.Row.Table.Rows.IndexOf(target.Row);
                var tip = string.Empty;
                // Builds a tooltip with one "[column] = value" line for each non-empty field.
                foreach (DataColumn column in target.Row.Table.Columns)
                {
                    if (target.Row[column] != null && !string.IsNullOrEmpty(target.Row[column].ToString()))
                        tip += string.Format("[{0}] = {1}\n", column.ColumnName, target.Row[column]);
                }
                lookUpEditPolygon.ToolTip = tip;
                var column1 = target.Row.Table.Columns[0];
                // The first column's value is cast to string, so that column must hold strings. It
                // is passed with the layer name to DisplayPolygon.
                _presenter.DisplayPolygon((string)comboBoxEditLayer.EditValue, (string)target.Row[column1]);
            }
            else
            {
                _presenter.PolygonRecordIndex = -1;
                lookUpEditPolygon.ToolTip = string.Empty;
            }
            ValidatePolygon();
        }

        /// <summary>
        /// Runs the whole extraction. For each SQL Server target being created, it checks the
        /// target first, then clears the undo/redo history, creates and fills the target databases,
        /// clips them with the polygon, and merges the boundary node lists. Any check failure or
        /// user refusal returns before a database is created.
        /// </summary>
        private void simpleButtonCreate_Click(object sender, EventArgs e)
        {
            // A new clip makes any earlier generated boundary conditions out of date.
            _presenter.BoundaryConditions.Executed = false;

            // Validate database 1
            var target1 = databaseControl1.ProjectData;
            if (target1 == null)
                return;
            string error;
            // If check, test connection and ask to overwrite...
            if (_presenter.CreateDatabase1 && target1.DBType == DBTypes.SQLServer)
            {
                if (!DatasourceHelper.TestConnectionDefaultDatabase(target1.ServerName, target1.Port, target1.UserName, target1.Password, out error))
                {
                    // The flag and tab state mark the first target as needing attention until its
                    // data changes and it is validated again.
                    BeginInvoke((MethodInvoker)(() => XtraMessageBox.Show(this, error, Resources.SubmodelManagerTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning)));
                    _validDatabase1 = false;
                    tabControl.SetTabPageState(tabPageSubmodelDatabase1, TabControlDX.TabPageState.Information);
                    return;
                }
                if (DatasourceHelper.Exists(target1, out error))
                {
                    if (XtraMessageBox.Show(this, string.Format(Resources.CloneDatabaseOverwritePattern, target1.DBName), Resources.SubmodelManagerTitle, MessageBoxButtons.YesNo,
                                            MessageBoxIcon.Question) != DialogResult.Yes)
                        return;
                }
                // The error is checked after the overwrite question, so a failed existence check
                // aborts even when no question was asked.
                if (!string.IsNullOrEmpty(error))
                {
                    BeginInvoke((MethodInvoker)(() => XtraMessageBox.Show(this, error, Resources.SubmodelManagerTitle, MessageBoxButtons.OK, MessageBoxIcon.Error)));
                    _validDatabase1 = false;
                    tabControl.SetTabPageState(tabPageSubmodelDatabase1, TabControlDX.TabPageState.Information);
                    return;
                }
            }
            // Validate database 2
            var target2 = databaseControl2.ProjectData;
            if (target2 == null)
                return;
	        // If check, test connection and ask to overwrite...
	        if (_presenter.CreateDatabase2 && target2.DBType == DBTypes.SQLServer)
	        {
				if (!DatasourceHelper.TestConnectionDefaultDatabase(target2.ServerName, target2.Port, target2.UserName, target2.Password, out error))
				{
				    BeginInvoke((MethodInvoker)(() => XtraMessageBox.Show(this, error, Resources.SubmodelManagerTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning)));
				    _validDatabase2 = false;
				    tabControl.SetTabPageState(tabPageSubmodelDatabase2, TabControlDX.TabPageState.Information);
				    return;
				}
				if (DatasourceHelper.Exists(target2, out error))
				{
				    if (XtraMessageBox.Show(this, string.Format(Resources.CloneDatabaseOverwritePattern, target2.DBName), Resources.SubmodelManagerTitle, MessageBoxButtons.YesNo,
				                            MessageBoxIcon.Question) != DialogResult.Yes)
				        return;
				}
				if (!string.IsNullOrEmpty(error))
				{
				    BeginInvoke((MethodInvoker)(() => XtraMessageBox.Show(this, error, Resources.SubmodelManagerTitle, MessageBoxButtons.OK, MessageBoxIcon.Error)));
				    _validDatabase2 = false;
				    tabControl.SetTabPageState(tabPageSubmodelDatabase2, TabControlDX.TabPageState.Information);
				    return;
				}
			}

			// A non-empty undo or redo history is cleared before databases are created. If the
			// scenario-change warning is on, the user is asked first, and only a No answer
			// cancels.
			var undoRedoBuffer = _presenter.WorkItem.Services.Get<IAmlUndoRedoManager>(true);
            if (undoRedoBuffer.UndoCount > 0 || undoRedoBuffer.RedoCount > 0)
			{
				var service = _presenter.WorkItem.Services.Get<IProjectFileOperations>(true);
				var options = service.ProjectRootNodeData.GlobalOptions;
				if (options.ShowWarningOnScenarioChange)
				{
					var msgForm = new YesNoDoNotShowAgainForm
					{
						MessageText = Resources.CloneDatabaseClearBufferQuestion
					};
					var result = msgForm.ShowDialog();
					// Ticking "do not show again" stores false, so later runs clear the history
					// without asking.
					options.ShowWarningOnScenarioChange = !msgForm.CheckboxIsChecked;
					if (result == DialogResult.No) return;
				}

				undoRedoBuffer.ClearUndoRedoBuffer();
			}

			// From here on, every exit must close the splash form; the two creation-failure
			// branches do.
			SplashScreenManager.ShowForm(this, typeof(ReportingWaitForm), true, true);
            SplashScreenManager.Default.SetWaitFormDescription(Resources.CloneDatabaseCopyProgress);
            _presenter.WorkItem.EventTopics["StatusUpdate"].Fire(this, new StatusInfoEventArgs(Resources.CloneDatabaseCopyProgress, false, TraceEventType.Information), null, PublicationScope.Global);

            IDataSource ds1 = null;
            if (_presenter.CreateDatabase1)
            {
                ds1 = CreateDatabase(target1, _presenter.DataTables.DataSource.SRID, out error);
                // A null data source means creation failed, and error holds the reason to show.
                if (ds1 == null)
                {
                    SplashScreenManager.CloseForm(false);
                    BeginInvoke((MethodInvoker) (() => XtraMessageBox.Show(this, error, Resources.SubmodelManagerTitle, MessageBoxButtons.OK, MessageBoxIcon.Error)));
                    return;
                }
            }

            IDataSource ds2 = null;
            if (_presenter.CreateDatabase2)
            {
                ds2 = CreateDatabase(target2, _presenter.DataTables.DataSource.SRID, out error);
                if (ds2 == null)
                {
                    SplashScreenManager.CloseForm(false);
                    BeginInvoke((MethodInvoker) (() => XtraMessageBox.Show(this, error, Resources.SubmodelManagerTitle, MessageBoxButtons.OK, MessageBoxIcon.Error)));
                    return;
                }
            }

            // The timing covers copying and clipping only, not database creation.
            var stopwatch = new Stopwatch();
            stopwatch.Start();

            if (_presenter.CreateDatabase1)
            {
                CopyDatabase((BaseDataSource) _presenter.DataTables.DataSource, (BaseDataSource) ds1);
                _presenter.TargetDatabase1 = ds1;
            }
            if (_presenter.CreateDatabase2)
            {
                CopyDatabase((BaseDataSource) _presenter.DataTables.DataSource, (BaseDataSource) ds2);
                _presenter.TargetDatabase2 = ds2;
            }

            // The split issues are reset before clipping so they do not carry over from an earlier
            // run.
            _presenter.SplitIssuesExist = false;
            _presenter.SplitIssues.Clear();

            // One polygon, taken from the chosen layer and record index, is used for both clips.
            var polygonShape = DatasourceHelper.GetPolygonShape(_presenter.PolygonBackgroundLayer, _presenter.PolygonRecordIndex);
            SplashScreenManager.Default.SetWaitFormDescription(Resources.SubmodelManagerClipProgress);
            _presenter.WorkItem.EventTopics["StatusUpdate"].Fire(this, new StatusInfoEventArgs(Resources.SubmodelManagerClipProgress, false, TraceEventType.Information), null, PublicationScope.Global);

            List<string> upstreamEdges;
            List<string> upstreamNodes;
            List<string> downstreamNodes;

            if (_presenter.CreateDatabase1)
            {
				// The last argument is true for the first target and false for the second. The
				// designer labels describe the first as the area inside the polygon and the second
				// as the area outside it.
				_presenter.ClipSubmodel(_presenter.TargetDatabase1, polygonShape, out upstreamEdges, out upstreamNodes, out downstreamNodes, true);
	            // These lists are read later by ValidateRes1DInputFile and by boundary-condition
	            // generation for the same target.
	            _presenter.UpstreamEdges1 = upstreamEdges;
	            _presenter.UpstreamNodes1 = upstreamNodes;
	            _presenter.DownstreamNodes1 = downstreamNodes;
            }
            if (_presenter.CreateDatabase2)
            {
				_presenter.ClipSubmodel(_presenter.TargetDatabase2, polygonShape, out upstreamEdges, out upstreamNodes, out downstreamNodes, false);
	            _presenter.UpstreamEdges2 = upstreamEdges;
	            _presenter.UpstreamNodes2 = upstreamNodes;
	            _presenter.DownstreamNodes2 = downstreamNodes;
            }
            // When both targets exist, each target's downstream nodes are appended to the other
            // target's upstream nodes. For example, DownstreamNodes1 = [A] and DownstreamNodes2 =
            // [B] give UpstreamNodes1 gaining B and UpstreamNodes2 gaining A. AddRange does not
            // remove duplicates.
            if (_presenter.CreateDatabase1 && _presenter.CreateDatabase2)
            {
                _presenter.UpstreamNodes1.AddRange(_presenter.DownstreamNodes2);
                _presenter.UpstreamNodes2.AddRange(_presenter.DownstreamNodes1);
			}

			stopwatch.Stop();
            SplashScreenManager.CloseForm(false);
            // Elapsed time in seconds; for example, 12345 ms becomes 12.345.
            var message = string.Format(Resources.SubmodelManagerClipStatusPattern, stopwatch.ElapsedMilliseconds / 1000.0);
            _presenter.WorkItem.EventTopics["StatusUpdate"].Fire(this, new StatusInfoEventArgs(message, false, TraceEventType.Information), null, PublicationScope.Global);
            _presenter.LogService.AddToView(message, TraceEventType.Information);
            // The clip report is available only after a successful clip. Any later database or
            // polygon change turns it off again.
            tsbReport0.Enabled = true;
            // Boundary conditions are validated only after a clip, because they depend on the node
            // and edge lists it produced; a result file chosen before is checked against them again.
            ValidateRes1DInputFile();
            ValidateBoundaryConditions();
            tabControl.SelectedTabPage = tabPageBoundaryConditions;
        }

        private void ValidateBoundaryConditions()
        {
            // The result file must be named and must have passed ValidateRes1DInputFile, and each
            // target that is on needs a time-series file name. For example, with only the first
            // target on, Dfs0ResultFileName2 may be empty.
            var valid = !string.IsNullOrEmpty(_presenter.BoundaryConditions.Res1DInputFileName) && _validRes1D &&
                        (!_presenter.CreateDatabase1 || !string.IsNullOrEmpty(_presenter.BoundaryConditions.Dfs0ResultFileName1)) &&
                        (!_presenter.CreateDatabase2 || !string.IsNullOrEmpty(_presenter.BoundaryConditions.Dfs0ResultFileName2));
            // When Setup is off nothing is required, so the tab shows Ok; generation stays
            // disabled because it needs both Setup and valid.
            if (!_presenter.BoundaryConditions.Setup || (_presenter.BoundaryConditions.Setup && valid))
                tabControl.SetTabPageState(tabPageBoundaryConditions, TabControlDX.TabPageState.Ok);
            else
                tabControl.SetTabPageState(tabPageBoundaryConditions, TabControlDX.TabPageState.Information);
            tsbGenerateBoundaryConditions.Enabled = _presenter.BoundaryConditions.Setup && valid;
        }

        private void comboBoxEditRes1DInputFile_Buttons_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // Button 0 is the dropdown arrow and button 1 the browse button, in the order the
            // designer adds them.
            switch (e.Button.Index)
            {
                case 0:
                    comboBoxEditRes1DInputFile.Properties.Items.Clear();
                    var resultManagerService = _presenter.WorkItem.Services.Get<IResultManagerService>();
                    // Lists only the opened time-series files whose extension equals ".res1d"
                    // exactly; the comparison is case-sensitive, so ".RES1D" is not matched.
                    var files = resultManagerService.GetAllTsFilesOpened().Where(f => new FileInfo(f.FilePath).Extension == ".res1d").ToList();
                    comboBoxEditRes1DInputFile.Properties.Items.AddRange(files);
                    comboBoxEditRes1DInputFile.ShowPopup();
                    break;
                case 1:
                    using (var openDialog = new OpenFileDialog())
                    {
                        openDialog.Filter = Resources.FileFilterRes1D;
                        // Cancelling returns before ValidateBoundaryConditions, so the tab state
                        // is left unchanged.
                        if (openDialog.ShowDialog() != DialogResult.OK) return;
                        var fileName = openDialog.FileName;
                        comboBoxEditRes1DInputFile.EditValue = fileName;
                        comboBoxEditRes1DInputFile.SelectedItem = fileName;
                        comboBoxEditRes1DInputFile.ToolTip = fileName;
                        _presenter.BoundaryConditions.Res1DInputFileName = fileName;
                        ValidateRes1DInputFile();
                    }
                    break;
            }
            ValidateBoundaryConditions();
        }

        /// <summary>
        /// Checks that every boundary node and upstream edge of each target that is on appears in
        /// the result file. Missing IDs are sorted and joined as "id; id"; for example, missing N7
        /// and N2 give "N2; N7" after the pattern text. On any miss the user is warned and the file
        /// name is cleared. An empty file name skips the check entirely.
        /// </summary>
        private void ValidateRes1DInputFile()
        {
            if (!string.IsNullOrEmpty(_presenter.BoundaryConditions.Res1DInputFileName))
            {
                // The node and edge lists for every target that is on must already have been set
                // by a clip, because Except is called on them below.
                var nodeIdsInRes1D = SubmodelManagerHelper.GetNodeIds(_presenter.BoundaryConditions.Res1DInputFileName);
                var linkIdsInRes1D = SubmodelManagerHelper.GetLinkIds(_presenter.BoundaryConditions.Res1DInputFileName);
                var nodeMessage = string.Empty;
                var linkMessage = string.Empty;

                var notFoundNodeIds = new List<string>();
                if (_presenter.CreateDatabase1)
                {
                    notFoundNodeIds.AddRange(_presenter.UpstreamNodes1.Except(nodeIdsInRes1D));
                    notFoundNodeIds.AddRange(_presenter.DownstreamNodes1.Except(nodeIdsInRes1D));
                }
                if (_presenter.CreateDatabase2)
                {
                    notFoundNodeIds.AddRange(_presenter.UpstreamNodes2.Except(nodeIdsInRes1D));
                    notFoundNodeIds.AddRange(_presenter.DownstreamNodes2.Except(nodeIdsInRes1D));
                }
                if (notFoundNodeIds.Any())
                {
                    notFoundNodeIds.Sort();
                    nodeMessage = notFoundNodeIds.Aggregate(Resources.SubmodelManagerRes1dMissingNodesPattern + " ", (current, nodeId) => current + nodeId + "; ");
                    // Removes the trailing "; " left by the last Aggregate step.
                    nodeMessage = nodeMessage.Substring(0, nodeMessage.Length - 2);
                }

                var notFoundLinkIds = new List<string>();
                if (_presenter.CreateDatabase1)
                {
                    notFoundLinkIds.AddRange(_presenter.UpstreamEdges1.Except(linkIdsInRes1D));
                }
                if (_presenter.CreateDatabase2)
                {
                    notFoundLinkIds.AddRange(_presenter.UpstreamEdges2.Except(linkIdsInRes1D));
                }
                if (notFoundLinkIds.Any())
                {
                    notFoundLinkIds.Sort();
                    linkMessage = notFoundLinkIds.Aggregate(Resources.SubmodelManagerRes1dMissingLinksPattern + " ", (current, linkId) => current + linkId + "; ");
                    linkMessage = linkMessage.Substring(0, linkMessage.Length - 2);
                }

                var valid = !notFoundNodeIds.Any() && !notFoundLinkIds.Any();
                if (!valid)
                {
                    var msg = string.Empty;
                    if (notFoundNodeIds.Any())
                        msg += nodeMessage + "\n\n";
                    if (notFoundLinkIds.Any())
                        msg += linkMessage + "\n\n";
                    msg += Resources.SubmodelManagerRes1dWrong;
                    BeginInvoke((MethodInvoker)(() => XtraMessageBox.Show(this, msg, Resources.SubmodelManagerTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning)));
                    // Clearing the name also makes ValidateBoundaryConditions fail its non-empty
                    // check, not just the _validRes1D check.
                    _presenter.BoundaryConditions.Res1DInputFileName = string.Empty;
                    comboBoxEditRes1DInputFile.EditValue = string.Empty;
                }
                _validRes1D = valid;
            }
        }

        private void comboBoxEditRes1DInputFile_SelectedValueChanged(object sender, EventArgs e)
        {
            // SelectedItem is dereferenced without a check, so this assumes an item is selected
            // when the event fires.
            var selected = comboBoxEditRes1DInputFile.SelectedItem.ToString();
            comboBoxEditRes1DInputFile.ToolTip = selected;
	        _presenter.BoundaryConditions.Res1DInputFileName = selected;
            ValidateRes1DInputFile();
            ValidateBoundaryConditions();
        }

        /// <summary>
        /// Picks the first time-series output file. A path equal to the second file, ignoring case
        /// (for example "A.DFS0" and "a.dfs0"), is rejected and both the editor and the presenter
        /// value are cleared.
        /// </summary>
        private void buttonEditTimeSeriesFile1_Buttons_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            using (var saveDialog = new SaveFileDialog())
            {
                saveDialog.Filter = Resources.FileFilterDfs0;
                if (saveDialog.ShowDialog() != DialogResult.OK) return;
                var fileName = saveDialog.FileName;
                if (String.Equals(fileName, _presenter.BoundaryConditions.Dfs0ResultFileName2, StringComparison.OrdinalIgnoreCase))
                {
                    BeginInvoke((MethodInvoker)(() => XtraMessageBox.Show(this, Resources.SubmodelManagerDfs0DifferentName, Resources.SubmodelManagerTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning)));
                    ((ButtonEdit)sender).EditValue = string.Empty;
                    _presenter.BoundaryConditions.Dfs0ResultFileName1 = string.Empty;
                }
                else
                {
                    ((ButtonEdit) sender).EditValue = fileName;
	                _presenter.BoundaryConditions.Dfs0ResultFileName1 = fileName;
				}
                ((ButtonEdit) sender).ToolTip = ((ButtonEdit) sender).EditValue.ToString();
                ValidateBoundaryConditions();
            }
        }

        /// <summary>
        /// Mirror of the first time-series picker, rejecting a path that matches the first file
        /// ignoring case.
        /// </summary>
        private void buttonEditTimeSeriesFile2_Buttons_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            using (var saveDialog = new SaveFileDialog())
            {
                saveDialog.Filter = Resources.FileFilterDfs0;
                if (saveDialog.ShowDialog() != DialogResult.OK) return;
                var fileName = saveDialog.FileName;
                if (string.Equals(fileName, _presenter.BoundaryConditions.Dfs0ResultFileName1, StringComparison.OrdinalIgnoreCase))
                {
                    BeginInvoke((MethodInvoker)(() => XtraMessageBox.Show(this, Resources.SubmodelManagerDfs0DifferentName, Resources.SubmodelManagerTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning)));
                    ((ButtonEdit)sender).EditValue = string.Empty;
                    _presenter.BoundaryConditions.Dfs0ResultFileName2 = string.Empty;
                }
                else
                {
                    ((ButtonEdit)sender).EditValue = fileName;
                    _presenter.BoundaryConditions.Dfs0ResultFileName2 = fileName;
                }
                ((ButtonEdit)sender).ToolTip = ((ButtonEdit)sender).EditValue.ToString();
                ValidateBoundaryConditions();
            }
        }

        /// <summary>
        /// Generates boundary conditions for each target that is on, using that target's data
        /// source, its node and edge lists from the last clip, and its own time-series file.
        /// Executed is then set to true.
        /// </summary>
        private void simpleButtonGenerateBoundaryConditions_Click(object sender, EventArgs e)
        {
            SplashScreenManager.ShowForm(this, typeof(ReportingWaitForm), true, true);
            SplashScreenManager.Default.SetWaitFormDescription(Resources.SubmodelManagerBoundaryConditionsProgress);
            var stopwatch = new Stopwatch();
            stopwatch.Start();

            if (_presenter.CreateDatabase1)
                _presenter.GenerateBoundaryConditions(_presenter.TargetDatabase1, _presenter.UpstreamEdges1, _presenter.UpstreamNodes1, _presenter.DownstreamNodes1, _presenter.BoundaryConditions.Dfs0ResultFileName1);
            if (_presenter.CreateDatabase2)
                _presenter.GenerateBoundaryConditions(_presenter.TargetDatabase2, _presenter.UpstreamEdges2, _presenter.UpstreamNodes2, _presenter.DownstreamNodes2, _presenter.BoundaryConditions.Dfs0ResultFileName2);

            stopwatch.Stop();
            SplashScreenManager.CloseForm(false);
	        _presenter.BoundaryConditions.Executed = true;
            var message = string.Format(Resources.SubmodelManagerBoundaryConditionsStatusPattern, stopwatch.ElapsedMilliseconds / 1000.0);
            _presenter.WorkItem.EventTopics["StatusUpdate"].Fire(this, new StatusInfoEventArgs(message, false, TraceEventType.Information), null, PublicationScope.Global);
            // The split report is offered only when split issues exist, with Yes as the default
            // button.
            if (_presenter.SplitIssuesExist && XtraMessageBox.Show(this, Resources.SubmodelManagerClipCreateReportQuestion, Resources.SubmodelManagerTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                _presenter.ReportSplit(true);
            }
        }

        private void checkEditBoundaryConditions_CheckedChanged(object sender, EventArgs e)
        {
            var setup = ((CheckEdit) sender).Checked;
            _presenter.BoundaryConditions.Setup = setup;
            comboBoxEditRes1DInputFile.Enabled = setup;
            // Each time-series picker is enabled only when boundary conditions are on and its
            // target is being created.
            buttonEditTimeSeriesFile1.Enabled = setup && _presenter.CreateDatabase1;
            buttonEditTimeSeriesFile2.Enabled = setup && _presenter.CreateDatabase2;
            ValidateBoundaryConditions();
        }

        private void lookUpEditPolygon_CustomDisplayText(object sender, CustomDisplayTextEventArgs e)
        {
            var data = e.Value as DataRowView;
            if (data != null)
            {
                var columnName = data.Row.Table.Columns[0].ColumnName;
                // Shows the 1-based record number, the first column's name and its value; for
                // example, the third row shows record 3.
                e.DisplayText = string.Format(Resources.SubmodelManagerShapePattern, data.Row.Table.Rows.IndexOf(data.Row) + 1, columnName, data.Row[0]);
            }
        }

        private void ValidatePolygon()
        {
            // A polygon counts as selected only when both a layer name and a non-negative record
            // index are set.
            _validPolygon = _presenter.PolygonBackgroundLayer != null && _presenter.PolygonRecordIndex > -1;
            tabControl.SetTabPageState(tabPageSelection, _validPolygon ? TabControlDX.TabPageState.Ok : TabControlDX.TabPageState.Information);
            tsbCreate.Enabled = _validDatabase1 && _validDatabase2 && _validPolygon;
            // Changing the selection makes the last clip out of date, so its report and the
            // boundary-conditions tab are disabled.
            tsbReport0.Enabled = false;
            tabControl.SetTabPageState(tabPageBoundaryConditions, TabControlDX.TabPageState.Disabled);
        }

        private void TabControl_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            if (OnTabChanged == null)
                return;
            // TabIndex values 0 to 3 map to the four subtitles; any other value sends an empty
            // subtitle.
            switch (e.Page.TabIndex)
            {
                case 0:
                    OnTabChanged(sender, Resources.SubmodelManagerSubTitleDatabase1);
                    break;
                case 1:
                    OnTabChanged(sender, Resources.SubmodelManagerSubTitleDatabase2);
                    break;
                case 2:
                    OnTabChanged(sender, Resources.SubmodelManagerSubTitleSelection);
                    break;
                case 3:
                    OnTabChanged(sender, Resources.SubmodelManagerSubTitleBoundaryConditions);
                    break;
                default:
                    OnTabChanged(sender, string.Empty);
                    break;
            }
        }

        private void tsbReport_Click(object sender, EventArgs e)
        {
            // The boundary-conditions tab's report passes true, while the selection tab's report
            // below passes false.
            _presenter.ReportSplit(true);
        }

        private void tsbReport0_Click(object sender, EventArgs e)
        {
            _presenter.ReportSplit(false);
        }

        private void SubmodelExtractionToolControl_Leave(object sender, EventArgs e)
        {
            // Runs whenever focus leaves this control.
            _presenter.Shutdown();
        }

        #endregion                        
    }
}
