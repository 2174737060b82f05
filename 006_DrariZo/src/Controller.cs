/*
 * Runs background dataset handling: jobs arrive as JSON from the mobile interface server, are
 * saved into an Inbox folder, turned into tire-map projects and exported to a local folder or an
 * FTP/SFTP target. Controller is a singleton whose constructor wires license events and a 12-hour
 * retry timer; StartServicesAsync then checks the license, starts the folder watcher and server,
 * and runs a first Inbox pass. Failed files move to an Errors subfolder with an .error note until
 * the retry timer moves them back. movingFileLock serializes file listings and moves, and
 * inboxProgressLock admits one Inbox pass at a time.
 */
using LANNELIO;
using LANNELIO.Connection;
using LANNELIO.Database;
using OwnTimers = System.Timers;
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Reflection;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using Tirescan.Core;
using Tirescan.Forms;
using Tirescan.Gui;
using VALMETIX;
using DrariZo.License;
using Newtonsoft.Json.Linq;
using System.Text.Json;
using System.Net;
using System.Threading;
using System.Diagnostics.CodeAnalysis;
using Tirescan.Data;
using System.ComponentModel.Design;
using System.Net.Sockets;
using LicenseController = DrariZo.License.LicenseController;
using System.Dynamic;

namespace DrariZo
{
    /// <summary>
    /// The constructor is private, so instances come only from CreateInstance, either directly or
    /// through the _Instance getter.
    /// </summary>
    public class Controller
    {
        private static Controller? _instance;
        /// <summary>
        /// The first read builds the instance through CreateInstance; later reads return the stored
        /// object. A later direct call to CreateInstance replaces the stored object.
        /// </summary>
        public static Controller _Instance
        {
            get
            {
                if(_instance == null)
                {
                    _instance = CreateInstance();
                }

                return _instance;
            }
        }

        /// <summary>
        /// These three values are compared against the ChoosenExportMethod setting by
        /// IsLocalExport, IsFtpExport and IsSftpExport. Any other stored value matches none of
        /// them, so IsExportDirectoryValid is false and ProcessInbox leaves files in the Inbox.
        /// </summary>
        internal const int LOCAL_EXPORT = 0;
        internal const int FTP_EXPORT = 1;
        internal const int SFTP_EXPORT = 2;
        /// <summary>
        /// The file name is appended by plain string concatenation, not Path.Combine, so it is
        /// attached directly to whatever GetAppDataPath returns.
        /// </summary>
        public static readonly string LOG_PATH = ApplicationPaths.GetAppDataPath(false) + "app.log";

        /// <summary>
        /// Server object whose request events are handled below; CreateVALMETIXInstance replaces it
        /// with a new one built from current settings.
        /// </summary>
        private VALMETIX.TireScanMobileInterface? valmetix;
        /// <summary>
        /// Created by StartServicesAsync; its Created, Changed and Deleted events all go to
        /// FileWatcherDatasetFolder_Changed.
        /// </summary>
        private FileSystemWatcher? fileWatcherDatasetFolder;
        /// <summary>
        /// Set by StopServices and reset by StartServicesAsync. ProcessInbox checks it before each
        /// file, so a pass in progress finishes its current file and then stops. It also makes
        /// repeated StopServices calls do nothing.
        /// </summary>
        private bool servicesStopping = false;

        /// <summary>
        /// Held while CreateInstance builds and stores a new instance.
        /// </summary>
        private static readonly object controllerInstanceLock = new object();

        /// <summary>
        /// Read only by the public GetUniquenessIdOfUseLicense overload, which passes it on to the
        /// static one.
        /// </summary>
        private ModuleLicense? license;
        /// <summary>
        /// Built anew by StartAutocompleteListUpdateTimerAsync and stopped by
        /// StopAutocompletListUpdateTimer.
        /// </summary>
        private OwnTimers.Timer? autocompleteListTimer;

        /// <summary>
        /// Set by UpdateExportMethod for FTP or SFTP export and also handed to
        /// autocompleteListHandler. ExportDataset throws when this is null and a remote method is
        /// chosen.
        /// </summary>
        public FtpBase? ftp { get; set; }

        public Mainpage? MainPage { get;  set; }

        public bool IsAppClosing { get; private set; } = false;

        public bool IsExportDirectoryValid
        {
            get
            {
                return (IsLocalExport && !string.IsNullOrWhiteSpace(Properties.Settings.Default.ExportPath)) ||
                       (IsFtpExport && !string.IsNullOrWhiteSpace(Properties.Settings.Default.ExportPathFTP.Replace("ftp://", ""))) ||
                       (IsSftpExport && !string.IsNullOrWhiteSpace(Properties.Settings.Default.ExportPathSFTP.Replace("sftp://",""))); ;
            }
        }

        public bool IsLocalExport
        {
            get { return Properties.Settings.Default.ChoosenExportMethod == LOCAL_EXPORT; }
        }

        public bool IsFtpExport
        {
            get { return Properties.Settings.Default.ChoosenExportMethod == FTP_EXPORT; }
        }

        public bool IsSftpExport
        {
            get { return Properties.Settings.Default.ChoosenExportMethod == SFTP_EXPORT; }
        }

        /// <summary>
        /// True only while Valmetix_TSMIJSONReceived stores a received job; its finally block
        /// resets it even when storing fails.
        /// </summary>
        public bool IsInProgress {
            get;
            set;
        }

        public event EventHandler? LicenseChanged;

        /// <summary>
        /// Checks only that a license object exists, not whether it is valid; see
        /// IsAssistantLicensed for the validity checks.
        /// </summary>
        public bool IsLicenseAvailable { get { return LicenseController.License != null; } }

        /// <summary>
        /// The LocalFilesPath setting wins when it is not empty, with environment variables
        /// expanded; otherwise the folder is Documents under the user profile plus the application
        /// name.
        /// </summary>
        public static string AppDocumentFolder
        {
            get
            {
                string s = null;

                if( !string.IsNullOrEmpty(Properties.Settings.Default.LocalFilesPath ))
                {
                    s = Environment.ExpandEnvironmentVariables(Properties.Settings.Default.LocalFilesPath);
                }
                else
                {
                    s = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Documents", ApplicationPaths.ApplicationName);
                }

                // The trailing separator is relied on by callers that append names with '+', such
                // as ArchiveFolder + file name.
                if (!s.EndsWith(Path.DirectorySeparatorChar))
                    s += Path.DirectorySeparatorChar;

                return s;
            }
        }

        /// <summary>
        /// The second argument ends with a separator, so the result ends with one too, which lets
        /// callers build file paths with InboxFolder + name.
        /// </summary>
        public static string InboxFolder
        {
           get { return Path.Combine(AppDocumentFolder, "Inbox Datasets" + Path.DirectorySeparatorChar); }
        }

        /// <summary>
        /// Errors lies inside the Inbox, but ProcessInbox lists only the top level and the watcher
        /// handler ignores files in subfolders, so failed files here are not picked up again until
        /// RetryExportsWithErrorsAsync moves them back.
        /// </summary>
        public static string ErrorFolder
        {
            get { return Path.Combine(InboxFolder, "Errors" + Path.DirectorySeparatorChar); }
        }

        public static string OutboxFolder
        {
            get { return Path.Combine(AppDocumentFolder, "Outbox Datasets" + Path.DirectorySeparatorChar); }
        }

        /// <summary>
        /// A sibling of the Inbox, not a subfolder, so archived files are outside the watcher's
        /// scope.
        /// </summary>
        public static string ArchiveFolder { get { return Path.Combine(AppDocumentFolder, "Archived Datasets" + Path.DirectorySeparatorChar); } }

        /// <summary>
        /// Support executable below the program folder; started by OpenTeamViewerAsync.
        /// </summary>
        public static string TeamViewerPath
        {
            get { return Path.Combine(ApplicationPaths.GetProgramPath(), "Support\\TeamViewerQS.exe");  }
        }

        internal LicenseController LicenseController { get; }

        /// <summary>
        /// Requires a valid license that lists module 1100; a null license or a null module list
        /// gives false.
        /// </summary>
        public bool IsAssistantLicensed 
        { 
            get
            {
                var license = LicenseController?.License;
                return license is not null && license.IsLicenseValid && license.Modules?.Contains(1100) == true;
            }
        }

        /// <summary>
        /// Same module test as IsAssistantLicensed, but also accepts a license whose state has not
        /// been checked yet.
        /// </summary>
        public bool IsAssistantLicensedOrUnchecked
        {
            get
            {
                var license = LicenseController?.License;
                return license is not null && license.IsLicenseValidOrUnchecked && license.Modules?.Contains(1100) == true;
            }
        }

        /// <summary>
        /// Needs the state to be exactly VALID and the module list to contain 1101 or 1002; a
        /// missing license gives false through the null-conditional comparison.
        /// </summary>
        public bool IsExtendedModuleLicensed 
        { 
            get
            {
                var license = LicenseController?.License;
                return license?.LicenseState == LicenseState.VALID &&
                       license.Modules is not null &&
                       (license.Modules.Contains(1101) ||
                       license.Modules.Contains(1002));
            }
        }

