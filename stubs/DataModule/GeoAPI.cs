// Stand-in for GeoAPI and the host's GeoAPI helper (not available here): a polygon interface over a NetTopologySuite polygon.
using System;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;

namespace GeoAPI.Geometries
{
    public interface IPolygon
    {
        Polygon Polygon { get; }
    }

    public class NtsPolygon : IPolygon
    {
        public NtsPolygon(Polygon polygon)
        {
            Polygon = polygon ?? throw new ArgumentNullException(nameof(polygon));
        }

        public Polygon Polygon { get; }
    }
}

namespace LANNOLOR.Amelia.SharedComponents
{
    using GeoAPI.Geometries;

    public static class GeoAPIHelper
    {
        /// <summary>Reads a WKB polygon (or a multipolygon of one polygon).</summary>
        public static IPolygon GetIPolygonFromWKB(byte[] wkb)
        {
            var geometry = new WKBReader().Read(wkb);
            if (geometry is MultiPolygon multi && multi.NumGeometries == 1)
                geometry = multi.GetGeometryN(0);
            if (geometry is Polygon polygon)
                return new NtsPolygon(polygon);
            throw new ArgumentException("The WKB holds a " + geometry.GeometryType + ", not a polygon.", nameof(wkb));
        }
    }
}
