// Stand-in for the host program's project loader (not available here): the open project's root node and options.
using System;
using LANNOLOR.Amelia.ProjectNodeData.ProjectCommon;
using LANNOLOR.Amelia.ProjectNodeData.SetupCommon;

namespace LANNOLOR.Amelia.ProjectNodeData.ProjectCommon
{
    public class GlobalOptions
    {
        public bool ShowWarningOnScenarioChange { get; set; } = true;
    }

    public class ProjectRootNodeData
    {
        /// <summary>The project's model database.</summary>
        public ProjectModuleSelectionData ModuleData { get; set; } = new ProjectModuleSelectionData();
        public GlobalOptions GlobalOptions { get; set; } = new GlobalOptions();
    }
}

namespace LANNOLOR.Amelia.ProjectLoaderPFS.Interface.Service
{
    public interface IProjectFileOperations
    {
        ProjectRootNodeData ProjectRootNodeData { get; }
    }

    public class ProjectFileOperations : IProjectFileOperations
    {
        public ProjectFileOperations(ProjectRootNodeData data)
        {
            ProjectRootNodeData = data ?? throw new ArgumentNullException(nameof(data));
        }

        public ProjectRootNodeData ProjectRootNodeData { get; }
    }
}
