using System;
using System.Linq;
using LANNELIO;
using LANNELIO.Database;
using System.IO;
using Tirescan.Gui.Properties;
using Task = System.Threading.Tasks.Task;

namespace Tirescan.Gui
{
    /// <summary>
    /// Fetches, converts and loads the tire article lists. The local file of each supplier source
    /// lives under the program data Autocomplete folder.
    /// </summary>
    public class TireAutocompleteSourceHandler
    {
        public static readonly string TIRE_AUTOCOMPLETE_LIST_FILENAME_WITHOUT_EXTENSION = "TireAutocompleteList";
        public static readonly string TIRE_AUTOCOMPLETE_LIST_FILENAME = TIRE_AUTOCOMPLETE_LIST_FILENAME_WITHOUT_EXTENSION + ".csv";
        public static readonly string TIRE_AUTOCOMPLETE_LIST_DIRECTORY = ApplicationPaths.GetProgramDataPath(false, true) + @"Autocomplete\";
        public static readonly string LOCAL_FILEPATH_OWN = TIRE_AUTOCOMPLETE_LIST_DIRECTORY + TIRE_AUTOCOMPLETE_LIST_FILENAME;
        public static readonly string LOCAL_FILEPATH_RADIUS = TIRE_AUTOCOMPLETE_LIST_DIRECTORY + TIRE_AUTOCOMPLETE_LIST_FILENAME_WITHOUT_EXTENSION + "_Radius.csv";
        public static readonly string LOCAL_FILEPATH_CALTAZO = TIRE_AUTOCOMPLETE_LIST_DIRECTORY + TIRE_AUTOCOMPLETE_LIST_FILENAME_WITHOUT_EXTENSION + "_CaltaZo.csv";
        public static readonly string LOCAL_FILEPATH_LORLENIA = TIRE_AUTOCOMPLETE_LIST_DIRECTORY + TIRE_AUTOCOMPLETE_LIST_FILENAME_WITHOUT_EXTENSION + "_Lorlenia.csv";
        public static readonly string REMOTE_FILENAME_OWN = TIRE_AUTOCOMPLETE_LIST_FILENAME;
        public static readonly string REMOTE_FILENAME_CALTAZO = "articles.csv";
        public static readonly string REMOTE_FILENAME_RADIUS = "articles_Radius.csv";
        public static readonly string REMOTE_FILENAME_LORLENIA = "Articles_Lorlenia.csv";
        protected const string RADIUS_TEMP_EXTENSION = "_Radius_TMP.csv";
        protected const string CALTAZO_TEMP_EXTENSION = "_CaltaZo_TMP.csv";

        public FtpBase? FtpConnection { get; set; }
        public string? TireArticleListFilePath { get; private set; }
        public ArticleFileInfo? TireArticleFileInfo { get; private set; }
        /// <summary>
        /// True only when a source exists and holds at least one article.
        /// </summary>
        public bool AnyTireAutocompleteSourceAvailable => TireAutocompleteSource?.Articles?.Any() == true;
        public TireAutocompleteSource? TireAutocompleteSource { get; private set; }

        /// <summary>
        /// Guards TireArticleListFilePath, TireArticleFileInfo and TireAutocompleteSource, which
        /// are replaced together.
        /// </summary>
        private object autocompleteSourceLock = new object();

        /// <summary>
        /// ctor
        /// </summary>
        public TireAutocompleteSourceHandler()
        {
        }

        /// <summary>
        /// Download autocomplete list file.
        /// </summary>
        /// <param name="externFilePath"></param>
        /// <param name="destinationFilePath"></param>
        /// <param name="forceUpdate"></param>
        /// <returns></returns>
        public bool DownloadAutocompleteList(string externFilePath, string destinationFilePath, bool forceUpdate)
        {
            // Unlike the private helper, which logs and returns false, the public entry point
            // throws on empty paths.
            ArgumentException.ThrowIfNullOrEmpty(externFilePath);
            ArgumentException.ThrowIfNullOrEmpty(destinationFilePath);

            try
            {
                if (!DownloadExternAutocompleteList(externFilePath, destinationFilePath, forceUpdate, out DateTime timestampExtern))
                    return false;

                // Stamping the local copy with the remote time makes the next comparison return 0,
                // so an unchanged source is not fetched again. It is skipped when the remote time
                // is unknown, so the file never gets MinValue.
                if (timestampExtern != DateTime.MinValue)
                    SetLocalModifyDate(destinationFilePath, timestampExtern);

                return true;
            }
            catch (FileNotFoundException ex)
            {
                // The message names the remote path so the user can tell which source is missing.
                // This covers both a missing remote file and a local file that did not appear
                // after the copy.
                throw new FileNotFoundException(ErrorStrings.AUTOCOMPLETE_UPDATE_NOT_POSSIBLE + " " +
                                                ErrorStrings.AUTOCOMPLETE_REMOTE_FILE_NOT_FOUND + " " +
                                                string.Format(Strings.PathX, externFilePath));
            }
        }

