/*
 * Static model rules for splitting and merging databases. Clip methods take removedMuids, a map
 * from table name to the MUIDs removed from that table. Keep methods read the rows that should
 * survive, and Remove methods delete rows pointing at removed objects or emptied selections. Time
 * series methods read a res1D result and write dfs0 data. The merge methods each open the target
 * database in their own container, work on the given active model and close it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LANNOLOR.Amelia.DataModule.Interface.Services;
using LANNOLOR.Amelia.DataModule.Services.DataSource;
using LANNOLOR.Amelia.DataModule.Services.DataSource.DataTypes;
using LANNOLOR.Amelia.DataModule.Services.DataTables;
using LANNOLOR.Amelia.ProjectNodeData.Interface;
using LANNOLOR.Amelia.ProjectNodeData.SetupCommon;
using LANNOLOR.Services.TimeSeries;

namespace LANNOLOR.Amelia.Tools.SubmodelManager
{
    /// <summary>
    /// The model rules of splitting and merging: end nodes of the network, what a clip keeps and
    /// removes, the boundary time series and the boundary conditions a split leaves behind.
    /// </summary>
    public static class SubmodelManagerHelper
    {
        /// <summary>
        /// The tables whose rows connect two nodes. Flow runs from _FromNodeID to _ToNodeID.
        /// </summary>
        private static readonly string[] LinkTables = { "msm_Link", "msm_Pump", "msm_Weir", "msm_Valve", "msm_Orifice", "msm_CurbInlet" };

        /// <summary>
        /// One boundary condition of a merged model that a split made, and whether to remove it.
        /// </summary>
        public class BoundaryRemoveCandidates
        {
            public bool Remove { get; set; }
            public string Muid { get; set; }
            /// <summary>
            /// Holds the GroupTypeEnum name of the boundary's GroupNo, or the number as text when
            /// it is not a defined value.
            /// </summary>
            public string Type { get; set; }
        }

        #region Databases

        public static bool ValidateReflection(ProjectModuleSelectionData target1, ProjectModuleSelectionData target2, out string error)
        {
            error = string.Empty;
            // Nothing to compare when a target is missing or the two types differ, so this counts
            // as valid.
            if (target1 == null || target2 == null || target1.DBType != target2.DBType)
                return true;

            // SQLite compares full paths ignoring case: "C:\m\..\a.sqlite" and "c:\a.sqlite"
            // match, relative paths resolve against the current directory, and an empty path never
            // matches. Other types compare "server/database", so "SRV/Model" equals "srv/model".
            var same = target1.DBType == DBTypes.SQLITE
                ? !string.IsNullOrEmpty(target1.DBFilePath) && !string.IsNullOrEmpty(target2.DBFilePath)
                  && string.Equals(Path.GetFullPath(target1.DBFilePath), Path.GetFullPath(target2.DBFilePath), StringComparison.OrdinalIgnoreCase)
                : string.Equals(GetDatabaseName(target1), GetDatabaseName(target2), StringComparison.OrdinalIgnoreCase);
            if (same)
                error = string.Format("Target database #1 and target database #2 are the same database ({0}).", GetDatabaseName(target1));
            // Returns false with the error set when both targets name the same database.
            return !same;
        }

        public static string GetDatabaseName(ProjectModuleSelectionData data)
        {
            // Gives the file path for SQLite, otherwise "server/database"; used both for
            // comparison and in the error text.
            return data.DBType == DBTypes.SQLITE ? data.DBFilePath : string.Format("{0}/{1}", data.ServerName, data.DBName);
        }

        #endregion

        #region Clip

        /// <summary>
        /// Upstream nodes have links leaving them and none arriving, upstream edges are the links
        /// leaving them, and downstream nodes have links arriving and none leaving. The rule is the
        /// same for the inside and the outside part of a clip.
        /// </summary>
        public static void EndNodes(IDataTableContainer container, bool clipOutsidePolygon,
            out List<string> upstreamEdges, out List<string> upstreamNodes, out List<string> downstreamNodes)
        {
            // leaving maps each node to the MUIDs of links starting there, arriving holds every
            // end node, and nodes keeps first-seen order for the results.
            var leaving = new Dictionary<string, List<string>>();
            var arriving = new HashSet<string>();
            var nodes = new List<string>();
            foreach (var tableName in LinkTables)
            {
                var table = container[tableName];
                foreach (var muid in table.GetMUIDs())
                {
                    var link = table.Get(muid, false);
                    var fromNode = link["_FromNodeID"] as string;
                    var toNode = link["_ToNodeID"] as string;
                    // Links with an empty or missing node ID are ignored on that side.
                    if (!string.IsNullOrEmpty(fromNode))
                    {
                        if (!leaving.ContainsKey(fromNode))
                        {
                            leaving[fromNode] = new List<string>();
                            nodes.Add(fromNode);
                        }
                        leaving[fromNode].Add(muid);
                    }
                    // arriving.Add only runs for a non-empty ID, and returns false when the node
                    // was already seen arriving.
                    if (!string.IsNullOrEmpty(toNode) && arriving.Add(toNode) && !leaving.ContainsKey(toNode))
                        nodes.Add(toNode);
                }
            }

            // With links A→B and B→C, leaving is {A:[l1], B:[l2]} and arriving is {B, C}. So
            // upstream nodes are [A], upstream edges are [l1] and downstream nodes are [C]. B has
            // links both ways and is neither.
            upstreamNodes = nodes.Where(n => leaving.ContainsKey(n) && !arriving.Contains(n)).ToList();
            upstreamEdges = upstreamNodes.SelectMany(n => leaving[n]).ToList();
            downstreamNodes = nodes.Where(n => arriving.Contains(n) && !leaving.ContainsKey(n)).ToList();
        }

        /// <summary>
        /// The msm_Node rows about to be removed that end a link of linkTable that stays. Call it
        /// before the delete, while the rows can still be read.
        /// </summary>
        public static List<IMUData> KeepNodes(IDataTableContainer container, string linkTable, Dictionary<string, List<string>> removedMuids)
        {
            // Each set is empty when removedMuids has no entry for its table.
            var removedNodes = Removed(removedMuids, "msm_Node");
            var removedLinks = Removed(removedMuids, linkTable);
            var nodeTable = container["msm_Node"];
            var linkData = container[linkTable];
            var keep = new List<IMUData>();
            var found = new HashSet<string>();
            // Only links that stay are scanned: with link L from removed N1 to kept N2, the N1 row
            // is returned.
            foreach (var muid in linkData.GetMUIDs().Where(m => !removedLinks.Contains(m)))
            {
                var link = linkData.Get(muid, false);
                foreach (var node in new[] { link["_FromNodeID"] as string, link["_ToNodeID"] as string })
                {
                    // found stops a node shared by several links from being added twice; IDs with
                    // no row in msm_Node are skipped.
                    if (node != null && removedNodes.Contains(node) && found.Add(node) && nodeTable.IsMUIDExist(node))
                        keep.Add(nodeTable.Get(node, false));
                }
            }
            return keep;
        }

        /// <summary>
        /// The msm_BBoundary rows on the nodes that KeepNodes brings back for linkTable.
        /// </summary>
        public static List<IMUData> KeepBoundaryConditions(IDataTableContainer container, string linkTable, Dictionary<string, List<string>> removedMuids)
        {
            var boundaries = container["msm_BBoundary"];
            // Boundary MUIDs are looked up by NodeID for each kept node, then read as rows; a node
            // with several boundaries yields them all.
            return KeepNodes(container, linkTable, removedMuids)
                .SelectMany(node => boundaries.GetMUIDs("NodeID", node.MUID, false, null, false))
                .Select(muid => boundaries.Get(muid, false))
                .ToList();
        }

        public static List<IMUData> KeepLoadPoints(IDataTableContainer container, string tableName, Dictionary<string, List<string>> removedMuids)
        {
            // Load points on kept objects of tableName.
            return KeepAttached(container, "msm_LoadPoint", tableName, removedMuids);
        }

        public static List<IMUData> KeepStations(IDataTableContainer container, string tableName, Dictionary<string, List<string>> removedMuids)
        {
            // Stations on kept objects of tableName.
            return KeepAttached(container, "m_Station", tableName, removedMuids);
        }

        /// <summary>
        /// Deletes the selection items whose object was removed from their table. The selections
        /// left with no item at all are returned in removedSelection.
        /// </summary>
        public static void RemoveSelectionItems(IMUTable selectionTable, Dictionary<string, List<string>> removedMuids, out List<string> removedSelection)
        {
            var deleted = new List<string>();
            var touched = new List<string>();
            foreach (var muid in selectionTable.GetMUIDs())
            {
                // Rows are cast to m_Selection, so the table must hold selection rows.
                var item = (m_Selection) selectionTable.Get(muid, false);
                // Items without a TableName, or whose object was not removed from that table,
                // stay.
                if (item.TableName == null || !Removed(removedMuids, item.TableName).Contains(item.ItemMUID))
                    continue;
                deleted.Add(muid);
                // touched lists each affected selection once, in first-seen order.
                if (!touched.Contains(item.SelectionID))
                    touched.Add(item.SelectionID);
            }
            selectionTable.MultiDeleteByCommand(deleted, null, true, false);
            // This must run after the delete, since an emptied selection is found by having no
            // items left under its SelectionID.
            removedSelection = touched.Where(id => !selectionTable.GetMUIDs("SelectionID", id, false, null, false).Any()).ToList();
        }

        public static void RemoveRtcSensors(IMUTable table, Dictionary<string, List<string>> removedMuids)
        {
            // RTC sensors and RTC rows are removed by the same _LocID rule.
            RemoveReferring(table, removedMuids, null, "_LocID");
        }

        public static void RemoveRtc(IMUTable table, Dictionary<string, List<string>> removedMuids)
        {
            RemoveReferring(table, removedMuids, null, "_LocID");
        }

        public static void RemoveLoadPoints(IMUTable table, Dictionary<string, List<string>> removedMuids)
        {
            // Load points and stations go when their PolygonMUID was removed.
            RemoveReferring(table, removedMuids, null, "PolygonMUID");
        }

        public static void RemoveStations(IMUTable table, Dictionary<string, List<string>> removedMuids)
        {
            RemoveReferring(table, removedMuids, null, "PolygonMUID");
        }

        public static void RemoveMeasurements(IMUTable table, Dictionary<string, List<string>> removedMuids)
        {
            // Measurements go when the object named by _OnObjectMUID was removed.
            RemoveReferring(table, removedMuids, null, "_OnObjectMUID");
        }

        public static void RemoveLidItems(IMUTable table, Dictionary<string, List<string>> removedMuids)
        {
            // LID items go when their CatchID was removed.
            RemoveReferring(table, removedMuids, null, "CatchID");
        }

        public static void RemoveAdItems(IMUTable table, Dictionary<string, List<string>> removedMuids, List<string> removedSelection)
        {
            // This and the next two methods also remove rows whose SelectionID is in
            // removedSelection.
            RemoveReferring(table, removedMuids, removedSelection, "ObjectMUID");
        }

        public static void RemoveLtsItems(IMUTable table, Dictionary<string, List<string>> removedMuids, List<string> removedSelection)
        {
            RemoveReferring(table, removedMuids, removedSelection, "ObjectMUID");
        }

        public static void RemoveEcoLabItems(IMUTable table, Dictionary<string, List<string>> removedMuids, List<string> removedSelection)
        {
            RemoveReferring(table, removedMuids, removedSelection, "ObjectMUID");
        }

        public static void RemoveBoundaries(IMUTable table, Dictionary<string, List<string>> removedMuids, List<string> removedSelection)
        {
            // A boundary goes when its NodeID or LinkID was removed, or its selection became
            // empty.
            RemoveReferring(table, removedMuids, removedSelection, "NodeID", "LinkID");
        }

        private static HashSet<string> Removed(Dictionary<string, List<string>> removedMuids, string tableName)
        {
            List<string> muids;
            // A copy as a set gives fast lookups; a missing table name gives an empty set.
            return removedMuids.TryGetValue(tableName, out muids) ? new HashSet<string>(muids) : new HashSet<string>();
        }

        /// <summary>
        /// The rows of attachedTable (TableName, ObjectMUID) on an object of tableName that stays.
        /// </summary>
        private static List<IMUData> KeepAttached(IDataTableContainer container, string attachedTable, string tableName, Dictionary<string, List<string>> removedMuids)
        {
            var removed = Removed(removedMuids, tableName);
            var owners = container[tableName];
            var attached = container[attachedTable];
            // Rows whose ObjectMUID is not a string, names a removed object, or names no row of
            // tableName are left out.
            return attached.GetMUIDs("TableName", tableName, false, null, false)
                .Select(muid => attached.Get(muid, false))
                .Where(item => item["ObjectMUID"] is string owner && !removed.Contains(owner) && owners.IsMUIDExist(owner))
                .ToList();
        }

        /// <summary>
        /// Deletes the rows of table whose columns name a removed MUID of any table, or whose
        /// SelectionID is in removedSelection when that list is given.
        /// </summary>
        private static void RemoveReferring(IMUTable table, Dictionary<string, List<string>> removedMuids, List<string> removedSelection, params string[] columns)
        {
            // All removed MUIDs are pooled, so a value matches whichever table it was removed
            // from.
            var removed = new HashSet<string>(removedMuids.Values.SelectMany(muids => muids));
            // With no removedSelection the set is empty and the SelectionID test never matches.
            var selections = new HashSet<string>(removedSelection ?? new List<string>());
            var deleted = table.GetMUIDs().Where(muid =>
            {
                var item = table.Get(muid, false);
                // Non-string column values never match. A boundary with NodeID "N5" is deleted
                // when "N5" is in any removed list.
                return columns.Any(column => item[column] is string value && removed.Contains(value))
                       || (item["SelectionID"] is string selection && selections.Contains(selection));
            }).ToList();
            table.MultiDeleteByCommand(deleted, null, true, false);
        }

        #endregion

        #region Time series

        public static List<string> GetNodeIds(string res1DFileName)
        {
            // Each time series method reads the result file again.
            return ResultFile.Read(res1DFileName).NodeWaterLevels.Keys.ToList();
        }

        public static List<string> GetLinkIds(string res1DFileName)
        {
            return ResultFile.Read(res1DFileName).LinkDischarges.Keys.ToList();
        }

        /// <summary>
        /// The water levels of the given nodes, keyed WL_&lt;node&gt;.
        /// </summary>
        public static Dictionary<string, TsData> GetNodeTsData(string res1DFileName, List<string> nodes)
        {
            var result = ResultFile.Read(res1DFileName);
            // Distinct keeps ToDictionary from meeting the same key twice, and nodes absent from
            // the result are dropped: ["N1","N1","X"] gives only "WL_N1" when X has no water
            // level.
            return nodes.Distinct().Where(result.NodeWaterLevels.ContainsKey).ToDictionary(
                node => string.Format("WL_{0}", node),
                node => new TsData { Type = TsType.WL, Times = result.Times, Values = result.NodeWaterLevels[node] });
        }

        /// <summary>
        /// The discharges of the given links, keyed Q_&lt;link&gt;.
        /// </summary>
        public static Dictionary<string, TsData> GetLinkTsData(string res1DFileName, List<string> links)
        {
            var result = ResultFile.Read(res1DFileName);
            // The same as for nodes: duplicates are collapsed, and links without a discharge are
            // skipped.
            return links.Distinct().Where(result.LinkDischarges.ContainsKey).ToDictionary(
                link => string.Format("Q_{0}", link),
                link => new TsData { Type = TsType.Q, Times = result.Times, Values = result.LinkDischarges[link] });
        }

        public static void WriteTsData(string dfs0FileName, Dictionary<string, TsData> data)
        {
            TsFile.Write(dfs0FileName, data);
        }

        public static string GetTsDataTypeName(TsType type)
        {
            return TsFile.GetDataTypeName(type);
        }

        #endregion

        #region Merge

        /// <summary>
        /// The boundary conditions a split made (MUID Sub_&lt;node&gt;) in the merged database,
        /// preset for removal where their node is no longer an end of the merged network.
        /// </summary>
        public static List<BoundaryRemoveCandidates> GetBoundaryCandidates(ProjectModuleSelectionData target, IDataTableContainer dataTables)
        {
            // A separate container on the target database, so the caller's container is not
            // disturbed.
            var container = new DataTableContainer { DataSource = DatasourceHelper.AsDataSource(target) };
            container.DataSource.OpenDatabase();
            try
            {
                // The given container's active model is applied so that the tables read belong to
                // the same model.
                container.SetActiveModel(dataTables.ActiveModel);
                List<string> upstreamEdges, upstreamNodes, downstreamNodes;
                // The end nodes are computed on the merged network.
                EndNodes(container, true, out upstreamEdges, out upstreamNodes, out downstreamNodes);

                var boundaries = container["msm_BBoundary"];
                return boundaries.GetMUIDs()
                    .Where(muid => muid.StartsWith("Sub_", StringComparison.Ordinal))
                    .Select(muid => (msm_BBoundary) boundaries.Get(muid, false))
                    .Select(boundary => new BoundaryRemoveCandidates
                    {
                        Muid = boundary.MUID,
                        Type = Enum.GetName(typeof(GroupTypeEnum), boundary.GroupNo) ?? boundary.GroupNo.ToString(),
                        Remove = !upstreamNodes.Contains(boundary.NodeID) && !downstreamNodes.Contains(boundary.NodeID)
                    })
                    .ToList();
            }
            finally
            {
                // Runs after the return value is built, and also when an exception is thrown, so
                // the database is closed either way.
                container.DataSource.CloseDatabase();
            }
        }

        public static void RemoveBoundariesFromMergedModel(ProjectModuleSelectionData target, IEnumerable<string> muids, IDataTableContainer dataTables)
        {
            var container = new DataTableContainer { DataSource = DatasourceHelper.AsDataSource(target) };
            container.DataSource.OpenDatabase();
            try
            {
                container.SetActiveModel(dataTables.ActiveModel);
                // The MUIDs are enumerated once into a list, and these msm_BBoundary rows are
                // deleted in a single call.
                container["msm_BBoundary"].MultiDeleteByCommand(muids.ToList(), null, true, false);
            }
            finally
            {
                container.DataSource.CloseDatabase();
            }
        }

        #endregion
    }
}
