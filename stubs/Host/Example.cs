// The example host's sample input: a small project database, a polygon shape file and a result file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using LANNOLOR.Amelia.DataModule.Interface.Services;
using LANNOLOR.Amelia.DataModule.Services.DataSource;
using LANNOLOR.Amelia.DataModule.Services.DataTables;
using LANNOLOR.Amelia.ProjectNodeData.Interface;
using LANNOLOR.Amelia.ProjectNodeData.SetupCommon;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;

namespace Host
{
    /// <summary>
    /// A chain of nodes N1 to N5 along the x axis (100 m apart) joined by the links L1 to L4, two
    /// catchments, a load point, a station, a selection and an inflow boundary, and a polygon
    /// layer whose first record covers x from -50 to 250.
    /// </summary>
    public static class Example
    {
        private static readonly GeometryFactory Factory = new GeometryFactory();

        public static string Project(string folder) => Path.Combine(folder, "project.sqlite");
        public static string Layer(string folder) => Path.Combine(folder, "polygons.shp");
        public static string Result(string folder) => Path.Combine(folder, "result.res1d");

        public static void Create(string folder)
        {
            Directory.CreateDirectory(folder);
            string error;
            var project = new ProjectModuleSelectionData { DBType = DBTypes.SQLITE, DBFilePath = Project(folder) };
            var dataSource = DatasourceHelper.CreateDatabase(project, 25832, out error) ?? throw new IOException(error);
            var tables = new DataTableContainer { DataSource = dataSource };
            dataSource.OpenDatabase();
            for (var i = 1; i <= 5; i++)
                tables["msm_Node"].Insert(new msm_Node { MUID = "N" + i, TypeNo = 1, GeometryWKB = Wkb(Factory.CreatePoint(new Coordinate((i - 1) * 100, 0))) });
            for (var i = 1; i <= 4; i++)
                tables["msm_Link"].Insert(new msm_Link { MUID = "L" + i, _FromNodeID = "N" + i, _ToNodeID = "N" + (i + 1), GeometryWKB = Wkb(Line((i - 1) * 100, 0, i * 100, 0)) });
            // C1 lies half inside the first polygon, C2 three quarters.
            tables["msm_Catchment"].Insert(new msm_Catchment { MUID = "C1", GeometryWKB = Wkb(Box(150, 50, 350, 150)) });
            tables["msm_Catchment"].Insert(new msm_Catchment { MUID = "C2", GeometryWKB = Wkb(Box(100, -150, 300, -50)) });
            Insert(tables["msm_LoadPoint"], "LP1", new Dictionary<string, object> { { "TableName", "msm_Node" }, { "ObjectMUID", "N2" }, { "PolygonMUID", "C2" }, { "GeometryWKB", Wkb(Factory.CreatePoint(new Coordinate(100, 300))) } });
            Insert(tables["m_Station"], "ST1", new Dictionary<string, object> { { "TableName", "msm_Link" }, { "ObjectMUID", "L2" }, { "PolygonMUID", "C2" }, { "GeometryWKB", Wkb(Factory.CreatePoint(new Coordinate(150, -300))) } });
            tables["m_Selection"].Insert(new m_Selection { MUID = "S1", SelectionID = "Sel1", TableName = "msm_Node", ItemMUID = "N1" });
            tables["m_Selection"].Insert(new m_Selection { MUID = "S2", SelectionID = "Sel1", TableName = "msm_Node", ItemMUID = "N5" });
            tables["msm_BBoundary"].Insert(new msm_BBoundary { MUID = "B1", TypeNo = 9, GroupNo = 2, ApplyBoundaryNo = 1, NodeID = "N1", VariationNo = 1, Fraction = 1.0 });
            dataSource.CloseDatabase();

            var features = new[] { Box(-50, -200, 250, 200), Box(250, -200, 450, 200) }
                .Select((box, i) => (IFeature) new Feature(box, new AttributesTable { { "NAME", i == 0 ? "West" : "East" }, { "ID", i + 1 } }));
            NetTopologySuite.IO.Esri.Shapefile.WriteAllFeatures(features, Layer(folder));

            var times = Enumerable.Range(0, 3).Select(t => new DateTime(2026, 1, 1, t, 0, 0).ToString("s", CultureInfo.InvariantCulture));
            var lines = new List<string> { "TIME;" + string.Join(";", times) };
            lines.AddRange(Enumerable.Range(1, 5).Select(i => string.Format(CultureInfo.InvariantCulture, "NODE;N{0};{1};{2};{3}", i, 10.0 - i, 10.5 - i, 11.0 - i)));
            lines.AddRange(Enumerable.Range(1, 4).Select(i => string.Format(CultureInfo.InvariantCulture, "LINK;L{0};{1};{2};{3}", i, 0.1 * i, 0.2 * i, 0.3 * i)));
            File.WriteAllLines(Result(folder), lines);
        }

        private static void Insert(IMUTable table, string muid, Dictionary<string, object> values)
        {
            var row = new MUData { MUID = muid };
            foreach (var value in values)
                row[value.Key] = value.Value;
            table.Insert(row);
        }

        private static byte[] Wkb(Geometry geometry) => new WKBWriter().Write(geometry);

        private static LineString Line(double x1, double y1, double x2, double y2) => Factory.CreateLineString(new[] { new Coordinate(x1, y1), new Coordinate(x2, y2) });

        private static Polygon Box(double x1, double y1, double x2, double y2) => Factory.CreatePolygon(new[]
        {
            new Coordinate(x1, y1), new Coordinate(x2, y1), new Coordinate(x2, y2), new Coordinate(x1, y2), new Coordinate(x1, y1)
        });
    }
}
