/*
 * Presenter for the clone dialog that passes validation and database creation straight to
 * DatasourceHelper and runs the data copy itself. CopyDatabase opens the target, copies from the
 * source through CopyDatabase.Copy with Progress as callback, closes the target in a finally
 * block, then forces a garbage collection.
 */
using System;
using LANNOLOR.Amelia.DataModule.Services.DataSource;
using LANNOLOR.Amelia.Infrastructure.Interface;
using LANNOLOR.Amelia.ProjectNodeData.SetupCommon;
using LANNOLOR.Amelia.Tools.SubmodelManager;

namespace LANNOLOR.Amelia.Tools.SubmodelManagerUI
{
    public class CloneDatabasePresenter : Presenter<ICloneDatabase>, ICloneDatabase
    {
        /// <summary>
        /// Assigned by the form when the presenter is injected; the form uses it to log the final
        /// status.
        /// </summary>
        public ILogService LogService { get; set; }

        public bool Validate(ProjectModuleSelectionData target, out string error)
        {
            return DatasourceHelper.Validate(target, out error, false);
        }

        public bool ValidateSelfReflection(ProjectModuleSelectionData source, ProjectModuleSelectionData target, out string error)
        {
            return DatasourceHelper.ValidateSelfReflection(source, target, out error);
        }

        public DataModule.Interface.Services.IDataSource CreateDatabase(ProjectModuleSelectionData target, int srid, out string error)
        {
            return DatasourceHelper.CreateDatabase(target, srid, out error);
        }

        public void CopyDatabase(BaseDataSource source, BaseDataSource target)
        {
            // The target is opened only for the length of the copy and is closed again right after
            // it, also when the copy fails.
            target.OpenDatabase();
            try
            {
                DataModule.Services.DataSource.CopyDatabase.Copy(source, target, Progress);
            }
            finally
            {
                target.CloseDatabase();
            }

            // A full collection followed by waiting for pending finalizers runs before returning,
            // so objects left over from the copy are finalized now rather than later.
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        private void Progress(int n)
        {
        }
    }
}
