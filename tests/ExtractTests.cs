/*
 * Exercises the submodel extraction against the sample project in two ways: by calling the
 * presenter's clipping directly, and by driving the Extract tab's toolbar. Extract holds the
 * shared helpers. Table and Rows read a target database back from disk. Open builds a shown form
 * and fills the tab's designer fields by reflection. Status subscribes a StatusLog to the
 * StatusUpdate topic. Clip copies the whole project into a new database and then clips it. Every
 * ExtractTests instance owns its own HostFixture, and Dispose closes all open forms before the
 * host. Status must be called before the action whose messages it should catch.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using LANNOLOR.Amelia.DataModule.Interface.Services;
using LANNOLOR.Amelia.DataModule.Services.DataSource;
using LANNOLOR.Amelia.DataModule.Services.DataTables;
using LANNOLOR.Amelia.Infrastructure.Interface;
using LANNOLOR.Amelia.MapView.Interface.Services;
using LANNOLOR.Amelia.ProjectNodeData.Interface;
using LANNOLOR.Amelia.ProjectNodeData.SetupCommon;
using LANNOLOR.Amelia.SharedComponents.UserControls;
using LANNOLOR.Amelia.Tools.SubmodelManagerUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using Xunit;
using static Tests.HostFixture;

namespace Tests
{
    /// <summary>What the Extract tests share: the tab as a user fills it in, and the rows of a database.</summary>
    internal static class Extract
    {

        /// <summary>
        /// Builds a container over the SQLite file at path, separate from the host's own project
        /// container, and returns the named table from it, so assertions see what was written to
        /// that file.
        /// </summary>
        public static IMUTable Table(string path, string table) =>
            new DataTableContainer { DataSource = DatasourceHelper.AsDataSource(Sqlite(path)) }[table];

        /// <summary>
        /// MUIDs are joined by single spaces in the order GetMUIDs yields them, unsorted, for
        /// example "N1 N2 N3 N4"; an empty table gives "".
        /// </summary>
        public static string Rows(string path, string table) => string.Join(" ", Table(path, table).GetMUIDs());

        /// <summary>The Extract tab of a shown submodel manager: targets in.sqlite and out.sqlite, the layer and its first record chosen.</summary>
        public static SubmodelExtractionToolControl Open(HostFixture host)
        {
            // The submodel manager is created through the root work item so that it gets its
            // services, and the window is shown so that the controls react to the values set
            // below.
            var window = new Form { Width = 600, Height = 600 };
            window.Controls.Add(host.RootWorkItem.Items.AddNew<SubmodelManagerForm>());
            window.Show();
            // Controls[0] is the SubmodelManagerForm added just above, the only control on the
            // window.
            var extract = Field<SubmodelExtractionToolControl>(window.Controls[0], "submodelExtractionToolControl1");
            // Target #1 is in.sqlite and target #2 is out.sqlite; the files do not exist yet, and
            // pressing Create is what makes them.
            Field<DatabaseControl>(extract, "databaseControl1").ProjectData = Sqlite(host.PathOf("in.sqlite"));
            Field<DatabaseControl>(extract, "databaseControl2").ProjectData = Sqlite(host.PathOf("out.sqlite"));
            // Index 0 is the sample's only polygon layer; choosing it fills the polygon look-up
            // whose DataSource is read on the next lines.
            Field<ComboBoxEdit>(extract, "comboBoxEditLayer").SelectedIndex = 0;
            var polygon = Field<LookUpEdit>(extract, "lookUpEditPolygon");
            // The look-up takes a DataRowView, so its value is the first row of the record table's
            // DefaultView, which is "West" in the sample.
            polygon.EditValue = ((DataTable) polygon.Properties.DataSource).DefaultView[0];
            return extract;
        }

        /// <summary>The status messages fired on StatusUpdate from now on.</summary>
        public static List<string> Status(HostFixture host)
        {
            var status = new StatusLog();
            // ThreadOption.Publisher runs OnStatus on the thread that fires the topic, so messages
            // from a click are already in the list when the click returns. Messages fired before
            // this subscription are not captured.
            host.RootWorkItem.EventTopics["StatusUpdate"].AddSubscription(status, nameof(StatusLog.OnStatus), host.RootWorkItem, ThreadOption.Publisher);
            return status;
        }

        /// <summary>A copy of the project in name, clipped; its cuts are the upstream edges, upstream nodes and downstream nodes.</summary>
        public static (IDataSource Target, List<string>[] Cuts) Clip(HostFixture host, SubmodelManagerPresenter presenter, string name, bool inside)
        {
            // The out error is ignored here. CopyDatabase then fills the new file with the whole
            // host project, so ClipSubmodel removes features from a full copy rather than building
            // one up.
            var target = DatasourceHelper.CreateDatabase(Sqlite(host.PathOf(name)), 25832, out _);
            presenter.CopyDatabase((BaseDataSource) presenter.DataTables.DataSource, (BaseDataSource) target);
            // The clip uses record 0 of the sample layer; inside true keeps what intersects the
            // polygon and false keeps the rest. The cuts come back in the order edges, upstream
            // nodes, downstream nodes.
            presenter.ClipSubmodel(target, DatasourceHelper.GetPolygonShape(Host.Example.Layer(host.Folder), 0), out var edges, out var upstream, out var downstream, inside);
            return (target, new[] { edges, upstream, downstream });
        }

        /// <summary>Closes the windows a test left open, then the host.</summary>
        public static void Close(HostFixture host)
        {
            // OpenForms is copied to a list first, because disposing a form removes it from that
            // collection while the loop would still be enumerating it.
            foreach (var form in Application.OpenForms.Cast<Form>().ToList())
                form.Dispose();
            host.Dispose();
        }

        /// <summary>
        /// Clicks a designer-named toolbar button. The assertion comes first so that a disabled
        /// button fails the test with the button's name instead of ignoring the click, and DoEvents
        /// runs the messages the click queued before the caller asserts.
        /// </summary>
        public static void Click(object control, string button)
        {
            var item = Field<ToolStripButton>(control, button);
            Assert.True(item.Enabled, button + " is disabled");
            item.PerformClick();
            Application.DoEvents();
        }
    }

    /// <summary>
    /// The list is itself the event subscriber; OnStatus is found by name when Status registers it,
    /// and each StatusInfoEventArgs adds its Message text.
    /// </summary>
    public class StatusLog : List<string>
    {
        public void OnStatus(object sender, StatusInfoEventArgs e) => Add(e.Message);
    }

    public sealed class ExtractTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each fact, so every test gets a fresh temporary copy of
        /// the sample and its own root work item.
        /// </summary>
        private readonly HostFixture _host = new HostFixture();

        public void Dispose() => Extract.Close(_host);

        [Fact]
        public void ClipSubmodelKeepsWhatIntersectsThePolygonInOnePartAndTheRestInTheOther()
        {
            var presenter = _host.RootWorkItem.Items.AddNew<SubmodelManagerPresenter>();
            // Both parts are clipped from the presenter's project, which the clips do not change.
            // Each cut list is space-joined and the three lists are joined by "|" in the order
            // edges|upstream|downstream.
            var insideCuts = string.Join("|", Extract.Clip(_host, presenter, "in.sqlite", true).Cuts.Select(c => string.Join(" ", c)));
            var outsideCuts = string.Join("|", Extract.Clip(_host, presenter, "out.sqlite", false).Cuts.Select(c => string.Join(" ", c)));

            var inside = _host.PathOf("in.sqlite");
            // Inside the first polygon there are no upstream edges or nodes, and N4 is the only
            // downstream cut.
            Assert.Equal("||N4", insideCuts);
            Assert.Equal("N1 N2 N3 N4", Extract.Rows(inside, "msm_Node"));
            // Reads each kept node's TypeNo: N1 to N3 stay at 1, while N4, the downstream cut, has
            // 2 in the inside part.
            Assert.Equal("1 1 1 2", string.Join(" ", "N1 N2 N3 N4".Split().Select(n => ((msm_Node) Extract.Table(inside, "msm_Node").Get(n, false)).TypeNo)));
            Assert.Equal("L1 L2 L3", Extract.Rows(inside, "msm_Link"));
            Assert.Equal("C2|LP1|ST1|S1|B1", string.Join("|", new[] { "msm_Catchment", "msm_LoadPoint", "m_Station", "m_Selection", "msm_BBoundary" }.Select(t => Extract.Rows(inside, t))));

            var outside = _host.PathOf("out.sqlite");
            // The outside part has the upstream edges L4 and L3 and the upstream node N4, and no
            // downstream node. L3 is therefore both a kept link inside and a cut edge outside.
            Assert.Equal("L4 L3|N4|", outsideCuts);
            // Table by table, the outside part keeps nodes N4 N5, link L4, catchment C1 and
            // selection S2, and has no load point, station or boundary.
            Assert.Equal("N4 N5|L4|C1|||S2|", string.Join("|", new[] { "msm_Node", "msm_Link", "msm_Catchment", "msm_LoadPoint", "m_Station", "m_Selection", "msm_BBoundary" }.Select(t => Extract.Rows(outside, t))));
        }

        [Fact]
        public void AKeptNodeThatLosesOneOfItsOutletsIsADownstreamCut()
        {
            // L5 runs from N4 to N6 inside the first polygon, so N4 keeps an outlet when L4 is cut off.
            var project = _host.RootWorkItem.Services.Get<IDataTableContainer>();
            var wkb = new WKBWriter();
            // N6 and L5 go into the host's live project before the presenter is created, so the
            // copy made by Clip contains them. The cuts still read "||N4".
            project["msm_Node"].Insert(new msm_Node { MUID = "N6", TypeNo = 1, GeometryWKB = wkb.Write(new Point(200, 100)) });
            project["msm_Link"].Insert(new msm_Link { MUID = "L5", _FromNodeID = "N4", _ToNodeID = "N6", GeometryWKB = wkb.Write(new LineString(new[] { new Coordinate(300, 0), new Coordinate(200, 100) })) });
            var presenter = _host.RootWorkItem.Items.AddNew<SubmodelManagerPresenter>();

            var cuts = Extract.Clip(_host, presenter, "in.sqlite", true).Cuts;

            Assert.Equal("||N4", string.Join("|", cuts.Select(c => string.Join(" ", c))));
        }

        [Fact]
        public void CreateFromTheExtractTabMakesBothSubmodelsAndOpensTheBoundaryConditionsPage()
        {
            // The log text box becomes the LogService's view, so the test can check the log lines
            // written by selection and by Create.
            var log = new TextBox();
            ((LogService) _host.RootWorkItem.Services.Get<ILogService>()).View = log;
            var status = Extract.Status(_host);
            var extract = Extract.Open(_host);

            // The layer list holds exactly the sample layer, its records are West and East in that
            // order, and choosing record 0 highlights West on the map and logs it.
            Assert.Equal(new object[] { Host.Example.Layer(_host.Folder) }, Field<ComboBoxEdit>(extract, "comboBoxEditLayer").Properties.Items.Cast<object>());
            var records = (DataTable) Field<LookUpEdit>(extract, "lookUpEditPolygon").Properties.DataSource;
            Assert.Equal(new object[] { "West", "East" }, records.Rows.Cast<DataRow>().Select(r => r["NAME"]));
            var map = (MapViewAccessor) _host.RootWorkItem.Services.Get<IMapViewAccessor>();
            Assert.Equal("polygons", map.HighlightedLayer);
            Assert.Equal(new[] { "West" }, map.HighlightedFeatures);
            Assert.Contains("Highlighted layer 'polygons': feature(s) West", log.Text);

            // Create builds both targets from the values Open set, then reports through
            // StatusUpdate and the log.
            Extract.Click(extract, "tsbCreate");

            Assert.Equal("N1 N2 N3 N4", Extract.Rows(_host.PathOf("in.sqlite"), "msm_Node"));
            Assert.Equal("N4 N5", Extract.Rows(_host.PathOf("out.sqlite"), "msm_Node"));
            // The last status message gives the elapsed seconds as an integer or a decimal, for
            // example "in 2.35 seconds.", and the same text appears in the log.
            Assert.Matches(@"^Submodels created and clipped in \d+(\.\d+)? seconds\.$", status.Last());
            Assert.Contains(status.Last(), log.Text);
            var tabs = Field<TabControlDX>(extract, "tabControl");
            var page = Field<XtraTabPage>(extract, "tabPageBoundaryConditions");
            // After creation the tab control moves to the boundary conditions page and marks it
            // Information.
            Assert.Same(page, tabs.SelectedTabPage);
            Assert.Equal(TabControlDX.TabPageState.Information, tabs.GetTabPageState(page));
        }

        [Fact]
        public void WithDatabase2SwitchedOffOnlyDatabase1IsMade()
        {
            var extract = Extract.Open(_host);
            // Unchecking target #2 leaves only in.sqlite to be built; Create must still be
            // enabled, or Click would fail.
            Field<CheckEdit>(extract, "checkEditDatabase2").Checked = false;

            Extract.Click(extract, "tsbCreate");

            Assert.Equal("L1 L2 L3", Extract.Rows(_host.PathOf("in.sqlite"), "msm_Link"));
            // The inside links are written, and out.sqlite is never created.
            Assert.False(File.Exists(_host.PathOf("out.sqlite")));
        }

        [Fact]
        public void TwoTargetsNamingTheSameDatabaseShowTheReflectionErrorAndBlockCreate()
        {
            var extract = Extract.Open(_host);
            // Create starts enabled with two distinct targets; pointing #2 at in.sqlite then shows
            // the error text and disables the button.
            Assert.True(Field<ToolStripButton>(extract, "tsbCreate").Enabled);

            Field<DatabaseControl>(extract, "databaseControl2").ProjectData = Sqlite(_host.PathOf("in.sqlite"));

            Assert.Equal("Target database #1 and target database #2 are the same database (" + _host.PathOf("in.sqlite") + ").",
                Field<Label>(extract, "labelError2").Text);
            Assert.False(Field<ToolStripButton>(extract, "tsbCreate").Enabled);
        }
    }
}
