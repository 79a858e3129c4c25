/*
 * Checks the HTML reports for a split and a merge. The constructor registers a ReportingView as
 * the IReportingView service and watches it become visible: it records the report file it was
 * given and closes it, so that ReportSplit and ReportMerge return. Report then reads that file.
 * Row builds a table row the way the tests expect the report to write one, with invariant-culture,
 * HTML-encoded cells. The single test makes a split report, then a boundary report, then a merge
 * report, each after its step.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Host;
using LANNOLOR.Amelia.ProjectNodeData.Interface;
using LANNOLOR.Amelia.Tools.Reporting.Interface;
using LANNOLOR.Amelia.Tools.ReportingUI;
using Xunit;

namespace Tests
{
    public sealed class ReportTests : IDisposable
    {
        private readonly HostFixture host = new HostFixture();
        private string shownReport;

        public ReportTests()
        {
            // The report dialog is modal: the file it shows is read as it opens, then it is closed.
            var view = (ReportingView) host.RootWorkItem.Services.AddNew<ReportingView, IReportingView>();
            // The view is closed through BeginInvoke, which posts the close to the message queue,
            // so the dialog's own loop handles it after the file name has been read.
            view.VisibleChanged += (s, e) =>
            {
                if (view.Visible)
                {
                    shownReport = view.ReportFileName;
                    view.BeginInvoke((MethodInvoker) view.Close);
                }
            };
        }

        public void Dispose()
        {
            (host.RootWorkItem.Services.Get<IReportingView>() as Form)?.Dispose();
            host.Dispose();
        }

        [Fact]
        public void SplitAndMergeReportsNameTheDatabasesFilesAndIssues()
        {
            var p = Submodels.Split(host);
            string sub1 = host.PathOf("sub1.sqlite"), sub2 = host.PathOf("sub2.sqlite"), sqlite = DBTypes.SQLITE.ToString();
            // The split report without boundary conditions names the base, the polygon layer and
            // record, and both targets, but no result file.
            p.ReportSplit(false);
            var clip = Report();
            Assert.Contains(Row(Example.Project(host.Folder), sqlite, "Base"), clip);
            // Row("Polygon record", 1) gives "<tr><td>Polygon record</td><td>1</td></tr>"; the
            // presenter's record index 0 is reported as record 1.
            Assert.Contains(Row("Polygon layer", Example.Layer(host.Folder)) + Environment.NewLine + Row("Polygon record", 1), clip);
            Assert.Contains(Row(sub1, sqlite, "Inside") + Environment.NewLine + Row(sub2, sqlite, "Outside"), clip);
            Assert.DoesNotContain("Result file", clip);

            // A second generation meets the inflow boundary Sub_N4 that the first one put on N4 of #2.
            p.GenerateBoundaryConditions(p.TargetDatabase2, p.UpstreamEdges2, p.UpstreamNodes2, p.DownstreamNodes2, p.BoundaryConditions.Dfs0ResultFileName2);

            p.ReportSplit(true);
            var boundaries = Report();
            Assert.Contains(Row("Result file", Example.Result(host.Folder)), boundaries);
            Assert.Contains(Row("Time series file #1", host.PathOf("sub1.dfs0")) + Environment.NewLine + Row("Time series file #2", host.PathOf("sub2.dfs0")), boundaries);
            Assert.Contains("<h2>msm_BBoundary</h2>", boundaries);
            Assert.Contains(Row(sub2, "Sub_N4", "Node N4 has an inflow boundary condition already."), boundaries);

            Submodels.Merge(host, p);
            p.ReportMerge();
            var merge = Report();
            Assert.Contains(Row(sub1, sqlite, "Base") + Environment.NewLine + Row(sub2, sqlite, "Base"), merge);
            Assert.Contains("<h2>Target</h2>", merge);
            Assert.Contains(Row(host.PathOf("merged.sqlite"), sqlite), merge);
            // The clash section for one table is its heading, the table header row, and sub2's row
            // with the message for a MUID that is already in the target.
            string Clash(string table, string muid) => string.Join(Environment.NewLine, "<h2>" + table + "</h2>", "<table>", "<tr><th>Source</th><th>Muid</th><th>Message</th></tr>",
                Row(sub2, muid, "The MUID exists in the target already; the item was not copied."));
            Assert.Contains(Clash("msm_Node", "N4"), merge);
            Assert.Contains(Clash("msm_BBoundary", "Sub_N4"), merge);
            Assert.DoesNotContain("Polygon layer", merge);
        }

        private string Report() => File.ReadAllText(shownReport);

        private static string Row(params object[] cells) =>
            "<tr>" + string.Concat(cells.Select(c => "<td>" + WebUtility.HtmlEncode(Convert.ToString(c, CultureInfo.InvariantCulture)) + "</td>")) + "</tr>";
    }
}
