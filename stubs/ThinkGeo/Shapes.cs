// Stand-in for ThinkGeo Map Suite (not available here): the shapes and the shape-file layer the plug-in calls, over NetTopologySuite.
using System;
using System.Collections.ObjectModel;
using System.IO;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;

namespace ThinkGeo.MapSuite.Core
{
    public enum GeographyUnit
    {
        Meter
    }

    public enum AreaUnit
    {
        SquareMeters,
        Acres
    }

    public enum ShapeFileType
    {
        Null = 0,
        Point = 1,
        Polyline = 3,
        Polygon = 5,
        Multipoint = 8,
        PointZ = 11,
        PolylineZ = 13,
        PolygonZ = 15,
        MultipointZ = 18,
        PointM = 21,
        PolylineM = 23,
        PolygonM = 25,
        MultipointM = 28,
        Multipatch = 31
    }

    public abstract class BaseShape
    {
        protected BaseShape(Geometry geometry)
        {
            Geometry = geometry;
        }

        public Geometry Geometry { get; }

        public byte[] GetWellKnownBinary()
        {
            return new WKBWriter().Write(Geometry);
        }
    }

    public abstract class AreaBaseShape : BaseShape
    {
        private const double SquareMetersPerAcre = 4046.8564224;

        protected AreaBaseShape(Geometry geometry) : base(geometry)
        {
        }

        public bool IsWithin(BaseShape targetShape)
        {
            return Geometry.Within(targetShape.Geometry);
        }

        public bool Overlaps(BaseShape targetShape)
        {
            return Geometry.Overlaps(targetShape.Geometry);
        }

        public MultipolygonShape GetIntersection(AreaBaseShape targetShape)
        {
            return new MultipolygonShape(Geometry.Intersection(targetShape.Geometry));
        }

        public double GetArea(GeographyUnit shapeUnit, AreaUnit returningUnit)
        {
            // The coordinates are metres, so the area is in square metres.
            return returningUnit == AreaUnit.Acres ? Geometry.Area / SquareMetersPerAcre : Geometry.Area;
        }
    }

    public class PolygonShape : AreaBaseShape
    {
        public PolygonShape(byte[] wellKnownBinary) : this((Polygon) new WKBReader().Read(wellKnownBinary))
        {
        }

        public PolygonShape(Polygon polygon) : base(polygon)
        {
        }
    }

    public class MultipolygonShape : AreaBaseShape
    {
        public MultipolygonShape(Geometry geometry) : base(geometry)
        {
            Polygons = new Collection<PolygonShape>();
            for (var i = 0; i < geometry.NumGeometries; i++)
            {
                if (geometry.GetGeometryN(i) is Polygon polygon && !polygon.IsEmpty)
                    Polygons.Add(new PolygonShape(polygon));
            }
        }

        public Collection<PolygonShape> Polygons { get; }
    }

    public class ShapeFileFeatureLayer
    {
        private readonly string _shapePathFileName;
        private ShapeFileType? _shapeFileType;

        public ShapeFileFeatureLayer(string shapePathFileName)
        {
            _shapePathFileName = shapePathFileName;
        }

        public bool RequireIndex { get; set; } = true;

        public void Open()
        {
            if (RequireIndex && !File.Exists(Path.ChangeExtension(_shapePathFileName, ".shx")))
                throw new FileNotFoundException("The shape file has no index.", Path.ChangeExtension(_shapePathFileName, ".shx"));
            // The shape type is the little-endian integer at byte 32 of the main file header.
            using (var reader = new BinaryReader(File.OpenRead(_shapePathFileName)))
            {
                reader.BaseStream.Seek(32, SeekOrigin.Begin);
                _shapeFileType = (ShapeFileType) reader.ReadInt32();
            }
        }

        public void Close()
        {
            _shapeFileType = null;
        }

        public ShapeFileType GetShapeFileType()
        {
            if (_shapeFileType == null)
                throw new InvalidOperationException("The layer is not open.");
            return _shapeFileType.Value;
        }
    }
}
