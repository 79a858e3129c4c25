/*
 * Checks the submodel clip rules of SubmodelManagerHelper against a small branching network built
 * fresh in a SQLite database for each test. The constructor inserts nine nodes and seven links
 * spread over six link tables, and _removed stands for the clip result, mapping each table name to
 * the MUIDs the clip takes out. Each test adds the dependent rows it needs through Add, calls one
 * helper, and compares MUID lists flattened to space-separated strings by Rows, Sorted or Muids.
 * The last test checks how two target databases are compared and the form's path check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LANNOLOR.Amelia.DataModule.Interface.Services;
using LANNOLOR.Amelia.DataModule.Services.DataSource;
using LANNOLOR.Amelia.DataModule.Services.DataTables;
using LANNOLOR.Amelia.ProjectNodeData.Interface;
using LANNOLOR.Amelia.ProjectNodeData.SetupCommon;
using LANNOLOR.Amelia.Tools.SubmodelManager;
using LANNOLOR.Amelia.Tools.SubmodelManagerUI;
using Xunit;
using static Tests.HostFixture;

namespace Tests
{
    /// <summary>
    /// The clip rules on a branching network: A to B (link L1), A to G (valve V1), C to B (pump P1),
    /// B to D (weir W1), D to E (link L2), D to F (orifice O1), H to D (curb inlet CI1); X has no link.
    /// The clip removes the nodes B, E, G and X, the link L2 and the pump P1.
    /// </summary>
    public sealed class SubmodelRulesTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the GUID gives every test its own folder
        /// and database, which Dispose deletes afterwards.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "submodel-rules", Guid.NewGuid().ToString("N"));
        private readonly DataTableContainer _model;

        /// <summary>
        /// C9 is never inserted into the model; it only serves as a catchment MUID that other rows
        /// refer to.
        /// </summary>
        private readonly Dictionary<string, List<string>> _removed = new Dictionary<string, List<string>>
        {
            { "msm_Node", new List<string> { "B", "E", "G", "X" } },
            { "msm_Link", new List<string> { "L2" } },
            { "msm_Pump", new List<string> { "P1" } },
            { "msm_Catchment", new List<string> { "C9" } },
        };

        public SubmodelRulesTests()
        {
            Directory.CreateDirectory(_folder);
            _model = new DataTableContainer { DataSource = DatasourceHelper.CreateDatabase(Sqlite(Path.Combine(_folder, "model.sqlite")), 0, out _) };
            // Every node gets TypeNo 1, so a later test can show that KeepNodes returns the stored
            // row and not just its MUID.
            foreach (var node in "A B C D E F G H X".Split())
                Add("msm_Node", node, "TypeNo", 1);
            // Each entry reads table:MUID:from:to. For example, msm_Pump:P1:C:B puts pump P1 from
            // node C to node B in msm_Pump.
            foreach (var link in "msm_Link:L1:A:B msm_Valve:V1:A:G msm_Pump:P1:C:B msm_Weir:W1:B:D msm_Link:L2:D:E msm_Orifice:O1:D:F msm_CurbInlet:CI1:H:D".Split())
            {
                var part = link.Split(':');
                Add(part[0], part[1], "_FromNodeID", part[2], "_ToNodeID", part[3]);
            }
        }

        public void Dispose() => Directory.Delete(_folder, true);

        private void Add(string table, string muid, params object[] values)
        {
            var row = new MUData { MUID = muid };
            // values is read as name/value pairs, so it needs an even length with a string at each
            // even index. For example, ("_FromNodeID", "A", "_ToNodeID", "B") sets two columns.
            for (var i = 0; i < values.Length; i += 2)
                row[(string) values[i]] = values[i + 1];
            _model[table].Insert(row);
        }

        /// <summary>
        /// Keeps the order in which the table returns its MUIDs, so assertions on Rows depend on
        /// that order, unlike those on Sorted.
        /// </summary>
        private string Rows(string table) => string.Join(" ", _model[table].GetMUIDs());

        /// <summary>
        /// Ordinal sorting makes the expected strings independent of culture and of the order in
        /// which a helper returns its results.
        /// </summary>
        private static string Sorted(IEnumerable<string> muids) => string.Join(" ", muids.OrderBy(m => m, StringComparer.Ordinal));

        private static string Muids(IEnumerable<IMUData> rows) => Sorted(rows.Select(r => r.MUID));

        [Fact]
        public void EndNodesFollowTheFlowThroughEveryLinkTable()
        {
            SubmodelManagerHelper.EndNodes(_model, true, out var upstreamEdges, out var upstreamNodes, out var downstreamNodes);

            // Upstream nodes have no incoming link: A, C and H. X is left out because it has no
            // link at all.
            Assert.Equal("A C H", Sorted(upstreamNodes));
            // The upstream edges are the links leaving those nodes, found in four different link
            // tables.
            Assert.Equal("CI1 L1 P1 V1", Sorted(upstreamEdges));
            // B leaves through weir W1, and D leaves through L2 and O1, so only E, F and G end the
            // flow.
            Assert.Equal("E F G", Sorted(downstreamNodes));
        }

        [Fact]
        public void RemovedNodesComeBackOnlyWhereAKeptLinkOfThatTableEndsOnThem()
        {
            Add("msm_BBoundary", "BA", "NodeID", "A");
            Add("msm_BBoundary", "BB", "NodeID", "B");
            Add("msm_BBoundary", "BE", "NodeID", "E");

            // The kept link L1 ends on the removed node B, so B comes back. E is not returned
            // because L2, the only link ending there, is removed itself.
            Assert.Equal("B", Muids(SubmodelManagerHelper.KeepNodes(_model, "msm_Link", _removed)));
            Assert.Equal(1, ((msm_Node) SubmodelManagerHelper.KeepNodes(_model, "msm_Link", _removed)[0]).TypeNo);
            // The pump P1 is removed, so no kept pump ends anywhere. The kept valve V1 ends on the
            // removed node G.
            Assert.Equal("", Muids(SubmodelManagerHelper.KeepNodes(_model, "msm_Pump", _removed)));
            Assert.Equal("G", Muids(SubmodelManagerHelper.KeepNodes(_model, "msm_Valve", _removed)));
            // BB sits on B, which comes back. BA sits on a node that was never removed, and BE
            // sits on E, which does not come back.
            Assert.Equal("BB", Muids(SubmodelManagerHelper.KeepBoundaryConditions(_model, "msm_Link", _removed)));
        }

        [Fact]
        public void LoadPointsAndStationsStayWithTheObjectTheyAreAttachedTo()
        {
            Add("msm_LoadPoint", "LPA", "TableName", "msm_Node", "ObjectMUID", "A");
            Add("msm_LoadPoint", "LPE", "TableName", "msm_Node", "ObjectMUID", "E");
            Add("msm_LoadPoint", "LPL", "TableName", "msm_Link", "ObjectMUID", "L1");
            Add("m_Station", "ST1", "TableName", "msm_Link", "ObjectMUID", "L1");
            Add("m_Station", "ST2", "TableName", "msm_Link", "ObjectMUID", "L2");

            // Only items whose TableName matches the requested table count, and only if their
            // ObjectMUID survives. LPE hangs on the removed node E, and LPL belongs to msm_Link.
            Assert.Equal("LPA", Muids(SubmodelManagerHelper.KeepLoadPoints(_model, "msm_Node", _removed)));
            Assert.Equal("LPL", Muids(SubmodelManagerHelper.KeepLoadPoints(_model, "msm_Link", _removed)));
            // ST2 hangs on the removed link L2.
            Assert.Equal("ST1", Muids(SubmodelManagerHelper.KeepStations(_model, "msm_Link", _removed)));
        }

        [Fact]
        public void SelectionItemsOfRemovedObjectsGoAndOnlyEmptiedSelectionsAreReported()
        {
            // Entries read MUID:SelectionID:TableName:ItemMUID. S4 names E under msm_Link, where
            // only L2 is removed, so S4 stays.
            foreach (var item in "S1:Sel1:msm_Node:A S2:Sel1:msm_Node:E S3:Sel2:msm_Node:E S4:Sel3:msm_Link:E S5:Sel4:msm_Link:L2".Split())
            {
                var part = item.Split(':');
                Add("m_Selection", part[0], "SelectionID", part[1], "TableName", part[2], "ItemMUID", part[3]);
            }

            SubmodelManagerHelper.RemoveSelectionItems(_model["m_Selection"], _removed, out var removedSelection);

            Assert.Equal("S1 S4", Rows("m_Selection"));
            // Sel1 keeps S1 and Sel3 keeps S4, so neither is reported. Sel2 and Sel4 lost their
            // only items.
            Assert.Equal("Sel2 Sel4", Sorted(removedSelection));
        }

        [Fact]
        public void RowsReferringToARemovedObjectOrAnEmptiedSelectionAreRemoved()
        {
            var selections = new List<string> { "Sel2" };
            // Each case names a table, the columns holding a removed MUID or an emptied selection,
            // and the removal call to run on that table.
            var cases = new (string Table, string References, Action<IMUTable> Remove)[]
            {
                ("msm_RTCSensor", "_LocID=E", t => SubmodelManagerHelper.RemoveRtcSensors(t, _removed)),
                ("msm_RTC", "_LocID=E", t => SubmodelManagerHelper.RemoveRtc(t, _removed)),
                ("msm_LoadPoint", "PolygonMUID=C9", t => SubmodelManagerHelper.RemoveLoadPoints(t, _removed)),
                ("m_Station", "PolygonMUID=C9", t => SubmodelManagerHelper.RemoveStations(t, _removed)),
                ("m_Measurement", "_OnObjectMUID=L2", t => SubmodelManagerHelper.RemoveMeasurements(t, _removed)),
                ("msm_LIDusage", "CatchID=C9", t => SubmodelManagerHelper.RemoveLidItems(t, _removed)),
                ("msm_ADComponentIni", "ObjectMUID=E SelectionID=Sel2", t => SubmodelManagerHelper.RemoveAdItems(t, _removed, selections)),
                ("msm_LTSRunS", "ObjectMUID=E SelectionID=Sel2", t => SubmodelManagerHelper.RemoveLtsItems(t, _removed, selections)),
                ("msm_ECOLABTemplate", "ObjectMUID=E SelectionID=Sel2", t => SubmodelManagerHelper.RemoveEcoLabItems(t, _removed, selections)),
                ("msm_BBoundary", "NodeID=E LinkID=L2 SelectionID=Sel2", t => SubmodelManagerHelper.RemoveBoundaries(t, _removed, selections)),
                ("msm_SWQPollutant", "ObjectMUID=E", t => SubmodelManagerHelper.RemoveEcoLabItems(t, _removed, null)),
            };
            foreach (var (table, references, remove) in cases)
            {
                var keep = new List<object>();
                foreach (var reference in references.Split().Select(r => r.Split('=')))
                {
                    // Each reference gets its own row holding only that one value, so each column
                    // alone must be enough to get a row removed.
                    Add(table, "gone_" + reference[0], reference[0], reference[1]);
                    // The kept row sets the same columns to Sel1 or A, neither of which is removed
                    // or emptied.
                    keep.AddRange(new object[] { reference[0], reference[0] == "SelectionID" ? "Sel1" : "A" });
                }
                Add(table, "kept", keep.ToArray());
                // Given a null selection list, RemoveEcoLabItems is expected to leave a row whose
                // only reference is the emptied Sel2.
                if (table == "msm_SWQPollutant")
                    Add(table, "kept_without_selection_list", "SelectionID", "Sel2");

                remove(_model[table]);

                // Prefixing the table name makes a failing assertion show which case broke.
                Assert.Equal(table + ": kept" + (table == "msm_SWQPollutant" ? " kept_without_selection_list" : ""), table + ": " + Rows(table));
            }
        }

        [Fact]
        public void TwoTargetsNamingOneDatabaseAreRejected()
        {
            var file = Path.Combine(_folder, "a.sqlite");
            var server = new ProjectModuleSelectionData { DBType = DBTypes.MSSQLSERVER, ServerName = "srv", DBName = "m1" };
            string error;

            // The second path resolves to the same file through sub/.., and the message quotes the
            // first path.
            Assert.False(SubmodelManagerHelper.ValidateReflection(Sqlite(file), Sqlite(Path.Combine(_folder, "sub", "..", "a.sqlite")), out error));
            Assert.Equal("Target database #1 and target database #2 are the same database (" + file + ").", error);
            Assert.True(SubmodelManagerHelper.ValidateReflection(Sqlite(file), Sqlite(Path.Combine(_folder, "b.sqlite")), out error));
            Assert.Equal("", error);
            // For server targets, a differing Port still counts as the same database once the
            // server and database names match.
            Assert.False(SubmodelManagerHelper.ValidateReflection(server, new ProjectModuleSelectionData { DBType = DBTypes.MSSQLSERVER, ServerName = "srv", DBName = "m1", Port = 1 }, out error));
            Assert.Contains("(srv/m1)", error);
            Assert.True(SubmodelManagerHelper.ValidateReflection(server, new ProjectModuleSelectionData { DBType = DBTypes.MSSQLSERVER, ServerName = "srv", DBName = "m2" }, out error));
            // A SQLite file whose path reads srv/m1 is not taken as the server database of that
            // name.
            Assert.True(SubmodelManagerHelper.ValidateReflection(server, new ProjectModuleSelectionData { DBType = DBTypes.SQLITE, DBFilePath = "srv/m1" }, out error));
            Assert.Equal(file, SubmodelManagerHelper.GetDatabaseName(Sqlite(file)));
            Assert.Equal("srv/m1", SubmodelManagerHelper.GetDatabaseName(server));
            using (var view = new SubmodelManagerForm())
            {
                // The form's own Validate rejects the empty SQLite path of the first target with
                // its own message.
                Assert.False(view.Validate(Sqlite(""), Sqlite(file), out error));
                Assert.Equal("The SQLite database file path is empty.", error);
            }
        }
    }
}
