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
            if (args.Length == 2 && args[0] == "--example")
            {
                Example.Create(args[1]);
                Console.WriteLine("Host.exe {0} --layer {1} --result {2}", Example.Project(args[1]), Example.Layer(args[1]), Example.Result(args[1]));
                return 0;
            }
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
            var rootWorkItem = CreateRootWorkItem(projectFile, layers, results);
            var log = (LogService) rootWorkItem.Services.Get<ILogService>();
            var mainForm = rootWorkItem.Items.AddNew<MainForm>();
            log.View = mainForm.LogBox;
            rootWorkItem.Workspaces.Add(new DockManagerWorkspace(mainForm), SubmodelManagerModule.DockWorkspaceName);
            mainForm.Module = rootWorkItem.Items.AddNew<SubmodelManagerModule>();
            mainForm.Module.Load();
            Application.Run(mainForm);
            rootWorkItem.Services.Get<IDataTableContainer>().DataSource.CloseDatabase();
            return 0;
        }

        /// <summary>
        /// The root work item with the host's services: the project database opened in a data
        /// table container, the map layers, the opened result files, the log and the undo buffer.
        /// </summary>
        public static WorkItem CreateRootWorkItem(string projectFile, IEnumerable<string> layers, IEnumerable<string> results)
        {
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
            foreach (var layer in layers)
                mapLayers.AddLayer(layer);
            rootWorkItem.Services.Add<IMapViewLayers>(mapLayers);
            rootWorkItem.Services.Add<IMapViewAccessor>(new MapViewAccessor(log));

            var resultManager = new ResultManagerService();
            foreach (var result in results)
                resultManager.Open(result);
            rootWorkItem.Services.Add<IResultManagerService>(resultManager);
            log.AddToView("Project database " + project.DBFilePath, System.Diagnostics.TraceEventType.Information);
            return rootWorkItem;
        }

        private static int Usage()
        {
            Console.Error.WriteLine("usage: Host.exe <project.sqlite> [--layer <polygons.shp>]... [--result <file.res1d>]...");
            Console.Error.WriteLine("       Host.exe --example <folder>   (writes a sample project, polygon layer and result file)");
            return 1;
        }
    }
}
