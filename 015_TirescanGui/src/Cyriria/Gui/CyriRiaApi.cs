/*
 * Runs JSON command objects against the loaded tire-scan project, its controller and the GUI, and
 * parses the JSON fragments those commands carry. ExecuteApiCmdAsync takes one command object at a
 * time through a shared semaphore, walks the object's keys in order and sends each to a project,
 * controller or GUI operation. For a "tires" array, each entry is first resolved to concrete tires
 * through GetTiresFromNode and the position readers, and then its per-tire properties are applied.
 * ControllerInstance and GuiControllerInstance are shared static state that must be assigned
 * before a command uses them, because their getters throw while unset. CreateJson turns raw text
 * into the command object, and ReadImages and ReadCustomProperties convert picture and
 * custom-property values.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using LANNELIO;
using DORVEZA.Devices;
using LANNELIO.Devices.Cameras;
using LANNELIO.Print;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Extension;
using Tirescan.Forms;
using Tirescan.Gui.Properties;
using Tirescan.Ocr;
using Cyotek.Windows.Forms;
using LANNELIO.Database;
using Timer = System.Timers.Timer;
using System.Text.RegularExpressions;
using System.Diagnostics.CodeAnalysis;

namespace Tirescan.Gui
{
    /// <summary>
    /// Static entry point for the command interface. All members share the two controller slots and
    /// the command semaphore below, so every caller in the process sees the same state.
    /// </summary>
    public static class TireScanApi
    {
        /// <summary>
        /// Initial and maximum count are 1, so at most one top-level command object is processed at
        /// a time. Other callers queue until the running command's finally block releases it.
        /// </summary>
        private static readonly SemaphoreSlim apiCmdSemaphore = new SemaphoreSlim(1, 1);
        // Set while a command runs, so a command that an extension sends from within it does not
        // wait for itself.
        private static readonly AsyncLocal<bool> apiCmdRunning = new AsyncLocal<bool>();

        /// <summary>
        /// Backing slot for ControllerInstance. It stays null until the setter runs, and
        /// IsControllerAvailable tests it directly without going through the throwing getter.
        /// </summary>
        private static Core.Controller? _controllerInstance;
        private static GuiController? _guiControllerInstance;

        /// <summary>
        /// Reports the interface version 1.11.0.0. A new Version object is built on each read, so
        /// callers can compare values but should not rely on reference identity.
        /// </summary>
        public static System.Version TireScanApiVersion
        {
            get
            {
                return new System.Version(1, 11, 0, 0);
            }
        }

        /// <summary>
        /// Reading before assignment throws InvalidOperationException instead of returning null.
        /// Code that must also work without a controller has to test IsControllerAvailable first.
        /// The setter accepts any value and replaces the instance used by all later commands.
        /// </summary>
        public static Core.Controller ControllerInstance
        {
            get => _controllerInstance ?? throw new InvalidOperationException("Controller not initialized.");
            set
            {
                _controllerInstance = value;
            }
        }

        /// <summary>
        /// Follows the same rule as ControllerInstance: reading throws until a GuiController has
        /// been assigned. Command branches that can work without a GUI test
        /// IsGuiControllerAvailable instead of reading this property.
        /// </summary>
        public static GuiController GuiControllerInstance
        {
            get => _guiControllerInstance ?? throw new InvalidOperationException("GUI Controller not initialized.");
            set
            {
                _guiControllerInstance = value;
            }
        }

        /// <summary>
        /// Tests the backing field directly, so the check never throws. The attribute tells
        /// nullable analysis that ControllerInstance is non-null after a true result.
        /// </summary>
        [MemberNotNullWhen(true, nameof(ControllerInstance))]
        private static bool IsControllerAvailable => _controllerInstance is not null;

        [MemberNotNullWhen(true, nameof(GuiControllerInstance))]
        private static bool IsGuiControllerAvailable => _guiControllerInstance is not null;

        /// <summary>
        /// Returns false when a step the user sees is declined or fails: finishing a project, the
        /// ID overwrite prompt, a measurement dialog or the single-tire conflict dialog. In that
        /// case the remaining keys are not processed. Invalid arguments throw instead. A null or
        /// empty object returns true without doing anything. The project argument receives the
        /// project-level fields, and a create command replaces it locally with the new project.
        /// </summary>
        public static async Task<bool> ExecuteApiCmdAsync(JObject? apiJson, TireMapProject? project, StatusToken? cancellation = null)
        {
            // Read before anything changes. True means this call runs inside another command's
            // flow, for example a command an extension sends while one is in progress. Such a
            // nested call skips the semaphore, because the outer call already holds it.
            bool nested = apiCmdRunning.Value;
            try
            {
                // Commands are serialized through one shared semaphore. Two callers with command
                // objects never interleave project changes within this process.
                if (!nested)
                {
                    // The flag is set only after the semaphore is taken. An async method's change
                    // to an AsyncLocal value flows into the calls it awaits but is not seen by its
                    // caller. The flag therefore marks only the nested flow, and the finally block
                    // does not need to reset it.
                    await apiCmdSemaphore.WaitAsync();
                    apiCmdRunning.Value = true;
                }
                // The semaphore is already held at this point. This early return still passes
                // through the finally block, which releases it.
                if (apiJson == null || !apiJson.HasValues)
                {
                    return true;
                }

                var apiJsonStr = apiJson.ToString();
                // Each command overwrites the same temp file with its full JSON, so only the most
                // recent command is kept on disk. The log message points to this file when it
                // shortens the text.
                var jsonFile = ApplicationPaths.GetTempPath(true) + "tmp_ApiCmd.txt";
                File.WriteAllText(jsonFile, apiJsonStr);
                // Long commands are shortened in the log. A command of 1,000 characters logs its
                // first 600 characters and the temp file path, while a command of 600 characters
                // or fewer is logged in full.
                if (apiJsonStr.Length > 600)
                {
                    GuiController.Log("Received API command: " + apiJsonStr.Substring(0, 600) + " \n...see complete content at " + jsonFile, ELogType.Info);
                }
                else
                {
                    GuiController.Log("Received API command: " + apiJsonStr, ELogType.Info);
                }
                // A new token is created when none is passed. The cancellation checks and the
                // finish and export calls below therefore always get a non-null token.
                cancellation ??= new StatusToken();

                // Keys are processed in the order they appear in the object. If "create_new" comes
                // before "id" or "vin", those fields are written to the new project; if it comes
                // after them, they go to the old one.
                foreach (var kvPair in apiJson)
                {
                    // Cancellation is checked only between top-level keys, so a running command
                    // such as a long "tires" array is not interrupted here. A cancelled run still
                    // returns true.
                    if (cancellation.IsCancellationRequested)
                    {
                        break;
                    }

                    // Keys are lowercased before matching, so "VIN", "Vin" and "vin" all select
                    // the same case. Lowercasing uses the current culture.
                    var cmd = kvPair.Key.ToLower();
                    var valueToken = kvPair.Value;
                    switch (cmd)
                    {
                        // "valmetix" is accepted and deliberately does nothing, so it is not logged as
                        // an unknown command.
                        case "valmetix":
                            break;
                        // Does nothing unless the current project is complete. A completed project
                        // that is not yet finished is finished first. If finishing is declined or
                        // fails, the whole command returns false before a new project replaces the
                        // old one.
                        case "create_new_if_completed":
                            if (GuiControllerInstance.IsProjectCompleted)
                            {
                                if (!GuiControllerInstance.IsProjectFinishedOrUntouched && !await GuiControllerInstance.FinishProject(cancellation, false))
                                {
                                    return false;
                                }

                                GuiControllerInstance.NewProjectByCurrent();
                                // The local project is read again because NewProjectByCurrent
                                // replaces the controller's project. Without this, later keys in
                                // the same object would still write to the finished project. A
                                // project that is not a TireMapProject stops the command with an
                                // exception.
                                project = ControllerInstance.Project as TireMapProject;
                                if (project is null)
                                {
                                    throw new Exception("Cannot handle input, no project loaded");
                                }
                            }
                            break;
                        case "close_app":
                            // A missing value passes false to CloseApplication. A present value is
                            // cast to a nullable bool, and a null result also becomes false.
                            bool? closeArg = valueToken is null ? null : ApiExtensions.CastJsonValue<bool?>(valueToken, true);
                            GuiController.CloseApplication(closeArg.GetValueOrDefault());
                            break;
                        case "c":
                        // fall through
                        case "create_new":
                            // Unlike "create_new_if_completed", this always creates a new project.
                            // An unfinished project with changes is finished first, and a failed
                            // or declined finish ends the whole command with false.
                            if (!GuiControllerInstance.IsProjectFinishedOrUntouched)
                            {
                                if (!await GuiControllerInstance.FinishProject(cancellation, false))
                                {
                                    return false;
                                }
                            }
                            GuiControllerInstance.NewProjectByCurrent();

                            // Read again for the same reason as in "create_new_if_completed", so
                            // that later keys target the new project.
                            project = ControllerInstance.Project as TireMapProject;
                            if (project is null)
                            {
                                throw new Exception("Cannot handle input, no project loaded");
                            }
                            break;
                        case "discard":
                            GuiControllerInstance.DiscardCurrentProject();
                            break;
                        case "next_vehicle":
                            // Blocks on the task with Wait until the new vehicle has been created.
                            // The semaphore stays held during that time.
                            GuiControllerInstance.CreateNewVehicleAsync(null, false).Wait();
                            break;
                        case "change_vehicle":
                            // Matching is case-insensitive. "car" and "single_tire" start a new
                            // project of the matching type, "truck" raises
                            // NotImplementedException, and any other value raises an exception
                            // that names it. A missing value throws when ToString is called. This
                            // branch does not read the local project variable again.
                            var vehicleType = valueToken!.ToString();
                            if (vehicleType.Equals("car", StringComparison.InvariantCultureIgnoreCase))
                            {
                                GuiControllerInstance.NewProject(typeof(PkwProject4W));
                            }
                            else if (vehicleType.Equals("single_tire", StringComparison.InvariantCultureIgnoreCase))
                            {
                                GuiControllerInstance.NewProject(typeof(SingleTireProject));
                            }
                            else if (vehicleType.Equals("truck", StringComparison.InvariantCultureIgnoreCase))
                            {
                                throw new NotImplementedException($"Vehicle type \"truck\" is not yet implemented.");
                            }
                            else
                            {
                                throw new Exception($"Vehicle type \"{vehicleType}\" is not available.");
                            }
                            break;
                        case "export_after_all_completed":
                            // After the cast, only the exact strings "1" and "0" are accepted. "1"
                            // turns the flag on and then goes on to the completion check and
                            // export. "0" turns it off and stops there. Any other value, including
                            // null, throws.
                            var exportAfterAllArg = ApiExtensions.CastJsonValue<string?>(valueToken, true);
                            if (exportAfterAllArg == "1")
                            {
                                GuiControllerInstance.ExportAfterAllMeasured = true;
                            }
                            else if (exportAfterAllArg == "0")
                            {
                                GuiControllerInstance.ExportAfterAllMeasured = false;
                                break;
                            }
                            else
                            {
                                throw new Exception("Wrong parameter for \"export_after_all_measured\". Function expects: 0, 1");
                            }
                            goto case "export_if_completed";
                        case "export_if_completed":
                            // Exports only when the project is complete. Otherwise the key is
                            // skipped without error and processing continues with the next key.
                            if (!GuiControllerInstance.IsProjectCompleted)
                            {
                                break;
                            }
                            goto case "export";
                        case "e":
                        // fall through
                        case "export":
                            var exportTarget = ApiExtensions.CastJsonValue<string?>(valueToken, true);
                            // An empty value, or one that parses as an integer, selects the
                            // configured auto export. Auto export must be enabled or an exception
                            // is thrown. For example, "export": "" or "export": 1 auto-exports,
                            // while "export": "pdf" is passed to ExportFiles as its target.
                            if (string.IsNullOrEmpty(exportTarget) || int.TryParse(exportTarget, out _))
                            {
                                if (!GuiControllerInstance.AutoExportEnabled)
                                {
                                    throw new Exception(Tirescan.Gui.Properties.ErrorStrings.AUTO_EXPORT_NOT_ENABLED);
                                }

                                // The export runs inside a waiting dialog owned by the main form.
                                // The dialog call is awaited before the next key is processed.
                                await WaitingForm.StartShowDialog(cancellation, () =>
                                {
                                    GuiControllerInstance.AutoExport(cancellation);
                                },
                                GuiControllerInstance.MainForm);
                            }
                            else
                            {
                                // The callback casts the value again. It is the same non-empty,
                                // non-integer string tested above.
                                await WaitingForm.StartShowDialog(cancellation, () =>
                                {
                                    GuiControllerInstance.ExportFiles(ApiExtensions.CastJsonValue<string>(valueToken, true), cancellation);
                                },
                                GuiControllerInstance.MainForm);
                            }

                            break;
                        case "save_xml_to":
                            string filePath = ApiExtensions.CastJsonValue<string>(valueToken, false);
                            // A missing or empty path skips the key without error.
                            if (string.IsNullOrEmpty(filePath))
                            {
                                break;
                            }
                            // When no device is linked, the export info gets empty strings for
                            // serial number and device type, and the export still runs.
                            var linkedDevice = GuiControllerInstance.GetLinkedDevice();
                            string serial = linkedDevice?.SerialNumber ?? "";
                            string deviceType = linkedDevice?.DeviceType ?? "";
                            GuiControllerInstance.ExportXml(filePath, new ExportInfo(serial, deviceType), true);
                            break;
                        case "open_project":
                            var path = valueToken is null ? null : ApiExtensions.CastJsonValue<string?>(valueToken, false);
                            // A null token or an empty string throws ArgumentException naming
                            // "path", so OpenProject is never called without a path.
                            ArgumentException.ThrowIfNullOrEmpty(path, nameof(path));

                            GuiControllerInstance.OpenProject(path);
                            break;
                        case "wait":
                            // Waits the given number of whole seconds; for example, 3 waits 3,000
                            // ms. Zero and negative values do nothing. The wait is synchronous:
                            // the running thread is blocked and the command semaphore stays held.
                            var seconds = ApiExtensions.CastJsonValue<int>(valueToken, false);
                            if (seconds <= 0)
                            {
                                break;
                            }

                            Thread.Sleep(seconds * 1000);
                            break;
                        case "set_id_if_empty":
                        // fall through
                        case "id":
                            if (project is null)
                            {
                                throw new Exception("No project loaded.");
                            }

                            // "set_id_if_empty" shares this branch but leaves an existing
                            // non-empty ID unchanged. "id" always continues to the replacement
                            // below.
                            if (cmd == "set_id_if_empty" && !String.IsNullOrEmpty(project.Id))
                            {
                                break;
                            }

                            // A null or empty value skips placeholder handling and the overwrite
                            // prompt and goes straight to the comparison below. As a result, an
                            // empty value clears a non-empty ID without asking.
                            var id = ApiExtensions.CastJsonValue<string?>(valueToken, true);
                            if (!String.IsNullOrEmpty(id))
                            {
                                // Placeholders are matched case-insensitively, and since the
                                // braces contain no digits the regex engine treats them as literal
                                // text. "{DATE_TIME}" becomes the current time as
                                // yyyy-MM-dd_HH-mm-ss, "{DATE}" becomes yyyy-MM-dd and "{TIME}"
                                // becomes HH-mm-ss. "{CREATE_DATE_TIME}" uses the project date
                                // when one is set. For example, "{LICENSE_PLATE}_{DATE}" with
                                // plate "AB123" becomes "AB123_" followed by the date.
                                id = Regex.Replace(id, "{DATE_TIME}", DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"), RegexOptions.IgnoreCase);
                                id = Regex.Replace(id, "{DATE}", DateTime.Now.ToString("yyyy-MM-dd"), RegexOptions.IgnoreCase);
                                id = Regex.Replace(id, "{TIME}", DateTime.Now.ToString("HH-mm-ss"), RegexOptions.IgnoreCase);
                                id = Regex.Replace(id, "{CREATE_DATE_TIME}", (project?.Date ?? DateTime.Now).ToString("yyyy-MM-dd_HH-mm-ss"), RegexOptions.IgnoreCase);
                                // The ticks value is divided by TimeSpan.TicksPerSecond
                                // (10,000,000), so the placeholder is replaced by a count of whole
                                // seconds, not ticks.
                                id = Regex.Replace(id, "{DATE_TIME_TICKS}", (DateTime.Now.ToUnixTicks() / TimeSpan.TicksPerSecond).ToString(), RegexOptions.IgnoreCase);
                                // The plate and VIN placeholders are replaced only when the
                                // project has a value. With no plate set, "{LICENSE_PLATE}" stays
                                // in the ID as written.
                                if (project?.LicensePlate is not null)
                                {
                                    id = Regex.Replace(id, "{LICENSE_PLATE}", project.LicensePlate, RegexOptions.IgnoreCase);
                                }
                                if (project?.VIN is not null)
                                {
                                    id = Regex.Replace(id, "{VIN}", project.VIN, RegexOptions.IgnoreCase);
                                }

                                // The prompt appears only when an existing non-blank ID would
                                // change and AllowChangeID is off. Any answer other than Yes
                                // returns false, keeps the old ID and skips all later keys. With
                                // AllowChangeID on, the ID is overwritten without asking.
                                if (!String.IsNullOrWhiteSpace(project.Id) && id != project.Id && !Settings.Default.AllowChangeID && FormMessageHandler.ShowMessageBox(String.Format(Strings.ProcessCausedIdChange_X0CURRENT_X1NEW, project.Id, id), Strings.ChagingID, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, ButtonTexts.FromOkCancel(Strings.OverwriteID, null)) != DialogResult.Yes)
                                {
                                    return false;
                                }
                            }

                            // An unchanged ID is not written again, so the project is not touched
                            // when nothing changes.
                            if (id == project.Id)
                            {
                                break;
                            }

                            project.Id = id;
                            break;
                        case "vin":
                            if (project is null)
                            {
                                throw new InvalidOperationException("No project loaded");
                            }

                            // A missing value or JSON null stores an empty string, so the VIN is
                            // cleared rather than kept.
                            project.VIN = (valueToken is null ? null : ApiExtensions.CastJsonValue<string?>(valueToken, true)) ?? string.Empty;
                            break;
                        case "license":
                        // fall thorugh
                        case "license_plate":
                        // fall thorugh
                        case "lp":
                            if (project is null)
                            {
                                throw new InvalidOperationException("No project loaded");
                            }

                            // The three key names are aliases for the same field. As with "vin", a
                            // null value clears the plate to an empty string.
                            project.LicensePlate = (valueToken is null ? null : ApiExtensions.CastJsonValue<string?>(valueToken, true)) ?? string.Empty;
                            break;
                        case "manufacturer":
                            if (project is null)
                            {
                                throw new InvalidOperationException("No project loaded");
                            }

                            project.VehicleManufacturer = (valueToken is null ? null : ApiExtensions.CastJsonValue<string?>(valueToken, true)) ?? string.Empty;
                            break;
                        case "model":
                            if (project is null)
                            {
                                throw new InvalidOperationException("No project loaded");
                            }

                            project.VehicleModel = (valueToken is null ? null : ApiExtensions.CastJsonValue<string?>(valueToken, true)) ?? string.Empty;
                            break;
                        case "mileage":
                            if (project is null)
                            {
                                throw new InvalidOperationException("No project loaded");
                            }

                            // Unlike the text fields, an empty or whitespace mileage keeps the
                            // stored value. Any other value must convert to int through
                            // CastJsonValue.
                            if (String.IsNullOrWhiteSpace(valueToken?.ToString()))
                            {
                                break;
                            }
                            project.Mileage = ApiExtensions.CastJsonValue<int>(valueToken, false);
                            break;
                        case "comment":
                            if (project is null)
                            {
                                throw new InvalidOperationException("No project loaded");
                            }

                            project.Comment = (valueToken is null ? null : ApiExtensions.CastJsonValue<string?>(valueToken, true)) ?? string.Empty;
                            break;
                        case "vehiclepictures":
                            // ReadImages parses the value's JSON text as an array of photo
                            // objects. Photos whose ID already exists on the project are skipped,
                            // so pictures sent twice are added once. New photos go through the GUI
                            // controller when one is set; otherwise they are appended to the end
                            // of the project's picture list.
                            TireScanPhoto[] photos = ReadImages(valueToken!.ToString());
                            for (int i = 0; i < photos.Length; i++)
                            {
                                TireScanPhoto photo = photos[i];
                                if (photo is not null && ControllerInstance.IndexOfVehiclePhotoById(project, photo.ImageID) == -1)
                                {
                                    if (IsGuiControllerAvailable)
                                    {
                                        GuiControllerInstance.AddVehiclePhoto(project, photo);
                                    }
                                    else
                                    {
                                        ControllerInstance.InsertVehiclePhoto(project, photo, project!.Pictures.Count);
                                    }
                                }
                            }
                            break;
                        case "set_single_tire_pos":
                            // Acts only when the controller's current project is a single-tire
                            // project. For other project types the key is ignored without error.
                            var singleTireProject = ControllerInstance.Project as SingleTireProject;
                            if (singleTireProject is null)
                            {
                                break;
                            }
                            TirePosition singleTirePosition;
                            // The value is either a position string such as "lf" or an object with
                            // position or axle/side fields. Both readers throw on unknown input,
                            // and a false result also ends in an UNKNOWN_TIRE_POSITION exception.
                            if (valueToken is not JObject positionCmd)
                            {
                                if (!ReadSingleTirePosition(valueToken!.ToString(), project, out singleTirePosition, true))
                                {
                                    throw new Exception(ErrorStrings.UNKNOWN_TIRE_POSITION);
                                }
                            }
                            else if (!ReadSingleTirePositionFromNode(positionCmd, project, out singleTirePosition, true))
                            {
                                throw new Exception(ErrorStrings.UNKNOWN_TIRE_POSITION);
                            }

                            ControllerInstance.AssignTirePosToTire(singleTireProject.Tire, singleTirePosition);
                            break;
                        case "set_custom_sequence":
                            // The value must be a JSON array of position strings. Null entries are
                            // skipped, and each other entry is trimmed and must form a non-empty
                            // TirePosition. A position listed twice throws, so the sequence
                            // contains each position at most once.
                            if (valueToken is not JArray ja)
                            {
                                throw new Exception($"Invalid argument for \"{cmd}\"");
                            }

                            List<TirePosition> customSequence = new List<TirePosition>();
                            foreach (var jt in ja)
                            {
                                var tirePositionStr = ApiExtensions.CastJsonValue<string>(jt, true);
                                if (tirePositionStr is not null)
                                {
                                    tirePositionStr = tirePositionStr.Trim();
                                    var tirePosition = TirePosition.CreateFromPositionString(tirePositionStr);
                                    if (tirePosition.IsEmpty)
                                    {
                                        throw new InvalidOperationException(ErrorStrings.INVALID_TIRE_POSITION + ": " + tirePositionStr);
                                    }
                                    if (customSequence.Contains(tirePosition))
                                    {
                                        throw new InvalidOperationException("Tire position \"" + tirePositionStr + "\" was specified multiple times.");
                                    }

                                    customSequence.Add(tirePosition);
                                }
                            }

                            // The new list is applied relative to the sequence currently in use,
                            // which is read just before the call.
                            ControllerInstance.SetCustomScanSequence(customSequence, ControllerInstance.GetCurrentScanSequence());
                            break;
                        case "clear_custom_sequence":
                            ControllerInstance.ClearCurrentCustomScanSequence();
                            break;
                        case "clear_visual_inspections_definitions":
                            // Clearing needs a true value. A missing value or false skips the key.
                            bool isClearEnabled = valueToken is not null && ApiExtensions.CastJsonValue<bool>(valueToken, true);
                            if (!isClearEnabled)
                                break;

                            GuiControllerInstance?.VisualInspectionDefinitions = [];
                            break;
                        case "add_visual_inspection_definition":
                            if (valueToken is null)
                                break;

                            //since we need another interpretation of what comes in the json we walk around by wrapping both
                            valueToken = new JArray(new JArray() { valueToken });
                            // The wrapped token is handled by the plural case below, which
                            // iterates over the outer array.
                            goto case "add_visual_inspection_definitions";
                        case "add_visual_inspection_definitions":
                            if (GuiControllerInstance is null || valueToken is not JArray jsonArray || jsonArray.Count <= 0)
                                break;

                            // Definitions are merged into a copy of the current list. An incoming
                            // definition removes any existing one with the same InternID and is
                            // appended at the end, so a later entry in the same array wins over an
                            // earlier one with that ID. The merged list is assigned back once,
                            // after the loop.
                            var mergedVisualInspectionDefs = GuiControllerInstance.VisualInspectionDefinitions?.ToList() ?? new List<VisualInspectionDefinition>(); ;
                            foreach (var visualInspectionDefinition in jsonArray)
                            {
                                var viDefinition = visualInspectionDefinition.ToObject<Api_VisualInspectionDefinition>();
                                // An entry that converts to null is skipped without error.
                                if (viDefinition is null)
                                    continue;

                                mergedVisualInspectionDefs.RemoveAll(def => def.InternID == viDefinition.InternID);
                                mergedVisualInspectionDefs.Add(viDefinition.ConvertToVisualInspectionDefinition());
                            }

                            GuiControllerInstance.VisualInspectionDefinitions = [.. mergedVisualInspectionDefs];
                            break;
                        case "remove_visual_inspection_definition_by_id":
                            if (GuiControllerInstance is null)
                                break;
                            {
                                ArgumentNullException.ThrowIfNull(valueToken, "remove_visual_inspection_definition_by_id");
                                string idToRemove = valueToken.ToString();
                                var visualInspections = GuiControllerInstance.VisualInspectionDefinitions?.ToList() ?? new List<VisualInspectionDefinition>();
                                // Matching uses the exact InternID. When nothing matches, the
                                // definitions are not reassigned.
                                if (visualInspections.RemoveAll(vi => vi.InternID == idToRemove) <= 0)
                                    break;

                                GuiControllerInstance.VisualInspectionDefinitions = [.. visualInspections];
                            }
                            break;
                        case "custom":
                            // ReadCustomProperties returns only properties that were created or
                            // whose text changed, so unchanged values cause no controller calls.
                            var customPropToSet = ReadCustomProperties(valueToken, project!.CustomProperties);
                            for (int i = 0; i < customPropToSet.Length; i++)
                            {
                                var customProp = customPropToSet[i];
                                ControllerInstance.SetProjectCustomProperty(project, customProp);
                            }
                            break;
                        case "all_set_article_by_id":
                            var articleIdForAll = ApiExtensions.CastJsonValue<string>(valueToken, false);
                            var articleForAll = GuiControllerInstance.GetArticleById(articleIdForAll);
                            // When the ID names a known article, the article is applied to each
                            // tire through the GUI controller. Otherwise each tire only stores the
                            // raw ID.
                            foreach (var tireOfProject in ControllerInstance.GetAllTires(false).OfType<TireMap>())
                            {
                                if (articleForAll is not null)
                                {
                                    GuiControllerInstance.SetArticleToTire(articleForAll, tireOfProject);
                                }
                                else
                                {
                                    tireOfProject.ArticleId = articleIdForAll;
                                }
                            }
                            break;
                        case "load_parameterset":
                            var parameterSetName = ApiExtensions.CastJsonValue<string>(valueToken, false);
                            ControllerInstance.SetSelectedParameterset(parameterSetName, true, (ETireSeasons)(-1));
                            break;
                        case "set_default_savedir":
                        // fall through
                        case "setdefaultsavedir":
                            // Writes the path into the default settings object, so later reads of
                            // that setting in this process see it.
                            Settings.Default.DefaultExportPath = ApiExtensions.CastJsonValue<string>(valueToken, true);
                            break;
                        case "set_tire_rating_parameter_for_project":
                            if (project is null)
                            {
                                break;
                            }

                            // The key is skipped when there is no project or when the value does
                            // not convert to the parameter object.
                            var ratingParameter = valueToken?.ToObject<Api_Tire_Rating_Parameter>();
                            if (ratingParameter is null)
                            {
                                break;
                            }

                            TireRatingParams ratingParams = project.RatingParams;
                            // Negative values leave a threshold unchanged, so partial updates are
                            // possible: for {"marginal_tread_depth": 3, "critical_tread_depth":
                            // -1} only the marginal depth becomes 3. Zero is accepted and stored.
                            if (ratingParameter.marginal_tread_depth >= 0f)
                            {
                                ratingParams.MarginalDepth = ratingParameter.marginal_tread_depth;
                            }
                            if (ratingParameter.critical_tread_depth >= 0f)
                            {
                                ratingParams.CriticalDepth = ratingParameter.critical_tread_depth;
                            }
                            if (ratingParameter.marginal_shoulder_depth >= 0f)
                            {
                                ratingParams.MarginalShoulderDepth = ratingParameter.marginal_shoulder_depth;
                            }
                            if (ratingParameter.critical_shoulder_depth >= 0f)
                            {
                                ratingParams.CriticalShoulderDepth = ratingParameter.critical_shoulder_depth;
                            }
                            // The adjusted parameters are assigned back to the project, and then
                            // the whole vehicle is rated again with them.
                            project.RatingParams = ratingParams;
                            ControllerInstance.RateCompleteVehicle(project, true, false);
                            break;
                        case "setmarginaldepth":
                        // fall through
                        case "setcriticaldepth":
                        // fall through
                        case "setmarginalshoulderdepth":
                        // fall through
                        case "setcriticalshoulderdepth":
                        // fall through
                        case "setdefaultcriticaldepth":
                        // fall through
                        case "setdefaultmarginaldepth":
                        // fall through
                        case "setdefaultmarginalshoulderdepth":
                        // fall through
                        case "setdefaultcriticalshoulderdepth":
                            // These depth keys are rejected with an exception instead of being
                            // ignored, so any keys after them are not processed.
                            throw new NotImplementedException($"{cmd} is no longer supported.");
                        case "set_protocol_logo":
                            var logoFilePath = ApiExtensions.CastJsonValue<string>(valueToken, true);
                            ControllerInstance.SetPrintoutCustomerLogo(logoFilePath);
                            break;
                        case "set_protocol_address":
                            var address = ApiExtensions.CastJsonValue<string>(valueToken, true);
                            ControllerInstance.ProtocolCustomerAddress = address;
                            // Changing the address also clears the current printout.
                            ControllerInstance.ClearPrintout();
                            break;
                        case "save_protocol_to":
                            var protocolFilePath = ApiExtensions.CastJsonValue<string>(valueToken, false);
                            if (string.IsNullOrEmpty(protocolFilePath))
                            {
                                break;
                            }
                            // An empty path skips the key. A non-empty path is passed on without
                            // any check here.
                            GuiControllerInstance.SavePrintoutTo(protocolFilePath!, true);
                            break;
                        case "save_project_to":
                            var slsxFilePath = ApiExtensions.CastJsonValue<string>(valueToken, false);
                            if (string.IsNullOrEmpty(slsxFilePath))
                            {
                                break;
                            }

                            // The save dialog is awaited, so later keys wait until it has
                            // finished.
                            await GuiControllerInstance.ShowSaveProjectDlg(slsxFilePath);
                            break;
                        case "save_sequence":
                            // The current scan order is stored as a default only when a tire
                            // layout exists and a GUI controller is set. Otherwise the key does
                            // nothing.
                            var tireLayout = ControllerInstance.GetCurrentTireLayout();
                            if (tireLayout != null && IsGuiControllerAvailable)
                            {
                                GuiControllerInstance.AddDefaultScanSequenceLayout(ControllerInstance.GetCurrentScanSequenceWay(), tireLayout);
                            }
                            break;
                        case "s":
                        // fall through
                        case "start":
                            // Starting is skipped when all measurements are already complete. If
                            // the measurement dialog, which is given no tire, reports false, the
                            // whole command returns false.
                            if (ControllerInstance.AllMeasurementsCompleted())
                            {
                                break;
                            }

                            if (!await GuiControllerInstance.StartMeasurementDlgAsync((BaseTireMap)null))
                            {
                                return false;
                            }
                            break;
                        case "t":
                        // fall through
                        case "tires":
                            var jToken = valueToken;
                            // A missing value, or one that is not an array, ends the key without
                            // error.
                            var tiresToHandle = jToken is null ? null : ApiExtensions.CastJsonValue<JArray?>(jToken, true);
                            if (tiresToHandle == null)
                            {
                                break;
                            }

                            // Set once the user has been warned about several tire entries on a
                            // single-tire project. The warning therefore appears at most once per
                            // "tires" array.
                            bool ignoreInvalidCommands = false;
                            foreach (var tireCmdToken in tiresToHandle)
                            {
                                // Empty entries such as {} or [] are skipped.
                                if (tireCmdToken.HasValues == false)
                                    continue;

                                var tireCmd = ApiExtensions.CastJsonValue<JObject?>(tireCmdToken, true);
                                if (tireCmd is null)
                                {
                                    continue;
                                }

                                //get the concerned tires
                                if (!GetTiresFromNode(tireCmd, project, out TireMap[]? tires, true))
                                {
                                    // When an entry names no position at all, its properties apply
                                    // to the tire currently selected in the controller, if that
                                    // tire is a TireMap. With no such tire, nothing is changed.
                                    var singleTire = ControllerInstance.SelectedMap as TireMap;
                                    if (singleTire is not null)
                                    {
                                        tires = [singleTire];
                                    }
                                }

                                //for custom tire projects: try to add missing tires
                                if (project is CustomTireProject)
                                {
                                    // A custom tire project can gain tires. When the entry names a
                                    // position that no existing tire has, the first tire without a
                                    // location is reused, or a new tire is created and added at
                                    // that position. The entry's properties then go to that tire.
                                    if (tires is not null && tires.Length == 0 && ReadSingleTirePositionFromNode(tireCmd, project, out var tirePos, false) && !tirePos.IsEmpty)
                                    {
                                        TireMap? newTire = project.Tires.FirstOrDefault(t => t.GetLocation().IsEmpty);
                                        if (newTire is null)
                                        {
                                            newTire = project.CreateTire() as TireMap ?? new TireMap();
                                            project.AddTire(newTire, tirePos);
                                        }
                                        else
                                        {
                                            ControllerInstance.AssignTirePosToTire(newTire, tirePos);
                                        }

                                        tires = [newTire];
                                    }
                                }
                                //for single tire project: select the tire
                                else if (project is SingleTireProject singleTireProj && tires is not null && tires.Length == 0)
                                {
                                    // A single-tire project has only one tire, so a position is
                                    // moved onto it only when the array has exactly one entry.
                                    // With several entries, the user is asked once whether to
                                    // cancel. Yes returns false; otherwise such entries are
                                    // ignored for the rest of the array.
                                    if (tiresToHandle.Count == 1)
                                    {
                                        if (ReadSingleTirePositionFromNode(tireCmd, project, out var tirePos, false) && !tirePos.IsEmpty)
                                        {
                                            if (IsControllerAvailable)
                                                ControllerInstance.AssignTirePosToTire(singleTireProj.Tire, tirePos);
                                            tires = [singleTireProj.Tire];
                                        }
                                    }
                                    else if (!ignoreInvalidCommands)
                                    {
                                        ignoreInvalidCommands = true;
                                        Logger.Log("Cannot assign multiple tire nodes to single tire project.", ELogType.Warning);
                                        if (FormMessageHandler.ShowMessageBox(Strings.ApiCommandContainsMultiTirePositionsForSingleTireProject, Strings.ApiCmdNotApplicable, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, ButtonTexts.FromOkCancel(Strings.Cancel, Strings.Ignore)) == DialogResult.Yes)
                                        {
                                            Logger.Log("User cancels API command.", ELogType.Info);
                                            return false;
                                        }
                                        Logger.Log("User ignores not applicable tire commands.", ELogType.Warning);
                                    }
                                }

                                // A position that matches no tire leaves tires null or empty. Both
                                // cases end here with no changes for this entry.
                                tires ??= [];
                                for (int i = 0; i < tires.Length; i++)
                                {
                                    var tire = tires[i];
                                    if (tire is null)
                                    {
                                        continue;
                                    }

                                    // The location is read before the entry's properties are
                                    // applied, so the sequence keys below use the position the
                                    // tire had at the start of the entry.
                                    var tirePos = tire.GetLocation();
                                    // Properties are applied in the order written, once for each
                                    // resolved tire. With "position": "all", for example, a
                                    // "start" key opens a measurement for every tire in turn.
                                    using var tirecmdEnumerator = tireCmd.Properties().GetEnumerator();
                                    while (tirecmdEnumerator.MoveNext())
                                    {
                                        // Property names are lowercased, so matching is
                                        // case-insensitive, as for the top-level keys.
                                        var parameterName = tirecmdEnumerator.Current.Name.ToLower();
                                        var token = tirecmdEnumerator.Current.Value;
                                        switch (parameterName)
                                        {
                                            case "size":
                                                tire.TireSize = ApiExtensions.CastJsonValue<string?>(tirecmdEnumerator.Current.Value, true);
                                                break;
                                            case "studs":
                                                tire.HasStuds = ApiExtensions.CastJsonValue<bool>(tirecmdEnumerator.Current.Value, true);
                                                break;
                                            case "load_index":
                                                tire.LoadIndex = ApiExtensions.CastJsonValue<string?>(tirecmdEnumerator.Current.Value, true);
                                                break;
                                            case "run_flat":
                                                tire.HasRunFlat = ApiExtensions.CastJsonValue<bool>(tirecmdEnumerator.Current.Value, true);
                                                break;
                                            case "speed_index":
                                                tire.SpeedIndex = ApiExtensions.CastJsonValue<string?>(tirecmdEnumerator.Current.Value, true);
                                                break;
                                            case "seal_inside":
                                                tire.HasSealInside = ApiExtensions.CastJsonValue<bool>(tirecmdEnumerator.Current.Value, true);
                                                break;
                                            case "designcode":
                                            // fall through
                                            case "model":
                                                tire.Model = ApiExtensions.CastJsonValue<string?>(tirecmdEnumerator.Current.Value, true);
                                                break;
                                            case "brand":
                                            // fall through
                                            case "manufacturer":
                                                tire.Manufacturer = ApiExtensions.CastJsonValue<string?>(tirecmdEnumerator.Current.Value, true);
                                                break;
                                            case "rim_size":
                                                tire.RimDesignation = ApiExtensions.CastJsonValue<string?>(tirecmdEnumerator.Current.Value, true);
                                                break;
                                            case "rim_type":
                                                var rimType = ApiExtensions.CastJsonValue<ERimType>(tirecmdEnumerator.Current.Value, false);
                                                tire.RimType = rimType;
                                                break;
                                            case "season":
                                                // The season integer is cast directly to
                                                // ETireSeasons without a range check, so any number
                                                // is stored as given.
                                                var seasonValue = ApiExtensions.CastJsonValue<int>(tirecmdEnumerator.Current.Value, true);
                                                tire.Season = (ETireSeasons)seasonValue;
                                                break;
                                            case "pressure":
                                                // Pressure is read as text and parsed with the
                                                // invariant culture, so "2.3" means 2.3 whatever the
                                                // system locale. A value that does not parse leaves
                                                // the pressure unchanged without an error.
                                                if (float.TryParse(ApiExtensions.CastJsonValue<string?>(tirecmdEnumerator.Current.Value, true), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float pressure))
                                                {
                                                    tire.Pressure = pressure;
                                                }
                                                break;
                                            case "comment":
                                                tire.Comment = ApiExtensions.CastJsonValue<string?>(tirecmdEnumerator.Current.Value, true);
                                                break;
                                            case "article_id":
                                                tire.ArticleId = ApiExtensions.CastJsonValue<string?>(tirecmdEnumerator.Current.Value, true);
                                                break;
                                            case "set_article_by_id":
                                                if (!IsGuiControllerAvailable)
                                                    break;
                                                // Without a GUI controller the key is skipped
                                                // entirely. An ID with no matching article is still
                                                // stored on the tire, as with "article_id", while a
                                                // known article is applied in full.
                                                var articleId = ApiExtensions.CastJsonValue<string?>(tirecmdEnumerator.Current.Value, true);
                                                var article = GuiControllerInstance.GetArticleById(articleId);
                                                if (article is null)
                                                {
                                                    tire.ArticleId = articleId;
                                                    break;
                                                }
                                                GuiControllerInstance.SetArticleToTire(article, tire);
                                                break;
                                            case "pictures":
                                                try
                                                {
                                                    // Any failure while reading or adding the pictures
                                                    // is logged with its message and rethrown as a
                                                    // generic read error, which ends the whole command.
                                                    // Photos already on the tire, matched by ID, are not
                                                    // added again.
                                                    TireScanPhoto[] tirePhotos = ReadImages(tirecmdEnumerator.Current.Value.ToString());
                                                    for (int photoIndex = 0; photoIndex < tirePhotos.Length; photoIndex++)
                                                    {
                                                        TireScanPhoto tirePhoto = tirePhotos[photoIndex];
                                                        if (tirePhoto is not null && ControllerInstance.IndexOfTirePhotoById(tire, tirePhoto.ImageID) == -1)
                                                        {
                                                            if (IsGuiControllerAvailable)
                                                            {
                                                                GuiControllerInstance.AddTirePhoto(tire, tirePhoto);
                                                            }
                                                            else
                                                            {
                                                                ControllerInstance.InsertTirePhoto(tire, tirePhoto, tire.Pictures.Count);
                                                            }
                                                        }
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    GuiController.Log("Error while reading image data: " + ex.Message, ELogType.Info);
                                                    throw new Exception(ErrorStrings.FAILED_READ_IMAGE_DATA);
                                                }
                                                break;
                                            case "dot":
                                            // fall through
                                            case "tin":
                                                var dot = ApiExtensions.CastJsonValue<string?>(tirecmdEnumerator.Current.Value, true);
                                                // An unchanged DOT is skipped. A new DOT is stored
                                                // and, when a controller exists, the tire is rated
                                                // again on a background task. The command continues
                                                // without waiting, and errors from that rating are
                                                // only logged.
                                                if (dot == tire.Dot)
                                                {
                                                    break;
                                                }
                                                tire.Dot = dot;
                                                if (!IsControllerAvailable)
                                                {
                                                    break;
                                                }
                                                _ = Task.Run(() =>
                                                {
                                                    try
                                                    {
                                                        ControllerInstance.RateTire(tire, true);
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        Logger.Log(ex, "Failed to rate tire " + tire.GetLocationString(true) + ".", ELogType.Error);
                                                    }
                                                });
                                                break;
                                            case "oe_labels":
                                            // fall through
                                            case "original_equipment_labels":
                                                // The value is split at commas, each part is trimmed
                                                // and empty parts are dropped, so " A, ,B " gives
                                                // ["A", "B"]. A missing or null value stores null.
                                                string[]? labels = ApiExtensions.CastJsonValue<string?>(tirecmdEnumerator.Current.Value, true)?.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToArray().ToArray();
                                                tire.OriginalEquipmentLabels = labels;
                                                break;
                                            case "additional_labels":
                                                tire.AdditionalLabels = ApiExtensions.CastJsonValue<string?>(tirecmdEnumerator.Current.Value, true);
                                                break;
                                            case "noise_cancelling":
                                                tire.HasNoiseCancelling = ApiExtensions.CastJsonValue<bool>(tirecmdEnumerator.Current.Value, true);
                                                break;
                                            case "rdks_id":
                                            // fall through
                                            case "tpms_id":
                                                tire.RdksId = ApiExtensions.CastJsonValue<string?>(tirecmdEnumerator.Current.Value, true);
                                                break;
                                            case "rdks_status":
                                            // fall through
                                            case "tpms_status":
                                                // The status integer is cast directly to ERdksStatus
                                                // and set through the controller, not on the tire
                                                // directly.
                                                ControllerInstance.SetRdksStatus(tire, (ERdksStatus)ApiExtensions.CastJsonValue<int>(tirecmdEnumerator.Current.Value, true));
                                                break;
                                            case "tread_depths":
                                                // Nothing happens unless at least one depth is
                                                // present. Otherwise the tire's measure point is
                                                // created if missing, all five sector results are
                                                // cleared, and only the valid sectors given are
                                                // filled again. A sector left out of the request
                                                // therefore ends up with no result.
                                                Api_Tread_Depths? treadDepths = token?.ToObject<Api_Tread_Depths>();
                                                if (treadDepths is null || !treadDepths.HasAnyThreadDepth)
                                                    break;

                                                SectorsMeasurePoint? sectorsMeasure = tire.GetTreadDepths();
                                                if (sectorsMeasure is null)
                                                {
                                                    sectorsMeasure = new SectorsMeasurePoint(new TireTreadSectors(), tire.InnerOuterPosition);
                                                    ControllerInstance.SetSectorsMeasurePoint(tire, sectorsMeasure);
                                                }

                                                sectorsMeasure.Sectors.InnerShoulderSector.Result = null;
                                                sectorsMeasure.Sectors.InnerTreadSector.Result = null;
                                                sectorsMeasure.Sectors.CenterTreadSector.Result = null;
                                                sectorsMeasure.Sectors.OuterTreadSector.Result = null;
                                                sectorsMeasure.Sectors.OuterShoulderSector.Result = null;

                                                if (treadDepths.outer_shoulder != null && treadDepths.outer_shoulder.IsValid)
                                                    sectorsMeasure.Sectors.OuterShoulderSector.Result = treadDepths.outer_shoulder.CreateSectorAreaResult();
                                                if (treadDepths.outer_tread != null && treadDepths.outer_tread.IsValid)
                                                    sectorsMeasure.Sectors.OuterTreadSector.Result = treadDepths.outer_tread.CreateSectorAreaResult();
                                                if (treadDepths.center_tread != null && treadDepths.center_tread.IsValid)
                                                    sectorsMeasure.Sectors.CenterTreadSector.Result = treadDepths.center_tread.CreateSectorAreaResult();
                                                if (treadDepths.inner_tread != null && treadDepths.inner_tread.IsValid)
                                                    sectorsMeasure.Sectors.InnerTreadSector.Result = treadDepths.inner_tread.CreateSectorAreaResult();
                                                if (treadDepths.inner_shoulder != null && treadDepths.inner_shoulder.IsValid)
                                                    sectorsMeasure.Sectors.InnerShoulderSector.Result = treadDepths.inner_shoulder.CreateSectorAreaResult();

                                                // A tire with no inner/outer setting gets one from
                                                // its side: right-side tires become Inner and all
                                                // others become Outer.
                                                if (tire.InnerOuterPosition == EInnerOuterPos.None)
                                                {
                                                    var tireLocation = tire.GetLocation();
                                                    if (tireLocation.AxlePos == LANNELIO.ESide.Right)
                                                    {
                                                        tire.InnerOuterPosition = EInnerOuterPos.Inner;
                                                    }
                                                    else
                                                    {
                                                        tire.InnerOuterPosition = EInnerOuterPos.Outer;
                                                    }
                                                }

                                                // Supplying depths counts as a completed
                                                // measurement, and the tire is rated synchronously,
                                                // unlike after a DOT change.
                                                tire.MeasureStatus = EMeasurementStatus.MeasurementCompleted;
                                                ControllerInstance.RateTire(tire, true);
                                                break;
                                            case "wear":
                                                Api_Wear? apiWear = token?.ToObject<Api_Wear>();
                                                if (apiWear == null)
                                                    break;

                                                // The level keeps this initial value when
                                                // rating_level is missing or blank, and the check
                                                // below compares against it to tell whether a level
                                                // was given. Accepted names are info, ok, marginal
                                                // and critical in any case, and any other text
                                                // throws.
                                                ERatingLevel ratingLevel = (ERatingLevel)(-1);
                                                if (!string.IsNullOrWhiteSpace(apiWear.rating_level))
                                                {
                                                    switch (apiWear.rating_level?.ToLower())
                                                    {
                                                        case "info":
                                                            ratingLevel = ERatingLevel.Info;
                                                            break;
                                                        case "ok":
                                                            ratingLevel = ERatingLevel.Ok;
                                                            break;
                                                        case "marginal":
                                                            ratingLevel = ERatingLevel.Marginal;
                                                            break;
                                                        case "critical":
                                                            ratingLevel = ERatingLevel.Critical;
                                                            break;
                                                        default:
                                                            throw new Exception($"Unknown tire wear rating level \"{apiWear.rating_level}\".");
                                                    }

                                                    tire.Rating.WearRating.RatingLevel = ratingLevel;
                                                }

                                                // The pattern, the manual flag and the completed
                                                // status change only when this request gave a level.
                                                if (ratingLevel != (ERatingLevel)(-1))
                                                {
                                                    if (!string.IsNullOrWhiteSpace(apiWear.wear_pattern))
                                                    {
                                                        EWearPattern wearPattern = EWearPattern.Normal;
                                                        // The pattern text is parsed only for levels above
                                                        // Ok. For info or ok it becomes Normal, so
                                                        // "rating_level": "ok" with "wear_pattern": "inner"
                                                        // stores Normal, and an unknown pattern throws only
                                                        // above Ok. A blank pattern leaves the stored
                                                        // pattern unchanged.
                                                        if (ratingLevel > ERatingLevel.Ok)
                                                        {
                                                            switch (apiWear.wear_pattern.ToLower())
                                                            {
                                                                case "normal":
                                                                    wearPattern = EWearPattern.Normal;
                                                                    break;
                                                                case "inner":
                                                                    wearPattern = EWearPattern.Inner;
                                                                    break;
                                                                case "outer":
                                                                    wearPattern = EWearPattern.Outer;
                                                                    break;
                                                                case "center":
                                                                    wearPattern = EWearPattern.Center;
                                                                    break;
                                                                case "edge":
                                                                    wearPattern = EWearPattern.Edge;
                                                                    break;
                                                                default:
                                                                    throw new Exception($"Unknown tire wear pattern \"{apiWear.wear_pattern}\".");
                                                            }
                                                        }

                                                        tire.Rating.WearRating.WearPattern = wearPattern;
                                                    }

                                                    // A missing not_manually counts as a manual rating,
                                                    // and true marks the rating as not manual.
                                                    if (apiWear.not_manually != null)
                                                    {
                                                        tire.Rating.WearRating.Manually = !(bool)apiWear.not_manually;
                                                    }
                                                    else
                                                    {
                                                        tire.Rating.WearRating.Manually = true;
                                                    }
                                                    tire.MeasureStatus = EMeasurementStatus.MeasurementCompleted;
                                                }

                                                // The tire is rated even when the wear object set
                                                // nothing.
                                                ControllerInstance.RateTire(tire, true);
                                                break;
                                            case "custom":
                                                // As for project properties, only new or changed
                                                // custom properties are passed to the controller.
                                                var customPropToSetOnTire = ReadCustomProperties(token, tire.CustomProperties);
                                                for (int index = 0; index < customPropToSetOnTire.Length; index++)
                                                {
                                                    var customProp = customPropToSetOnTire[index];
                                                    ControllerInstance.SetMapCustomProperty(tire, customProp);
                                                }
                                                break;
                                            case "remove_from_custom_sequence":
                                                // Uses the position read before this entry's
                                                // properties were applied, and removes it from the
                                                // sequence currently in use.
                                                ControllerInstance.RemoveFromCustomScanSequence(tirePos, ControllerInstance.GetCurrentScanSequence());
                                                break;
                                            case "add_to_custom_sequence":
                                                if (!IsGuiControllerAvailable)
                                                    break;
                                                GuiControllerInstance.AddToCurrentCustomSequence(tirePos);
                                                break;
                                            case "select_this":
                                                if (!IsGuiControllerAvailable)
                                                    break;
                                                // The selection is made on the GUI thread. Without a
                                                // GUI controller the key is skipped.
                                                GuiControllerInstance.InvokeOnGuiThread(new MethodInvoker(() => ControllerInstance.SelectedMap = tire));
                                                break;
                                            case "s":
                                            // fall through
                                            case "start":
                                                // A declined or failed measurement dialog ends the
                                                // whole command with false, so later tires and keys
                                                // are not processed.
                                                if (!await GuiControllerInstance.StartMeasurementDlgAsync(tire))
                                                {
                                                    return false;
                                                }
                                                break;
                                            case "set_visual_inspections":
                                                // A missing value gives an empty array. Each
                                                // non-empty entry must be an object. Its fields
                                                // name, intern_id, level, info and recommendation
                                                // are read case-insensitively, and other fields are
                                                // ignored.
                                                var visualInspectionTokens = ApiExtensions.CastJsonValue<JArray?>(tirecmdEnumerator.Current.Value, true) ?? new JArray();
                                                foreach (var viToken in visualInspectionTokens)
                                                {
                                                    if (string.IsNullOrEmpty(viToken.ToString()))
                                                        continue;

                                                    var viObject = ApiExtensions.CastJsonValue<JObject>(viToken, true);
                                                    string viObjName = "";
                                                    string? viObjInternID = null;
                                                    ERatingLevel viObjLevel = (ERatingLevel)(-1);
                                                    string viObjInfo = "";
                                                    string viObjRecommendation = "";
                                                    foreach (var viProperty in viObject.Properties())
                                                    {
                                                        switch (viProperty.Name.ToLower())
                                                        {
                                                            case "name":
                                                                viObjName = viProperty.Value.ToString();
                                                                break;
                                                            case "intern_id":
                                                                viObjInternID = viProperty.Value.ToString();
                                                                break;
                                                            case "level":
                                                                // A level that cannot be parsed throws an error that
                                                                // names the outer key, not "level".
                                                                if (!EnumExtensions.TryParseIfDefined(viProperty.Value.ToString(), ref viObjLevel))
                                                                {
                                                                    throw new Exception(String.Format(ErrorStrings.API_VALUE_WRONG_FORMAT, tirecmdEnumerator.Current.Name));
                                                                }
                                                                break;
                                                            case "info":
                                                                viObjInfo = viProperty.Value.ToString();
                                                                break;
                                                            case "recommendation":
                                                                viObjRecommendation = viProperty.Value.ToString();
                                                                break;
                                                        }
                                                    }

                                                    // A blank intern_id falls back to the name. If both
                                                    // are empty the entry throws, so every inspection
                                                    // set here has a non-empty ID.
                                                    if (String.IsNullOrWhiteSpace(viObjInternID))
                                                    {
                                                        viObjInternID = viObjName;
                                                    }

                                                    if (String.IsNullOrEmpty(viObjInternID))
                                                    {
                                                        throw new Exception("The visual inspection must have a unique name/ID");
                                                    }

                                                    RatingNote viObjNote = new RatingNote
                                                    {
                                                        InfoText = new FixText(viObjInfo),
                                                        RecommendationText = new FixText(viObjRecommendation)
                                                    };

                                                    VisualInspection? viObjToAdd = null;
                                                    // When the GUI has a definition with the same ID,
                                                    // matched ordinally and case-sensitively, the
                                                    // inspection is created from that definition, and
                                                    // the given name, info and recommendation are not
                                                    // used. Otherwise it is built from the parsed
                                                    // fields.
                                                    if (IsGuiControllerAvailable)
                                                    {
                                                        GuiControllerInstance.FindMatchingVisualInspectionDefinition(viObjInternID, StringComparison.Ordinal)?.TryCreateVisualInspection(viObjLevel, true, out viObjToAdd);
                                                    }

                                                    if (viObjToAdd is null)
                                                    {
                                                        viObjToAdd = new VisualInspection(viObjInternID, new FixText(viObjName), viObjLevel, viObjNote, true);
                                                    }
                                                    ControllerInstance.SetVisualInspection(tire, viObjToAdd);
                                                }
                                                break;
                                            case "set_vi":
                                            // fall through
                                            case "set_visual_inspection":
                                                // Compact form with semicolon-separated fields:
                                                // name;level;info, with optional recommendation and
                                                // intern ID. For example, "Cut;Critical;Sidewall
                                                // damage;Replace tire" gives the name "Cut", a level
                                                // parsed from "Critical", that info and
                                                // recommendation, and the ID "Cut". An empty value
                                                // skips the key.
                                                string? visualInspectionsArg = ApiExtensions.CastJsonValue<string>(tirecmdEnumerator.Current.Value, true);
                                                if (string.IsNullOrEmpty(visualInspectionsArg))
                                                    continue;

                                                // Each field is decoded after splitting, so an
                                                // encoded "&semi" stays a literal semicolon inside
                                                // its field.
                                                var viParameters = visualInspectionsArg.Split(';').Select(p => DecodeSemicolon(p)!).ToArray();
                                                //parse arguments
                                                if (viParameters.Length >= 3)
                                                {
                                                    var viName = viParameters[0];
                                                    ERatingLevel level = default;
                                                    // The level text must be accepted by
                                                    // TryParseIfDefined as an ERatingLevel. Otherwise
                                                    // the command throws with the key name.
                                                    if (!EnumExtensions.TryParseIfDefined(viParameters[1], ref level))
                                                    {
                                                        throw new Exception(String.Format(ErrorStrings.API_VALUE_WRONG_FORMAT, tirecmdEnumerator.Current.Name));
                                                    }
                                                    var viInfoText = viParameters[2];
                                                    var viRecommendationText = "";
                                                    if (viParameters.Length >= 4)
                                                        viRecommendationText = viParameters[3];

                                                    string? viInternID = null;
                                                    if (viParameters.Length >= 5)
                                                        viInternID = viParameters[4];

                                                    if (String.IsNullOrWhiteSpace(viInternID))
                                                    {
                                                        viInternID = viName;
                                                    }

                                                    if (String.IsNullOrEmpty(viInternID))
                                                    {
                                                        throw new Exception("The visual inspection must have a unique name/ID");
                                                    }

                                                    //build visual inspection
                                                    RatingNote vInspectionNote = new RatingNote
                                                    {
                                                        InfoText = new FixText(viInfoText),
                                                        RecommendationText = new FixText(viRecommendationText)
                                                    };

                                                    VisualInspection viToAdd = new VisualInspection(viInternID, new FixText(viName), level, vInspectionNote, true);
                                                    ControllerInstance.SetVisualInspection(tire, viToAdd);
                                                    break;
                                                }
                                                else
                                                {
                                                    // A value with fewer than three fields is only
                                                    // logged, not thrown, and processing continues with
                                                    // the entry's next property.
                                                    GuiController.Log(new Exception(String.Format(ErrorStrings.API_VALUE_WRONG_FORMAT, tirecmdEnumerator.Current.Name)));
                                                }
                                                // Continue moves the property loop to the next
                                                // property, which here has the same effect as break.
                                                continue;
                                            case "remove_vi":
                                            // fall through
                                            case "remove_visual_inspection":
                                                // An empty ID skips removal. Any other ID is passed
                                                // on as given.
                                                string? visualInspectionIdToRemove = ApiExtensions.CastJsonValue<string>(tirecmdEnumerator.Current.Value, true);
                                                if (string.IsNullOrEmpty(visualInspectionIdToRemove))
                                                    continue;

                                                ControllerInstance.RemoveVisualInspection(tire, visualInspectionIdToRemove);
                                                break;
                                            case "clear_visual_inspections":
                                            // fall through
                                            case "clear_vi":
                                                ControllerInstance.ClearVisualInspections(tire);
                                                break;
                                            case "axis":
                                            // fall trough
                                            case "axle":
                                            // fall trough
                                            case "side":
                                            // fall trough
                                            case "twin_side":
                                            // fall trough
                                            case "pos":
                                            // fall trough
                                            case "position":
                                            // fall trough
                                            case "positions":
                                                //ignore these parameters, because they are already handled elswhere
                                                break;
                                            default:
                                                // Unknown tire properties are logged and skipped, so
                                                // a misspelled property is not applied while the
                                                // others still run.
                                                Controller.Log("Unknown API command received: " + tirecmdEnumerator.Current.Name, ELogType.Info);
                                                break;
                                        }
                                    }
                                }
                            }
                            break;
                        default:
                            // Unknown top-level keys are logged and skipped without failing the
                            // command.
                            GuiController.Log("Unknown API command received: " + cmd, ELogType.Info);
                            break;
                    }
                }
            }
            finally
            {
                // Only the outer call releases the semaphore, matching its wait above, because a
                // nested call never took it. This runs on returns and on exceptions, so a failing
                // command does not block later ones.
                if (!nested)
                    apiCmdSemaphore.Release();
            }

            // Reached when all keys have run or cancellation has stopped the loop.
            return true;
        }

        /// <summary>
        /// Returns null for blank text. It also returns null for unparseable or non-object JSON
        /// when throwError is false. With throwError true, any text that does not give a JObject
        /// throws, with the parser's message appended when there is one. For example, "[1,2]"
        /// parses but is not an object, so it throws without a parser message.
        /// </summary>
        public static JObject? CreateJson(string jsonString, bool throwError = true)
        {
            if (string.IsNullOrWhiteSpace(jsonString))
            {
                return null;
            }

            JObject? apiObj = null;
            var seemsToBeValid = false;
            Exception? thrownException = null;

            try
            {
                JsonSerializerSettings jsonSettings = new JsonSerializerSettings();
                jsonSettings.Culture = System.Globalization.CultureInfo.InvariantCulture;
                // Invariant culture and decimal float handling keep fractional numbers as decimal
                // values. This is what the decimal case in ReadCustomProperties receives.
                jsonSettings.FloatParseHandling = FloatParseHandling.Decimal;

                // Deserializing without a target type gives a JToken, and the as-cast turns arrays
                // and scalars into null.
                apiObj = JsonConvert.DeserializeObject(jsonString, jsonSettings) as JObject;
                seemsToBeValid = apiObj is not null;
            }
            catch (Exception ex)
            {
                if (throwError)
                {
                    thrownException = ex;
                }
            }

            if (!seemsToBeValid)
            {
                if (throwError)
                {
                    throw new Exception(ErrorStrings.INVALID_SYNTAX + (thrownException == null ? "" : ("\n" + Strings.ErrorMessage + ": " + thrownException.Message)));
                }
            }

            return apiObj;
        }

        /// <summary>
        /// Converts the JToken to the given type. Catches JsonSerializationException and converts it to our defined Exception type.
        /// </summary>
        /// <typeparam name="T">Target Type</typeparam>
        /// <param name="jToken">JSon value to convert</param>
        /// <param name="apiPropertyName">The Api property name, which should be used for the message if an exception is thrown</param>
        /// <returns>The converted object</returns>
        /// <exception cref="Exception">If <paramref name="jToken"/> cannot be converted to the given type</exception>
        /// <exception cref="ArgumentNullException">If <paramref name="jToken"/> is <see langword="null"/></exception>
        private static T SerializeToObject<T>(JToken jToken, string apiPropertyName)
        {
            // Null input throws ArgumentNullException before conversion. Only
            // JsonSerializationException is translated into the formatted error; other exceptions
            // from ToObject pass through unchanged.
            ArgumentNullException.ThrowIfNull(jToken);

            try
            {
                return jToken.ToObject<T>();
            }
            catch (JsonSerializationException ex)
            {
                GuiController.Log(ex);
                throw new Exception(String.Format(ErrorStrings.API_VALUE_WRONG_FORMAT, apiPropertyName));
            }
        }

        /// <summary>
        /// Decodes semicolon (and other special characters as soon as needed)
        /// </summary>
        public static string? DecodeSemicolon(string? inputStr)
        {
            // Null and empty strings are returned unchanged.
            if (string.IsNullOrEmpty(inputStr))
            {
                return inputStr;
            }

            // The sequence is matched without a trailing semicolon, so "a&semib" becomes "a;b".
            return inputStr.Replace("&semi", ";");
        }

        /// <summary>
        /// Returns true when the text names a non-empty position. A standard position string is
        /// used as it is. Otherwise lowercase English and German aliases map to the four corners.
        /// With throwIfNotValid false, unknown text returns false with an empty position.
        /// </summary>
        public static bool ReadSingleTirePosition(string? apiPositionValue, TireMapProject? project, out TirePosition tirePosition, bool throwIfNotValid)
        {
            if (TirePosition.IsValidPositionString(apiPositionValue))
            {
                tirePosition = TirePosition.CreateFromPositionString(apiPositionValue!);
                return true;
            }
            // Lowercased with the current culture. Null text goes to the default branch.
            apiPositionValue = apiPositionValue?.ToLower();
            var singleTirePos = new TirePosition();
            switch (apiPositionValue)
            {
                case "lf":
                // fall through
                case "left front":
                // fall through
                case "front left":
                // fall through
                case "vl":
                // fall through
                case "vorne links":
                    // Front aliases always use axle 1.
                    singleTirePos.Axle = 1;
                    singleTirePos.AxlePos = LANNELIO.ESide.Left;
                    break;
                case "rf":
                // fall through
                case "right front":
                // fall through
                case "front right":
                // fall through
                case "vr":
                // fall through
                case "vorne rechts":
                    singleTirePos.Axle = 1;
                    singleTirePos.AxlePos = LANNELIO.ESide.Right;
                    break;
                case "lr":
                // fall through
                case "hl":
                // fall through
                case "hinten links":
                // fall through
                case "rear left":
                // fall through
                case "left rear":
                    // Rear aliases use axle 2, or the project's last axle when that is higher. So
                    // "hl" on a project whose last axle is 3 gives axle 3, left, and without a
                    // project the rear is axle 2.
                    int axle = 2;
                    if (project is not null)
                    {
                        int lastAxle = project.GetLastAxle();
                        if (lastAxle > axle)
                        {
                            axle = lastAxle;
                        }
                    }
                    singleTirePos.Axle = axle;
                    singleTirePos.AxlePos = LANNELIO.ESide.Left;
                    break;
                case "rr":
                // fall through
                case "hr":
                // fall through
                case "hinten rechts":
                // fall through
                case "rear right":
                // fall through
                case "right rear":
                    axle = 2;
                    if (project is not null)
                    {
                        int lastAxle = project.GetLastAxle();
                        if (lastAxle > axle)
                        {
                            axle = lastAxle;
                        }
                    }
                    singleTirePos.Axle = axle;
                    singleTirePos.AxlePos = LANNELIO.ESide.Right;
                    break;
                default:
                    if (throwIfNotValid)
                    {
                        throw new Exception(ErrorStrings.UNKNOWN_TIRE_POSITION);
                    }
                    break;
            }

            tirePosition = singleTirePos;
            // The result depends on whether the built position is empty, so the default branch
            // without throwing returns false.
            return false == singleTirePos.IsEmpty;
        }

        /// <summary>
        /// Returns false when there is no object, no project or no usable position information, and
        /// the caller then falls back to the selected tire. True means position information was
        /// present, even if it matched nothing and tires is null.
        /// </summary>
        public static bool GetTiresFromNode(JObject? jsonObject, TireMapProject? project, out TireMap[]? tires, bool throwIfNotValid)
        {
            if (jsonObject != null && project != null)
            {
                if (TryGetPositionNode(jsonObject, out var apiPositonString))
                {
                    // A position key that is present but blank throws, whatever throwIfNotValid
                    // says.
                    if (string.IsNullOrWhiteSpace(apiPositonString))
                    {
                        throw new Exception(ErrorStrings.UNKNOWN_TIRE_POSITION);
                    }
                    tires = null;
                    // "all", in any case, selects every tire of the project.
                    if (apiPositonString.Equals("all", StringComparison.CurrentCultureIgnoreCase))
                    {
                        tires = project.Tires;
                    }
                    else if (int.TryParse(apiPositonString, out int displayIndex) && displayIndex > 0)
                    {
                        // Numbers are one-based display indices, so "2" selects the tire at index
                        // 1. Out-of-range numbers and entries that are not TireMap leave tires
                        // null. Zero and negative numbers are not treated as indices and go to the
                        // alias reader instead.
                        displayIndex--;
                        if (displayIndex > -1 && displayIndex < project.Count)
                        {
                            var tire = project.GetByIndex(displayIndex) as TireMap;
                            if (tire != null)
                            {
                                tires = new TireMap[] { tire };
                            }
                        }
                    }
                    else if (ReadSingleTirePosition(apiPositonString, project, out var singleTirePos, throwIfNotValid))
                    {
                        // Named positions must match exactly.
                        tires = project.GetByLocation(singleTirePos, ETirePositionMatching.ExactMatch);
                    }
                    return true;
                }
                else if (ReadMultiTirePositionsFromNode(jsonObject, project, out var tirePositions, throwIfNotValid))
                {
                    // Position lists and axle/side objects use SingleSupport matching, unlike the
                    // exact matching used for named positions.
                    tires = project.GetByLocations(tirePositions, ETirePositionMatching.SingleSupport);
                    return true;
                }
            }
            tires = null;
            return false;
        }

        /// <summary>
        /// <para>Gets the <see cref="TirePosition"/>(s) represented by the Api-Json.</para>
        /// <para>If the "positions" keyword contains an array, each entry must be a valid <see cref="TirePosition"/> string.</para>
        /// <para>Otherwise a single position is read by <see cref="ReadSingleTirePositionFromNode(JObject, TireMapProject, out TirePosition, bool)"/>.</para>
        /// </summary>
        public static bool ReadMultiTirePositionsFromNode(JObject? jsonCode, TireMapProject? project, out TirePosition[]? tirePositions, bool throwIfNotValid)
        {
            // "positions" is looked up case-insensitively. If its value is not an array, it is
            // ignored and the single-position reader is tried.
            if (jsonCode is not null)
            {
                if (jsonCode.TryGetValue("positions", StringComparison.CurrentCultureIgnoreCase, out var jsonArrayToken))
                {
                    if (jsonArrayToken is JArray jsonTires)
                    {
                        List<TirePosition> positions = new List<TirePosition>();
                        foreach (var jtoken in jsonTires)
                        {
                            var apiPositionString = jtoken.ToString().Trim();
                            // Invalid entries throw when throwIfNotValid is set and are skipped
                            // otherwise. The result can then hold fewer positions than the array,
                            // even none, and an array still returns true.
                            if (TirePosition.IsValidPositionString(apiPositionString))
                            {
                                positions.Add(TirePosition.CreateFromPositionString(apiPositionString));
                            }
                            else if (throwIfNotValid)
                            {
                                throw new Exception(ErrorStrings.CANNOT_ASSIGN_AXLE_TO_TIRE + " " + string.Format(ErrorStrings.PARAMETER_X_WRONG, "Axle"));
                            }
                        }
                        tirePositions = positions.ToArray();
                        return true;
                    }
                }

                // Without a "positions" array, a single position read from the same object is
                // returned as a one-element array.
                if (ReadSingleTirePositionFromNode(jsonCode, project, out var singlePosition, throwIfNotValid))
                {
                    tirePositions = [singlePosition];
                    return true;
                }
            }
            tirePositions = null;
            return false;
        }

        /// <summary>
        /// <para>Gets the <see cref="TirePosition"/> represented by the Api-Json.</para>
        /// <para>If the "position" or "pos" keyword is given (checked case insensitive), its value is read by <see cref="ReadSingleTirePosition(string, TireMapProject, out TirePosition, bool)"/>, which accepts a valid <see cref="TirePosition"/> string or one of these names:</para>
        /// <list type="bullet">
        /// <item>"front left", "lf", "left front", "vl", "vorne links"</item>
        /// <item>"front right", "rf", "right front", "vr", "vorne rechts"</item>
        /// <item>"rear left", "lr", "left rear", "hl", "hinten links"</item>
        /// <item>"rear right", "rr", "right rear", "hr", "hinten rechts"</item>
        /// </list>
        /// <para>Otherwise "axle" or "axis" is used, which should be an integer value, together with "side" and optionally "twin_side", which must contain the textual representation of <see cref="ESide"/> and <see cref="ETwinType"/>.</para>
        /// </summary>
        public static bool ReadSingleTirePositionFromNode(JObject? jsonObject, TireMapProject? project, out TirePosition tirePosition, bool throwIfNotValid)
        {
            if (jsonObject is not null)
            {
                if (TryGetPositionNode(jsonObject, out var apiPositionValue))
                {
                    return ReadSingleTirePosition(apiPositionValue, project, out tirePosition, throwIfNotValid);
                }
                else
                {
                    TirePosition result = new TirePosition();

                    // "axle" is tried before "axis". Side is parsed into ESide by Enum.TryParse,
                    // ignoring case.
                    if (jsonObject.TryGetValue("axle", StringComparison.CurrentCultureIgnoreCase, out var jsonValueToken) || jsonObject.TryGetValue("axis", StringComparison.CurrentCultureIgnoreCase, out jsonValueToken))
                    {
                        result.Axle = ApiExtensions.CastJsonValue<int>(jsonValueToken, true);
                        // An axle without a parsable side is not enough: the method then throws or
                        // returns false with an empty position.
                        if (jsonObject.TryGetValue("side", StringComparison.CurrentCultureIgnoreCase, out jsonValueToken) && Enum.TryParse(ApiExtensions.CastJsonValue<string>(jsonValueToken, true), true, out LANNELIO.ESide mySide))
                        {
                            result.AxlePos = mySide;

                            if (jsonObject.TryGetValue("twin_side", StringComparison.CurrentCultureIgnoreCase, out jsonValueToken))
                            {
                                ETwinType twinType;
                                // twin_side is optional. A JSON null becomes the text "null",
                                // which is not a known name and throws. Accepted names are Single,
                                // Inner and Outer in any case. Without twin_side the position
                                // keeps its default twin value.
                                var twinPos = ApiExtensions.CastJsonValue<string>(jsonValueToken, true) ?? "null";
                                if (twinPos.Equals(nameof(LANNELIO.ETwinType.Single), StringComparison.InvariantCultureIgnoreCase))
                                {
                                    twinType = LANNELIO.ETwinType.Single;
                                }
                                else if (twinPos.Equals(nameof(LANNELIO.ETwinType.Inner), StringComparison.InvariantCultureIgnoreCase))
                                {
                                    twinType = LANNELIO.ETwinType.Inner;
                                }
                                else if (twinPos.Equals(nameof(LANNELIO.ETwinType.Outer), StringComparison.InvariantCultureIgnoreCase))
                                {
                                    twinType = LANNELIO.ETwinType.Outer;
                                }
                                else
                                {
                                    throw new Exception("Cannot assign TwinPos to the tire. Value \"" + ApiExtensions.CastJsonValue<string>(jsonValueToken, true) + "\" is unknown");
                                }
                                result.TwinTirePos = twinType;
                            }
                            // Returns true with axle and side set even when the axle number is
                            // zero or negative, because no range check is made here.
                            tirePosition = result;
                            return true;
                        }
                        else if (throwIfNotValid)
                        {
                            throw new Exception(ErrorStrings.CANNOT_ASSIGN_AXLE_TO_TIRE + " " + string.Format(ErrorStrings.PARAMETER_X_WRONG, "Side"));
                        }
                    }
                }
            }
            // Reached for null input, and for objects without an axle or without a side when not
            // throwing.
            tirePosition = TirePosition.Empty;
            return false;
        }

        /// <summary>
        /// "position" is preferred over "pos" when both exist. The found value is cast to a string
        /// for the position readers.
        /// </summary>
        private static bool TryGetPositionNode(JObject jsonObject, out string? apiPositionString)
        {
            if (jsonObject is not null && jsonObject.TryGetValue("position", StringComparison.CurrentCultureIgnoreCase, out var positionValue) || jsonObject.TryGetValue("pos", StringComparison.CurrentCultureIgnoreCase, out positionValue))
            {
                apiPositionString = ApiExtensions.CastJsonValue<string?>(positionValue, true);
                return true;
            }
            else
            {
                apiPositionString = null;
                return false;
            }
        }


        /// <returns>Never <see langword="null"/></returns>
        public static TireScanPhoto[] ReadImages(string? imageValueString)
        {
            // Builds photos from a JSON array of objects whose type, data, id and timestamp fields
            // are matched case-insensitively. Only base64 entries that decode to an image are
            // returned, and the others are skipped without error.
            var result = new List<TireScanPhoto>();
            {
                // Text that is not a JSON array throws here, and each element must be an object or
                // the cast below throws. The "pictures" tire property turns such exceptions into a
                // read error.
                var testArray = JArray.Parse(imageValueString);
                foreach (var token in testArray)
                {
                    var immageObj = (JObject)token;
                    IEnumerable<JProperty> jproperties = immageObj.Properties();
                    string type = string.Empty, data = string.Empty, id = string.Empty;
                    // Serves as the marker for a missing timestamp, which is checked below.
                    long ticks = long.MinValue;
                    foreach (var property in jproperties)
                    {
                        if (property.Name.Equals("type", StringComparison.CurrentCultureIgnoreCase))
                        {
                            type = property.Value.Value<string>();
                        }

                        if (property.Name.Equals("data", StringComparison.CurrentCultureIgnoreCase))
                        {
                            data = property.Value.Value<string>();
                        }

                        if (property.Name.Equals("id", StringComparison.CurrentCultureIgnoreCase))
                        {
                            id = property.Value.Value<string>();
                        }

                        if (property.Name.Equals("timestamp", StringComparison.CurrentCultureIgnoreCase))
                        {
                            ticks = property.Value.Value<long>();
                        }
                    }

                    // The type must be "base64" in any case; other types are ignored.
                    if (type?.Equals("base64", StringComparison.CurrentCultureIgnoreCase) == true && data != null)
                    {
                        // A null image from decoding drops the entry.
                        System.Drawing.Image? vehicleImage = PrintBase.Base64ToImage(data);
                        if (vehicleImage is not null)
                        {
                            // The photo is created through the controller singleton, not through
                            // ControllerInstance.
                            var cyriRiaPhoto = Controller.Instance.CreateTireScanPhoto(vehicleImage, null, null);
                            if (string.IsNullOrEmpty(id) == false)
                            {
                                // Without an ID, the photo keeps the ID assigned by
                                // CreateTireScanPhoto. Duplicate checks by the caller then cannot
                                // detect a resend.
                                cyriRiaPhoto.ImageID = id;
                            }
                            // The timestamp is in .NET ticks. When it is missing, the photo keeps
                            // the timestamp assigned by CreateTireScanPhoto.
                            if (ticks != long.MinValue)
                                cyriRiaPhoto.Timestamp = new DateTime(ticks);
                            result.Add(cyriRiaPhoto);
                        }
                    }
                }
            }

            return result.ToArray();
        }

        /// <returns>The custom properties that were created or whose value was changed.</returns>
        private static CustomPropertyBase[] ReadCustomProperties(JToken? customPropertyNode, CustomPropertyCollection customPropertyCollection)
        {
            List<CustomPropertyBase> convertedCustomProps = new List<CustomPropertyBase>();

            JObject? jObj = ApiExtensions.CastJsonValue<JObject?>(customPropertyNode, true);
            if (jObj is not null)
            {
                foreach (var apiProperty in jObj.Properties())
                {
                    // Existing properties are looked up by the JSON property name in the given
                    // collection.
                    var customProp = customPropertyCollection.GetByName(apiProperty.Name);
                    var jtoken = apiProperty.Value;

                    try
                    {
                        // A new property's kind follows the JSON value. Numbers become number
                        // properties and booleans become check properties. Everything else,
                        // including strings, null, objects and arrays, becomes a text property
                        // holding the token's text.
                        if (customProp is null)
                        {
                            if (jtoken is JValue jval)
                            {
                                // Json.NET stores integers as long, so the long case normally
                                // handles whole numbers, and the int case is reached only for
                                // values built as int. With CreateJson's settings, fractional
                                // numbers arrive as decimal.
                                switch (jval.Value)
                                {
                                    case int i:
                                        customProp = new CustomNumberProperty(apiProperty.Name) { Value = i };
                                        break;
                                    case float f:
                                        customProp = new CustomNumberProperty(apiProperty.Name) { Value = Convert.ToDecimal(f) };
                                        break;
                                    case long l:
                                        customProp = new CustomNumberProperty(apiProperty.Name) { Value = Convert.ToDecimal(l) };
                                        break;
                                    case decimal d:
                                        customProp = new CustomNumberProperty(apiProperty.Name) { Value = d };
                                        break;
                                    case bool b:
                                        customProp = new CustomCheckProperty(apiProperty.Name) { Checked = b };
                                        break;
                                    default:
                                        break;
                                }
                            }

                            if (customProp is null)
                            {
                                customProp = new CustomTextProperty(apiProperty.Name) { StringValue = jtoken?.ToString() };
                            }

                            convertedCustomProps.Add(customProp);
                        }
                        else if (customProp.StringValue != jtoken?.ToString())
                        {
                            // Only differing text triggers an update. A FormatException raised by
                            // this assignment is rethrown below with the property's display name
                            // and value, and other errors are logged and rethrown.
                            customProp.StringValue = jtoken?.ToString();
                            convertedCustomProps.Add(customProp);
                        }
                    }
                    catch (FormatException)
                    {
                        throw new FormatException(string.Format(ErrorStrings.WRONG_FORMAT_CUSTOM_PROPERTY_X_VALUE_X, customProp.GetTranslatedDisplayName(), jtoken ?? "null"));
                    }
                    catch (Exception ex)
                    {
                        var logMsg = string.Format(ErrorStrings.CUSTOM_PROPERTY_X1_INVALID_VALUE_X2, customProp.GetTranslatedDisplayName(), jtoken ?? "null");
                        Logger.Log(ex, logMsg, ELogType.Error);
                        throw new Exception(logMsg);
                    }
                }
            }

            return convertedCustomProps.ToArray();
        }

        /// <summary>
        /// Always throws. The message shows the token's text on one line, cut to 10 characters, so
        /// a token "abcdefghijkl" appears as "abcdefghij". With a null token, the "{0}" placeholder
        /// stays in the message.
        /// </summary>
        public static void ThrowApiValueMissingException(JToken? token)
        {
            string text = "The value for the key \"{0}\" is missing.";
            if (token != null)
            {
                string replacement2 = (((((token?.ToString()) ?? "").Replace("\n", "")).Replace("\r", "")));
                if (replacement2.Length > 10)
                {
                    replacement2 = replacement2.Substring(0, 10);
                }

                text = string.Format(text, replacement2);
            }

            throw new Exception(text);
        }
    }
}