        private VisualInspectionDefinition[]? _visualInspection = null;
        /// <summary>
        /// Loaded lazily from settings on first read. When loading still leaves the field null, an
        /// empty array is returned instead of null.
        /// </summary>
        public VisualInspectionDefinition[] VisualInspections
        {
            get
            {
                if (_visualInspection == null)
                {
                    LoadVisualInspections();
                }

                if(_visualInspection == null)
                { 
                    return Array.Empty<VisualInspectionDefinition>();
                }
                else
                {
                    return _visualInspection;
                }
            }
            // Assigning stores the array and writes it back into the VisualInspectionList setting;
            // persisting the settings file is left to the caller.
            set
            {
                _visualInspection = value;
                SaveVisualInspections();
            }
        }

        /// <summary>
        /// Picks the path setting of the chosen export method, adds a directory separator through
        /// AddDirSlash and expands environment variables. With no matching method the path starts
        /// as "".
        /// </summary>
        public string AutoExportDefaultDirectory
        {
            get
            {
                string path = "";

                if (IsLocalExport)
                {
                    path = Properties.Settings.Default.ExportPath;
                } 
                else if (IsFtpExport)
                {
                    path = Properties.Settings.Default.ExportPathFTP;
                } 
                else if (IsSftpExport)
                {
                    path =  Properties.Settings.Default.ExportPathSFTP;
                }

                return Environment.ExpandEnvironmentVariables(ApplicationPaths.AddDirSlash(path));
            }
        }

        /// <summary>
        /// The getter reads the core library's DisplayLanguage while the setter changes the current
        /// thread cultures; InitLanguage keeps both in step. A null value is ignored by the setter.
        /// </summary>
        public static CultureInfo Language
        {
            get { return Tirescan.Core.Controller.DisplayLanguage; }
            private set 
            {
                if(value != null)
                {
                    CultureInfo.CurrentUICulture = value;
                    CultureInfo.CurrentCulture = value;
                }
            }
        }

        /// <summary>
        /// Setting the value re-runs InitLanguage at once, so the new culture applies to the
        /// current thread without a restart.
        /// </summary>
        public static string LanguageString
        {
            get { return Properties.Settings.Default.Language; }
            set 
            {
                Properties.Settings.Default.Language = value;
                InitLanguage();
            }
        }

        public static string MachineName
        {
            get { return Environment.MachineName; }
        }

        public static string ApplicationName
        {
            get { return Assembly.GetEntryAssembly()?.GetName().Name??""; }
        }

        /// <summary>
        /// A new array of new CultureInfo objects is built on every read.
        /// </summary>
        public static CultureInfo[] SupportedLangues
        {
            get { return new CultureInfo[] { new CultureInfo("en"), new CultureInfo("da"), new CultureInfo("de"), new CultureInfo("fr"), new CultureInfo("it"), new CultureInfo("lv"), new CultureInfo("pl"), new CultureInfo("ro"), new CultureInfo("ru"), }; }
        }

        /// <summary>
        /// Target of ShowTrayNotification; while it is null, tray notifications are skipped without
        /// error.
        /// </summary>
        internal static RENTELIOAssistantContext? _AppContext { get; set; } = null;

        /// <summary>
        /// The API controller reference is set before logging starts, and the current parameter set
        /// is cleared so no earlier selection carries over. The retry timer is a Windows Forms
        /// timer, so its ticks are delivered through the message loop of the thread that creates
        /// the Controller.
        /// </summary>
        private Controller()
        {
            Tirescan.Gui.TireScanApi.ControllerInstance = Tirescan.Core.Controller.Instance;
            Tirescan.Core.Controller.InitializeLogging();

            Tirescan.Core.Properties.Settings.Default.CurrentParameterset = string.Empty;

            // The license controller is limited to module 1100, the same id used by the license
            // properties and LicenseServer.SupportedModuleIds.
            LicenseController = new LicenseController(GetLicenseFilePath(), new int[] { 1100 });
            LicenseController.LicenseChanged += OnLicensedChanged;

            // Twelve hours is 12 × 3,600,000 = 43,200,000 ms, which fits in an int.
            timerExportErrorFiles.Interval = (int)TimeSpan.FromHours(12).TotalMilliseconds;
            timerExportErrorFiles.Tick += TimerExportErrorFiles_Tick;
            timerExportErrorFiles.Start();
        }

        /// <summary>
        /// The server object is created after the constructor returns, under the same lock, so the
        /// stored instance is complete once the lock is released.
        /// </summary>
        public static Controller CreateInstance()
        {
            lock(controllerInstanceLock)
            {
                _instance = new Controller();
                _instance.CreateVALMETIXInstance();

                LicenseServer.SupportedModuleIds = new int[] { 1100 };
                return _instance;
            }
        }

        /// <summary>
        /// The license must pass before anything else starts; on a failed or invalid check the
        /// application is closed and no watcher or server is started.
        /// </summary>
        public async Task StartServicesAsync(CancellationToken cancellation)
        {
            // Cleared so that a ProcessInbox pass can run again after an earlier StopServices.
            servicesStopping = false;

            // Check license since initial checks are disabled.
            try
            {
                // Cancellation is logged as a warning and rethrown to the caller; every other
                // failure closes the application.
                await LicenseController.CheckLicenseAsync(cancellation);

                // Accepts a license that is valid or not yet checked; any other state closes the
                // application.
                if (!LicenseController.IsLicenseValidOrUnchecked)
                {
                    HandleErrors(Properties.ErrorStrings.INVALID_LICENSE + " " + Properties.Strings.AppMustBeClosed, ELogType.ERROR, ErrorDisplayMethod.Both);
                    CloseApplication();
                    return;
                }
            }
            catch(TaskCanceledException)
            {
                Logger.Log("License check was canceled.", ELogType.WARN);
                throw;
            }
            catch(Exception ex)
            {
                Logger.Log(ex, "License check failed.");
                HandleErrors(Properties.ErrorStrings.LICENSE_QUERY_FAILED + " " +
                             Properties.Strings.AppMustBeClosed + " " +
                             Properties.Strings.TryAgainOrContactSupport, ELogType.FATAL, ErrorDisplayMethod.Both);
                CloseApplication();
                return;
            }

            // Periodic license checks start only after the first check succeeded.
            LicenseController.StartCheckLicenseTimer();

            try
            {
                if (InboxFolder != null)
                {
                    if (!Directory.Exists(InboxFolder))
                    {
                        Logger.Log("Inbox folder does not exist. Creating folder.", ELogType.INFO);
                        Directory.CreateDirectory(InboxFolder);
                    }

                    // Listen for new files for import in Inbox directory. Only extension '.json' is handled!
                    // Read all files in Inbox once after FileWatcher created/defined to handle files which are during app startup are no handled.
                    fileWatcherDatasetFolder = new FileSystemWatcher(InboxFolder, "*.json");
                    // Deletions are routed to the same handler, which does not process them but
                    // still forwards them through InboxFolderFileChanged.
                    fileWatcherDatasetFolder.Error += FileWatcherDatasetFolder_Error;
                    fileWatcherDatasetFolder.Created += FileWatcherDatasetFolder_Changed;
                    fileWatcherDatasetFolder.Changed += FileWatcherDatasetFolder_Changed;
                    fileWatcherDatasetFolder.Deleted += FileWatcherDatasetFolder_Changed;
                    // Subfolder events such as those in Errors reach the handler too; it filters
                    // by directory so only top-level Inbox files start processing.
                    fileWatcherDatasetFolder.IncludeSubdirectories = true;
                    fileWatcherDatasetFolder.EnableRaisingEvents = true;
                }
            }
            catch (Exception ex)
            {
                Log(ex);
            }

            // Started after the watcher so that files arriving now raise events, while files
            // already present are handled by the following pass.
            StartVALMETIXServer();
            // Not awaited, so StartServicesAsync returns while the first Inbox pass is still
            // running on a pool thread.
            ProcessInboxAsync();
        }

        /// <summary>
        /// The server and license timer are stopped first so no new jobs arrive, then the method
        /// polls every 200 ms until it can enter inboxProgressLock, so it returns only once a
        /// running Inbox pass has left the lock.
        /// </summary>
        public void StopServices()
        {
            try
            {
                if(!servicesStopping) 
                { 
                    servicesStopping = true; 

                    StopVALMETIXServer();
                    LicenseController.StopCheckLicenseTimer();

                    // Wait for unfinished processes
                    while (!System.Threading.Monitor.TryEnter(inboxProgressLock, TimeSpan.FromMilliseconds(200)))
                    { }
                }
            }
            catch (Exception ex)
            {
                Log(ex);
            }
        }

        /// <summary>
        /// Sets Program.RestartApp before running the normal close sequence.
        /// </summary>
        public void RestartApplication()
        {
            Program.RestartApp = true;
            CloseApplication();
        }

        /// <summary>
        /// Returns the last entry of Application.OpenForms, or null when no form is open.
        /// </summary>
        public Form? GetFocusedForm()
        {
            if (Application.OpenForms.Count <= 0)
                return null;
            else
                return Application.OpenForms[Application.OpenForms.Count - 1];
        }

