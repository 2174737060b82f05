/*
 * Exports one map project as a folder of files and can then copy that folder to a network share or
 * an FTP server. ExportFiles first writes everything locally, in a fixed order: vehicle photos,
 * then per-tire photos with tread-rating and false-color images, then the PDF printout, the
 * project file, the XML and a hidden DONE marker. For FTP targets that local folder is a temporary
 * staging directory. Each written file is recorded in the ExportInfo, so if a call fails or is
 * cancelled, a later call with the same ExportInfo skips finished stages and finished files.
 * ExportFilesToRemoteDirectory then creates the remote folders, uploads each outstanding file and
 * can compare sizes. It sends DONE last. ExportSingleFileTo and UploadFileToFtp wrap each write in
 * a retry dialog. The FTP helpers use the FtpServer property, or a server created for the target
 * URI when that property does not cover it.
 */
using Cyotek.Windows.Forms;
using LANNELIO;
using LANNELIO.Database;
using LANNELIO.IO;
using Microsoft.Win32.SafeHandles;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Forms;
using Tirescan.Gui.Properties;
using Path = System.IO.Path;

namespace Tirescan.Gui;

/// <summary>
/// Provides methods to export a project as GUF file.
/// </summary>
public class TsProjectExporter
{
    /// <summary>
    /// Answer to the overwrite question, which ExportFiles turns into its result: ContinueExport
    /// goes on with the export, SkipExport returns Skipped and Abort returns Aborted.
    /// </summary>
    public enum ExistingRemoteExportDirectoryDecision
    {
        ContinueExport,
        SkipExport,
        Abort
    }

    /// <summary>
    /// Null only when the parameterless constructor was used; ExportFiles and the instance
    /// ExportXml then throw InvalidOperationException. The constructor is the only place that sets
    /// it.
    /// </summary>
    public IMapProject? Project { get; }

    /// <summary>
    /// Gets or sets which export version should be used.
    /// When value is below 1, the newest is always used.
    /// </summary>
    public int ExportVersion
    {
        // Any stored value below 1, including the default 0, falls back to the newest major
        // version. For example, 0 reads as Exporter.NewestVersion.Major and 2 reads as 2. The
        // version chooses the vehicle image suffix and the tire folder naming.
        get => _exportVersion < 1 ? Exporter.NewestVersion.Major : _exportVersion;
        set => _exportVersion = value;
    }

    /// <summary>
    /// Gets or sets whether the sizes of the remote files are checked after the upload.
    /// </summary>
    public bool CheckRemoteFileSizesAfterExport
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets whether the FTP connection should be closed after file upload completed.
    /// </summary>
    public bool CloseConnectionAfterExport
    {
        get;
        set;
    }

    /// <summary>
    /// Gets the file extension for TireScan projects.
    /// </summary>
    public static string TiscExtension => Settings.Default.CompressGuf ? ".tiscz" : ".tisc";

    /// <summary>
    /// Gets or sets the FTP server.
    /// </summary>
    public FtpBase? FtpServer { get; set; }

    /// <summary>
    /// Raw value written by the ExportVersion setter; it is read only through that getter, which
    /// replaces values below 1.
    /// </summary>
    private int _exportVersion;

    /// <summary>
    /// The tire tasks render their images one at a time: Mono's GDI+ (libgdiplus) corrupts its memory when
    /// several threads draw at once.
    /// </summary>
    private static readonly object renderLock = new();

