// Stand-in for the host's data module interfaces and enums (not available here): data sources, scenarios, model tables and rows.
using System.Collections.Generic;

namespace LANNOLOR.Amelia.DataModule.Interface.Services
{
    public enum ModelType
    {
        CollectionSystem,
        WaterDistribution
    }

    public interface IDataSource
    {
        int SRID { get; }
        IScenarioManager ScenarioManager { get; }
        void OpenDatabase();
        void CloseDatabase();
        void CloneDatabase(string nameOrPath);
    }

    public interface IScenarioManager
    {
        IScenario ActiveScenario { get; }
        IAlternative GetCurrentAlternative(string tableName);
    }

    public interface IScenario
    {
        string Name { get; }
    }

    public interface IAlternative
    {
        int AltID { get; }
    }

    public interface IMUData
    {
        string MUID { get; set; }
        int AltID { get; set; }
        object this[string column] { get; set; }
        IEnumerable<string> Columns { get; }
    }

    public interface IMUTable
    {
        string TableName { get; }
        List<string> GetMUIDs();
        List<string> GetMUIDs(string fieldName, object value, bool useLike, string orderBy, bool descending);
        List<string> GetMUIDs(string fieldName1, object value1, string fieldName2, object value2, string fieldName3, object value3);
        IMUData Get(string muid, bool convertUnits);
        void Insert(IMUData item);
        void Delete(IMUData item);
        bool IsMUIDExist(string muid);
        void SetValue(string muid, string fieldName, object value);
        void MultiDeleteByCommand(List<string> muids, object undoRedoCommand, bool deleteRelated, bool notify);
        void MultiInsertWithoutUnitConversion(List<IMUData> items, bool replaceExisting);
        List<string> GetPolygonIntersectingMuids(GeoAPI.Geometries.IPolygon polygon);
        string CreateUniqueMuid();
    }

    public interface IDataTableContainer
    {
        IDataSource DataSource { get; set; }
        ModelType ActiveModel { get; }
        void SetActiveModel(ModelType model);
        IEnumerable<IMUTable> ActiveModelTables { get; }
        IMUTable this[string tableName] { get; }
    }
}

namespace LANNOLOR.Amelia.DataModule.Services.DataSource.DataTypes
{
    public enum MSMUNodeTypeEnum
    {
        Network = 1,
        BC = 2
    }

    public enum MSMUBoundaryTypeEnum
    {
        HydDependent = 9,
        WaterLevel = 12
    }

    public enum GroupTypeEnum
    {
        Inflow = 2,
        WaterLevel = 3
    }

    public enum ApplyBoundaryTypeEnum
    {
        TimeSeries = 1
    }

    public enum TsConnectionEnum
    {
        Result1D = 3
    }

    public enum BoundaryVariationTypeEnum
    {
        Time = 1
    }
}
