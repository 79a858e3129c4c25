// Stand-in for the host program's report viewer window (not available here): shows an HTML report as plain text, since Mono's browser control does not render here.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using LANNOLOR.Amelia.Tools.Reporting.Interface;

namespace LANNOLOR.Amelia.Tools.ReportingUI
{
    public class ReportingView : Form, IReportingView
    {
        private static readonly Regex Hidden = new Regex(@"<(head|style|script)\b.*?</\1\s*>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex Token = new Regex(@"<(/?)([a-zA-Z][a-zA-Z0-9]*)[^>]*>|<!--.*?-->|<![^>]*>|[^<]+", RegexOptions.Singleline);
        private static readonly Regex Spaces = new Regex(@"\s+");
        private readonly TextBox _text;
        private string _reportFileName;

        public ReportingView()
        {
            Text = "Report";
            Width = 800;
            Height = 600;
            _text = new TextBox
            {
                Dock = DockStyle.Fill,
                Multiline = true,
                ReadOnly = true,
                WordWrap = false,
                ScrollBars = ScrollBars.Both,
                MaxLength = int.MaxValue
            };
            Controls.Add(_text);
        }

        public bool ShowNavigationPanel { get; set; }
        public bool TemplateEditing { get; set; }

        /// <summary>Loads and shows the report file; the path is kept in the window title.</summary>
        public string ReportFileName
        {
            get => _reportFileName;
            set
            {
                string text = string.IsNullOrEmpty(value) ? string.Empty : HtmlToText(File.ReadAllText(value));
                _reportFileName = value;
                _text.Text = text;
                Text = string.IsNullOrEmpty(value) ? "Report" : "Report - " + value;
            }
        }

        /// <summary>Shows the window as a modal dialog: the caller goes on when it is closed.</summary>
        public new void ShowDialog()
        {
            base.ShowDialog();
        }

        /// <summary>One line per heading or table row, table cells separated by tabs.</summary>
        public static string HtmlToText(string html)
        {
            var text = new StringBuilder();
            bool firstCell = true;
            foreach (Match token in Token.Matches(Hidden.Replace(html, string.Empty)))
            {
                string tag = token.Groups[2].Value.ToLowerInvariant();
                if (!token.Value.StartsWith("<", StringComparison.Ordinal))
                {
                    string words = Spaces.Replace(WebUtility.HtmlDecode(token.Value), " ");
                    if (words.Trim().Length > 0)
                    {
                        text.Append(text.Length == 0 || text[text.Length - 1] == '\n' ? words.TrimStart() : words);
                    }
                }
                else if (tag == "td" || tag == "th")
                {
                    if (token.Groups[1].Value.Length == 0)
                    {
                        text.Append(firstCell ? string.Empty : "\t");
                        firstCell = false;
                    }
                }
                else if (tag == "tr" || tag == "table" || tag == "p" || tag == "div" || tag == "br" || tag == "li"
                    || (tag.Length == 2 && tag[0] == 'h' && char.IsDigit(tag[1])))
                {
                    bool closing = token.Groups[1].Value.Length > 0;
                    if ((closing && tag == "tr") || tag == "br" || (closing && tag[0] == 'h'))
                    {
                        text.Append('\n');
                    }
                    else if (text.Length > 0 && text[text.Length - 1] != '\n')
                    {
                        text.Append('\n');
                    }
                    if (!closing && tag[0] == 'h' && text.Length > 0)
                    {
                        text.Append('\n');
                    }
                    firstCell = true;
                }
            }
            string result = Regex.Replace(text.ToString(), @" +\n", "\n");
            result = Regex.Replace(result, @"\n{3,}", "\n\n").Trim('\n');
            return result.Replace("\n", Environment.NewLine);
        }
    }
}