    /// <summary>
    /// Gets or sets whether the export was already initiated and the user confirmed to overwrite the previous export.
    /// </summary>
    public bool ExportAlreadyInitiated { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="TsProjectExporter"/> class.
    /// </summary>
    public TsProjectExporter()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TsProjectExporter"/> class.
    /// </summary>
    /// <param name="project">The <see cref="Project"/> that should be exported.</param>
    public TsProjectExporter(IMapProject project) : this()
    {
        Project = project;
    }

    /// <summary>
    /// Exports the project to the specified local directory or FTP server.
    /// </summary>
    /// <param name="targetDirectory">The local target directory or the FTP server or network share.</param>
    /// <param name="exportInfo">The export information which is used to store information of previous export attempts.
    /// When an error occurs during the export, the method can be called again and continue exporting. This
    /// information is stored in the <paramref name="exportInfo"/>.</param>
    /// <param name="settings">A <see cref="ProjectExportSettings"/> object that is used to store settings that are
    /// used to control the export.</param>
    /// <param name="statusToken">Optional. An object that represents the current status of the export.</param>
    /// <returns>The result of the export.</returns>
    public EExportResult ExportFiles(string targetDirectory, ExportInfo exportInfo,
        ProjectExportSettings settings, StatusToken? statusToken)
    {
        // Check input
        if (string.IsNullOrWhiteSpace(targetDirectory))
            throw new Exception(ErrorStrings.EXPORT_PATH_NOT_SET);
        ArgumentNullException.ThrowIfNull(exportInfo, nameof(exportInfo));

        // The project is read once so the whole export works on one instance. tireMapProject is
        // null for other project types, which records an empty vehicle image list and skips the
        // XML stage.
        IMapProject project = Project ?? throw new InvalidOperationException("Project is empty.");
        TireMapProject? tireMapProject = project as TireMapProject;

        // With a token created here nobody outside can cancel, but failing stages still call
        // Cancel on it, so the finally block can log the abort.
        statusToken ??= new StatusToken();

        // A trailing separator is required because every file path below is built by plain string
        // concatenation; for example "C:\out" becomes "C:\out\", so adding "ABC.pdf" gives
        // "C:\out\ABC.pdf".
        targetDirectory = ApplicationPaths.AddDirSlash(targetDirectory);

        // Check if path is an FTP path
        bool isFtpExport = LANNELIO.IO.Path.IsAnFtpPath(targetDirectory);
        FtpBase? ftpServer = null;
        // For FTP targets the server is resolved before any file is written, so a missing server
        // fails the export early. GetFtpServer throws when it finds none.
        if (isFtpExport)
            ftpServer = GetFtpServer(targetDirectory);

        // The project Id becomes the export id; every file name below starts with exportId, which
        // is read back from DirectoryName.
        exportInfo.DirectoryName = project.Id;
        string? localDirectory = exportInfo.GetLocalPath();
        // When the ExportInfo holds no local path from an earlier attempt, an FTP export stages
        // its files in a new temporary path. That path is stored on exportInfo so a repeated call
        // finds the files already written. A local export writes straight into the target folder.
        if (string.IsNullOrEmpty(localDirectory))
        {
            if (isFtpExport)
            {
                localDirectory = ApplicationPaths.CreateTempfilepath();
                exportInfo.LocalDirectory = localDirectory;
            }
            else
                localDirectory = targetDirectory;
        }

        Logger.Log($"Export initiated \"{exportInfo.DirectoryName}\"");
        try
        {
            if (string.IsNullOrEmpty(localDirectory))
                throw new Exception("Destination directory \"" + localDirectory + "\" is not valid.");

            // Check disk space
            long freeSpaceBytes = StorageManager.GetDriveFreeSpace(localDirectory);
            // A free-space value of -1 is treated as unknown and not checked; only a known value
            // below MinimumFreeSpaceBytes throws DiskSpaceException.
            if (freeSpaceBytes > -1 && freeSpaceBytes < Settings.Default.MinimumFreeSpaceBytes)
                throw new DiskSpaceException(
                    string.Format(ErrorStrings.NOT_ENOUGH_FREE_SPACE_X0_ON_DRIVE_X1,
                    StorageManager.CreateSpaceString(freeSpaceBytes),
                    System.IO.Path.GetPathRoot(localDirectory)));
            // The target drive is checked on its own only when files are staged somewhere else,
            // such as the temporary folder of an FTP export.
            if (targetDirectory != localDirectory)
            {
                freeSpaceBytes = StorageManager.GetDriveFreeSpace(targetDirectory);
                if (freeSpaceBytes > -1 && freeSpaceBytes < Settings.Default.MinimumFreeSpaceBytes)
                    throw new DiskSpaceException(
                        string.Format(ErrorStrings.NOT_ENOUGH_FREE_SPACE_X0_ON_DRIVE_X1,
                        StorageManager.CreateSpaceString(freeSpaceBytes),
                        System.IO.Path.GetPathRoot(targetDirectory)));
            }

            // Make dir name valid
            localDirectory = ApplicationPaths.AddDirSlash(localDirectory);

            Controller controller = Controller.Instance;
            int exportVersion = ExportVersion;
            // Recorded even for a local export, where it equals localDirectory; that equality
            // later makes the remote copy step be skipped.
            exportInfo.RemoteDirectory = targetDirectory;
            string exportId = exportInfo.DirectoryName;
            statusToken.StatusText =
                $"{Strings.Exporting} \"{exportId}\"{(isFtpExport ? " " + Strings.ToFtp : "")}";

            // Prompt user if remote directory already exists
            if (!ExportAlreadyInitiated && exportInfo.HasAnyRemoteFile)
            {
                // The overwrite question is asked only on the first call of this instance and only
                // when some file is meant for the remote side; a repeated call after an error
                // skips it because ExportAlreadyInitiated is already true.
                var dirDecision = HandleExistingRemoteExportDirectory(targetDirectory, ftpServer, exportInfo,
                    settings);
                // ContinueExport has no case and falls through to the export.
                switch (dirDecision)
                {
                    case ExistingRemoteExportDirectoryDecision.SkipExport:
                        return EExportResult.Skipped;
                    case ExistingRemoteExportDirectoryDecision.Abort:
                        return EExportResult.Aborted;
                }
            }
            // Set before any file is written, so a call repeated after a failure resumes without
            // asking about the existing folder again.
            ExportAlreadyInitiated = true;
            
            var totalWatch = Stopwatch.StartNew();
            var stopWatch = new Stopwatch();

            // Create target directory
            Directory.CreateDirectory(localDirectory);

            // Cancellation is checked between every stage. Returning here leaves the ExportInfo
            // states as they are, so a later call continues where this one stopped.
            if (statusToken.IsCancellationRequested)
                return EExportResult.Aborted;

            //
            // Export vehicle images
            //
            if (!exportInfo.VehicleImages.IsFinished)
            {
                if (tireMapProject is not null && tireMapProject.Pictures.Count > 0)
                {
                    stopWatch.Restart();
                    // Export versions 1 and 2 name vehicle images "_capture.jpg"; version 3 and
                    // later use "_vehicle.jpg".
                    var filenameSuffix = exportVersion < 3 ? "_capture.jpg" : "_vehicle.jpg";
                    for (var i = 0; i < tireMapProject.Pictures.Count; i++)
                    {
                        // The first picture gets no number and later ones get a 1-based "_(n)".
                        // For example, Id "ABC" with three pictures in version 3 gives
                        // ABC_vehicle.jpg, ABC_(2)_vehicle.jpg and ABC_(3)_vehicle.jpg.
                        string vehicleImageRelPath =
                            exportId + (i > 0 ? $"_({i + 1})" : "") + filenameSuffix;
                        var vimage = exportInfo.VehicleImages.AddFile(vehicleImageRelPath);
                        // On a repeated export, an element already marked saved is skipped, so
                        // only images missing from an earlier attempt are written again.
                        if (vimage.IsSaved)
                            continue;

                        var absolutePicturePath = localDirectory + vehicleImageRelPath;
                        // False here means the user declined to retry after an error; with
                        // AllowRetry off, the exception propagates out of ExportFiles instead.
                        if (!ExportSingleFileTo(
                            absolutePicturePath,
                            () => Exporter.ExportImage(
                                absolutePicturePath,
                                tireMapProject.Pictures[i],
                                ImageFormat.Jpeg,
                                Settings.Default.PhotoQuality),
                            settings.AllowRetry))
                        {
                            // Cancelling the token marks the whole export as aborted, and the
                            // finally block logs it.
                            statusToken.Cancel();
                            return EExportResult.Aborted;
                        }
                        // Storing the local path is what the remote step later reads to find the
                        // file to copy.
                        vimage.ExportedLocalFilePath = absolutePicturePath;
                    }
                    stopWatch.Stop();
                    Logger.Log($"Vehicle images saved in {stopWatch.ElapsedMilliseconds:n0} ms", ELogType.Debug);
                }
                else
                {
                    // An empty list records that this export has no vehicle images to copy.
                    exportInfo.VehicleImages.Files = new FileExportElement[0];
                }
            }
            
            if (statusToken.IsCancellationRequested)
                return EExportResult.Aborted;

            // 
            // Tire photos
            //
            if (!exportInfo.TireExports.IsFinished)
            {
                stopWatch.Restart();
                // Only TireMap entries of the project are exported, in the order given by
                // GetAllMapsAscending; other map types are ignored.
                IEnumerable<TireMap> tiresToExport = project.GetAllMapsAscending().OfType<TireMap>();
                var tireExportTasks = new List<Task<bool>>();
                foreach (var tire in tiresToExport)
                {
                    // Each tire contributes its primary map plus all its segments, and every one
                    // of them gets its own task and file names.
                    var tireMaps = tire.GetAllSegmentsIncludePrimary();
                    for (var tireIndex = 0; tireIndex < tireMaps.Length; tireIndex++)
                    {
                        BaseTireMap baseTire = tireMaps[tireIndex];
                        var tireExportCollection = exportInfo.TireExports;

                        TireExportInfo? tireExportInfo = tireExportCollection.TireExportInfos[baseTire];
                        // Tire maps without an entry in TireExportInfos, or with a null entry, are
                        // left out of the export.
                        if (!tireExportCollection.TireExportInfos.TryGetValue(baseTire,
                            out tireExportInfo) || tireExportInfo is null)
                            continue;

                        string filenameSuffix = "";
                        // Segments get a "_(segmentN)" suffix with their 1-based position in the
                        // parent; for example, the second segment gives "_(segment2)". The primary
                        // map has no suffix.
                        if (baseTire is TireMapSegment segment)
                            filenameSuffix = "_(segment" + (segment.ParentTire.IndexOfTireSegment(segment) + 1) + ")";

                        // One task per tire map runs on the thread pool. baseTire, tireExportInfo
                        // and filenameSuffix are declared inside the loop, so each task captures
                        // its own values. Rendering inside the tasks is serialised by renderLock.
                        tireExportTasks.Add(Task.Run(() =>
                        {
                            var tirePos = baseTire.GetLocation();
                            string tireDir;
                            // Folder choice: spare tires use "SpareTireN", valid positions use the
                            // axle name from CreateTireDirectoryName, and anything else uses
                            // "TireN" from the 1-based project index; for example, index 0 gives
                            // "Tire1\".
                            if (tirePos.IsSpareTire)
                            {
                                tireDir = $"SpareTire{baseTire.GetSpareTireNumber()}{Path.DirectorySeparatorChar}";
                            }
                            else if (tirePos.IsValidTirePos)
                            {
                                tireDir = CreateTireDirectoryName(tirePos, exportVersion);
                            }
                            else
                            {
                                var tireIdx = project.GetIndexOf(baseTire);
                                // Thrown inside the task, so it reaches ExportFiles only when the
                                // waiting loop reads the task's Result, wrapped in an
                                // AggregateException.
                                if (tireIdx < 0)
                                    throw new Exception("No tire position found.");
                                tireDir = "Tire" + (tireIdx + 1) + Path.DirectorySeparatorChar;
                            }

                            var absTireDir = localDirectory + tireDir;

                            // Photos, rating image and false-color image each have their own
                            // finished flag, so a repeated export redoes only the parts that are
                            // missing.
                            if (!tireExportInfo.TirePhotosExport.IsFinished)
                            {
                                //
                                // Export tire images
                                //
                                if (baseTire.Pictures.Count > 0)
                                {
                                    Directory.CreateDirectory(absTireDir);
                                    var extension = ".jpg";
                                    for (int picIndex = 0; picIndex < baseTire.Pictures.Count; picIndex++)
                                    {
                                        // For example, tireDir "Tire1\", Id "ABC", no segment and
                                        // the second picture give "Tire1\ABC_capture_(2).jpg". The
                                        // relative path keeps the tire folder, which the remote
                                        // step uses to create subfolders.
                                        string capturedFilenameRelPath =
                                            tireDir + exportId + "_capture" + filenameSuffix +
                                            (picIndex > 0 ? $"_({picIndex + 1})" : "") + extension;
                                        string capturedFilenameAbsPath =
                                            localDirectory + capturedFilenameRelPath;
                                        var picExport =
                                            tireExportInfo.TirePhotosExport.AddFile(capturedFilenameRelPath);

                                        // Handle export restart, create export for previously exported files too
                                        if (picExport.IsSaved)
                                            continue;

                                        if (!ExportSingleFileTo(capturedFilenameAbsPath,
                                            () => Exporter.ExportImage(capturedFilenameAbsPath,
                                                baseTire.Pictures[picIndex],
                                                ImageFormat.Jpeg, Settings.Default.PhotoQuality),
                                            settings.AllowRetry))
                                        {
                                            statusToken.Cancel();
                                            // A false task result makes the waiting loop below
                                            // return Aborted.
                                            return false;
                                        }

                                        picExport.ExportedLocalFilePath = capturedFilenameAbsPath;
                                    }
                                }
                                else
                                {
                                    tireExportInfo.TirePhotosExport.Files = new FileExportElement[0];
                                }
                            }

                            if (!tireExportInfo.RatingImageExport.IsFinished)
                            {
                                //
                                // Export TreadRating
                                //
                                bool exported = false;
                                var ratingFilenameRelPath = tireDir + exportId + "_rating" + filenameSuffix + ".jpg";
                                var absoluteFilepath = localDirectory + ratingFilenameRelPath;
                                if (!ExportSingleFileTo(
                                    absoluteFilepath,
                                    () => { lock (renderLock) exported =
                                        controller.ExportTreadRatingImage(absoluteFilepath, baseTire,
                                            ImageFormat.Jpeg, settings.TreadDepthImageShowInnerOuterSides); },
                                    settings.AllowRetry))
                                {
                                    statusToken.Cancel();
                                    return false;
                                }

                                // An empty relative path is stored when no image was produced, so
                                // the remote copy has nothing to send for this element.
                                tireExportInfo.RatingImageExport.TargetRelativePath =
                                    exported ? ratingFilenameRelPath : "";

                                tireExportInfo.RatingImageExport.ExportedLocalFilePath =
                                    exported ? absoluteFilepath : "";
                            }

                            if (!tireExportInfo.FalseColorImageExport.IsFinished)
                            {
                                //
                                // Export FalseColor
                                //
                                bool exported = false;
                                var falseColorFilenameRelPath = tireDir + exportId + "_falsecolor" + filenameSuffix +
                                                                ".jpg";
                                var absoluteFilepath = localDirectory + falseColorFilenameRelPath;
                                if (!ExportSingleFileTo(
                                    absoluteFilepath,
                                    () => { lock (renderLock) exported = controller.ExportMapColorImage(absoluteFilepath,
                                        (RasteredMap)baseTire, ImageFormat.Jpeg); },
                                    settings.AllowRetry))
                                {
                                    statusToken.Cancel();
                                    return false;
                                }

                                tireExportInfo.FalseColorImageExport.TargetRelativePath =
                                    exported ? falseColorFilenameRelPath : "";
                                tireExportInfo.FalseColorImageExport.ExportedLocalFilePath =
                                    exported ? absoluteFilepath : "";
                            }

                            // Marked saved only after all three parts succeeded; any earlier
                            // return false leaves this tire unsaved for the next attempt.
                            tireExportInfo.IsSaved = true;
                            return true;
                        }));
                    }
                }

                // Tasks are waited on in creation order, and the first false result returns
                // Aborted while later tasks may still be running. Reading Result blocks until the
                // task ends, and rethrows a task's exception as an AggregateException.
                foreach (Task<bool> tireExportTask in tireExportTasks)
                {
                    tireExportTask.Wait(20000);
                    if (tireExportTask.Result == false)
                        return EExportResult.Aborted;
                }

                stopWatch.Stop();
                Logger.Log($"Tire data saved in {stopWatch.ElapsedMilliseconds:n0} ms", ELogType.Debug);
            }

            if (statusToken.IsCancellationRequested)
                return EExportResult.Aborted;

            //
            // Export printout
            //
            if (!exportInfo.ProtocolFile.IsFinished)
            {
                stopWatch.Restart();
                var protocolAbsFilepath = "";
                // When no printout is supported, the local path is recorded as "" and
                // TargetRelativePath is left unchanged, so this stage still counts as handled.
                if (controller.IsPrintoutSupported(project))
                {
                    var protocolFilenameRelPath = exportId + ".pdf";
                    protocolAbsFilepath = localDirectory + protocolFilenameRelPath;
                    exportInfo.ProtocolFile.TargetRelativePath = protocolFilenameRelPath;
                    if (!SavePrintoutTo(project, protocolAbsFilepath, settings.AllowRetry))
                    {
                        statusToken.Cancel();
                        return EExportResult.Aborted;
                    }
                }

                exportInfo.ProtocolFile.ExportedLocalFilePath = protocolAbsFilepath;
                stopWatch.Stop();
                Logger.Log($"Protocol saved in {stopWatch.ElapsedMilliseconds:n0} ms", ELogType.Debug);
            }

            if (statusToken.IsCancellationRequested)
                return EExportResult.Aborted;

            //
            // Export project file
            //
            if (!exportInfo.ProjectFile.IsFinished)
            {
                stopWatch.Restart();
                // The extension is read at this moment from the CompressGuf setting: ".tiscz" when
                // it is on, ".tisc" otherwise.
                var projectFilenameRelPath = exportId + TiscExtension;
                var projectFilenameAbsPath = localDirectory + projectFilenameRelPath;
                exportInfo.ProjectFile.TargetRelativePath = projectFilenameRelPath;
                if (!SaveProjectTo(project, projectFilenameAbsPath, settings.AllowRetry))
                {
                    statusToken.Cancel();
                    return EExportResult.Aborted;
                }

                exportInfo.ProjectFile.ExportedLocalFilePath = projectFilenameAbsPath;
                stopWatch.Stop();
                Logger.Log($"Project file saved in {stopWatch.ElapsedMilliseconds:n0} ms", ELogType.Debug);
            }

            if (statusToken.IsCancellationRequested)
                return EExportResult.Aborted;

            //
            // Export XML
            //
            if (!exportInfo.Xml.IsFinished && tireMapProject is not null)
            {
                stopWatch.Restart();
                var xmlFilenameRelPath = exportId + ".xml";
                var xmlFilenameAbsPath = localDirectory + xmlFilenameRelPath;
                exportInfo.Xml.TargetRelativePath = xmlFilenameRelPath;
                // The instance ExportXml builds its settings from ExportVersion, the application
                // settings and GuiController before writing.
                if (!ExportXml(xmlFilenameAbsPath, exportInfo, settings.AllowRetry))
                {
                    statusToken.Cancel();
                    return EExportResult.Aborted;
                }

                exportInfo.Xml.ExportedLocalFilePath = xmlFilenameAbsPath;
                stopWatch.Stop();
                Logger.Log($"XML saved in {stopWatch.ElapsedMilliseconds:n0} ms", ELogType.Debug);
            }

            if (statusToken.IsCancellationRequested)
                return EExportResult.Aborted;

            //
            // Export DONE file
            //
            if (!exportInfo.DoneFile.IsFinished)
            {
                stopWatch.Restart();
                // DONE is written after every other local file, and on the remote side it is also
                // uploaded only after all other files.
                var doneFilenameRelPath = "DONE";
                var doneFilenameAbsPath = localDirectory + doneFilenameRelPath;
                exportInfo.DoneFile.TargetRelativePath = doneFilenameRelPath;
                // CreateDoneFile leaves an existing DONE file untouched, so a repeated attempt
                // does not fail on it.
                if (!ExportSingleFileTo(
                    doneFilenameAbsPath,
                    () => CreateDoneFile(doneFilenameAbsPath),
                    settings.AllowRetry))
                {
                    statusToken.Cancel();
                    return EExportResult.Aborted;
                }

                exportInfo.DoneFile.ExportedLocalFilePath = doneFilenameAbsPath;
                stopWatch.Stop();
                Logger.Log($"DONE file saved in {stopWatch.ElapsedMilliseconds:n0} ms", ELogType.Debug);
            }

            if (statusToken.IsCancellationRequested)
                return EExportResult.Aborted;

            // Copy all local files to remote
            if (exportInfo.HasAnyRemoteFile && !IsPathEqual(localDirectory, targetDirectory))
            {
                // False means the upload was cancelled or a failed file was not retried; the
                // finished elements keep their state so the next call uploads only what is left.
                if (!ExportFilesToRemoteDirectory(exportInfo, targetDirectory, statusToken))
                    return EExportResult.Aborted;
                Logger.Log(
                    $"Project exported to \"{targetDirectory.EscapeUserInfo()}\" in {totalWatch.Elapsed} (Remote export)");
                // The local staging folder is removed only when every element is finished; the
                // cleanup result is used only to decide whether to log.
                if (exportInfo.IsFinished() && exportInfo.CleanUpLocalDirectory())
                {
                    Logger.Log("Local directory cleaned up.");
                }
            }
            else
            {
                Logger.Log(
                    $"Project exported to \"{localDirectory.EscapeUserInfo()}\" in {totalWatch.Elapsed} (Only locally export)");
            }

            totalWatch.Stop();
        }
        finally
        {
            // Every return and exception inside the try passes here, but the abort is logged only
            // when the token was cancelled.
            if (statusToken.IsCancellationRequested)
                Logger.Log("Export aborted.");
        }

        // Changes are accepted only after a full pass; every aborted or skipped return above
        // bypasses this.
        project?.AcceptChanges();
        return EExportResult.Ok;
    }

    /// <summary>
    /// Compares full paths while ignoring case and trailing separators; for example, "C:\Out\" and
    /// "c:\out" count as equal.
    /// </summary>
    public static bool IsPathEqual(string path1, string path2)
    {
        return string.Compare(
            Path.GetFullPath(path1).TrimEnd(Path.DirectorySeparatorChar),
            Path.GetFullPath(path2).TrimEnd(Path.DirectorySeparatorChar),
            StringComparison.InvariantCultureIgnoreCase) == 0;
    }

    private bool ExportFilesToRemoteDirectory(ExportInfo exportInfo, string remoteDirectory, StatusToken statusToken,
        FtpBase? ftpServer = null)
    {
        if (exportInfo is null)
            throw new ArgumentNullException("No files to save");
        if (string.IsNullOrWhiteSpace(remoteDirectory))
            throw new Exception("Export directory \"" + remoteDirectory + "\" is not valid.");
        // The remote path decides between an FTP upload and a file copy to a local folder or
        // network share.
        var isFtpExport = LANNELIO.IO.Path.IsAnFtpPath(remoteDirectory);

        // Create FTP server
        if (isFtpExport && ftpServer is null)
            ftpServer = GetFtpServer(remoteDirectory);

        // Export files to target dir
        var filesToExport = exportInfo.GetAllFileExportsOutOfDoneFile()
            .Where(f => f.Enabled && f.ExportRemoteEnabled)
            .ToArray();
        if (filesToExport.Any())
        {
            var totalWatch = new Stopwatch();
            totalWatch.Start();
            IEnumerable<FileExportElement> fileExports = filesToExport.OfType<FileExportElement>();
            if (fileExports.Any())
            {
                var stopWatch = new Stopwatch();

                // Create export directory
                if (isFtpExport)
                    CreateFtpDirectory(ftpServer!, CreateUri(remoteDirectory));
                else if (!Directory.Exists(remoteDirectory)) Directory.CreateDirectory(remoteDirectory);

                // Create sub dirs
                var subdirs = new HashSet<string>();
                foreach (var fileExport in fileExports)
                {
                    if (!string.IsNullOrEmpty(fileExport.TargetRelativePath))
                    {
                        var subdir = Path.GetDirectoryName(fileExport.TargetRelativePath);
                        if (!string.IsNullOrEmpty(subdir)) subdirs.Add(subdir);
                    }
                }

                foreach (var subdir in subdirs)
                {
                    if (statusToken.IsCancellationRequested) break;

                    var absDir = Path.Combine(remoteDirectory, subdir);
                    if (isFtpExport)
                        CreateFtpDirectory(ftpServer!, CreateUri(absDir));
                    else
                        Directory.CreateDirectory(absDir);
                }

                // Copy every file
                foreach (var fileExport in fileExports)
                {
                    if (statusToken.IsCancellationRequested) break;

                    // Elements finished in an earlier attempt and elements with no local file are
                    // skipped, so a repeated call uploads only the outstanding files.
                    if (fileExport != null && !fileExport.IsFinished
                        && !string.IsNullOrEmpty(fileExport.ExportedLocalFilePath))
                    {
                        stopWatch.Restart();
                        // A false result ends the copy at once, and the remaining files stay
                        // unfinished for the next call.
                        if (!ExportSingleFileToRemote(fileExport, remoteDirectory, statusToken.CancellationToken,
                            ftpServer))
                            return false;
                        Logger.Log(
                            $"File exported to remote: \"{fileExport.ExportedRemoteFilePath.EscapeUserInfo()}\" in {stopWatch.Elapsed}",
                            ELogType.Debug);
                    }
                }

                if (statusToken.IsCancellationRequested)
                    return false;

                // A NotSupportedException from the size check, for example when the remote side
                // cannot report sizes, is ignored. FileSizeNotMatchException is not caught here
                // and propagates out of ExportFiles.
                if (CheckRemoteFileSizesAfterExport)
                    try
                    {
                        VerifyRemoteFileSizes(fileExports, ftpServer, statusToken.CancellationToken);
                    }
                    catch (NotSupportedException)
                    {
                    }

                if (statusToken.IsCancellationRequested)
                    return false;

                // Export DONE to target dir
                stopWatch.Restart();
                // DONE is uploaded only after every other file, and after the size check when that
                // is on, so its presence on the remote side comes after the rest.
                if (!ExportSingleFileToRemote(exportInfo.DoneFile, remoteDirectory, statusToken.CancellationToken,
                    ftpServer))
                    return false;

                // ftpServer is non-null only for FTP targets, so this disconnect never happens for
                // local or network folders.
                if (ftpServer != null && CloseConnectionAfterExport) ftpServer.Disconnect();

                Logger.Log(
                    $"File exported to remote: {exportInfo.DoneFile.ExportedRemoteFilePath.EscapeUserInfo()} in {stopWatch.Elapsed}",
                    ELogType.Debug);
            }

            totalWatch.Stop();
            Logger.Log($"All files copied to remote directory in \"{totalWatch.Elapsed}\"");
        }

        return true;
    }

    /// <summary>
    /// Checks if remote export directory exists and handles what happens when it exists.
    /// </summary>
    /// <param name="exportDirectory">The remote URI.</param>
    /// <param name="ftpServer">The FTP server or null.</param>
    /// <param name="exportInfo">The export information of the current export.</param>
    /// <param name="exportSettings">The settings of <see cref="ExportFiles"/>.</param>
    /// <returns>
    /// <list type="table">
    /// <listheader>
    /// <term>Value</term>
    /// <description>Description</description>
    /// </listheader>
    /// <item>
    /// <term><see cref="ExistingRemoteExportDirectoryDecision.ContinueExport"/></term>
    /// <description>If the remote export directory does not exist and when the caller should continue exporting.</description>
    /// </item>
    /// <item>
    /// <term><see cref="ExistingRemoteExportDirectoryDecision.SkipExport"/></term>
    /// <description>If the remote export directory exists and the user chooses "no" to overwrite the existing directory.
    /// In <paramref name="exportInfo"/> the <see cref="ExportInfo"/> export element are marked to skip.</description>
    /// </item>
    /// <item>
    /// <term><see cref="ExistingRemoteExportDirectoryDecision.Abort"/></term>
    /// <description>If the remote export directory exists and the user chooses cancel.</description>
    /// </item>
    /// </list>
    /// </returns>
    public ExistingRemoteExportDirectoryDecision HandleExistingRemoteExportDirectory(string? exportDirectory,
        FtpBase? ftpServer, ExportInfo? exportInfo, ProjectExportSettings exportSettings)
    {
        // No folder means no remote export, so there is nothing to ask about.
        if (string.IsNullOrWhiteSpace(exportDirectory))
            return ExistingRemoteExportDirectoryDecision.ContinueExport;

        // CreateRemoteDirectory returns false when the folder was already there, so the question
        // is asked only for an existing folder; a newly created folder continues silently.
        if (CreateRemoteDirectory(exportDirectory, ftpServer) == false)
        {
            DialogResult userDecision = DialogResult.Yes;
            // ForceOverwrite skips the dialog and acts as if the user answered Yes.
            if (!exportSettings.ForceOverwrite)
                userDecision = FormMessageHandler.ShowMessageBox(
                    string.Format(Strings.OverrideFolderQuestion,
                        "\"" + Path.GetFileName(exportDirectory.TrimEnd('\\', '/')) + "\""),
                    Strings.SaveProjectTitle, MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Warning);

            if (userDecision == DialogResult.Yes)
            {
                Logger.Log("Directory \"" + exportDirectory + "\" already exists. User selected overwrite.");
                // Without DeleteDirectoryWhenOverwrite the existing files stay, and each new file
                // overwrites its counterpart one by one.
                if (exportSettings.DeleteDirectoryWhenOverwrite)
                {
                    if (LANNELIO.IO.Path.IsAnFtpPath(exportDirectory))
                    {
                        Uri? uri = CreateUri(exportDirectory);
                        try
                        {
                            if (ftpServer == null)
                                ftpServer = GetFtpServer(exportDirectory);

                            // The folder is deleted and then created again, so the export starts
                            // in an empty remote folder. Any error is logged and replaced by an
                            // exception that names the URI.
                            DeleteFtpDirectory(ftpServer, uri!);
                            CreateFtpDirectory(ftpServer, uri!);
                            Logger.Log($"{uri} deleted.");
                        }
                        catch (Exception deleteError)
                        {
                            Logger.Log(deleteError, ELogType.Error);
                            throw new Exception(
                                string.Format(ErrorStrings.FILE_ALREADY_EXISTS_NO_DELETE_ACCESS,
                                    uri?.AbsoluteUri));
                        }
                    }
                    else
                    {
                        try
                        {
                            Logger.Log("Deleting directory " + exportDirectory);
                            Directory.Delete(exportDirectory, true);
                            Logger.Log(exportDirectory + " deleted.");

                            // Waits up to three seconds for the deletion to become visible before
                            // creating the folder again; a timeout throws into the catch below.
                            if (!SpinWait.SpinUntil(() => !Directory.Exists(exportDirectory), TimeSpan.FromSeconds(3)))
                                throw new TimeoutException("Directory could not be deleted.");
                            
                            Directory.CreateDirectory(exportDirectory);
                        }
                        catch (Exception deleteError)
                        {
                            // A failed delete is accepted when the folder is left empty; if
                            // entries remain, the original error is rethrown.
                            if (Directory.EnumerateFileSystemEntries(exportDirectory, "*", SearchOption.TopDirectoryOnly).Any())
                                throw; // rethrow only if not empty.
                            Logger.Log(deleteError,
                                "Error while deleting directory \"" + exportDirectory +
                                "\", but directory is empty. Process is continuing.\nError: " +
                                deleteError.Message, ELogType.Warning);
                        }
                    }
                }

                // After an overwrite, all file states are reset so every file is written and
                // uploaded again.
                exportInfo?.ResetFileExportStates();
            }
            else if (userDecision == DialogResult.Cancel)
            {
                Logger.Log("Remote directory " + exportDirectory +
                           " already exists, process canceled by user.");
                return ExistingRemoteExportDirectoryDecision.Abort;
            }
            else
            {
                Logger.Log("Remote directory " + exportDirectory +
                           " already exists, user choose to not override existing files.");
                if (exportInfo is not null)
                {
                    // Answering No marks every file element as skipped for the remote side.
                    // ExportFiles then returns Skipped before writing any local file.
                    foreach (var fileExport in exportInfo.GetAllFileExports())
                        if (fileExport is FileExportElement fileExportElement)
                            fileExportElement.SkipRemoteFilePath();
                }

                return ExistingRemoteExportDirectoryDecision.SkipExport;
            }
        }

        return ExistingRemoteExportDirectoryDecision.ContinueExport;
    }

    public static bool SaveProjectTo(IMapProject? project, string filepath, bool allowRetry = true)
    {
        return ExportSingleFileTo(filepath, () =>
        {
            Controller.Instance.SaveProjectAsGuf(project!, filepath);
        }, allowRetry);
    }

    public static bool ExportXml(IMapProject project, string filepath, ExportInfo exportInfo,
        ExportXmlSettings settings, bool allowRetry = true)
    {
        ArgumentNullException.ThrowIfNull(project);
        return ExportSingleFileTo(filepath, () =>
        {
            Controller.Instance.ExportXmlFile(project, filepath, exportInfo, settings);
        }, allowRetry);
    }

    /// <summary>
    /// Builds XML settings from ExportVersion, the application settings and GuiController, then
    /// writes the file through the static overload with the same retry handling.
    /// </summary>
    public bool ExportXml(string filepath, ExportInfo exportInfo, bool allowRetry)
    {
        if (Project == null)
            throw new InvalidOperationException("Project not specified.");

        var settings = Controller.Instance.CreateDefaultExportXmlSettings();
        settings.ExportMajorVersion = ExportVersion;
        settings.ExportUnplausibleValues = Settings.Default.ExportUnplausibleTreadValues;
        settings.OutputVehicleServiceRecommendations = Settings.Default.XmlVehicleServiceRecommendationEnabled;
        settings.MixedTireSetupDetermination = GuiController.Instance.MixedTireSetupDetermination;
        settings.MixedTireSetupTreadWidthDeviation = GuiController.Instance.MixedTireSetupTreadWidthDeviation;

        return ExportXml(Project, filepath, exportInfo, settings, allowRetry);
    }

    public static bool SavePrintoutTo(IMapProject project, string path, bool allowRetry)
    {
        ArgumentNullException.ThrowIfNull(project);
        return ExportSingleFileTo(path, () =>
        {
            // For the project currently open in the Controller whose printout file exists, that
            // printout is saved directly. Otherwise a protocol is created, and when CreateProtocol
            // returns null nothing is written while the call still reports success.
            if (project == Controller.Instance.Project && File.Exists(Controller.Instance.PrintoutFile))
            {
                Controller.Instance.SavePrintout(path);
            }
            else
            {
                var protocol = Controller.Instance.CreateProtocol(project);
                if (protocol is not null)
                    Controller.Instance.SavePrintout(protocol, path);
            }
        }, allowRetry);
    }

    private bool ExportSingleFileToRemote(FileExportElement fileExport, string remotePath,
        CancellationToken cancellation, FtpBase? ftpServer = null)
    {
        if (fileExport is null)
            throw new ArgumentNullException(nameof(fileExport));
        if (string.IsNullOrEmpty(remotePath))
            throw new ArgumentNullException(nameof(remotePath));

        // An element never written (such as the DONE file when it is off) has no relative path and is skipped below.
        var copyToFile = Path.Combine(remotePath, fileExport.TargetRelativePath ?? "");
        var sourceFile = fileExport.ExportedLocalFilePath;
        if (!string.IsNullOrEmpty(sourceFile) && !string.IsNullOrEmpty(copyToFile))
        {
            // A file with the source name plus ".TEST_ERROR" next to the source file forces an
            // exception here, which lets the error path be triggered on purpose.
            if (File.Exists(sourceFile + ".TEST_ERROR"))
                throw new Exception("Es wurde ein Testfehler ausgeführt, da eine \"" +
                                    Path.GetFileName(sourceFile) + ".TEST_ERROR\" Datei im Verzeichnis abgelegt wurde.");
            // The combined destination path decides whether to upload over FTP or copy the file.
            if (LANNELIO.IO.Path.IsAnFtpPath(copyToFile))
            {
                // Uploads with overwrite allowed and the retry dialog on; a false result ends the
                // remote copy for this call.
                if (UploadFileToFtp(ftpServer ?? GetFtpServer(remotePath), sourceFile,
                    CreateUri(copyToFile)!, true, true, cancellation) == false)
                    return false;
            }
            else
            {
                try
                {
                    // Overwrites an existing target. If the target folder is missing, it is
                    // created and the copy is tried once more; a second failure propagates.
                    File.Copy(sourceFile, copyToFile, true);
                }
                catch (DirectoryNotFoundException)
                {
                    CreateUncDirectory(Path.GetDirectoryName(copyToFile)!);
                    File.Copy(sourceFile, copyToFile, true);
                }
            }

            // Recording the remote path is what the size check later reads for the remote side of
            // this file.
            fileExport.ExportedRemoteFilePath = copyToFile;
        }
        else
        {
            // Elements with no local file or no target path are marked skipped rather than copied.
            fileExport.SkipRemoteFilePath();
        }

        // Even after a successful copy, this returns false when cancellation was requested
        // meanwhile, so the caller stops.
        return !cancellation.IsCancellationRequested;
    }

    public void VerifyRemoteFileSizes(IEnumerable<FileExportElement> filesToExport, FtpBase? ftpServer,
        CancellationToken cancellation)
    {
        if (filesToExport is null)
            return;

        // Only verify the enabled and exported files 
        var fileExports = filesToExport
            .Where(file => file.Enabled && file.ExportRemoteEnabled);

        if (fileExports.Any())
        {
            var allFilesFine = true;
            foreach (var fileExport in fileExports)
            {
                if (cancellation.IsCancellationRequested)
                    break;

                try
                {
                    // GetFileSize returns -1 for an empty or missing local path, and uses the FTP
                    // size query for FTP paths, so each side is measured the way it is stored.
                    var localSize = GetFileSize(fileExport.ExportedLocalFilePath, ftpServer);
                    var remoteSize = GetFileSize(fileExport.ExportedRemoteFilePath, ftpServer);
                    if (localSize != remoteSize)
                    {
                        Logger.Log(
                            $"Remote file has different size (Local: {localSize:n0} B, Remote: {remoteSize:n0} B). File: {fileExport.ExportedRemoteFilePath}");
                        // A file whose sizes differ has its remote path reset, so a later
                        // ExportFiles call uploads it again.
                        fileExport.ResetRemoteFilePath();
                        allFilesFine = false;
                    }
                }
                catch (NotSupportedException notSupportedError)
                {
                    Logger.Log(
                        $"Remote file size check not supported.\nError: {notSupportedError.Message} | File: {fileExport.ExportedRemoteFilePath}",
                        ELogType.Warning);
                    // Rethrown at once, which ends the whole check; ExportFilesToRemoteDirectory
                    // catches and ignores this exception type.
                    throw;
                }
                catch (Exception errorFileSize)
                {
                    Logger.Log(
                        $"Remote file size could not be checked. File: {fileExport.ExportedRemoteFilePath}\nError: {errorFileSize.Message}",
                        ELogType.Error);
                    // Other errors do not stop the loop; they are logged per file and reported
                    // together after all files were checked.
                    allFilesFine = false;
                }
            }

            // Any size mismatch or failed check throws FileSizeNotMatchException after the loop,
            // including when the loop ended early because of cancellation.
            if (!allFilesFine)
                throw new FileSizeNotMatchException(Strings.DataNotCorrectlyExported);
            
            Logger.Log("All file sizes on remote directory OK.");
        }
    }

    /// <summary>
    /// Returns true for an empty path or a newly created folder and false for an existing network
    /// folder; for FTP paths the result of the server's CreateDirectory is passed through.
    /// </summary>
    public bool CreateRemoteDirectory(string remoteDirectory, FtpBase? ftpServer = null)
    {
        if (string.IsNullOrEmpty(remoteDirectory))
            return true; // No remote export

        if (LANNELIO.IO.Path.IsAnFtpPath(remoteDirectory))
        {
            var uri = CreateUri(remoteDirectory);
            return CreateFtpDirectory(ftpServer ?? GetFtpServer(uri!), uri!);
        }

        return CreateUncDirectory(remoteDirectory);
    }

    public bool CreateUncDirectory(string remoteDirectory)
    {
        if (string.IsNullOrEmpty(remoteDirectory))
            return true; // No remote export

        // An existing folder returns false without touching it, which callers read as "already
        // there".
        if (Directory.Exists(remoteDirectory))
            return false;
        Directory.CreateDirectory(remoteDirectory);
        return true;
    }

    public FtpBase GetFtpServer(Uri? targetUri, [DoesNotReturnIf(true)] bool throwIfNotSpecified = true)
    {
        FtpBase? ftpServer = FtpServer;
        if (LANNELIO.IO.Path.IsAnFtpPath(targetUri?.AbsoluteUri))
        {
            if (ftpServer == null || !ftpServer.Uri.IsBaseOf(targetUri))
                ftpServer = GuiController.CreateFtpServer(targetUri!);
        }

        // For a non-FTP URI the FtpServer property is returned as it is; only a null result with
        // throwIfNotSpecified set throws.
        if (ftpServer == null && throwIfNotSpecified)
            throw new Exception("No FTP server specified");

        return ftpServer!;
    }

    public FtpBase GetFtpServer(string? targetUrl, [DoesNotReturnIf(true)] bool throwIfNotSpecified = true)
    {
        return GetFtpServer(CreateUri(targetUrl), throwIfNotSpecified);
    }

    public static bool IsUriValid(string? uri)
    {
        if (string.IsNullOrEmpty(uri))
            return false;

        return Uri.IsWellFormedUriString(uri, UriKind.Absolute) &&
               !uri.Equals("sftp://", StringComparison.OrdinalIgnoreCase);
    }

    [return: NotNullIfNotNull("path")]
    public static Uri? CreateUri(string? path)
    {
        if (string.IsNullOrEmpty(path))
            return null;

        path = path.Replace("\\", "/");
        path = path.Replace("#", "%23");
        return new Uri(path);
    }

    private void CreateDoneFile(string path)
    {
        // An existing DONE file is left as it is. A new one is created empty, its stream is closed
        // at the end of the using scope, and the file is marked hidden.
        if (!File.Exists(path))
        {
            using var _ = File.Create(path);
            File.SetAttributes(path, FileAttributes.Hidden);
        }
    }

    public void SaveJpegImage(Image image, string filename, int quality)
    {
        ImageCodecInfo? ici = null;
        EncoderParameters? ePara = null;
        // Searches the installed decoders for the JPEG codec and passes the quality as an encoder
        // parameter. If no such codec is found, the image is saved as JPEG with default settings.
        foreach (var encoder in ImageCodecInfo.GetImageDecoders())
            if (encoder.FormatID == ImageFormat.Jpeg.Guid)
            {
                var param = new EncoderParameter(Encoder.Quality, quality);
                ePara = new EncoderParameters(1);
                ePara.Param[0] = param;
                ici = encoder;
                break;
            }

        if (ici != null && ePara != null)
            image.Save(filename, ici, ePara);
        else
            image.Save(filename, ImageFormat.Jpeg);
    }

    /// <summary>
    /// Exports multiple maps as should be exported. This method handles the selection of the file to save to and keeps track of filenames.
    /// </summary>
    /// <param name="maps">The Maps.</param>
    /// <param name="baseFilepath">The base filepath where to save the map. This can be the a filepath where "_1", "_2"... is appended for multiple export.</param>
    /// <param name="exportAction">Export action that handles the export of the passed <see cref="IBaseMap"/> to a filepath.</param>
    /// <param name="allowRetry">True when the user should have a chance to change the file to save to.</param>
    /// <param name="statusToken">Optional. Contains the current status of the export.</param>
    /// <returns>Filepaths of all exported maps</returns>
    public static string[] ExportMultipleMapFiles(IEnumerable<IBaseMap>? maps, string baseFilepath,
        MapExportFunc exportAction, bool allowRetry, StatusToken? statusToken = null)
    {
        // Without a base path or an export action nothing is written, and an empty array is
        // returned.
        if (string.IsNullOrEmpty(baseFilepath) || exportAction is null)
            return new string[0];
        // The name suffix is used only when there is more than one map.
        var multipleMaps = (maps?.Count() ?? 0) > 1;
        statusToken ??= new StatusToken();

        var exportFilepaths = new List<string>();

        var extension = Path.GetExtension(baseFilepath);
        var filename = Path.GetFileNameWithoutExtension(baseFilepath);
        var dirPath = Path.GetDirectoryName(baseFilepath) + Path.DirectorySeparatorChar;

        var index = 1;
        foreach (var map in maps ?? new IBaseMap[0])
        {
            if (statusToken.IsCancellationRequested)
                break;
            string filepath = dirPath + filename;

            // Multiple maps have addition "_(no)" appended to filename
            if (multipleMaps)
            {
                // For example, base "C:\x\scan.png" with a map named "Left" and an unnamed second
                // map gives "C:\x\scan_Left.png" and "C:\x\scan_(2).png".
                filepath += "_";
                if (!string.IsNullOrEmpty(map.Name))
                    filepath += map.Name;
                else
                    filepath += "(" + index + ")";
            }

            filepath += extension;
            statusToken.StatusText = Strings.Exporting + " " + filepath;

            // A file the user chose not to retry stops the loop, so the returned array holds only
            // the paths written before it.
            if (!ExportSingleFileTo(filepath, () => { exportAction(map, filepath, statusToken); }, allowRetry))
                break;
            exportFilepaths.Add(filepath);
            index++;
        }

        return exportFilepaths.ToArray();
    }

    public static string? ExportSingleMapFile(IBaseMap map, string filepath, MapExportFunc exportAction,
        bool allowRetry, StatusToken? statusToken = null)
    {
        // With one map no suffix is added, so the file is written to filepath exactly as given.
        var filepaths = ExportMultipleMapFiles(new[] { map }, filepath, exportAction, allowRetry, statusToken);
        if (filepaths == null)
            return null;

        // Null when that single export failed or was cancelled, because the array is then empty.
        return filepaths.FirstOrDefault(); //only one filepath contained in array
    }

    /// <summary>
    /// Exports a single file (e.g. project, images).
    /// </summary>
    /// <param name="path">The absolute path to the file.</param>
    /// <param name="allowRetry">True when the user should have the option to retry the export with a different file.</param>
    public static bool ExportSingleFileTo(string path, Action exportMethod, bool allowRetry)
    {
        // An empty path counts as success without running the export action.
        if (string.IsNullOrEmpty(path))
            return true;

        // With allowRetry off, the loop body runs once and exceptions propagate. With it on, an
        // error shows a dialog: Retry repeats the export and any other answer returns false.
        do
        {
            try
            {
                var stopWatch = Stopwatch.StartNew();
                exportMethod();
                stopWatch.Stop();
            }
            catch (Exception error)
            {
                if (!allowRetry)
                    throw;

                DialogResult dialogResult = FormMessageHandler.HandleError(
                    new Exception(string.Format(ErrorStrings.SAVE_FILE_ERROR, Path.GetFileName(path)) + "\n" +
                                  Strings.ErrorMessage + ": " + error.Message), "Export",
                    MessageBoxButtons.RetryCancel, MessageBoxIcon.Error);

                if (dialogResult != DialogResult.Retry) 
                    return false;
                // continue jumps to the loop condition, which is allowRetry and is true on this
                // path, so the export runs again.
                continue;
            }

            break;
        } while (allowRetry);

        return true;
    }

    /// <summary>
    /// Creates a export folder name based on the <see cref="IMapProject.Id"/> of the project.
    /// </summary>
    public static EExportResult CreateExportDirectoryName(IMapProject project, out string? directoryName)
    {
        directoryName = null;
        if (project is null)
            throw new Exception("Project is null");

        // No id supplied -> Ask user to fill in variable
        if (string.IsNullOrEmpty(project.Id) && !GuiController.Instance.ShowMissingIdDlg())
            return EExportResult.Aborted;

        /* Apply a unified naming convention for the exported folder name */
        directoryName = project.Id;
        /*Check for allowed characters within the ID */
        string illegalChar = "";
        // Collects every invalid file-name character in the Id; for example, "A/B:C" on Windows
        // collects "/:", which is reported in a WarningException.
        foreach (var c in Path.GetInvalidFileNameChars())
            if (directoryName.IndexOf(c) > -1)
                illegalChar += c;

        if (!string.IsNullOrEmpty(illegalChar))
            throw new WarningException(string.Format(ErrorStrings.ID_CONTAINS_X_ILLEGAL_CHARS, illegalChar));

        return EExportResult.Ok;
    }

    public static string CreateTireDirectoryName(TirePosition tirePos, int exportVersion)
    {
        // For example, axle 2 with AxlePos text "X" and an inner twin gives "Axle2XInner\" in
        // version 2 or later and "Axis 2 - XInner\" in version 1. Versions below 1 throw, but the
        // ExportVersion getter never returns one.
        var axle = tirePos.AxlePos.ToString();
        var twin = tirePos.TwinTirePos switch
        {
            ETwinType.Inner => "Inner",
            ETwinType.Outer => "Outer",
            _ => string.Empty
        };

        string subdir;
        if (exportVersion >= 2)
            subdir = "Axle" + tirePos.Axle + axle + twin + Path.DirectorySeparatorChar;
        else if (exportVersion == 1)
            subdir = "Axis " + tirePos.Axle + " - " + axle + twin + Path.DirectorySeparatorChar;
        else
            throw new Exception("Unknown export version.");
        return subdir;
    }

    private static bool UploadFileToFtp(FtpBase ftp, string sourceFile, Uri destFtpPath, bool canOverride,
        bool showRetryMsg, CancellationToken cancellation)
    {
        ArgumentNullException.ThrowIfNull(ftp);
        if (string.IsNullOrEmpty(sourceFile))
            throw new ArgumentNullException(nameof(sourceFile));
        if (destFtpPath is null)
            throw new ArgumentNullException(nameof(destFtpPath));

        var srcFilename = Path.GetFileName(sourceFile);
        // Counts attempts: the counter is raised before each upload, so only the first timeout
        // disconnects and retries silently. A second timeout goes to the general handler.
        var timeoutRetried = 0;

        while (!cancellation.IsCancellationRequested)
        {
            try
            {
                timeoutRetried++;
                ftp.UploadFile(sourceFile, destFtpPath, canOverride, cancellation);
            }
            catch (TimeoutException) when (timeoutRetried < 2)
            {
                // just retry
                ftp.Disconnect();
                Logger.Log("Timeout while uploading file " + Path.GetFileName(sourceFile), ELogType.Error);
                continue;
            }
            catch (Exception error)
            {
                // After cancellation, errors return false without a dialog; with showRetryMsg off
                // they are rethrown; otherwise the user chooses Retry or abort.
                if (cancellation.IsCancellationRequested)
                    return false;
                if (!showRetryMsg)
                    throw;
                Logger.Log(error, ELogType.Error);
                DialogResult dialogResult = FormMessageHandler.ShowMessageBox(
                    string.Format(Strings.FailedToSave, srcFilename, error.Message),
                    ErrorStrings.FAILED_TO_SAVE,
                    MessageBoxButtons.RetryCancel, MessageBoxIcon.Error);

                if (dialogResult == DialogResult.Retry)
                {
                    // Try again
                    Logger.Log("User selected retry.");
                    // Retry loops with the counter still rising, so any later timeout also goes
                    // through the dialog.
                    continue;
                }

                Logger.Log("User selected abort.");
                return false;
            }

            break;
        }

        // A finished upload still reports false when cancellation was requested during it.
        return !cancellation.IsCancellationRequested;
    }

    /// <summary>
    /// Uploads the complete folder structure to the FTP.
    /// <para>When there is an error during the upload, the error will be thrown.</para>
    /// <para>If <paramref name="showRetryMsg"/> is true, the user can choose to retry the upload of the current file,
    /// but then there is no way to cancel the exporting.</para>
    /// </summary>
    /// <param name="directoryPath">The directory path.</param>
    /// <param name="ftpPath">The destination FTP path.</param>
    /// <param name="showRetryMsg">True if a user confirmation should be displayed when a error occurs.</param>
    /// <param name="status">Current status of the export.</param>
    public bool UploadFolderToFtp(string directoryPath, Uri ftpPath, bool showRetryMsg, StatusToken? status = null)
    {
        return UploadFolderToFtp(GetFtpServer(directoryPath), directoryPath, ftpPath, showRetryMsg, status);
    }

    public static bool UploadFolderToFtp(FtpBase ftp, string directoryPath, Uri ftpPath, bool showRetryMsg,
        StatusToken? status = null)
    {
        ArgumentNullException.ThrowIfNull(ftp);
        status ??= new StatusToken();
        if (status.IsCancellationRequested)
            return false;

        // Create remote directory
        CreateFtpDirectory(ftp, ftpPath);
        if (status.IsCancellationRequested)
            return false;

        // Subfolders are uploaded depth first before the files of this folder, and the first
        // failure returns false and stops everything. Files are uploaded with overwrite off.
        foreach (var subdir in Directory.GetDirectories(directoryPath))
            if (!UploadFolderToFtp(ftp, subdir, CreateUri(ftpPath.AbsoluteUri + "/" + Path.GetFileName(subdir))!,
                showRetryMsg, status))
                return false;

        var files = Directory.GetFiles(directoryPath);
        for (var i = 0; i < files.Length; i++)
        {
            if (status.IsCancellationRequested)
                return false;
            if (!UploadFileToFtp(ftp, files[i], CreateUri(ftpPath + "/" + Path.GetFileName(files[i]))!, false,
                showRetryMsg, status.CancellationToken))
                return false;
        }

        return !status.IsCancellationRequested;
    }

    public bool DownloadFileFromFtp(Uri srcFtpPath, string destFilePath, bool showRetryMsg)
    {
        return DownloadFileFromFtp(GetFtpServer(srcFtpPath), srcFtpPath, destFilePath, showRetryMsg);
    }

    public static bool DownloadFileFromFtp(FtpBase ftp, Uri srcFtpPath, string destFilePath, bool showRetryMsg)
    {
        ArgumentNullException.ThrowIfNull(ftp);
        if (string.IsNullOrEmpty(destFilePath))
            throw new ArgumentNullException(nameof(destFilePath));
        if (srcFtpPath is null)
            throw new ArgumentNullException(nameof(srcFtpPath));

        var srcFilename = Path.GetFileName(srcFtpPath.LocalPath);
        // The loop ends only by return or break. Success returns DownloadFile's result, Abort
        // returns false, Ignore breaks and returns true, and Retry tries again.
        do
        {
            var stopWatch = new Stopwatch();
            stopWatch.Start();

            // Possible exception
            try
            {
                return ftp.DownloadFile(srcFtpPath, destFilePath);
            }
            catch (Exception error)
            {
                if (!showRetryMsg)
                    throw;
                var dialogResult = FormMessageHandler.HandleError(
                    new Exception(string.Format(ErrorStrings.FAILED_DOWNLOAD_FILE + "\n" + error.Message, srcFilename)
                                  + "\n\n" + Strings.Retry + "?"), ErrorStrings.FAILED_TO_SAVE,
                    MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Error);

                if (dialogResult == DialogResult.Abort)
                    return false;
                if (dialogResult == DialogResult.Ignore)
                    // Ignore
                    break;
            }
            finally
            {
                // Runs for every attempt, including the returning one, so each try's time is
                // logged.
                stopWatch.Stop();
                Logger.Log($"FTP download file {srcFilename} took {stopWatch.ElapsedMilliseconds:n0} ms",
                    ELogType.Debug);
            }
        } while (true);

        return true;
    }

    public static DateTime GetFtpModifyDate(Uri? ftpPath, FtpBase ftp)
    {
        if (ftp is null)
            throw new Exception("No FTP specified");
        return ftp.GetModifyDate(ftpPath);
    }

    protected bool CreateFtpDirectory(Uri? ftpDirectory)
    {
        return CreateFtpDirectory(GetFtpServer(ftpDirectory), ftpDirectory!);
    }

    protected static bool CreateFtpDirectory(FtpBase ftp, Uri ftpDirectory)
    {
        ArgumentNullException.ThrowIfNull(ftp);
        var stopWatch = new Stopwatch();
        stopWatch.Start();
        // The result is passed through, and HandleExistingRemoteExportDirectory treats false as
        // "the folder was already there". The stopwatch value is not used.
        var existed = ftp.CreateDirectory(ftpDirectory);
        stopWatch.Stop();
        return existed;
    }

    protected void DeleteFtpDirectory(Uri fileName)
    {
        DeleteFtpDirectory(GetFtpServer(fileName), fileName);
    }

    protected static void DeleteFtpDirectory(FtpBase ftp, Uri fileName)
    {
        ArgumentNullException.ThrowIfNull(ftp);
        var stopWatch = new Stopwatch();
        stopWatch.Start();
        ftp.DeleteDirectory(fileName);
        stopWatch.Stop();
    }

    protected long GetFileSize(string? filename, FtpBase? ftpServer)
    {
        // An empty path, or a local file that does not exist, gives -1, which
        // VerifyRemoteFileSizes then compares like any other size.
        if (string.IsNullOrEmpty(filename))
            return -1;

        if (LANNELIO.IO.Path.IsAnFtpPath(filename))
        {
            // Use FTP Size command
            var uri = CreateUri(filename);
            // FTP paths are measured by the server, using the given server or one resolved from
            // the path.
            return GetFtpFileSize(ftpServer ?? GetFtpServer(filename), uri!);
        }

        if (!File.Exists(filename))
            return -1;
        var info = new FileInfo(filename);
        return info.Length;
    }

    protected long GetFtpFileSize(FtpBase ftp, Uri filename)
    {
        ArgumentNullException.ThrowIfNull(ftp);
        var stopWatch = new Stopwatch();
        stopWatch.Start();

        var fileSize = ftp.GetFileSize(filename);

        stopWatch.Stop();
        return fileSize;
    }
}
