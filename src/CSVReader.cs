using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

/// <summary>
/// Reads Resources/&lt;file&gt;.csv beside the program: the first line names the columns, and each
/// further line is a row of column -> value (int if the cell is one, else float, else string).
/// </summary>
public static class CSVReader
{
    public static List<Dictionary<string, object>> Read(string file)
    {
        var list = new List<Dictionary<string, object>>();
        string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", file + ".csv"));
        if (lines.Length == 0) return list;

        string[] header = Split(lines[0]);
        for (int i = 1; i < lines.Length; i++)
        {
            if (lines[i].Trim().Length == 0) continue;

            string[] values = Split(lines[i]);
            var row = new Dictionary<string, object>();
            for (int j = 0; j < header.Length && j < values.Length; j++)
            {
                row[header[j]] = Parse(values[j]);
            }
            list.Add(row);
        }
        return list;
    }

    private static string[] Split(string line)
    {
        string[] cells = line.Split(',');
        for (int i = 0; i < cells.Length; i++)
        {
            cells[i] = cells[i].Trim().Trim('"');
        }
        return cells;
    }

    private static object Parse(string cell)
    {
        int n;
        if (int.TryParse(cell, NumberStyles.Integer, CultureInfo.InvariantCulture, out n)) return n;
        float f;
        if (float.TryParse(cell, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
        return cell;
    }
}
