using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Data;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Globalization;

namespace LANNELIO
{
    /// <summary>
    /// Handles a translation table.
    /// <br/>The translation table must be in csv format, to create one use any Spreadsheet program like Microsoft Excel or ONLYOFFICE DesktopEditors and safe the file as csv.
    /// <br/>The csv must be devided by semicolons and utf-8 encoded.
    /// <br/>The first column has to starts with the word "Placeholder"! The first row of the first column is reserved for the brackets these placeholders are surrounded by. They are not added on reading files and won't be if saved to file again.
    /// <br/>The second column in the file has to starts with the language code of the language the strings in this column are written in. All following columns are defined the same way.
    /// <br/>Later these placeholders are replaced by the appropriate strings with the "Translate()" method.
    /// <br/>The file contains the actual language strings.
    /// <br/>
    /// <br/>Example:
    /// <br/>Placeholder   ;en        ;de
    /// <br/>Complexity   ;Complexity;Komplexität
    /// <br/>Country      ;Country   ;Nation
    /// </summary>
    public sealed class TranslationTableHandler
    {
        private const char csvDelimiter = ';';

        private CultureInfo? _lastLanguage = null;

        private DataTable? _translationTable;

        /// <summary>
        /// Contains the translations for the current loaded plugin.
        /// <br/>The first column (at least) have to be the placeholder. It can be everything. For example {T_US_STEER}.
        /// <br/>Every other column is a translation written in the language type from headline. For example "en" or "de".
        /// </summary>
        public DataTable? TranslationTable
        {
            get { return _translationTable; }
            private set
            {
                _translationTable = value;

                UpdateLanguages(value);
                _currentLanguage = null;
            }
        }

        private void UpdateLanguages(DataTable? translationTable)
        {
            // Column names in table order; index 0 is always the placeholder column.
            List<string>? allColumns = translationTable?.Columns.Cast<DataColumn>().Select(col => col.ColumnName).ToList();
            if (allColumns != null && allColumns.Count > 0)
            {
                // Remove placeholders headline (like 'Placeholder' or '<Key>')
                allColumns.RemoveAt(0);

                // Evaluate all languages
                Dictionary<CultureInfo, string> languages = new Dictionary<CultureInfo, string>();
                // Headers that are not a known culture name are skipped, and for duplicate
                // cultures the first column wins.
                foreach (string headline in allColumns)
                {
                    CultureInfo? culture = GetCultureInfo(headline);

                    if (culture != null && !languages.ContainsKey(culture))
                        languages[culture] = headline;
                }

                // The language map, AllLanguages and DefaultLanguage are rebuilt together whenever
                // the table is replaced, so they never describe different tables.
                _languageAndColumnAssignmentList = languages;
                AllLanguages = languages.Keys.ToArray();

                // The default is the first recognised language column, e.g. "en" for the header
                // row "Placeholder;en;de".
                DefaultLanguage = languages.Count > 0 ? languages.Keys.First() : CultureInfo.InvariantCulture;
            }
            else
            {
                _languageAndColumnAssignmentList = new Dictionary<CultureInfo, string>();
                AllLanguages = Array.Empty<CultureInfo>();
                DefaultLanguage = CultureInfo.InvariantCulture;
            }
        }

        /// <summary>
        /// Gets the number of rows containing translations.
        /// </summary>
        public int TranslationsCount => TranslationTable?.Rows.Count ?? 0;

        /// <summary>
        /// A full list of all languages in the translation table.
        /// </summary>
        public CultureInfo[] AllLanguages { get; private set; }

        private Dictionary<CultureInfo, string> _languageAndColumnAssignmentList = new Dictionary<CultureInfo, string>();

        private CultureInfo? _currentLanguage = null;

        /// <summary>
        /// The language that is currently translated. It it the first table column header by default.
        /// </summary>
        private CultureInfo CurrentLanguage
        {
            get
            {
                // The UI culture is checked again on every read, so a culture change at runtime
                // picks a new column on the next translation.
                if (_currentLanguage == null || !CultureInfo.CurrentUICulture.Equals(_lastLanguage))
                {
                    _lastLanguage = CultureInfo.CurrentUICulture;
                    // The fallback order is an exact culture match, then the same two-letter
                    // language, then the first table language, then DefaultLanguage.
                    _currentLanguage = FindMatchingLanguage(_lastLanguage) ?? DefaultLanguage;
                }
                return _currentLanguage;
            }
        }

        /// <summary>
        /// The column to translate against.
        /// </summary>
        public CultureInfo DefaultLanguage { get; private set; } = CultureInfo.InvariantCulture;

