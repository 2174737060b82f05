using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace LANNELIO
{
    public static class DataTableExtensions
    {
        public static void ToCSV(this DataTable dataTable, TextWriter stream, char delimiter)
        {
            if (dataTable == null)
                throw new ArgumentNullException(nameof(dataTable));

            if (stream == null)
                throw new ArgumentNullException(nameof(stream));

            // write headline
            for (int i = 0; i < dataTable.Columns.Count; i++)
            {
                var encodedText = EncodeForCsv(dataTable.Columns[i].ToString(), delimiter);
                stream.Write(encodedText);
                if (i < dataTable.Columns.Count - 1)
                    stream.Write(delimiter);
            }
            stream.Write(stream.NewLine);

            // write data
            foreach (DataRow dr in dataTable.Rows)
            {
                for (int i = 0; i < dataTable.Columns.Count; i++)
                {
                    // Deleted rows and DBNull cells are written as empty fields, but the
                    // delimiters are kept so the columns stay aligned.
                    if (dr.RowState != DataRowState.Deleted && !Convert.IsDBNull(dr[i]))
                    {
                        var encodedText = EncodeForCsv(dr[i].ToString(), delimiter);
                        stream.Write(encodedText);
                    }
                    if (i < dataTable.Columns.Count - 1)
                        stream.Write(delimiter);
                }
                stream.Write(stream.NewLine);
            }
        }

        public static void ToCSV(this DataTable dataTable, string filePath, char delimiter, Encoding? encoding = null)
        {
            if (string.IsNullOrEmpty(filePath))
                throw new FileNotFoundException(LANNELIO.Properties.ErrorStrings.FILE_PATH_NOT_SPECIFIED);

            using (var sw = new StreamWriter(filePath, false, encoding ?? Encoding.UTF8))
            {
                dataTable.ToCSV(sw, delimiter);
            }
        }

        public static DataTable FromCSV(System.IO.TextReader reader, char delimiter)
        {
            if (reader == null)
                throw new ArgumentNullException(nameof(reader));

            DataTable tbl = new DataTable();

            try
            {
                // headline
                string line = string.Empty;
                // Blank lines and lines starting with '#' before the header are skipped; an empty
                // input gives a table with no columns.
                while (line != null && (string.IsNullOrWhiteSpace(line) || line.Trim().StartsWith("#")))
                {
                    line = reader.ReadLine(); // load first data line (maybe headline)
                }
                if (line != null && line.Length > 0)
                {
                    string[] headlines = SplitCsvLine(line, delimiter); // split first data line (maybe headline)
                    foreach (string headline in headlines)
                    {
                        var txt = DecodeFromCsv(headline?.Trim());
                        // Duplicate or empty header names make DataTable throw or rename the
                        // column.
                        tbl.Columns.Add(txt);
                    }

                    // data rows
                    string lineData = string.Empty;
                    while ((lineData = reader.ReadLine()) != null) // load data lines exept the first one (if it's headline)
                    {
                        if (!string.IsNullOrWhiteSpace(lineData))
                        {
                            string[] lines = SplitCsvLine(lineData, delimiter);

                            DataRow dr = tbl.NewRow();
                            // Extra fields beyond the header count are dropped and missing ones
                            // stay DBNull.
                            for (int i = 0; i < headlines.Length && i < lines.Length; i++)
                            {
                                var txt = DecodeFromCsv(lines[i]?.Trim());
                                dr[i] = txt;
                            }
                            tbl.Rows.Add(dr);
                        }
                    }
                }

                return tbl;
            }
            catch (FileNotFoundException)
            {
                throw new FileNotFoundException(LANNELIO.Properties.ErrorStrings.FILE_NOT_FOUND);
            }
        }

        public static DataTable FromCSV(string filepath, char delimiter, Encoding? encoding = null)
        {
            if (string.IsNullOrEmpty(filepath))
                throw new FileNotFoundException(LANNELIO.Properties.ErrorStrings.FILE_PATH_NOT_SPECIFIED);

            try
            {
                using (var sr = new StreamReader(filepath, encoding ?? Encoding.UTF8))
                {
                    return FromCSV(sr, delimiter);
                }
            }
            catch (FileNotFoundException)
            {
                throw new FileNotFoundException(LANNELIO.Properties.ErrorStrings.FILE_NOT_FOUND);
            }
        }

        public static DataTable FromCSV(this DataTable dataTable, TextReader reader, char delimiter)
            => FromCSV(reader, delimiter);

        public static DataTable FromCSV(this DataTable dataTable, string filepath, char delimiter, Encoding? encoding = null)
            => FromCSV(filepath, delimiter, encoding);

        /// <summary>
        /// Encodes the given text for saving in csv format. If empty or null the input is returned.
        /// </summary>
        public static string EncodeForCsv(this DataTable dataTable, string textToEscape, char delimiter)
            => EncodeForCsv(textToEscape, delimiter);

        /// <summary>
        /// Encodes the given text for saving in csv format. If empty or null the input is returned.
        /// </summary>
        public static string EncodeForCsv(string textToEscape, char delimiter)
        {
            if (textToEscape != null)
            {
                // Replaces all " with %22

                // For now this is done to receive clean data. Did a little research how to deal with " correct in csv and found several descriptions and solutions.
                // Sadly they didn't work (for me at least) so i decided to do it like this for now...

                textToEscape = textToEscape.Replace("\"", "%22");

                // If we need to (because of our delimiter) we surround the string with quotation marks
                if (textToEscape.Contains(delimiter.ToString()))
                    textToEscape = string.Format("\"{0}\"", textToEscape);
            }
            return textToEscape;
        }

        /// <summary>
        /// Decodes the given escaped text back to it's unescaped form. Removes quotation marks and replaces %22 with \"
        /// </summary>
        public static string DecodeFromCsv(this DataTable dataTable, string textToEscape)
            => DecodeFromCsv(textToEscape);

        /// <summary>
        /// Decodes the given escaped text back to it's unescaped form. Removes quotation marks and replaces %22 with \"
        /// </summary>
        public static string DecodeFromCsv(string textToEscape)
        {
            if (textToEscape != null)
            {
                // All quotes are removed, not just the surrounding ones, which relies on
                // EncodeForCsv never writing a literal quote.
                textToEscape = textToEscape.Replace("\"", String.Empty);
                textToEscape = textToEscape.Replace("%22", "\"");
            }
            return textToEscape;
        }

        private static string[] SplitCsvLine(string line, char delimiter)
        {
            var columns = new List<string>();
            // The delimiter is put into the pattern without escaping, so it has to be a character
            // with no meaning in a regex, such as ';'.
            var regex = new Regex($"(?:^|{delimiter})(\"(?:[^\"]+|\"\")*\"|[^{delimiter}]*)");
            foreach (Match match in regex.Matches(line))
            {
                var value = match.Value; // e.g. ";Lieferdatum"
                // An empty match adds a single empty field.
                if (value.Length == 0)
                    columns.Add(string.Empty);
                else
                    columns.Add(value.TrimStart(delimiter));
            }
            return columns.ToArray();
        }
    }
}
