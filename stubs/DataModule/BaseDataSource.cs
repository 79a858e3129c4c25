// Stand-in for the host's data module data sources (not available here): a model database is one SQLite file, read and written through Mono.Data.Sqlite.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using LANNOLOR.Amelia.DataModule.Interface.Services;
using LANNOLOR.Amelia.ProjectNodeData.Interface;
using LANNOLOR.Amelia.ProjectNodeData.SetupCommon;
using Mono.Data.Sqlite;

namespace LANNOLOR.Amelia.DataModule.Services.DataSource
{
    /// <summary>The model tables and their columns; the only source of SQL identifiers.</summary>
    internal static class ModelSchema
    {
        public const string MetadataTable = "am_Metadata";
        public static readonly string[] MetadataColumns = { "Key", "Value" };
        public static readonly List<string> Names = new List<string>();
        private static readonly Dictionary<string, string[]> ColumnsByTable = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);

        static ModelSchema()
        {
            Add("TypeNo GeometryWKB", "msm_Node");
            Add("GeometryWKB", "msm_Catchment");
            Add("_FromNodeID _ToNodeID GeometryWKB", "msm_Link", "msm_Pump", "msm_Weir", "msm_Valve", "msm_Orifice", "msm_CurbInlet");
            Add("TableName ObjectMUID PolygonMUID GeometryWKB", "msm_LoadPoint", "m_Station");
            Add("SelectionID TableName ItemMUID", "m_Selection");
            Add("_LocID", "msm_RTCSensor", "msm_RTC");
            Add("_OnObjectMUID", "m_Measurement");
            Add("CatchID", "msm_LIDusage");
            Add("ObjectMUID SelectionID", "msm_ADComponentIni", "msm_ADDispersionLocal", "msm_LTSJobStart", "msm_LTSResultLocal", "msm_LTSRunS",
                "msm_ECOLABTemplate", "msm_SWQPollutant", "msm_ECOLABComponent", "msm_ECOLABForcing", "msm_ECOLABCoeff");
            Add("TypeNo GroupNo ApplyBoundaryNo ConnectionTypeNo NodeID LinkID SelectionID VariationNo TSConnection TimeseriesName DataTypeName Fraction", "msm_BBoundary");
        }

        private static void Add(string columns, params string[] tables)
        {
            foreach (var table in tables)
            {
                Names.Add(table);
                ColumnsByTable[table] = ("MUID AltID " + columns).Split(' ');
            }
        }

