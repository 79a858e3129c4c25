using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Host;
using LANNOLOR.Amelia.DataModule.Interface.Services;
using LANNOLOR.Amelia.DataModule.Services.DataTables;
using LANNOLOR.Amelia.Tools.SubmodelManagerUI;
using LANNOLOR.ResultPresenter.ResultDataService.Interface;
using LANNOLOR.Services.TimeSeries;
using Xunit;
using static Tests.HostFixture;

namespace Tests
{
    public sealed class BoundaryConditionTests : IDisposable
    {
        private readonly HostFixture _host = new HostFixture();

        public void Dispose() => Extract.Close(_host);

        private static string Boundary(string database, string muid)
        {
            var b = (msm_BBoundary) Extract.Table(database, "msm_BBoundary").Get(muid, false);
            return string.Join(" ", b.TypeNo, b.GroupNo, b.NodeID, b.TimeseriesName, b.DataTypeName, Path.GetFileName(b.TSConnection));
        }

        private static string Series(string file) => string.Join(" | ", File.ReadAllLines(file));

        [Fact]
        public void GenerateBoundaryConditionsWritesTheCutSeriesAndAddsBoundariesPointingAtThem()
        {
            var presenter = _host.RootWorkItem.Items.AddNew<SubmodelManagerPresenter>();
            var inside = Extract.Clip(_host, presenter, "in.sqlite", true);
            var outside = Extract.Clip(_host, presenter, "out.sqlite", false);
            presenter.BoundaryConditions.Res1DInputFileName = Example.Result(_host.Folder);

            presenter.GenerateBoundaryConditions(inside.Target, inside.Cuts[0], inside.Cuts[1], inside.Cuts[2], _host.PathOf("in.dfs0"));
            presenter.GenerateBoundaryConditions(outside.Target, outside.Cuts[0], outside.Cuts[1], outside.Cuts[2], _host.PathOf("out.dfs0"));

            Assert.Equal("Time;WL_N4 | Type;Water Level | 2026-01-01T00:00:00;6 | 2026-01-01T01:00:00;6.5 | 2026-01-01T02:00:00;7", Series(_host.PathOf("in.dfs0")));
            Assert.Equal("Time;Q_L4;Q_L3 | Type;Discharge;Discharge | 2026-01-01T00:00:00;0.4;0.3 | 2026-01-01T01:00:00;0.8;0.6 | 2026-01-01T02:00:00;1.2;0.9", Series(_host.PathOf("out.dfs0")));
            Assert.Equal("B1 Sub_N4", Extract.Rows(_host.PathOf("in.sqlite"), "msm_BBoundary"));
            Assert.Equal("12 3 N4 WL_N4 Water Level in.dfs0", Boundary(_host.PathOf("in.sqlite"), "Sub_N4"));
            Assert.Equal("Sub_N4", Extract.Rows(_host.PathOf("out.sqlite"), "msm_BBoundary"));
            Assert.Equal("9 2 N4 Q_L4 Discharge out.dfs0", Boundary(_host.PathOf("out.sqlite"), "Sub_N4"));
            Assert.False(presenter.SplitIssuesExist);
        }

