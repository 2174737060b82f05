/*
 * Starts the application once per user session. It reads -autostart and -debug, and when packaged
 * it also treats a StartupTask activation as autostart; it then sets log level and culture. Before
 * taking the named mutex it closes processes of an older MSIX version. A launch that cannot own
 * the mutex calls RENTELIOAssistantContext.ShowMainPageFromOtherInstance and exits. The owner
 * installs a WM_CLOSE filter, prepares data folders and settings, runs migrations, creates the
 * Controller and runs the message loop. On exit it stops services, deletes temp data, releases the
 * mutex and relaunches itself if RestartApp is set.
 */
using System.Globalization;
using System.Reflection;
using System.Runtime.Versioning;
using System.Security.Permissions;
using LANNELIO;
using Tirescan.Data;
using Tirescan.Forms;
using Tirescan.Gui;

namespace DrariZo
{
    static class Program
    {
        /// <summary>
        /// Held for the whole run so later launches find it already owned; released near the end of
        /// Main.
        /// </summary>
        private static Mutex? mutex;

        /// <summary>
        /// Checked last in Main; when true, a new copy of the executable is started after the mutex
        /// is released.
        /// </summary>
        public static bool RestartApp { get; set; }

        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main()
        {                      
            // The flags are matched case-insensitively anywhere in the argument list, including
            // the executable path at index 0.
            var args = Environment.GetCommandLineArgs();
            bool startWithWindows = 
                args != null && 
                args.Any(arg => arg.Equals("-autostart", StringComparison.CurrentCultureIgnoreCase));

            bool debug = 
                args != null && 
                args.Any(arg => arg.Equals("-debug", StringComparison.CurrentCultureIgnoreCase));

            FormMessageHandler.ErrorCallback = new ErrorMessageFunc(Controller.MessageHandler_ErrorCallback);

            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnUnhandledException);
            
            ApplicationConfiguration.Initialize();
            Application.SetDefaultFont(new Font("Segoe UI", 10f));
            
            // A packaged app started by its StartupTask may have no -autostart argument, so the
            // activation kind is checked instead.
            if(!startWithWindows && PackageHelper.IsAppPackaged)
            {
                var activationArgs = Windows.ApplicationModel.AppInstance.GetActivatedEventArgs();
                startWithWindows = activationArgs?.Kind == Windows.ApplicationModel.Activation.ActivationKind.StartupTask;
            }            

            var appName = PackageHelper.AppName;
            var appVersion = Controller.GetAppVersion();
            CloseMessageFilter? messageFilter = null;
            
