/*
 * Opens the submodel manager the way its module does: a DockManagerWorkspace on a shown owner form
 * is registered under the module's workspace name before ShowSubmodelManager runs, and the
 * resulting panel and Extract control are then reached through their private fields. Tests fire
 * event topics through the root work item and pump messages to check the panel's reactions. These
 * include the header text that follows the tabs, layer-list refreshes on symbology events, the
 * reset on MapInitialized at start-up, and the map highlight being removed when the user leaves
 * the Extract tab.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CABDevExpress.Workspaces;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using LANNOLOR.Amelia.Infrastructure.Interface;
using LANNOLOR.Amelia.Infrastructure.Interface.Enum;
using LANNOLOR.Amelia.MapView.Interface.Services;
using LANNOLOR.Amelia.ProjectNodeData.Interface;
using LANNOLOR.Amelia.ProjectNodeData.SetupCommon;
using LANNOLOR.Amelia.SharedComponents.UserControls;
using LANNOLOR.Amelia.Tools.SubmodelManagerUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using Xunit;
using static Tests.HostFixture;

namespace Tests
{
    public sealed class StartTests : IDisposable
    {
        private readonly HostFixture _host = new HostFixture();
        private readonly Form _owner = new Form();
        private readonly DockManagerWorkspace _workspace;
        private readonly SubmodelManagerForm _panel;
        private readonly SubmodelExtractionToolControl _extract;

        public StartTests()
        {
            // The workspace is added under DockWorkspaceName before the module is created, so
            // ShowSubmodelManager finds it by that name. The owner form is shown first so that the
            // panel opens as a visible docked window.
            _workspace = new DockManagerWorkspace(_owner);
            _host.RootWorkItem.Workspaces.Add(_workspace, SubmodelManagerModule.DockWorkspaceName);
            _owner.Show();
            var module = _host.RootWorkItem.Items.AddNew<SubmodelManagerModule>();
            module.ShowSubmodelManager();
            _panel = Field<SubmodelManagerForm>(module, "_submodelManagerForm");
            _extract = Field<SubmodelExtractionToolControl>(_panel, "submodelExtractionToolControl1");
            // Pumps the messages queued by showing the panel before any test starts.
            Application.DoEvents();
        }

        public void Dispose()
        {
            _owner.Dispose();
            _host.Dispose();
        }


        /// <summary>
        /// The layer combo's items, such as the full path of polygons.shp.
        /// </summary>
        private List<object> Layers => Field<ComboBoxEdit>(_extract, "comboBoxEditLayer").Properties.Items.ToList();

        private string Header => Field<LabelControl>(_panel, "labelControl1").Text;

        /// <summary>
        /// Fires the topic with global scope, as the host's own modules would, then runs the queued
        /// messages so that handlers which post work have finished before the assertions.
        /// </summary>
        private void Fire(string topic, EventArgs e)
        {
            _host.RootWorkItem.EventTopics[topic].Fire(this, e, _host.RootWorkItem, PublicationScope.Global);
            Application.DoEvents();
        }

        /// <summary>
        /// Selects the sample layer by its path and then its first record, West.
        /// </summary>
        private void ChooseWestPolygon()
        {
            Field<ComboBoxEdit>(_extract, "comboBoxEditLayer").EditValue = _host.PathOf("polygons.shp");
            var polygon = Field<LookUpEdit>(_extract, "lookUpEditPolygon");
            polygon.EditValue = ((DataTable)polygon.Properties.DataSource).DefaultView[0];
        }

        [Fact]
        public void ShowSubmodelManagerShowsThePanelWithItsPresenterAndLayerList()
        {
            var window = _workspace.GetWindow(_panel);
            // The panel opens as a visible window titled "Submodel manager" with a 560 by 520
            // client area. Its presenter is shared with the Extract control, and the layer list
            // holds the single sample layer.
            Assert.Equal("Submodel manager", window.Text);
            Assert.True(window.Visible);
            Assert.Equal(new Size(560, 520), window.ClientSize);
            var presenter = Field<SubmodelManagerPresenter>(_panel, "_presenter");
            Assert.Same(_panel, presenter.View);
            Assert.Same(_host.RootWorkItem, presenter.WorkItem);
            Assert.Same(presenter, _extract.Presenter);
            Assert.Equal(new object[] { _host.PathOf("polygons.shp") }, Layers);
        }

        [Fact]
        public void HeaderTextFollowsTheTabPages()
        {
            var tabs = Field<XtraTabControl>(_panel, "tabControl");
            var inner = Field<TabControlDX>(_extract, "tabControl");
            Assert.Equal("Extract model - Target database #1", Header);

            inner.SelectedTabPage = Field<XtraTabPage>(_extract, "tabPageSelection");
            Assert.Equal("Extract model - Selection", Header);
            tabs.SelectedTabPage = Field<XtraTabPage>(_panel, "tabPageMerge");
            Assert.Equal("Merge model - Source databases", Header);
            tabs.SelectedTabPage = Field<XtraTabPage>(_panel, "tabPageExtract");
            Assert.Equal("Extract model - Selection", Header);
        }

        [Fact]
        public void SymbologyEventsRefreshTheLayerList()
        {
            var second = _host.PathOf("second.shp");
            // The .shp, .shx and .dbf files are copied together so that second.shp is a complete
            // shapefile.
            foreach (var extension in new[] { ".shp", ".shx", ".dbf" })
                File.Copy(_host.PathOf("polygons" + extension), Path.ChangeExtension(second, extension));
            var layers = (MapViewLayers)_host.RootWorkItem.Services.Get<IMapViewLayers>();
            var args = new DataEventArgs<Dictionary<string, IProjectData>>(new Dictionary<string, IProjectData>());

            // Adding or removing a map layer alone does not change the list; it is refreshed when
            // the matching symbology topic fires. The empty dictionary is only the event's
            // payload.
            layers.AddLayer(second);
            Fire("topic://Symbology/SymbologySettingModified", args);
            Assert.Equal(new object[] { _host.PathOf("polygons.shp"), second }, Layers);

            layers.RemoveLayer("polygons");
            Fire("topic://SymbologyViewModule/SymbologyRemoveLayerEvent", args);
            Assert.Equal(new object[] { second }, Layers);
        }

        [Fact]
        public void MapInitializedAtStartUpResetsTheExtractTab()
        {
            var presenter = _extract.Presenter;
            var database1 = Field<DatabaseControl>(_extract, "databaseControl1");
            var inner = Field<TabControlDX>(_extract, "tabControl");
            var selection = Field<XtraTabPage>(_extract, "tabPageSelection");
            ChooseWestPolygon();
            database1.ProjectData = new ProjectModuleSelectionData { DBType = DBTypes.SQLITE, DBFilePath = _host.PathOf("inside.sqlite") };

            // A Refresh keeps the chosen record and the Selection page's Ok state. A StartUp
            // resets the record to -1, clears the layer, marks Selection as Information, and
            // empties target #1's path while keeping SQLite as its type.
            Fire("MapInitialized", new EventArgs<InvokeReason>(InvokeReason.Refresh));
            Assert.Equal(0, presenter.PolygonRecordIndex);
            Assert.Equal(TabControlDX.TabPageState.Ok, inner.GetTabPageState(selection));

            Fire("MapInitialized", new EventArgs<InvokeReason>(InvokeReason.StartUp));
            Assert.Equal(-1, presenter.PolygonRecordIndex);
            Assert.Null(presenter.PolygonBackgroundLayer);
            Assert.Equal(TabControlDX.TabPageState.Information, inner.GetTabPageState(selection));
            Assert.Equal("", database1.ProjectData.DBFilePath);
            Assert.Equal(DBTypes.SQLITE, database1.ProjectData.DBType);
        }

        [Fact]
        public void LeavingTheExtractTabRemovesTheMapHighlight()
        {
            var map = (MapViewAccessor)_host.RootWorkItem.Services.Get<IMapViewAccessor>();
            Field<TabControlDX>(_extract, "tabControl").SelectedTabPage = Field<XtraTabPage>(_extract, "tabPageSelection");
            ChooseWestPolygon();
            Assert.Equal("polygons", map.HighlightedLayer);
            Assert.Equal(new[] { "West" }, map.HighlightedFeatures);

            // Switching the outer tab to Merge removes the highlight that choosing West had put on
            // the polygons layer.
            Field<XtraTabControl>(_panel, "tabControl").SelectedTabPage = Field<XtraTabPage>(_panel, "tabPageMerge");
            Application.DoEvents();

            Assert.Null(map.HighlightedLayer);
        }
    }
}