        [Fact]
        public void TheOpenedResultFileIsChosenFromTheListAndARunWithSplitIssuesAsksForTheReport()
        {
            _host.RootWorkItem.Services.Get<IDataTableContainer>()["msm_BBoundary"].Insert(new msm_BBoundary { MUID = "B4", TypeNo = 9, GroupNo = 2, NodeID = "N4" });
            File.Copy(Example.Result(_host.Folder), _host.PathOf("result.txt"));
            ((ResultManagerService) _host.RootWorkItem.Services.Get<IResultManagerService>()).Open(_host.PathOf("result.txt"));
            var status = Extract.Status(_host);
            var extract = Extract.Open(_host);
            Extract.Click(extract, "tsbCreate");
            // A save dialog picks the time-series files; its handler stores the names here.
            extract.Presenter.BoundaryConditions.Dfs0ResultFileName1 = _host.PathOf("in.dfs0");
            extract.Presenter.BoundaryConditions.Dfs0ResultFileName2 = _host.PathOf("out.dfs0");
            var resultFile = Field<ComboBoxEdit>(extract, "comboBoxEditRes1DInputFile");

            resultFile.PerformClick(0);
            Assert.Equal(new[] { Example.Result(_host.Folder) }, resultFile.Properties.Items.Cast<object>().Select(i => i.ToString()));
            resultFile.SelectedItem = resultFile.Properties.Items[0];
            _host.Answer = DialogResult.No;
            Extract.Click(extract, "tsbGenerateBoundaryConditions");

            Assert.Equal(Example.Result(_host.Folder), extract.Presenter.BoundaryConditions.Res1DInputFileName);
            Assert.StartsWith("Time;WL_N4 |", Series(_host.PathOf("in.dfs0")));
            Assert.StartsWith("Time;Q_L4;Q_L3 |", Series(_host.PathOf("out.dfs0")));
            Assert.Equal("12 3 N4 WL_N4 Water Level in.dfs0", Boundary(_host.PathOf("in.sqlite"), "Sub_N4"));
            Assert.Equal("9 2 N4 Q_L4 Discharge out.dfs0", Boundary(_host.PathOf("out.sqlite"), "Sub_N4"));
            Assert.Matches(@"^Boundary conditions generated in \d+(\.\d+)? seconds\.$", status.Last());
            Assert.Equal("B4", Assert.Single(extract.Presenter.SplitIssues).Muid);
            Assert.Equal("Issues were found while the boundary conditions were set. Do you want to create a report?", Assert.Single(_host.Messages));
        }

        /// <summary>The example's result file without the line that starts with <paramref name="dropped"/>, opened in the host.</summary>
        private string PartialResult(string dropped)
        {
            var partial = _host.PathOf("partial.res1d");
            File.WriteAllLines(partial, File.ReadAllLines(Example.Result(_host.Folder)).Where(line => !line.StartsWith(dropped)));
            ((ResultManagerService) _host.RootWorkItem.Services.Get<IResultManagerService>()).Open(partial);
            return partial;
        }

        /// <summary>Chooses the file from the list of opened result files.</summary>
        private static ComboBoxEdit ChooseResult(SubmodelExtractionToolControl extract, string file)
        {
            var resultFile = Field<ComboBoxEdit>(extract, "comboBoxEditRes1DInputFile");
            resultFile.PerformClick(0);
            resultFile.SelectedItem = resultFile.Properties.Items.Cast<object>().Single(i => i.ToString() == file);
            Application.DoEvents();
            return resultFile;
        }

        [Fact]
        public void AResultFileWithoutACutNodeIsRejectedWithTheMissingNodesAndCleared()
        {
            var partial = PartialResult("NODE;N4;");
            var extract = Extract.Open(_host);
            Extract.Click(extract, "tsbCreate");

            var resultFile = ChooseResult(extract, partial);

            var warning = Assert.Single(_host.Messages);
            Assert.StartsWith("Nodes missing in the result file: N4", warning);
            Assert.EndsWith("\n\nThe result file does not fit the clipped submodels and has been cleared.", warning);
            Assert.DoesNotContain("Links missing", warning);
            Assert.Equal("", extract.Presenter.BoundaryConditions.Res1DInputFileName);
            Assert.Equal("", resultFile.EditValue);
        }

        [Fact]
        public void AResultFileChosenBeforeIsCheckedAgainstTheCutsOfTheNextCreate()
        {
            var partial = PartialResult("LINK;L3;");
            var extract = Extract.Open(_host);
            var database2 = Field<CheckEdit>(extract, "checkEditDatabase2");
            database2.Checked = false;
            Extract.Click(extract, "tsbCreate");
            ChooseResult(extract, partial);
            Assert.Empty(_host.Messages);

            database2.Checked = true;
            Extract.Click(extract, "tsbCreate");

            Assert.Contains(_host.Messages, m => m.StartsWith("Links missing in the result file: L3"));
            Assert.Equal("", extract.Presenter.BoundaryConditions.Res1DInputFileName);
            Assert.False(Field<ToolStripButton>(extract, "tsbGenerateBoundaryConditions").Enabled);
        }
    }
}
