/*
 * Gathers the install, upgrade and autostart helpers the app uses, whether it runs as an MSIX
 * package or as a classic installation. AppName is cached from the entry assembly unless set, and
 * it is the default for display names, process names, startup task ids and Run-key value names.
 * IsAppPackaged is probed once and cached; it chooses between the StartupTask and Registry
 * autostart paths and gates the MSIX lookups. Classic installs are found by DisplayName under the
 * HKLM Uninstall keys and removed by running their UninstallString. Older MSIX versions are found
 * through PackageManager, their processes closed, then removed.
 */
using System.Diagnostics;
using System.Reflection;
using Microsoft.Win32;
using Windows.ApplicationModel;
using Windows.Management.Deployment;

namespace DrariZo
{
    /// <summary>
    /// Auto is the first member and so the enum's default value. The autostart methods treat it as
    /// "choose by IsAppPackaged".
    /// </summary>
    public enum EAutoStartMethod
    {
        Auto,
        StartupTask,
        Registry
    }

    public static class PackageHelper
    {
        /// <summary>
        /// Backing cache for AppName; it stays null until it is first read or explicitly set.
        /// </summary>
        private static string? _appName;

        public static string AppName
        {
            get
            {
                // The check is for null or empty. An entry assembly without a name therefore
                // stores an empty string, which is derived again on every read.
                if(string.IsNullOrEmpty(_appName))
                {
                    _appName = Assembly.GetEntryAssembly()?.GetName().Name ?? string.Empty;
                }

                return _appName;
            }
            set
            {
                // Rejecting empty values means the setter can never put AppName back into its
                // lazily derived state.
                if (string.IsNullOrEmpty(value))
                {
                    throw new Exception("AppName cannot be null or empty.");
                }

                _appName = value;
            }
        }        
        /// <summary>
        /// Tri-state cache: null means not yet probed, and once it has a value the probe never runs
        /// again. Being public, it can also be preset from outside.
        /// </summary>
        public static bool? _isAppPackaged;
        public static bool IsAppPackaged
        {
            get
            {
                if (!_isAppPackaged.HasValue)
                {
                    try
                    {
                        // Package.Current throws when the process has no package identity, and the
                        // catch turns that into false. Any other failure is treated as unpackaged
                        // as well.
                        _isAppPackaged = Windows.ApplicationModel.Package.Current.Id != null;
                    }
                    catch
                    {
                        _isAppPackaged = false;
                    }
                }

                return _isAppPackaged.Value;
            }
        }

        public static bool IsUnpackagedAppInstalled()
        {
            return IsUnpackagedAppInstalled(AppName);
        }

        public static bool IsUnpackagedAppInstalled(string appName)
        {
            return GetUnpackagedAppInstallations(appName).Any();
        }

        public static RegistryKey[] GetUnpackagedAppInstallations()
        {
            return GetUnpackagedAppInstallations(AppName);
        }

        /// <summary>
        /// Returns open RegistryKey handles, one for each matching entry, and the caller owns them.
        /// Both the Wow6432Node view and the native Uninstall key are searched, so one product can
        /// appear twice. DisplayName must equal appName exactly, case-sensitively. A missing parent
        /// key is simply skipped.
        /// </summary>
        public static RegistryKey[] GetUnpackagedAppInstallations(string appName)
        {
            var uninstallSubkeys = new[]
            {
                @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall",
                @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall",
            };

            var appSubKeys = new List<RegistryKey>();

            foreach (var subKeyName in uninstallSubkeys)
            {
                using (var parent = Registry.LocalMachine.OpenSubKey(subKeyName))
                {
                    if (parent != null)
                    {
                        foreach (var keyName in parent.GetSubKeyNames())
                        {
                            // Opened read-only; a key that cannot be opened comes back null and is
                            // skipped.
                            var subKey = parent.OpenSubKey(keyName);

                            if (subKey != null)
                            {
                                var displayName = subKey.GetValue("DisplayName")?.ToString();
                                if (displayName == appName)
                                {
                                    appSubKeys.Add(subKey);
                                }
                                else
                                {
                                    // Non-matching keys are closed at once, so only the returned
                                    // handles stay open.
                                    subKey.Dispose();
                                }
                            }
                        }
                    }
                }
            }

            return appSubKeys.ToArray();
        }