            try
            {
                if (debug)
                {
                    Logger.LogTypeFilter = ELogType.debug;
                }
                else
                {
                    Logger.LogTypeFilter = ELogType.info;
                }

                // Copies the current cultures into the defaults, so threads that do not set their
                // own, such as task continuations, format the same way.
                CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture;
                CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.CurrentUICulture;

                // Close old MSIX package instance before startup and migration.
                if (PackageHelper.IsAppPackaged && !Properties.Settings.Default.MsixPackageMigrationDone)
                {
                    try
                    {
                        // Runs before the mutex is taken. An old instance with the same app name
                        // would hold the same-named mutex and make this launch exit as a second
                        // instance. Skipped once MsixPackageMigrationDone is set.
                        if (PackageHelper.TryGetPreviousMsixPackage(out var previousPackage) && previousPackage != null)
                        {
                            Logger.Log("Previous MSIX package detected. Closing its running instances before startup/migration.", ELogType.info);
                            PackageHelper.TerminatePackageInstances(previousPackage, appName);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(ex, "Error while closing old MSIX package instance.", ELogType.error);
                    }
                }
 
                // initiallyOwned is true, so the creating thread owns the mutex; mutexCreated is
                // false when another process already created it.
                mutex = new Mutex(true, appName, out bool mutexCreated);
                try
                {
                    if (!mutexCreated)
                    {
                        RENTELIOAssistantContext.ShowMainPageFromOtherInstance();

                        // Closed and nulled here, so the cleanup at the end of Main is a no-op for
                        // this early exit.
                        mutex.Close();
                        mutex = null;
                        return;
                    }
                }
                catch (Exception ex)
                {
                    FormMessageHandler.HandleError(ex);                    
                    return;
                }

                // Message filter to close application by WM_CLOSE (e.g. from installer).
                messageFilter = new CloseMessageFilter();
                // Added before the message loop and removed in the outer finally.
                Application.AddMessageFilter(messageFilter);

                LANNELIO.ApplicationPaths.GetProgramDataPath(true, true); // create and clear temp folder on startup
                Tirescan.Gui.GuiController.InitTireScanSettings();

                // Upgrade
                var oldMsixPackageIdToUninstall = Upgrader.MigrateFromPreviousMsixPackage();
                // The MSI migration is skipped on autostart launches, while the MSIX migration
                // runs on every start and returns the full name of a package to remove, if any.
                if (!startWithWindows)
                {
                    Upgrader.MigrateFromPreviousMsiPackage();
                }
                if (!string.IsNullOrEmpty(oldMsixPackageIdToUninstall))
                {
                    // The returned task is not awaited, so removal runs alongside startup and its
                    // outcome is only logged inside UninstallMsixPackageAsync.
                    PackageHelper.UninstallMsixPackageAsync(oldMsixPackageIdToUninstall);
                }

                if (Upgrader.IsSettingsUpgradeRequired)
                {
                    // The settings upgrade runs before the Controller instance is created and
                    // initialised.
                    Upgrader.Upgrade(appVersion, out _);
                }

                Controller.CreateInstance();
                Controller.InitLanguage();
                Controller.UpdateSettings();

                Controller.Log($"{appName} {appVersion} started.");

                using(var appContext = new RENTELIOAssistantContext())
                {
                    try
                    {
                        // The context is published on Controller first, because
                        // OnUnhandledException and other code reach it through
                        // Controller._AppContext.
                        Controller._AppContext = appContext;
                        Controller._Instance!.InitLicense(null);
                        Controller._Instance.UpdateExportMethod();
                        // The continuation runs whether the list update succeeded or failed; the
                        // timer starts only when the setting allows it.
                        _ = Controller._Instance.UpdateTireAutocompleteListAsync(false, false).ContinueWith(task =>
                        {
                            if (Properties.Settings.Default.AllowAutomaticUpdateAutocompleteList)
                            {
                                Controller._Instance!.StartAutocompleteListUpdateTimerAsync();
                            }
                        });

                        Controller._Instance.StartServicesAsync(CancellationToken.None);
                        // On autostart the main page stays hidden unless the export directory is
                        // invalid, in which case it opens anyway.
                        if (!startWithWindows ||                            
                            !Controller._Instance.IsExportDirectoryValid)
                        {
                            Controller._Instance.OpenMainPage();
                        }

                        Application.Run(appContext);
                    }
                    catch (Exception ex) when (ex.IsOperationCanceledException()) { }
                    finally
                    {
                        // StopServices runs on normal exit, after a swallowed cancellation, and on
                        // other errors, which then reach the outer catch.
                        Controller._Instance!.StopServices();    
                    }
                }                
            }
            catch (Exception e)
            {
                // After an error is reported, logging, temp cleanup, mutex release and restart
                // still run below.
                Controller.HandleErrors(e, ErrorDisplayMethod.Both);
            }
            finally
            {
                if (messageFilter != null)
                {
                    Application.RemoveMessageFilter(messageFilter);
                }
            }
            
            // Reached after a normal exit or a handled error, but not after the early returns for
            // a second instance or a mutex failure.
            Controller.Log($"{appName} {appVersion} closed.");
            ApplicationPaths.TryDeleteTempPath();

            mutex?.Close();
            mutex = null;

            if (RestartApp)
            {
                // Started only after the mutex is closed, so the new process can become the owning
                // instance.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(
                    Application.ExecutablePath)
                {
                    UseShellExecute = true
                });
            }
        }

        /// <summary>
        /// Reports and logs the crash as fatal, then hides the tray icon before the runtime ends
        /// the process.
        /// </summary>
        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            var ex = (Exception)e.ExceptionObject;
            Controller.HandleErrors(ex, ELogType.fatal, ErrorDisplayMethod.Both);
            Controller.Log("Application crashed.", ex, ELogType.fatal);
            Controller._AppContext?.SetTrayIconVisibility(false);
        }

        /// <summary>
        /// Uses the executing assembly's name, which can differ from PackageHelper.AppName when
        /// that was set or the entry assembly differs.
        /// </summary>
        public static string GetAppName()
        {
            return Assembly.GetExecutingAssembly().GetName().Name ?? "";
        }

        /// <summary>
        /// Returns processes sharing that name other than this one, or an empty array when there
        /// are none.
        /// </summary>
        public static System.Diagnostics.Process[] GetOtherAppInstances()
        {
            var appName = GetAppName();
            int currentProcessId = System.Diagnostics.Process.GetCurrentProcess().Id;

            var otherInstances = System.Diagnostics.Process.GetProcessesByName(appName)
                .Where(a => a.Id != currentProcessId);
            if (otherInstances == null ||
                otherInstances.Count() == 0)
            {
                return Array.Empty<System.Diagnostics.Process>();
            }

            return otherInstances.ToArray();
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        private class CloseMessageFilter : IMessageFilter
        {
            public bool PreFilterMessage(ref Message m)
            {
                // Returning true consumes WM_CLOSE so no window receives it, and shutdown goes
                // through Controller.CloseApplication instead. The filter only sees messages taken
                // from this thread's queue.
                if (m.Msg == 0x0010) // WM_CLOSE
                {
                    Logger.Log("Closing application by WM_CLOSE.", ELogType.info);
                    Controller._Instance?.CloseApplication();
                    return true;
                }

                return false;
            }
        }
    }
}
