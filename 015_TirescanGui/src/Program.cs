/*
 * Runs the desktop program's single entry point: Main takes a named mutex to tell a first instance
 * from later ones, which start in viewer mode, then sets up WinForms, optional WPF hosting,
 * culture and logging before building the controller and main form and running the message loop.
 * Startup goes through a second mutex, so parallel instances initialize one at a time, and
 * settings errors are turned into user choices recorded in RestartApp. After the loop ends, the
 * finally block releases the instance mutex and then either installs a prepared software update or
 * relaunches the executable. Helpers find other running instances and bring a window to the front.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using LANNELIO;
using Tirescan.Forms;
using Tirescan.Gui.Properties;
using Cyotek.Windows.Forms;

namespace Tirescan.Gui
{
    public static class Program
    {
        [DllImport("user32.dll")]
        static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
        [DllImport("USER32.DLL")]
        static extern bool SetForegroundWindow(IntPtr hWnd);
        /// <summary>
        /// Values passed as nCmdShow to ShowWindow; only MAXIMIZE is used, by BringProcessToFront.
        /// </summary>
        enum SW
        {
            MAXIMIZE = 3, MINIMIZE = 6, SHOW = 9
        }

        /// <summary>
        /// Held by the first instance for the whole message loop; set to null in later instances so
        /// the finally block in Main skips release and dispose.
        /// </summary>
        private static System.Threading.Mutex mainMutex = null;
        /// <summary>
        /// Set only while an update install runs, so a second process cannot start the same install
        /// at the same time.
        /// </summary>
        private static System.Threading.Mutex updateMutex = null;

        /// <summary>
        /// Set by the startup error dialogs and read once, after the message loop, to relaunch the
        /// executable.
        /// </summary>
        public static bool RestartApp { get; set; } = false;
        /// <summary>
        /// Base name for every named mutex here (plain, "_INIT" and "_Update" suffixes), with a
        /// fixed fallback when the application name is null.
        /// </summary>
        public static string AppName { get => LANNELIO.ApplicationPaths.ApplicationName ?? "TireScan"; }

        [STAThread]
        public static void Main()
        {
            var args = Environment.GetCommandLineArgs();
            bool notRunning;
            // With initiallyOwned true, the mutex is owned only when this call creates it;
            // notRunning is false when another process already holds the name.
            mainMutex = new System.Threading.Mutex(true, AppName, out notRunning);
            bool viewerMode = false;
            try
            {
                if (!notRunning)
                {
                    // instance already running
                    viewerMode = true;
                    // A later instance does not own the mutex, so it drops the handle at once
                    // rather than calling ReleaseMutex later, which would throw.
                    mainMutex.Dispose();
                    mainMutex = null;
                }
            }
            catch (Exception e)
            {
                FormMessageHandler.HandleError(e, "");
                return;
            }

            // Must run before any form is created, since visual styles and the text rendering
            // default can only be set before the first window exists.
            PrepareApp();

            try
            {
                if (!PrepareTireScanApp(args, viewerMode))
                {
                    GuiController.CloseApplication();
                    return;
                }

                Application.Run(GuiController.Instance.MainForm);
            }
            catch (Exception e)
            {
                GuiController.HandleErrors(e);
            }
            finally
            {
                // ReleaseMutex has to run on the thread that acquired the mutex, which is the STA
                // main thread here.
                mainMutex?.ReleaseMutex();
                mainMutex?.Dispose();

                try
                {
                    // A pending update takes precedence over a restart; Wait blocks because Main
                    // is synchronous and the process must not exit before the installer has
                    // started.
                    if (GuiController.IsSoftwareUpdateInPreparing)
                        UpdateTireScanSoftware().Wait();
                    else if (RestartApp)
                        Process.Start(new ProcessStartInfo(Application.ExecutablePath)
                        {
                            UseShellExecute = true,
                        });
                }
                catch (Exception e)
                {
                    Logger.Log(e, "Failed to close application correctly.", ELogType.Error);
                }

                GuiController.Log("TireScan closed", ELogType.Debug);
            }
        }

        /// <summary>
        /// Starts the controller's services only after the main form is visible; the try block
        /// catches every exception so none escapes this async void handler, where it could not be
        /// awaited.
        /// </summary>
        private static async void MainForm_Shown(object sender, EventArgs e)
        {
            try
            {
                await GuiController.Instance.StartServicesAsync();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        static public void PrepareApp()
        {
            Application.EnableVisualStyles();
            Application.SetHighDpiMode(System.Windows.Forms.HighDpiMode.DpiUnawareGdiScaled);
            Application.SetCompatibleTextRenderingDefault(false);
            System.Threading.Thread.CurrentThread.SetNameIfEmpty("MainThread");

            try
            {
                PrepareWpfApp();
            }
            catch (Exception ex) when (ex is FileNotFoundException || ex is TypeLoadException)
            {
                // Runtimes without WPF (Mono) have no System.Windows.Application; the WinForms
                // program runs without hosting WPF content.
                Logger.Log(ex, "WPF is not available.", ELogType.Warn);
            }


            // Only Exception instances are reported; any other thrown object is ignored by this
            // handler.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler((sender, e) =>
            {
                if (e.ExceptionObject is Exception ex)
                {
                    GuiController.HandleErrors(ex, Strings.CriticalErrorClosingTitle, Strings.CriticalErrorClosing + ":\n\n");
                }
            });

            // Copies the main thread's culture as the default for threads created later, so
            // background work formats numbers and dates the same way.
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture =
                     System.Globalization.CultureInfo.CurrentCulture;
            System.Globalization.CultureInfo.DefaultThreadCurrentUICulture =
                     System.Globalization.CultureInfo.CurrentUICulture;

            Core.Controller.InitializeLogging();
        }

        static void PrepareWpfApp()
        {
            // A WPF Application is created once for the AppDomain; OnExplicitShutdown keeps it
            // alive while WinForms windows come and go, and it is shut down when the WinForms
            // application exits.
            var wpfApp = new System.Windows.Application();
            wpfApp.ShutdownMode = System.Windows.ShutdownMode.OnExplicitShutdown;
            Application.ApplicationExit += (s, e) => wpfApp.Shutdown();
        }

        /// <summary>Returns false if initialization not successful.</summary>
        /// <returns>shows if the Application is running</returns>
        public static bool PrepareTireScanApp(string[] arguments, bool viewerMode = false)
        {
            GuiController.Log("TireScan starting", ELogType.Debug);
            FormMessageHandler.MessageCallback = GuiController.MessageHandler_MessageCallback;
            FormMessageHandler.ErrorCallback = GuiController.MessageHandler_ErrorCallback;
            
            // The "_INIT" mutex makes instances initialize one at a time; an instance that finds
            // it held waits for its owner to release it.
            using (var initMutex = new System.Threading.Mutex(true, AppName + "_INIT", out var created))
            {
                try
                {
                    if (!created)
                    {
                        try
                        {
                            // Waits at most 20 seconds; on timeout or an exception, created stays
                            // false, initialization continues anyway, and the finally block does
                            // not release the mutex.
                            created = initMutex.WaitOne(20000);
                        }
                        catch
                        {

                        }
                    }

                    try
                    {
                        PrepareConfigDirectory();

                        GuiController.UpdateLanguage();
                        GuiController.CreateInstance();

                        var controller = GuiController.Instance;
                        controller.IsViewerMode = viewerMode;
                        controller.Init();
                        // Without a license, startup stops unless service mode is on; Main then
                        // closes the application.
                        if (!controller.IsLicenseAvailable && !controller.ServiceMode)
                            return false;

                        var mainForm = new MainForm(arguments);
                        mainForm.MaximizeBox = true;
                        mainForm.Shown += MainForm_Shown;

                        controller.MainForm = mainForm;
                    }
                    catch (UpgradeSettingsException ex)
                    {
                        Logger.Log(ex, $"Error while upgrading user settings file.", ELogType.Error);

                        // The Yes button is labelled Exit and the No button Ignore.
                        var res = GuiController.HandleErrors(string.Format(ErrorStrings.FAILED_UPGRADE_SETTINGS_X0_TO_X1_BY_ERROR_X2_SUPPORT_X3, ex.OldVersion, ex.CurrentVersion, ex.Message, $"({Strings.Email}: {Strings.SupportEmail}, {Strings.Phone}: {Strings.SupportTel})"),
                                                             ErrorStrings.FAILED_UPGRADE_SETTINGS_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Warning,
                                                             ButtonTexts.FromYesNo(Strings.Exit, Strings.Ignore));
                        if (res == DialogResult.No)
                        {
                            // Ignore marks the current version as upgraded and relaunches, so the
                            // next start skips the failed upgrade.
                            Upgrader.SetUpgradedSucessfully(GuiController.TireScanVersion);
                            RestartApp = true;
                            return false;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    catch (ConfigurationErrorsException ex)
                    {
                        Logger.Log(ex, $"Error while loading user settings file (\"{ex.Filename}\").", ELogType.Error);

                        var file = ex.Filename;
                        // Button mapping: Yes restarts, No resets the settings, Cancel closes the
                        // application.
                        var btns = ButtonTexts.FromYesNoCancel(Strings.Restart, Strings.ResetSettings, Strings.CloseApplication);
                        var res = GuiController.HandleErrors(
                            string.Format(ErrorStrings.DAMAGED_SETTINGS, Strings.SupportEmail, Strings.SupportTel), 
                            ErrorStrings.DAMAGED_SETTINGS_TITLE,
                            MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, btns);

                        if (res == DialogResult.No)
                        {
                            var msgRes = GuiController.ShowMessageBox(Strings.RestoreSettings, Strings.RestoreSettingsTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                            if (msgRes == DialogResult.OK)
                            {
                                Logger.Log("User selected reset all settings.", ELogType.Debug);
                                if (File.Exists(file))
                                {
                                    // Keeps the damaged file next to the original: "user.config"
                                    // becomes "user_corrupt_" followed by a local timestamp in
                                    // yyyy-MM-dd_HH.mm.ss format, plus ".config".
                                    var newFile = $"{Path.GetDirectoryName(file)}\\{Path.GetFileNameWithoutExtension(file)}_corrupt_{DateTime.Now.ToString("yyyy-MM-dd_HH.mm.ss")}{Path.GetExtension(file)}";
                                    File.Move(file, newFile);
                                }
                                RestartApp = true;
                            }
                            // Every branch returns false, so the main form is never run with
                            // damaged settings; a restart happens only if the user confirmed the
                            // reset.
                            return false;
                        }
                        else if (res == DialogResult.Yes)
                        {
                            Logger.Log("User selected restart.", ELogType.Debug);
                            RestartApp = true;
                            return false;
                        }
                        else
                        {
                            Logger.Log("User selected close application.", ELogType.Debug);
                            return false;
                        }
                    }
                    catch (Exception ex) when (ex.IsOperationCanceledException())
                    {
                        Logger.Log(ex, ELogType.Error);
                        return false;
                    }
                }
                finally
                {
                    // Release only when this instance owns the mutex, because ReleaseMutex on a
                    // mutex the thread does not own throws.
                    if (created)
                    {
                        initMutex.ReleaseMutex();
                    }
                }
            }

            var oldP = Environment.GetEnvironmentVariable("PATH");
            // Prepends "libs;" unless PATH already starts with it or contains ";libs;"; for
            // example "C:\a;C:\b" becomes "libs;C:\a;C:\b", and an empty PATH is left as it is.
            if (!string.IsNullOrEmpty(oldP) && oldP.IndexOf(";libs;") == -1 && oldP.IndexOf("libs;") != 0)
                Environment.SetEnvironmentVariable("PATH", "libs;" + oldP);

            return true;
        }

        static async System.Threading.Tasks.Task UpdateTireScanSoftware()
        {
            // Does nothing unless the updater is the concrete SoftwareUpdater type and reports an
            // update file.
            if (GuiController.SoftwareUpdater is LANNELIO.SoftwareUpdater updater && updater.IsUpdateFileAvailable)
            {
                updateMutex = new System.Threading.Mutex(true, AppName + "_Update", out var created);
                if (created)
                {
                    try
                    {
                        // The registry install folder is combined with the running executable's
                        // file name; when the registry gives nothing, the empty value is passed to
                        // the installer unchanged.
                        var installPath = Core.TsRegistry.GetInstallPath(AppName);
                        if (!string.IsNullOrEmpty(installPath))
                            installPath = Path.Combine(installPath, Path.GetFileName(LANNELIO.ApplicationPaths.GetApplicationExe()));

                        // A false result is turned into an exception, so it gets the same log
                        // entry and message box as a thrown failure.
                        if (!await updater.StartInstallUpdate(installPath))
                            throw new Exception(ErrorStrings.TIRESCAN_UPDATE_NOT_SUCCESSFUL);
                    }
                    catch (Exception ex)
                    {
                        LANNELIO.Logger.Log(ex, "Update failed.", ELogType.Error);
                        FormMessageHandler.ShowMessageBox(ErrorStrings.TIRESCAN_UPDATE_NOT_SUCCESSFUL, Strings.PreparingUpdate, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    finally
                    {
                        updateMutex?.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Runs only when the user config folder is missing: it creates the folder and seeds it
        /// with the files of earlier config folders under local application data.
        /// </summary>
        static void PrepareConfigDirectory()
        {
            var cfgPath = Upgrader.GetUserConfigDirectory();
            var cfgDir = Path.GetDirectoryName(cfgPath);
            if (!Directory.Exists(cfgDir))
            {
                var appConfigDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\RenbeTix\\";
                IOrderedEnumerable<string> cfgDirs = null;
                if (Directory.Exists(appConfigDir))
                {
                    // Keeps folders whose path ends with a backslash, the executable's name, an
                    // underscore, any text, an underscore and a final run of lowercase letters or
                    // digits; they are sorted newest creation time first, and the query is
                    // evaluated only in the copy loop.
                    cfgDirs = Directory.GetDirectories(appConfigDir)
                                       .Where(dir => Regex.IsMatch(dir, @"\\TireScan.exe_.+_[a-z0-9]+$"))
                                       .OrderByDescending(Directory.GetCreationTimeUtc);
                }

                Directory.CreateDirectory(cfgDir ?? string.Empty);
                if (cfgDirs != null)
                {
                    foreach (var dir in cfgDirs)
                    {
                        LANNELIO.DirectoryExtensions.CopyFilesRecursive(dir, cfgDir!, false);
                    }
                }
            }
        }

        /// <summary>
        /// Matches processes by name and drops the current process by its id, so the result lists
        /// other instances only and is an empty array when there are none.
        /// </summary>
        public static Process[] GetOtherAppInstances(string appName)
        {
            var current = Process.GetCurrentProcess().Id;
            var procs = Process.GetProcessesByName(appName).Where(a => a.Id != current);
            return procs?.Any() != true ? new Process[0] : procs.ToArray();
        }

        /// <summary>
        /// Returns false for a null process or one without a main window handle; otherwise it
        /// maximizes the window and returns whether it became the foreground window.
        /// </summary>
        public static bool BringProcessToFront(Process process)
        {
            if (process is null)
                return false;

            IntPtr handle = process.MainWindowHandle;
            if (handle.ToInt64() < 1)
                return false; // not running

            ShowWindow(handle, (int)SW.MAXIMIZE);
            return SetForegroundWindow(handle);
        }
    }
}
