// Stand-in for the host's data module tables and rows (not available here): model tables over SQLite, rows carrying every column by name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using LANNOLOR.Amelia.DataModule.Interface.Services;
using LANNOLOR.Amelia.DataModule.Services.DataSource;
using NetTopologySuite.Geometries.Prepared;
using NetTopologySuite.IO;

namespace LANNOLOR.Amelia.DataModule.Services.DataTables
{
    /// <summary>A row: every column of its table by name (null for SQL NULL); typed rows read and write the same values.</summary>
    public class MUData : IMUData
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public string MUID { get => GetText(); set => Set(value); }
        public int AltID { get => GetInt() ?? 0; set => Set(value); }

        public object this[string column]
        {
            get { return _values.TryGetValue(column, out var value) ? value : null; }
            set { _values[column] = value is DBNull ? null : value; }
        }

        public IEnumerable<string> Columns
        {
            get { return _values.Keys; }
        }

        internal static MUData Create(string tableName)
        {
            switch (tableName)
            {
                case "msm_Link": return new msm_Link();
                case "msm_Node": return new msm_Node();
                case "msm_Catchment": return new msm_Catchment();
                case "msm_BBoundary": return new msm_BBoundary();
                case "m_Selection": return new m_Selection();
                default: return new MUData();
            }
        }

        protected string GetText([CallerMemberName] string column = null)
        {
            return this[column]?.ToString();
        }

        protected int? GetInt([CallerMemberName] string column = null)
        {
            var value = this[column];
            return value == null ? (int?)null : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        protected double GetDouble([CallerMemberName] string column = null)
        {
            return Convert.ToDouble(this[column] ?? 0.0, CultureInfo.InvariantCulture);
        }

        protected byte[] GetBytes([CallerMemberName] string column = null)
        {
            return this[column] as byte[];
        }

        protected void Set(object value, [CallerMemberName] string column = null)
        {
            this[column] = value;
        }
    }

    public class msm_Link : MUData
    {
        public string _FromNodeID { get => GetText(); set => Set(value); }
        public string _ToNodeID { get => GetText(); set => Set(value); }
        public byte[] GeometryWKB { get => GetBytes(); set => Set(value); }
    }

    public class msm_Node : MUData
    {
        public int TypeNo { get => GetInt() ?? 0; set => Set(value); }
        public byte[] GeometryWKB { get => GetBytes(); set => Set(value); }
    }

    public class msm_Catchment : MUData
    {
        public byte[] GeometryWKB { get => GetBytes(); set => Set(value); }
    }

    public class msm_BBoundary : MUData
    {
        public int TypeNo { get => GetInt() ?? 0; set => Set(value); }
        public int GroupNo { get => GetInt() ?? 0; set => Set(value); }
        public int ApplyBoundaryNo { get => GetInt() ?? 0; set => Set(value); }
        public int? ConnectionTypeNo { get => GetInt(); set => Set(value); }
        public string NodeID { get => GetText(); set => Set(value); }
        public string LinkID { get => GetText(); set => Set(value); }
        public string SelectionID { get => GetText(); set => Set(value); }
        public int VariationNo { get => GetInt() ?? 0; set => Set(value); }
        public string TSConnection { get => GetText(); set => Set(value); }
        public string TimeseriesName { get => GetText(); set => Set(value); }
        public string DataTypeName { get => GetText(); set => Set(value); }
        public double Fraction { get => GetDouble(); set => Set(value); }
    }

    public class m_Selection : MUData
    {
        public string SelectionID { get => GetText(); set => Set(value); }
        public string TableName { get => GetText(); set => Set(value); }
        public string ItemMUID { get => GetText(); set => Set(value); }
    }

    public interface IMSMNodeTable
    {
    }

    public interface IMSMBBoundaryTable
    {
    }

    /// <summary>One model table of a data source; field names are checked against the schema, values go in as parameters.</summary>
    public class MUTable : IMUTable
    {
        private readonly BaseDataSource _dataSource;
        private readonly string[] _columns;

        public MUTable(BaseDataSource dataSource, string tableName)
        {
            _dataSource = dataSource ?? throw new ArgumentNullException(nameof(dataSource));
            TableName = ModelSchema.Table(tableName);
            _columns = ModelSchema.Columns(TableName);
        }

        public string TableName { get; }

        public List<string> GetMUIDs()
        {
            return Muids(null, new object[0], null, false);
        }

        public List<string> GetMUIDs(string fieldName, object value, bool useLike, string orderBy, bool descending)
        {
            return Muids(Column(fieldName) + (useLike ? " LIKE @p0" : " IS @p0"), new[] { value }, orderBy, descending);
        }

        public List<string> GetMUIDs(string fieldName1, object value1, string fieldName2, object value2, string fieldName3, object value3)
        {
            var where = Column(fieldName1) + " IS @p0 AND " + Column(fieldName2) + " IS @p1 AND " + Column(fieldName3) + " IS @p2";
            return Muids(where, new[] { value1, value2, value3 }, null, false);
        }

        public IMUData Get(string muid, bool convertUnits)
        {
            var row = _dataSource.Query("SELECT " + string.Join(", ", _columns) + " FROM " + TableName + " WHERE MUID = @p0", muid).FirstOrDefault();
            if (row == null)
                return null;
            var item = MUData.Create(TableName);
            for (var i = 0; i < _columns.Length; i++)
                item[_columns[i]] = row[i];
            return item;
        }

