// Stand-in for the host program's project settings types (not available here): database kinds and the module selection a project stores.
namespace LANNOLOR.Amelia.ProjectNodeData.Interface
{
    public enum DBTypes
    {
        None = 0,
        Unknown = None,
        NONE = None,
        SQLServer = 1,
        MSSQLSERVER = SQLServer,
        FileDB = SQLServer,
        GeoDB = 2,
        SQLITE = GeoDB
    }

    public interface IProjectData
    {
    }
}

namespace LANNOLOR.Amelia.ProjectNodeData.SetupCommon
{
    using LANNOLOR.Amelia.ProjectNodeData.Interface;

    /// <summary>Where a model database lives: a SQLite file (DBFilePath) or a database (DBName) on a server.</summary>
    public class ProjectModuleSelectionData : IProjectData
    {
        public bool CollectionSystem { get; set; }
        public bool CreateNewDB { get; set; }
        public string DBFilePath { get; set; } = string.Empty;
        public string DBName { get; set; } = string.Empty;
        public DBTypes DBType { get; set; }
        public string Password { get; set; } = string.Empty;
        public int Port { get; set; }
        public string ServerName { get; set; } = string.Empty;
        public string UserName { get; set; } = string.Empty;
        public bool WaterDistribute { get; set; }

        internal ProjectModuleSelectionData Copy()
        {
            return (ProjectModuleSelectionData)MemberwiseClone();
        }
    }
}
