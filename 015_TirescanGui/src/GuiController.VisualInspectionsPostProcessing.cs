/*
 * Holds the batch export wizard, the single-project export, the season check against the selected
 * parameter set, the storage of visual inspection definitions and navigation through the
 * post-processing queue. The batch export asks for three choices on the UI thread, then walks
 * every project file in a background wait dialog, exporting each one with a per-file retry prompt.
 * Single exports share the isBusy flag and pause the file cleaner for their duration. Visual
 * inspection definitions are saved to user settings as semicolon-separated lines, read back field
 * by field, and then completed from built-in presets by UpdateVisualInspectionPresets.
 * Post-processing calls move the manager's current file and then open it, or fall back to a new
 * project when the queue is empty.
 */
using LANNELIO;
using LANNELIO.Devices.Cameras;
using LANNELIO.Print;
using Newtonsoft.Json;
using QRCoder;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Tirescan.Data;
using Tirescan.Extension;
using Tirescan.Forms;
using Tirescan.Gui.Properties;
using Tirescan.Ocr;

namespace Tirescan.Gui;

public sealed partial class GuiController : INotifyPropertyChanged, IDisposable
{
    /// <summary>
    /// Runs in three steps: pick the source folder, choose which outputs to write, then pick the
    /// destination. Cancelling any dialog returns false before anything is written. Returns true
    /// when the export ran to the end, including when single files were skipped with Ignore.
    /// </summary>
    public async Task<bool> StartMultipleFileExportAssistant()
    {
        using var sourceFileDlg = new TsFolderBrowserDialog
        {
            Description = Strings.SelectSourceDirectoryOfProjects,
            UseDescriptionForTitle = true
        };

        if (sourceFileDlg.ShowDialog(MainForm) != DialogResult.OK)
        {
            return false;
        }

        // The checkboxes start from the AutoExport settings, and the dialog stays alive until the
        // method ends, because the background lambda reads the user's choices from it for every
        // file.
        using var filesToSaveDlg = new ExportFilesSelectionDlg
        {
            EnableProjectFile = Tirescan.Gui.Properties.Settings.Default.AutoExportProject,
            EnableXml = Tirescan.Gui.Properties.Settings.Default.AutoExportXml,
            EnableProtocol = Tirescan.Gui.Properties.Settings.Default.AutoExportPdf,
            EnableVehiclePhotoes = Tirescan.Gui.Properties.Settings.Default.AutoExportVehiclePhotoes,
            EnableTirePhotoes = Tirescan.Gui.Properties.Settings.Default.AutoExportTirePhotoes,
            EnableRatingImage = Tirescan.Gui.Properties.Settings.Default.AutoExportTreadDepthRatingImg,
            EnableFalseColorImage = Tirescan.Gui.Properties.Settings.Default.AutoExportFalseColorImg,
        };

        if (ShowDialog(filesToSaveDlg, null) != DialogResult.OK)
        {
            return false;
        }

        using var destinationFileDlg = new TsFolderBrowserDialog
        {
            Description = Strings.SelectDestinationDirectory,
            UseDescriptionForTitle = true
        };

        if (destinationFileDlg.ShowDialog(MainForm) != DialogResult.OK)
        {
            return false;
        }

        var fileCountTotal = 0;
        var sourceDirectory = sourceFileDlg.SelectedPath;
        var destinationDirectory = destinationFileDlg.SelectedPath;

        // The warning appears only when the destination already holds at least one file at any
        // depth; a missing or empty destination goes straight on.
        if (Directory.Exists(destinationDirectory) && Directory.EnumerateFiles(destinationDirectory, "*", SearchOption.AllDirectories).Any())
        {
            if (FormMessageHandler.ShowMessageBox(Strings.InfoDestDirNotEmptyFilesMayOverwritten, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
            {
                return false;
            }
        }

        // Keyed by target project directory, so two source files with the same base name (for
        // example "A.tisc" in two subfolders) share the entry "dest\A" and are counted once in the
        // summary.
        var exportedList = new Dictionary<string, bool>();
        var token = new StatusToken
        {
            StatusText = Strings.SearchProjectFiles,
        };
        // The lambda runs while the wait dialog is shown; the token carries status text, progress
        // and cancellation between the two.
        await WaitingForm.StartShowDialog(token, () =>
        {
            Thread.CurrentThread.SetNameIfEmpty("MutliFileExport");
            var exportInfo = new Tirescan.Core.ExportInfo();
            // Filled once here; only the per-file export states are reset inside the loop.
            UpdateExportInfo(exportInfo, null);

            var fileExtensions = new[]
            {
                "*.tisc",
                "*.tiscz",
                "*.hdp",
                "*.guf",
            };

            var sourceDirInfo = new DirectoryInfo(sourceDirectory);
            // A lazy query over every subfolder of the source: Count() walks the tree once and the
            // foreach walks it again. All four extensions are opened with the same
            // OpenProjectFromGuf call.
            var files = fileExtensions.SelectMany((m) => sourceDirInfo.EnumerateFiles(m, SearchOption.AllDirectories));
            fileCountTotal = files.Count();
            var fileIndexCounter = 0;

            // ForceOverwrite lets repeated runs write into existing project folders, and
            // DeleteDirectoryWhenOverwrite false leaves unrelated files in those folders
            // untouched.
            var projectExportSettings = new ProjectExportSettings
            {
                TreadDepthImageShowInnerOuterSides = Tirescan.Gui.Properties.Settings.Default.ShowInnerOuterSideOnExportImg,
                AllowRetry = true,
                ForceOverwrite = true,
                DeleteDirectoryWhenOverwrite = false,
            };

            Logger.Log($"Multi-File-Exporter started (Source directory: {sourceDirectory}, destination directory: {destinationDirectory})");
            token.ProgressPercentage = 0;

            foreach (var file in files)
            {
                fileIndexCounter++;

                // Repeats the export of one file until it succeeds or the user answers Ignore or
                // Abort. Retry, or any other dialog answer, goes round again with the same file.
                while (true)
                {
                    if (token.IsCancellationRequested) return;
                    var projectId = string.Empty;
                    IMapProject? currentProject = null;
                    try
                    {
                        currentProject = controller.OpenProjectFromGuf(file.FullName) ?? throw new Exception("Project was null");
                        // The project folder is named after the file name without its extension,
                        // e.g. "C:\src\x\ABC123.tiscz" becomes "ABC123" and is exported to
                        // "<destination>\ABC123".
                        projectId = Path.GetFileNameWithoutExtension(file.FullName);

                        if (string.IsNullOrWhiteSpace(projectId))
                        {
                            throw new Exception($"{ErrorStrings.ID_IS_EMPTY}\n\"{file}\"");
                        }

                        token.StatusText = $"{Strings.Exporting} \"{projectId}\"\n{fileIndexCounter}/{fileCountTotal}";
                        var projectDirectoryName = projectId;
                        var projectDirectory = Path.Combine(destinationDirectory, projectDirectoryName);
                        // Marked false before exporting, so a file that throws still counts as
                        // attempted but not exported.
                        exportedList[projectDirectory] = false;

                        // Clears the states left by the previous file, then narrows the exported
                        // elements to this project's tires and to the checkboxes ticked in the
                        // dialog.
                        exportInfo.ResetExportStates();
                        UpdateExportInfoTireExportElements(exportInfo, currentProject);
                        filesToSaveDlg.UpdateExportInfo(exportInfo);
                        exportInfo.DoneFile.ExportRemoteEnabled = true;
                        // This is the parent of the project folder, i.e. the chosen destination
                        // itself.
                        exportInfo.LocalDirectory = Path.GetDirectoryName(projectDirectory) ?? throw new InvalidOperationException("Destination directory is empty.");

                        var exporter = new TsProjectExporter(currentProject);
                        // A new throwaway token is passed, so the exporter's own progress does not
                        // overwrite the batch status text or percentage.
                        var result = exporter.ExportFiles(projectDirectory, exportInfo, projectExportSettings, new StatusToken());
                        exportedList[projectDirectory] = result == EExportResult.Ok;
                        break;
                    }
                    catch (Exception ex)
                    {
                        // When cancellation was requested while the export was failing, no error
                        // prompt is shown; the loop is left and the next pass of the outer loop
                        // returns.
                        if (token.IsCancellationRequested) break;

                        // Uses the project ID when one was read, otherwise the plain file name, so
                        // files that fail to open can still be named in the prompt.
                        var message = !string.IsNullOrWhiteSpace(projectId) ? projectId : Path.GetFileName(file.Name);
                        DialogResult retry = FormMessageHandler.HandleError(ex, string.Format(ErrorStrings.ErrorAt_X, message), MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Error);
                        // Ignore skips only this file and moves on to the next one.
                        if (retry == DialogResult.Ignore)
                        {
                            Logger.Log($"Export wizzard aborted by user at \"{message}\".");
                            break;
                        }
                        else if (retry == DialogResult.Abort)
                        {
                            Logger.Log($"Export wizzard aborted by user at \"{message}\".");
                            token.Cancel();
                            return;
                        }
                        else if (retry == DialogResult.Retry)
                        {
                            Logger.Log($"User selected retry at \"{message}\".");
                        }

                        continue;
                    }
                    finally
                    {
                        token.ProgressPercentage = (int)Math.Round(fileIndexCounter / (double)fileCountTotal * 100d);
                        if (currentProject != null) currentProject.Dispose();
                    }
                }
            }
        }, MainForm);

        // Shown after every batch, including a cancelled one. The first number counts only the
        // directories whose export returned Ok.
        _ = FormMessageHandler.ShowMessageBox($"{string.Format(Strings.SuccessfullyExported_X1_of_X2, exportedList.Where((e) => e.Value).Count(), fileCountTotal)}", MessageBoxButtons.OK, MessageBoxIcon.Information);

        return !token.IsCancellationRequested;
    }

    /// <summary>
    /// Warns when none of the seasons found on the project's tires is covered by the selected
    /// parameter set, and offers either a direct switch or the parameter set list.
    /// </summary>
    public void CheckParametersetForSeason(ETireSeasons preferedSeason)
    {
        if (controller.Project is not TireMapProject)
        {
            return;
        }

        // Invalid seasons are dropped, so a project whose tires all carry Invalid, or that has no
        // tires, is never checked.
        var seasons = GetTireSeasons().Where((season) => season != ETireSeasons.Invalid);
        if (!seasons.Any())
        {
            return;
        }

        var currentParameterset = controller.GetSelectedParameterset();
        // A set that is invalid, or that lists no seasons, is never reported. A warning needs at
        // least one listed season and no overlap with the detected ones.
        if (currentParameterset.IsValid &&
            currentParameterset.Seasons is not null &&
            currentParameterset.Seasons.Length > 0 &&
            !seasons.Any((season) => currentParameterset.Seasons.Contains(season)))
        {
            string? suggestedParameterset = null;
            // A direct suggestion needs one detected season and exactly one set containing it.
            // Example: all tires Winter, current set Summer-only, and one set "Winter" containing
            // Winter, so "Winter" is offered. Two detected seasons, or zero or several matching
            // sets, lead to the list prompt instead.
            if (seasons.Count() == 1)
            {
                var detectedSeason = seasons.First();
                var parametersetsWithCurrentSeason = controller.GetAllParametersets().Where((paramset) => paramset.ContainsSeason(detectedSeason));
                if (parametersetsWithCurrentSeason.Count() == 1)
                {
                    suggestedParameterset = parametersetsWithCurrentSeason.First().Name;
                }
            }

            var currentParametersetName = currentParameterset.Name;
            var seasonText = string.Join(", ", seasons.Select((season) => Tirescan.Data.Translator.TranslateSeason(season, false)));

            if (!string.IsNullOrEmpty(suggestedParameterset))
            {
                // Formatted in two stages: the suggested name is filled into the second line
                // first, then the joined season text and the current set name fill the first
                // line's placeholders.
                var message = string.Format(Strings.SeasonXDeviatesFromParametersetX + "\n" + string.Format(Strings.ChangeParametersetToX, suggestedParameterset), seasonText, currentParametersetName);
                var btn = ButtonTexts.FromOk(Strings.Change);
                if (ShowMessageBox(message, Strings.SeasonDeviatesFromParametersetTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Information, btn) == DialogResult.OK)
                {
                    // The season passed in by the caller goes with the switch.
                    controller.SetSelectedParameterset(suggestedParameterset, false, preferedSeason);
                }
            }
            else
            {
                var message = string.Format(Strings.SeasonXDeviatesFromParametersetX + "\n" + Strings.ParametersetOpenListQ, seasonText, currentParametersetName);
                var btn = ButtonTexts.FromOk(Strings.Change);
                if (ShowMessageBox(message, Strings.SeasonDeviatesFromParametersetTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Information, btn) == DialogResult.OK)
                {
                    // Only the first open view that reports it can open the list is used; when
                    // there is none, confirming does nothing.
                    var paramsetView = FindView<IParametersetChangeView>().FirstOrDefault((view) => view.CanOpenParametersetList);
                    if (paramsetView != null)
                    {
                        paramsetView.OpenParametersetList();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Gets all season of the tires in the current project
    /// </summary>
    /// <returns>Collection with the season</returns>
    public HashSet<ETireSeasons> GetTireSeasons()
    {
        // A set, so tires with the same season collapse into one entry. Stays empty when the
        // current project is not a TireMapProject. Invalid may be included;
        // CheckParametersetForSeason filters it out.
        var seasons = new HashSet<ETireSeasons>();

        if (controller.Project is TireMapProject tireMapProject)
        {
            foreach (var tire in tireMapProject.Tires)
            {
                seasons.Add(tire.Season);
            }
        }

        return seasons;
    }

    /// <summary>
    /// Exports the current project to the chosen directory
    /// </summary>
    /// <param name="targetDirectory">path to save to</param>
    /// <param name="statusToken">callback to update status while exporting</param>
    /// <returns>Whether the project has been exported or not</returns>
    internal EExportResult ExportFiles(string targetDirectory, StatusToken statusToken)
    {
        // Uses the stored autoExportInfo field as the selection of elements to export.
        return ExportFiles(targetDirectory, autoExportInfo, statusToken);
    }

    /// <summary>
    /// Exports the current project to the chosen directory
    /// </summary>
    /// <param name="targetDirectory">path to save to</param>
    /// <param name="exportInfo">settings and elements that should be exported</param>
    /// <param name="statusToken">callback to update status while exporting</param>
    /// <returns>Whether the project has been exported or not</returns>
    internal EExportResult ExportFiles(string targetDirectory, Tirescan.Core.ExportInfo exportInfo, StatusToken statusToken)
    {
        // The exporter is fetched before the busy check, so a missing exporter throws even while
        // another export is running.
        var exporter = GetCurrentProjectExporter() ?? throw new InvalidOperationException("No exporter loaded.");

        // Checked before the try block, so the finally below cannot clear the flag that belongs to
        // the export already running.
        if (isBusy)
        {
            throw new InvalidOperationException(ErrorStrings.ANOTHER_PROCESS_IS_NOT_COMPLETED);
        }

        // Resumed in the finally only when this call did the pausing, so a pause made elsewhere is
        // left alone.
        var wasFileCleanerPaused = controller.PauseFileCleaner();

        try
        {
            isBusy = true;

            var projectExportSettings = new ProjectExportSettings
            {
                TreadDepthImageShowInnerOuterSides = Tirescan.Gui.Properties.Settings.Default.ShowInnerOuterSideOnExportImg,
                AllowRetry = true,
            };

            // A loaded customer extension can veto the export, which returns Aborted, or redirect
            // it by changing ExportPath before any file is written.
            if (IsCustomerExtensionLoaded)
            {
                var exportExtensionEventArgs = new ProjectExportingEventArgs(targetDirectory);
                CustomerExtension?.OnProjectExporting(exportExtensionEventArgs);

                if (exportExtensionEventArgs.Cancel)
                {
                    Logger.Log("Export aborted by customer extension.");
                    return EExportResult.Aborted;
                }

                if (targetDirectory != exportExtensionEventArgs.ExportPath)
                {
                    Logger.Log($"Export path changed by customer extension from \"{targetDirectory.EscapeUserInfo()}\" to \"{exportExtensionEventArgs.ExportPath.EscapeUserInfo()}\".");
                    targetDirectory = exportExtensionEventArgs.ExportPath;
                }
            }

            var result = exporter.ExportFiles(targetDirectory, exportInfo, projectExportSettings, statusToken);
            return result;
        }
        catch (Exception ex) when (ex.IsOperationCanceledException())
        {
            return EExportResult.Aborted;
        }
        finally
        {
            isBusy = false;
            if (wasFileCleanerPaused)
            {
                controller.ResumeFileCleaner();
            }
        }
    }

    /// <summary>
    /// Rebuilds the definitions from the settings list, reading each line in the field order that
    /// SaveVisualInspections writes: 0 Enabled, 1 PresetId, 2 name, 3 to 6 marginal, 7 to 10
    /// critical, 11 to 14 info, 15 InternID.
    /// </summary>
    private void LoadVisualInspections()
    {
        List<VisualInspectionDefinition> defList = new List<VisualInspectionDefinition>();
        if (Tirescan.Gui.Properties.Settings.Default.VisualInspectionList != null)
        {
            foreach (var item in Tirescan.Gui.Properties.Settings.Default.VisualInspectionList)
            {
                var def = new VisualInspectionDefinition();
                var viEntries = item?.Split(';');
                // A null line, or one with fewer fields than the constant, produces no definition
                // at all. Flags and IDs that fail to parse keep their default values.
                if ((viEntries?.Length ?? 0) >= VISUAL_INSPECTION_RIM_DAMAGED_ID)
                {
                    if (bool.TryParse(viEntries[0], out var tbEnable))
                    {
                        def.Enabled = tbEnable;
                    }
                    if (int.TryParse(viEntries[1], out var preId))
                    {
                        def.PresetId = preId;
                    }
                    def.DisplayName = new FixText(DecodeSemicolon(viEntries[2]));
                    if (bool.TryParse(viEntries[3], out var enableMarginal))
                    {
                        def.MarginalEnabled = enableMarginal;
                    }
                    def.MarginalBtnText = new FixText(DecodeSemicolon(viEntries[4]));
                    def.MarginalText = new FixText(DecodeSemicolon(viEntries[5]));
                    def.MarginalRecommendation = new FixText(DecodeSemicolon(viEntries[6]));
                    if (bool.TryParse(viEntries[7], out var enableCrit))
                    {
                        def.CriticalEnabled = enableCrit;
                    }
                    def.CriticalBtnText = new FixText(DecodeSemicolon(viEntries[8]));
                    def.CriticalText = new FixText(DecodeSemicolon(viEntries[9]));
                    def.CriticalRecommendation = new FixText(DecodeSemicolon(viEntries[10]));
                    // Info fields are read only from lines with at least 15 fields, and InternID
                    // only from lines with 16, so shorter lines still load with those fields at
                    // their defaults.
                    if (viEntries.Length >= 15)
                    {
                        if (bool.TryParse(viEntries[VISUAL_INSPECTION_RIM_DAMAGED_ID], out var enableInfo))
                        {
                            def.InfoEnabled = enableInfo;
                        }
                        def.InfoBtnText = new FixText(DecodeSemicolon(viEntries[12]));
                        def.InfoText = new FixText(DecodeSemicolon(viEntries[13]));
                        def.InfoRecommendation = new FixText(DecodeSemicolon(viEntries[14]));
                    }
                    if (viEntries.Length >= 16)
                    {
                        def.InternID = viEntries[15];
                    }
                    // A blank ID falls back to the display name's string form, so a definition
                    // with an ID can still be found by FindMatchingVisualInspectionDefinition.
                    if (string.IsNullOrWhiteSpace(def.InternID))
                    {
                        def.InternID = (string)def.DisplayName;
                    }

                    defList.Add(def);
                }
            }
        }
        // Loaded text fields are already set, so the presets only fill fields that are still null.
        _visualInspectionDefinitions = UpdateVisualInspectionPresets(defList);
    }

    /// <summary>
    /// Writes one line per definition, with every field followed by ';' and text fields encoded.
    /// Example: Enabled true, PresetId 3, name "A;B" starts "True;3;A&amp;semiB;". Booleans are
    /// written as "True"/"False", which bool.TryParse reads back.
    /// </summary>
    private void SaveVisualInspections()
    {
        var viDefinitions = VisualInspectionDefinitions;
        var list = new System.Collections.Specialized.StringCollection();
        if (viDefinitions != null)
        {
            foreach (var def in viDefinitions)
            {
                var saveText = def.Enabled.ToString() + ";";
                saveText += def.PresetId.ToString() + ";";
                saveText += EncodeSemicolon(def.DisplayName?.GetText()) + ";";
                saveText += def.MarginalEnabled.ToString() + ";";
                saveText += EncodeSemicolon(def.MarginalBtnText?.GetText()) + ";";
                saveText += EncodeSemicolon(def.MarginalText?.GetText()) + ";";
                saveText += EncodeSemicolon(def.MarginalRecommendation?.GetText()) + ";";
                saveText += def.CriticalEnabled.ToString() + ";";
                saveText += EncodeSemicolon(def.CriticalBtnText?.GetText()) + ";";
                saveText += EncodeSemicolon(def.CriticalText?.GetText()) + ";";
                saveText += EncodeSemicolon(def.CriticalRecommendation?.GetText()) + ";";
                saveText += def.InfoEnabled.ToString() + ";";
                saveText += EncodeSemicolon(def.InfoBtnText?.GetText()) + ";";
                saveText += EncodeSemicolon(def.InfoText?.GetText()) + ";";
                saveText += EncodeSemicolon(def.InfoRecommendation?.GetText()) + ";";
                saveText += EncodeSemicolon(def.InternID) + ";";
                saveText.TrimEnd(';');
                list.Add(saveText);
            }
        }
        Tirescan.Gui.Properties.Settings.Default.VisualInspectionList = list;
    }

    /// <summary>
    /// Searched for a visual inspection definition definition with <see cref="name"/>
    /// The search is using the <see cref="VisualInspectionDefinition.InternID"/>
    /// </summary>
    /// <param name="name">The search string</param>
    /// <param name="comparison">The type of comparison</param>
    /// <returns></returns>
    public VisualInspectionDefinition? FindMatchingVisualInspectionDefinition(string name, StringComparison comparison = StringComparison.Ordinal)
    {
        if (string.IsNullOrEmpty(name))
            return null;

        // Definitions without an InternID never match; the default ordinal comparison is
        // case-sensitive.
        return VisualInspectionDefinitions.FirstOrDefault((vi) => vi.InternID != null && vi.InternID.Equals(name, comparison));
    }

    public static string? EncodeSemicolon(string? inputStr)
    {
        // Null and empty strings come back unchanged, so null text fields save as empty fields.
        if (string.IsNullOrEmpty(inputStr))
        {
            return inputStr;
        }
        // Turns each ';' into "&semi" so text cannot break the field split used when loading.
        return inputStr.Replace(";", "&semi");
    }

    public static string? DecodeSemicolon(string? inputStr)
    {
        return TireScanApi.DecodeSemicolon(inputStr);
    }

    /// <summary>
    /// Changes the passed definitions in place and returns them in the same order. Definitions with
    /// PresetId 0 or less, or an ID outside the five handled cases, come back with their fields
    /// unchanged. A null input gives an empty array.
    /// </summary>
    public static VisualInspectionDefinition[] UpdateVisualInspectionPresets(IEnumerable<VisualInspectionDefinition> inspections)
    {
        var defList = new List<VisualInspectionDefinition>();
        if (inspections != null)
        {
            foreach (VisualInspectionDefinition def in inspections)
            {
                DynamicText? name = null;
                string? internalId = null;
                DynamicText? btnInfo = null;
                DynamicText? infoText = null;
                DynamicText? marginalBtn = null;
                DynamicText? marginalText = null;
                DynamicText? criticalBtn = null;
                DynamicText? criticalText = null;

                //some presets
                if (def.PresetId > 0)
                {
                    // Each known preset ID supplies an internal ID, a name and its default texts
                    // from the tire resources. Case 5 uses the same resource for both the marginal
                    // and the critical text, and case 11 supplies only an info text.
                    switch (def.PresetId)
                    {
                        case 3:
                            internalId = VISUAL_INSPECTION_DAMAGED_INTERNAL_ID;
                            name = new ResourceText(Gui.Properties.TireStrings.ResourceManager, nameof(Gui.Properties.TireStrings.DefectDamaged));
                            marginalText = new ResourceText(Gui.Properties.TireStrings.ResourceManager, nameof(Gui.Properties.TireStrings.DefectDamagedInfoMarginal));
                            criticalText = new ResourceText(Gui.Properties.TireStrings.ResourceManager, nameof(Gui.Properties.TireStrings.DefectDamagedlnfoCritical));
                            break;

                        case 7:
                            internalId = VISUAL_INSPECTION_HEEL_AND_TOE_INTERNAL_ID;
                            name = new ResourceText(Gui.Properties.TireStrings.ResourceManager, nameof(Gui.Properties.TireStrings.DefectHeelAndToe));
                            marginalText = new ResourceText(Gui.Properties.TireStrings.ResourceManager, nameof(Gui.Properties.TireStrings.DefectHeelAndToeInfoMarginal));
                            criticalText = new ResourceText(Gui.Properties.TireStrings.ResourceManager, nameof(Gui.Properties.TireStrings.DefectHeelAndToeInfoCritical));
                            break;

                        case 9:
                            internalId = VISUAL_INSPECTION_AGE_INTERNAL_ID;
                            name = new ResourceText(Gui.Properties.TireStrings.ResourceManager, nameof(Gui.Properties.TireStrings.DefectAge));
                            marginalBtn = new ResourceText(Gui.Properties.TireStrings.ResourceManager, nameof(Gui.Properties.TireStrings.DefectAgeBtnMarginalText));
                            marginalText = new ResourceText(Gui.Properties.TireStrings.ResourceManager, nameof(Gui.Properties.TireStrings.DefectAgeMarginalInfo));
                            criticalBtn = new ResourceText(Gui.Properties.TireStrings.ResourceManager, nameof(Gui.Properties.TireStrings.DefectAgeBtnCriticalText));
                            criticalText = new ResourceText(Gui.Properties.TireStrings.ResourceManager, nameof(Gui.Properties.TireStrings.DefectAgeCriticalInfo));
                            break;

                        case 5:
                            internalId = VISUAL_INSPECTION_FOREIGN_BODY_INTERNAL_ID;
                            name = new ResourceText(Gui.Properties.TireStrings.ResourceManager, nameof(Gui.Properties.TireStrings.DefectForeignBody));
                            marginalText = new ResourceText(Gui.Properties.TireStrings.ResourceManager, nameof(Gui.Properties.TireStrings.DefectForeignBodyInfo));
                            criticalText = new ResourceText(Gui.Properties.TireStrings.ResourceManager, nameof(Gui.Properties.TireStrings.DefectForeignBodyInfo));
                            break;

                        case 11:
                            internalId = VISUAL_INSPECTION_RIM_DAMAGED_INTERNAL_ID;
                            name = new ResourceText(Gui.Properties.TireStrings.ResourceManager, nameof(Gui.Properties.TireStrings.DefectRimDamaged));
                            infoText = new ResourceText(Gui.Properties.TireStrings.ResourceManager, nameof(Gui.Properties.TireStrings.DefectRimDamagedText));
                            break;
                    }

                    // Only fields that are still null are filled, so texts set by the user or
                    // loaded from settings win over the preset defaults. btnInfo is never set, so
                    // InfoBtnText stays as it was.
                    if (def.DisplayName is null)
                    {
                        def.DisplayName = name;
                    }

                    if (def.InternID is null)
                    {
                        def.InternID = internalId;
                    }

                    if (def.InfoBtnText is null)
                    {
                        def.InfoBtnText = btnInfo;
                    }

                    if (def.InfoText is null)
                    {
                        def.InfoText = infoText;
                    }

                    if (def.MarginalBtnText is null)
                    {
                        def.MarginalBtnText = marginalBtn;
                    }

                    if (def.MarginalText is null)
                    {
                        def.MarginalText = marginalText;
                    }

                    if (def.CriticalBtnText is null)
                    {
                        def.CriticalBtnText = criticalBtn;
                    }

                    if (def.CriticalText is null)
                    {
                        def.CriticalText = criticalText;
                    }
                }

                defList.Add(def);
            }
        }
        return defList.ToArray();
    }

    public static VisualInspectionDefinition[] GetVisualInspectionPresets()
    {
        // The default set has four entries. Preset 9 is handled by UpdateVisualInspectionPresets
        // but is not among the defaults, and the rim damage entry enables only the info level.
        var defList = new List<VisualInspectionDefinition>()
        {
            new VisualInspectionDefinition()//surface damaged
            {
                PresetId = 3,
                Enabled = true,
                MarginalEnabled = true,
                CriticalEnabled = true
            },
            new VisualInspectionDefinition()//heel and toe
            {
                PresetId = 7,
                Enabled = true,
                MarginalEnabled = true,
                CriticalEnabled = true
            },
            new VisualInspectionDefinition()//foreign body
            {
                PresetId = 5,
                Enabled = true,
                MarginalEnabled = true,
                CriticalEnabled = true
            },
            new VisualInspectionDefinition()//rim damaged
            {
                PresetId = 11,
                Enabled = true,
                InfoEnabled = true
            },
        };
        return UpdateVisualInspectionPresets(defList);
    }

    public async Task<bool> ShowSaveProjectToPostProcessDirDlgAsync()
    {
        bool result = false;
        // The save runs inside the wait dialog; result is captured by the lambda and read after
        // the dialog has closed.
        await WaitingForm.StartShowDialog(Strings.SaveProjectForPostProcessing, () =>
        {
            result = SaveProjectToPostProcessDir();
        }, MainForm);
        return result;
    }

    public bool SaveProjectToPostProcessDir()
    {
        // Nothing is queued unless the mandatory inputs pass.
        if (!CheckMandatoryInputs(true)) // perform to ensure all data is valid before storing
        {
            return false;
        }

        var project = controller.Project ?? throw new Exception("No project for post processing");

        Logger.Log($"Sending project to post processing (ID: {project.Id}, UID: {project.Uid}).");
        var result = postProcessingManager.SaveToPostProcessDir(project);
        // After a successful save the current post-processing file is cleared. ExportStatusChanged
        // is raised whether the save succeeded or failed.
        if (result)
        {
            postProcessingManager.CurrentFile = null;
        }
        ExportStatusChanged?.Invoke(this, EventArgs.Empty);
        return result;
    }

    public FileInfo? GetCurrentPostProcessingFile()
    {
        return postProcessingManager.CurrentFile;
    }

    public async Task SetCurrentPostProcessingFile(FileInfo file)
    {
        // Sets the manager's current file and then opens it. A null current file leads to the
        // empty-queue handling in OpenCurrentPostProcessingFileAsync.
        postProcessingManager.CurrentFile = file;
        await OpenCurrentPostProcessingFileAsync();
    }

    public async Task SelectNextPostProcessingFileAsync()
    {
        // Stepping forward is ignored while post-processing is disabled in the settings; stepping
        // back has no such check.
        if (!Tirescan.Gui.Properties.Settings.Default.PostProcessingEnabled)
        {
            return;
        }

        postProcessingManager.MoveToNextPostProcessingFile();

        await OpenCurrentPostProcessingFileAsync();
    }

    public async Task SelectPreviousPostProcessingFileAsync()
    {
        postProcessingManager.MoveToPreviousPostProcessingFile();

        await OpenCurrentPostProcessingFileAsync();
    }

    private async Task OpenCurrentPostProcessingFileAsync()
    {
        var file = GetCurrentPostProcessingFile();
        if (file != null)
        {
            try
            {
                // When opening fails, the current file is cleared before the exception is
                // rethrown, so the manager does not keep pointing at a file that is not open.
                await OpenProject(file.FullName);
            }
            catch
            {
                postProcessingManager.CurrentFile = null;
                throw;
            }
        }
        else
        {
            // With no current file, a new project is created from the current one and the user is
            // told the queue is empty.
            controller.NewProjectByCurrent();
            ShowMessageBox(Strings.PostProcessingEmpty, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }

    public int GetPostProcessingFilesCount()
    {
        return postProcessingManager.CountFiles();
    }

    public void ShowPostProcessingListDlg()
    {
        using var postProcDlg = new PostProcessingListDlg(postProcessingManager);
        ShowDialog(postProcDlg, null);
    }

    private void OnPostProcessingManager_CurrentFileChanged(object? sender, EventArgs e)
    {
        var file = postProcessingManager.CurrentFile;
        if (file != null)
        {
            Logger.Log($"Started post processing for \"{file.Name}\"");
        }
        // Passes the manager's sender on unchanged to subscribers of
        // PostProcessingCurrentFileChanged.
        PostProcessingCurrentFileChanged?.Invoke(sender, e);
    }

    private void OnPostProcessingManager_FilesChanged(object? sender, EventArgs e)
    {
        PostProcessingListChanged?.Invoke(sender, e);
    }

    public void SavePrintoutTo(string path, bool allowRetry = true)
    {
        // Reads the project from the Controller singleton and throws when none is loaded;
        // allowRetry is passed on to the exporter unchanged.
        TsProjectExporter.SavePrintoutTo(Tirescan.Core.Controller.Instance.Project ?? throw new Exception("No project loaded"), path, allowRetry);
    }
}
