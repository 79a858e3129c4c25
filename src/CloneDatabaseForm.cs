/*
 * Copies the open project's database into a target database chosen in the embedded database
 * control. Injection through the Presenter property links the presenter to the form and prefills
 * the target with the current project's server, port and credentials. Pressing OK runs a fixed
 * order: validate the target, check it against the project's current connection, and for SQL
 * Server test the server and ask before overwriting an existing database. It then clears the
 * undo/redo history and copies behind a wait form. On success the elapsed time is published as a
 * status update and logged, and the form closes; after any error it stays open.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraSplashScreen;
using LANNOLOR.Amelia.DataModule.Interface.Services;
using LANNOLOR.Amelia.DataModule.Services.DataSource;
using LANNOLOR.Amelia.Infrastructure.Interface;
using LANNOLOR.Amelia.ProjectLoaderPFS.Interface.Service;
using LANNOLOR.Amelia.ProjectNodeData.Interface;
using LANNOLOR.Amelia.ProjectNodeData.ProjectCommon;
using LANNOLOR.Amelia.ProjectNodeData.SetupCommon;
using LANNOLOR.Amelia.SharedComponents.Forms;
using LANNOLOR.Amelia.Tools.ReportingUI;
using LANNOLOR.Amelia.Tools.SubmodelManager;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.ObjectBuilder;
using LANNOLOR.Amelia.Tools.SubmodelManagerUI.Properties;

namespace LANNOLOR.Amelia.Tools.SubmodelManagerUI
{
    public partial class CloneDatabaseForm : XtraForm, ICloneDatabase
    {
        /// <summary>
        /// Set once through the Presenter property; the click handler and every interface member
        /// dereference it, so the form must not be used before injection has run.
        /// </summary>
        private CloneDatabasePresenter _presenter;

        public CloneDatabaseForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// [CreateNew] asks the ObjectBuilder injection to build a fresh presenter and assign it
        /// here. The setter points the presenter back at this view, fetches the log service from
        /// the root work item and shares the presenter with the database control.
        /// </summary>
        [CreateNew]
        public CloneDatabasePresenter Presenter
        {
            set
            {
                _presenter = value;

                _presenter.View = this;
                _presenter.LogService = _presenter.WorkItem.RootWorkItem.Services.Get<ILogService>();

                databaseControl1.Presenter = _presenter;

                var projectService = _presenter.WorkItem.RootWorkItem.Services.Get<IProjectFileOperations>(true);
                // Replaces the designer's placeholder data with the current project's type,
                // server, port, user and password. CreateNewDB is set and the name and file path
                // stay empty, so the user supplies the new database.
                databaseControl1.ProjectData = new ProjectModuleSelectionData
                                                {
                                                    DBType = projectService.ProjectRootNodeData.ModuleData.DBType,
                                                    ServerName = projectService.ProjectRootNodeData.ModuleData.ServerName,
                                                    Port = projectService.ProjectRootNodeData.ModuleData.Port,
                                                    UserName = projectService.ProjectRootNodeData.ModuleData.UserName,
                                                    Password = projectService.ProjectRootNodeData.ModuleData.Password,
                                                    CreateNewDB = true
                                                };
            }
        }

        /// <summary>
        /// These ICloneDatabase members hand each call straight to the presenter.
        /// </summary>
        public bool Validate(ProjectModuleSelectionData target, out string error)
        {
            return _presenter.Validate(target, out error);
        }

        public bool ValidateSelfReflection(ProjectModuleSelectionData source, ProjectModuleSelectionData target, out string error)
        {
            return _presenter.ValidateSelfReflection(source, target, out error);
        }

        public IDataSource CreateDatabase(ProjectModuleSelectionData projectModuleSelectionData, int srid, out string error)
        {
            return _presenter.CreateDatabase(projectModuleSelectionData, srid, out error);
        }

        public void CopyDatabase(BaseDataSource source, BaseDataSource target)
        {
            _presenter.CopyDatabase(source, target);
        }

        private void SimpleButtonOK_Click(object sender, EventArgs e)
        {
            string error;
            // The SRID of the open data source is read up front and later handed to
            // CreateDatabase, so a newly created target uses the same SRID as the source.
            var dataContainer = _presenter.WorkItem.Services.Get<IDataTableContainer>(true);
            var srid = dataContainer.DataSource.SRID;

            // The control's ProjectData has to be a ProjectModuleSelectionData; anything else ends
            // the click with an exception.
            if (!(databaseControl1.ProjectData is ProjectModuleSelectionData target))
                throw new Exception();

            // Success is judged by whether an error message came back rather than by the return
            // value; a non-empty error stops the click.
            _presenter.Validate(target, out error);

            if (!string.IsNullOrEmpty(error))
            {
                // Error boxes are posted with BeginInvoke, so they appear after this handler has
                // returned to the message loop; the return right after leaves the form open for
                // another try.
                BeginInvoke((MethodInvoker) (() => XtraMessageBox.Show(this, error, Resources.CloneDatabaseTitle, MessageBoxButtons.OK, MessageBoxIcon.Error)));
                return;
            }

            var projectService = _presenter.WorkItem.RootWorkItem.Services.Get<IProjectFileOperations>(true);

            // Checks the target against the project's current connection data; a false result
            // shows the message and stops before anything is changed.
            if (!_presenter.ValidateSelfReflection(projectService.ProjectRootNodeData.ModuleData, target, out error))
            {
                BeginInvoke((MethodInvoker) (() => XtraMessageBox.Show(this, error, Resources.CloneDatabaseTitle, MessageBoxButtons.OK, MessageBoxIcon.Error)));
                return;
            }

            // SQL Server targets get two more checks before anything changes: the server must
            // accept the given credentials, and an existing database of that name needs the user's
            // consent.
            if (target.DBType == DBTypes.MSSQLSERVER)
            {
                //Test if connection exsits by trying to connect to master database
                if (!DatasourceHelper.TestConnectionDefaultDatabase(target.ServerName, target.Port, target.UserName, target.Password, out error))
                {
                    BeginInvoke((MethodInvoker) (() => XtraMessageBox.Show(this, error, Resources.CloneDatabaseTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning)));
                    return;
                }

                // This question is shown synchronously because its answer decides whether to go
                // on; any answer but Yes ends the click without changes.
                if (DatasourceHelper.Exists(target, out error))
                {
                    var text = string.Format(Resources.CloneDatabaseOverwritePattern, target.DBName);
                    var dialogResult = XtraMessageBox.Show(this, text, Resources.CloneDatabaseTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                    if (dialogResult != DialogResult.Yes)
                        return;
                }

                // Here error holds whatever Exists reported, so a failed existence check stops the
                // click even after the user agreed to overwrite.
                if (!string.IsNullOrEmpty(error))
                {
                    BeginInvoke((MethodInvoker) (() => XtraMessageBox.Show(this, error, Resources.CloneDatabaseTitle, MessageBoxButtons.OK, MessageBoxIcon.Error)));
                    return;
                }
            }

            // Up to here the handler has only checked; from here the project state changes. A
            // non-empty undo or redo history is cleared before copying.
            var undoRedoManager = _presenter.WorkItem.Services.Get<IAmlUndoRedoManager>(true);

            if (undoRedoManager.UndoCount > 0 || undoRedoManager.RedoCount > 0)
            {
                var fileOperations = _presenter.WorkItem.Services.Get<IProjectFileOperations>(true);
                var options = fileOperations.ProjectRootNodeData.GlobalOptions;

                // Ticking the dialog's checkbox sets ShowWarningOnScenarioChange to false for
                // later clones. Only an explicit No aborts; any other result goes on to clear the
                // buffer, and with the warning off it is cleared without asking.
                if (options.ShowWarningOnScenarioChange)
                {
                    var dialog = new YesNoDoNotShowAgainForm {MessageText = Resources.CloneDatabaseClearBufferQuestion};
                    var dialogResult = dialog.ShowDialog();
                    options.ShowWarningOnScenarioChange = !dialog.CheckboxIsChecked;
                    dialog.Dispose();

                    if (dialogResult == DialogResult.No)
                        return;
                }

                undoRedoManager.ClearUndoRedoBuffer();
            }


            var errorOccured = false;

            // The wait form covers the copy, which runs synchronously inside this handler; it is
            // closed before any result is reported.
            SplashScreenManager.ShowForm(this, typeof(ReportingWaitForm), true, true);
            SplashScreenManager.Default.SetWaitFormDescription(Resources.CloneDatabaseCopyProgress);

            var stopwatch = new Stopwatch();
            stopwatch.Start();

            if (projectService.ProjectRootNodeData.ModuleData.DBType == target.DBType)
            {
                IDataSource targetDataSource;

                switch (target.DBType)
                {
                    case DBTypes.MSSQLSERVER:
                        // Only when server, user, password and port all match does the open data
                        // source clone itself under target.DBName on the same server; a mismatch
                        // in any of them takes the create-and-copy route in the else branch.
                        if (string.Equals(projectService.ProjectRootNodeData.ModuleData.ServerName, target.ServerName, StringComparison.InvariantCultureIgnoreCase)
                            && string.Equals(projectService.ProjectRootNodeData.ModuleData.UserName, target.UserName, StringComparison.InvariantCultureIgnoreCase)
                            && string.Equals(projectService.ProjectRootNodeData.ModuleData.Password, target.Password, StringComparison.InvariantCultureIgnoreCase)
                            && projectService.ProjectRootNodeData.ModuleData.Port == target.Port)
                        {
                            //Same server, user and port, but different database name
                            try
                            {
                                dataContainer.DataSource.CloneDatabase(target.DBName);
                            }
                            catch (Exception ex)
                            {
                                BeginInvoke((MethodInvoker) (() => XtraMessageBox.Show(this, ex.Message, Resources.CloneDatabaseTitle, MessageBoxButtons.OK, MessageBoxIcon.Error)));
                                errorOccured = true;
                            }
                        }
                        else
                        {
                            // CreateDatabase returns null on failure with the reason in error;
                            // break leaves the switch without copying.
                            targetDataSource = CreateDatabase(target, srid, out error); 
                            if (targetDataSource == null)
                            {
                                BeginInvoke((MethodInvoker) (() => XtraMessageBox.Show(this, error, Resources.CloneDatabaseTitle, MessageBoxButtons.OK, MessageBoxIcon.Error)));
                                errorOccured = true;
                                break;
                            }

                            CopyDatabase((BaseDataSource) dataContainer.DataSource, (BaseDataSource) targetDataSource);
                        }
                        break;

                    // For SQLite the clone goes to target.DBFilePath instead of a database name.
                    case DBTypes.SQLITE:
                        try
                        {
                            dataContainer.DataSource.CloneDatabase(target.DBFilePath);
                        }
                        catch (Exception ex)
                        {
                            BeginInvoke((MethodInvoker) (() => XtraMessageBox.Show(this, ex.Message, Resources.CloneDatabaseTitle, MessageBoxButtons.OK, MessageBoxIcon.Error)));
                            errorOccured = true;
                        }
                        break;
                }
            }
            else
            {
                // When source and target types differ, the target is always created fresh with the
                // source SRID and then filled by CopyDatabase.
                var targetDataSource = CreateDatabase(target, srid, out error);

                if (targetDataSource != null)
                {
                    CopyDatabase((BaseDataSource) dataContainer.DataSource, (BaseDataSource) targetDataSource);
                }
                else
                {
                    BeginInvoke((MethodInvoker) (() => XtraMessageBox.Show(this, error, Resources.CloneDatabaseTitle, MessageBoxButtons.OK, MessageBoxIcon.Error)));
                    errorOccured = true;
                }
            }
            

            stopwatch.Stop();

            SplashScreenManager.CloseForm(false);

            if (!errorOccured)
            {
                // Elapsed time is reported in seconds: 2500 ms gives 2.5.
                var statusMessage = string.Format(Resources.CloneDatabaseCopyStatusPattern, stopwatch.ElapsedMilliseconds / 1000.0);
                // The status text goes both to global StatusUpdate subscribers and to the log view
                // before the dialog closes.
                _presenter.WorkItem.EventTopics["StatusUpdate"].Fire(this, new StatusInfoEventArgs(statusMessage, false, TraceEventType.Information, -1, 100), null, PublicationScope.Global);
                _presenter.LogService.AddToView(statusMessage, TraceEventType.Information);
                Close();
            }
        }
    }
}
