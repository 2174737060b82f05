/*
 * Migrates TireScan's stored state after a software update. Upgrade first pulls every settings
 * group forward from the previous version's user.config and marks the upgrade as pending. It then
 * works out which version was installed before and, if that version is older, runs a chain of
 * version-gated steps that move files, rewrite settings and register follow-up actions on the GUI
 * controller. Some housekeeping runs on every call whatever the versions are, and
 * SetUpgradedSucessfully ends the run by recording the current version and clearing the pending
 * flag. RescueOldProtocolListEntries and GetPreviousTireScanVersion both read the sibling version
 * folders found next to the current user.config.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Xml.XPath;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Forms;
using Tirescan.Gui.Properties;
using LANNELIO;

namespace Tirescan.Gui
{
    /// <summary>
    /// Defines a method to upgrade TireScan settings.
    /// </summary>
    public static class Upgrader
    {
        public static Version OldVersion { get; private set; }

        /// <summary>
        /// Whether TireScan was last upgraded succesfully or not.
        /// </summary>
        public static bool IsUpgradedSucessfully { get; private set; } = false;

        /// <summary>
        /// gets or sets whether the settings upgrade is required
        /// </summary>
        public static bool IsSettingsUpgradeRequired
        {
            // Backed by a persisted setting, so the value outlives the process. Upgrade sets it to
            // true at its start and SetUpgradedSucessfully sets it back to false.
            get { return Properties.Settings.Default.SettingsUpgradeRequired; }
            set { Properties.Settings.Default.SettingsUpgradeRequired = value; }
        }

        /// <summary>
        /// Call after updating software to migrate preference settings of older version.
        /// </summary>
        public static void Upgrade(IEnumerable<ApplicationSettingsBase> settings, GuiController guiController, Version currentTireScanVersion, out Version oldTireScanVersion)
        {
            // ApplicationSettingsBase.Upgrade copies each group's values from the previous
            // version's user.config into the current one. It runs before anything below reads
            // those settings.
            foreach (var dwi in settings)
                dwi.Upgrade();
            // Saved at once, so the flag stays true on disk until SetUpgradedSucessfully clears
            // it. If the run stops partway, the flag is left set.
            IsSettingsUpgradeRequired = true;
            Properties.Settings.Default.Save();

            // Runs after the settings upgrade, so it sees the language value carried over from the
            // old version.
            GuiController.UpdateLanguage();

            // The stored string holds the version of the last completed upgrade. If it can't be
            // parsed, TryParse yields null.
            Version.TryParse(Properties.Settings.Default.CurrentTireScanVersion, out oldTireScanVersion);
            // The folder-based lookup runs only when the stored value parses as exactly 0.0.0.0. A
            // null result from a failed parse does not reach it.
            if (oldTireScanVersion == new Version(0, 0, 0, 0))
            {
                oldTireScanVersion = GetPreviousTireScanVersion(currentTireScanVersion);
            }
            OldVersion = oldTireScanVersion;
            if (oldTireScanVersion != null && oldTireScanVersion != new Version(0, 0, 0, 0) && oldTireScanVersion < currentTireScanVersion)
            {
                GuiController.Log($"Upgrading TireScan {oldTireScanVersion} to {currentTireScanVersion}", ELogType.eInfo);

                // changed license and order storage locations
                if (oldTireScanVersion < new Version(2, 9, 0, 0))
                {
                    // Moves the licenses file from the per-user app data path to the program data
                    // path. An existing file at the new path is kept and the old one stays where
                    // it is.
                    var oldLicensesFilePath = LANNELIO.ApplicationPaths.GetAppDataPath(false) + "licenses";
                    if (File.Exists(oldLicensesFilePath))
                    {
                        var newLicensesFilePath = LANNELIO.ApplicationPaths.GetProgramDataPath(false, true) + "licenses";
                        if (!File.Exists(newLicensesFilePath)) // prevent overwriting of valid licenses file by old one (comming from guestuser)
                        {
                            File.Move(oldLicensesFilePath, newLicensesFilePath);
                        }
                    }

                    var oldOrderDir = LANNELIO.ApplicationPaths.GetAppDataPath(false) + "Orderlist";
                    if (Directory.Exists(oldOrderDir))
                    {
                        // The target root is created first, so that each per-order Directory.Move
                        // has a parent directory to move into.
                        Directory.CreateDirectory(GuiController.ORDER_LIST_DIR);
                        foreach (var dir in Directory.GetDirectories(oldOrderDir))
                        {
                            try
                            {
                                // Each order folder is moved on its own. One failure is logged and
                                // the remaining folders are still tried.
                                Directory.Move(dir, GuiController.ORDER_LIST_DIR + Path.GetFileName(dir));
                            }
                            catch (Exception e)
                            {
                                GuiController.Log($"Failed to move order \"{Path.GetFileName(dir)}\" to new location: {e.Message}", ELogType.eInfo);
                            }
                        }
                        try
                        {
                            // The old Orderlist folder is deleted only when no subfolders are
                            // left. A non-recursive Delete still throws if files remain, and that
                            // case lands in the catch below.
                            if (!Directory.GetDirectories(oldOrderDir).Any())
                            {
                                Directory.Delete(oldOrderDir);
                            }
                        }
                        catch (Exception e)
                        {
                            GuiController.Log($"Failed to delete old \"Orderlist\" directory: {e.Message}", ELogType.eInfo);
                        }
                    }
                }

                // Customer logo setting changed to store logo file directly
                if (oldTireScanVersion < new Version(2, 0))
                {
                    if (!string.IsNullOrEmpty(Properties.Settings.Default.CustomerLogo))
                    {
                        try
                        {
                            if (File.Exists(Properties.Settings.Default.CustomerLogo))
                            {
                                // Copies the file that the old path points to into the fixed logo
                                // location, overwriting any file already there.
                                File.Copy(Properties.Settings.Default.CustomerLogo, GuiController.CustomerLogoPath, true);
                            }

                            // Resets the setting to its declared default even when the referenced
                            // file was missing and nothing was copied.
                            Properties.Settings.Default.CustomerLogo = Properties.Settings.Default.Properties["CustomerLogo"].DefaultValue as string;
                        }
                        catch (Exception e)
                        {
                            GuiController.Log(e);
                        }
                    }
                }

                // Step width must be set to an optimized value beneath 6.8 mm instead of 7.1 because of changed hardware triggering.
                if (oldTireScanVersion < new Version(2, 0, 3))
                {
                    // Both step widths are reset to their declared defaults, which are parsed with
                    // the invariant culture so that a decimal point is read the same in every
                    // locale.
                    MeasurementSettings.Default.StepWidthMedianAxialMM = float.Parse(MeasurementSettings.Default.Properties["StepWidthMedianAxialMM"].DefaultValue?.ToString(), CultureInfo.InvariantCulture);
                    MeasurementSettings.Default.StepWidthMedianRadialMM = float.Parse(MeasurementSettings.Default.Properties["StepWidthMedianRadialMM"].DefaultValue?.ToString(), CultureInfo.InvariantCulture);;
                }

                // Because new skin is now the default
                if (oldTireScanVersion < new Version(2, 0, 5, 1))
                {
                    Settings.Default.ShowAppHeader = true;
                }

                if (oldTireScanVersion < new Version(2, 10, 0, 12))
                {
                    // Existing sequences are kept. Only an empty setting is rebuilt, from the
                    // older order type and start position, and stored as a single entry for the
                    // four-wheel layout.
                    if (string.IsNullOrEmpty(Properties.MeasurementSettings.Default.MeasurementSequences))
                    {
                        var wayAndLocation = new ScanSequenceWay((ESequenceDirection)Properties.MeasurementSettings.Default.MeasurementOrderType, (ESequenceStartLocation)Properties.MeasurementSettings.Default.MeasurementOrderStartPosition);
                        Properties.MeasurementSettings.Default.MeasurementSequences = GuiController.CreateLayoutMeasurementSequencesSaveString(new KeyValuePair<TireLayout, ScanSequenceWay>[]
                        {
                            new KeyValuePair<TireLayout, ScanSequenceWay>(new Tirescan.Data.PkwProject4W().GetTireLayout(), wayAndLocation)
                        });
                    }
                    if (guiController != null)
                    {
                        // The dialog is not shown now. It is attached to MainFormShown, so it
                        // appears once the main window opens. Choosing OK opens the settings
                        // dialog on the QR code tab.
                        guiController.MainFormShown += (sender, e) =>
                        {
                            var buttonTexts = new ButtonTexts();
                            buttonTexts.OkText = Strings.CheckSettings;
                            buttonTexts.CancelText = Strings.Ignore;
                            if (GuiController.ShowMessageBox(Strings.QrCodeBehaviorChanged, Strings.QrCodeBehaviorChangedTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Information, buttonTexts) == DialogResult.OK)
                            {
                                guiController.ShowSettingsDlg(ESettingsTabs.TabQrCode);
                            }
                        };
                    }
                }

                // Import custom infos
                if (oldTireScanVersion < new Version(2, 12, 0, 9))
                {
                    if (Tirescan.Core.Properties.Settings.Default.DefaultCustomInfos != null &&
                        Tirescan.Core.Properties.Settings.Default.DefaultCustomInfos.Count > 0 &&
                        Tirescan.Core.Properties.Settings.Default.DefaultCustomInfos != null)
                    {
                        var properties = new List<CustomPropertyBase>();
                        // Each stored string becomes a text property appended to the controller's
                        // project fields. Without a controller, these strings are not imported and
                        // only a warning is logged.
                        foreach (string s in Tirescan.Core.Properties.Settings.Default.DefaultCustomInfos)
                        {
                            properties.Add(new CustomTextProperty(s));
                        }

                        if (guiController != null)
                        {
                            guiController.ProjectCustomPropertyFields.AddRange(properties);
                        }
                        else
                        {
                            LANNELIO.Logger.Log("Cannot upgrade ProjectCustomPropertyFields, guiController cannot be null.", LANNELIO.ELogType.eWarning);
                        }
                    }
                }

                if (oldTireScanVersion < new Version(2, 12, 0, 14))
                {
                    // Files at the old fixed folder are copied to their new locations only when no
                    // file exists there yet, and the old copy is then removed with TryDelete. When
                    // the target already exists, the old file is left untouched.
                    string oldAutocompleteDir = @"C:\ProgramData\TireScan\Autocomplete\";
                    string oldTireAutocompleteListFile = oldAutocompleteDir + "AutocompleteList.csv";
                    string oldRadialForceAutocompleteListFile = oldAutocompleteDir + "AutocompleteList_Radius.csv";
                    string oldTyreproAutocompleteListFile = oldAutocompleteDir + "AutocompleteList_TyrePro.csv";

                    string newTireAutocompleteListFile = TireAutocompleteSourceHandler.TIRE_AUTOCOMPLETE_LIST_DIRECTORY + TireAutocompleteSourceHandler.TIRE_AUTOCOMPLETE_LIST_FILENAME;
                    if (File.Exists(oldTireAutocompleteListFile) && !File.Exists(newTireAutocompleteListFile))
                    {
                        File.Copy(oldTireAutocompleteListFile, newTireAutocompleteListFile);
                        LANNELIO.FileLannelio.TryDelete(oldTireAutocompleteListFile);
                    }
                    if (File.Exists(oldRadialForceAutocompleteListFile) && !File.Exists(TireAutocompleteSourceHandler.LOCAL_FILEPATH_RADIUS))
                    {
                        File.Copy(oldRadialForceAutocompleteListFile, TireAutocompleteSourceHandler.LOCAL_FILEPATH_RADIUS);
                        LANNELIO.FileLannelio.TryDelete(oldRadialForceAutocompleteListFile);
                    }
                    if (File.Exists(oldTyreproAutocompleteListFile) && !File.Exists(TireAutocompleteSourceHandler.LOCAL_FILEPATH_CALTAZO))
                    {
                        File.Copy(oldTyreproAutocompleteListFile, TireAutocompleteSourceHandler.LOCAL_FILEPATH_CALTAZO);
                        LANNELIO.FileLannelio.TryDelete(oldTyreproAutocompleteListFile);
                    }
                }

                if (oldTireScanVersion < new Version(2, 12, 0, 18))
                {
                    // Handles only an invalid range where begin is not below end. If begin still
                    // holds its default, begin becomes 0.15; otherwise, if end still holds its
                    // default, end becomes 0.35; if neither holds its default, both values stay. A
                    // default that fails to parse becomes 0 and matches only a stored 0.
                    if (Tirescan.Core.Properties.Settings.Default.ShoulderAreaBegin >= Tirescan.Core.Properties.Settings.Default.ShoulderAreaEnd)
                    {
                        float.TryParse(Core.Properties.Settings.Default.Properties["ShoulderAreaBegin"].DefaultValue as string, CultureInfo.InvariantCulture, out float shoulderAreaBegin);
                        float.TryParse(Core.Properties.Settings.Default.Properties["ShoulderAreaEnd"].DefaultValue as string, CultureInfo.InvariantCulture, out float shoulderAreaEnd);
                        if (shoulderAreaBegin == Tirescan.Core.Properties.Settings.Default.ShoulderAreaBegin)
                        {
                            Tirescan.Core.Properties.Settings.Default.ShoulderAreaBegin = 0.15f;
                        }
                        else if (shoulderAreaEnd == Tirescan.Core.Properties.Settings.Default.ShoulderAreaEnd)
                        {
                            Core.Properties.Settings.Default.ShoulderAreaEnd = 0.35f;
                        }
                    }
                }

                if (oldTireScanVersion < new Version(2, 13, 0))
                {
                    try
                    {
                        string standardInstallDir = @"C:\TireScan";
                        // The import runs only when the program lives outside the standard folder.
                        // If it lives inside that folder, the QR-Code directory is already the
                        // program's own.
                        if (LANNELIO.ApplicationPaths.GetProgramPath() != standardInstallDir)
                        {
                            string oldQrDir = standardInstallDir + "\\QR-Code\\";
                            if (Directory.Exists(oldQrDir) && Directory.EnumerateFileSystemEntries(oldQrDir).Any())
                            {
                                GuiController.Log("Importing QR-Code directory from old version", ELogType.eInfo);
                                if (!Directory.Exists(GuiController.CustomQrConverterDirectory))
                                {
                                    Directory.CreateDirectory(GuiController.CustomQrConverterDirectory);
                                }
                                LANNELIO.DirectoryExtensions.CopyFilesRecursive(oldQrDir, GuiController.CustomQrConverterDirectory, false);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure while copying is reported to the user as a warning dialog
                        // rather than stopping the upgrade.
                        GuiController.HandleErrors(string.Format(ErrorStrings.FAILED_TO_IMPORT_QR_CONVERTER_ERROR_X, ex.Message), ErrorStrings.IMPORT_FAILED, MessageBoxButtons.OK, MessageBoxIcon.Warning, ButtonTexts.FromOk(Strings.Understood));
                    }
                }

                if (oldTireScanVersion < new Version(2, 14, 0, 0))
                {
                    // Reads the per-user Run key without write access. If the key itself is
                    // missing, nothing changes.
                    var key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", writable: false);
                    if (key != null)
                    {
                        string tirescanPath = key.GetValue("TireScan") as string;
                        // A missing TireScan value gives null, which never equals the exe path. So
                        // both a missing value and an entry pointing at another exe lead to
                        // re-registering autostart.
                        if (!LANNELIO.ApplicationPaths.GetApplicationExe().Equals(tirescanPath, StringComparison.CurrentCultureIgnoreCase))
                        {
                            GuiController.AddAutoStartRegistry();
                        }
                    }
                }

                if (oldTireScanVersion < new Version(2, 15, 0))
                {
                    if (Settings.Default.ShowAppHeader)
                    {
                        Settings.Default.ShowToolMenuLeft = true;
                    }
                }

                if (oldTireScanVersion < new Version(2, 15, 0, 26))
                {
                    // Cleared here, then refilled further down with the documents-based default,
                    // because that later check runs on every call.
                    Settings.Default.PostProcessingPath = null;
                }

                if (oldTireScanVersion < new Version(2, 15, 0, 37))
                {
                    Tirescan.Gui.Properties.Settings defaultSettings = Tirescan.Gui.Properties.Settings.Default;
                    if (defaultSettings.ExportTempDirDeleteWay == 0)
                    {
                        // Only the value 0 is changed. Any other stored choice is kept.
                        defaultSettings.ExportTempDirDeleteWay = 1;
                    }
                }

                if (oldTireScanVersion < new Version(2, 15, 4, 0))
                {
                    MeasurementSettings.Default.AutoCutTire = false;
                }

                if (oldTireScanVersion < new Version(2, 16, 0, 0))
                {
                    if (!string.IsNullOrEmpty(Settings.Default.DefaultCustomInfosXml))
                    {
                        try
                        {
                            // try to deserialize xml
                            XmlSerializer deserializer = new XmlSerializer(typeof(OldCustomProperty[]));
                            OldCustomProperty[] deserializedProperties;
                            using (TextReader textReader = new StringReader(Settings.Default.DefaultCustomInfosXml))
                            {
                                deserializedProperties =
                                    deserializer.Deserialize(textReader) as OldCustomProperty[];

                            }
                            if (deserializedProperties != null &&
                                    deserializedProperties.Length > 0)
                            {
                                var properties = new List<CustomPropertyBase>();
                                var mandatoryProperties = new List<string>();
                                foreach (OldCustomProperty prop in deserializedProperties)
                                {
                                    if (prop != null)
                                    {
                                        // Every non-null entry becomes a text property, including
                                        // one with an empty name. Only entries with a non-blank
                                        // name can be marked mandatory.
                                        properties.Add(new CustomTextProperty(prop.Name));
                                        if (prop.MandatoryField && !string.IsNullOrWhiteSpace(prop.Name))
                                        {
                                            mandatoryProperties.Add(prop.Name);
                                        }
                                    }
                                }

                                var newProperties = new CustomPropertyCollection();
                                newProperties.AddRange(properties);

                                // Replaces the whole stored field list with the converted entries.
                                // Fields already stored in the new setting are not merged in.
                                Settings.Default.CustomProjectPropertyFieldsXml = newProperties.Serialize();

                                if (mandatoryProperties.Count > 0)
                                {
                                    var mandatoryFields = MandatoryFieldHandler.MandatoryCustomProjectFields;
                                    foreach (string mandatorCustomProjectField in mandatoryProperties)
                                        mandatoryFields.Add(mandatorCustomProjectField);
                                    // The extended list is assigned back, so the handler's setter
                                    // receives the added names.
                                    MandatoryFieldHandler.MandatoryCustomProjectFields = mandatoryFields;
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            LANNELIO.Logger.Log(e, $"Failed to upgrade setting {Settings.Default.DefaultCustomInfosXml} to {Settings.Default.CustomProjectPropertyFieldsXml}.", LANNELIO.ELogType.eError);
                        }
                    }
                }

                if (oldTireScanVersion < new Version(2, 17, 0, 2) && oldTireScanVersion >= new Version(2, 16, 0, 0))
                {
                    var oldDir = LANNELIO.ApplicationPaths.GetLocalAppDataPath(false) + "CustomFields";
                    var newDir = LANNELIO.ApplicationPaths.GetAppDataPath(true) + "CustomFields";
                    if (Directory.Exists(oldDir) && !Directory.Exists(newDir))
                        Directory.Move(oldDir, newDir);
                }

                if (oldTireScanVersion < new Version(2, 17, 0, 5))
                {
                    // The output language starts out equal to the UI language that the old version
                    // had.
                    Settings.Default.OutputLanguage = Settings.Default.Language;
                }

                if (oldTireScanVersion < new Version(2, 17, 0, 12))
                {
                    // Only the exact value 70 is replaced, and only when the declared default
                    // parses as an int. Any other value the user chose is kept.
                    if (Settings.Default.PhotoQuality == 70 &&
                        int.TryParse(Settings.Default.Properties["PhotoQuality"].DefaultValue as string, out int quality))
                    {
                        Settings.Default.PhotoQuality = quality;
                    }
                }

                if (oldTireScanVersion < new Version(2, 18, 0, 0))
                {
                    Settings.Default.ProtocolShowDot = true;
                }

                if (oldTireScanVersion < new Version(2, 20, 1, 0))
                {
                    // The cleanup interval is reset to its declared default whatever value was
                    // stored. If the default can't be parsed, the stored value stays.
                    if (long.TryParse(Settings.Default.Properties["ExportTempDirCleanUpIntervalMinutes"].DefaultValue as string, out long minutes))
                    {
                        Settings.Default.ExportTempDirCleanUpIntervalMinutes = minutes;
                    }
                }

                //2.21.0.3 one try to heal the dump entries
                if (oldTireScanVersion < new Version(2, 21, 0, 3))
                {
                    // The rescue runs only when the settings upgrade left no print list keys.
                    if (Core.Properties.Print.Default.PrintListKeys == null ||
                        Core.Properties.Print.Default.PrintListKeys.Count == 0)
                    {
                        RescueOldProtocolListEntries();
                    }
                }

                if (oldTireScanVersion < new Version(2, 23, 1, 0))
                {
                    MeasurementSettings.Default.AutoCutTire = true;
                    LANNELIO.Logger.Log($"Set setting AutoCutTire to true by upgrade.", LANNELIO.ELogType.eInfo);
                }
                if (oldTireScanVersion < new Version(2, 23, 7, 0))
                {
                    Settings.Default.ExportUnplausibleTreadValues = true;
                    LANNELIO.Logger.Log($"Set setting ExportUnplausibleTreadValues to true by upgrade.", LANNELIO.ELogType.eInfo);
                }
                if (oldTireScanVersion < new Version(2, 24, 5, 0))
                {
                    // Only the exact value 2.5 is swapped for the declared default, which is
                    // parsed with the invariant culture.
                    if (MeasurementSettings.Default.MaxShoulderToTreadDelta == 2.5f &&
                        float.TryParse(MeasurementSettings.Default.Properties["MaxShoulderToTreadDelta"].DefaultValue as string, CultureInfo.InvariantCulture, out float n))
                    {
                        MeasurementSettings.Default.MaxShoulderToTreadDelta = n;
                        LANNELIO.Logger.Log($"Set setting MaxShoulderToTreadDelta from 2.5mm to {n.ToString(CultureInfo.InvariantCulture)}mm.", LANNELIO.ELogType.eInfo);
                    }
                }
                if (oldTireScanVersion < new Version(2, 25, 0, 2))
                {
                    Settings.Default.CropWheelInImage = false;
                    Settings.Default.BlurWheelBackgroundInImage = false;
                    GuiSettings.Default.ShowNewFeaturePhotoTireFindingQuestion = true;
                }

                // This is set only here, so it is true only when the version-gated steps ran
                // through to the end.
                IsUpgradedSucessfully = true;
                GuiController.Log($"Upgraded TireScan {oldTireScanVersion} to {currentTireScanVersion}", ELogType.eInfo);
            }

            // Runs on every call. A plain-text FTP password is turned into the encrypted setting
            // if that setting is still empty, and the plain-text copy is then cleared either way.
            // If an encrypted value already exists, the plain-text one is discarded without being
            // used.
            if (!string.IsNullOrEmpty(Authentifications.Default.ExportFtpPw))
            {
                if (string.IsNullOrEmpty(Authentifications.Default.ExportFtpPwEncrypted))
                {
                    Authentifications.Default.ExportFtpPwEncrypted = LANNELIO.Database.ServerEncryption.EncryptTwoWay(Authentifications.Default.ExportFtpPw, "<ENCRYPTION_KEY>");
                }
                Authentifications.Default.ExportFtpPw = "";
            }

            if (string.IsNullOrEmpty(Properties.Settings.Default.PostProcessingPath))
            {
                Properties.Settings.Default.PostProcessingPath = LANNELIO.ApplicationPaths.GetDocumentsAppPath() + "Post-Processing";
            }

            if (string.IsNullOrEmpty(Core.Properties.Settings.Default.Parametersets))
            {
                Controller.Instance.ResetParametersetsToDefault();
            }

            // Runs even when no version step ran or the old version was unknown, so the current
            // version is stored for the next start.
            SetUpgradedSucessfully(currentTireScanVersion);

            if (Directory.Exists(GuiController.SoftwareUpdateDirectory))
            {
                // Leftover update files are cleaned only when the update directory still exists.
                new LANNELIO.SoftwareUpdater(GuiController.SoftwareUpdateDirectory).CleanUpUpdate(false);
            }
        }

        public static void SetUpgradedSucessfully(Version currentVersion)
        {
            // A null version is stored as null, and on the next run that value fails to parse.
            Properties.Settings.Default.CurrentTireScanVersion = currentVersion?.ToString();
            IsSettingsUpgradeRequired = false;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Retrieves the app data directory.
        /// </summary>
        /// <returns>The app data directory.</returns>
        public static string GetUserConfigDirectory()
        {
            // PerUserRoamingAndLocal gives the local user.config path, whose folder is named after
            // the application version. Both callers take its parent to reach the sibling version
            // folders.
            var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
            return Path.GetDirectoryName(config.FilePath);
        }

        /// <summary>
        /// Retrieves the previous app data version. This can selected if a version upgrade is in place.
        /// </summary>
        /// <param name="currentTireScanVersion"></param>
        /// <returns>The Version object of the previous app version.</returns>
        private static Version GetPreviousTireScanVersion(Version currentTireScanVersion)
        {
            Version version = null;
            try
            {
                var LocalAppData = GetUserConfigDirectory();
                // The parent folder holds one subfolder per installed version that has saved
                // settings.
                LocalAppData = Path.GetDirectoryName(LocalAppData);
                if (!string.IsNullOrWhiteSpace(LocalAppData) && Directory.Exists(LocalAppData))
                {
                    foreach (var dir in Directory.GetDirectories(LocalAppData))
                    {
                        // Folders whose names don't parse as a version are skipped. The highest
                        // version found, other than the current one, is kept.
                        if (Version.TryParse(Path.GetFileName(dir), out var newVersion))
                        {
                            if (newVersion > version && newVersion != currentTireScanVersion)
                            {
                                version = newVersion;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any error is logged and ends the search, returning whatever highest version was
                // found so far, or null.
                GuiController.Log("Error while searching for the last installed TireScan version: " + e.Message, ELogType.eInfo);
            }

            return version;
        }

        private static void RescueOldProtocolListEntries()
        {
        try
        {
            // Searches the same parent folder that GetPreviousTireScanVersion uses.
            var localAppData = Path.GetDirectoryName(GetUserConfigDirectory());
            if (!string.IsNullOrEmpty(localAppData))
            {
                var userConfigFilename = "user.config";
                // Selects the ArrayOfString under the PrintListKeys setting of the Print group in
                // a user.config.
                var xElementSearchXpath = "/configuration/userSettings/Tirescan.Core.Properties.Print/setting[@name='PrintListKeys']/value/ArrayOfString";
                var directoriesToCheck = Directory.GetDirectories(localAppData)
                    .Where(dir => Regex.IsMatch(Path.GetFileName(dir), @"^\d+(\.\d+){3}$"))
                    .OrderByDescending(dir => new Version(Path.GetFileName(dir)));
                foreach (var dir in directoriesToCheck)
                {
                    try
                    {
                        var files = Directory.GetFiles(dir, userConfigFilename, SearchOption.TopDirectoryOnly);
                        foreach (var file in files)
                        {
                            try
                            {
                                var xDoc = XDocument.Load(file);
                                var xElements = xDoc.XPathSelectElements(xElementSearchXpath);
                                if (xElements.Any())
                                {
                                    if (xElements.First().HasElements)
                                    {
                                        StringCollection values = new StringCollection();
                                        foreach (var xElement in xElements.First().Elements())
                                        {
                                            values.Add(xElement.Value);
                                        }
                                        // The first config that holds at least one key wins. Its
                                        // values replace the setting and the search ends.
                                        if (values.Count > 0) //when we have at least one value => we assume it is maintained/fixed in settings for the new version
                                        {
                                            Core.Properties.Print.Default.PrintListKeys = values;
                                            return;
                                        }
                                    }

                                    // An element that is present but empty ends only this folder's
                                    // file loop. The search then continues with the next older
                                    // version folder.
                                    break;
                                }
                            }
                            catch (Exception) { }
                        }
                    }
                    catch (Exception) { }
                }
            }
        }
        catch (Exception e)
        {
            LANNELIO.Logger.Log(e, $"Failed to rescue old protocol list entries.", LANNELIO.ELogType.eError);
        }
    }
}

/// <summary>
/// Declares a custom property.
/// </summary>
[Visible(false)]
[XmlType(TypeName = "CustomProperty")]
public class OldCustomProperty
{
    /// <summary>
    /// The name of the property.
    /// </summary>
    [XmlElement(ElementName = "Name")]
    public string Name { get; set; }
    /// <summary>
    /// Flags whether this parameter is required at time of measurement.
    /// </summary>
    [XmlElement(ElementName = "MandatoryField")]
    public bool MandatoryField { get; set; }
    /// <summary>
    /// Initializes a new instance of the CustomProperty class.
    /// </summary>
    public OldCustomProperty()
    {

    }

    /// <summary>
    /// Initializes a new instance of the CustomProperty class.
    /// </summary>
    /// <param name="name">The name of the property.</param>
    /// <param name="requiredFiled">Whether it's required at time of measurement.</param>
    public OldCustomProperty(string name, bool requiredFiled) : this()
    {
        // XmlSerializer uses the parameterless constructor and these setters. This overload only
        // sets both values directly.
        Name = name;
        MandatoryField = requiredFiled;
    }
}
}