        /// <summary>
        /// Runs the entry's UninstallString through cmd.exe and waits for it, returning true only
        /// on exit code 0. A missing or empty UninstallString, or a process that fails to start,
        /// yields false. Cancelling the token ends the wait with an exception but does not stop the
        /// uninstaller.
        /// </summary>
        public static async Task<bool> UninstallUnpackagedAppByRegistryKey(
            RegistryKey appRegistryKey,
            CancellationToken cancellationToken = default)
        {
            ArgumentNullException.ThrowIfNull(appRegistryKey, nameof(appRegistryKey));
            if (appRegistryKey.GetValue("UninstallString") is string uninstallString &&
                !string.IsNullOrEmpty(uninstallString))
            {
                // An MsiExec command containing /I and no /x is turned into a removal; for example
                // "MsiExec.exe /I{id}" becomes "MsiExec.exe /x{id}". The checks are
                // case-sensitive, so "msiexec" or "/i" is left unchanged.
                if (uninstallString.StartsWith("MsiExec") &&
                    uninstallString.Contains("/I") &&
                    !uninstallString.Contains("/x")) 
                {
                    uninstallString = uninstallString.Replace("/I", "/x");                    
                }

                // The command line follows /c unquoted, so cmd parses it exactly as stored;
                // CreateNoWindow with UseShellExecute false keeps the console hidden.
                var process = System.Diagnostics.Process.Start(
                    new System.Diagnostics.ProcessStartInfo("cmd.exe", $"/c {uninstallString}")
                    {
                        UseShellExecute = false,
                        CreateNoWindow = true
                    });

                if(process != null)
                {
                    await process.WaitForExitAsync(cancellationToken);
                    return process.ExitCode == 0;
                }                
            }

            return false;
        }

