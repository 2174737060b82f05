/*
 * Loads tire article lists from several semicolon-delimited CSV layouts into one
 * TireArticleCollection, and writes that collection back out in its own CSV format. Each import
 * method parses rows into TireArticle objects and sets the collection's Contains… flags to record
 * which columns carried data; apart from one early return on an empty file, it then replaces Items
 * and FilePath. The native format round-trips: CreateCsvString emits only the flagged columns
 * under the COL_ headers, encoding embedded semicolons and writing null as a marker, and ReadCsv
 * reverses both steps, mapping header names, or DefaultColumnOrder positions when there is no
 * header, onto properties. ImportRadiusCsv and ImportTyreProCsv also mine the free-text tire size
 * for label tokens through ExtractLabelsFromTireSize, which sorts them using the static label
 * tables at the end of the class, and ImportRadiusCsv merges codes from CreateMatchingCodes into
 * the search patterns.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Tirescan.Core;
using Tirescan.Data;

namespace Tirescan.Gui
{
    /// <summary>
    /// Holds one loaded article list and the path it came from. Imports replace Items and FilePath
    /// instead of merging into them, except that ImportLorleniaCsv leaves both untouched when the
    /// file has no lines at all.
    /// </summary>
    internal class TireArticleDB
    {
        /// <summary>
        /// Written in place of a null value and turned back into null on read. This keeps a null
        /// property and an empty string distinct across a round trip: null gives this marker, while
        /// an empty or whitespace value gives an empty cell.
        /// </summary>
        private const string NullMarker = @"\N";
        /// <summary>
        /// Stands in for a semicolon inside a value. Writers replace the delimiter with it, and
        /// readers restore it only after splitting the row, so an embedded semicolon never creates
        /// an extra cell.
        /// </summary>
        private const string SEMICOLON_ENCODED = "&semi;";
        private const string DELIMITER = ";";

        /// <summary>
        /// The COL_ names are the header text written by CreateColumnHeaders, the keys that
        /// WriteCell and ReadCell switch on, and the prefixes that ReadHeader compares incoming
        /// header cells against, so renaming one changes all three.
        /// </summary>
        private const string COL_ID = "ID";
        private const string COL_MANUFACTURER = "Manufacturer";
        private const string COL_MODEL = "Model";
        private const string COL_SEASON = "Season";
        private const string COL_TIRE_SIZE = "TireSize";
        private const string COL_LOAD_INDEX = "LoadIndex";
        private const string COL_SPEED_INDEX = "SpeedIndex";
        private const string COL_SEARCH_PATTERNS = "SearchPatterns";
        private const string COL_OE_LABELS = "OE-Labels";
        private const string COL_RUN_FLAT = "RunFlatSystem";
        private const string COL_SEAL_INSIDE = "SealInsideSystem";
        private const string COL_NOISE_CANCELLING = "NoiseCancellingSystems";
        private const string COL_STUDS = "HasStuds";
        private const string COL_ADDITIONAL_LABELS = "AdditionalLabels";

        #region Properties

        /// <summary>
        /// Gets the path of the file, from which this DB object was read, or <see langword="null"/> if this is a new DB.
        /// </summary>
        public string? FilePath { get; private set; }

        /// <summary>
        /// Gets the list of tire articles.
        /// </summary>
        public TireArticleCollection Items { get; private set; } = [];

        #endregion Properties


        #region Ctors
        public TireArticleDB()
        {
        }

        /// <summary>
        /// Adds the given articles to the empty Items collection; FilePath stays null because
        /// nothing was read from disk.
        /// </summary>
        public TireArticleDB(IEnumerable<TireArticle> articles)
            : this()
        {
            Items.AddRange(articles);
        }
        #endregion Ctors


        #region Public Methods

        /// <summary>
        /// Removes the articles from the current collection in place; FilePath keeps its value.
        /// </summary>
        public void Clear()
        {
            Items.Clear();
        }

        /// <summary>
        /// Reads a native-format file through ReadCsv and adopts its article list, falling back to
        /// an empty collection if the returned info carries none. The info is returned so the
        /// caller also gets the file time and path that ReadCsv recorded.
        /// </summary>
        public ArticleFileInfo ImportCsv(string csvPath, bool fileHasHeader)
        {
            ArticleFileInfo info = ReadCsv(csvPath, fileHasHeader);

            Items = info.TireArticleList ?? [];
            FilePath = csvPath;

            return info;
        }

        /// <summary>
        /// Reads a positional file whose first line is always dropped: ID, manufacturer, model,
        /// season code, size, load index, speed index and comma-separated search patterns. Cells
        /// after the eighth are not read; labels are recovered from the size text instead, and
        /// generated matching codes are merged into the search patterns.
        /// </summary>
        public void ImportRadiusCsv(string csvPath)
        {
            ArgumentException.ThrowIfNullOrEmpty(csvPath);

            bool skipHeader = true;
            DateTime lastWriteTime = File.GetLastWriteTime(csvPath);
            TireArticleCollection articles = [];
            int maxColCount = 0;
            bool fileHasHeader = true;
            // Becomes true once any row yields HasStuds == true, and it alone decides whether the
            // stud column is flagged for export.
            bool hasStuds = false;

            using var file = new StreamReader(csvPath);
            string line;
            // ReadLine returns null at end of file; the null-forgiving operator only satisfies the
            // non-nullable declaration of line.
            while ((line = file.ReadLine()!) != null)
            {
                // Only the very first line is considered for skipping; because fileHasHeader is
                // fixed to true here, that line is always dropped.
                if (skipHeader)
                {
                    skipHeader = false;

                    if (fileHasHeader)
                    {
                        // skip this line
                        continue;
                    }
                }

                if (string.IsNullOrEmpty(line))
                {
                    continue;
                }

                // A row without any delimiter yields one cell and is skipped. This also guarantees
                // that cells[0] and cells[1] exist for the ID and manufacturer below.
                string[] cells = line.Split(DELIMITER);
                if (cells.Length <= 1)
                {
                    continue;
                }

                // The widest row decides which optional columns the collection reports, so a
                // single long row enables a column for the whole list.
                if (cells.Length > maxColCount)
                {
                    maxColCount = cells.Length;
                }

                // Decoding happens after Split so that an encoded semicolon stays inside its cell;
                // for example "A&semi;B" becomes "A;B" within one cell.
                for (int i = 0; i < cells.Length; i++)
                {
                    cells[i] = cells[i].Replace(SEMICOLON_ENCODED, DELIMITER);
                }

                // The ID loses surrounding quotes, apostrophes and spaces. The manufacturer goes
                // through ReadString and invariant title-casing, so "abc tires" becomes "Abc
                // Tires", and a null-marker cell becomes an empty manufacturer rather than null.
                TireArticle article = new TireArticle
                {
                    ID = Trim(cells[0]) ?? string.Empty,
                    Manufacturer = culture.TextInfo.ToTitleCase(ReadString(cells[1]) ?? string.Empty),
                };

                if (cells.Length > 2)
                {
                    article.Model = ReadString(cells[2]);
                }

                if (cells.Length > 3)
                {
                    // Only the exact codes S, W and S+W map to a season; any other text, an empty
                    // cell or the null marker leaves Season null.
                    article.Season = ReadString(cells[3]) switch
                    {
                        "S" => ETireSeasons.Summer,
                        "W" => ETireSeasons.Winter,
                        "S+W" => ETireSeasons.SummerAndWinter,
                        _ => null
                    };
                }

                if (cells.Length > 4)
                {
                    article.TireSize = ReadString(cells[4]);
                }

                if (cells.Length > 5)
                {
                    // A load index of "0" is stored as an empty string, treating zero as no index;
                    // a null-marker cell stays null.
                    article.LoadIndex = ReadString(cells[5]) != "0" ? ReadString(cells[5]) : string.Empty;
                }

                if (cells.Length > 6)
                {
                    article.SpeedIndex = ReadString(cells[6]);
                }

                if (cells.Length > 7)
                {
                    // Patterns are split on commas and stripped of quotes. A null-marker cell
                    // leaves them null, which later also keeps the generated matching codes from
                    // being added.
                    article.SearchPatterns = ReadStringsOrNull(cells[7]);
                }

                // When all three values are present, the load and speed index are cut out of the
                // size text, with or without parentheses and spaces between them. For LoadIndex 91
                // and SpeedIndex V, both "205/55R16 91V XL" and "205/55R16 (91 V) XL" become
                // "205/55R16 XL". Regex.Escape keeps characters in the indexes from being read as
                // pattern syntax.
                if (!string.IsNullOrEmpty(article.TireSize)
                    && !string.IsNullOrEmpty(article.LoadIndex)
                    && !string.IsNullOrEmpty(article.SpeedIndex))
                {
                    article.TireSize = Regex.Replace(
                        article.TireSize,
                        $@" \(?{Regex.Escape(article.LoadIndex)} *{Regex.Escape(article.SpeedIndex)}\)?",
                        string.Empty
                        );
                }

                // Sets the label properties from the tokens left after the size, so labels such as
                // XL are read from TireSize but stay in it. When the size is empty nothing is
                // changed.
                ExtractLabelsFromTireSize(article);

                if (article.HasStuds == true)
                {
                    // met at least one tire with "stud" info in the additional labels or tire size, can include HasStuds column in export
                    hasStuds = true;
                }

                // Union appends the generated codes and also drops duplicates. When SearchPatterns
                // is null, the null-conditional leaves it null and no codes are added.
                article.SearchPatterns = article.SearchPatterns?
                    .Union(CreateMatchingCodes(article))
                    .ToArray();

                articles.Add(article);
            }

            // The flags follow the widest row. For example, a file whose longest row has 7 cells
            // reports every column up to SpeedIndex.
            articles.ContainsManufacturer = maxColCount > 1;
            articles.ContainsModel = maxColCount > 2;
            articles.ContainsSeason = maxColCount > 3;
            articles.ContainsTireSize = maxColCount > 4;
            articles.ContainsLoadIndex = maxColCount > 5;
            articles.ContainsSpeedIndex = maxColCount > 6;
            articles.ContainsSearchPatterns = true; // always true for this, even if this columns was not present in CSV
            // All label-derived columns are tied to ContainsSeason, which means to some row having
            // at least four cells.
            articles.ContainsOeLabels = articles.ContainsSeason; // will extract OE labels from tire size and other columns
            articles.ContainsRunFlat = articles.ContainsSeason; // will extract OE labels from tire size and other columns
            articles.ContainsSealInside = articles.ContainsSeason; // will extract OE labels from tire size and other columns
            articles.ContainsNoiseCancelling = articles.ContainsSeason; // will extract OE labels from tire size and other columns
            articles.ContainsAdditionalLabels = articles.ContainsSeason; // will extract more labels from tire size and other columns
            articles.ContainsStuds = hasStuds;

            articles.TrimExcess();
            // Replaces Items wholesale, so the previous articles are dropped without a Clear call.
            Items = articles;
            FilePath = csvPath;
        }

        /// <summary>
        /// Classifies each token after the size in a fixed order: length and ignore filters, echo
        /// of the load or speed index, generic, studs, run-flat, seal, noise, digit guard, then the
        /// two OE lookups. The first matching category wins for a token. Run-flat, seal and noise
        /// keep only the first hit per article, while OE and generic labels accumulate without
        /// case-insensitive repeats. The results replace the item's label properties, setting them
        /// to null when nothing is found.
        /// </summary>
        private static void ExtractLabelsFromTireSize(TireArticle item)
        {
            // Returning early on an empty or whitespace size leaves any labels already set on the
            // item in place.
            if (string.IsNullOrWhiteSpace(item.TireSize)) return;

            List<string> addOeLabels = [];
            List<string> addAdditionalLabels = [];

            string? foundRunFlat = null;
            string? foundSealInside = null;
            string? foundNoiseCancelling = null;
            bool? foundStuds = null;

            // Splits only on tab and space, so slash-joined text such as "M0T/RFT" stays one token
            // for the run-flat suffix check.
            var labels = item.TireSize
                .Split(TireSizeLabelSeparators).Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
            for (int i = 1; i < labels.Length; i++) // skip index 0, which is the tire size
            {
                var key = labels[i];
                if (key.Length == 0) continue;

                // Uppercasing and trimming trailing dots and commas lets "xl," and "XL." both
                // match "XL" in the tables. Generic labels store the original key, while the other
                // categories store this uppercased form.
                var labelUpper = key.ToUpperInvariant().TrimEnd('.', ',');
                if (labelUpper.Length == 0) continue;
                // Single characters are dropped except "C", so the one-letter entries of
                // IgnoredTireSizeLabels are already filtered out before that list is checked.
                if (labelUpper.Length == 1 && labelUpper != "C")
                {
                    continue;
                }
                // Ignored labels are checked before every category, so "SI" is discarded here even
                // though SealInsideLabels also lists it.
                if (IgnoredTireSizeLabels.Contains(labelUpper))
                {
                    continue;
                }
                // Skips a token equal to the article's own load or speed index, such as a leftover
                // "94" when LoadIndex is "94".
                if (labelUpper.Equals(item.LoadIndex, StringComparison.OrdinalIgnoreCase)
                    || labelUpper.Equals(item.SpeedIndex, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                // Generic labels keep their original spelling, and AddLabel suppresses
                // case-insensitive repeats.
                if (GenericLabels.Contains(labelUpper))
                {
                    AddLabel(addAdditionalLabels, key);
                    continue;
                }

                // Studs only set a flag; the token itself is not stored anywhere.
                if (StudsLabels.Contains(labelUpper))
                {
                    foundStuds = true;
                    continue;
                }

                // The ??= keeps the first system found, so a later "M0TRFT" after "RSC" leaves
                // RunFlat at "RSC".
                var foundRunFlatSystem = FindRunFlatLabel(labelUpper);
                if (foundRunFlatSystem != null)
                {
                    foundRunFlat ??= foundRunFlatSystem;
                    continue;
                }

                // Like run-flat, only the first seal token counts, stored uppercased.
                if (SealInsideLabels.Contains(labelUpper))
                {
                    foundSealInside ??= labelUpper;
                    continue;
                }

                // Only the first noise-cancelling token counts, stored uppercased.
                if (NoiseCancellingLabels.Contains(labelUpper))
                {
                    foundNoiseCancelling ??= labelUpper;
                    continue;
                }

                // Tokens starting with a digit or '(' are dropped before the OE lookups, for
                // example "94W" or "(94W)".
                if (char.IsDigit(labelUpper[0]) || labelUpper[0] == '(')
                {
                    // not a manufacturer label
                    continue;
                }

                // The shared lookup table is checked before the local OeLabels list; a hit in
                // either stores the uppercased token.
                if (LANNELIO.OemTireShortLabels.AllOemLabels.ContainsKey(labelUpper))
                {
                    AddLabel(addOeLabels, labelUpper);
                    continue;
                }

                if (OeLabels.Contains(labelUpper))
                {
                    AddLabel(addOeLabels, labelUpper);
                    continue;
                }
            }

            // Empty result lists become null rather than empty arrays, so the exporter writes the
            // null marker for them.
            item.OeLabels = addOeLabels.Count > 0 ? [.. addOeLabels] : null;
            item.AdditionalLabels = addAdditionalLabels.Count > 0 ? [.. addAdditionalLabels] : null;
            item.RunFlat = foundRunFlat;
            item.SealInside = foundSealInside;
            item.NoiseCancelling = foundNoiseCancelling;
            // HasStuds stays null, not false, when no stud token exists.
            item.HasStuds = foundStuds;
        }

        /// <summary>
        /// Returns the system name rather than the token. An exact RunFlatLabels entry is returned
        /// as is; otherwise the first suffix that ends a longer token is returned, so "M0T/RFT"
        /// yields "RFT". Every suffix is also in RunFlatLabels, so a token equal to a suffix is
        /// always handled by the first check.
        /// </summary>
        private static string? FindRunFlatLabel(string key)
        {
            // check full label e.g. "RF", "RSC", "RUNFLAT"
            if (RunFlatLabels.Contains(key)) return key;

            // label ends with system name e.g. "M0TRFT" → RFT, "245N1SSR" → SSR
            foreach (var suffix in RunFlatSuffixLabels)
            {
                // Requiring the token to be longer than the suffix means a suffix only counts when
                // something precedes it.
                if (key.Length > suffix.Length && key.EndsWith(suffix, StringComparison.Ordinal))
                {
                    return suffix;
                }
            }

            return null;
        }

        /// <summary>
        /// Keeps the first spelling seen and ignores later entries that differ only in case, for
        /// example "xl" after "XL".
        /// </summary>
        private static void AddLabel(List<string> labels, string label)
        {
            if (!labels.Contains(label, StringComparer.OrdinalIgnoreCase))
            {
                labels.Add(label);
            }
        }

        /// <summary>
        /// Import a CSV file from tyre.pro.
        /// 
        /// <para>columns: "idMatchCode","SearchPatterns","Manufacturer","Model","Season","Size","Load","Speed"</para>
        /// </summary>
        public void ImportTyreProCsv(string csvPath, string delimiter = ";")
        {
            // A null or empty path raises ArgumentNullException here, where the other importers
            // use ThrowIfNullOrEmpty.
            if (string.IsNullOrEmpty(csvPath))
            { throw new ArgumentNullException(nameof(csvPath)); }
            bool skipHeader = true;
            bool hasStuds = false;
            // The file is read once only to count its lines for the initial capacity, and again
            // below for parsing; the header and blank lines are included in that count. Every
            // content flag except studs is set up front, because every kept row has all eight
            // columns.
            TireArticleCollection articles = new(File.ReadLines(csvPath).Count())
            {
                ContainsManufacturer = true,
                ContainsModel = true,
                ContainsSeason = true,
                ContainsTireSize = true,
                ContainsLoadIndex = true,
                ContainsSpeedIndex = true,
                ContainsSearchPatterns = true,
                ContainsOeLabels = true,
                ContainsRunFlat = true,
                ContainsSealInside = true,
                ContainsNoiseCancelling = true,
                ContainsAdditionalLabels = true,
            };

            foreach (var line in File.ReadLines(csvPath))
            {
                // The first line is always treated as a header and dropped.
                if (skipHeader)
                {
                    skipHeader = false;
                    continue;
                }
                if (string.IsNullOrEmpty(line))
                    continue;

                var cells = line.Split(delimiter);
                // Rows with fewer than eight cells are dropped entirely.
                if (cells.Length < 8)
                    continue;


                TireArticle article = new();
                article.ID = cells[0];
                // Lowercasing first matters because ToTitleCase leaves all-uppercase words
                // unchanged; with it, "GOOD TYRE" becomes "Good Tyre".
                article.Manufacturer = culture.TextInfo.ToTitleCase(cells[2].ToLower());
                article.Model = cells[3];
                article.LoadIndex = cells[6];
                article.SpeedIndex = cells[7];
                // tyre.pro:
                switch (cells[4])
                {
                    // Only these three German season words map to a season; other text leaves
                    // Season unassigned.
                    case "Sommer":
                        article.Season = ETireSeasons.Summer;
                        break;
                    case "Winter":
                        article.Season = ETireSeasons.Winter;
                        break;
                    case "Allwetter":
                        article.Season = ETireSeasons.SummerAndWinter;
                        break;
                }

                // extract LoadIndex and SpeedIndex from TireSize
                string tireSize = cells[5];
                if (!string.IsNullOrEmpty(tireSize))
                {
                    if (!string.IsNullOrEmpty(article.LoadIndex) && !string.IsNullOrEmpty(article.SpeedIndex))
                    {
                        // Looks for a dual load index followed by the speed index, such as "
                        // 109/107T" or " (109/107T)". On a match, the combined value replaces the
                        // load cell's value and the match is cut from the size. For example,
                        // "215/65R16C 109/107T" with SpeedIndex "T" gives LoadIndex "109/107" and
                        // size "215/65R16C".
                        var match = Regex.Match(tireSize, @" \(?[0-9]{2,3}/[0-9]{2,3}" + Regex.Escape(article.SpeedIndex) + @"\)?");
                        if (match.Success)
                        {
                            string loadAndSpeed = tireSize.Substring(match.Index, match.Length).Replace(article.SpeedIndex, String.Empty).Replace("(", String.Empty).Replace(")", String.Empty);
                            article.LoadIndex = loadAndSpeed.Trim();

                            // remove it from the tire size as well
                            tireSize = tireSize.Substring(0, match.Index) + tireSize.Substring(match.Index + match.Length);
                        }
                        else
                        {
                            // fallback: check if LoadIndex and SpeedIndex are preceeded by space or parenthesis
                            tireSize = Regex.Replace(
                                tireSize,
                                $@" \(?{Regex.Escape(article.LoadIndex)} *{Regex.Escape(article.SpeedIndex)}\)?",
                                string.Empty
                                );
                        }
                    }

                    // Trim removes spaces that the cut leaves at the ends; an empty size cell
                    // leaves TireSize unassigned.
                    article.TireSize = tireSize.Trim();
                }

                // Empty entries are dropped; unlike ImportRadiusCsv, no generated matching codes
                // are added.
                var patterns = cells[1].Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
                article.SearchPatterns = patterns;

                ExtractLabelsFromTireSize(article);

                if (article.HasStuds == true)
                {
                    // met at least one tire with "stud" info in the additional labels or tire size, can include HasStuds column in export
                    hasStuds = true;
                }

                articles.Add(article);
            }

            // The stud column is flagged only when at least one row produced a stud token.
            articles.ContainsStuds = hasStuds;

            Items = articles;
            FilePath = csvPath;
        }

        /// <summary>
        /// Reads a header-driven file: the first line maps column names to positions, and each
        /// later row is read through those positions. Column order may therefore vary, and a
        /// missing column leaves its property null. Rows without an ID are skipped, and sizes are
        /// assembled from separate width, height and diameter cells.
        /// </summary>
        public void ImportLorleniaCsv(string csvPath, char delimiter = ';')
        {
            ArgumentException.ThrowIfNullOrEmpty(csvPath);

            TireArticleCollection articles = [];

            // The enumerator lets the header line be handled apart from the data rows while
            // streaming the file; disposing it closes the file.
            using var fileReader = File.ReadLines(csvPath).GetEnumerator();

            // An empty file returns before Items or FilePath are changed.
            if (!fileReader.MoveNext())
                return; // no lines?

            var columnIndex = new Dictionary<string, int>(fileReader.Current.Length);
            var headerCells = fileReader.Current.Split(delimiter);
            // Duplicate header names keep the position of their first occurrence.
            for (int i = 0; i < headerCells.Length; i++)
            {
                var cell = headerCells[i].Trim();
                if (!columnIndex.ContainsKey(cell))
                {
                    columnIndex[cell] = i;
                }
            }

            int GetIndex(string key)
            {
                if (!columnIndex.TryGetValue(key, out int index)) return -1;
                return index;
            }
            // A missing column (-1) or a row shorter than the column's index yields null. Double
            // quotes are stripped before the comparison below, so a quoted "PFLEGEN" also becomes
            // an empty string.
            string? ReadCell(int index, ref string[] cells)
            {
                if (index < 0) return null;
                if (index >= cells.Length) return null;
                var value = cells[index].Trim('\"');
                if (value.Equals("PFLEGEN", StringComparison.OrdinalIgnoreCase)) return string.Empty; // special case for "PFLEGEN" value, which is used for some cells in the Lorlenia export
                return value;
            }


            int idIndex = GetIndex("MATNR");
            int manufacturerIndex = GetIndex("/CMD/MB_SORT1");
            int modelIndex = GetIndex("/CMD/MBMERK08");
            int seasonIndex = GetIndex("/CMD/MBMERK02");
            int widthIndex = GetIndex("/CMD/MBMERK03");
            int heightIndex = GetIndex("/CMD/MBMERK04");
            int diameterIndex = GetIndex("/CMD/MBMERK05");
            int loadIndex = GetIndex("/CMD/MBMERK06");
            int speedIndex = GetIndex("/CMD/MBMERK07");
            int searchIndex = GetIndex("/CMD/MATCHCODE");
            int runFlatIndex = GetIndex("/CMD/MBMERK09");
            int additionalInfoIndex = GetIndex("/CMD/MBMERK10");
            int load2Index = GetIndex("/CMD/MBMERK12");
            int speed2Index = GetIndex("/CMD/MBMERK13");
            int sealInsideIndex = GetIndex("/CMD/MBMERK25");
            int noiseCancellingIndex = GetIndex("/CMD/MBMERK26");

            // These flags come from the header alone, not from the data. The size flag needs all
            // three size parts to be present.
            articles.ContainsManufacturer = manufacturerIndex >= 0;
            articles.ContainsModel = modelIndex >= 0;
            articles.ContainsSeason = seasonIndex >= 0;
            articles.ContainsTireSize = widthIndex >= 0 && heightIndex >= 0 && diameterIndex >= 0;
            articles.ContainsLoadIndex = loadIndex >= 0;
            articles.ContainsSpeedIndex = speedIndex >= 0;
            articles.ContainsSearchPatterns = searchIndex >= 0;
            // The OE-label flag follows the presence of the column that is parsed as OE labels
            // below.
            articles.ContainsOeLabels = load2Index >= 0;
            articles.ContainsRunFlat = runFlatIndex >= 0;
            articles.ContainsSealInside = sealInsideIndex >= 0;
            articles.ContainsNoiseCancelling = noiseCancellingIndex >= 0;
            // Additional labels are flagged when either of the two columns merged into them
            // exists.
            articles.ContainsAdditionalLabels = additionalInfoIndex >= 0 || speed2Index >= 0;

            while (fileReader.MoveNext())
            {
                var line = fileReader.Current;
                if (string.IsNullOrEmpty(line))
                    continue;

                var cells = line.Split(delimiter);

                TireArticle article = new();
                article.ID = ReadCell(idIndex, ref cells) ?? string.Empty;
                // Rows whose ID cell is missing or blank are dropped.
                if (string.IsNullOrWhiteSpace(article.ID))
                    continue;

                // The manufacturer is taken as written, without title-casing.
                article.Manufacturer = ReadCell(manufacturerIndex, ref cells); ;
                article.Model = ReadCell(modelIndex, ref cells);
                var season = ReadCell(seasonIndex, ref cells);
                // The codes S, W and A map to seasons; any other value, including null, leaves
                // Season null.
                article.Season = season switch
                {
                    "S" => ETireSeasons.Summer,
                    "W" => ETireSeasons.Winter,
                    "A" => ETireSeasons.SummerAndWinter,
                    _ => null
                };

                var width = ReadCell(widthIndex, ref cells);
                var height = ReadCell(heightIndex, ref cells);
                var diameter = ReadCell(diameterIndex, ref cells);
                // The size is assembled only when all three parts are non-empty, for example 205,
                // 55 and 16 give "205/55R16"; otherwise TireSize stays unassigned.
                if (!string.IsNullOrEmpty(width) && !string.IsNullOrEmpty(height) && !string.IsNullOrEmpty(diameter))
                {
                    article.TireSize = $"{width}/{height}R{diameter}";
                }

                article.LoadIndex = ReadCell(loadIndex, ref cells);
                article.SpeedIndex = ReadCell(speedIndex, ref cells);

                var searchCodes = ReadCell(searchIndex, ref cells);
                // Search codes are split on commas and trimmed; an empty or missing cell leaves
                // SearchPatterns unassigned.
                if (!string.IsNullOrEmpty(searchCodes))
                {
                    var split = searchCodes.Split(',');
                    for (int i = 0; i < split.Length; i++)
                    {
                        split[i] = split[i].Trim();
                    }

                    article.SearchPatterns = split;
                }

                if (runFlatIndex >= 0)
                {
                    article.RunFlat = ReadCell(runFlatIndex, ref cells);
                }
                if (sealInsideIndex >= 0)
                {
                    article.SealInside = ReadCell(sealInsideIndex, ref cells);
                }
                if (noiseCancellingIndex >= 0)
                {
                    article.NoiseCancelling = ReadCell(noiseCancellingIndex, ref cells);
                }

                // There are three outcomes: a cell missing from the row leaves OeLabels null, an
                // empty cell gives an empty array, and otherwise each comma part is stripped of
                // quotes, apostrophes and spaces.
                if (load2Index >= 0)
                {
                    string? load2 = ReadCell(load2Index, ref cells);
                    if (load2 != null)
                    {
                        if (!string.IsNullOrEmpty(load2))
                        {
                            string[] split = load2.Split(',');
                            for (int i = 0; i < split.Length; i++)
                            {
                                string cell = split[i];
                                var label = Trim(cell);
                                if (!string.IsNullOrWhiteSpace(label))
                                {
                                    split[i] = label;
                                }
                            }
                            article.OeLabels = split;
                        }
                        else
                        {
                            article.OeLabels = [];
                        }
                    }
                }

                // AdditionalLabels always gets an array here, empty when neither column has text,
                // so the exporter writes an empty cell rather than the null marker.
                List<string> additionalInfo = [];
                var extra1 = ReadCell(additionalInfoIndex, ref cells);
                if (!string.IsNullOrEmpty(extra1))
                {
                    additionalInfo.Add(extra1);
                }
                var extra2 = ReadCell(speed2Index, ref cells);
                if (!string.IsNullOrEmpty(extra2))
                {
                    additionalInfo.Add(extra2);
                }
                article.AdditionalLabels = [.. additionalInfo];

                articles.Add(article);
            }

            // ContainsStuds is not set by this importer.
            Items = articles;
            FilePath = csvPath;
        }

        /// <summary>
        /// Writes the current Items in the native format, which ImportCsv with fileHasHeader true
        /// reads back.
        /// </summary>
        public void Export(string filepath)
        {
            WriteCsvFile(filepath, Items);
        }
        #endregion Public Methods


        #region Write CSV

        public static void WriteCsvFile(string filepath, TireArticleCollection items)
        {
            // File.WriteAllText creates the file or overwrites an existing one.
            File.WriteAllText(filepath, CreateCsvString(items));
        }

        /// <summary>
        /// Exports the given article list in CSV format.
        /// </summary>
        public static string CreateCsvString(TireArticleCollection items)
        {
            ArgumentNullException.ThrowIfNull(items);

            // The header list drives both the header row and the cell order, so every row has
            // exactly columns.Count cells joined by the delimiter.
            List<string> columns = CreateColumnHeaders(items);

            StringBuilder sb = new();
            sb.Append(string.Join(DELIMITER, columns));
            // StreamReader.ReadLine accepts both \n and \r\n, so the platform's newline reads back
            // either way.
            sb.Append(Environment.NewLine);

            foreach (var item in items)
            {
                for (int i = 0; i < columns.Count; i++)
                {
                    if (i > 0)
                    {
                        sb.Append(DELIMITER);
                    }

                    string cell = WriteCell(item, columns[i]);
                    sb.Append(cell);
                }
                sb.Append(Environment.NewLine);
            }

            return sb.ToString();
        }

        /// <summary>
        /// ID always comes first; the other columns follow DefaultColumnOrder's order and appear
        /// only when flagged. For example, with only the manufacturer and size flags set, the
        /// header is "ID;Manufacturer;TireSize".
        /// </summary>
        private static List<string> CreateColumnHeaders(TireArticleCollection items)
        {
            List<string> columns = new(DefaultColumnOrder.Length);
            columns.Add(COL_ID);
            if (items.ContainsManufacturer)
            {
                columns.Add(COL_MANUFACTURER);
            }
            if (items.ContainsModel)
            {
                columns.Add(COL_MODEL);
            }
            if (items.ContainsSeason)
            {
                columns.Add(COL_SEASON);
            }
            if (items.ContainsTireSize)
            {
                columns.Add(COL_TIRE_SIZE);
            }
            if (items.ContainsLoadIndex)
            {
                columns.Add(COL_LOAD_INDEX);
            }
            if (items.ContainsSpeedIndex)
            {
                columns.Add(COL_SPEED_INDEX);
            }
            if (items.ContainsSearchPatterns)
            {
                columns.Add(COL_SEARCH_PATTERNS);
            }
            if (items.ContainsOeLabels)
            {
                columns.Add(COL_OE_LABELS);
            }
            if (items.ContainsRunFlat)
            {
                columns.Add(COL_RUN_FLAT);
            }
            if (items.ContainsSealInside)
            {
                columns.Add(COL_SEAL_INSIDE);
            }
            if (items.ContainsNoiseCancelling)
            {
                columns.Add(COL_NOISE_CANCELLING);
            }
            if (items.ContainsStuds)
            {
                columns.Add(COL_STUDS);
            }
            if (items.ContainsAdditionalLabels)
            {
                columns.Add(COL_ADDITIONAL_LABELS);
            }

            return columns;
        }

        private static string WriteCell(TireArticle item, string columnName)
        {
            // A null season gives an empty cell, not the null marker. HasStuds is written as
            // "True" or "False", which ReadBool accepts case-insensitively, and null gives the
            // marker. Unknown column names give an empty cell.
            return columnName switch
            {
                COL_ID => WriteString(item.ID),
                COL_MANUFACTURER => WriteString(item.Manufacturer),
                COL_MODEL => WriteString(item.Model),
                COL_SEASON => item.Season.HasValue ? Data.Translator.TranslateSeasonShort(item.Season.Value) : string.Empty,
                COL_TIRE_SIZE => WriteString(item.TireSize),
                COL_LOAD_INDEX => WriteString(item.LoadIndex),
                COL_SPEED_INDEX => WriteString(item.SpeedIndex),
                COL_SEARCH_PATTERNS => WriteStrings(item.SearchPatterns),
                COL_OE_LABELS => WriteStrings(item.OeLabels),
                COL_RUN_FLAT => WriteString(item.RunFlat),
                COL_SEAL_INSIDE => WriteString(item.SealInside),
                COL_NOISE_CANCELLING => WriteString(item.NoiseCancelling),
                COL_STUDS => WriteString(item.HasStuds?.ToString()),
                COL_ADDITIONAL_LABELS => WriteStrings(item.AdditionalLabels),
                _ => string.Empty,
            };
        }

        /// <summary>
        /// Null gives the marker and blank text gives an empty cell; otherwise the value is kept
        /// untrimmed with its semicolons encoded.
        /// </summary>
        private static string WriteString(string? value)
        {
            if (value == null)
            {
                return NullMarker;
            }

            if (string.IsNullOrWhiteSpace(value))
            {
                return string.Empty;
            }

            return value.Replace(DELIMITER, SEMICOLON_ENCODED);
        }

        /// <summary>
        /// Lists are written as quoted, comma-joined items, so ["XL","RFT"] becomes 'XL','RFT', and
        /// ReadStringsOrNull strips the apostrophes again on read. Null gives the marker, and an
        /// empty list gives an empty cell.
        /// </summary>
        private static string WriteStrings(IEnumerable<string>? value)
        {
            if (value == null)
            {
                return NullMarker;
            }

            if (!value.Any())
            {
                return string.Empty;
            }

            return "'" + string.Join("','", value)
                .Replace(DELIMITER, SEMICOLON_ENCODED) + "'";
        }
        #endregion Write CSV


        #region Read CSV
        /// <summary>
        /// An optional header names the columns; otherwise cell i of each row goes to
        /// DefaultColumnOrder[i]. Cells beyond the known column count are ignored. The flags come
        /// from the final column list through ApplyColumnInfo, and the file's last write time is
        /// captured before reading.
        /// </summary>
        private static ArticleFileInfo ReadCsv(string csvPath, bool fileHasHeader)
        {
            ArgumentException.ThrowIfNullOrEmpty(csvPath);

            bool skipHeader = true;
            DateTime lastWriteTime = File.GetLastWriteTime(csvPath);
            TireArticleCollection articles = [];
            List<string>? columnNames = null;
            int maxColCount = 0;

            using var file = new StreamReader(csvPath);
            string line;
            while ((line = file.ReadLine()!) != null)
            {
                if (skipHeader)
                {
                    skipHeader = false;

                    // If ReadHeader rejects the line, it is still skipped and every row falls back
                    // to the default order.
                    if (fileHasHeader)
                    {
                        // use the 1st line to determine that table columns
                        columnNames = ReadHeader(line);
                        continue;
                    }
                }

                if (string.IsNullOrEmpty(line))
                {
                    continue;
                }

                string[] cells = line.Split(DELIMITER);
                // Rows without a delimiter are dropped, as in ImportRadiusCsv.
                if (cells.Length <= 1)
                {
                    continue;
                }

                // maxColCount only matters when there is no usable header, where it limits how
                // many default columns are reported.
                if (cells.Length > maxColCount)
                {
                    maxColCount = cells.Length;
                }

                for (int i = 0; i < cells.Length; i++)
                {
                    cells[i] = cells[i].Replace(SEMICOLON_ENCODED, DELIMITER);
                }


                TireArticle article = new TireArticle();
                // Reads up to the shorter of the known columns and the row. With a 5-name header,
                // a 7-cell row reads 5 cells, while a 3-cell row reads 3 and leaves the rest at
                // their defaults.
                int colCount = columnNames != null
                    ? Math.Min(columnNames.Count, cells.Length)
                    : Math.Min(DefaultColumnOrder.Length, cells.Length);
                for (int i = 0; i < colCount; i++)
                {
                    ReadCell(article, columnNames == null ? DefaultColumnOrder[i] : columnNames[i], cells[i]);
                }

                articles.Add(article);
            }

            // For example, if the widest row has 6 cells, the reported columns are ID through
            // LoadIndex.
            if (columnNames == null)
            {
                // there was no header in the CSV file, use the order from the class

                columnNames = new(DefaultColumnOrder
                    .Take(Math.Min(DefaultColumnOrder.Length, maxColCount))
                    );
            }

            ApplyColumnInfo(articles, columnNames);

            articles.TrimExcess();

            return new ArticleFileInfo(articles, lastWriteTime, csvPath);
        }

        /// <summary>
        /// Maps each header cell to the first COL_ name it starts with, ignoring case, after
        /// stripping quotes, apostrophes and spaces; "\"LoadIndexes\"" therefore maps to LoadIndex.
        /// Unknown cells are logged and kept as empty placeholders so positions stay aligned, and
        /// an empty name matches no ReadCell case. If fewer than two columns are recognised the
        /// method returns null, and ReadCsv uses the default order.
        /// </summary>
        private static List<string>? ReadHeader(string? headerLine)
        {
            if (string.IsNullOrWhiteSpace(headerLine))
            {
                return null;
            }

            var cells = headerLine.Split(DELIMITER);
            var list = new List<string>(cells.Length);
            int columnCount = 0;

            foreach (var cell in cells)
            {
                var name = Trim(cell)?.Trim() ?? string.Empty;
                var columnName = DefaultColumnOrder.FirstOrDefault(column => name.StartsWith(column, StringComparison.OrdinalIgnoreCase));

                if (columnName != null)
                {
                    list.Add(columnName);
                    columnCount++;
                    continue;
                }

                LANNELIO.Logger.Log("Tire article list conains unknown column \"" + name + "\"", LANNELIO.ELogType.Wrn);
                list.Add(string.Empty);
            }

            if (columnCount <= 1)
            {
                return null;
            }

            return list;
        }


        /// <summary>
        /// Column names that match no case, including the empty placeholder, leave the item
        /// unchanged. A load index of "0" is stored as an empty string.
        /// </summary>
        private static void ReadCell(TireArticle item, string columnName, string cellValue)
        {
            switch (columnName)
            {
                case COL_ID: item.ID = Trim(cellValue) ?? string.Empty; break;
                case COL_MANUFACTURER: item.Manufacturer = ReadString(cellValue); break;
                case COL_MODEL: item.Model = ReadString(cellValue); break;
                case COL_SEASON:
                    item.Season = ReadString(cellValue) switch
                    {
                        "S" => ETireSeasons.Summer,
                        "W" => ETireSeasons.Winter,
                        "S+W" => ETireSeasons.SummerAndWinter,
                        _ => null
                    };
                    break;
                case COL_TIRE_SIZE: item.TireSize = ReadString(cellValue); break;
                case COL_LOAD_INDEX:
                    string? result = ReadString(cellValue);
                    item.LoadIndex = result != "0" ? result : string.Empty;
                    break;
                case COL_SPEED_INDEX: item.SpeedIndex = ReadString(cellValue); break;
                case COL_SEARCH_PATTERNS: item.SearchPatterns = ReadStringsOrNull(cellValue); break;
                case COL_OE_LABELS: item.OeLabels = ReadStringsOrNull(cellValue); break;
                case COL_RUN_FLAT: item.RunFlat = ReadString(cellValue); break;
                case COL_SEAL_INSIDE: item.SealInside = ReadString(cellValue); break;
                case COL_NOISE_CANCELLING: item.NoiseCancelling = ReadString(cellValue); break;
                case COL_STUDS: item.HasStuds = ReadBool(cellValue); break;
                case COL_ADDITIONAL_LABELS: item.AdditionalLabels = ReadStringsOrNull(cellValue); break;
            }
        }

        /// <summary>
        /// Analyzes the given columns to enable/disable the flag properties of the <paramref name="articleList"/>.
        /// </summary>
        private static void ApplyColumnInfo(
            TireArticleCollection articleList,
            ICollection<string> columns)
        {
            articleList.ContainsManufacturer = columns.Contains(COL_MANUFACTURER);
            articleList.ContainsModel = columns.Contains(COL_MODEL);
            articleList.ContainsSeason = columns.Contains(COL_SEASON);
            articleList.ContainsTireSize = columns.Contains(COL_TIRE_SIZE);
            articleList.ContainsLoadIndex = columns.Contains(COL_LOAD_INDEX);
            articleList.ContainsSpeedIndex = columns.Contains(COL_SPEED_INDEX);
            articleList.ContainsSearchPatterns = columns.Contains(COL_SEARCH_PATTERNS);
            articleList.ContainsOeLabels = columns.Contains(COL_OE_LABELS);
            articleList.ContainsRunFlat = columns.Contains(COL_RUN_FLAT);
            articleList.ContainsSealInside = columns.Contains(COL_SEAL_INSIDE);
            articleList.ContainsNoiseCancelling = columns.Contains(COL_NOISE_CANCELLING);
            articleList.ContainsStuds = columns.Contains(COL_STUDS);
            articleList.ContainsAdditionalLabels = columns.Contains(COL_ADDITIONAL_LABELS);
        }

        /// <summary>
        /// The null marker gives null and a blank cell gives false. "true" (any case) or "1" gives
        /// true, "false" or "0" gives false, and anything else gives null; for example, an exported
        /// "True" reads back as true.
        /// </summary>
        private static bool? ReadBool(string cellValue)
        {
            var value = ReadString(cellValue);
            if (value == null)
            {
                return null;
            }

            if (string.IsNullOrWhiteSpace(value))
            {
                return false;
            }

            if (string.Equals(value, "true", StringComparison.OrdinalIgnoreCase) || value == "1")
            {
                return true;
            }
            if (string.Equals(value, "false", StringComparison.OrdinalIgnoreCase) || value == "0")
            {
                return false;
            }

            return null;
        }

        /// <summary>
        /// The null marker gives null and blank text gives an empty string; any other value loses
        /// surrounding quotes, apostrophes and spaces, so "'XL'" gives "XL".
        /// </summary>
        private static string? ReadString(string cellValue)
        {
            if (cellValue == null || cellValue == NullMarker)
            {
                return null;
            }

            if (string.IsNullOrWhiteSpace(cellValue))
            {
                return string.Empty;
            }

            return Trim(cellValue);
        }

        /// <summary>
        /// The attribute tells nullability analysis that a non-null input yields a non-null result.
        /// Only double quotes, apostrophes and spaces are stripped from both ends; tabs remain.
        /// </summary>
        [return: NotNullIfNotNull(nameof(cellValue))]
        private static string? Trim(string? cellValue)
        {
            return cellValue?.Trim('\"', '\'', ' ');
        }

        /// <summary>
        /// The null marker gives null and a blank field gives an empty array. Otherwise the field
        /// is split on commas and each part is trimmed and stripped of quotes, with blanks removed
        /// at both stages; "'',XL" therefore yields ["XL"], because "''" becomes empty only after
        /// Trim and is then removed.
        /// </summary>
        private static string[]? ReadStringsOrNull(string field)
        {
            if (field == null || field == NullMarker)
            {
                return null;
            }

            var line = field.Trim();
            if (line.Length == 0)
            {
                return [];
            }

            List<string> list = new(line.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToArray());
            for (int i = 0; i < list.Count; i++)
            {
                list[i] = Trim(list[i]) ?? string.Empty;
            }
            list.RemoveAll(label => string.IsNullOrWhiteSpace(label));

            return list.ToArray();
        }
        #endregion Read CSV


        #region Matching Codes

        /// <summary>
        /// Creates search codes from season, size digits, speed index and the first letters of the manufacturer.
        /// </summary>
        public static string[] CreateMatchingCodes(TireArticle tireArticle)
        {
            // Builds a code from the season letter, the digits of the size, the speed index and
            // the first three manufacturer characters. For Summer, "205/55R16", "V" and "Abc
            // Tires", this gives "S2055516VAbc" plus a speedless variant "S2055516Abc". A null
            // article gives an empty array.
            List<string> codes = [];
            if (tireArticle is not null)
            {
                string code = tireArticle.Season switch
                {
                    ETireSeasons.Summer => "S",
                    ETireSeasons.Winter => "W",
                    ETireSeasons.SummerAndWinter => "G",
                    _ => string.Empty,
                };

                // Only the digits of the size are kept, so "205/55R16" contributes "2055516".
                if (!string.IsNullOrEmpty(tireArticle.TireSize))
                {
                    code += string.Join(string.Empty, tireArticle.TireSize.Where(char.IsDigit));
                }

                string codeWithoutSpeed = code;

                if (!string.IsNullOrEmpty(tireArticle.SpeedIndex))
                {
                    code += tireArticle.SpeedIndex;
                }

                if (!string.IsNullOrEmpty(tireArticle.Manufacturer))
                {
                    // A manufacturer shorter than three characters is used whole, and the original
                    // case is kept.
                    string manufacturerPrefix = tireArticle.Manufacturer.Substring(0, Math.Min(tireArticle.Manufacturer.Length, 3));
                    code += manufacturerPrefix;
                    codeWithoutSpeed += manufacturerPrefix;
                }

                codes.Add(code);
                // Without a speed index both codes are equal, so only one is returned.
                if (codeWithoutSpeed != code)
                {
                    codes.Add(codeWithoutSpeed);
                }
            }

            return [.. codes];
        }
        #endregion Matching Codes

        /* Example values:
         * D/C/A/B/E/P/L/R/S/I/N
         * NCS/RFT/M+S/CONTISILENT/1.2MM
         * M0T/RFT(=bestückt)
         * XRP/SEAL INSIDE
         * RF//KAROQ//PR.1/T0
         * ContiSeal
         * LI99H
         * DA1.2mm
         * VW1/N1
         * BMW,RFT,MOE,ML
         * DSST
         */

        /// <summary>
        /// ID,Manufacturer,Model,Season,TireSize,LoadIndex,SpeedIndex,SearchPatterns,OE-Labels,RunFlatSystem,SealInsideSystem,NoiseCancellingSystems,HasStuds,AdditionalLabels
        /// </summary>
        private static readonly string[] DefaultColumnOrder =
        [
            COL_ID,
            COL_MANUFACTURER,
            COL_MODEL,
            COL_SEASON,
            COL_TIRE_SIZE,
            COL_LOAD_INDEX,
            COL_SPEED_INDEX,
            COL_SEARCH_PATTERNS,
            COL_OE_LABELS,
            COL_RUN_FLAT,
            COL_SEAL_INSIDE,
            COL_NOISE_CANCELLING,
            COL_STUDS,
            COL_ADDITIONAL_LABELS,
        ];

        /// <summary>
        /// Matched against whole uppercased tokens and returned unchanged as the RunFlat value.
        /// Every entry of RunFlatSuffixLabels also appears here.
        /// </summary>
        private static readonly string[] RunFlatLabels =
        [
            "RF",           // generic
            "RFT",          // bridgestone, continental
            "RSC",          // goodyear
            "ROF",          // yokohama
            "SSR",          // pirelli run-flat
            "ZP",           // bridgestone z's
            "DSST",         // dunlop
            "EMT",          // michelin
            "XRP",          // hankook
            "RUNFLAT",      // M0T/RFT, RFT(=best.), L0T/SSR
            ];

        /// <summary>
        /// Tried in array order, and only against tokens longer than the suffix; the suffix itself,
        /// not the token, becomes the RunFlat value.
        /// </summary>
        private static readonly string[] RunFlatSuffixLabels =
        [
            // valid RFT system - can be found at the end of the label, e.g. M0TRFT, M0TRSC, 245N1SSR, visible when recognized by the scanner
            "RFT",          // bridgestone, continental
            "RSC",          // goodyear
            "ROF",          // yokohama
            "SSR",          // pirelli run-flat
            "DSST",         // dunlop
            "EMT",          // michelin
            "XRP",          // hankook
            "RUNFLAT",      // M0T/RFT, RFT(=best.), RIGHT
        ];

        /// <summary>
        /// Matched only as whole tokens. "SI" never takes effect from size text, because
        /// IgnoredTireSizeLabels is checked first.
        /// </summary>
        private static readonly string[] SealInsideLabels =
        [
            "S-I",          // contiseal
            "SI",           // pirelli seal inside, contiseal
            "CSI",          // contiseal
            "ISI",          // contiseal
            "SEAL",
            "CONTISEAL",
            "SEALGUARD",    // sonda
        ];

        /// <summary>
        /// Whole-token matches are stored uppercased in NoiseCancelling, and only the first hit per
        /// article is kept.
        /// </summary>
        private static readonly string[] NoiseCancellingLabels =
        [
            "NCS",          // matador, continental silence
            "SIL",          // continental, vredestein
            "SILENT",
            "CONTISILENT",
            "ACOUSTIC",
            "SOUNDCOMFORT",
        ];

        /// <summary>
        /// A match only sets HasStuds to true; the tokens themselves are not stored.
        /// </summary>
        private static readonly string[] StudsLabels =
        [
            "BESPIKT",      // german
            "GESPIKED",     // dutch
            "GESPIKT",      // swedish
            "SPIKE",
            "SPIKES",
            "STUDDED",
            "STUDS",
        ];

        /// <summary>
        /// This is the second OE lookup, after the shared table; hits are stored uppercased in
        /// OeLabels.
        /// </summary>
        private static readonly string[] OeLabels =
        [
            "KIA",          // brand (short for OE label)
            "VW",
            "BMW",
            "MERCEDES",
            "AUDI",
            "TESLA",
            "KAROQ",
            "FABIA",
        ];

        /// <summary>
        /// Checked before the stud, run-flat, seal and noise tables, and hits keep their original
        /// spelling in AdditionalLabels. "C" is reachable because single-letter tokens other than
        /// "C" are filtered out first.
        /// </summary>
        private static readonly string[] GenericLabels =
        [
            "XL",           // extra load
            "EL",           // extra load
            "SL",           // extra load
            "REINFORCED",   // general, extra laod
            "EXTRALOAD",
            "FP",
            "FR",
            "MFS",          // fuelsaving
            "FSL",          // fuel saving line
            "MFV",          // mud/dirt, possibly reinforced
            "RIMPROTECTOR", // general
            "M+S",          // mud/snow
            "MS",           // mud/snow
            "M+S3PMSF",     // mud/snow (winter related, most of the time not important for the OE spec. check)
            "3PMSF",        // mud/snow
            "3PMFS",        // mud/snow
            "BSW",          // hankook
            "OWL",          // hankook
            "RWL",          // classic tyre
            "WSW",          // white side wall
            "SBL",          // superior black line
            "RBL",          // red black line
            "WL",           // white line
            "BLK",          // blackline
            "SRL",          // super reinforced line
            "BSS",          // bridgestone silent
            "TL",           // tubeless
            "TT",           // tube type tyre
            "NHS",          // nokian heavy quires special
            "C",            // van load (ligth truck)
            "OE",           // general
            "POR",          // porsche
            "REINF",        // audi
        ];

        /// <summary>
        /// Values seen in 'SearchPatterns' column from external article lists.
        /// </summary>
        private static readonly string[] IgnoredTireSizeLabels =
        [
            "R",
            "ZR",
            "D",        // directional
            "B",        // bidirectional
            "X",
            "PR",       // ply rating
            "LI",       // running inflation?
            "SI",
            "AUSLAUFPROFIL", // sale
            "AUSLAUFP",
            "AUSLAUF",
            "AUSLA",
            "DEMO",
            "SCHWARZ",      // black (german)
            "SOFT",
            "DA",           // drive away?
        ];

        /// <summary>
        /// Only tabs and spaces separate tokens; slashes and commas stay inside a token.
        /// </summary>
        private static readonly char[] TireSizeLabelSeparators = ['\t', ' '];

        /// <summary>
        /// The invariant culture makes title-casing independent of the machine's culture settings.
        /// </summary>
        private static CultureInfo culture = CultureInfo.InvariantCulture;
    }
}
