using LANNOLOR.Amelia.ProjectNodeData.SetupCommon;

namespace LANNOLOR.Amelia.Tools.SubmodelManager
{
    /// <summary>
    /// Checks two target databases of a split, each on its own and against each other.
    /// </summary>
    public interface ISubmodelManager
    {
        bool Validate(ProjectModuleSelectionData target1, ProjectModuleSelectionData target2, out string error);

        bool ValidateReflection(ProjectModuleSelectionData target1, ProjectModuleSelectionData target2, out string error);
    }
}
