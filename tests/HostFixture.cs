using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Host;
using LANNOLOR.Amelia.DataModule.Interface.Services;
using LANNOLOR.Amelia.ProjectNodeData.Interface;
using LANNOLOR.Amelia.ProjectNodeData.SetupCommon;
using Microsoft.Practices.CompositeUI;
using Xunit;

// The forms, the message box answers and the server root are process-wide, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The example host's sample project in a fresh folder, with the root work item the host
    /// makes for it. Message boxes are answered by Answer and recorded instead of shown.
    /// </summary>
    public sealed class HostFixture : IDisposable
    {
        public HostFixture()
        {
            Folder = Path.Combine(Path.GetTempPath(), "submodel-tests", Guid.NewGuid().ToString("N"));
            Example.Create(Folder);
            Environment.SetEnvironmentVariable("AMELIA_SERVER_ROOT", Path.Combine(Folder, "servers"));
            RootWorkItem = Program.CreateRootWorkItem(Example.Project(Folder), new[] { Example.Layer(Folder) }, new[] { Example.Result(Folder) });
            XtraMessageBox.Shown.Clear();
            XtraMessageBox.Answer = (text, caption, buttons) => Answer;
        }

        public string Folder { get; }

        public WorkItem RootWorkItem { get; }

        /// <summary>What every message box answers.</summary>
        public DialogResult Answer { get; set; } = DialogResult.Yes;

        public List<string> Messages => XtraMessageBox.Shown;

        public string PathOf(string fileName) => Path.Combine(Folder, fileName);

        public static ProjectModuleSelectionData Sqlite(string path) => new ProjectModuleSelectionData { DBType = DBTypes.SQLITE, DBFilePath = path };

        /// <summary>A private field of the plug-in's views, as the designer names it.</summary>
        public static T Field<T>(object owner, string name) =>
            (T) owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

        public void Dispose()
        {
            RootWorkItem.Services.Get<IDataTableContainer>().DataSource.CloseDatabase();
            XtraMessageBox.Answer = null;
        }
    }
}