        /// <summary>
        /// Creates a new empty instance of the <see cref="TranslationTableHandler"/>.
        /// </summary>
        public TranslationTableHandler(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="TranslationTableHandler"/> using the provided datatable.
        /// </summary>
        public TranslationTableHandler(string name, DataTable translationTable) : this(name)
        {
            TranslationTable = translationTable;
        }

        /// <summary>
        /// Translates the input text using the current language or the default one.
        /// </summary>
        public bool TryTranslate(string? input, out string? output)
        {
            try
            {
                output = Translate(input, out string[] replacedPlaceholders);
                // A call that finds nothing to replace returns false but still sets output to the
                // input.
                return replacedPlaceholders.Length != 0;
            }
            catch (Exception ex)
            {
                // Only the first 15 characters of the input are logged, so long texts do not flood
                // the log.
                Logger.Log(ex, "Failed to translate " + (input?.Length > 15 ? input.Substring(0, 15) + "..." : input), ELogType.Error);
                output = input;
                return false;
            }
        }

        /// <summary>
        /// Translates the input text using the current language or the default one.
        /// </summary>
        /// <returns>The translated string. In case of failures it returns the input!</returns>
        [return: NotNullIfNotNull("input")]
        public string? Translate(string? input) => Translate(input, out string[] _);

        /// <summary>
        /// Translates the input text using the specified language.
        /// </summary>
        /// <returns>The translated string. In case of failures it returns the inpu!</returns>
        [return: NotNullIfNotNull("input")]
        public string? Translate(string? input, CultureInfo language)
            => Translate(input, language, out string[] _);

        /// <summary>
        /// Translates the input text using the current language or the default one.
        /// </summary>
        /// <param name="replacedPlaceholders">Output argument of the replaced placeholders.</param>
        /// <returns>The translated string. In case of failures it returns the input!</returns>
        [return: NotNullIfNotNull("input")]
        public string? Translate(string? input, out string[] replacedPlaceholders, string[]? exceptedPlaceholders = null)
            => Translate(input, CurrentLanguage, out replacedPlaceholders, exceptedPlaceholders);

        /// <summary>
        /// Translates the input text using the specified language.
        /// </summary>
        /// <param name="replacedPlaceholders">Output argument of the replaced placeholders.</param>
        /// <returns>The translated string. In case of failures it returns the input!</returns>
        [return: NotNullIfNotNull("input")]
        public string? Translate(string? input, CultureInfo language, out string[] replacedPlaceholders, string[]? exceptedPlaceholders = null)
        {
            // The brace check is only a quick filter: a text with a '{' and a '}' still goes
            // through every row even if it holds no known placeholder.
            if (TranslationTable != null && TranslationTable.Rows.Count > 0 && !string.IsNullOrWhiteSpace(input) && HasPlaceholders(input))
            {
                var matchingColumnName = GetMatchingColumnName(language);
                var defaultColumnName = GetMatchingColumnName(DefaultLanguage);

                List<string> usedPlaceholders = new List<string>();
                foreach (var row in TranslationTable.Rows.Cast<DataRow>())
                {
                    // Rows are visited in table order and each row's placeholder is replaced
                    // everywhere it occurs before the next row is tried.
                    if (row == null || row.ItemArray.Length == 0)
                        continue;

                    // Expect the first column to be the placeholder
                    if (!HasPlaceholders(input))
                        break; // No more placeholders to replace

                    // The cell is wrapped in single braces, so a row "Country" replaces
                    // "{Country}"; rows whose cell is not a string (e.g. DBNull) are skipped.
                    if (!(row[0] is string key))
                        continue;
                    string placeholder = $"{{{key}}}";

                    // Skip exceptions
                    if (exceptedPlaceholders != null && exceptedPlaceholders.Contains(placeholder))
                        continue;

                    string replacedString = string.Empty;
                    if (!string.IsNullOrEmpty(matchingColumnName))
                        replacedString = (row[matchingColumnName] as string) ?? string.Empty;

                    // Further, we need a replacement string
                    // We try the default language if no string exists in desired culture or if the above failed (multiple cases).
                    if (string.IsNullOrEmpty(replacedString) && !string.IsNullOrEmpty(defaultColumnName))
                        replacedString = (row[defaultColumnName] as string) ?? string.Empty;

                    // A replacement text can itself contain braces that later rows match, so the
                    // row order can change the result.
                    string newInput = input.Replace(placeholder, replacedString);
                    // A placeholder is only reported when the text actually changed.
                    if (newInput != input)
                    {
                        usedPlaceholders.Add(placeholder);
                        input = newInput;
                    }
                }

                replacedPlaceholders = usedPlaceholders.ToArray();
                return input;
            }

            replacedPlaceholders = Array.Empty<string>();
            return input;
        }

        /// <summary>
        /// Finds all matching translations in the table and returns them.
        /// </summary>
        public string[] Replace(IEnumerable<string?>? inputs)
        {
            // Calling Any() before the foreach enumerates a lazy sequence twice.
            if (inputs == null || !inputs.Any())
                return Array.Empty<string>();

            var translatedStrings = new List<string>();
            foreach (string? item in inputs)
            {
                string? translatedString = Translate(item);
                if (translatedString != null)
                    translatedStrings.Add(translatedString);
            }
            return translatedStrings.ToArray();
        }

        /// <summary>
        /// Gets all placeholders of the current translation table.
        /// </summary>
        /// <returns></returns>
        public string[] GetAllPlaceholders()
        {
            var dataTable = TranslationTable;
            if (dataTable == null || dataTable.Columns.Count < 1)
                return Array.Empty<string>();

            // Cells read as DBNull turn into null here and are left out, so the result can be
            // shorter than the row count.
            return dataTable.Rows.Cast<DataRow>().Select(row => row[0] as string)
                .Where(placeholder => placeholder != null)
                .ToArray()!;
        }

        /// <summary>
        /// Determines whether the input strings are equal after translation in the current language.
        /// </summary>
        public bool Equals(string? str1, string? str2)
        {
            if (str1 == null && str2 == null)
                return true;

            // When exactly one side is null the result is false, and the comparison is ordinal.
            return Translate(str1)?.Equals(Translate(str2)) ?? false;
        }

        /// <summary>
        /// Determines whether the input strings are equal after translation in the current language.
        /// </summary>
        /// <remarks>This function does nothing special with the StringComparison (for now).</remarks>
        public bool Equals(string? str1, string? str2, StringComparison comparison)
        {
            if (str1 == null && str2 == null)
                return true;

            return Translate(str1)?.Equals(Translate(str2), comparison) ?? false;
        }

        /// <summary>
        /// Determines whether the input string contains placeholders.
        /// </summary>
        public static bool HasPlaceholders(string text)
        {
            if (string.IsNullOrEmpty(text))
                return false;

            // The braces only need to appear somewhere, in any order and not necessarily as a
            // pair.
            return text.Contains('{') && text.Contains('}');
        }

        public void ReadFile()
        {
            try
            {
                // A failed read is logged and clears the table, which also resets the languages to
                // empty.
                TranslationTable = DataTableExtensions.FromCSV(FilePath, delimiter: csvDelimiter);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, $"Failed to read translation file \"{FilePath}\".", ELogType.Error);
                TranslationTable = null;
            }
        }

