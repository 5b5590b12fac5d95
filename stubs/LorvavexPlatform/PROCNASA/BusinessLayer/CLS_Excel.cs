// Stand-in for the maker's platform (LORVAVEX.PROCNASA.BusinessLayer): reads the black-list CSV
// files published by the SAT into a DataTable.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace LORVAVEX.PROCNASA.BusinessLayer
{
    public static class CLS_Excel
    {
        /// <summary>
        /// Reads a SAT list CSV. The title lines before the column row (the first row with an "RFC"
        /// cell) and the column row itself are left out; the table's columns are named after the
        /// column row and its rows hold the data, cells in file order. Blank rows are skipped.
        /// The file is read as UTF-8, or as Windows-1252 when it is not valid UTF-8.
        /// </summary>
        public static DataTable GetCSVFile69NewLocal(string FileName)
        {
            List<List<string>> records = ParseCsv(ReadText(FileName))
                .Where(r => r.Exists(c => c.Trim().Length > 0)).ToList();
            int header = records.FindIndex(r => r.Exists(c => c.Trim().Equals("RFC", StringComparison.OrdinalIgnoreCase)));
            List<List<string>> rows = records.Skip(header + 1).ToList();

            DataTable table = new DataTable(Path.GetFileNameWithoutExtension(FileName));
            int columns = Math.Max(rows.Count == 0 ? 0 : rows.Max(r => r.Count), header < 0 ? 0 : records[header].Count);
            for (int i = 0; i < columns; i++)
            {
                string name = header >= 0 && i < records[header].Count ? records[header][i].Trim() : string.Empty;
                if (name.Length == 0 || table.Columns.Contains(name))
                    name = "Column" + (i + 1);
                table.Columns.Add(name, typeof(string));
            }
            foreach (List<string> row in rows)
            {
                DataRow dataRow = table.NewRow();
                for (int i = 0; i < row.Count; i++)
                    dataRow[i] = row[i];
                table.Rows.Add(dataRow);
            }
            return table;
        }

        private static string ReadText(string FileName)
        {
            byte[] bytes = File.ReadAllBytes(FileName);
            string text;
            try
            {
                text = new UTF8Encoding(false, true).GetString(bytes);
            }
            catch (DecoderFallbackException)
            {
                text = Encoding.GetEncoding(1252).GetString(bytes);
            }
            return text.TrimStart('\uFEFF');
        }

        /// <summary>Splits CSV text into records: comma-separated, double-quoted fields may hold commas, quotes ("") and line breaks.</summary>
        private static List<List<string>> ParseCsv(string text)
        {
            List<List<string>> records = new List<List<string>>();
            List<string> record = new List<string>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c != '"')
                        field.Append(c);
                    else if (i + 1 < text.Length && text[i + 1] == '"')
                        field.Append(text[++i]);
                    else
                        quoted = false;
                }
                else if (c == '"')
                    quoted = true;
                else if (c == ',')
                {
                    record.Add(field.ToString());
                    field.Clear();
                }
                else if (c == '\r' || c == '\n')
                {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                        i++;
                    record.Add(field.ToString());
                    field.Clear();
                    records.Add(record);
                    record = new List<string>();
                }
                else
                    field.Append(c);
            }
            if (field.Length > 0 || record.Count > 0)
            {
                record.Add(field.ToString());
                records.Add(record);
            }
            return records;
        }
    }
}
