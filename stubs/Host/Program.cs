// The example host: stands in for the host program that loads the plug-in. It reads its arguments,
// makes the root work item with the host's services and shows the main window.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using CABDevExpress.Workspaces;
using LANNOLOR.Amelia.DataModule.Interface.Services;
using LANNOLOR.Amelia.DataModule.Services.DataSource;
using LANNOLOR.Amelia.DataModule.Services.DataTables;
using LANNOLOR.Amelia.Infrastructure.Interface;
using LANNOLOR.Amelia.MapView.Interface.Services;
using LANNOLOR.Amelia.ProjectLoaderPFS.Interface.Service;
using LANNOLOR.Amelia.ProjectNodeData.Interface;
using LANNOLOR.Amelia.ProjectNodeData.ProjectCommon;
using LANNOLOR.Amelia.ProjectNodeData.SetupCommon;
using LANNOLOR.Amelia.Tools.SubmodelManagerUI;
using LANNOLOR.ResultPresenter.ResultDataService.Interface;
using Microsoft.Practices.CompositeUI;

namespace Host
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            string projectFile = null;
            var layers = new List<string>();
            var results = new List<string>();
            for (var i = 0; i < args.Length; i++)
            {
                if (args[i] == "--layer" && i + 1 < args.Length)
                    layers.Add(args[++i]);
                else if (args[i] == "--result" && i + 1 < args.Length)
                    results.Add(args[++i]);
                else if (projectFile == null && !args[i].StartsWith("--", StringComparison.Ordinal))
                    projectFile = args[i];
                else
                    return Usage();
            }
            if (projectFile == null || !File.Exists(projectFile))
                return Usage();

            Application.EnableVisualStyles();
            var rootWorkItem = new WorkItem();
            var log = new LogService();
            rootWorkItem.Services.Add<ILogService>(log);

            var project = new ProjectModuleSelectionData { DBType = DBTypes.SQLITE, DBFilePath = Path.GetFullPath(projectFile) };
            var dataTables = new DataTableContainer { DataSource = DatasourceHelper.AsDataSource(project) };
            dataTables.DataSource.OpenDatabase();
            rootWorkItem.Services.Add<IDataTableContainer>(dataTables);
            rootWorkItem.Services.Add<IProjectFileOperations>(new ProjectFileOperations(new ProjectRootNodeData { ModuleData = project }));
            rootWorkItem.Services.Add<IAmlUndoRedoManager>(new AmlUndoRedoManager());

            var mapLayers = new MapViewLayers();
            layers.ForEach(mapLayers.AddLayer);
            rootWorkItem.Services.Add<IMapViewLayers>(mapLayers);
            rootWorkItem.Services.Add<IMapViewAccessor>(new MapViewAccessor(log));

            var resultManager = new ResultManagerService();
            results.ForEach(resultManager.Open);
            rootWorkItem.Services.Add<IResultManagerService>(resultManager);

            var mainForm = rootWorkItem.Items.AddNew<MainForm>();
            log.View = mainForm.LogBox;
            rootWorkItem.Workspaces.Add(new DockManagerWorkspace(mainForm), SubmodelManagerModule.DockWorkspaceName);
            mainForm.Module = rootWorkItem.Items.AddNew<SubmodelManagerModule>();
            mainForm.Module.Load();
            log.AddToView("Project database " + project.DBFilePath, System.Diagnostics.TraceEventType.Information);

            Application.Run(mainForm);
            dataTables.DataSource.CloseDatabase();
            return 0;
        }

        private static int Usage()
        {
            Console.Error.WriteLine("usage: Host.exe <project.sqlite> [--layer <polygons.shp>]... [--result <file.res1d>]...");
            return 1;
        }
    }
}
