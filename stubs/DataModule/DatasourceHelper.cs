// Stand-in for the host's data source helper (not available here): checks, creation and conversion of model databases, and shape file reading through NetTopologySuite.
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using LANNOLOR.Amelia.DataModule.Interface.Services;
using LANNOLOR.Amelia.ProjectNodeData.Interface;
using LANNOLOR.Amelia.ProjectNodeData.SetupCommon;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri;

namespace LANNOLOR.Amelia.DataModule.Services.DataSource
{
    /// <summary>
    /// A SQLite database is the file DBFilePath; a server database is the file
    /// ServerRoot/ServerName/DBName.sqlite, and a server answers when its folder exists.
    /// </summary>
    public static class DatasourceHelper
    {
        public static string ServerRoot
        {
            get
            {
                var root = Environment.GetEnvironmentVariable("AMELIA_SERVER_ROOT");
                return string.IsNullOrEmpty(root) ? Path.Combine(Path.GetTempPath(), "amelia-servers") : root;
            }
        }

        public static bool Validate(ProjectModuleSelectionData target, out string error, bool mustExist)
        {
            error = Problem(target);
            if (error.Length == 0 && mustExist && !File.Exists(GetFilePath(target)))
                error = "The database " + Describe(target) + " does not exist.";
            return error.Length == 0;
        }

        public static bool ValidateSelfReflection(ProjectModuleSelectionData source, ProjectModuleSelectionData target, out string error)
        {
            var path = source == null || target == null || source.DBType != target.DBType ? null : GetFilePath(source);
            var same = path != null && string.Equals(path, GetFilePath(target), StringComparison.OrdinalIgnoreCase);
            error = same ? "The source and the target are the same database: " + Describe(target) + "." : string.Empty;
            return !same;
        }

        /// <summary>Whether the database exists; error is set when the target is not valid or its server does not answer.</summary>
        public static bool Exists(ProjectModuleSelectionData target, out string error)
        {
            if (!Validate(target, out error, false))
                return false;
            if (target.DBType == DBTypes.MSSQLSERVER && !TestConnectionDefaultDatabase(target.ServerName, target.Port, target.UserName, target.Password, out error))
                return false;
            return File.Exists(GetFilePath(target));
        }

        public static bool TestConnectionDefaultDatabase(string serverName, int port, string userName, string password, out string error)
        {
            if (string.IsNullOrWhiteSpace(serverName))
                error = "The server name is empty.";
            else if (serverName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || !Directory.Exists(Path.Combine(ServerRoot, serverName)))
                error = "The server " + serverName + " does not answer (no folder " + serverName + " in " + ServerRoot + ").";
            else
                error = string.Empty;
            return error.Length == 0;
        }

        /// <summary>A fresh database with the model schema and the SRID, replacing one that exists; null and an error on failure.</summary>
        public static IDataSource CreateDatabase(ProjectModuleSelectionData target, int srid, out string error)
        {
            if (!Validate(target, out error, false))
                return null;
            if (target.DBType == DBTypes.MSSQLSERVER && !TestConnectionDefaultDatabase(target.ServerName, target.Port, target.UserName, target.Password, out error))
                return null;
            try
            {
                var dataSource = new BaseDataSource(target);
                dataSource.CreateSchema(srid);
                return dataSource;
            }
            catch (Exception ex)
            {
                error = "The database " + Describe(target) + " could not be created: " + ex.Message;
                return null;
            }
        }

        public static IDataSource AsDataSource(ProjectModuleSelectionData data)
        {
            return data == null ? null : new BaseDataSource(data);
        }

        public static ProjectModuleSelectionData AsProjectModuleSelectionData(IDataSource dataSource)
        {
            return ((BaseDataSource)dataSource)?.Settings.Copy();
        }

        /// <summary>One text column per .dbf field (in field order), one row per record in file order.</summary>
        public static DataTable GetAllFeatureData(string shapeFileName)
        {
            var table = new DataTable(Path.GetFileNameWithoutExtension(shapeFileName));
            using (var reader = Shapefile.OpenRead(shapeFileName))
            {
                for (var i = 0; i < reader.Fields.Count; i++)
                    table.Columns.Add(reader.Fields[i].Name, typeof(string));
                while (reader.Read(out var deleted))
                {
                    if (!deleted)
                        table.Rows.Add(Enumerable.Range(0, reader.Fields.Count).Select(i => (object)Text(reader.Fields[i].Value)).ToArray());
                }
            }
            table.AcceptChanges();
            return table;
        }

        /// <summary>The polygons of one record (counted as GetAllFeatureData counts its rows).</summary>
        public static ThinkGeo.MapSuite.Core.MultipolygonShape GetPolygonShape(string shapeFileName, int recordIndex)
        {
            using (var reader = Shapefile.OpenRead(shapeFileName))
            {
                var index = 0;
                while (reader.Read(out var deleted))
                {
                    if (deleted || index++ != recordIndex)
                        continue;
                    if (!(reader.Geometry is Polygon || reader.Geometry is MultiPolygon))
                        throw new InvalidOperationException("Record " + recordIndex + " of " + shapeFileName + " is not a polygon.");
                    return new ThinkGeo.MapSuite.Core.MultipolygonShape(reader.Geometry.Copy());
                }
            }
            throw new ArgumentOutOfRangeException(nameof(recordIndex), "The shape file " + shapeFileName + " has no record " + recordIndex + ".");
        }

        /// <summary>The full path of the database file; null when the settings are not valid.</summary>
        internal static string GetFilePath(ProjectModuleSelectionData data)
        {
            return Problem(data).Length == 0 ? Path.GetFullPath(RawPath(data)) : null;
        }

        private static string RawPath(ProjectModuleSelectionData data)
        {
            return data.DBType == DBTypes.SQLITE ? data.DBFilePath : Path.Combine(ServerRoot, data.ServerName, data.DBName + ".sqlite");
        }

        private static string Problem(ProjectModuleSelectionData target)
        {
            if (target == null)
                return "No database is given.";
            if (target.DBType == DBTypes.SQLITE)
            {
                if (string.IsNullOrWhiteSpace(target.DBFilePath))
                    return "The SQLite database file path is empty.";
            }
            else if (target.DBType == DBTypes.MSSQLSERVER)
            {
                if (string.IsNullOrWhiteSpace(target.ServerName))
                    return "The server name is empty.";
                if (string.IsNullOrWhiteSpace(target.DBName))
                    return "The database name is empty.";
                if ((target.ServerName + target.DBName).IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                    return "The server name or the database name holds a character that is not allowed.";
            }
            else
                return "The database type is not set.";
            try
            {
                Path.GetFullPath(RawPath(target));
                return string.Empty;
            }
            catch (Exception ex) when (ex is ArgumentException || ex is NotSupportedException || ex is PathTooLongException)
            {
                return "The path of " + Describe(target) + " is not valid: " + ex.Message;
            }
        }

        private static string Describe(ProjectModuleSelectionData data)
        {
            return data.DBType == DBTypes.SQLITE ? data.DBFilePath : data.ServerName + "/" + data.DBName;
        }

        private static string Text(object value)
        {
            return value is IFormattable formattable ? formattable.ToString(null, CultureInfo.InvariantCulture) : value?.ToString() ?? string.Empty;
        }
    }
}