        /// <summary>Writes every column of the item that this table has; throws when the MUID exists.</summary>
        public void Insert(IMUData item)
        {
            _dataSource.Use(c => Write(c, item, false));
        }

        public void Delete(IMUData item)
        {
            _dataSource.Execute("DELETE FROM " + TableName + " WHERE MUID = @p0", item.MUID);
        }

        public bool IsMUIDExist(string muid)
        {
            return _dataSource.Query("SELECT 1 FROM " + TableName + " WHERE MUID = @p0", muid).Count > 0;
        }

        public void SetValue(string muid, string fieldName, object value)
        {
            _dataSource.Execute("UPDATE " + TableName + " SET " + Column(fieldName) + " = @p0 WHERE MUID = @p1", value, muid);
        }

        public void MultiDeleteByCommand(List<string> muids, object undoRedoCommand, bool deleteRelated, bool notify)
        {
            _dataSource.InTransaction(c =>
            {
                foreach (var muid in muids)
                    BaseDataSource.Execute(c, "DELETE FROM " + TableName + " WHERE MUID = @p0", muid);
            });
        }

        public void MultiInsertWithoutUnitConversion(List<IMUData> items, bool replaceExisting)
        {
            _dataSource.InTransaction(c =>
            {
                foreach (var item in items)
                    Write(c, item, replaceExisting);
            });
        }

        /// <summary>The MUIDs whose GeometryWKB intersects the polygon; rows without geometry are skipped.</summary>
        public List<string> GetPolygonIntersectingMuids(GeoAPI.Geometries.IPolygon polygon)
        {
            if (!_columns.Contains("GeometryWKB"))
                return new List<string>();
            var prepared = PreparedGeometryFactory.Prepare(polygon.Polygon);
            var reader = new WKBReader();
            return _dataSource.Query("SELECT MUID, GeometryWKB FROM " + TableName + " WHERE GeometryWKB IS NOT NULL ORDER BY rowid")
                .Where(r => r[1] is byte[] wkb && wkb.Length > 0 && prepared.Intersects(reader.Read(wkb)))
                .Select(r => r[0].ToString())
                .ToList();
        }

        public string CreateUniqueMuid()
        {
            var number = Convert.ToInt64(_dataSource.Query("SELECT COUNT(*) FROM " + TableName)[0][0], CultureInfo.InvariantCulture) + 1;
            while (IsMUIDExist(number.ToString(CultureInfo.InvariantCulture)))
                number++;
            return number.ToString(CultureInfo.InvariantCulture);
        }

        private List<string> Muids(string where, object[] values, string orderBy, bool descending)
        {
            var sql = "SELECT MUID FROM " + TableName + (where == null ? string.Empty : " WHERE " + where)
                + " ORDER BY " + (string.IsNullOrEmpty(orderBy) ? "rowid" : Column(orderBy)) + (descending ? " DESC" : string.Empty);
            return _dataSource.Query(sql, values).Select(r => r[0].ToString()).ToList();
        }

        private int Write(Mono.Data.Sqlite.SqliteConnection connection, IMUData item, bool replace)
        {
            var present = new HashSet<string>(item.Columns, StringComparer.OrdinalIgnoreCase);
            var columns = _columns.Where(present.Contains).ToArray();
            var sql = (replace ? "INSERT OR REPLACE INTO " : "INSERT INTO ") + TableName + " (" + string.Join(", ", columns) + ") VALUES ("
                + ModelSchema.Placeholders(columns.Length) + ")";
            return BaseDataSource.Execute(connection, sql, columns.Select(c => item[c]).ToArray());
        }

        private string Column(string name)
        {
            return ModelSchema.Column(TableName, name);
        }
    }

    public class MSMNodeTable : MUTable, IMSMNodeTable
    {
        public MSMNodeTable(BaseDataSource dataSource) : base(dataSource, "msm_Node")
        {
        }
    }

    public class MSMBBoundaryTable : MUTable, IMSMBBoundaryTable
    {
        public MSMBBoundaryTable(BaseDataSource dataSource) : base(dataSource, "msm_BBoundary")
        {
        }
    }

    public class DataTableContainer : IDataTableContainer
    {
        public IDataSource DataSource { get; set; }

        public BaseDataSource DataSourceBase
        {
            get { return (BaseDataSource)DataSource; }
        }

        public ModelType ActiveModel { get; private set; } = ModelType.CollectionSystem;

        public void SetActiveModel(ModelType model)
        {
            ActiveModel = model;
        }

        /// <summary>Every model table, in schema order.</summary>
        public IEnumerable<IMUTable> ActiveModelTables
        {
            get { return ModelSchema.Names.Select(n => this[n]).ToList(); }
        }

        /// <summary>The table of the data source; ArgumentException for a name the model does not have.</summary>
        public IMUTable this[string tableName]
        {
            get
            {
                var name = ModelSchema.Table(tableName);
                var dataSource = DataSourceBase ?? throw new InvalidOperationException("The container has no data source.");
                return name == "msm_Node" ? new MSMNodeTable(dataSource)
                    : name == "msm_BBoundary" ? new MSMBBoundaryTable(dataSource)
                    : new MUTable(dataSource, name);
            }
        }
    }
}
