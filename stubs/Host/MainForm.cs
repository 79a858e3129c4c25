// The example host's main window: the Tools and Map menus, the status bar and the log box.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LANNOLOR.Amelia.Infrastructure.Interface;
using LANNOLOR.Amelia.Infrastructure.Interface.Enum;
using LANNOLOR.Amelia.MapView.Interface.Services;
using LANNOLOR.Amelia.ProjectNodeData.Interface;
using LANNOLOR.Amelia.Tools.SubmodelManagerUI;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;

namespace Host
{
    public class MainForm : Form
    {
        private readonly ToolStripStatusLabel _statusLabel = new ToolStripStatusLabel();

        public MainForm()
        {
            Text = "Example host";
            Size = new Size(800, 500);
            LogBox = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill };
            var tools = new ToolStripMenuItem("&Tools");
            tools.DropDownItems.Add("&Submodel manager", null, (s, e) => Module.ShowSubmodelManager());
            tools.DropDownItems.Add("&Clone database", null, (s, e) => Module.ShowCloneDatabase());
            var map = new ToolStripMenuItem("&Map");
            map.DropDownItems.Add("&Add layer...", null, AddLayer_Click);
            map.DropDownItems.Add("&Remove layer...", null, RemoveLayer_Click);
            var menu = new MenuStrip();
            menu.Items.AddRange(new ToolStripItem[] { tools, map });
            var status = new StatusStrip();
            status.Items.Add(_statusLabel);
            Controls.Add(LogBox);
            Controls.Add(status);
            Controls.Add(menu);
            MainMenuStrip = menu;
            Shown += (s, e) => WorkItem.EventTopics["MapInitialized"].Fire(this, new EventArgs<InvokeReason>(InvokeReason.StartUp), WorkItem, PublicationScope.Global);
        }

        [ServiceDependency]
        public WorkItem WorkItem { get; set; }

        [ServiceDependency]
        public IMapViewLayers MapViewLayers { get; set; }

        public SubmodelManagerModule Module { get; set; }

        public TextBox LogBox { get; }

        public string StatusText => _statusLabel.Text;

        [EventSubscription("StatusUpdate", ThreadOption.UserInterface)]
        public void OnStatusUpdate(object sender, StatusInfoEventArgs e)
        {
            _statusLabel.Text = e.Message;
        }

        private void AddLayer_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { Filter = "Shape files (*.shp)|*.shp" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                ((MapViewLayers) MapViewLayers).AddLayer(dialog.FileName);
            }
            FireSymbology("topic://Symbology/SymbologySettingModified");
        }

        private void RemoveLayer_Click(object sender, EventArgs e)
        {
            using (var dialog = new Form { Text = "Remove layer", Size = new Size(300, 250), StartPosition = FormStartPosition.CenterParent })
            {
                var list = new ListBox { Dock = DockStyle.Fill };
                list.Items.AddRange(MapViewLayers.GetNonDbSelectableLayerNames().Cast<object>().ToArray());
                var ok = new Button { Text = "Remove", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
                dialog.Controls.Add(list);
                dialog.Controls.Add(ok);
                dialog.AcceptButton = ok;
                if (dialog.ShowDialog(this) != DialogResult.OK || list.SelectedItem == null)
                    return;
                ((MapViewLayers) MapViewLayers).RemoveLayer((string) list.SelectedItem);
            }
            FireSymbology("topic://SymbologyViewModule/SymbologyRemoveLayerEvent");
        }

        private void FireSymbology(string topic)
        {
            WorkItem.EventTopics[topic].Fire(this, new DataEventArgs<Dictionary<string, IProjectData>>(new Dictionary<string, IProjectData>()), WorkItem, PublicationScope.Global);
        }
    }
}
