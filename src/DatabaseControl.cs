/*
 * A user control that edits one ProjectModuleSelectionData in place. The type combo box picks
 * SQLite or SQL Server and shows the matching panel. Every editor change copies all fields back
 * into the held object and raises OnDataChanged. Assigning ProjectData loads the editors with the
 * change handlers muted, and the test button checks the server settings through DatasourceHelper.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using LANNOLOR.Amelia.DataModule.Services.DataSource;
using LANNOLOR.Amelia.ProjectNodeData.Interface;
using LANNOLOR.Amelia.ProjectNodeData.SetupCommon;
using LANNOLOR.Amelia.Tools.SubmodelManagerUI.Properties;

namespace LANNOLOR.Amelia.Tools.SubmodelManagerUI
{
    /// <summary>
    /// Edits the connection of one database: a SQLite file, or a database on a server.
    /// </summary>
    public partial class DatabaseControl : UserControl
    {
        /// <summary>
        /// The order must match the combo box items added in InitializeComponent (SQLite, then SQL
        /// Server), because the selected index is used as the position in this array.
        /// </summary>
        private static readonly DBTypes[] DatabaseTypes = { DBTypes.SQLITE, DBTypes.MSSQLSERVER };
        private ProjectModuleSelectionData _projectData = new ProjectModuleSelectionData();
        /// <summary>
        /// True while the ProjectData setter fills the editors. Each Text assignment fires a
        /// handler that reads every editor at once, so without this flag the editors not yet loaded
        /// would overwrite the new data with their previous values.
        /// </summary>
        private bool _updating;

        public DatabaseControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Raised on every change of the edited data, and when ProjectData is set.
        /// </summary>
        public event EventHandler OnDataChanged;

        public CloneDatabasePresenter Presenter { get; set; }

        /// <summary>
        /// When set, the file browser asks for a new file to save; otherwise for one to open.
        /// </summary>
        public bool CreateNewDatabase { get; set; }

        public ProjectModuleSelectionData ProjectData
        {
            get { return _projectData; }
            set
            {
                _projectData = value ?? new ProjectModuleSelectionData();
                _updating = true;
                // A DBType missing from DatabaseTypes, such as NONE, gives index -1, which leaves
                // the combo box empty and both panels hidden.
                comboBoxEditType.SelectedIndex = Array.IndexOf(DatabaseTypes, _projectData.DBType);
                textEditServer.Text = _projectData.ServerName;
                // The invariant culture matches the parse in Field_EditValueChanged, so the port
                // round-trips the same way under any locale.
                textEditPort.Text = _projectData.Port.ToString(CultureInfo.InvariantCulture);
                textEditUser.Text = _projectData.UserName;
                textEditPassword.Text = _projectData.Password;
                textEditDatabase.Text = _projectData.DBName;
                buttonEditFile.Text = _projectData.DBFilePath;
                _updating = false;
                // Layout and event are triggered here because both handlers returned early while
                // _updating was set.
                UpdateLayout();
                RaiseDataChanged();
            }
        }

        private void UpdateLayout()
        {
            // Both panels sit at the same location, so at most one is shown; for NONE neither is.
            panelServer.Visible = _projectData.DBType == DBTypes.MSSQLSERVER;
            panelFile.Visible = _projectData.DBType == DBTypes.SQLITE;
        }

        private void RaiseDataChanged()
        {
            OnDataChanged?.Invoke(this, EventArgs.Empty);
        }

        private void ComboBoxEditType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_updating)
                return;
            _projectData.DBType = comboBoxEditType.SelectedIndex < 0 ? DBTypes.NONE : DatabaseTypes[comboBoxEditType.SelectedIndex];
            UpdateLayout();
            RaiseDataChanged();
        }

        private void Field_EditValueChanged(object sender, EventArgs e)
        {
            if (_updating)
                return;
            int port;
            _projectData.ServerName = textEditServer.Text;
            // A port that does not parse as an invariant integer, including an empty box, becomes
            // 0: "1433" stores 1433, "14a" stores 0.
            _projectData.Port = int.TryParse(textEditPort.Text, NumberStyles.Integer, CultureInfo.InvariantCulture, out port) ? port : 0;
            _projectData.UserName = textEditUser.Text;
            _projectData.Password = textEditPassword.Text;
            _projectData.DBName = textEditDatabase.Text;
            _projectData.DBFilePath = buttonEditFile.Text;
            RaiseDataChanged();
        }

        private void ButtonEditFile_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // The cast gives both branches of the conditional the common type FileDialog.
            using (FileDialog dialog = CreateNewDatabase ? (FileDialog) new SaveFileDialog() : new OpenFileDialog())
            {
                dialog.Filter = Resources.FileFilterSqlite;
                dialog.FileName = buttonEditFile.Text;
                // Accepting the dialog sets the editor text, which fires Field_EditValueChanged
                // and so stores the path; cancelling changes nothing.
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    buttonEditFile.Text = dialog.FileName;
            }
        }

        private void SimpleButtonTest_Click(object sender, EventArgs e)
        {
            string error;
            // Only server, port, user and password are passed; on failure the returned error text
            // is shown as a warning.
            if (DatasourceHelper.TestConnectionDefaultDatabase(_projectData.ServerName, _projectData.Port, _projectData.UserName, _projectData.Password, out error))
                XtraMessageBox.Show(this, Resources.SubmodelManagerDatabaseConnectionSucceed, Resources.SubmodelManagerTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                XtraMessageBox.Show(this, error, Resources.SubmodelManagerTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