        /// <summary>
        /// When called off the UI thread, the work is re-queued to the main page's thread with
        /// BeginInvoke and this call returns at once. Other forms are closed first, then the main
        /// page, whose FormClosed handler ends the message loop with Application.Exit.
        /// </summary>
        public void CloseApplication()
        {
            var mainpage = MainPage;
            if (mainpage?.InvokeRequired == true)
            {
                mainpage?.BeginInvoke(CloseApplication);
                return;
            }

            try
            {
                IsAppClosing = true;

                // Close all existing forms
                for (int i = Application.OpenForms.Count - 1; i > 0; i--)
                {
                    // Closing one form can remove several entries, so the index may already lie
                    // past the end of the collection.
                    if (i >= Application.OpenForms.Count)
                        continue;

                    var form = Application.OpenForms[i];
                    if (form != null)
                    {
                        if (form.InvokeRequired)
                            form.Invoke((Action)form.Close);
                        else
                            form.Close();
                    }
                }

                // Wait for unfinished closing processes
                if (mainpage != null && !mainpage.IsDisposed)
                {
                    // The handler is attached before Close is invoked, so Exit runs once the main
                    // page has actually closed.
                    mainpage.FormClosed += (s, e) =>
                    {
                        // Force Exit; Maybe MainPage is for some reasons opened after close.
                        try
                        {
                            Application.Exit();
                        }
                        catch (InvalidOperationException) { }
                        catch (Exception ex)
                        {
                            Logger.Log(ex, ELogType.ERROR);
                        }
                    };
                    // Invoke waits until Close has run on the main page's thread.
                    mainpage.Invoke(new MethodInvoker(mainpage.Close));
                }
                else
                {
                    // Force Exit; Maybe MainPage is for some reasons opened after close.
                    Application.Exit();
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ELogType.ERROR);
            }
        }

        /// <summary>
        /// Ticks every 12 hours, as set in the constructor, and starts RetryExportsWithErrorsAsync.
        /// </summary>
        private System.Windows.Forms.Timer timerExportErrorFiles = new System.Windows.Forms.Timer();
        /// <summary>
        /// Count of one; RetryExportsWithErrorsAsync takes it with Wait(0), so a second run
        /// starting while one is active returns at once.
        /// </summary>
        private readonly SemaphoreSlim exportErrorFilesLock = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Shared by ProcessInbox, Valmetix_TSMIJSONReceived and RetryExportsWithErrorsAsync so
        /// that listing the Inbox and moving files in or out of it do not overlap.
        /// </summary>
        private object movingFileLock = new object();

        /// <summary>
        /// Throws on every failure, which ProcessInbox uses to route the source file to Errors. The
        /// dataset id becomes a folder name. Local exports write directly into the export folder.
        /// Remote exports are staged in Outbox, uploaded, and the staging folder is removed
        /// afterwards.
        /// </summary>
        private void ExportDataset(IMapProject project, string filepath)
        {
            ArgumentNullException.ThrowIfNull(project, nameof(project));
            ArgumentException.ThrowIfNullOrEmpty(filepath, nameof(filepath));

            TsProjectExporter exporter = new TsProjectExporter(project);
            string? jobID = project.Id;
            if (string.IsNullOrEmpty(jobID))
                throw new Exception("ID is missing.");
            // The id is used as a folder name both locally and on the server, so a name with
            // invalid characters or only dots is rejected here.
            if (!IsValidDatasetId(jobID))
                throw new Exception("ID is not a valid folder name.");

            string exportPath;
            bool useFtpExport;
            bool overrideFiles = DrariZo.Properties.Settings.Default.OverrideDataset;
            FtpBase ftp = null;

            if (!IsExportDirectoryValid)
                throw new Exception(Properties.ErrorStrings.EXPORT_PATH_NOT_VALID);
            else if (IsLocalExport)
            {
                useFtpExport = false;

                exportPath = Properties.Settings.Default.ExportPath + Path.DirectorySeparatorChar + jobID;

                string folderSuffix = "";
                // Without overriding, the first free name gets a suffix: if "A1" and "A1_2" exist,
                // i = 2 gives "_2", i = 3 gives "_3", and "A1_3" is used.
                if (!overrideFiles)
                {
                    for (int i = 2; Directory.Exists(exportPath + folderSuffix); i++)
                        folderSuffix = $"_{i}";

                    exportPath += folderSuffix;
                }
                else if (Directory.Exists(exportPath))
                {
                    Directory.Delete(exportPath, true);
                }
            }
            else
            {
                useFtpExport = true;
                ftp = this.ftp ?? throw new Exception(Properties.ErrorStrings.FTP_DATA_NOT_SAVED);
                // The staging folder is named after the Inbox file, extension included, for
                // example "Outbox Datasets\A1_guid.json".
                exportPath = OutboxFolder + Path.GetFileName(filepath);
            }

            ExportInfo exportInfo = new ExportInfo();
            // Every export is switched off first, so only the parts enabled below by settings are
            // produced.
            foreach (var export in exportInfo.GetAllExports())
            {
                export.Enabled = false;
            }
            exportInfo.Xml.ExportRemoteEnabled = Properties.Settings.Default.AutoExportXml;
            exportInfo.ProtocolFile.ExportRemoteEnabled = Properties.Settings.Default.AutoExportPdf;
            exportInfo.VehicleImages.ExportRemoteEnabled = Properties.Settings.Default.AutoExportVehiclePhotoes;
            exportInfo.TireExports.Enabled = true;
            exportInfo.DoneFile.ExportRemoteEnabled = true;

            if (exportInfo.ProtocolFile.ExportRemoteEnabled)
            {
                // Protocol settings are refreshed before the exporter builds the protocol file,
                // and only when that file is requested.
                GuiController.UpdateProtocolSettings();
            }

            // Each BaseTireMap of the project gets its own TireExportInfo, with rating images and
            // tire photos switched on by settings.
            foreach (var tire in project.GetAllMapsAscending().OfType<BaseTireMap>())
            {
                var tireExportInfo = new TireExportInfo(tire.ToString()!, exportInfo, tire);
                tireExportInfo.RatingImageExport.ExportRemoteEnabled = Properties.Settings.Default.AutoExportTreadDepthRatingImg;
                tireExportInfo.TirePhotosExport.ExportRemoteEnabled = Properties.Settings.Default.AutoExportTirePhotoes;
                exportInfo.TireExports.TireExportInfos.Add(tire, tireExportInfo);
            }

            // ForceOverwrite lets the exporter write into an existing folder without asking, and
            // AllowRetry is off so no retry prompt appears during unattended export.
            ProjectExportSettings exportSettings = new ProjectExportSettings()
            {
                TreadDepthImageShowInnerOuterSides = true,
                AllowRetry = false,
                ForceOverwrite = true,

            };
            var result = exporter.ExportFiles(exportPath ?? "",
                                              exportInfo,
                                              exportSettings,
                                              new StatusToken());

            // Any result other than Success is reported as an aborted operation, which sends the
            // file to the error folder.
            if (result != EExportResult.Success)
                throw new System.OperationCanceledException("Operation aborted.");

            if (useFtpExport)
            {
                if (ftp == null)
                    throw new Exception("FTP connection is not initialized.");

                // The remote folder is the configured FTP or SFTP path plus "/" plus the dataset
                // id.
                string remoteDataFolder = GetFTPPath(jobID);

                if (!overrideFiles) // Handle existing directories
                {
                    string folderSuffix = "";
                    // Here CreateDirectory returning false means the folder exists, so the same
                    // suffix pattern as the local branch is tried until a name can be created.
                    for (int i = 2; !ftp.CreateDirectory(CreateUri(remoteDataFolder + folderSuffix)); i++)
                        folderSuffix = $"_{i}";

                    remoteDataFolder += folderSuffix;
                }
                else if (!ftp.CreateDirectory(CreateUri(remoteDataFolder)))
                {
                    // Directory already existed. Delete directory and files recursively.
                    Log("FTP path already exist. Deleting existing directory.");
                    ftp.DeleteDirectory(CreateUri(remoteDataFolder));
                }

                Log("FTP upload to: " + remoteDataFolder);

                // Uploads the staged folder contents to the remote folder built above.
                TsProjectExporter.UploadFolderToFtp(ftp, exportPath ?? "", CreateUri(remoteDataFolder), false, new());

                // Try removing temporary export files.
                CleanUpOutboxDirectoryAsync(exportPath);

            } // end if
        }