        /// <summary>
        /// Download extern autocompletion list, if file timestamp differs or forceUpdate is true.
        /// The timestamp of the extern file will be store in param 'timestampExtern'.
        /// </summary>
        /// <returns>True if a new autocompletion list was taken</returns>
        private bool DownloadExternAutocompleteList(string externFilePath, string destinationFilePath, bool forceUpdate, out DateTime timestampExtern)
        {
            // file path is valid and extern file exists
            if (string.IsNullOrEmpty(externFilePath) || string.IsNullOrEmpty(destinationFilePath))
            {
                Logger.Log("Extern or destination file path of autocomplete list is empty.");
                timestampExtern = DateTime.MinValue;
                return false;
            }

            {
                Logger.Log("Checking autocomplete list file.");
                // The result is local ticks minus remote ticks, so a negative value means the
                // remote file is newer. A missing local file reads as DateTime.MinValue, which
                // also gives a negative value. Example: local 0 ticks minus remote
                // 638000000000000000 is negative, so the file is fetched. forceUpdate only counts
                // when the remote timestamp is known; MinValue means the remote file is missing or
                // unreadable.
                if (CompareFileTimestamp(destinationFilePath, externFilePath, out var timestampExists, out timestampExtern) < 0 ||
                    (timestampExtern != DateTime.MinValue && forceUpdate))
                {
                    // create directory if not present
                    var directoryPath = Path.GetDirectoryName(destinationFilePath) ?? string.Empty;
                    if (!Directory.Exists(directoryPath))
                        Directory.CreateDirectory(directoryPath);

                    // download newer autocompletion list
                    if (LANNELIO.IO.Path.IsAnFtpPath(externFilePath))
                    {
                        // deambiguate file content
                        var tmpFile = destinationFilePath + ".tmp";

                        Logger.Log($"Downloading autocomplete list (Timestamp {timestampExtern} UTC)...");
                        DownloadFileFromFtp(TsProjectExporter.CreateUri(externFilePath), tmpFile, false);
                        File.Move(tmpFile, destinationFilePath, true);
                    }
                    // copy extern file to local one
                    else if (externFilePath != destinationFilePath)
                    {
                        if (!File.Exists(externFilePath))
                            throw new FileNotFoundException(ErrorStrings.FILE_NOT_FOUND);
                        File.Copy(externFilePath, destinationFilePath, true);
                    }

                    if (!File.Exists(destinationFilePath))
                        throw new FileNotFoundException(ErrorStrings.FILE_NOT_FOUND);

                    Logger.Log("Autocomplete list downloaded.");

                    return true;
                }
                else if (timestampExtern == DateTime.MinValue)
                    throw new FileNotFoundException(ErrorStrings.FILE_NOT_FOUND);

                Logger.Log("Autocomplete list no upgrade required.");
            }

            return false;
        }

        /// <summary>
        /// ReadTireAutocompleteList (async)
        /// </summary>
        public System.Threading.Tasks.Task<ArticleFileInfo> ReadTireAutocompleteListAsync(string filepath)
        {
            // Runs the blocking read on the thread pool so the Windows Forms UI thread is not held
            // during the CSV import.
            return Task.Run(() =>
            {
                return ReadTireAutocompleteList(filepath);
            });
        }

