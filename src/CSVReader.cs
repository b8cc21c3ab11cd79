using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Reads a comma separated table from Resources: the first line names the columns, each further
/// line becomes one dictionary. Numbers are stored as int or float (invariant culture), the rest
/// as trimmed strings.
/// </summary>
public class CSVReader
{
    static readonly char[] LineBreaks = { '\r', '\n' };
    static readonly char[] TrimChars = { ' ', '\t', '"' };

    public static List<Dictionary<string, object>> Read(string file)
    {
        List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
        TextAsset data = Resources.Load<TextAsset>(file);
        string[] lines = data.text.Split(LineBreaks, System.StringSplitOptions.RemoveEmptyEntries);
        if (lines.Length < 2)
            return list;
        string[] header = lines[0].Split(',');
        for (int i = 1; i < lines.Length; i++)
        {
            string[] values = lines[i].Split(',');
            Dictionary<string, object> entry = new Dictionary<string, object>();
            for (int j = 0; j < header.Length && j < values.Length; j++)
            {
                string value = values[j].Trim(TrimChars);
                object finalvalue = value;
                int n;
                float f;
                if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
                {
                    finalvalue = n;
                }
                else if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
                {
                    finalvalue = f;
                }
                entry[header[j].Trim(TrimChars)] = finalvalue;
            }
            list.Add(entry);
        }
        return list;
    }
}
