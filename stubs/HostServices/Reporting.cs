// Stand-in for the host program's reporting engine (not available here): writes the configured report as one HTML file.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using LANNOLOR.Amelia.Tools.ReportingEngine.Configuration;

namespace LANNOLOR.Amelia.Tools.Reporting.Interface
{
    public interface IReportingEngine
    {
        ReportConfiguration Configuration { get; }
        string Run();
    }

    public interface IReportingView
    {
        void ShowDialog();
        bool ShowNavigationPanel { get; set; }
        bool TemplateEditing { get; set; }
        string ReportFileName { get; set; }
    }
}

namespace LANNOLOR.Amelia.Tools.ReportingEngine.Configuration
{
    public class ReportConfiguration
    {
        public ModelSummaryOptions ModelSummary { get; set; } = new ModelSummaryOptions();
        public bool UseStyle { get; set; }
        /// <summary>Predefinitions.DefaultStyle or the path of a CSS file.</summary>
        public string StyleFileName { get; set; } = Predefinitions.DefaultStyle;
        public string Title { get; set; } = string.Empty;
        public List<DynamicTableDefinition> DynamicTables { get; set; } = new List<DynamicTableDefinition>();
        public List<CommonStatusTable> ReportingStatusTables { get; set; } = new List<CommonStatusTable>();
        public string OutputFolder { get; set; } = Path.Combine(Path.GetTempPath(), "amelia-reports");
    }

    /// <summary>A summary of the open model; it needs the host's model, which is not here.</summary>
    public class ModelSummaryOptions
    {
        public bool Enabled { get; set; }
    }

    public class DynamicTableDefinition
    {
        public DataTable DataTable { get; set; }
        public int Index { get; set; }
    }

    public class CommonStatusTable
    {
        public string Name { get; set; } = string.Empty;
        public int Index { get; set; }
        public List<KeyValuePair<string, object>> Items { get; } = new List<KeyValuePair<string, object>>();
    }

    public static class Predefinitions
    {
        public const string DefaultStyle = "Default";
    }
}

namespace LANNOLOR.Amelia.Tools.ReportingEngine
{
    using LANNOLOR.Amelia.Tools.Reporting.Interface;

    public class ReportingEngine : IReportingEngine
    {
        private const string DefaultCss =
            "body { font-family: sans-serif; margin: 1em; } table { border-collapse: collapse; margin-bottom: 1em; } "
            + "th, td { border: 1px solid #999; padding: 2px 6px; text-align: left; } th { background: #ddd; }";

        public ReportConfiguration Configuration { get; } = new ReportConfiguration();

        /// <summary>Writes the report into Configuration.OutputFolder and returns the file's full path.</summary>
        public string Run()
        {
            ReportConfiguration config = Configuration;
            if (config.ModelSummary.Enabled)
            {
                throw new NotSupportedException("A model summary needs the host's model, which is not available here.");
            }
            // Status tables first, then dynamic tables; OrderBy is stable, so equal Index keeps this order.
            var sections = config.ReportingStatusTables.Select(t => (t.Index, Html: StatusTable(t)))
                .Concat(config.DynamicTables.Where(d => d.DataTable != null).Select(d => (d.Index, Html: DynamicTable(d.DataTable))))
                .OrderBy(s => s.Index)
                .ToList();

            string title = string.IsNullOrEmpty(config.Title) ? "Report" : config.Title;
            var html = new StringBuilder();
            html.AppendLine("<!DOCTYPE html>").AppendLine("<html>").AppendLine("<head>");
            html.AppendLine("<meta charset=\"utf-8\">").AppendLine("<title>" + Encode(title) + "</title>");
            if (config.UseStyle)
            {
                string css = File.Exists(config.StyleFileName) ? File.ReadAllText(config.StyleFileName) : DefaultCss;
                html.AppendLine("<style>").AppendLine(css.Replace("</", "<\\/")).AppendLine("</style>");
            }
            html.AppendLine("</head>").AppendLine("<body>");
            if (!string.IsNullOrEmpty(config.Title))
            {
                html.AppendLine("<h1>" + Encode(config.Title) + "</h1>");
            }
            foreach (var section in sections)
            {
                html.Append(section.Html);
            }
            html.AppendLine("</body>").AppendLine("</html>");

            string folder = Path.GetFullPath(config.OutputFolder);
            Directory.CreateDirectory(folder);
            string stem = "report-" + DateTime.Now.ToString("yyyyMMdd-HHmmss-fff", CultureInfo.InvariantCulture);
            string path = Path.Combine(folder, stem + ".html");
            for (int n = 1; File.Exists(path); n++)
            {
                path = Path.Combine(folder, stem + "-" + n + ".html");
            }
            File.WriteAllText(path, html.ToString(), new UTF8Encoding(false));
            return path;
        }

        private static string StatusTable(CommonStatusTable table)
        {
            var html = new StringBuilder();
            html.AppendLine("<h2>" + Encode(table.Name) + "</h2>").AppendLine("<table>");
            foreach (var item in table.Items)
            {
                html.AppendLine("<tr><td>" + Encode(item.Key) + "</td><td>" + Encode(Text(item.Value)) + "</td></tr>");
            }
            return html.AppendLine("</table>").ToString();
        }

        private static string DynamicTable(DataTable table)
        {
            var html = new StringBuilder();
            html.AppendLine("<h2>" + Encode(table.ExtendedProperties["Name"] as string ?? table.TableName) + "</h2>").AppendLine("<table>");
            html.Append("<tr>");
            foreach (DataColumn column in table.Columns)
            {
                html.Append("<th>" + Encode(column.ExtendedProperties["Name"] as string ?? column.ColumnName) + "</th>");
            }
            html.AppendLine("</tr>");
            foreach (DataRow row in table.Rows)
            {
                if (row.RowState == DataRowState.Deleted)
                {
                    continue;
                }
                html.Append("<tr>");
                foreach (DataColumn column in table.Columns)
                {
                    html.Append("<td>" + Encode(Text(row[column])) + "</td>");
                }
                html.AppendLine("</tr>");
            }
            return html.AppendLine("</table>").ToString();
        }

        private static string Text(object value)
        {
            return value == null || value is DBNull ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static string Encode(string text)
        {
            return WebUtility.HtmlEncode(text ?? string.Empty);
        }
    }
}
