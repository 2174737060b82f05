namespace DrariZo
{
    using LANNELIO;

    using Microsoft.Win32;
    using System;
    using System.Configuration;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using Tirescan.Core;
    using Tirescan.Forms;
    using Tirescan.Gui;
    using Windows.ApplicationModel;
    using Windows.Storage;
    using static Properties.ErrorStrings;
    using static Properties.Strings;
    using static DrariZo.Controller;
    using Settings = DrariZo.Properties.Settings;

    /// <summary>
    /// Helper class for handling upgrades of the application.
    /// Upgrades Apps integrated settings and copies files to different locations.
    /// </summary>
    internal static class Upgrader
    {
        /// <summary>
        /// The previous version that was upgraded.
        /// </summary>
        public static Version OldVersion { get; private set; }

        /// <summary>
        /// True, if App Settings must be updated by Upgrader.
        /// </summary>
        public static bool IsSettingsUpgradeRequired { get => Settings.Default.UpgradeRequired; set => Settings.Default.UpgradeRequired = value; }

        /// <summary>
        /// Upgrades application.
        /// </summary>
        /// <param name="currentVersion">Version of the running app.</param>
        /// <param name="oldVersion">The previous version.</param>
        public static void Upgrade(Version currentVersion, out Version oldVersion)
        {
            // Runs before Settings.Upgrade so files from an older per-version config folder are
            // already in place for it to read.
            UpgradeOldLocalAppDataPath();

            Settings.Default.Upgrade();

            Tirescan.Gui.GuiController.UpgradeSettingsIfRequired(null, out _, true);
            // The flag stays true until SetUpgradedSucessfully runs, so a failure between here and
            // the end leaves the upgrade pending for the next start.
            IsSettingsUpgradeRequired = true;
            Settings.Default.Save();

            // If the stored text cannot be parsed, oldVersion becomes null and every migration
            // step below is skipped.
            Version.TryParse(Settings.Default.CurrentVersion, out oldVersion);

            // migrate old settings if not previously done by an older tire scan GUI version.
            if (oldVersion == new Version(0, 0, 0, 0))
            {
                oldVersion = GetPreviousTireScanVersion(currentVersion);
            }

            OldVersion = oldVersion;

            // Steps only run for a real older version; each block below is cumulative, so
            // upgrading from 1.0 runs all of them in order.
            if (oldVersion != null && oldVersion != new Version(0, 0, 0, 0) && oldVersion < currentVersion)
            {
                Logger.Log($"Upgrading RENTELIO Assistant {oldVersion} to {currentVersion}", ELogType.Debug);

                if (oldVersion < new Version(1, 1))
                {
                    Settings.Default.OverrideDataset = false;
                }

                if (oldVersion < new Version(1, 3))
                {
                    var newProgramDataPath = ApplicationPaths.GetProgramDataPath(false, true);
                    var oldProgramDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\DrariZo";
                    if (Directory.Exists(oldProgramDataPath))
                    {
                        Directory.CreateDirectory(newProgramDataPath);
                        DirectoryExtensions.CopyFilesRecursive(oldProgramDataPath, newProgramDataPath, true);
                    }

                    var newAppDataPath = ApplicationPaths.GetAppDataPath(false);
                    var oldAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\MeldeRa\\DrariZo";
                    if (Directory.Exists(oldAppDataPath))
                    {
                        Directory.CreateDirectory(newAppDataPath);
                        DirectoryExtensions.CopyFilesRecursive(oldAppDataPath, newAppDataPath, true);
                    }

                    // The old Run value is replaced by the newer autostart method, and the value
                    // is deleted only after that call returns.
                    RegistryKey rkApp = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
                    if (!string.IsNullOrEmpty(rkApp?.GetValue("DrariZo") as string))
                    {
                        PackageHelper.SetAppAutoStart(true, null, EAutoStartMethod.Auto);
                        try
                        {
                            rkApp?.DeleteValue("DrariZo");
                        }
                        catch (Exception ex)
                        {
                            Logger.Log(ex, "Failed to delete old autostart registry key.", ELogType.Error);
                        }
                    }

                    // copy session id text file from old documents to new documents folder
                    var oldDocumentFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\VALMETIX Assistant\\";
                    if (Directory.Exists(oldDocumentFolder))
                    {
                        DirectoryExtensions.CopyFilesRecursive(oldDocumentFolder, AppDocumentFolder, true);
                        // The old folder is deleted after copying, so this step does nothing on a
                        // later run.
                        Directory.Delete(oldDocumentFolder, true);
                    }
                }

                if (oldVersion < new Version(1, 3, 0, 7))
                {
                    Tirescan.Core.Controller.Instance.ResetParametersetsToDefault();
                }

                if (oldVersion < new Version(1, 6, 3))
                {
                    // copy session id text file from old documents to new documents folder
                    var oldDocumentFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\RENTELIO Assistant\\";
                    // The equality test keeps the folder from being copied onto and then deleted
                    // as itself when both paths match.
                    if (Directory.Exists(oldDocumentFolder) && !oldDocumentFolder.Equals(AppDocumentFolder))
                    {
                        DirectoryExtensions.CopyFilesRecursive(oldDocumentFolder, AppDocumentFolder, true);
                        Directory.Delete(oldDocumentFolder, true);
                    }
                }

                Logger.Log($"Upgraded RENTELIO Assistant {oldVersion} to {currentVersion}", ELogType.Debug);
            }

            // Also runs when no upgrade was needed, recording the current version and clearing the
            // pending flag.
            SetUpgradedSucessfully(currentVersion);
        }

        /// <summary>
        /// Migrates old application settings from a non-packaged MSI installation.
        /// </summary>
        public static void MigrateFromPreviousMsiPackage()
        {
            if (IsSettingsUpgradeRequired)
            {
                try
                {
                    // Only the first detected unpackaged installation is uninstalled; Wait blocks
                    // the caller until the uninstall task ends.
                    var unpackagedAppInstallations = PackageHelper.GetUnpackagedAppInstallations();
                    if (unpackagedAppInstallations.Length > 0)
                    {
                        Logger.Log("Old MSI RENTELIO Assistant installation detected.", ELogType.Debug);
                        if (FormMessageHandler.ShowMessageBox(UninstallOldInstallationQ + Environment.NewLine + OldSettingsWillTransferred, PackageHelper.AppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            Logger.Log("Client decided to uninstall old MSI RENTELIO Assistant installation.", ELogType.Debug);
                            PackageHelper.UninstallUnpackagedAppByRegistryKey(unpackagedAppInstallations.FirstOrDefault()).Wait();
                        }
                        else
                        {
                            Logger.Log("Client decided to keep old MSI RENTELIO Assistant installation.", ELogType.Debug);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, "Error while uninstall older app installation.", ELogType.Error);
                }
            }
        }

        /// <summary>
        /// Migrates old application data from a previous MSIX package to the current one.
        /// Copies user settings (user.config), AppData (Roaming/Local) and ProgramData (incl. license file)
        /// from the previous package data root to the new package data root.
        /// </summary>
        /// <returns>The full name of the previous package, or <c>null</c> if none was found.</returns>
        public static string MigrateFromPreviousMsixPackage()
        {
            // Runs only inside a package and only once; the flag is set in the finally block
            // whatever the result.
            if (!PackageHelper.IsAppPackaged || Settings.Default.MsixPackageMigrationDone)
            {
                return null;
            }

            string previousFamilyName = null;

            try
            {
                if (PackageHelper.TryGetPreviousMsixPackage(out var previousPackage) && previousPackage != null)
                {
                    previousFamilyName = previousPackage.Id.FullName;
                    Logger.Log($"Previous MSIX package detected: {previousFamilyName}. Migrating user data.", ELogType.Debug);

                    // The previous LocalCache already has the folder layout the new package
                    // expects, so it is copied over the new LocalFolder as a whole.
                    var previousDataRoot = Path.Combine(PackageHelper.GetPackageDataRoot(previousPackage.Id.FamilyName), "LocalCache");
                    var newLocalAppDataPath = ApplicationData.Current.LocalFolder.Path;

                    // Copy previous LocalCache (contains Local, Roaming and ProgramData folder-structure that maps to the new package LocalCache)
                    if (Directory.Exists(previousDataRoot) && !string.IsNullOrEmpty(newLocalAppDataPath))
                    {
                        Directory.CreateDirectory(newLocalAppDataPath);
                        DirectoryExtensions.CopyFilesRecursive(previousDataRoot, newLocalAppDataPath, true);
                        Logger.Log("Copied previous MSIX package data (AppData, user.config, ProgramData/license).", ELogType.Debug);
                    }
                    else
                    {
                        Logger.Log($"Previous MSIX package data folder not found: {previousDataRoot}", ELogType.Debug);
                    }

                    // Reload settings after migration
                    try
                    {
                        // Reloaded so the in-memory settings reflect the user.config just copied
                        // in rather than the values loaded at startup.
                        Settings.Default.Reload();
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(ex, "Failed to reload settings after MSIX migration.", ELogType.Error);
                    }

                    // Transfer autostart from the previous packaged installation
                    try
                    {
                        if (PackageHelper.WasPackageAutoStartEnabled(previousPackage.Id.FamilyName))
                        {
                            Logger.Log($"Previous MSIX package '{previousPackage.Id.FamilyName}' had autostart enabled. Enabling autostart for the new package.", ELogType.Debug);
                            PackageHelper.SetAppAutoStart(true, null, EAutoStartMethod.Auto);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(ex, "Failed to transfer autostart from previous MSIX package.", ELogType.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "Error while migrating from previous MSIX package.", ELogType.Error);
            }
            finally
            {
                // One-time migration: do not repeat on subsequent starts, even if no previous package was found.
                Settings.Default.MsixPackageMigrationDone = true;
                Settings.Default.Save();
            }

            return previousFamilyName;
        }

        /// <summary>
        /// Copies files from the last parent directory of the current directory to the current directory.
        /// </summary>
        public static void UpgradeOldLocalAppDataPath()
        {
            // get upper directory from the currently used directory
            var currentDirectory = Path.GetDirectoryName(GetUserConfigDirectory());

            // Check if directory comparing the current version exists
            if (!Directory.Exists(currentDirectory))
            {
                // Search directories in "AppData/Local/MeldeRa", ordered by creation time descending
                string possibleUpgradeDirExtension = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\MeldeRa\\";
                // Only folders named like DrariZo_<something>_<lowercase letters or digits>
                // qualify, newest first by creation time.
                var possibleUpgradeDirectories = Directory.Exists(possibleUpgradeDirExtension) ? Directory.GetDirectories(possibleUpgradeDirExtension).Where((dir) => Regex.IsMatch(dir, @"\\DrariZo_.+_[a-z0-9]+$")).OrderByDescending(Directory.GetCreationTimeUtc) : null;

                // Create directory
                Directory.CreateDirectory(currentDirectory);

                // Copy files from the previous version to the new directory
                if (possibleUpgradeDirectories != null)
                {
                    // Every match is copied, so files from older folders can overwrite those from
                    // newer ones, depending on how CopyFilesRecursive treats existing files.
                    foreach (var upgradeDirectory in possibleUpgradeDirectories)
                    {
                        DirectoryExtensions.CopyFilesRecursive(upgradeDirectory, currentDirectory, true);
                    }
                }
            }
        }

        /// <summary>
        /// Upgrade process finished.
        /// </summary>
        /// <param name="currentVersion">The current application version.</param>
        public static void SetUpgradedSucessfully(Version currentVersion)
        {
            Settings.Default.CurrentVersion = currentVersion?.ToString() ?? string.Empty;
            IsSettingsUpgradeRequired = false;
            Settings.Default.Save();
        }

        /// <summary>
        /// Returns the path to the user configuration.
        /// </summary>
        public static string GetUserConfigDirectory()
        {
            // Gives the per-version user.config folder; its parent holds one subfolder per
            // version, used by the lookups above.
            return Path.GetDirectoryName(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath);
        }

        /// <summary>
        /// Tries to find the last applied TireScan Version.
        /// </summary>
        private static Version GetPreviousTireScanVersion(Version currentTireScanVersion)
        {
            Version foundVersion = null;
            try
            {
                var settingsDir = Path.GetDirectoryName(Upgrader.GetUserConfigDirectory());
                if (!string.IsNullOrWhiteSpace(settingsDir) && Directory.Exists(settingsDir))
                {
                    foreach (string subDir in Directory.GetDirectories(settingsDir))
                    {
                        // Comparing with a null foundVersion is true for any parsed version, so
                        // the first match seeds the search; names that do not parse as versions
                        // are ignored.
                        if (Version.TryParse(Path.GetFileName(subDir), out Version dirVersion) &&
                            dirVersion > foundVersion && dirVersion != currentTireScanVersion)
                        {
                            foundVersion = dirVersion;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log("Error while searching for the last installed TireScan version: " + ex.Message);
            }

            return foundVersion;
        }
    }
}
