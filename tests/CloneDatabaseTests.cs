using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraSplashScreen;
using LANNOLOR.Amelia.DataModule.Services.DataSource;
using LANNOLOR.Amelia.DataModule.Services.DataTables;
using LANNOLOR.Amelia.Infrastructure.Interface;
using LANNOLOR.Amelia.ProjectLoaderPFS.Interface.Service;
using LANNOLOR.Amelia.ProjectNodeData.Interface;
using LANNOLOR.Amelia.ProjectNodeData.SetupCommon;
using LANNOLOR.Amelia.Tools.SubmodelManagerUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Xunit;
using static Tests.HostFixture;

namespace Tests
{
    /// <summary>
    /// Each test builds its own HostFixture in a using block, so the project files and
    /// host.Messages start empty and are disposed when the test ends.
    /// </summary>
    public class CloneDatabaseTests
    {

        /// <summary>
        /// The module goes into the root work item first, so the form is created in the module's
        /// own work item.
        /// </summary>
        private static CloneDatabaseForm ShowForm(HostFixture host)
        {
            var module = host.RootWorkItem.Items.AddNew<SubmodelManagerModule>();
            var form = module.WorkItem.Items.AddNew<CloneDatabaseForm>();
            form.Show();
            return form;
        }

        /// <summary>
        /// The target is set on the form's database control before the click, so OK validates and
        /// uses it. Application.DoEvents runs pending window messages before the caller asserts on
        /// the form.
        /// </summary>
        private static void ClickOk(CloneDatabaseForm form, ProjectModuleSelectionData target)
        {
            Field<DatabaseControl>(form, "databaseControl1").ProjectData = target;
            Field<SimpleButton>(form, "simpleButtonOK").PerformClick();
            Application.DoEvents();
        }

        /// <summary>
        /// Opens the database through a fresh container. The MUIDs are sorted, so the asserts do
        /// not depend on the order rows are stored in.
        /// </summary>
        private static List<string> Rows(ProjectModuleSelectionData database, string table)
        {
            var tables = new DataTableContainer { DataSource = DatasourceHelper.AsDataSource(database) };
            return tables[table].GetMUIDs().OrderBy(m => m).ToList();
        }

        [Fact]
        public void OkClonesTheProjectIntoANewSqliteFileReportsTheTimeAndCloses()
        {
            using (var host = new HostFixture())
            {
                var log = new TextBox { Multiline = true };
                ((LogService)host.RootWorkItem.Services.Get<ILogService>()).View = log;
                // Subscribing before the click matters, because only messages fired after this
                // call are caught.
                var status = Extract.Status(host);
                var undo = (AmlUndoRedoManager)host.RootWorkItem.Services.Get<IAmlUndoRedoManager>();
                // One undo step is recorded so the later UndoCount of 0 shows that cloning empties
                // the undo history.
                undo.Record("moved N1");
                // The warning is switched off so the test can require that host.Messages stays
                // empty.
                host.RootWorkItem.Services.Get<IProjectFileOperations>().ProjectRootNodeData.GlobalOptions.ShowWarningOnScenarioChange = false;
                var form = ShowForm(host);
                var target = new ProjectModuleSelectionData { DBType = DBTypes.SQLITE, DBFilePath = host.PathOf("clone.sqlite") };

                ClickOk(form, target);

                Assert.Equal(new[] { "N1", "N2", "N3", "N4", "N5" }, Rows(target, "msm_Node"));
                Assert.Equal(new[] { "L1", "L2", "L3", "L4" }, Rows(target, "msm_Link"));
                Assert.Equal(new[] { "B1" }, Rows(target, "msm_BBoundary"));
                // There must be exactly one status message. The pattern accepts a dot or a comma
                // in the seconds, so it holds under any culture.
                Assert.Matches(@"^Database copied in [\d.,]+ seconds\.$", Assert.Single(status));
                Assert.Contains(status[0], log.Text);
                Assert.Equal(0, undo.UndoCount);
                Assert.Empty(host.Messages);
                Assert.True(form.IsDisposed);
            }
        }

        [Fact]
        public void InvalidSqliteTargetsShowTheErrorAndKeepTheDialogOpen()
        {
            using (var host = new HostFixture())
            {
                var form = ShowForm(host);

                // Three rejected targets in turn: an empty path, the open project's own file, and
                // a folder that does not exist. Each one must leave the same dialog open for the
                // next click.
                ClickOk(form, new ProjectModuleSelectionData { DBType = DBTypes.SQLITE, DBFilePath = "" });
                ClickOk(form, new ProjectModuleSelectionData { DBType = DBTypes.SQLITE, DBFilePath = host.PathOf("project.sqlite") });
                ClickOk(form, new ProjectModuleSelectionData { DBType = DBTypes.SQLITE, DBFilePath = host.PathOf("no-folder/clone.sqlite") });

                Assert.Equal(3, host.Messages.Count);
                Assert.Equal("The SQLite database file path is empty.", host.Messages[0]);
                Assert.StartsWith("The source and the target are the same database", host.Messages[1]);
                Assert.Contains("no-folder", host.Messages[2]);
                // A rejected target must not leave a splash screen behind.
                Assert.Null(SplashScreenManager.Default);
                Assert.True(form.Visible);
                form.Close();
            }
        }

        [Fact]
        public void ServerTargetNeedsAnAnsweringServerAndAsksBeforeItOverwrites()
        {
            using (var host = new HostFixture())
            {
                var form = ShowForm(host);
                var target = new ProjectModuleSelectionData { DBType = DBTypes.MSSQLSERVER, ServerName = "srv", DBName = "copy" };
                // In this fixture a server database is this file under servers/<server>. Until its
                // folder exists, the server does not answer.
                var file = Path.Combine(host.Folder, "servers", "srv", "copy.sqlite");

                ClickOk(form, target);
                Assert.StartsWith("The server srv does not answer", Assert.Single(host.Messages));

                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, "old");
                // Answering No must keep the old file untouched and the dialog open.
                host.Answer = DialogResult.No;
                ClickOk(form, target);
                Assert.Equal("The database 'copy' exists already. Do you want to overwrite it?", host.Messages[1]);
                Assert.Equal("old", File.ReadAllText(file));
                Assert.True(form.Visible);

                host.Answer = DialogResult.Yes;
                ClickOk(form, target);
                // The third message is the overwrite question again, this time answered Yes.
                Assert.Equal(3, host.Messages.Count);
                Assert.Equal(new[] { "N1", "N2", "N3", "N4", "N5" }, Rows(target, "msm_Node"));
                Assert.Equal(25832, new BaseDataSource(target).SRID);
                Assert.True(form.IsDisposed);
            }
        }
    }
}