        public static bool TryGetPreviousMsixPackage(out Windows.ApplicationModel.Package? oldPackage)
        {
            oldPackage = null;

            if (!IsAppPackaged)
            {
                return false;          
            }

            try
            {
                var currentPackage = Windows.ApplicationModel.Package.Current;
                var packageManager = new Windows.Management.Deployment.PackageManager();

                oldPackage = packageManager.FindPackagesForUser(string.Empty)
                    .Where((package) => string.Equals(package.Id.Name, currentPackage.Id.Name, StringComparison.OrdinalIgnoreCase) &&
                        !IsSamePackage(package, currentPackage))
                    .OrderByDescending((package) => new Version((int)package.Id.Version.Major, (int)package.Id.Version.Minor,
                        (int)package.Id.Version.Build, (int)package.Id.Version.Revision))
                    .FirstOrDefault();

                return oldPackage != null;
            }
            catch (Exception ex)
            {
                LANNELIO.Logger.Log(ex, "Error while searching for a previous MSIX package.", LANNELIO.ELogType.error);
                return false;
            }

            static bool IsSamePackage(Windows.ApplicationModel.Package package, Windows.ApplicationModel.Package currentPackage)
            {
                // The full name also carries version, architecture and publisher id, so the same
                // name with any of those differing counts as another package.
                return string.Equals(package.Id.FullName, currentPackage.Id.FullName, StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Builds the package's per-user data folder under LocalApplicationData\Packages; it does
        /// not check whether the folder exists.
        /// </summary>
        public static string GetPackageDataRoot(string packageFamilyName)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "Packages", packageFamilyName);
        }

        /// <summary>
        /// Uninstall MSIX-Package by package full name
        /// </summary>
        /// <param name="packageFullName">full name of the package to uninstall</param>
        public static async Task<bool> UninstallMsixPackageAsync(string packageFullName, CancellationToken cancellationToken = default)
        {
            // An empty name returns false without calling PackageManager.
            if (string.IsNullOrEmpty(packageFullName))
            {
                return false;
            }

            try
            {
                LANNELIO.Logger.Log($"Try uninstalling old MSIX package '{packageFullName}'.", LANNELIO.ELogType.info);

                var packageManager = new PackageManager();
                // AsTask links the token to the WinRT operation. Any exception, including
                // cancellation, is caught below, logged, and returns false.
                var result = await packageManager.RemovePackageAsync(packageFullName, RemovalOptions.None)
                    .AsTask(cancellationToken);

                // A non-null ExtendedErrorCode marks a failed removal, reported with the result's
                // ErrorText.
                if (result.ExtendedErrorCode != null)
                {
                    LANNELIO.Logger.Log($"Failed to uninstall old MSIX package '{packageFullName}': {result.ErrorText}", LANNELIO.ELogType.info);
                    return false;
                }

                LANNELIO.Logger.Log($"Old MSIX package '{packageFullName}' was uninstalled.", LANNELIO.ELogType.info);
                return true;
            }
            catch (Exception ex)
            {
                LANNELIO.Logger.Log(ex, $"Error while uninstalling old MSIX package '{packageFullName}'.", LANNELIO.ELogType.error);
                return false;
            }
        }

        /// <summary>
        /// Reads the startup task state the system stores for a package family, so it can check an
        /// older package without activating it. taskId falls back to AppName. A missing key, a
        /// non-integer State, or any error yields false.
        /// </summary>
        public static bool WasPackageAutoStartEnabled(string packageFamilyName, string? taskId = null)
        {
            if (string.IsNullOrEmpty(taskId))
            {
                taskId = AppName;
            }

            try
            {
                var subKey = $@"Software\Classes\Local Settings\Software\Microsoft\Windows\CurrentVersion\AppModel\SystemAppData\{packageFamilyName}\{taskId}";

                using (var key = Registry.CurrentUser.OpenSubKey(subKey))
                {
                    // The pattern requires a boxed int (a DWORD value); any other value type falls
                    // through to false.
                    if (key?.GetValue("State") is int value)
                    {
                        // Enabled = 2, EnabledByPolicy = 4
                        return value == 2 || value == 4;
                    }
                }
            }
            catch (Exception ex)
            {
                LANNELIO.Logger.Log(ex, $"Failed to read autostart state of previous package '{packageFamilyName}'.", LANNELIO.ELogType.error);
            }

            return false;
        }

        /// <summary>
        /// Closes every process named processName (default AppName) whose executable lies under the
        /// package's install folder, skipping the current process. Each one gets CloseMainWindow
        /// and up to gracefulTimeoutMs to exit; if still running, its whole tree is killed,
        /// followed by a second wait of up to gracefulTimeoutMs. With the 5000 ms default, one
        /// process can take about 10 s. Returns how many were handled, or 0 when the install path
        /// cannot be read.
        /// </summary>
        public static int TerminatePackageInstances(
            Windows.ApplicationModel.Package package,
            string? processName = null,
            int gracefulTimeoutMs = 5000)
        {
            ArgumentNullException.ThrowIfNull(package, nameof(package));

            if (string.IsNullOrEmpty(processName))
            {
                processName = AppName;
            }

            string? installPath = null;
            try
            {
                installPath = package.InstalledLocation?.Path;
            }
            catch
            {
                // Ignore removed packages where install location might no longer be available.
            }

            if (string.IsNullOrEmpty(installPath))
            {
                return 0;
            }

            int terminatedProcesses = 0;
            int currentProcessId = Environment.ProcessId;

            foreach (Process process in Process.GetProcessesByName(processName))
            {
                try
                {
                    if (process.Id == currentProcessId)
                    {
                        continue;
                    }

                    string? processPath = null;
                    try
                    {
                        processPath = process.MainModule?.FileName;
                    }
                    catch
                    {
                        // Ignore missing process path (access rights or process exited).
                    }

                    // The prefix match on the install folder separates the old package's processes
                    // from same-named ones elsewhere, such as the current package's. Processes
                    // whose path cannot be read are left alone.
                    if (string.IsNullOrEmpty(processPath) ||
                        !processPath.StartsWith(installPath, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }

                    LANNELIO.Logger.Log($"Closing old MSIX package instance (PID {process.Id}): {processPath}", LANNELIO.ELogType.info);

                    try
                    {
                        process.CloseMainWindow();
                    }
                    catch
                    {
                        // Continue with forced termination of the process tree.
                    }

                    // HasExited is checked again so that a process exiting right at the timeout is
                    // not killed. Kill(true) also ends its child processes.
                    if (!process.WaitForExit(gracefulTimeoutMs) && !process.HasExited)
                    {
                        process.Kill(true);
                    }

                    process.WaitForExit(gracefulTimeoutMs);
                    // Counted even if the final wait timed out.
                    terminatedProcesses++;
                }
                catch (Exception ex)
                {
                    LANNELIO.Logger.Log(ex, $"Failed to terminate old MSIX package instance (PID {process.Id}).", LANNELIO.ELogType.error);
                }
                finally
                {
                    // Every Process returned by GetProcessesByName is disposed, including the
                    // skipped ones.
                    process.Dispose();
                }
            }

            return terminatedProcesses;
        }

        /// <summary>
        /// Auto resolves to StartupTask when packaged and to Registry otherwise, and an empty
        /// appName falls back to AppName. StartupTask counts Enabled or EnabledByPolicy as
        /// registered. Registry requires the Run value named appName to contain the current
        /// executable's path, so an entry pointing at another copy reads as false.
        /// </summary>
        public static async Task<bool> IsAutoStartRegistered(string? appName = null, EAutoStartMethod method = default)
        {
            if (method == default)
            {
                method = IsAppPackaged ? EAutoStartMethod.StartupTask : EAutoStartMethod.Registry;
            }

            if (string.IsNullOrEmpty(appName))
            {
                appName = AppName;
            }

            if (method == EAutoStartMethod.StartupTask)
            {
                try
                {
                    var startupTask = await StartupTask.GetAsync(appName!);
                    return startupTask.State == StartupTaskState.Enabled ||
                        startupTask.State == StartupTaskState.EnabledByPolicy;
                }
                catch (Exception ex) when (string.IsNullOrEmpty(ex.Message))
                {
                    // Only exceptions with an empty message are replaced by this localized
                    // InvalidOperationException; all others propagate unchanged.
                    throw new InvalidOperationException(DrariZo.Properties.ErrorStrings.AUTOSTART_REQUEST_FAILED);
                }
            }
            else if (method == EAutoStartMethod.Registry)
            {
                var path = System.Diagnostics.Process.GetCurrentProcess()?.MainModule?.FileName;
                if (path is not null)
                {
                    // Contains rather than equality lets a quoted path, or one followed by
                    // arguments, still match.
                    return (GetAutoStartRegistryKey(false)?.GetValue(appName!) as string)?.Contains(path) ?? false;
                }
            }

            return false;
        }
        /// <summary>
        /// Applies the requested state, then re-reads it through IsAutoStartRegistered and returns
        /// whether the two now agree. Example: a task in DisabledByUser is never sent
        /// RequestEnableAsync, so enabling it returns false. Exceptions from StartupTask.GetAsync
        /// propagate to the caller.
        /// </summary>
        public static async Task<bool> SetAppAutoStart(bool enableAutoStart, string? appName = null, EAutoStartMethod method = default)
        {
            if (method == default)
            {
                method = IsAppPackaged ? EAutoStartMethod.StartupTask : EAutoStartMethod.Registry;
            }

            if (string.IsNullOrEmpty(appName))
            {
                appName = AppName;
            }

            if (method == EAutoStartMethod.StartupTask)
            {
                StartupTask? startupTask = null;

                startupTask = await StartupTask.GetAsync(appName!);

                if (enableAutoStart)
                {
                    if (startupTask.State == StartupTaskState.Disabled ||
                        startupTask.State == StartupTaskState.DisabledByPolicy)
                    {
                        await startupTask.RequestEnableAsync();
                    }
                }
                else
                {
                    if (startupTask?.State == StartupTaskState.Enabled ||
                            startupTask?.State == StartupTaskState.EnabledByPolicy)
                    {
                        startupTask?.Disable();
                    }
                }
            }
            else if (method == EAutoStartMethod.Registry)
            {
                var path = System.Diagnostics.Process.GetCurrentProcess()?.MainModule?.FileName;
                if (path is not null && appName is not null)
                {
                    if (enableAutoStart)
                    {
                        // Stores the bare executable path as the value named appName, overwriting
                        // any earlier value.
                        GetAutoStartRegistryKey(true)?.SetValue(appName, path);
                    }
                    else
                    {
                        // DeleteValue does not throw if the value is missing, so disabling when no
                        // entry exists succeeds.
                        GetAutoStartRegistryKey(true)?.DeleteValue(appName, false);
                    }
                }
                else
                {
                    // Without an executable path nothing was changed, so this returns false
                    // without verifying.
                    return false;
                }
            }

            var entryExists = await IsAutoStartRegistered(appName, method);
            return entryExists == enableAutoStart;
        }

        /// <summary>
        /// Per-user Run key, opened writable only when it is to be changed; the result is null if
        /// the key is absent.
        /// </summary>
        private static RegistryKey? GetAutoStartRegistryKey(bool writeable)
        {
            return Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", writeable);
        }
    }
}