        /// <summary>
        /// ReadTireAutocompleteList (blocking)
        /// </summary>
        public ArticleFileInfo ReadTireAutocompleteList(string filepath)
        {
            // accessing TireAutocompleteSource must be synced
            lock (autocompleteSourceLock)
            {
                ArticleFileInfo article = null;
                TireAutocompleteSource? tmpTireSource = null;
                try
                {
                    if (!File.Exists(filepath ?? string.Empty))
                        throw new FileNotFoundException(ErrorStrings.FILE_NOT_FOUND);

                    var articleDB = new TireArticleDB();
                    article = articleDB.ImportCsv(filepath ?? string.Empty, true);
                    var listAutosource = articleDB.Items;

                    // An empty import leaves tmpTireSource null, so the handler ends up with no
                    // autocomplete source rather than an empty one.
                    if (listAutosource.Any())
                    {
                        // init outer autocomplete source only if the new one contains some valid values
                        listAutosource.Select(item => item.Manufacturer)
                            .Distinct().Where(item => !String.IsNullOrEmpty(item)).OrderBy(item => item, new SemiNumericComparer());
                        listAutosource.Select(item => item.Model)
                            .Distinct().Where(item => !String.IsNullOrEmpty(item)).OrderBy(item => item, new SemiNumericComparer());
                        listAutosource.Select(item => item.TireSize)
                            .Distinct().Where(item => !String.IsNullOrEmpty(item)).OrderBy(item => item, new SemiNumericComparer());
                        listAutosource.Select(item => item.LoadIndex)
                            .Distinct().Where(item => !String.IsNullOrEmpty(item)).OrderBy(item => item, new SemiNumericComparer());
                        listAutosource.Select(item => item.SpeedIndex)
                            .Distinct().Where(item => !String.IsNullOrEmpty(item)).OrderBy(item => item, new SemiNumericComparer());

                        tmpTireSource = new TireAutocompleteSource()
                        {
                            Articles = listAutosource
                        };
                        // Started without awaiting, so the read returns while the properties may
                        // still be loading.
                        tmpTireSource.PreloadTirePropertiesAsync();
                    }

                    return article;
                }
                finally
                {
                    // These run on both success and exception. After a failed read the path is
                    // still recorded, while the file info and source become null, so
                    // AnyTireAutocompleteSourceAvailable turns false rather than keeping a stale
                    // list.
                    this.TireArticleListFilePath = filepath;
                    this.TireArticleFileInfo = article;
                    this.TireAutocompleteSource = tmpTireSource;
                }
            }
        }