        public void WriteFile()
        {
            DataTable? table = TranslationTable;
            // Nothing is written while no table is loaded, so a failed read cannot overwrite the
            // file with an empty table.
            if (table == null)
                return;

            table.ToCSV(FilePath, csvDelimiter);
        }

        public string Name { get; set; }

        public string FilePath { get; set; }

        public static TranslationTableHandler Default { get; } = new TranslationTableHandler("Default Translation");

        public CultureInfo? FindMatchingLanguage() => FindMatchingLanguage(CultureInfo.CurrentUICulture);

        public CultureInfo? FindMatchingLanguage(CultureInfo language)
        {
            // AllLanguages is empty until a table is set, and then every step returns null.
            CultureInfo? foundLang = AllLanguages?.FirstOrDefault(col => col.Equals(language));

            if (foundLang == null && language != null)
                foundLang = AllLanguages?.FirstOrDefault(col => col.TwoLetterISOLanguageName == language.TwoLetterISOLanguageName);

            if (foundLang == null)
                foundLang = AllLanguages?.FirstOrDefault();

            return foundLang;
        }

        private string GetMatchingColumnName(CultureInfo? language)
        {
            if (language != null && _languageAndColumnAssignmentList.TryGetValue(language, out var headline))
                return headline ?? string.Empty;
            else
                return string.Empty;
        }

        /// <summary>
        /// Cache keys ignore case under the current culture, and misses are stored as null so an
        /// unknown name is searched only once.
        /// </summary>
        private static readonly Dictionary<string, CultureInfo?> _cultureInfoCache = new Dictionary<string, CultureInfo?>(StringComparer.CurrentCultureIgnoreCase);

        public static CultureInfo? GetCultureInfo(string? language)
        {
            if (string.IsNullOrWhiteSpace(language))
                return null;

            // The static cache is shared by all handlers, so access is locked.
            lock (_cultureInfoCache)
            {
                if (_cultureInfoCache.TryGetValue(language, out CultureInfo? cached))
                    return cached;

                // Searching every culture is slow, which is why the result is cached.
                var culture = CultureInfo.GetCultures(CultureTypes.AllCultures).FirstOrDefault(c => c.Name.Equals(language, StringComparison.CurrentCultureIgnoreCase));

                _cultureInfoCache[language] = culture;

                return culture;
            }
        }
    }
}