        /// <summary>The schema's spelling of a model table name; ArgumentException for any other name.</summary>
        public static string Table(string name)
        {
            return Names.FirstOrDefault(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase))
                ?? throw new ArgumentException("The model has no table '" + name + "'.", nameof(name));
        }

        public static string[] Columns(string table)
        {
            return ColumnsByTable[Table(table)];
        }

        public static string Column(string table, string column)
        {
            return Columns(table).FirstOrDefault(c => string.Equals(c, column, StringComparison.OrdinalIgnoreCase))
                ?? throw new ArgumentException("The table " + table + " has no column '" + column + "'.", nameof(column));
        }

        public static string Placeholders(int count)
        {
            return string.Join(", ", Enumerable.Range(0, count).Select(i => "@p" + i));
        }

        public static IEnumerable<string> CreateStatements()
        {
            foreach (var table in Names)
            {
                var columns = Columns(table).Skip(2).Select(c => c + " " + SqlType(c));
                yield return "CREATE TABLE " + table + " (MUID TEXT NOT NULL PRIMARY KEY, AltID INTEGER NOT NULL DEFAULT 0"
                    + string.Concat(columns.Select(c => ", " + c)) + ")";
            }
            yield return "CREATE TABLE " + MetadataTable + " (Key TEXT NOT NULL PRIMARY KEY, Value TEXT)";
        }

        private static string SqlType(string column)
        {
            return column.EndsWith("No", StringComparison.Ordinal) ? "INTEGER"
                : column == "Fraction" ? "REAL"
                : column == "GeometryWKB" ? "BLOB"
                : "TEXT";
        }
    }

    public class BaseDataSource : IDataSource
    {
        private const string ScenarioKey = "ActiveScenario";
        private const string AlternativeKey = "Alternative.";
        private SqliteConnection _connection;

        public BaseDataSource(ProjectModuleSelectionData settings)
        {
            Settings = (settings ?? throw new ArgumentNullException(nameof(settings))).Copy();
            FilePath = DatasourceHelper.GetFilePath(Settings);
        }

        public ProjectModuleSelectionData Settings { get; }

        /// <summary>The SQLite file; null when the settings name no valid database.</summary>
        public string FilePath { get; }

        public int SRID
        {
            get { return int.TryParse(GetMetadata("SRID"), NumberStyles.Integer, CultureInfo.InvariantCulture, out var srid) ? srid : 0; }
        }

        public IScenarioManager ScenarioManager
        {
            get { return new Scenarios(this); }
        }

        /// <summary>Keeps one connection open until CloseDatabase; without it every call opens its own.</summary>
        public void OpenDatabase()
        {
            if (_connection == null)
                _connection = Connect(false);
        }

        public void CloseDatabase()
        {
            if (_connection == null)
                return;
            _connection.Dispose();
            _connection = null;
            SqliteConnection.ClearAllPools();
        }

        /// <summary>Copies the file: to the path given for SQLite, to the database named on the same server otherwise.</summary>
        public void CloneDatabase(string nameOrPath)
        {
            var target = Settings.Copy();
            if (Settings.DBType == DBTypes.MSSQLSERVER)
                target.DBName = nameOrPath;
            else
                target.DBFilePath = nameOrPath;
            if (!DatasourceHelper.Validate(target, out var error, false)
                || !DatasourceHelper.ValidateSelfReflection(Settings, target, out error)
                || (target.DBType == DBTypes.MSSQLSERVER
                    && !DatasourceHelper.TestConnectionDefaultDatabase(target.ServerName, target.Port, target.UserName, target.Password, out error)))
                throw new InvalidOperationException(error);
            File.Copy(FilePath, DatasourceHelper.GetFilePath(target), true);
        }

        /// <summary>The values of one column; <paramref name="where"/> is an SQL condition whose values come in <paramref name="parameters"/>.</summary>
        public IEnumerable<string> GetStringsWhereAndOrdered(string tableName, string fieldName, string where, string orderBy, bool distinct, bool descending, IDictionary<string, object> parameters)
        {
            var table = ModelSchema.Table(tableName);
            var field = ModelSchema.Column(table, fieldName);
            var sql = "SELECT " + (distinct ? "DISTINCT " : string.Empty) + field + " FROM " + table
                + (string.IsNullOrWhiteSpace(where) ? string.Empty : " WHERE " + where)
                + " ORDER BY " + (string.IsNullOrEmpty(orderBy) ? field : ModelSchema.Column(table, orderBy)) + (descending ? " DESC" : string.Empty);
            return Use(c => Read(c, sql, new object[0], parameters)).Select(r => r[0]?.ToString()).ToList();
        }

        internal void CreateSchema(int srid)
        {
            CloseDatabase();
            if (File.Exists(FilePath))
                File.Delete(FilePath);
            using (var connection = Connect(true))
            using (var transaction = connection.BeginTransaction())
            {
                foreach (var sql in ModelSchema.CreateStatements())
                    Execute(connection, sql);
                var insert = "INSERT INTO " + ModelSchema.MetadataTable + " (Key, Value) VALUES (@p0, @p1)";
                Execute(connection, insert, "SRID", srid.ToString(CultureInfo.InvariantCulture));
                Execute(connection, insert, ScenarioKey, "Base");
                transaction.Commit();
            }
        }

        internal T Use<T>(Func<SqliteConnection, T> work)
        {
            if (_connection != null)
                return work(_connection);
            using (var connection = Connect(false))
                return work(connection);
        }

        internal void InTransaction(Action<SqliteConnection> work)
        {
            Use(connection =>
            {
                using (var transaction = connection.BeginTransaction())
                {
                    work(connection);
                    transaction.Commit();
                }
                return 0;
            });
        }

        internal List<object[]> Query(string sql, params object[] values)
        {
            return Use(c => Read(c, sql, values));
        }

        internal int Execute(string sql, params object[] values)
        {
            return Use(c => Execute(c, sql, values));
        }

        /// <summary>Runs SQL whose values are bound as @p0, @p1, ... (and any named parameters).</summary>
        internal static int Execute(SqliteConnection connection, string sql, params object[] values)
        {
            using (var command = Command(connection, sql, values, null))
                return command.ExecuteNonQuery();
        }

        internal static List<object[]> Read(SqliteConnection connection, string sql, object[] values, IDictionary<string, object> named = null)
        {
            var rows = new List<object[]>();
            using (var command = Command(connection, sql, values, named))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    rows.Add(row.Select(v => v is DBNull ? null : v).ToArray());
                }
            }
            return rows;
        }

        private static SqliteCommand Command(SqliteConnection connection, string sql, object[] values, IDictionary<string, object> named)
        {
            var command = connection.CreateCommand();
            command.CommandText = sql;
            for (var i = 0; i < values.Length; i++)
                command.Parameters.AddWithValue("@p" + i, Value(values[i]));
            foreach (var pair in named ?? new Dictionary<string, object>())
                command.Parameters.AddWithValue(pair.Key.StartsWith("@", StringComparison.Ordinal) ? pair.Key : "@" + pair.Key, Value(pair.Value));
            return command;
        }

        private static object Value(object value)
        {
            return value == null ? DBNull.Value : value is Enum ? Convert.ToInt64(value, CultureInfo.InvariantCulture) : value;
        }

        private SqliteConnection Connect(bool create)
        {
            if (FilePath == null)
                throw new InvalidOperationException("The data source names no valid database.");
            var builder = new SqliteConnectionStringBuilder { DataSource = FilePath, FailIfMissing = !create, Pooling = false };
            var connection = new SqliteConnection(builder.ToString());
            try
            {
                connection.Open();
                return connection;
            }
            catch
            {
                connection.Dispose();
                throw;
            }
        }

        private string GetMetadata(string key)
        {
            return Query("SELECT Value FROM " + ModelSchema.MetadataTable + " WHERE Key = @p0", key).Select(r => r[0]?.ToString()).FirstOrDefault();
        }

        private sealed class Scenarios : IScenarioManager
        {
            private readonly BaseDataSource _owner;

            public Scenarios(BaseDataSource owner)
            {
                _owner = owner;
            }

            public IScenario ActiveScenario
            {
                get { return new Scenario { Name = _owner.GetMetadata(ScenarioKey) ?? "Base" }; }
            }

            public IAlternative GetCurrentAlternative(string tableName)
            {
                var value = _owner.GetMetadata(AlternativeKey + ModelSchema.Table(tableName));
                return new Alternative { AltID = int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var id) ? id : 0 };
            }
        }

        private sealed class Scenario : IScenario
        {
            public string Name { get; set; }
        }

        private sealed class Alternative : IAlternative
        {
            public int AltID { get; set; }
        }
    }

    public static class CopyDatabase
    {
        /// <summary>Copies every row of every table (model tables and metadata) into the target, replacing rows with the same key.</summary>
        public static void Copy(BaseDataSource source, BaseDataSource target, Action<int> progress)
        {
            var tables = ModelSchema.Names.Select(n => (Name: n, Columns: ModelSchema.Columns(n)))
                .Append((Name: ModelSchema.MetadataTable, Columns: ModelSchema.MetadataColumns));
            var count = 0;
            source.Use(from =>
            {
                target.InTransaction(to =>
                {
                    foreach (var table in tables)
                    {
                        var list = string.Join(", ", table.Columns);
                        var insert = "INSERT OR REPLACE INTO " + table.Name + " (" + list + ") VALUES (" + ModelSchema.Placeholders(table.Columns.Length) + ")";
                        foreach (var row in BaseDataSource.Read(from, "SELECT " + list + " FROM " + table.Name + " ORDER BY rowid", new object[0]))
                        {
                            BaseDataSource.Execute(to, insert, row);
                            count++;
                        }
                        progress?.Invoke(count);
                    }
                });
                return 0;
            });
        }
    }
}
