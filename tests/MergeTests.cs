/*
 * Covers merging the two submodels that a split produces. Submodels.Split repeats the Extract
 * tab's steps on a presenter: it copies the project twice, clips the copies inside and outside
 * polygon 0, feeds each part's downstream cut in as an upstream node of the other, and generates
 * boundary conditions into one dfs0 file per part. Merge then joins sub1 and sub2 into
 * merged.sqlite. Read opens a container on one database for a single callback and always closes it
 * again. Private reaches designer fields and non-public members by name. The tests cover the
 * merged rows, the recorded MUID clashes, and the Merge tab's source validation and boundary
 * removal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using Host;
using LANNOLOR.Amelia.DataModule.Interface.Services;
using LANNOLOR.Amelia.DataModule.Services.DataSource;
using LANNOLOR.Amelia.DataModule.Services.DataTables;
using LANNOLOR.Amelia.ProjectNodeData.Interface;
using LANNOLOR.Amelia.ProjectNodeData.SetupCommon;
using LANNOLOR.Amelia.SharedComponents.UserControls;
using LANNOLOR.Amelia.Tools.SubmodelManager;
using LANNOLOR.Amelia.Tools.SubmodelManagerUI;
using Xunit;
using static Tests.HostFixture;
using Candidate = LANNOLOR.Amelia.Tools.SubmodelManager.SubmodelManagerHelper.BoundaryRemoveCandidates;

namespace Tests
{
    /// <summary>The two submodel databases the Extract tab makes from the sample, with their boundary conditions.</summary>
    internal static class Submodels
    {
        /// <summary>
        /// Leaves sub1.sqlite, sub2.sqlite and their dfs0 files in the host folder, and returns the
        /// presenter with its targets, cuts and boundary settings filled in, ready for Merge or for
        /// a report.
        /// </summary>
        public static SubmodelManagerPresenter Split(HostFixture host)
        {
            var p = host.RootWorkItem.Items.AddNew<SubmodelManagerPresenter>();
            // The layer and the record index are set on the presenter as well as being used for
            // the polygon, so later steps such as the split report can read them.
            p.PolygonBackgroundLayer = Example.Layer(host.Folder);
            p.PolygonRecordIndex = 0;
            var polygon = DatasourceHelper.GetPolygonShape(p.PolygonBackgroundLayer, 0);
            p.TargetDatabase1 = Copy(p, host.PathOf("sub1.sqlite"));
            p.TargetDatabase2 = Copy(p, host.PathOf("sub2.sqlite"));
            // The same polygon clips both copies: TargetDatabase1 keeps what intersects it and
            // TargetDatabase2 keeps the rest.
            p.ClipSubmodel(p.TargetDatabase1, polygon, out var edges1, out var up1, out var down1, true);
            p.ClipSubmodel(p.TargetDatabase2, polygon, out var edges2, out var up2, out var down2, false);
            // As the Extract tab does, each part's downstream cut is also an upstream node of the other.
            p.UpstreamEdges2 = edges2;
            // In the sample, up2 and down1 both hold N4, so N4 is an upstream node of part #2
            // through the outside clip and through part #1's downstream cut.
            p.UpstreamNodes2 = up2.Concat(down1).ToList();
            p.DownstreamNodes2 = down2;
            // Both generations read the host's result file and write part #1's series to sub1.dfs0
            // and part #2's series to sub2.dfs0.
            p.BoundaryConditions.Res1DInputFileName = Example.Result(host.Folder);
            p.BoundaryConditions.Dfs0ResultFileName1 = host.PathOf("sub1.dfs0");
            p.BoundaryConditions.Dfs0ResultFileName2 = host.PathOf("sub2.dfs0");
            // Part #1 takes part #2's downstream cuts as extra upstream nodes. In the sample down2
            // is empty, so only up1 remains.
            p.GenerateBoundaryConditions(p.TargetDatabase1, edges1, up1.Concat(down2).ToList(), down1, p.BoundaryConditions.Dfs0ResultFileName1);
            p.GenerateBoundaryConditions(p.TargetDatabase2, edges2, p.UpstreamNodes2, down2, p.BoundaryConditions.Dfs0ResultFileName2);
            // Set once both parts have their boundary conditions, as the state a completed
            // generation leaves.
            p.BoundaryConditions.Executed = true;
            return p;
        }

        /// <summary>Merges both submodels into merged.sqlite through the presenter.</summary>
        public static ProjectModuleSelectionData Merge(HostFixture host, SubmodelManagerPresenter p)
        {
            p.MergeSources = new List<ProjectModuleSelectionData> { Data(p.TargetDatabase1), Data(p.TargetDatabase2) };
            p.MergeTarget = Sqlite(host.PathOf("merged.sqlite"));
            // The tests expect MergeDatabases to return false; when it returns true instead, the
            // error text becomes the assertion message.
            Assert.False(p.MergeDatabases(out var error), error);
            return p.MergeTarget;
        }

        public static ProjectModuleSelectionData Data(IDataSource dataSource) => DatasourceHelper.AsProjectModuleSelectionData(dataSource);

        /// <summary>
        /// The database is opened before read runs and closed in finally, so a failing assertion
        /// inside the callback still releases the file before Dispose or the next step.
        /// </summary>
        public static T Read<T>(ProjectModuleSelectionData database, Func<IDataTableContainer, T> read)
        {
            var tables = new DataTableContainer { DataSource = DatasourceHelper.AsDataSource(database) };
            tables.DataSource.OpenDatabase();
            try
            {
                return read(tables);
            }
            finally
            {
                tables.DataSource.CloseDatabase();
            }
        }

        /// <summary>
        /// The MUIDs are sorted, unlike Extract.Rows, so the result does not depend on the order in
        /// which a merge wrote rows: for example "N1 N2 N3 N4 N5".
        /// </summary>
        public static string Muids(IDataTableContainer tables, string table) => string.Join(" ", tables[table].GetMUIDs().OrderBy(m => m));

        /// <summary>
        /// A field is tried first and a property second. When neither exists, GetProperty returns
        /// null and the call throws a NullReferenceException.
        /// </summary>
        public static T Private<T>(object owner, string name)
        {
            const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
            var field = owner.GetType().GetField(name, flags);
            return (T)(field != null ? field.GetValue(owner) : owner.GetType().GetProperty(name, flags).GetValue(owner));
        }

        private static IDataSource Copy(SubmodelManagerPresenter p, string path)
        {
            // The copy keeps the host project's SRID. A null database becomes an exception that
            // carries the create error.
            var target = p.CreateDatabase(Sqlite(path), p.DataTables.DataSource.SRID, out var error) ?? throw new InvalidOperationException(error);
            p.CopyDatabase((BaseDataSource)p.DataTables.DataSource, (BaseDataSource)target);
            return target;
        }
    }

    public sealed class MergeTests : IDisposable
    {
        private readonly HostFixture host = new HostFixture();

        /// <summary>
        /// Only the host is disposed here; the one test that shows a window disposes it itself
        /// through its using block.
        /// </summary>
        public void Dispose() => host.Dispose();

        [Fact]
        public void MergeDatabasesJoinsBothSubmodelsAndReportsEachMuidMetTwice()
        {
            var p = Submodels.Split(host);
            var merged = Submodels.Merge(host, p);

            Submodels.Read(merged, t =>
            {
                // The merged file holds every feature of both parts once. N4 and Sub_N4 occur in
                // both parts, so each is kept from the first source.
                Assert.Equal("N1 N2 N3 N4 N5", Submodels.Muids(t, "msm_Node"));
                Assert.Equal("L1 L2 L3 L4", Submodels.Muids(t, "msm_Link"));
                Assert.Equal("C1 C2", Submodels.Muids(t, "msm_Catchment"));
                Assert.Equal("S1 S2", Submodels.Muids(t, "m_Selection"));
                Assert.Equal("LP1 ST1", Submodels.Muids(t, "msm_LoadPoint") + " " + Submodels.Muids(t, "m_Station"));
                Assert.Equal("B1 Sub_N4", Submodels.Muids(t, "msm_BBoundary"));
                // The boundary Sub_N4 made on N4 has TypeNo 12, and the merged N4 has TypeNo 1.
                Assert.Equal(12, ((msm_BBoundary)t["msm_BBoundary"].Get("Sub_N4", false)).TypeNo);
                Assert.Equal(1, ((msm_Node)t["msm_Node"].Get("N4", false)).TypeNo);
                return 0;
            });
            // MergeIssues records the rows that the second source could not add: N4 and Sub_N4
            // from sub2.sqlite, in that order.
            var clashes = Submodels.Private<List<SubmodelManagerPresenter.IssuesToReport>>(p, "MergeIssues");
            var second = host.PathOf("sub2.sqlite");
            Assert.Equal(new[] { "msm_Node N4 " + second, "msm_BBoundary Sub_N4 " + second },
                clashes.Select(c => c.Table + " " + c.Muid + " " + c.SourceDatabase).ToArray());
        }

        [Fact]
        public void MergeTabMergesValidSourcesAndRemovesTheChosenBoundaries()
        {
            Submodels.Split(host);
            var form = host.RootWorkItem.Items.AddNew<SubmodelManagerForm>();
            using (var window = new Form { Width = 600, Height = 560 })
            {
                form.Dock = DockStyle.Fill;
                window.Controls.Add(form);
                window.Show();
                var merge = Submodels.Private<SubmodelMergeToolControl>(form, "submodelMergeToolControl1");
                // Part and the other local functions read the merge control's designer fields and
                // toolbar buttons by name.
                T Part<T>(string name) => Submodels.Private<T>(merge, name);
                var sources = Part<GridView>("gridView1");
                var createMerge = Part<ToolStripButton>("tsbCreateMerge");
                void Click(string name) => Part<ToolStripButton>(name).PerformClick();
                // Focusing a grid row first makes the source database control edit that row's
                // database.
                void Source(int row, string path)
                {
                    sources.FocusedRowHandle = row;
                    Part<DatabaseControl>("databaseControlSource").ProjectData = Sqlite(path);
                }
                var merged = Sqlite(host.PathOf("merged.sqlite"));
                var target = Part<DatabaseControl>("databaseControlTarget");
                target.ProjectData = merged;

                // Create stays disabled until both rows hold sources it accepts. Putting the
                // host's base project into row 1 keeps it disabled, and putting sub2 there enables
                // it.
                Click("toolStripButtonAdd");
                Source(0, host.PathOf("sub1.sqlite"));
                Assert.False(createMerge.Enabled);
                Click("toolStripButtonAdd");
                Source(1, Example.Project(host.Folder));
                Assert.False(createMerge.Enabled);
                Source(1, host.PathOf("sub2.sqlite"));
                Assert.True(createMerge.Enabled);
                TabControlDX.TabPageState BoundaryPage() => Part<TabControlDX>("tabControl1").GetTabPageState(Part<DevExpress.XtraTab.XtraTabPage>("tabPageBoundaryConditions"));

                // A target inside a missing folder fails. The failure shows exactly one message
                // box naming the path, leaves the boundary page Disabled, and keeps the report
                // button off.
                var unwritable = host.PathOf("no-such-folder/merged.sqlite");
                target.ProjectData = Sqlite(unwritable);
                createMerge.PerformClick();
                Application.DoEvents();
                Assert.Contains(unwritable, Assert.Single(host.Messages));
                Assert.Equal(TabControlDX.TabPageState.Disabled, BoundaryPage());
                Assert.False(Part<ToolStripButton>("tsbReport").Enabled);

                // The recorded messages are cleared so that the successful run can be checked for
                // having shown no message at all.
                host.Messages.Clear();
                target.ProjectData = merged;
                createMerge.PerformClick();
                Application.DoEvents();

                Assert.Empty(host.Messages);
                Assert.True(Part<ToolStripButton>("tsbReport").Enabled);
                // After a successful merge the report button is enabled, the boundary page becomes
                // Normal, and the merged nodes are on disk.
                Assert.Equal(TabControlDX.TabPageState.Normal, BoundaryPage());
                Assert.Equal("N1 N2 N3 N4 N5", Submodels.Read(merged, t => Submodels.Muids(t, "msm_Node")));
                var boundaries = Part<GridView>("gridView2");
                var remove = Part<ToolStripButton>("toolStripButtonBCRemove");
                // Each candidate is shown as Muid:Type:Remove, for example
                // "Sub_N4:WaterLevel:True" for the boundary that the merge preselects.
                string Listed() => string.Join(" ", ((List<Candidate>)boundaries.DataSource).Select(c => c.Muid + ":" + c.Type + ":" + c.Remove));
                Assert.Equal("Sub_N4:WaterLevel:True", Listed());
                Assert.True(remove.Enabled);

                // Select none clears the Remove flags and disables Remove, select all sets them
                // again, and Reset restores the preset flags even after select none.
                Click("toolStripButtonBCSelectNone");
                Assert.Equal("Sub_N4:WaterLevel:False", Listed());
                Assert.False(remove.Enabled);
                Click("toolStripButtonBCSelectAll");
                Assert.Equal("Sub_N4:WaterLevel:True", Listed());
                Click("toolStripButtonBCSelectNone");
                Click("toolStripButtonBCReset");
                Assert.Equal("Sub_N4:WaterLevel:True", Listed());

                Click("toolStripButtonBCSelectNone");
                // Checking the single row by hand enables Remove again. Removing the checked row
                // empties the grid and leaves only B1 in the merged boundary table.
                boundaries.ToggleCheck(0, "Remove");
                Assert.True(remove.Enabled);
                remove.PerformClick();

                Assert.Equal(0, boundaries.RowCount);
                Assert.Equal("B1", Submodels.Read(merged, t => Submodels.Muids(t, "msm_BBoundary")));
            }
        }

        [Fact]
        public void ASelectionItemMetTwiceIsCopiedUnderANewMuidOnlyWhenItDiffers()
        {
            var p = Submodels.Split(host);
            // Inserts one m_Selection row straight into a part's database, through its own
            // short-lived container.
            void AddSelection(IDataSource database, string muid, string selection, string item) =>
                Submodels.Read(Submodels.Data(database), t => { t["m_Selection"].Insert(new m_Selection { MUID = muid, SelectionID = selection, TableName = "msm_Node", ItemMUID = item }); return 0; });
            // sub1 gains S2 and sub2 gains S1, both on N5 but with different SelectionIDs, so each
            // MUID now exists in both parts.
            AddSelection(p.TargetDatabase1, "S2", "Sel1", "N5");
            AddSelection(p.TargetDatabase2, "S1", "Sel2", "N5");
            var merged = Submodels.Merge(host, p);

            var items = Submodels.Read(merged, t => t["m_Selection"].GetMUIDs().Select(m => (m_Selection)t["m_Selection"].Get(m, false))
                .Select(s => s.MUID + ":" + s.SelectionID + ":" + s.ItemMUID).OrderBy(s => s).ToArray());
            // sub1's S1 and S2 are kept under their own MUIDs, and sub2's S1 differs from them, so
            // it is stored as MUID 3. No other m_Selection row reaches the merged file.
            Assert.Equal(new[] { "3:Sel2:N5", "S1:Sel1:N1", "S2:Sel1:N5" }, items);
            var copies = Submodels.Private<List<SubmodelManagerPresenter.IssuesToReport>>(p, "MergeIssues").Where(c => c.Message.Contains("new MUID"));
            // Among all merge issues, only sub2's S1 is reported as copied under a new MUID.
            Assert.Equal(new[] { "m_Selection S1 Copied under the new MUID 3." }, copies.Select(c => c.Table + " " + c.Muid + " " + c.Message).ToArray());
        }

        [Fact]
        public void BoundaryCandidatesOnAnEndOfTheNetworkAreNotPresetForRemoval()
        {
            var p = Submodels.Split(host);
            // Lists the boundary candidates that GetBoundaryCandidates finds in a part, measured
            // against the host project's tables, as Muid:Type:Remove.
            string Listed(IDataSource database) => string.Join(" ", SubmodelManagerHelper.GetBoundaryCandidates(Submodels.Data(database), p.DataTables)
                .Select(c => c.Muid + ":" + c.Type + ":" + c.Remove));

            // Sub_N4 is a water level boundary in part #1 and an inflow boundary in part #2, and
            // neither is preset for removal.
            Assert.Equal("Sub_N4:WaterLevel:False", Listed(p.TargetDatabase1));
            Assert.Equal("Sub_N4:Inflow:False", Listed(p.TargetDatabase2));
        }
    }
}
