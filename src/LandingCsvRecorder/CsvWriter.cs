using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace VELBELIX.LandingCsvRecorder
{
    /// <summary>
    /// The pilot's landing stats: one row per landing in LANDINGS_CACHE_PATH/landings.csv, quoted
    /// as RFC 4180 says.
    /// </summary>
    public class CsvWriter
    {
        public const string HEADER = "Time,Aircraft,Tail,FPM,G-Force,Rating,TAS,Pitch,Bank,Simulator Aircraft";

        public static string FilePath
        {
            get
            {
                return Path.Combine(Common.LANDINGS_CACHE_PATH, "landings.csv");
            }
        }

        /// <summary>
        /// Appends one row, creating the folder and the header row the first time. Throws
        /// IOException when the file is held open elsewhere.
        /// </summary>
        public void writeLandingToFile(string customName, string tail, string fpm, string gforce, string rating, string tas, string pitch, string bank, string simAircraftName)
        {
            Directory.CreateDirectory(Common.LANDINGS_CACHE_PATH);
            string[] values = { DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), customName, tail, fpm, gforce, rating, tas, pitch, bank, simAircraftName };
            for (int i = 0; i < values.Length; i++)
            {
                string v = values[i] ?? "";
                if (v.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0)
                {
                    v = "\"" + v.Replace("\"", "\"\"") + "\"";
                }
                values[i] = v;
            }
            string row = string.Join(",", values) + "\r\n";
            File.AppendAllText(FilePath, File.Exists(FilePath) ? row : HEADER + "\r\n" + row);
        }

        /// <summary>
        /// Reads the file back into rows of fields (the header row first).
        /// </summary>
        public static List<string[]> readRows()
        {
            var rows = new List<string[]>();
            var fields = new List<string>();
            var field = new StringBuilder();
            string text = File.ReadAllText(FilePath);
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c != '"') field.Append(c);
                    else if (i + 1 < text.Length && text[i + 1] == '"') field.Append(text[++i]);
                    else quoted = false;
                }
                else if (c == '"') quoted = true;
                else if (c == ',') { fields.Add(field.ToString()); field.Clear(); }
                else if (c == '\n')
                {
                    fields.Add(field.ToString());
                    field.Clear();
                    rows.Add(fields.ToArray());
                    fields.Clear();
                }
                else if (c != '\r') field.Append(c);
            }
            return rows;
        }
    }
}
