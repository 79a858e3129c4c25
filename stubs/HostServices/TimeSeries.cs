// Stand-in for the host program's result (.res1d) and time-series (.dfs0) file library (not available here): plain `;`-separated text in their place.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace LANNOLOR.Services.TimeSeries
{
    public enum TsType
    {
        Q,
        WL
    }

    public class TsData
    {
        public TsType Type { get; set; }
        public List<DateTime> Times { get; set; } = new List<DateTime>();
        public List<double> Values { get; set; } = new List<double>();
    }

    /// <summary>
    /// A result file: `TIME;t1;t2;...`, then `NODE;id;water levels...` and `LINK;id;discharges...`
    /// (blank lines and lines starting with # are ignored).
    /// </summary>
    public class ResultFile
    {
        public List<DateTime> Times { get; } = new List<DateTime>();
        public Dictionary<string, List<double>> NodeWaterLevels { get; } = new Dictionary<string, List<double>>();
        public Dictionary<string, List<double>> LinkDischarges { get; } = new Dictionary<string, List<double>>();

        public static ResultFile Read(string path)
        {
            var result = new ResultFile();
            bool timeRead = false;
            int lineNumber = 0;
            foreach (string raw in File.ReadLines(path))
            {
                lineNumber++;
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
                {
                    continue;
                }
                string[] fields = line.Split(';').Select(f => f.Trim()).ToArray();
                string kind = fields[0].ToUpperInvariant();
                if (kind == "TIME")
                {
                    if (timeRead)
                    {
                        throw TsFile.Error(path, lineNumber, "a second TIME line");
                    }
                    for (int i = 1; i < fields.Length; i++)
                    {
                        DateTime time = TsFile.ParseTime(fields[i], path, lineNumber);
                        if (result.Times.Count > 0 && time <= result.Times[result.Times.Count - 1])
                        {
                            throw TsFile.Error(path, lineNumber, "the times are not ascending");
                        }
                        result.Times.Add(time);
                    }
                    timeRead = true;
                }
                else if (kind == "NODE" || kind == "LINK")
                {
                    if (!timeRead)
                    {
                        throw TsFile.Error(path, lineNumber, kind + " before the TIME line");
                    }
                    if (fields.Length != result.Times.Count + 2 || fields[1].Length == 0)
                    {
                        throw TsFile.Error(path, lineNumber, "expected an id and " + result.Times.Count + " value(s)");
                    }
                    var target = kind == "NODE" ? result.NodeWaterLevels : result.LinkDischarges;
                    if (target.ContainsKey(fields[1]))
                    {
                        throw TsFile.Error(path, lineNumber, kind + " '" + fields[1] + "' appears twice");
                    }
                    target.Add(fields[1], fields.Skip(2).Select(f => TsFile.ParseValue(f, path, lineNumber)).ToList());
                }
                else
                {
                    throw TsFile.Error(path, lineNumber, "unknown line kind '" + fields[0] + "'");
                }
            }
            if (!timeRead)
            {
                throw new FormatException(path + ": no TIME line");
            }
            return result;
        }
    }

    /// <summary>
    /// A time-series file: `Time;item;...`, `Type;data type name;...`, then one line a time step
    /// `time;v1;...` (an empty value is a missing one).
    /// </summary>
    public static class TsFile
    {
        private const string TimeFormat = "yyyy-MM-ddTHH:mm:ss.FFFFFFFK";

        public static void Write(string path, IDictionary<string, TsData> items)
        {
            var columns = new List<(string Name, TsType Type, Dictionary<DateTime, double> Values)>();
            var times = new SortedSet<DateTime>();
            foreach (var item in items)
            {
                if (item.Key.IndexOfAny(new[] { ';', '\r', '\n' }) >= 0)
                {
                    throw new ArgumentException("An item name may not hold ';' or a line break: " + item.Key);
                }
                if (item.Value.Times.Count != item.Value.Values.Count)
                {
                    throw new ArgumentException("Item '" + item.Key + "' has " + item.Value.Times.Count + " times and " + item.Value.Values.Count + " values.");
                }
                var values = new Dictionary<DateTime, double>();
                for (int i = 0; i < item.Value.Times.Count; i++)
                {
                    values[item.Value.Times[i]] = item.Value.Values[i];
                    times.Add(item.Value.Times[i]);
                }
                columns.Add((item.Key, item.Value.Type, values));
            }
            using (var writer = new StreamWriter(path))
            {
                writer.WriteLine(string.Join(";", new[] { "Time" }.Concat(columns.Select(c => c.Name))));
                writer.WriteLine(string.Join(";", new[] { "Type" }.Concat(columns.Select(c => GetDataTypeName(c.Type)))));
                foreach (DateTime time in times)
                {
                    writer.WriteLine(string.Join(";", new[] { time.ToString(TimeFormat, CultureInfo.InvariantCulture) }.Concat(
                        columns.Select(c => c.Values.TryGetValue(time, out double v) ? v.ToString("R", CultureInfo.InvariantCulture) : string.Empty))));
                }
            }
        }

        public static string GetDataTypeName(TsType type)
        {
            switch (type)
            {
                case TsType.Q:
                    return "Discharge";
                case TsType.WL:
                    return "Water Level";
                default:
                    throw new ArgumentOutOfRangeException(nameof(type));
            }
        }

        internal static DateTime ParseTime(string text, string path, int lineNumber)
        {
            if (!DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out DateTime time))
            {
                throw Error(path, lineNumber, "'" + text + "' is not an ISO 8601 time");
            }
            return time;
        }

        internal static double ParseValue(string text, string path, int lineNumber)
        {
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
            {
                throw Error(path, lineNumber, "'" + text + "' is not a number");
            }
            return value;
        }

        internal static FormatException Error(string path, int lineNumber, string what)
        {
            return new FormatException(path + ", line " + lineNumber + ": " + what);
        }
    }
}
