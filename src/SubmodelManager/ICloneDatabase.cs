using LANNOLOR.Amelia.DataModule.Interface.Services;
using LANNOLOR.Amelia.DataModule.Services.DataSource;
using LANNOLOR.Amelia.ProjectNodeData.SetupCommon;

namespace LANNOLOR.Amelia.Tools.SubmodelManager
{
    /// <summary>
    /// The view and presenter contract for making a target database and copying a source into it.
    /// </summary>
    public interface ICloneDatabase
    {
        bool Validate(ProjectModuleSelectionData target, out string error);

        bool ValidateSelfReflection(ProjectModuleSelectionData source, ProjectModuleSelectionData target, out string error);

        IDataSource CreateDatabase(ProjectModuleSelectionData target, int srid, out string error);

        void CopyDatabase(BaseDataSource source, BaseDataSource target);
    }
}
