/*
 * Downloads an update package over HTTP, installs it through a generated batch script, and cleans
 * up afterwards. DownloadUpdateAsync streams the file into a temp folder, reporting progress on a
 * StatusToken, then moves it into UpdateDirectory and records it in UpdateFile. StartInstallUpdate
 * takes UpdateFile, which is either an installer exe or a zip that is extracted to find
 * install.exe or setup.exe. It then fills the UpdateInstaller resource template with the
 * installer, app and log paths, writes it as a batch file and starts it. CleanUpUpdate clears
 * UpdateFile and deletes files and empty subfolders under UpdateDirectory.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using LANNELIO.Properties;
using Tirescan.Forms;

namespace LANNELIO
{
    public class SoftwareUpdater
    {
        //
        // Properties
        //

        public string UpdateDirectory { get; }
        /// <summary>
        /// Set only after a download has been fully moved into UpdateDirectory. It is cleared when
        /// a new download starts and by CleanUpUpdate.
        /// </summary>
        public string UpdateFile { get; private set; } = null;

        public bool IsUpdateFileAvailable => !string.IsNullOrEmpty(UpdateFile);

        /// <summary>
        /// A downloaded but not yet cleaned-up file counts as in progress, even when no download or
        /// install is running.
        /// </summary>
        public bool IsUpdateInProgress => IsDownloading || IsUpdateFileAvailable || IsInstalling;

        public bool IsDownloading { get; private set; } = false;

        public bool IsInstalling { get; private set; } = false;

        /// <summary>
        /// Held only while DownloadUpdateAsync runs, so AbortDownload can cancel it.
        /// </summary>
        private StatusToken downloadStatusToken;

        //
        // Constructor
        //

        public SoftwareUpdater(string updateDirectory)
        {
            // Only a blank path is rejected here. The directory is created when it is first
            // needed.
            if (string.IsNullOrWhiteSpace(updateDirectory))
                throw new DirectoryNotFoundException("Update directory is invalid.");

            UpdateDirectory = updateDirectory;
        }

        //
        // Methods
        //

        public async Task<bool> DownloadUpdateAsync(Uri url, StatusToken statusToken)
        {
            if (url is null)
                throw new ArgumentNullException(nameof(url));

            // A fresh token lets the progress updates below run without null checks, though no
            // caller can cancel it.
            if (statusToken is null)
                statusToken = new StatusToken();

            try
            {
                // Cleared first so that a failed or aborted download does not leave an earlier
                // file reported as available.
                UpdateFile = null;

                downloadStatusToken = statusToken;

                IsDownloading = true;

                //file path
                var fileName = Path.GetFileName(url.LocalPath);
                // The file lands in a temp folder first, so UpdateDirectory only ever receives a
                // completely downloaded file.
                var tempDirPath = $"{ApplicationPaths.GetTempPath(true)}Update\\";
                Directory.CreateDirectory(tempDirPath);
                var tempFilePath = Path.Combine(tempDirPath, fileName);

                using (var client = new HttpClient())
                {
                    // User info such as "user:pass" in the URL becomes a Basic authorization
                    // header holding its Base64 form.
                    if (!string.IsNullOrEmpty(url.UserInfo))
                    {
                        var authString = Convert.ToBase64String(Encoding.UTF8.GetBytes(url.UserInfo));
                        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", authString);
                    }

                    // Download
                    var response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead);

                    try
                    {
                        // A non-success status is logged, and the method returns false without
                        // creating a file.
                        response.EnsureSuccessStatusCode();
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(ex, "Failed to download update file with error.", ELogType.Error);
                        return false;
                    }

                    statusToken.StatusText = Strings.UpdateIsDownloading;

                    var buffer = new byte[81920];
                    // ContentLength is null when the server sends no length. In that case no
                    // percentage or size text is shown.
                    var totalBytes = response.Content.Headers.ContentLength;

                    using (Stream contentStream = await response.Content.ReadAsStreamAsync())
                    using (var fileStream = new FileStream(tempFilePath, FileMode.Create, FileAccess.Write, FileShare.None, buffer.Length, true))
                    {
                        long totalRead = 0;
                        int bytesRead;
                        // Cancelling the token can make ReadAsync or WriteAsync throw. The
                        // exception then leaves the method through the finally block.
                        while ((bytesRead = await contentStream.ReadAsync(buffer, 0, buffer.Length, statusToken.CancellationToken)) > 0)
                        {
                            await fileStream.WriteAsync(buffer, 0, bytesRead, statusToken.CancellationToken);
                            totalRead += bytesRead;

                            if (totalBytes.HasValue)
                            {
                                // Rounding up means any started download shows at least 1%. For
                                // example, 150,000 of 1,000,000 bytes gives 15.
                                statusToken.ProgressPercentage = (int)Math.Ceiling((double)totalRead / totalBytes.Value * 100.0);
                                statusToken.StatusText = $"{Strings.UpdateIsDownloading} - {StorageManager.CreateSpaceString(totalRead)}/{StorageManager.CreateSpaceString(totalBytes.Value)}";
                            }
                        }
                    }
                }

                // If cancellation is seen here without an exception, the partial temp file is left
                // in place and false is returned.
                if (statusToken.IsCancellationRequested)
                    return false;

                // Verschiebe die temporäre Datei
                if (!Directory.Exists(UpdateDirectory))
                    Directory.CreateDirectory(UpdateDirectory);

                var updatePath = Path.Combine(UpdateDirectory, fileName);
                // Any older copy with the same name is deleted first, because File.Move fails when
                // the destination exists.
                File.Delete(updatePath);
                File.Move(tempFilePath, updatePath);

                UpdateFile = updatePath;
                return true;
            }
            finally
            {
                // Runs on success, failure and exceptions, so IsDownloading never stays true after
                // the method ends.
                downloadStatusToken = null;

                IsDownloading = false;
            }
        }

        /// <summary>
        /// Returns false when no download is running. Cancellation exceptions raised by Cancel are
        /// swallowed and still return true, while other exceptions propagate.
        /// </summary>
        public bool AbortDownload()
        {
            try
            {
                if (downloadStatusToken is null)
                    return false;

                downloadStatusToken.Cancel();
            }
            catch (Exception ex) when (ex.IsOperationCanceledException())
            { }

            return true;
        }

        public async Task<bool> StartInstallUpdate(string startupAppExePath)
        {
            // Works on a local copy so the extracted folder can replace it without changing
            // UpdateFile.
            var updatePath = UpdateFile;

            if (string.IsNullOrEmpty(updatePath))
                throw new Exception(ErrorStrings.NO_UPDATE_AVAILABLE);

            try
            {
                IsInstalling = true;

                // An exe needs no preparation and is picked up below as the installer itself.
                if (updatePath.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
                {
                    // Wenn es bereits ein Installer ist
                }
                else if (IsZipFile(updatePath))
                {
                    // .zip File -> install.exe aus diesem Zip entpacken/öffnen
                    var extractPath = Path.Combine(Path.GetDirectoryName(updatePath) ?? string.Empty, Path.GetFileNameWithoutExtension(updatePath) + "_extracted");

                    // Vorher alten Stand löschen
                    if (Directory.Exists(extractPath))
                        Directory.Delete(extractPath, true);
                    else
                        Directory.CreateDirectory(extractPath);

                    // Erst entpacken
                    await Task.Run(() => ZipFile.ExtractToDirectory(updatePath, extractPath));

                    // Update Path gleich extract path setzen, damit im nächsten suchen nach Installer geschaut wird.
                    updatePath = extractPath;
                }
                else
                {
                    throw new NotImplementedException(ErrorStrings.UPDATE_FORMAT_INVALID);
                }

                string installerPath = null;

                // Only the top level of the extracted folder is searched, with install.exe taking
                // priority over setup.exe.
                if (Directory.Exists(updatePath))
                {
                    // install.exe oder setup.exe finden
                    var installerFilepath = Path.Combine(updatePath, "install.exe");
                    var setupFilepath = Path.Combine(updatePath, "setup.exe");

                    if (File.Exists(installerFilepath))
                        installerPath = installerFilepath;
                    else if (File.Exists(setupFilepath))
                        installerPath = setupFilepath;
                }
                else if (File.Exists(updatePath))
                {
                    installerPath = updatePath;
                }

                // Wenn evtl noch kein install exe gefunden ist, gib Fehlermeldung aus
                if (!File.Exists(installerPath))
                    throw new FileNotFoundException(ErrorStrings.INSTALL_FILE_NOT_FOUND);

                Logger.Log($"Starting update: \"{installerPath}\".", ELogType.Info);

                // Installer starten
                try
                {
                    // Log-Datei für Installer (wird in .bat Datei angegeben)
                    var logPath = Path.Combine(UpdateDirectory, "install.log");

                    // If install.log cannot be created, for example while another process holds
                    // it, install1.log, install2.log and so on are tried until one can be created.
                    var counter = 1;

                    while (true)
                    {
                        try
                        {
                            File.Create(logPath)?.Dispose();
                            break;
                        }
                        catch (Exception)
                        {
                            logPath = Path.Combine(UpdateDirectory, $"install{counter++}.log");
                        }
                    }

                    // The template's placeholders are filled by plain text replacement, so paths
                    // are inserted exactly as given.
                    var content = Resources.UpdateInstaller;

                    content = content.Replace("{INSTALLER_PATH}", installerPath);
                    content = content.Replace("{APP_PATH}", startupAppExePath);
                    content = content.Replace("{LOG_FILE}", logPath);

                    // Bat Datei erstellen
                    var batchFile = Path.Combine(UpdateDirectory, "UpdateInstaller.bat");
                    // The batch file is overwritten on every install.
                    File.WriteAllText(batchFile, content);

                    // Process
                    Process.Start(new ProcessStartInfo(batchFile)
                    {
                        UseShellExecute = false,
                        CreateNoWindow = true,
                    });

                    // True means only that the script was started, not that installation
                    // succeeded.
                    return true;
                }
                catch (Exception ex)
                {
                    // Failures are logged here and still rethrown to the caller.
                    Logger.Log(ex, "Error while update.", ELogType.Error);
                    throw;
                }
            }
            finally
            {
                // IsInstalling is reset as soon as the script starts or an error occurs, so it
                // covers preparation only.
                IsInstalling = false;
            }
        }

        /// <summary>
        /// Errors are logged, not thrown. UpdateFile is cleared only when the directory exists.
        /// </summary>
        public void CleanUpUpdate(bool cleanAll = false)
        {
            // Aufräumen
            try
            {
                if (Directory.Exists(UpdateDirectory))
                {
                    Logger.Log($"Update files are cleaned up at \"{UpdateDirectory}\".", ELogType.Info);
                    UpdateFile = null;
                    CleanupFiles(UpdateDirectory, cleanAll);
                    DeleteEmptyDirectories(UpdateDirectory);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, $"Failed to clean up Update Files at \"{UpdateDirectory}\".", ELogType.Error);
            }
        }

        private static void CleanupFiles(string path, bool cleanAll)
        {
            // cleanup files
            foreach (var file in Directory.GetFiles(path))
            {
                // Log files are kept unless cleanAll is set, so installer logs survive a normal
                // cleanup.
                if (cleanAll || !file.EndsWith(".log"))
                    File.Delete(file);
            }

            // cleanup sub directory files
            foreach (var dir in Directory.GetDirectories(path))
                CleanupFiles(dir, cleanAll);
        }

        /// <summary>
        /// Works bottom-up, so folders emptied by deleting their children are removed too. The root
        /// folder itself is always kept.
        /// </summary>
        private static void DeleteEmptyDirectories(string path)
        {
            foreach (var subDir in Directory.GetDirectories(path))
            {
                DeleteEmptyDirectories(subDir);

                if (Directory.GetFiles(subDir).Length == 0 && Directory.GetDirectories(subDir).Length == 0)
                    Directory.Delete(subDir);
            }
        }

        /// <summary>
        /// Returns true for a path ending in ".zip" (case-sensitive) without opening the file.
        /// Otherwise it compares the first four bytes with the ZIP format's signatures.
        /// </summary>
        public static bool IsZipFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
                return false;

            if (filePath.EndsWith(".zip"))
                return true;

            var zipHeader = new byte[4];

            // A missing file makes FileStream throw here.
            using (var fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                fs.Read(zipHeader, 0, 4);
            }

            // A file shorter than four bytes leaves zeros in the unread positions and yields
            // false.
            return zipHeader[0] == 0x50 && zipHeader[1] == 0x4B &&
                   (zipHeader[2] == 0x03 || zipHeader[2] == 0x05 || zipHeader[2] == 0x07) &&
                   (zipHeader[3] == 0x04 || zipHeader[3] == 0x06 || zipHeader[3] == 0x08);
        }
    }
}
