using Microsoft.Practices.CompositeUI;

namespace LANNOLOR.Amelia.Tools.SubmodelManagerUI
{
    /// <summary>
    /// The module the host loads. It builds the plug-in's views through the host's work item, so
    /// that their presenters and services are injected, and shows them.
    /// </summary>
    public class SubmodelManagerModule : ModuleInit
    {
        /// <summary>
        /// The name under which the host registers its dock workspace.
        /// </summary>
        public const string DockWorkspaceName = "DockWorkspace";

        private SubmodelManagerForm _submodelManagerForm;

        [ServiceDependency]
        public WorkItem WorkItem { get; set; }

        /// <summary>
        /// Shows the submodel manager panel in the dock workspace; the panel is built once.
        /// </summary>
        public void ShowSubmodelManager()
        {
            if (_submodelManagerForm == null || _submodelManagerForm.IsDisposed)
                _submodelManagerForm = WorkItem.Items.AddNew<SubmodelManagerForm>();
            WorkItem.Workspaces[DockWorkspaceName].Show(_submodelManagerForm);
        }

        public void ShowCloneDatabase()
        {
            using (var form = WorkItem.Items.AddNew<CloneDatabaseForm>())
                form.ShowDialog();
        }
    }
}