        /// <summary>
        /// Auto download anounymus function.
        /// </summary>
        /// <param name="forceUpdate"></param>
        /// <returns></returns>
        public bool AutoDownloadAutocompleteList(AutocompleteListSource autocompleteListSource,
            bool forceUpdate, string downloadDirectory)
        {
            var srcPath = GetTireAutocompleteDownloadFilePath(autocompleteListSource, downloadDirectory);
            var destFilepath = GetTireAutocompleteLocalFilePath(autocompleteListSource);

            // Conversion runs only when a new file was taken. The converters keep the file's
            // modify time, so the converted file keeps the remote timestamp and the next
            // comparison still matches.
            if (DownloadAutocompleteList(srcPath, destFilepath, forceUpdate))
            {
                if (autocompleteListSource == AutocompleteListSource.CaltaZo)
                {
                    Logger.Log("Converting CaltaZo autocomplete list.");
                    // Each converter overwrites the downloaded supplier file with the program's
                    // own CSV at the same local path.
                    ConvertCaltaZoListToAutocompleteList(destFilepath);
                }
                else if (autocompleteListSource == AutocompleteListSource.Radius)
                {
                    Logger.Log("Converting Radius autocomplete list.");
                    ConvertRadiusListToAutocompleteList(destFilepath);
                }
                else if (autocompleteListSource == AutocompleteListSource.Lorlenia)
                {
                    Logger.Log("Converting Lorlenia autocomplete list.");
                    ConvertLorleniaListToAutocompleteList(destFilepath);
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Return local path of selected source.
        /// </summary>
        public static string GetTireAutocompleteLocalFilePath(AutocompleteListSource autocompleteListSource)
        {
            switch (autocompleteListSource)
            {
                case AutocompleteListSource.Own:
                    return LOCAL_FILEPATH_OWN;

                case AutocompleteListSource.CaltaZo:
                    return LOCAL_FILEPATH_CALTAZO;

                case AutocompleteListSource.Radius:
                    return LOCAL_FILEPATH_RADIUS;

                case AutocompleteListSource.Lorlenia:
                    return LOCAL_FILEPATH_LORLENIA;

                // An unknown source yields an empty path, which DownloadAutocompleteList rejects
                // with an ArgumentException.
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Return download path of selected source.
        /// </summary>
        public static string GetTireAutocompleteDownloadFilePath(
            AutocompleteListSource autocompleteListSource, string downloadDirectory)
        {
            switch (autocompleteListSource)
            {
                case AutocompleteListSource.Own:
                    return Path.Combine(downloadDirectory, REMOTE_FILENAME_OWN);
                case AutocompleteListSource.CaltaZo:
                    return Path.Combine(downloadDirectory, REMOTE_FILENAME_CALTAZO);
                case AutocompleteListSource.Radius:
                    return Path.Combine(downloadDirectory, REMOTE_FILENAME_RADIUS);
                case AutocompleteListSource.Lorlenia:
                    return Path.Combine(downloadDirectory, REMOTE_FILENAME_LORLENIA);
                // Same rule as the local path: an unknown source gives an empty path, which is
                // rejected downstream.
                default:
                    return string.Empty;
            }
        }

        #region Private Method

        /// <summary>
        /// Getting the timestamp of extern and local autocompletion list.
        /// </summary>
        private long CompareFileTimestamp(string file1, string file2, out DateTime timestampFile1, out DateTime timestampFile2)
        {
            timestampFile1 = GetModifyDate(file1);
            timestampFile2 = GetModifyDate(file2);

            // Example: 100 minus 250 ticks gives -150, meaning file2 is newer.
            return timestampFile1.Ticks - timestampFile2.Ticks;
        }

        /// <summary>
        /// Get modify date (UTC) of ftp or local filepath.
        /// </summary>
        /// <returns>DateTime.MinValue on error or invalid path.</returns>
        public DateTime GetModifyDate(string filepath)
        {
            // FTP paths ask the server for the modify time. Every other path is treated as a local
            // or network file.
            if (LANNELIO.IO.Path.IsAnFtpPath(filepath))
                return TsProjectExporter.GetFtpModifyDate(TsProjectExporter.CreateUri(filepath), GetFtpConnection());

            return GetLocalModifyDate(filepath);
        }

        /// <summary>
        /// Returns DateTime.MinValue on error or invalid path.
        /// </summary>
        public static DateTime GetLocalModifyDate(string filepath)
        {
            // A missing file returns MinValue instead of throwing; callers treat MinValue as "no
            // file".
            if (!File.Exists(filepath))
                return DateTime.MinValue;
            return File.GetLastWriteTimeUtc(filepath);
        }

        /// <summary>
        /// Sets local modify date. Ignores empty paths.
        /// </summary>
        public static void SetLocalModifyDate(string filepath, DateTime modifyDate)
        {
            // Whitespace-only paths are skipped as well as empty ones.
            if (string.IsNullOrWhiteSpace(filepath))
                return;
            File.SetLastWriteTimeUtc(filepath, modifyDate);
        }

        /// <summary>
        /// Read radius csv file, convert it to cyriria csv file format and overwrite input file.
        /// </summary>
        /// <param name="sourceFilePath">Radius csv file path</param>
        public static void ConvertRadiusListToAutocompleteList(string sourceFilePath)
        {
            HandleConvertFile(sourceFilePath, ConvertRadiusListToAutocompleteList);
        }

        /// <summary>
        /// Read radius csv file, convert it to cyriria csv file format.
        /// </summary>
        /// <param name="radiusCsvPath">Radius csv file path</param>
        /// <param name="destPath">Destination csv file path</param>
        public static void ConvertRadiusListToAutocompleteList(string radiusCsvPath, string destPath)
        {
            if (string.IsNullOrEmpty(radiusCsvPath))
                throw new ArgumentNullException(nameof(radiusCsvPath));
            if (string.IsNullOrEmpty(destPath))
                throw new ArgumentNullException(nameof(destPath));

            // Read before exporting, because the export rewrites files. Restoring this time on the
            // output keeps the timestamp comparison with the remote file valid.
            DateTime modifyDate = GetLocalModifyDate(radiusCsvPath);

            var db = new TireArticleDB();
            db.ImportRadiusCsv(radiusCsvPath);
            db.Export(destPath);

            SetLocalModifyDate(destPath, modifyDate);
        }

        /// <summary>
        /// Read caltazo csv file, convert it to cyriria csv file format and overwrite input file.
        /// </summary>
        /// <param name="sourceFilePath">CaltaZo csv file path</param>
        public static void ConvertCaltaZoListToAutocompleteList(string sourceFilePath)
        {
            HandleConvertFile(sourceFilePath, ConvertCaltaZoListToAutocompleteList);
        }

        /// <summary>
        /// Read caltazo csv file, convert it to cyriria csv file format.
        /// </summary>
        /// <param name="sourceFilePath">CaltaZo csv file path</param>
        /// <param name="destPath">Destination csv file path</param>
        public static void ConvertCaltaZoListToAutocompleteList(string sourceFilePath, string destPath)
        {
            if (string.IsNullOrEmpty(sourceFilePath))
                throw new ArgumentNullException(nameof(sourceFilePath));
            if (string.IsNullOrEmpty(destPath))
                throw new ArgumentNullException(nameof(destPath));

            DateTime modifyDate = GetLocalModifyDate(sourceFilePath);

            var db = new TireArticleDB();
            // CaltaZo files are read with a semicolon separator.
            db.ImportTyreProCsv(sourceFilePath, ";");
            db.Export(destPath);

            SetLocalModifyDate(destPath, modifyDate);
        }

        /// <summary>
        /// Read lorlenia csv file, convert it to cyriria csv file format and overwrite input file.
        /// </summary>
        /// <param name="sourceFilePath">Lorlenia csv file path</param>
        public static void ConvertLorleniaListToAutocompleteList(string sourceFilePath)
        {
            HandleConvertFile(sourceFilePath, ConvertLorleniaListToAutocompleteList);
        }

        /// <summary>
        /// Read lorlenia csv file, convert it to cyriria csv file format.
        /// </summary>
        /// <param name="sourceFilePath">Lorlenia csv file path</param>
        /// <param name="destPath">Destination csv file path</param>
        public static void ConvertLorleniaListToAutocompleteList(string sourceFilePath, string destPath)
        {
            ArgumentException.ThrowIfNullOrEmpty(sourceFilePath);
            ArgumentException.ThrowIfNullOrEmpty(destPath);

            DateTime modifyDate = GetLocalModifyDate(sourceFilePath);

            var db = new TireArticleDB();
            // Lorlenia files are read with a semicolon separator, passed as a char here.
            db.ImportLorleniaCsv(sourceFilePath, ';');
            db.Export(destPath);

            SetLocalModifyDate(destPath, modifyDate);
        }


        /// <summary>
        /// Handles a temporary file. Convert action input is (sourceFile, resultTmpFile);
        /// Try to move new convertet file to sourceFilePath. Messes with modify time.
        /// </summary>
        private static void HandleConvertFile(string sourceFilePath, Action<string, string> convertAction)
        {
            ArgumentException.ThrowIfNullOrEmpty(sourceFilePath);

            // Appending the source file name to a unique temp name gives the converter a distinct
            // output path that still ends in the source's extension.
            string tmpPath = Path.GetTempFileName() + Path.GetFileName(sourceFilePath);
            try
            {
                convertAction.Invoke(sourceFilePath, tmpPath);
                // Replaces the supplier file in place with the program's own format, so later
                // reads of the local path see converted data.
                File.Move(tmpPath, sourceFilePath, true);
            }
            catch
            {
                // Cleanup errors are swallowed so that the rethrow carries the original conversion
                // failure.
                try { File.Delete(tmpPath); } catch { }
                throw;
            }
        }

        protected FtpBase GetFtpConnection()
        {
            // Only needed for FTP paths. Local folder sources work without FtpConnection being
            // set.
            return FtpConnection ?? throw new Exception(ErrorStrings.NO_FTP_SPECIFIED);
        }

        private bool DownloadFileFromFtp(Uri srcFtpPath, string destFilePath, bool showRetryMsg)
            => TsProjectExporter.DownloadFileFromFtp(GetFtpConnection(), srcFtpPath, destFilePath, showRetryMsg);

        #endregion
    }
}
