/*
 * Splits the project's model database by a polygon and merges several databases back into one,
 * then reports on both operations. UpdatePolygonBackgroundLayerList and DisplayPolygon let the
 * user pick a polygon from the map's polygon shapefile layers. ClipSubmodel deletes records inside
 * or outside that polygon in a target database and returns the newly cut links and nodes.
 * GenerateBoundaryConditions uses those lists to write a time series file and add boundary records
 * at the cuts. MergeDatabases copies records from MergeSources into a new MergeTarget. The public
 * properties carry state between these calls and into ReportSplit and ReportMerge, and OnViewSet
 * must run before any method that uses the map services.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using DevExpress.XtraEditors;
using LANNOLOR.Amelia.DataModule.Services.DataSource;
using LANNOLOR.Amelia.DataModule.Services.DataSource.DataTypes;
using LANNOLOR.Amelia.DataModule.Services.DataTables;
using LANNOLOR.Amelia.Infrastructure.Interface;
using LANNOLOR.Amelia.MapView.Interface.Services;
using LANNOLOR.Amelia.DataModule.Interface.Services;
using LANNOLOR.Amelia.ProjectLoaderPFS.Interface.Service;
using LANNOLOR.Amelia.ProjectNodeData.SetupCommon;
using LANNOLOR.Amelia.SharedComponents;
using LANNOLOR.Amelia.Tools.SubmodelManager;
using LANNOLOR.Amelia.Tools.SubmodelManagerUI.Properties;
using LANNOLOR.Amelia.Tools.ReportingEngine;
using LANNOLOR.Amelia.Tools.ReportingEngine.Configuration;
using LANNOLOR.Amelia.Tools.Reporting.Interface;
using LANNOLOR.Amelia.Tools.ReportingUI;
using LANNOLOR.Services.TimeSeries;
using GeoAPI.Geometries;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using PanelContainerSmartPartInfo = CABDevExpress.SmartPartInfos.DockManagerSmartPartInfo;
using ThinkGeo.MapSuite.Core;

namespace LANNOLOR.Amelia.Tools.SubmodelManagerUI
{
    /// <summary>
    /// Presenter holding the split settings, the merge settings and the issue lists shared by the
    /// operations and the two report builders.
    /// </summary>
    public class SubmodelManagerPresenter : Presenter<ICloneDatabase>
    {
        #region private fields

        /// <summary>
        /// Stays null until OnViewSet runs. Until then UpdatePolygonBackgroundLayerList throws a
        /// NullReferenceException.
        /// </summary>
        private IMapViewLayers _mapViewLayers;
        /// <summary>
        /// Also filled in OnViewSet. DisplayPolygon and Shutdown use it to highlight map features
        /// and to clear the highlight.
        /// </summary>
        private IMapViewAccessor _mapViewAccessor;
        #endregion

        #region constructors

        /// <summary>
        /// Both target databases start enabled, and every cut list and issue list starts empty, so
        /// code that reads them never meets null. MergeSources, MergeTarget and
        /// PolygonBackgroundLayerList stay null here and must be set before any method that reads
        /// them.
        /// </summary>
        public SubmodelManagerPresenter()
        {
            CreateDatabase1 = true;
            CreateDatabase2 = true;
            UpstreamEdges1 = new List<string>();
            UpstreamNodes1 = new List<string>();
            DownstreamNodes1 = new List<string>();
            UpstreamEdges2 = new List<string>();
            UpstreamNodes2 = new List<string>();
            DownstreamNodes2 = new List<string>();
            BoundaryConditions = new BoundaryConditions();
            SplitIssues = new List<IssuesToReport>();
            MergeIssues = new List<IssuesToReport>();
        }
        #endregion

        #region public methods
        /// <summary>
        /// Replaces the dictionary on each call with one entry for each non-database layer whose
        /// file exists on disk and whose shape type is Polygon, PolygonM or PolygonZ. Layers of any
        /// other type, and layers whose file is missing, are skipped without notice.
        /// </summary>
        public void UpdatePolygonBackgroundLayerList()
        {
            PolygonBackgroundLayerList = new Dictionary<string, string>();
            List<string> layerFiles = _mapViewLayers.GetNonDbSelectableLayerNames();
            foreach (string name in layerFiles)
            {
                string fileName = _mapViewLayers.GetLayerFilePath(name);
                if (File.Exists(fileName))
                {
                    // RequireIndex is false, so a shapefile can be opened even when it has no
                    // spatial index file beside it.
                    ShapeFileFeatureLayer layer = new ShapeFileFeatureLayer(fileName){ RequireIndex = false };
                    layer.Open();
                    if (layer.GetShapeFileType() == ShapeFileType.Polygon
                        || layer.GetShapeFileType() == ShapeFileType.PolygonM
                        || layer.GetShapeFileType() == ShapeFileType.PolygonZ)
                    {
                        // The key is the file path and the value is the layer name, because
                        // DisplayPolygon looks layers up by path. Add throws if two layers point
                        // at the same file.
                        PolygonBackgroundLayerList.Add(fileName, name);
                    }
                    layer.Close();
                }
            }
        }

        #region DataTablesContainer

        /// <summary>
        /// Resolved from the WorkItem services on every access. Get(true) throws if no container is
        /// registered. Its ActiveModel is copied onto every temporary container this class creates,
        /// so their table lookups follow the project's model.
        /// </summary>
        public IDataTableContainer DataTables { get { return WorkItem.Services.Get<IDataTableContainer>(true); } } 

        #endregion

        /// <summary>
        /// Used only by ReportSplit, where it is shown as the path of the clip layer.
        /// </summary>
        public string PolygonBackgroundLayer { get; set; }
        /// <summary>
        /// Zero-based index of the chosen polygon record. ReportSplit adds one before showing it,
        /// so index 0 is reported as record 1.
        /// </summary>
        public int PolygonRecordIndex { get; set; }
        /// <summary>
        /// ReportSplit lists this database with the inside label and TargetDatabase2 with the
        /// outside label.
        /// </summary>
        public IDataSource TargetDatabase1 { get; set; }
        public IDataSource TargetDatabase2 { get; set; }
        /// <summary>
        /// When false, ReportSplit leaves out the row and the boundary series entry for that
        /// target.
        /// </summary>
        public bool CreateDatabase1 { get; set; }
        public bool CreateDatabase2 { get; set; }

        /// <summary>
        /// One group of cut lists for each target database. ClipSubmodel produces values of this
        /// shape through its out parameters.
        /// </summary>
        public List<string> UpstreamEdges1 { get; set; }
        public List<string> UpstreamNodes1 { get; set; }
        public List<string> DownstreamNodes1 { get; set; }
        public List<string> UpstreamEdges2 { get; set; }
        public List<string> UpstreamNodes2 { get; set; }
        public List<string> DownstreamNodes2 { get; set; }

        /// <summary>
        /// GenerateBoundaryConditions reads Res1DInputFileName from this object. ReportSplit reads
        /// Setup, Executed and the two dfs0 file names.
        /// </summary>
        public BoundaryConditions BoundaryConditions { get; set; }

        /// <summary>
        /// MergeDatabases takes the SRID of the first entry, so the list must hold at least one
        /// source.
        /// </summary>
        public List<ProjectModuleSelectionData> MergeSources { get; set; }
        public ProjectModuleSelectionData MergeTarget { get; set; }
        /// <summary>
        /// Injected by the CAB container through ServiceDependency. MergeDatabases writes its
        /// success message to it.
        /// </summary>
        [ServiceDependency] public ILogService LogService { get; set; }
        /// <summary>
        /// Set to true by GenerateBoundaryConditions each time it records an issue. Nothing in this
        /// class resets it.
        /// </summary>
        public bool SplitIssuesExist { get; set; }
        /// <summary>
        /// GenerateBoundaryConditions appends to this list, and nothing in this class clears it, so
        /// issues build up across calls and all of them appear in ReportSplit.
        /// </summary>
        public List<IssuesToReport> SplitIssues { get; set; }
        /// <summary>
        /// Cleared at the start of every MergeDatabases call, so ReportMerge shows only the issues
        /// from the latest merge.
        /// </summary>
        private List<IssuesToReport> MergeIssues { get; set; }

        /// <summary>
        /// Opens the target, copies the source into it and closes it. The Progress callback
        /// discards the counts. The method always returns true, and an exception from the copy
        /// propagates to the caller before CloseDatabase runs.
        /// </summary>
        public bool CopyDatabase(BaseDataSource source, BaseDataSource target)
        {
            target.OpenDatabase();

            LANNOLOR.Amelia.DataModule.Services.DataSource.CopyDatabase.Copy(source, target, Progress);
            target.CloseDatabase();

            // Forces a full collection and waits for finalizers, so objects released by the copy
            // are finalized before the caller continues.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            return true;
        }

        /// <summary>
        /// Delegates to DatasourceHelper.Validate with false as its last argument. Any message
        /// comes back through error.
        /// </summary>
        public bool Validate(ProjectModuleSelectionData target, out string error)
        {
            return DatasourceHelper.Validate(target, out error, false);
        }

        /// <summary>
        /// Creates the database described by target with the given SRID. Failures are reported
        /// through error and not thrown, which is why MergeDatabases checks error after calling it.
        /// </summary>
        public IDataSource CreateDatabase(ProjectModuleSelectionData target, int srid, out string error)
        {
            return DatasourceHelper.CreateDatabase(target, srid, out error);
        }

        public DataTable GetAllFeatureData(string fileName)
        {
            return DatasourceHelper.GetAllFeatureData(fileName);
        }

        #region ClipSubmodel

        /// <summary>
        /// Edits targetDatasource in place. With clipOutsidePolygon true it deletes every record in
        /// the geometric tables that the polygon does not keep; with false it deletes the kept
        /// records instead, so two calls with opposite flags split the model on the same selection.
        /// Dependent records are then cleaned up. The out lists hold only the cuts that did not
        /// exist before the clip, plus the surviving ends of deleted links.
        /// </summary>
        public void ClipSubmodel(
            IDataSource targetDatasource, MultipolygonShape polygon,
            out List<string> upstreamEdges, out List<string> upstreamNodes, out List<string> downstreamNodes, 
           bool clipOutsidePolygon=true)
        {
            // A fresh container bound to the target, using the project's active model, so the clip
            // never touches the project's own container.
            var container = new DataTableContainer {DataSource = targetDatasource};
            container.DataSource.OpenDatabase();
            container.SetActiveModel(DataTables.ActiveModel);

            List<string> originalUpstreamEdges, originalUpstreamNodes, originalDownstreamNodes;
            // Open ends that already exist are recorded before anything is deleted, so they can be
            // subtracted at the end and are not reported as new cuts.
            SubmodelManagerHelper.EndNodes(container, clipOutsidePolygon, out originalUpstreamEdges, out originalUpstreamNodes, out originalDownstreamNodes);

            // These tables are chosen by geometry. The same list drives the deletions later, so
            // each name must get an entry in removedMuids.
            var tables = new List<string> { "msm_Link", "msm_Node", "msm_Catchment", "msm_Pump", "msm_Weir", "msm_Valve", "msm_Orifice", "msm_LoadPoint", "m_Station", "msm_CurbInlet" };
            // Maps each table name to the MUIDs that will be deleted. The helper methods further
            // down also read it to find dependent records that must go.
            var removedMuids = new Dictionary<string, List<string>>();
            //Find the muids of objects to keep on each table.
            foreach (var tableName in tables)
            {
                var table = container[tableName];
                var keepMuids = new List<string>();
                // A multipolygon is tested one part at a time, so a record that meets two parts
                // appears twice in keepMuids.
                foreach (var poly in polygon.Polygons)
                {
                    // Converts the ThinkGeo polygon part to a GeoAPI IPolygon through well-known
                    // binary, because the table query takes that type.
                    IPolygon partPolygon = SharedComponents.GeoAPIHelper.GetIPolygonFromWKB(poly.GetWellKnownBinary());
                    keepMuids.AddRange(table.GetPolygonIntersectingMuids(partPolygon));
                }

                // Touching the polygon is not enough to keep a catchment. It must lie inside, or
                // have most of its own area inside.
                if (tableName == "msm_Catchment")
                {
                    var tmpKeepMuids = new List<string>();
                    foreach (var muid in keepMuids)
                    {
                        var item = (msm_Catchment)table.Get(muid, false);
                        var catchPoly = new PolygonShape(item.GeometryWKB);
                        // Example: a 10-acre catchment with 6 acres inside the polygon is kept.
                        // With exactly 5 acres inside it is dropped, because the comparison below
                        // is strict. Any other intersecting catchment is also dropped from the
                        // keep list.
                        if (catchPoly.IsWithin(polygon))
                            tmpKeepMuids.Add(muid);
                        else if (catchPoly.Overlaps(polygon))
                        {
                            //If the catchment record overlaps the polygon check to see if its contributing area
                            //is inside a half or less of the polygon to determine if we keep it.
                            var catchmentArea = catchPoly.GetArea(GeographyUnit.Meter, AreaUnit.Acres);
                            // The area of the intersection, in the same unit as catchmentArea.
                            // Only the ratio of the two matters, and the Meter setting treats the
                            // coordinates as meters.
                            var overlapArea = catchPoly.GetIntersection(polygon).GetArea(GeographyUnit.Meter, AreaUnit.Acres);
                            if (overlapArea > catchmentArea / 2)
                            {
                                tmpKeepMuids.Add(muid);
                            }
                        }
                    }
                    keepMuids = tmpKeepMuids;
                }
                // True keeps the records inside and deletes all others. False deletes exactly the
                // records the polygon selected, which keeps the outside.
                if (clipOutsidePolygon)
                {
                    var allMuids = table.GetMUIDs();
                    var removeMuids = allMuids.Except(keepMuids).ToList();
                    removedMuids.Add(tableName, removeMuids);
                }
                else
                    removedMuids.Add(tableName, keepMuids);
            }

            // The endpoints of each doomed link are saved now, because the link rows are gone once
            // the deletion runs. The cut detection after the delete still needs them.
            var toAndFromNodeForDeletedPipes = new Dictionary<string, Tuple<string, string>>();

            foreach (var linkMuid in removedMuids["msm_Link"])
            {
                var linkData = (msm_Link)container["msm_Link"].Get(linkMuid, false);
                // Item1 is the from-node and Item2 is the to-node, as the loop after the delete
                // reads them.
                toAndFromNodeForDeletedPipes[linkMuid] = new Tuple<string, string>(linkData._FromNodeID, linkData._ToNodeID);
            }

            // Node records that KeepNodes returns for each connecting table are collected here as
            // full records, so they can be written back after msm_Node is cleaned.
            var keepNodeMuids = new List<IMUData>();
            keepNodeMuids.AddRange(SubmodelManagerHelper.KeepNodes(container, "msm_Link",removedMuids ));
            keepNodeMuids.AddRange(SubmodelManagerHelper.KeepNodes(container, "msm_Pump", removedMuids));
            keepNodeMuids.AddRange(SubmodelManagerHelper.KeepNodes(container, "msm_Weir", removedMuids));
            keepNodeMuids.AddRange(SubmodelManagerHelper.KeepNodes(container, "msm_Valve", removedMuids));
            keepNodeMuids.AddRange(SubmodelManagerHelper.KeepNodes(container, "msm_Orifice", removedMuids));
            keepNodeMuids.AddRange(SubmodelManagerHelper.KeepNodes(container, "msm_CurbInlet", removedMuids));

            // Removes duplicates by MUID, keeping the first record, because one node can be
            // returned for several tables. Inserting duplicates would clash on MUID.
            var keepLinkNodes = keepNodeMuids.GroupBy(node => node.MUID)
                        .Select(group => group.First())
                        .ToList();

            // These boundary records are saved before RemoveBoundaries deletes rows, and they are
            // inserted again after it.
            var keepBoundaryMuids = new List<IMUData>();
            keepBoundaryMuids.AddRange(SubmodelManagerHelper.KeepBoundaryConditions(container, "msm_Link", removedMuids));

            var keepLoadPointMuids = new List<IMUData>();
            // The load points returned here are taken off the deletion list. List.Remove drops
            // only the first match, so a MUID listed twice would stay listed once.
            keepLoadPointMuids.AddRange(SubmodelManagerHelper.KeepLoadPoints(container, "msm_Node", removedMuids));
            keepLoadPointMuids.AddRange(SubmodelManagerHelper.KeepLoadPoints(container, "msm_Link", removedMuids));
            foreach (var keepLoadPointMuid in keepLoadPointMuids.Where(lp => removedMuids["msm_LoadPoint"].Contains(lp.MUID)))
                removedMuids["msm_LoadPoint"].Remove(keepLoadPointMuid.MUID);

            var keepStationMuids = new List<IMUData>();
            // Same rescue as for load points, applied to stations attached to nodes, links and
            // structures.
            keepStationMuids.AddRange(SubmodelManagerHelper.KeepStations(container, "msm_Node", removedMuids));
            keepStationMuids.AddRange(SubmodelManagerHelper.KeepStations(container, "msm_Link", removedMuids));
            keepStationMuids.AddRange(SubmodelManagerHelper.KeepStations(container, "msm_Pump", removedMuids));
            keepStationMuids.AddRange(SubmodelManagerHelper.KeepStations(container, "msm_Weir", removedMuids));
            keepStationMuids.AddRange(SubmodelManagerHelper.KeepStations(container, "msm_Orifice", removedMuids));
            keepStationMuids.AddRange(SubmodelManagerHelper.KeepStations(container, "msm_Valve", removedMuids));
            foreach (var keepStationMuid in keepStationMuids.Where(s => removedMuids["m_Station"].Contains(s.MUID)))
                removedMuids["m_Station"].Remove(keepStationMuid.MUID);

            List<string> removedSelection;
            // Must run before the AD, LTS, ECOLAB template and boundary removals, because they
            // take removedSelection as input.
            SubmodelManagerHelper.RemoveSelectionItems(container["m_Selection"], removedMuids, out removedSelection);

            // Deletes the records chosen above, after the rescued load points and stations were
            // taken off the lists.
            foreach (var tableName in tables)
                container[tableName].MultiDeleteByCommand(removedMuids[tableName], null, true, false);

            // Puts the saved node records back, so a node the polygon test removed returns when a
            // kept link or structure still needs it.
            container["msm_Node"].MultiInsertWithoutUnitConversion(keepLinkNodes, true);

            // Recomputes the open ends on the clipped model, then subtracts the original ends.
            // Example: if upstreamNodes was ["A"] before and is ["A","B"] now, the result is
            // ["B"].
            SubmodelManagerHelper.EndNodes(container, clipOutsidePolygon, out upstreamEdges, out upstreamNodes, out downstreamNodes);
            upstreamEdges = upstreamEdges.Except(originalUpstreamEdges).ToList();
            upstreamNodes = upstreamNodes.Except(originalUpstreamNodes).ToList();
            downstreamNodes = downstreamNodes.Except(originalDownstreamNodes).ToList();
            // The surviving node MUIDs, used to check which ends of the deleted links are still in
            // the model.
            var nodeMuidsForResult = container["msm_Node"].GetMUIDs();
            // For each deleted link whose to-node survived, that link and node are also reported
            // as an upstream cut, and a surviving from-node as a downstream cut. This applies even
            // when EndNodes did not return them. Entries are added only once.
            foreach (var muid in toAndFromNodeForDeletedPipes.Keys)
            {
                // Example: link L1 from N1 to N2 was deleted and N2 survives, so L1 joins
                // upstreamEdges and N2 joins upstreamNodes.
                if (nodeMuidsForResult.Contains(toAndFromNodeForDeletedPipes[muid].Item2))
                {
                    if(!upstreamEdges.Contains(muid))
                        upstreamEdges.Add(muid);
                    if (!upstreamNodes.Contains(toAndFromNodeForDeletedPipes[muid].Item2))
                        upstreamNodes.Add(toAndFromNodeForDeletedPipes[muid].Item2);
                }

                // A from-node that is already listed as upstream is not added again as downstream,
                // so this loop never puts a node in downstreamNodes that upstreamNodes already
                // holds.
                if (nodeMuidsForResult.Contains(toAndFromNodeForDeletedPipes[muid].Item1) 
                    && !downstreamNodes.Contains(toAndFromNodeForDeletedPipes[muid].Item1)
                    && !upstreamNodes.Contains(toAndFromNodeForDeletedPipes[muid].Item1))
                    downstreamNodes.Add(toAndFromNodeForDeletedPipes[muid].Item1);
            }


            //Remove RTCSensor(_LocID); RTC(_LocID); Selection(ItemMUID); 
            //LoadPoint(PolygonMUID); Station(PolygonMUID); Measurement(_OnObjectMUID); 
            //Accordingly all AD, LTS, and ECOLAB...
            //and the muids in Selection
            SubmodelManagerHelper.RemoveRtcSensors(container["msm_RTCSensor"], removedMuids);
            SubmodelManagerHelper.RemoveRtc(container["msm_RTC"], removedMuids);
            SubmodelManagerHelper.RemoveLoadPoints(container["msm_LoadPoint"], removedMuids);
            SubmodelManagerHelper.RemoveStations(container["m_Station"], removedMuids);
            SubmodelManagerHelper.RemoveMeasurements(container["m_Measurement"], removedMuids);

            // The AD, LTS, ECOLAB template and boundary removals also receive the deleted
            // selection MUIDs. The four ECOLAB tables after the template get null in their place.
            SubmodelManagerHelper.RemoveAdItems(container["msm_ADComponentIni"], removedMuids, removedSelection);
            SubmodelManagerHelper.RemoveAdItems(container["msm_ADDispersionLocal"], removedMuids, removedSelection);

            SubmodelManagerHelper.RemoveLtsItems(container["msm_LTSJobStart"], removedMuids, removedSelection);
            SubmodelManagerHelper.RemoveLtsItems(container["msm_LTSResultLocal"], removedMuids, removedSelection);
            SubmodelManagerHelper.RemoveLtsItems(container["msm_LTSRunS"], removedMuids, removedSelection);

            SubmodelManagerHelper.RemoveEcoLabItems(container["msm_ECOLABTemplate"], removedMuids, removedSelection);
            SubmodelManagerHelper.RemoveEcoLabItems(container["msm_SWQPollutant"], removedMuids, null);
            SubmodelManagerHelper.RemoveEcoLabItems(container["msm_ECOLABComponent"], removedMuids, null);
            SubmodelManagerHelper.RemoveEcoLabItems(container["msm_ECOLABForcing"], removedMuids, null);
            SubmodelManagerHelper.RemoveEcoLabItems(container["msm_ECOLABCoeff"], removedMuids, null);

            SubmodelManagerHelper.RemoveBoundaries(container["msm_BBoundary"], removedMuids, removedSelection);
            SubmodelManagerHelper.RemoveLidItems(container["msm_LIDusage"], removedMuids);

            // The boundary records saved before RemoveBoundaries ran are written back here.
            container["msm_BBoundary"].MultiInsertWithoutUnitConversion(keepBoundaryMuids, true);

            // A hydrograph-dependent boundary on a node that is now a downstream cut is deleted,
            // because that node becomes a boundary node below. The MUID list is read once, before
            // any row in the loop is deleted.
            foreach (var bctMuid in container["msm_BBoundary"].GetMUIDs())
            {
                var item = (msm_BBoundary)container["msm_BBoundary"].Get(bctMuid, false);
                if (item.TypeNo == (int)MSMUBoundaryTypeEnum.HydDependent && downstreamNodes.Contains(item.NodeID))
                {
                    container["msm_BBoundary"].Delete(item);
                }
            }
            // Each downstream cut node of Network type is retyped as BC, and nodes of other types
            // keep their type. MergeDatabases reverses this for nodes that are no longer ends.
            var ownertable = (IMSMNodeTable)container["msm_Node"];
            foreach (string downstreamNode in downstreamNodes)
            {
                var typeNo = ((msm_Node)((IMUTable)ownertable).Get(downstreamNode, false)).TypeNo;

                if (typeNo == (int)MSMUNodeTypeEnum.Network)
                {
                    ((IMUTable)ownertable).SetValue(downstreamNode, "TypeNo", (int)MSMUNodeTypeEnum.BC);

                }
            }
            // Closes the target and forces collection with finalizers, as CopyDatabase does.
            container.DataSource.CloseDatabase();
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// Reads link series for upstreamEdges and node series for downstreamNodes from
        /// BoundaryConditions.Res1DInputFileName, and writes them to dfs0Filename. In
        /// targetDatabase it then reports existing boundaries that clash with upstream nodes, and
        /// adds one boundary named Sub_&lt;node&gt; for each cut node, linked to that file.
        /// </summary>
        public void GenerateBoundaryConditions(IDataSource targetDatabase, List<string> upstreamEdges, List<string> upstreamNodes,
            List<string> downstreamNodes, string dfs0Filename)
        {
            var linkTsData = SubmodelManagerHelper.GetLinkTsData(BoundaryConditions.Res1DInputFileName, upstreamEdges);
            var nodeTsData = SubmodelManagerHelper.GetNodeTsData(BoundaryConditions.Res1DInputFileName, downstreamNodes);
            // Merges the link and node series by key. When a key appears in both, the link entry
            // wins, because GroupBy keeps the order of the concatenation.
            var tsData = linkTsData.Concat(nodeTsData).GroupBy(d => d.Key).ToDictionary(d => d.Key, d => d.First().Value);

            SubmodelManagerHelper.WriteTsData(dfs0Filename, tsData);

            //Open the target DB and create all the BCTs needed.
            var container = new DataTableContainer { DataSource = targetDatabase };
            container.DataSource.OpenDatabase();
            container.SetActiveModel(DataTables.ActiveModel);
            // New boundary rows are stamped with the current alternative of msm_BBoundary.
            int altId = container.DataSource.ScenarioManager.GetCurrentAlternative("msm_BBoundary").AltID;

            var boundaryTable = (IMSMBBoundaryTable)container["msm_BBoundary"];
            // Builds the filter TypeNo = 9, the HydDependent type given in the inflow record
            // below. An existing boundary of this type on an upstream node is reported as an
            // inflow issue.
            string filter = string.Format(CultureInfo.InvariantCulture, "{0} = 9", "TypeNo");
            foreach (string boundaryMUID in container.DataSourceBase.GetStringsWhereAndOrdered("msm_BBoundary", "MUID", filter, null, true, false, null))
            {
                var b = (msm_BBoundary)container["msm_BBoundary"].Get(boundaryMUID, false);
                if (upstreamNodes.Contains(b.NodeID))
                {
                    SplitIssuesExist = true;
                    SplitIssues.Add(new IssuesToReport
                    {
                        SourceDatabase = SubmodelManagerHelper.GetDatabaseName(DatasourceHelper.AsProjectModuleSelectionData(targetDatabase)),
                        Muid = boundaryMUID,
                        Table = "msm_BBoundary",
                        Message = string.Format(CultureInfo.InvariantCulture, Resources.SubmodelManagerBoundaryConditionsInflowIssue, b.NodeID)
                    });
                }
            }
            // Same check for type 12, the WaterLevel type given in the outflow record below. These
            // boundaries are also matched against upstreamNodes and reported with the outflow
            // message.
            filter = string.Format(CultureInfo.InvariantCulture, "{0} = 12", "TypeNo");
            foreach (var boundaryMUID in container.DataSourceBase.GetStringsWhereAndOrdered("msm_BBoundary", "MUID", filter, null, true, false, null))
            {
                var b = (msm_BBoundary)container["msm_BBoundary"].Get(boundaryMUID, false);
                if (upstreamNodes.Contains(b.NodeID))
                {
                    SplitIssuesExist = true;
                    SplitIssues.Add(new IssuesToReport
                    {
                        SourceDatabase = SubmodelManagerHelper.GetDatabaseName(DatasourceHelper.AsProjectModuleSelectionData(targetDatabase)),
                        Muid = boundaryMUID,
                        Table = "msm_BBoundary",
                        Message = string.Format(CultureInfo.InvariantCulture, Resources.SubmodelManagerBoundaryConditionsOutflowIssue, b.NodeID)
                    });
                }
            }

            foreach (string upstreamNode in upstreamNodes)
            {
                // Example: node N12 gives the boundary MUID Sub_N12. Any existing row with that
                // MUID is deleted first, so running again replaces it and does not clash.
                var name = string.Format("Sub_{0}", upstreamNode);
                if (((IMUTable)boundaryTable).IsMUIDExist(name)) //BCT
                    ((IMUTable)boundaryTable).MultiDeleteByCommand(new List<string> { name }, null, true, false);

                string firstLink = String.Empty;
                // Only the first link leaving the node is used. Its MUID forms the series name
                // Q_<link>. With several outgoing links the rest are ignored, in the order
                // GetMUIDs returns them.
                var links = container["msm_Link"].GetMUIDs("_FromNodeID", upstreamNode, false, null, false).ToList();
                if (links.Any())
                {
                    firstLink = links[0];
                }

                var item = new msm_BBoundary
                {
                    MUID = name,
                    AltID = altId,
                    TypeNo = (int)MSMUBoundaryTypeEnum.HydDependent, //9,
                    GroupNo = (int)GroupTypeEnum.Inflow, //2,
                    ApplyBoundaryNo = (int)ApplyBoundaryTypeEnum.TimeSeries, //1,
                    ConnectionTypeNo = (int)TsConnectionEnum.Result1D, //3,
                    NodeID = upstreamNode,
                    VariationNo = (int)BoundaryVariationTypeEnum.Time,
                    TSConnection = dfs0Filename,
                    TimeseriesName = string.Format("Q_{0}", firstLink),
                    DataTypeName = SubmodelManagerHelper.GetTsDataTypeName(TsType.Q),
                    Fraction = 1.0
                };

                // A node with no outgoing link still gets a boundary row, but without a connection
                // type or series name, and an incomplete-boundary issue is recorded for it.
                if (String.IsNullOrEmpty(firstLink))
                {
                    item.ConnectionTypeNo = null;
                    item.TimeseriesName = String.Empty;
                    SplitIssuesExist = true;
                    SplitIssues.Add(new IssuesToReport
                    {
                        SourceDatabase = SubmodelManagerHelper.GetDatabaseName(DatasourceHelper.AsProjectModuleSelectionData(targetDatabase)),
                        Muid = name,
                        Table = "msm_BBoundary",
                        Message =
                            string.Format(CultureInfo.InvariantCulture, Resources.SubmodelManagerBoundaryConditionIncompletePattern, "TypeNo","TimeseriesName")
                    });
                }

                ((IMUTable)boundaryTable).Insert(item);

            }
            // Each downstream node gets a water-level boundary that reads the series WL_<node>.
            // This loop uses the same Sub_<node> name as the upstream loop, so a node in both
            // lists ends up with only this row.
            foreach (var downstreamNode in downstreamNodes)
            {
                var name = string.Format("Sub_{0}", downstreamNode);
                if (((IMUTable)boundaryTable).IsMUIDExist(name)) //BCT
                    ((IMUTable)boundaryTable).MultiDeleteByCommand(new List<string> { name }, null, true, false);

                var item = new msm_BBoundary
                {
                    MUID = name,
                    AltID = altId,
                    TypeNo = (int)MSMUBoundaryTypeEnum.WaterLevel, //12,
                    GroupNo = (int)GroupTypeEnum.WaterLevel, //3,
                    ApplyBoundaryNo = (int)ApplyBoundaryTypeEnum.TimeSeries, //1,
                    ConnectionTypeNo = (int)TsConnectionEnum.Result1D, //3,
                    NodeID = downstreamNode,
                    VariationNo = (int)BoundaryVariationTypeEnum.Time,
                    TSConnection = dfs0Filename,
                    TimeseriesName = string.Format("WL_{0}", downstreamNode),
                    DataTypeName = SubmodelManagerHelper.GetTsDataTypeName(TsType.WL),
                    Fraction = 1.0
                };

                ((IMUTable)boundaryTable).Insert(item);

            }
            // Closes the target database. Unlike ClipSubmodel, no forced collection follows.
            container.DataSource.CloseDatabase();
        }

        /// <summary>
        /// Returns true on failure and false on success. The failure path covers both a creation
        /// error from CreateDatabase and any exception, whose message becomes error. Sources are
        /// copied in list order, so on a MUID clash the first source wins.
        /// </summary>
        public bool MergeDatabases(out string error)
        {
            var fail = false;

            Stopwatch totalTime = new Stopwatch();
            totalTime.Start();
            MergeIssues.Clear();
            IDataSource target = null, sourceDataSource = null;

            try
            {
                // The new target takes the SRID of the first source. An empty list throws here,
                // and the catch turns that into a failure.
                var srid = DatasourceHelper.AsDataSource(MergeSources[0]).SRID;
                target = DatasourceHelper.CreateDatabase(MergeTarget, srid, out error);
                if (!string.IsNullOrEmpty(error))
                {
                    totalTime.Stop();
                    // Returns early with the creation message in error. No status message is sent
                    // on this path.
                    return true;
                }

                #region copy all from MergeSource to MergeTarget
                // The target is opened once and stays open while every source is opened, copied
                // and closed in turn.
                var targetDataTables = new DataTableContainer {DataSource = target};
                target.OpenDatabase();
                targetDataTables.SetActiveModel(DataTables.ActiveModel);
                foreach (var source in MergeSources)
                {
                    // sourceDataSource is kept outside the try, so the catch can close the source
                    // that was open when an exception occurred.
                    var sourceDataTables = new DataTableContainer { DataSource = sourceDataSource = DatasourceHelper.AsDataSource(source) };
                    sourceDataTables.DataSource.OpenDatabase();
                    sourceDataTables.SetActiveModel(DataTables.ActiveModel);

                    // For each table in the active model, the table with the same name is read
                    // from the source. Example: if sources A and B both hold link L1, A's copy is
                    // inserted and B's is logged with the MUID-exists message and skipped.
                    foreach (var targetDb in targetDataTables.ActiveModelTables.ToList())
                    {
                        var sourceDb = sourceDataTables[targetDb.TableName];
                        foreach (var muid in sourceDb.GetMUIDs())
                        {
                            if (targetDb.IsMUIDExist(muid))
                            {
                                MergeIssues.Add(new IssuesToReport()
                                    {
                                        SourceDatabase = SubmodelManagerHelper.GetDatabaseName(source), 
                                        Table = targetDb.TableName, 
                                        Muid = muid,
                                        Message = Resources.SubmodelManagerMergeItemMuidExists
                                    });
                                continue;
                            }
                                
                            var item = sourceDb.Get(muid, false);
                            // Every copied record gets AltID 0, whatever alternative it had in its
                            // source.
                            item.AltID = 0;
                            targetDb.Insert(item);
                        }
                    }

                    // Only selection MUIDs that already exist in the target enter the body. When
                    // no target row has the same SelectionID, TableName and ItemMUID, the row is
                    // inserted under a new unique MUID and the renaming is logged.
                    var targetSelection = targetDataTables["m_Selection"];
                    foreach (var muid in sourceDataTables["m_Selection"].GetMUIDs())
                    {
                        if (targetSelection.IsMUIDExist(muid))
                        {
                            var item = (m_Selection)sourceDataTables["m_Selection"].Get(muid, false);
                            if (!targetSelection.GetMUIDs("SelectionID", item.SelectionID, "TableName", item.TableName, "ItemMUID", item.ItemMUID).Any())
                            {
                                var newItem = new m_Selection
                                {
                                    AltID = 0,
                                    MUID = targetSelection.CreateUniqueMuid(),
                                    SelectionID = item.SelectionID, 
                                    TableName = item.TableName, 
                                    ItemMUID = item.ItemMUID
                                };
                                targetSelection.Insert(newItem);
                                MergeIssues.Add(new IssuesToReport()
                                    {
                                        SourceDatabase = SubmodelManagerHelper.GetDatabaseName(source), 
                                        Table = targetSelection.TableName, 
                                        Muid = muid,
                                        Message = string.Format(CultureInfo.InvariantCulture, Resources.SubmodelManagerMergeItemAsNewMuidPattern, newItem.MUID)
                                    });
                            }
                        }
                    }
                    sourceDataTables.DataSource.CloseDatabase();
                }
                
                #endregion

                #region fix to new boundary
                List<string> upstreamEdges, upstreamNodes, downstreamNodes;
                // Open ends are recomputed on the merged model. Any BC node that is not a
                // downstream end is reset to Network, which undoes ClipSubmodel's retyping at
                // seams that the merge has joined again.
                SubmodelManagerHelper.EndNodes(targetDataTables, true, out upstreamEdges, out upstreamNodes, out downstreamNodes);

                var ownertable = (IMSMNodeTable)targetDataTables["msm_Node"];
                foreach (string node in targetDataTables["msm_Node"].GetMUIDs())
                {
                    var typeNo = ((msm_Node)((IMUTable)ownertable).Get(node, false)).TypeNo;
                    if (typeNo == (int)MSMUNodeTypeEnum.BC && !downstreamNodes.Contains(node))
                    {
                        ((IMUTable)ownertable).SetValue(node, "TypeNo", (int)MSMUNodeTypeEnum.Network);
                    }
                }
                #endregion

                // Reached only when no exception occurred. The catch closes the databases on the
                // other path.
                target.CloseDatabase();
            }
            catch (Exception ex)
            {
                // Any exception marks the merge as failed and its message becomes error. The last
                // source opened is closed again, even if it was already closed, and so is the
                // target.
                fail = true;
                error = ex.Message;
                sourceDataSource?.CloseDatabase();
                target?.CloseDatabase();
            }


            totalTime.Stop();

            if (!fail)
            {
                // The elapsed time is given in seconds. Example: 2500 ms is shown as 2.5. The
                // message is published globally on StatusUpdate and written to the log.
                string statusMessage = string.Format(Resources.MergeDatabasesStatusPattern, totalTime.ElapsedMilliseconds / 1000.0);
                WorkItem.EventTopics["StatusUpdate"].Fire(this, new StatusInfoEventArgs(statusMessage, false, TraceEventType.Information, -1, 100), null, PublicationScope.Global);
                LogService.AddToView(statusMessage, TraceEventType.Information);
            }

            return fail;
        }

        /// <summary>
        /// Reuses or registers the shared reporting engine and clears its tables, because they
        /// persist between runs. It then builds a Sources table, a Target table and one table for
        /// each table name in MergeIssues, runs the engine and shows the result in a modal view.
        /// </summary>
        public void ReportMerge()
        {
            // Get without ensureExists returns null when no engine is registered, and AddNew then
            // creates one and registers it in the root WorkItem.
            var engine =
                WorkItem.RootWorkItem.Services.Get<IReportingEngine>() ??
                WorkItem.RootWorkItem.Services.AddNew<ReportingEngine.ReportingEngine, IReportingEngine>();

            engine.Configuration.ModelSummary.Enabled = false;
            engine.Configuration.UseStyle = true;
            engine.Configuration.StyleFileName = Predefinitions.DefaultStyle;
            engine.Configuration.ReportingStatusTables.Clear();
            engine.Configuration.DynamicTables.Clear();

            var table = new DataTable("Sources");
            table.ExtendedProperties["Name"] = table.TableName;
            var column = new DataColumn("Database");
            column.ExtendedProperties["Name"] = column.ColumnName;
            table.Columns.Add(column);
            column = new DataColumn("Type");
            column.ExtendedProperties["Name"] = column.ColumnName;
            table.Columns.Add(column);
            column = new DataColumn("Active scenario");
            column.ExtendedProperties["Name"] = column.ColumnName;
            table.Columns.Add(column);

            foreach (ProjectModuleSelectionData source in MergeSources)
            {
                IDataSource dataSource = DatasourceHelper.AsDataSource(source);
                // Each source is opened only to read its active scenario name, then closed again.
                dataSource.OpenDatabase();
                string activeScenario = dataSource.ScenarioManager.ActiveScenario.Name;
                dataSource.CloseDatabase();

                var name = SubmodelManagerHelper.GetDatabaseName(source);
                table.Rows.Add(name, source.DBType, activeScenario);
            }
            table.AcceptChanges();
            engine.Configuration.DynamicTables.Add(new DynamicTableDefinition { DataTable = table });

            //Report on Targets
            table = new DataTable("Target");
            table.ExtendedProperties["Name"] = table.TableName;
            column = new DataColumn("Database");
            column.ExtendedProperties["Name"] = column.ColumnName;
            table.Columns.Add(column);
            column = new DataColumn("Type");
            column.ExtendedProperties["Name"] = column.ColumnName;
            table.Columns.Add(column);
            var name1 = SubmodelManagerHelper.GetDatabaseName(MergeTarget);
            table.Rows.Add(name1, MergeTarget.DBType);
            table.AcceptChanges();
            engine.Configuration.DynamicTables.Add(new DynamicTableDefinition { DataTable = table });

            //Report on missing
            foreach (var group in MergeIssues.GroupBy(mi => mi.Table))
            {
                table = new DataTable(group.Key);
                table.ExtendedProperties["Name"] = table.TableName;
                column = new DataColumn("Source");
                column.ExtendedProperties["Name"] = column.ColumnName;
                table.Columns.Add(column);
                column = new DataColumn("Muid");
                column.ExtendedProperties["Name"] = column.ColumnName;
                table.Columns.Add(column);
                column = new DataColumn("Message");
                column.ExtendedProperties["Name"] = column.ColumnName;
                table.Columns.Add(column);

                var list = group.ToList();
                foreach (var issuesToReport in list)
                    table.Rows.Add(issuesToReport.SourceDatabase, issuesToReport.Muid, issuesToReport.Message);
                table.AcceptChanges();
                engine.Configuration.DynamicTables.Add(new DynamicTableDefinition { DataTable = table });
            }

            // Run returns the file name of the produced report, which the view then opens.
            string outFilename = engine.Run();

            var reportView = WorkItem.RootWorkItem.Services.Get<IReportingView>() ??
                             WorkItem.RootWorkItem.Services.AddNew<ReportingView, IReportingView>();

            reportView.ShowNavigationPanel = false;
            reportView.TemplateEditing = false;
            reportView.ReportFileName = outFilename;
            reportView.ShowDialog();
        }

        /// <summary>
        /// Builds the split report in indexed sections: 0 is the project source database, 1 the
        /// selected polygon, 2 the enabled targets, and 3 holds the boundary section and one table
        /// for each table name in SplitIssues. It then runs the engine and shows the result in a
        /// modal view.
        /// </summary>
        public void ReportSplit(bool includeBoundaryCondition)
        {
            var engine =
                WorkItem.RootWorkItem.Services.Get<IReportingEngine>() ??
                WorkItem.RootWorkItem.Services.AddNew<ReportingEngine.ReportingEngine, IReportingEngine>();

            engine.Configuration.ModelSummary.Enabled = false;
            engine.Configuration.UseStyle = true;
            engine.Configuration.StyleFileName = Predefinitions.DefaultStyle;
            engine.Configuration.Title = Resources.SubmodelManagerTitle;
            engine.Configuration.ReportingStatusTables.Clear();
            engine.Configuration.DynamicTables.Clear();

            var table = new DataTable("Source");
            table.ExtendedProperties["Name"] = table.TableName;
            var column = new DataColumn("Database");
            column.ExtendedProperties["Name"] = column.ColumnName;
            table.Columns.Add(column);
            column = new DataColumn("Type");
            column.ExtendedProperties["Name"] = column.ColumnName;
            table.Columns.Add(column);
            column = new DataColumn("Active scenario");
            column.ExtendedProperties["Name"] = column.ColumnName;
            table.Columns.Add(column);

            IProjectFileOperations projectController =
                WorkItem.RootWorkItem.Services.Get<IProjectFileOperations>(true);
            ProjectModuleSelectionData source = projectController.ProjectRootNodeData.ModuleData;
            var sourceDataSource = DatasourceHelper.AsDataSource(source);
            string activeScenario = sourceDataSource.ScenarioManager.ActiveScenario.Name;

            var name = SubmodelManagerHelper.GetDatabaseName(source);
            table.Rows.Add(name, source.DBType, activeScenario);
            table.AcceptChanges();

            engine.Configuration.DynamicTables.Add(new DynamicTableDefinition { DataTable = table, Index = 0 });

            var basicTable = new CommonStatusTable { Name = "Selection", Index = 1 };
            basicTable.Items.Add(new KeyValuePair<string, object>(Resources.SubmodelManagerClipReportPath, PolygonBackgroundLayer));
            // Shown one-based. Example: PolygonRecordIndex 2 appears as record 3.
            basicTable.Items.Add(new KeyValuePair<string, object>(Resources.SubmodelManagerClipReportRecord, (PolygonRecordIndex + 1)));
            engine.Configuration.ReportingStatusTables.Add(basicTable);

            table = new DataTable("Targets");
            table.ExtendedProperties["Name"] = table.TableName;
            column = new DataColumn("Database");
            column.ExtendedProperties["Name"] = column.ColumnName;
            table.Columns.Add(column);
            column = new DataColumn("Type");
            column.ExtendedProperties["Name"] = column.ColumnName;
            table.Columns.Add(column);
            column = new DataColumn("Polygon");
            column.ExtendedProperties["Name"] = column.ColumnName;
            table.Columns.Add(column);

            // Only the enabled targets get a row. Database 1 is labelled with the inside text and
            // database 2 with the outside text.
            if (CreateDatabase1)
            {
                ProjectModuleSelectionData data1 = DatasourceHelper.AsProjectModuleSelectionData(TargetDatabase1);
                var name1 = SubmodelManagerHelper.GetDatabaseName(data1);
                table.Rows.Add(name1, data1.DBType, Resources.SubmodelManagerClipReportInside);
            }
            if (CreateDatabase2)
            {
                ProjectModuleSelectionData data2 = DatasourceHelper.AsProjectModuleSelectionData(TargetDatabase2);
                var name2 = SubmodelManagerHelper.GetDatabaseName(data2);
                table.Rows.Add(name2, data2.DBType, Resources.SubmodelManagerClipReportOutside);
            }
            table.AcceptChanges();

            engine.Configuration.DynamicTables.Add(new DynamicTableDefinition { Index = 2, DataTable = table });

            // The boundary section appears only when the caller asks for it and BoundaryConditions
            // is both set up and executed. The series file rows follow the same CreateDatabase
            // flags.
            if (includeBoundaryCondition && BoundaryConditions.Setup && BoundaryConditions.Executed)
            {
                var boundaryTable = new CommonStatusTable { Name = "Boundary conditions", Index = 3 };
                boundaryTable.Items.Add(new KeyValuePair<string, object>(Resources.SubmodelManagerClipReportResult, BoundaryConditions.Res1DInputFileName));
                if (CreateDatabase1)
                    boundaryTable.Items.Add(new KeyValuePair<string, object>(Resources.SubmodelManagerClipReportSeries1, BoundaryConditions.Dfs0ResultFileName1));
                if (CreateDatabase2)
                    boundaryTable.Items.Add(new KeyValuePair<string, object>(Resources.SubmodelManagerClipReportSeries2, BoundaryConditions.Dfs0ResultFileName2));

                engine.Configuration.ReportingStatusTables.Add(boundaryTable);
            }

            //Report on missing
            foreach (var group in SplitIssues.GroupBy(mi => mi.Table))
            {
                // SplitIssues is never cleared in this class, so issues from every
                // GenerateBoundaryConditions call made since construction are listed.
                table = new DataTable(group.Key);
                table.ExtendedProperties["Name"] = table.TableName;
                column = new DataColumn("Target");
                column.ExtendedProperties["Name"] = column.ColumnName;
                table.Columns.Add(column);
                column = new DataColumn("Muid");
                column.ExtendedProperties["Name"] = column.ColumnName;
                table.Columns.Add(column);
                column = new DataColumn("Message");
                column.ExtendedProperties["Name"] = column.ColumnName;
                table.Columns.Add(column);

                var list = group.ToList();
                foreach (var issuesToReport in list)
                    table.Rows.Add(issuesToReport.SourceDatabase, issuesToReport.Muid, issuesToReport.Message);
                table.ExtendedProperties["Highlight"] = "Message,3,'',NotEqualTo,Highlight;";
                table.AcceptChanges();

                // Every issue table shares Index 3 with the boundary section.
                engine.Configuration.DynamicTables.Add(new DynamicTableDefinition { Index = 3, DataTable = table });
            }

            string outFilename = engine.Run();

            var reportView = WorkItem.RootWorkItem.Services.Get<IReportingView>() ??
                             WorkItem.RootWorkItem.Services.AddNew<ReportingView, IReportingView>();

            reportView.ShowNavigationPanel = false;
            reportView.TemplateEditing = false;
            reportView.ReportFileName = outFilename;
            reportView.ShowDialog();
        }

        #endregion

        #endregion

        #region internal methods

        /// <summary>
        /// Creates an instance of the requested type. If it does not derive from the dock manager
        /// info type, the as-cast gives null and null is returned; otherwise it is set up as a
        /// titled floating panel of 560 by 520 at point 200,200.
        /// </summary>
        internal ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            var info = Activator.CreateInstance(smartPartInfoType) as PanelContainerSmartPartInfo;
            if (info != null)
            {
                info.Title = Resources.SubmodelManagerTitle;
                info.Dock = DevExpress.XtraBars.Docking.DockingStyle.Float;
                info.FloatSize = new Size(560, 520);
                info.FloatLocation = new Point(200, 200);
            }
            return info;
        }

        #endregion

        /// <summary>
        /// Fetches the map services when the view is attached. Get without ensureExists returns
        /// null when a service is missing, and the layer and highlight methods then fail.
        /// </summary>
        protected override void OnViewSet()
        {
            _mapViewLayers = WorkItem.Services.Get<IMapViewLayers>();
            _mapViewAccessor = WorkItem.Services.Get<IMapViewAccessor>();
            base.OnViewSet();
        }

        /// <summary>
        /// Progress callback for CopyDatabase. It discards the counts, so no progress is shown.
        /// </summary>
        private void Progress(int n)
        {
        }

        /// <summary>
        /// Highlights the feature value in the layer found through the file path. If either
        /// argument is empty nothing happens. A path that UpdatePolygonBackgroundLayerList did not
        /// add throws a KeyNotFoundException.
        /// </summary>
        public void DisplayPolygon(string fileName, string value)
        {
            if (string.IsNullOrEmpty(fileName) || string.IsNullOrEmpty(value))
                return;

            _mapViewAccessor.HighlightNonDbFeatures(PolygonBackgroundLayerList[fileName], new List<string> {value}, true, true);
        }

        /// <summary>
        /// Clears any highlight left on the map by DisplayPolygon.
        /// </summary>
        public void Shutdown()
        {
            _mapViewAccessor.RemoveHighlight();
        }

        /// <summary>
        /// Null until UpdatePolygonBackgroundLayerList first runs. It maps shapefile paths to layer
        /// names.
        /// </summary>
        public Dictionary<string, string> PolygonBackgroundLayerList { get; set; }

        /// <summary>
        /// One row in a report issue table. Every field starts as an empty string, so rows never
        /// hold null. SourceDatabase holds the target database name for split issues, shown under
        /// Target, and the source name for merge issues.
        /// </summary>
        public class IssuesToReport
        {
            public IssuesToReport()
            {
                SourceDatabase = String.Empty;
                Table = String.Empty;
                Muid = String.Empty;
                Message = String.Empty;
            }

            public string SourceDatabase { get; set; }
            public string Table { get; set; }
            public string Muid { get; set; }
            public string Message { get; set; }
        }
    }

}