        /// <summary>
        /// Up to three attempts. An IOException on attempt 1 or 2 waits 500 ms and tries again; on
        /// attempt 3 the filter fails, the general catch logs an error and the loop ends. Any other
        /// exception ends at once.
        /// </summary>
        private async Task CleanUpOutboxDirectoryAsync(string directoryPath)
        {
            await Task.Run(() =>
            {
                int trys = 0;

                do
                {
                    try
                    {
                        trys++;
                        Directory.Delete(directoryPath, recursive: true);
                    }
                    catch (IOException ex) when (trys < 3)
                    {
                        Log("Cleanup the temporary export directory is repeated after an error (" + directoryPath + "): ", ex, ELogType.WARN);
                        System.Threading.Thread.Sleep(500);
                        // Continue in a do-while jumps to the condition, which is still true while
                        // trys is below 3.
                        continue;
                    }
                    catch (Exception ex)
                    {
                        Log("Error while cleaup temporary export directory: " + directoryPath, ex, ELogType.ERROR);
                    }

                    break;
                } while (trys < 3);
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Joins the remote base setting and the folder name with "/"; throws when the local method
        /// is chosen.
        /// </summary>
        private string GetFTPPath(string directoryName)
        {
            string ftpPath = "";
            if (IsFtpExport)
            {
                ftpPath = Properties.Settings.Default.ExportPathFTP + "/" + directoryName;
            }
            else if (IsSftpExport)
            {
                ftpPath = Properties.Settings.Default.ExportPathSFTP + "/" + directoryName;
            }
            else
            {
                throw new Exception("Export method not implemented.");
            }

            return ftpPath;
        }

        /// <summary>
        /// Rejects null or empty ids, ids with invalid file-name characters, and ids that are empty
        /// after trimming spaces and dots. For example "A1" passes, while ".." and " . " fail.
        /// </summary>
        private static bool IsValidDatasetId(string? id)
        {
            return !string.IsNullOrEmpty(id) &&
                   id.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 &&
                   id.Trim().Trim('.').Length > 0;
        }

        /// <summary>
        /// Ports and identification strings come from settings, so changing them takes effect only
        /// through UpdateVALMETIX. ServerName is the configured alias when enabled, else the
        /// machine name.
        /// </summary>
        private void CreateVALMETIXInstance()
        {
            valmetix = new TireScanMobileInterface( Properties.Settings.Default.SendIdentification, Properties.Settings.Default.ReceiveIdentification,
                                                Properties.Settings.Default.TCPPort,
                                                Properties.Settings.Default.UDPReceivePort, Properties.Settings.Default.UDPSendPort);
            valmetix.ServerName = Properties.Settings.Default.UseOwnServerAlias ? Properties.Settings.Default.OwnDeviceAlias : MachineName;
            valmetix.ServerDescription = "RENTELIO Assistant";
            valmetix.TireScanVersion = GuiController.TireScanVersion;

            valmetix.TSMIJSONReceived += Valmetix_TSMIJSONReceived;
            valmetix.VisualInspectionRequested += OnVALMETIXVisualInspectionRequested;
            valmetix.ErrorOccured += Valmetix_ErrorOccured;
            valmetix.TireArticleListRequested += OnValmetixTireArticleListRequested;
            valmetix.OrderAlreadyExistRequested += OnOrderAlreadyExist;
        }

        /// <summary>
        /// The running server is stopped before a new object is built from current settings and
        /// started.
        /// </summary>
        public void UpdateVALMETIX()
        {
            StopVALMETIXServer();
            CreateVALMETIXInstance();
            StartVALMETIXServer();
        }

        /// <summary>
        /// Answers with one byte, 1 when the order's folder exists and 0 otherwise. The check only
        /// runs when overriding is on and the id is a valid folder name, otherwise the answer is 0.
        /// The finally block sets the answer even when the check throws and the exception is
        /// rethrown.
        /// </summary>
        private void OnOrderAlreadyExist(object? sender, OrderAlreadyExistEventArgs e)
        {
            bool alreadyExist = false;
            // The local destination is built from ExportPath plus the requested order id, matching
            // the folder ExportDataset creates before any suffix.
            string exportDest = Properties.Settings.Default.ExportPath + Path.DirectorySeparatorChar + e.RequestedOrder;

            try
            {
                if (Properties.Settings.Default.OverrideDataset && IsValidDatasetId(e.RequestedOrder))
                {
                    if (IsLocalExport)
                    {
                        alreadyExist = Directory.Exists(exportDest);
                    }
                    else if (IsFtpExport || IsSftpExport)
                    {
                        if (ftp != null)
                        {
                            var dir = new Uri(GetFTPPath(e.RequestedOrder));
                            // A successful create means the folder did not exist, so the test
                            // folder is removed again; a failed create is taken to mean the folder
                            // exists.
                            if (ftp.CreateDirectory(dir))
                            {
                                ftp.DeleteDirectory(dir); // Directory already gets deleted while check for directory.
                            }
                            else
                                alreadyExist = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log(ex);
                throw;
            }
            finally
            {
                e.ResponseBytes = alreadyExist ? new byte[] { 0b_1 } : new byte[] { 0 };
            }
        }

        /// <summary>
        /// Returns early when another handler has already answered. On failure the tray
        /// notification runs on a pool thread, so the server's handler is not held up, and the
        /// exception is rethrown to the server.
        /// </summary>
        private void OnValmetixTireArticleListRequested(object? sender, TireArticleListRequestArgs e)
        {
            try
            {
                if (e.ResponseHandled)
                    return;

                Log($"Tire article list requested from VALMETIX device {e.Client?.Client?.RemoteEndPoint?.ToString()}");

                e.ResponseBytes = TireScanMobileInterface.CreateRentelioTireArticleListBytes(GetCurrentTireArticleFileInfo(), e.RequestInfo?.CompatibleTireArticleListVersion);
                e.ResponseHandled = true;
            }
            catch(Exception ex)
            {
                Logger.Log(ex, $"Failed to handle tire article list VALMETIX request from {e.Client?.Client?.RemoteEndPoint?.ToString()}.", ELogType.ERROR);
                 _ = Task.Run(() => { HandleErrors(ex, ErrorDisplayMethod.SystemTray); });
                throw;
            }
        }

        /// <summary>
        /// Null when the handler has no article file information.
        /// </summary>
        public ArticleFileInfo? GetCurrentTireArticleFileInfo()
        {
            return this.autocompleteListHandler?.TireArticleFileInfo;
        }

        /// <summary>
        /// Async void, so all errors are caught here and shown in the tray. Processing starts only
        /// for non-deletion events on .json files directly inside the Inbox; Path.GetDirectoryName
        /// has no trailing separator, hence the trimmed InboxFolder. InboxFolderFileChanged is
        /// raised for every event, after any processing finished.
        /// </summary>
        private async void FileWatcherDatasetFolder_Changed(object sender, FileSystemEventArgs e)
        {
            try
            {
                if(e.ChangeType != WatcherChangeTypes.Deleted &&
                   (Path.GetDirectoryName(e.FullPath)?.Equals( Path.TrimEndingDirectorySeparator(InboxFolder), StringComparison.CurrentCultureIgnoreCase) ?? false) &&
                   (Path.GetExtension(e.FullPath)?.Equals(".json", StringComparison.CurrentCultureIgnoreCase) ?? false))
                { 
                    // New file detected => process Inbox
                    await ProcessInboxAsync().ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                HandleErrors(ex, ErrorDisplayMethod.SystemTray);
            }

            InboxFolderFileChanged?.Invoke(sender, e);
        }

        /// <summary>
        /// Runs ProcessInbox on a pool thread; its exceptions are shown in the tray rather than
        /// passed to the caller.
        /// </summary>
        public async Task ProcessInboxAsync()
        {
            await Task.Run(() =>
            {
                try
                {
                    ProcessInbox();
                }
                catch (Exception ex)
                {
                    HandleErrors(ex, ErrorDisplayMethod.SystemTray);
                }
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Watcher errors are only logged; the watcher itself is not recreated here.
        /// </summary>
        private void FileWatcherDatasetFolder_Error(object sender, ErrorEventArgs e)
        {
            Logger.Log(e.GetException(), "File Watcher Error: ");
        }

        public event FileSystemEventHandler InboxFolderFileChanged;


        /// <summary>
        /// Held for a whole Inbox pass. One file often raises Created and Changed, which start two
        /// passes; the lock runs them in turn, and the later pass finds the file already moved.
        /// </summary>
        private object inboxProgressLock = new object();


        /// <summary>
        /// Processes the Inbox folder
        /// </summary>
        public void ProcessInbox()
        {
            if (!Directory.Exists(Controller.InboxFolder))
                return;

            Logger.Log("Start processing Inbox.");

            lock (inboxProgressLock)
            {
                if (!IsExportDirectoryValid)
                {
                    // Files stay in the Inbox and are processed by the next pass once the export
                    // path becomes valid.
                    HandleErrors(Properties.ErrorStrings.DATASETS_NOT_EXPORTED_EXPORT_PATH_INVALID, ELogType.WARN, ErrorDisplayMethod.SystemTray);
                    return;
                }

                string[] datasetFilenames;
                lock (movingFileLock)
                {
                    // Do not process folders 'Archived Datasets' and 'Errors'
                    datasetFilenames = Directory.GetFiles(Controller. InboxFolder, "*.json");
                }

                if (datasetFilenames.Length <= 0)
                    return;

                bool archiveInboxFiles = Properties.Settings.Default.ArchiveInboxFiles;

                foreach (var filepath in datasetFilenames)
                {
                    // Checked before each file, so StopServices ends a pass after the current
                    // file.
                    if (servicesStopping)
                        return;

                    TireMapProject? createdProject = null;

                    try
                    {
                        Log("Processing \"" + filepath + "\"");

                        // Create Inbox dataset specific project
                        createdProject = CreateProjectFromDataSet(filepath) ?? throw new Exception("No valid project.");

                        // Export project as selected file formats
                        ExportDataset(createdProject, filepath);

                        lock (movingFileLock)
                        {
                            // Archived files keep their name inside ArchiveFolder, which is
                            // created on demand.
                            if (archiveInboxFiles)
                            {
                                Directory.CreateDirectory(ArchiveFolder);
                                File.Move(filepath, ArchiveFolder + Path.GetFileName(filepath));
                            }
                            else
                            {
                                File.Delete(filepath);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        string realFilename = Path.GetFileNameWithoutExtension(filepath);
                        // The error copy keeps the file's base name with a .json extension, and
                        // the note uses the same base name with .error, which GetExportsWithError
                        // relies on to pair them.
                        string errDestFilepath = ErrorFolder + realFilename + ".json";
                        
                        Log($"Error while processing \"{filepath}\". Moved to \"{errDestFilepath}\".");
                        Log(ex);

                        try
                        {
                            Directory.CreateDirectory(ErrorFolder);
                            string errFilepath = ErrorFolder + realFilename + ".error";
                            // Text is appended, so repeated failures of the same file add notes to
                            // one .error file. The id is empty when parsing failed before a
                            // project existed.
                            File.AppendAllText(errFilepath, $"Failed to export dataset with ID \"{createdProject?.Id}\":\n({ex.GetType()}) {ex.GetInnerstException()?.Message}");

                            lock (movingFileLock)
                            {
                                // Overwrite is allowed, so an older failed copy with the same name
                                // is replaced.
                                File.Move(filepath, errDestFilepath, true);
                            }
                        }
                        catch(Exception ex2)
                        {
                            Log("Error while moving " + filepath + " to error directory: ", ex2, ELogType.ERROR);
                        }

                        // Reported in the tray only, with the innermost exception message.
                        HandleErrors(string.Format(Properties.ErrorStrings.DATASET_X_NOT_PROCESSED, realFilename, ex.GetInnerstException()?.Message), ELogType.ERROR, ErrorDisplayMethod.SystemTray);
                    }
                    
                } // end foreach
            } // end lock
        }

        /// <summary>
        /// Moves every failed .json from Errors back to the Inbox, where the watcher starts a new
        /// pass, and deletes its .error note. A move that finds the same name already in the Inbox
        /// throws, ending the run and reaching the caller after the semaphore is released.
        /// </summary>
        public async Task RetryExportsWithErrorsAsync()
        {
            if (!exportErrorFilesLock.Wait(0)) // one run at a time
                return;

            try
            {
                await Task.Run(() =>
                {
                    FileWithError[] filesWithErrors = GetExportsWithError();

                    if(filesWithErrors.Length > 0)
                    {
                        Log($"Try to re-export failed exports ({filesWithErrors.Length} dataset(s))");

                        foreach (var file in filesWithErrors)
                        {
                            lock (movingFileLock)
                            {
                                File.Move(file.FilePath, Path.Combine(InboxFolder, Path.GetFileName(file.FilePath)), false);
                            }

                            if (!string.IsNullOrEmpty(file.ErrorFilePath))
                            File.Delete(file.ErrorFilePath);
                        }
                    }
                }).ConfigureAwait(false);
            }
            finally
            {
                exportErrorFilesLock.Release();
            } 
        }

        /// <summary>
        /// Each .json in Errors is paired with the .error file of the same name. For example
        /// "Errors\A_1.json" looks for "Errors\A_1.error"; when that is missing, the pair holds an
        /// empty string.
        /// </summary>
        public FileWithError[] GetExportsWithError()
        {
            List<FileWithError> fileList = new();
            if (Directory.Exists(ErrorFolder))
            {
                // Search all files in error folder with extention .json
                foreach (var jsonErrorFile in Directory.GetFiles(ErrorFolder, "*.json"))
                {
                    // Check for an additional error info file with same filename but extension .error
                    var potErrorInfoFile = jsonErrorFile.Replace(".json", ".error", StringComparison.InvariantCultureIgnoreCase);

                    if (!File.Exists(potErrorInfoFile))
                        potErrorInfoFile = string.Empty;

                    fileList.Add(new(jsonErrorFile, potErrorInfoFile));
                }
            }

            return fileList.ToArray();
        }

        /// <summary>
        /// Async void timer handler; errors from the retry run are logged here and not rethrown.
        /// </summary>
        private async void TimerExportErrorFiles_Tick(object sender, EventArgs e)
        {
            try
            {
                await RetryExportsWithErrorsAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "Error when re-exporting failed exports.");
            }
        }

        /// <summary>
        /// Reads a dataset file, builds the project, then chooses one rating parameter set by
        /// season priority: summer, winter, all-season, undefined. The first season present on the
        /// tires that has a valid set wins, so winter and summer tires with no valid summer set use
        /// the winter set. Rating runs only when the resulting rating parameters are not empty.
        /// </summary>
        private Tirescan.Data.TireMapProject? CreateProjectFromDataSet(string? datasetFilepath)
        {
            // A null or empty path returns null, which ProcessInbox turns into an error.
            if (string.IsNullOrEmpty(datasetFilepath))
                return null;

            //  Read one dataset (*.json)
            var jsonString = File.ReadAllText(datasetFilepath);
            TireMapProject createdProject = CreateProjectFromApiJson(jsonString);

            // Regenerate ratings if multiple seasons were measured
            Parameterset[] psets = Tirescan.Core.Controller.Instance.GetAllParametersets();
            // When the project has no tire list this is null and the project's rating parameters
            // are left as they are.
            var unqSeasons = createdProject.Tires?.Select(tire => tire.Season)?.Distinct();

            if (unqSeasons != null)
            {
                // If no season finds a valid set, this default object supplies the rating
                // parameters.
                Parameterset pset = new();
                bool psetFound = false;

                if (unqSeasons.Any(season => season == Tirescan.Data.ETireSeasons.SUMMER))
                {
                    Parameterset psetLoc = psets.FirstOrDefault(pset => pset.ContainsSeason(Tirescan.Data.ETireSeasons.SUMMER));
                    if (psetLoc.IsValid)
                    {
                        pset = psetLoc;
                        psetFound = true;
                    }
                }

                if (!psetFound && unqSeasons.Any(season => season == Tirescan.Data.ETireSeasons.WINTER))
                {
                    Parameterset psetLoc = psets.FirstOrDefault(pset => pset.ContainsSeason(Tirescan.Data.ETireSeasons.WINTER));
                    if (psetLoc.IsValid)
                    {
                        pset = psetLoc;
                        psetFound = true;
                    }
                }

                if (!psetFound && unqSeasons.Any(season => season == Tirescan.Data.ETireSeasons.ALLSEASON))
                {
                    Parameterset psetLoc = psets.FirstOrDefault(pset => pset.ContainsSeason(Tirescan.Data.ETireSeasons.ALLSEASON));
                    if (psetLoc.IsValid)
                    {
                        pset = psetLoc;
                        psetFound = true;
                    }
                }

                if (!psetFound && unqSeasons.Any(season => season == Tirescan.Data.ETireSeasons.UNDEFINED))
                {
                    Parameterset psetLoc = psets.FirstOrDefault(pset => pset.ContainsSeason(Tirescan.Data.ETireSeasons.UNDEFINED));
                    if (psetLoc.IsValid)
                    {
                        pset = psetLoc;
                        psetFound = true;
                    }
                }

                // Assigned once, after the season checks, from whichever set was selected.
                createdProject.RatingParams = pset.CreateTireRatingParams();
            }

            if (!createdProject.RatingParams.IsEmpty)
                Tirescan.Core.Controller.Instance.RateCompleteVehicle(createdProject, true);

            return createdProject;
        }

        /// <summary>
        /// Throws when the JSON is absent or has no values. The command is executed on a new
        /// PkwProject4W and waited on synchronously, so failures arrive wrapped in an
        /// AggregateException, which MakeReadableException later unwraps for display.
        /// </summary>
        private Tirescan.Data.TireMapProject CreateProjectFromApiJson(string datasetJson)
        {
            var json = TireScanApi.CreateJson(datasetJson);

            if(json == null || !json.HasValues)
            {
                throw new Exception("Command is empty");
            }

            // Create JSON project
            TireMapProject createdProject = new PkwProject4W();

            TireScanApi.ExecuteApiCmdAsync(json, createdProject).Wait();

            return createdProject;
        }

        /// <summary>
        /// Sends only the enabled definitions; the answer is an empty byte array when no server
        /// object exists. Errors are shown in the tray on a pool thread and then rethrown to the
        /// server.
        /// </summary>
        private void OnVALMETIXVisualInspectionRequested(object? sender, RENTELIORequestEventArgs e)
        {
            try
            {
                var definitions = this.VisualInspections;
                List<VisualInspectionDefinition> enabledDefinitions = new();

                foreach (var variable in definitions)
                {
                    if(variable.Enabled)
                        enabledDefinitions.Add(variable);
                }

                e.ResponseBytes = valmetix?.CreateVisualInspectionBytes(enabledDefinitions.ToArray()) ?? Array.Empty<byte>();
            }
            catch (Exception ex)
            {
                _ = Task.Run(() => { HandleErrors(ex, ErrorDisplayMethod.SystemTray); });
                throw;
            }
        }


        /// <summary>
        /// The error is logged here and then passed to HandleErrors, which shows it in both the
        /// tray and a message box.
        /// </summary>
        private void Valmetix_ErrorOccured(object? sender, ErrorEventArgs e)
        {
            Log("VALMETIXError", e.GetException(), ELogType.ERROR);
            HandleErrors(e.GetException(), ErrorDisplayMethod.Both);
        }

        /// <summary>
        /// Makes received jobs be stored one at a time.
        /// </summary>
        private object valmetixProgressLock = new object();

        /// <summary>
        /// Stores a received job in the Inbox under "&lt;id&gt;_&lt;guid&gt;.json", for example
        /// "A1_&lt;guid&gt;.json". The project is parsed here only to read and check the id;
        /// ProcessInbox parses the file again for export. Failures are reported on a pool thread
        /// and the exception is rethrown to the server.
        /// </summary>
        private void Valmetix_TSMIJSONReceived(object? sender, RENTELIORequestDataEventArgs e)
        {
            string projectID = string.Empty;

            try
            {
                // Each VALMETIX request handled only once at a time
                lock (valmetixProgressLock)
                {
                    try
                    {
                        IsInProgress = true;

                        // For Inbox job save handling as json to file. Temp files can not be deleted since FileWatcher is async which can lead 
                        // to FileNotFound exceptions.

                        var jobString = e.Data.ToString();

                        // Generate an abitray filename to reduce collision risk.
                        var uniqueFilename = Guid.NewGuid().ToString();
                        // The job is written to the temp folder first, so it gets its final Inbox
                        // name only after the id has been read and checked.
                        var savePath = ApplicationPaths.GetTempPath(true) + uniqueFilename +   ".json";

                        // Get Id for specific filename (saving source)
                        File.WriteAllText(savePath, jobString); // save original json for detailed error messages by an exception.
                        // A missing id throws with the NO_ID_SPECIFIED message.
                        projectID = CreateProjectFromApiJson(jobString)?.Id ?? throw new Exception(Properties.ErrorStrings.NO_ID_SPECIFIED);
                        if (!IsValidDatasetId(projectID))
                            throw new Exception("ID is not a valid file name.");

                        Directory.CreateDirectory(InboxFolder);
                        var dataSet_Id = projectID;
                        // The id prefix identifies the dataset, and the GUID suffix keeps two jobs
                        // with the same id from sharing a file name.
                        string newFilename = InboxFolder + dataSet_Id + "_" + uniqueFilename + ".json";

                        lock (movingFileLock)
                        {
                            File.Move(savePath, newFilename);
                        }
                    } // end try
                    finally
                    {
                        IsInProgress = false;
                    }
                } // end lock
            }
            catch (Exception ex)
            {
                _ = Task.Run(() => 
                { 
                    Exception loggedException = ex;
                    if (ex is WebException webEx)
                    {
                        var response = webEx.Response as FtpWebResponse;

                        // FTP status 550 is replaced by a readable message about the remote path.
                        if (response != null && response.StatusCode == FtpStatusCode.ActionNotTakenFileUnavailable)
                        {
                            loggedException = new Exception(Properties.ErrorStrings.FTP_PATH_NOT_AVAILABLE);
                        }
                    }

                    // When the id is known the message names the dataset; otherwise the plain
                    // exception is shown.
                    if (string.IsNullOrEmpty(projectID))
                    {
                        HandleErrors(loggedException, ErrorDisplayMethod.Both);
                    }
                    else
                    {
                        HandleErrors(projectID, loggedException, ErrorDisplayMethod.Both);
                    }
                });
                throw;
            }
        }

        /// <summary>
        /// A running server is stopped before start is called again.
        /// </summary>
        private void StartVALMETIXServer()
        {
            if (valmetix != null)
            {
                if (valmetix.IsServerRunning) { valmetix.stop(); }
                valmetix.start();
            }
        }

        private void StopVALMETIXServer()
        {
            valmetix?.stop();
        }

        /// <summary>
        /// Builds a new timer on each call, with the interval taken from settings in minutes; for
        /// example 60 gives 3,600,000 ms. Elapsed runs on a pool thread, so the async handler
        /// catches its own errors. Setting Enabled to true already starts the timer.
        /// </summary>
        public void StartAutocompleteListUpdateTimerAsync()
        {
            autocompleteListTimer = new OwnTimers.Timer();
            autocompleteListTimer.Interval = (int)TimeSpan.FromMinutes(Properties.Settings.Default.AutoDownloadAutocompleteListTickMinutes).TotalMilliseconds;
            autocompleteListTimer.Enabled = true;
            autocompleteListTimer.Elapsed += async (object? sender, OwnTimers.ElapsedEventArgs args) => 
            {
                try
                {
                    await UpdateTireAutocompleteListAsync(false, false);
                }
                catch (Exception ex)
                {
                    HandleErrors(ex, ErrorDisplayMethod.Both);
                }
            };

            autocompleteListTimer.Start();
        }

        public void StopAutocompletListUpdateTimer()
        {
            autocompleteListTimer?.Stop();
        }

        /// <summary>
        /// The dataset text is formatted with the id, an empty string and the current time, and the
        /// exception message is appended on a new line. A WarningException is logged as a warning,
        /// anything else as an error.
        /// </summary>
        public static void HandleErrors(string dataSet_ID, Exception ex, ErrorDisplayMethod displayMethod = ErrorDisplayMethod.Both)
        {
            HandleErrors(string.Format(Properties.ErrorStrings.ERROR_ON_DATASET_TEXT, dataSet_ID, string.Empty, DateTime.Now) + "\n" + ex.Message, ex is WarningException ? ELogType.WARN : ELogType.ERROR, displayMethod);
        }

        public static void HandleErrors(Exception ex, ErrorDisplayMethod displayMethod = ErrorDisplayMethod.Both)
        {
            HandleErrors(ex, ex is WarningException ? ELogType.WARN : ELogType.ERROR, displayMethod);
        }

        /// <summary>
        /// The warning icon is chosen when either the level is WARN or the exception is a
        /// WarningException.
        /// </summary>
        public static void HandleErrors(Exception ex, ELogType logLevel, ErrorDisplayMethod displayMethod = ErrorDisplayMethod.Both)
        {
            MessageBoxIcon icon = logLevel == ELogType.WARN || ex is WarningException ? MessageBoxIcon.Warning : MessageBoxIcon.Error;

            HandleErrors(ex, null, MessageBoxButtons.OK, icon, null, logLevel, null, displayMethod);
        }

        /// <summary>
        /// The icon follows the level; levels not listed, such as INFO, keep the warning icon. The
        /// message is wrapped in a new Exception so the central overload can handle it.
        /// </summary>
        public static void HandleErrors(string errorMessage, ELogType logLevel, ErrorDisplayMethod displayMethod = ErrorDisplayMethod.Both, string? trayMessageTag = null)
        {
            MessageBoxIcon icon = MessageBoxIcon.Warning;

            switch (logLevel)
            {
                case ELogType.WARN:
                    icon = MessageBoxIcon.Warning;
                    break;

                case ELogType.ERROR:
                case ELogType.FATAL:
                    icon = MessageBoxIcon.Error;
                    break;

                case ELogType.DEBUG:
                    icon = MessageBoxIcon.None;
                    break;
            }

            HandleErrors(new Exception(errorMessage), null, MessageBoxButtons.OK, icon, null, logLevel, null, displayMethod, trayMessageTag);
        }

        /// <summary>
        /// All overloads end here. The exception chain is flattened for display, with the stack
        /// trace or "Unknown error" as fallback text, and a WarningException found in the chain
        /// forces the warning icon. The original exception is logged, then display flags select the
        /// tray, a message box, or both.
        /// </summary>
        public static DialogResult HandleErrors(Exception ex, string? title,
                                                MessageBoxButtons buttons, MessageBoxIcon icon, ButtonTexts? buttonTexts, ELogType logLevel,
                                                Form? ownerForm, ErrorDisplayMethod displayMethod = ErrorDisplayMethod.Both, string? trayMessageTag = null)
        {
            Exception? flattenedEx = MakeReadableException(ex);
            string? errorMsg = flattenedEx?.Message;
            if (string.IsNullOrEmpty(errorMsg))
                errorMsg = ex.StackTrace ?? "Unknown error";

            if (flattenedEx is WarningException)
                icon = MessageBoxIcon.Warning;

            if (String.IsNullOrEmpty(title))
                title = ApplicationName;

            Log(ex, logLevel);

            if (displayMethod.HasFlag(ErrorDisplayMethod.SystemTray))
            {
                ShowTrayNotification(errorMsg, false, trayMessageTag);
            }

            if (displayMethod.HasFlag(ErrorDisplayMethod.MessageBox))
            {
                // A message box is shown only while a form is open; otherwise the method returns
                // DialogResult.None.
                if (Application.OpenForms.Count > 0)
                {
                    // There are cases when exceptions are thrown while no Form is active (e.g. on application shut down)
                    // then this content wouldn't be executable as MessageBox.Show() needs additional parameters
                    return BigMessageBox.Show(ownerForm, errorMsg, title, buttons, icon, buttonTexts);
                }
            }

            // ErrorDisplayMethod.NONE OR app closed
            return DialogResult.None;
        }

        /// <summary>
        /// Always logs at error level and uses the default display of both tray and message box.
        /// </summary>
        internal static DialogResult MessageHandler_ErrorCallback(Form? ownerForm, ErrorMessageEventArgs e)
        {
            return HandleErrors(e.Exception, e.Title, e.Buttons, e.Icon, e.ButtonTexts, ELogType.ERROR, ownerForm);
        }
        

        /// <summary>
        /// Walks inner exceptions to the deepest one with a non-empty message, flattening
        /// aggregates on the way. For example an AggregateException around
        /// InvalidOperationException("x") around IOException("disk") returns the IOException. A
        /// null input returns null.
        /// </summary>
        [return: NotNullIfNotNull(nameof(ex))]
        private static Exception? MakeReadableException(Exception? ex)
        {
            if (ex is null) return null;

            Exception? currentException = ex;

            while (true)
            {
                if (currentException is AggregateException aggregateException)
                    currentException = aggregateException.Flatten();

                if (currentException.InnerException is not null &&
                    !String.IsNullOrEmpty(currentException.InnerException.Message))
                {
                    currentException = currentException.InnerException;
                }
                else
                    break;
            }

            return currentException;
        }

        /// <summary>
        /// Does nothing while _AppContext is null; a failure to show the notice is logged as a
        /// warning instead of thrown.
        /// </summary>
        public static void ShowTrayNotification(string message, bool temporary, string? tag = null)
        {
            try
            {
                _AppContext?.ShowTrayNotification(message, temporary, tag);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "Failed to show Tray Icon Notification: ", ELogType.WARN);
            }
        }

        /// <summary>
        /// The first call creates and shows the main page; the Disposed handler clears MainPage so
        /// a later call builds a fresh one. An existing page is restored from minimized and brought
        /// to the front.
        /// </summary>
        public void OpenMainPage()
        {
            var mainpage = this.MainPage;

            if(mainpage == null)
            {
                mainpage = new Mainpage();
                mainpage.Disposed += (object? o, EventArgs e) => MainPage = null;
                this.MainPage = mainpage;
                mainpage.Show();
            }
            else
            {
                if(mainpage.WindowState == FormWindowState.Minimized)
                {
                    mainpage.WindowState = FormWindowState.Normal;
                }
                mainpage.Activate();
                mainpage.BringToFront();
            }
        }

        /// <summary>
        /// Starts the support program through the shell and waits until it is ready for input,
        /// which blocks the calling thread. A fixed 4-second delay follows, and cancelling it
        /// throws TaskCanceledException.
        /// </summary>
        public async Task OpenTeamViewerAsync(CancellationToken cancellation = default)
        {
            ProcessStartInfo startTeamViewerAS = new ProcessStartInfo(TeamViewerPath);
            startTeamViewerAS.UseShellExecute = true;
            var process = System.Diagnostics.Process.Start(startTeamViewerAS);
            process?.WaitForInputIdle();

            await Task.Delay(4000, cancellation).ConfigureAwait(false);
        }

        /// <summary>
        /// Only for local export; the folder is created if missing and then opened through the
        /// shell.
        /// </summary>
        public void OpenExportDirectoryInExplorer()
        {
            if (!IsLocalExport)
                return;

            string exportDirectory = Properties.Settings.Default.ExportPath;
            if (!Directory.Exists(exportDirectory))
                Directory.CreateDirectory(exportDirectory);

            Process.Start(new ProcessStartInfo(exportDirectory) { UseShellExecute = true });
        }

        /// <summary>
        /// All Log overloads end in Logger.Log; the exception overload uses the exception's message
        /// as the log text.
        /// </summary>
        public static void Log(string msg)
        {
            Log(msg, null, ELogType.INFO);
        }

        public static void Log(string msg, ELogType type)
        {
            Log(msg, null, type);
        }

        public static void Log(Exception ex, ELogType type = ELogType.ERROR)
        {
            Log(ex.Message, ex, type);
        }

        public static void Log(string msg, Exception? ex, ELogType type)
        {
            Logger.Log(ex, msg, type);
        }

        public static Uri? CreateUri(string path)
        {
            if(string.IsNullOrEmpty(path)) { return null; }

            path = path.Replace("\\", "/");
            path = path.Replace("#", "%23");
            return new Uri(path);
        }

        /// <summary>
        /// Reads this assembly's version, while ApplicationName reads the entry assembly's name.
        /// </summary>
        public static Version GetAppVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version;
        }

        /// <summary>
        /// Builds the FTP or SFTP connection from settings, then sets the user name and decrypted
        /// password. Local export leaves the current connection unchanged. The connection is shared
        /// with the autocomplete handler, and a malformed path is shown as a readable format error.
        /// </summary>
        internal void UpdateExportMethod()
        {
            try
            {
                switch (Properties.Settings.Default.ChoosenExportMethod)
                {
                    case FTP_EXPORT: ftp = new FtpConnection(CreateUri(Properties.Settings.Default.ExportPathFTP)); break;
                    case SFTP_EXPORT: ftp = new SftpConnection(CreateUri(Properties.Settings.Default.ExportPathSFTP)); break;
                }

                if(IsLocalExport == false)
                {
                    ftp.Username = Properties.Settings.Default.FTPUsername;
                    ftp.Password = ServerEncryption.Decrypt(Properties.Settings.Default.FTPPasswort, "<FTP_PASSWORD_DECRYPTION_KEY>");
                }

                autocompleteListHandler.FtpConnection = ftp;
            }
            catch (UriFormatException)
            {
                HandleErrors(new UriFormatException(Properties.ErrorStrings.FTP_PATH_WRONG_FORMAT), ErrorDisplayMethod.Both);
            }
        }

        /// <summary>
        /// Each setting line holds fields separated by ';' whose text parts were encoded by
        /// EncodeSemicolon. Lines with fewer than 11 fields are skipped; 15 fields add the info
        /// texts and 16 add the internal id. Failed boolean or number parses keep the defaults, and
        /// missing presets are added at the end.
        /// </summary>
        private void LoadVisualInspections()
        {
            List <VisualInspectionDefinition> settings = new();

            if(Properties.Settings.Default.VisualInspectionList != null)
            {
                foreach (string line in Properties.Settings.Default.VisualInspectionList)
                {
                    VisualInspectionDefinition def = new VisualInspectionDefinition();
                    var split = line.Split(';');

                    if (split.Length >= 11)
                    {
                        if (Boolean.TryParse(split[0], out bool enabled))
                            def.Enabled = enabled;

                        if (Int32.TryParse(split[1], out int pId))
                            def.PresetId = pId;

                        def.DisplayName = new FixText(GuiController.DecodeSemicolon(split[2]));

                        if (Boolean.TryParse(split[3], out bool eM))
                            def.MarginalEnabled = eM;

                        def.MarginalBtnText = new FixText(GuiController.DecodeSemicolon(split[4]));
                        def.MarginalText = new FixText(GuiController.DecodeSemicolon(split[5]));
                        def.MarginalRecommendation = new FixText(GuiController.DecodeSemicolon(split[6]));

                        if (Boolean.TryParse(split[7], out bool eC))
                            def.CriticalEnabled = eC;

                        def.CriticalBtnText = new FixText(GuiController.DecodeSemicolon(split[8]));
                        def.CriticalText = new FixText(GuiController.DecodeSemicolon(split[9]));
                        def.CriticalRecommendation = new FixText(GuiController.DecodeSemicolon(split[10]));

                        if (split.Length >= 15)
                        {
                            if (Boolean.TryParse(split[11], out bool eI))
                                def.InfoEnabled = eI;

                            def.InfoBtnText = new FixText(GuiController.DecodeSemicolon(split[12]));
                            def.InfoText = new FixText(GuiController.DecodeSemicolon(split[13]));
                            def.InfoRecommendation = new FixText(GuiController.DecodeSemicolon(split[14]));
                        }

                        if(split.Length >= 16)
                        {
                            def.InternID = split[15];
                        }

                        // Lines without an internal id fall back to the display name, so every
                        // loaded definition has one.
                        if(string.IsNullOrWhiteSpace(def.InternID))
                            def.InternID = def.DisplayName;

                        settings.Add(def);
                    }
                }
            }

            // Add missing predefinitions
            _visualInspection = GuiController.UpdateVisualInspectionPresets(settings);
        }

        /// <summary>
        /// Writes 16 fields per definition, each followed by ';', so a line splits into 17 parts
        /// with an empty last one, which the loader ignores. Reading VisualInspections here loads
        /// them first if they are not loaded yet.
        /// </summary>
        private void SaveVisualInspections()
        {
            var inspections = VisualInspections;
            StringCollection setting = new StringCollection();

            if(inspections != null)
            {
                foreach (var variable in inspections)
                {
                    string str = variable.Enabled.ToString() + ";";
                    str += variable.PresetId.ToString() + ";";
                    str += GuiController.EncodeSemicolon(variable.DisplayName?.GetText()) + ";";
                    str += variable.MarginalEnabled.ToString() + ";";
                    str += GuiController.EncodeSemicolon(variable.MarginalBtnText?.GetText()) + ";";
                    str += GuiController.EncodeSemicolon(variable.MarginalText?.GetText()) + ";";
                    str += GuiController.EncodeSemicolon(variable.MarginalRecommendation?.GetText()) + ";";
                    str += variable.CriticalEnabled.ToString() + ";";
                    str += GuiController.EncodeSemicolon(variable.CriticalBtnText?.GetText()) + ";";
                    str += GuiController.EncodeSemicolon(variable.CriticalText?.GetText()) + ";";
                    str += GuiController.EncodeSemicolon(variable.CriticalRecommendation?.GetText()) + ";";
                    str += variable.InfoEnabled.ToString() + ";";
                    str += GuiController.EncodeSemicolon(variable.InfoBtnText?.GetText()) + ";";
                    str += GuiController.EncodeSemicolon(variable.InfoText?.GetText()) + ";";
                    str += GuiController.EncodeSemicolon(variable.InfoRecommendation?.GetText()) + ";";
                    str += GuiController.EncodeSemicolon(variable.InternID) + ";";
                    str.TrimEnd(';');

                    setting.Add(str);
                }
            }

            Properties.Settings.Default.VisualInspectionList = setting;
        }

        /// <summary>
        /// Forwards license controller changes to subscribers of LicenseChanged.
        /// </summary>
        private void OnLicensedChanged(object? sender, EventArgs e)
        {
            RaiseLicenseChangedEvent();
        }

        public void RaiseLicenseChangedEvent()
        {
            LicenseChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The file name is appended by concatenation to the path GetProgramDataPath returns.
        /// </summary>
        private string GetLicenseFilePath(bool createIfNotExists = false)
        {
            return ApplicationPaths.GetProgramDataPath(createIfNotExists, true) + "licenses";
        }

        public UniquenessLevel GetUniquenessIdOfUseLicense()
        {
            return GetUniquenessIdOfUseLicense(license);
        }

        /// <summary>
        /// A ClientId starting with "#" selects the external hardware id, one starting with "2#"
        /// the database instance id, and any other non-blank value this machine. A null or blank
        /// ClientId also yields the database instance id.
        /// </summary>
        private static UniquenessLevel GetUniquenessIdOfUseLicense(ModuleLicense? license)
        {
            if (license != null && !string.IsNullOrWhiteSpace(license.ClientId))
            {
                if (license.ClientId.StartsWith("#"))
                    return UniquenessLevel.ExterneHardwareID;
                else if (license.ClientId.StartsWith("2#"))
                    return UniquenessLevel.TirescanDatabaseInstanceId;
                else
                    return UniquenessLevel.ThisMachine;
            }
            else // The Assistant always uses the strict license level
                return UniquenessLevel.TirescanDatabaseInstanceId;
        }

        /// <summary>
        /// Builds the hardware id at the level the license's ClientId calls for, then checks the
        /// license offline against it.
        /// </summary>
        private async Task GetLicenseStateOfflineAsync(ModuleLicense license)
        {
            string unqLicenseID = await CreateUniqueHardwareIdAsync(GetUniquenessIdOfUseLicense(license));
            LicenseServer.CheckLicenseOffline(license, unqLicenseID);
        }

        /// <summary>
        /// Delegates to the core library and resumes without capturing the calling context.
        /// </summary>
        public static async Task<string> CreateUniqueHardwareIdAsync(UniquenessLevel uniqueness = UniquenessLevel.TirescanDatabaseInstanceId)
        {
            return await Tirescan.Core.Controller.CreateUniqueHardwareIdAsync(uniqueness).ConfigureAwait(false);
        }

        /// <summary>
        /// Holds the downloaded article data, uses the FTP connection set by UpdateExportMethod,
        /// and supplies the article list for device requests.
        /// </summary>
        private TireAutocompleteSourceHandler autocompleteListHandler = new TireAutocompleteSourceHandler();

        /// <summary>
        /// Downloads the tire list and imports auto completion values.
        /// </summary>
        /// <param name="forceDownload">Indicates if <see cref="Properties.Settings.Default.AllowAutomaticUpdateAutocompleteList"/> should be ignored.</param>
        /// <param name="throwDownloadError">Indicates if error should be thrown or only logged to file.</param>
        /// <returns>Read articles if downloaded else <c>-1</c></returns>
        public Task<int> UpdateTireAutocompleteListAsync(bool forceDownload, bool throwDownloadError)
        {
            return Task.Run(() => { return UpdateTireAutocompleteList(forceDownload, throwDownloadError); });
        }

        /// <summary>
        /// Downloads the tire list and imports auto completion values.
        /// </summary>
        /// <param name="forceDownload">Indicates if <see cref="Properties.Settings.Default.AllowAutomaticUpdateAutocompleteList"/> should be ignored.</param>
        /// <param name="throwError">Indicates if error should be thrown or only logged to file.</param>
        /// <returns>Read articles if downloaded else <c>-1</c></returns>
        public int UpdateTireAutocompleteList(bool forceDownload, bool throwError)
        {
            int newArticles = 0;
            bool downloaded = false;

            try
            {
                if (forceDownload || Properties.Settings.Default.AllowAutomaticUpdateAutocompleteList)
                {
                    var exportPath = AutoExportDefaultDirectory;
                    if (string.IsNullOrEmpty(exportPath))
                        throw new WarningException(Properties.ErrorStrings.AUTO_EXPORT_PATH_NOT_SPECIFIED);

                    AutocompleteListSource autocompleteSource = default;
                    // autocompleteSource starts as the enum default and is passed by ref, so the
                    // default stays unless the parse sets it.
                    EnumExtensions.TryParseIfDefined(Properties.Settings.Default.AutocompleteListSource, ref autocompleteSource);
                    downloaded = autocompleteListHandler.AutoDownloadAutocompleteList(autocompleteSource, forceDownload, exportPath);
                }
            }
            catch (FileNotFoundException) when (!throwError)
            {
                //Don'T log if file not found error (e.g. when no file exported yet)
            }
            catch (Exception ex)
            {
                Log("Failed to download autocomplete list: " + ex.Message, ELogType.WARN);
                // When throwError is true, the finally block still reads the list; if reading
                // throws as well, that exception replaces the download error.
                if (throwError) throw;
            }
            finally
            {
                try
                {
                    Log("Reading tire autocomplete list");
                    newArticles = ReadTireAutocompleteList();
                    Log($"Readed {newArticles} items in tire autocomplete list");
                }
                catch (Exception ex)
                {
                    if (throwError)
                        throw;
                    else
                        Log("Failed to update autocomplete list: " + ex.Message, ELogType.WARN);
                }
            }

            return downloaded ? newArticles : -1;
        }

        public Task<int> ReadTireAutocompleteListAsync()
        {
            return Task.Run(ReadTireAutocompleteList);
        }

        public event EventHandler? TireAutocompleteListChanged;
        public event EventHandler? AutocompleteSourcesChanged;

        /// <summary>
        /// Both change events are raised after every read, even when zero articles were found.
        /// </summary>
        public int ReadTireAutocompleteList()
        {
            string path = GetTireAutocompleteLocalFilePath();

            var articleCount = autocompleteListHandler.ReadTireAutocompleteList(path).ArticleCount;

            AutocompleteSourcesChanged?.Invoke(this, EventArgs.Empty);
            TireAutocompleteListChanged?.Invoke(this, EventArgs.Empty);
            return articleCount;
        }

        /// <summary>
        /// Gets local file path where autocomplete list is saved
        /// </summary>
        /// <returns>Local file path</returns>
        public string GetTireAutocompleteLocalFilePath()
        {
            AutocompleteListSource autocompleteSource = default;
            EnumExtensions.TryParseIfDefined(Properties.Settings.Default.AutocompleteListSource, ref autocompleteSource);

            return TireAutocompleteSourceHandler.GetTireAutocompleteLocalFilePath(autocompleteSource);
        }

        /// <summary>
        /// Restores the default parameter sets only when none exist.
        /// </summary>
        public static void UpdateSettings()
        {
            if (Tirescan.Core.Controller.Instance.GetAllParametersets().Length == 0)
            {
                Tirescan.Core.Controller.Instance.ResetParametersetsToDefault();
            }
        }

        /// <summary>
        /// On first use the current cultures are stored as thread defaults, which "Auto" relies on
        /// later. "Auto" takes the parent of that default, for example de-DE gives de, with English
        /// when it is null; any other setting is looked up by name. The core library's display and
        /// output languages are set to the same culture.
        /// </summary>
        public static void InitLanguage()
        {
            if (CultureInfo.DefaultThreadCurrentCulture == null)
                CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture;

            if (CultureInfo.DefaultThreadCurrentUICulture == null)
                CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.CurrentUICulture;

            CultureInfo langInfo;

            if (Controller.LanguageString == "Auto")
                langInfo = CultureInfo.DefaultThreadCurrentCulture?.Parent ?? new CultureInfo("en");
            else
                langInfo = CultureInfo.GetCultureInfo(Properties.Settings.Default.Language);
            
            // Compares against the core DisplayLanguage by reference, so the thread cultures are
            // set only when a different object is chosen.
            if (!ReferenceEquals(langInfo, Language))
                Language = langInfo;

            Tirescan.Core.Controller.DisplayLanguage = langInfo;
            Tirescan.Core.Controller.OutputLanguage = langInfo;
        }

        /// <summary>
        /// Loads the stored licenses and shows the license dialog until a license exists. When the
        /// dialog is cancelled, the application is closed and OperationCanceledException is thrown
        /// so the caller stops its startup.
        /// </summary>
        public void InitLicense(Form? parentForm = null)
        {
            LicenseController.InitLicenses();

            while (LicenseController.License == null)
                if(!LicenseController.ShowLicenseDlg(parentForm ?? MainPage))
                {
                    CloseApplication();
                    throw new OperationCanceledException();
                }
        }
    }
}
