/*
 * Prepares and runs tire measurements, post-processes their results and manages project
 * transitions around them. CreateMeasurementProcess builds a MeasurementProcess from the current
 * device, project, measure type and settings. StartMeasurementDlgAsync hands it to
 * StartMeasurement inside a waiting dialog. StartMeasurement runs it and collects OCR work queued
 * during the run, then evaluates that work after the measurement ends. Separation helpers split a
 * scanned tire stack into individual tires, automatically when widths are consistent and otherwise
 * through a dialog. The project methods finish, discard or replace the current project and keep
 * orders, post-processing files and extension hooks in step with it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using LANNELIO;
using LANNELIO.Devices;
using DORVEZA.Devices;
using Tirescan.Milanix;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Forms;
using Tirescan.Gui.Properties;

namespace Tirescan.Gui
{
    /// <summary>
    /// This is the main gui controller which is the central unit for any higher logic.
    /// </summary>
    public sealed partial class GuiController : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Scan the registry for TriScanTireMapping.EXE.
        /// </summary>
        /// <returns>Path to TriScanTireMapping.EXE or an empty string</returns>
        public static string SearchTriScanTireInRegistry()
        {
            // Stays empty unless an installation folder with the executable is found, so callers
            // must treat "" as not found.
            var res = "";
            // Every subkey under this current-user key is examined as a possible installation
            // entry.
            RegistryKey rkSoftware = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\RenbeTix");
            if (rkSoftware != null)
            {
                string[] rkNames = rkSoftware.GetSubKeyNames();
                foreach (string numPath in rkNames)
                {
                    // Each subkey is read for its main-folder value; a missing value or a
                    // non-string value yields null and that subkey is skipped.
                    string baseDir = rkSoftware.OpenSubKey(numPath).GetValue("TirScanTireMapping main folder") as string;

                    if (!string.IsNullOrEmpty(baseDir))
                    {
                        // Language folders are tried in this fixed order, and the first one
                        // holding the executable is taken for this subkey.
                        var lang = new string[] { "ENGLISH", "DEUTSCH", "CHINESE", "KOREAN" };
                        foreach (string l in lang)
                        {
                            if (Directory.Exists(baseDir + @"\" + l) && File.Exists(baseDir + @"\" + l + @"\TriScanTireMapping.EXE"))
                            {
                                // The break leaves only the language loop, so a later subkey with
                                // a match overwrites res: the last matching subkey wins.
                                res = baseDir + @"\" + l + @"\TriScanTireMapping.EXE"; break;
                            }
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Adds includes the given device page, which should be displayed for a specific device type.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="deviceType"></param>
        public void AddDevicePage<T>(Type deviceType) where T : BasicDevicePage
        {
            // Maps a device type to the page type built for it by CreateDevicePage; the page type
            // must have a constructor taking that device.
            devicePagesAssignment.Add(deviceType, typeof(T));
        }

        /// <summary>
        /// Returns a new device page for the given device.
        /// </summary>
        /// <param name="device"></param>
        /// <returns>New device page or null.</returns>
        public BasicDevicePage CreateDevicePage(Device device)
        {
            try
            {
                // Lookup uses the exact runtime type of the device, so a subclass of a registered
                // device type falls through to the unknown-device page.
                if (!devicePagesAssignment.TryGetValue(device.GetType(), out Type pageType))
                {
                    return new DevicePageUnknown();
                }

                // Passes the device as the constructor argument; an exception is caught below, so
                // callers get null rather than an exception.
                return Activator.CreateInstance(pageType, device) as BasicDevicePage; // Create page
            }
            catch (Exception ex)
            {
                Log(ex.Message, ELogType.Info);
                HandleErrors("Failed to create device page");
            }
            // Reached only after an exception was logged and reported; an unregistered type
            // returns DevicePageUnknown instead.
            return null;
        }

        /// <summary>
        /// Finishes the current project, then starts a new one based on it; returns false when
        /// finishing is declined, cancelled or aborted.
        /// </summary>
        public async Task<bool> CreateNewVehicleAsync(StatusToken status = null, bool forceExport = false)
        {
            while (true)
            {
                try
                {
                    // A false result means finishing was refused, so no new project is created.
                    if (!await FinishProject(status, forceExport))
                    {
                        return false;
                    }
                }
                catch (Exception ex) when (ex.IsOperationCanceledException())
                {
                    return false;
                }
                catch (Exception ex)
                {
                    // The user chooses how to go on: Abort gives up, Ignore skips finishing but
                    // still creates the new project, and Retry runs FinishProject again.
                    var res = HandleErrors(ex, icon: MessageBoxIcon.Error, buttons: MessageBoxButtons.AbortRetryIgnore);
                    if (res == DialogResult.Abort)
                    {
                        return false;
                    }

                    if (res == DialogResult.Ignore)
                    { break; }
                    continue;
                }
                break;
            }

            // Reached after a successful finish or an Ignore; the finished project's settings seed
            // the next one.
            NewProjectByCurrent();

            return true;

        }

        MeasurementProcess CreateMeasurementProcess(BaseTireMap mapToMeasure = null)
        {
            // Without a connected device the user may open the device dialog; the device is
            // queried again afterwards, and null is returned if still none is connected.
            var device = controller.GetDevice();
            if (device == null)
            {
                if (ShowMessageBox(ErrorStrings.NO_DEVICE_CONNECTED_OPEN_PAGE, "", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
                {
                    ShowDeviceDlg();
                }
                device = controller.GetDevice();
                if (device == null)
                {
                    return null;
                }
            }
            // A connected device without a loaded project is a hard error rather than a silent
            // null return.
            var project = controller.Project ?? throw new Exception("No project loaded");

            var measurementObject = new MeasurementProcess();
            // Offset added to the last object position when a profile measurement resumes from
            // there; see the example at the start-position assignment below.
            measurementObject.LastObjectPositionOffset = MeasurementSettings.Default.LastObjectDistance;
            var measureType = CurrentMeasureType;

            if (mapToMeasure != null)
            {
                // A single explicit map cannot use the last-object-position sequence mode, so that
                // mode is downgraded to a plain tread measurement for just this map.
                if (measureType == EMeasureType.MapWithLastObjectPosition)
                {
                    measureType = EMeasureType.Tread;
                }

                measurementObject.TiresToMeasure = new BaseTireMap[] { mapToMeasure };
            }
            else if (measureType == EMeasureType.MapWithLastObjectPosition || measureType == EMeasureType.TreadAll)
            {
                // Both sequence modes take every tire still remaining in the scan sequence rather
                // than a single one.
                measurementObject.TiresToMeasure = controller.ScanSequenceGetRemaining();
            }
            else
            {
                // Falls back from the selected map to the current scan-sequence entry; if both are
                // null, TiresToMeasure stays unset.
                mapToMeasure = controller.SelectedMap as BaseTireMap ?? controller.GetCurrentFromScanSequence();
                if (mapToMeasure != null)
                {
                    measurementObject.TiresToMeasure = new BaseTireMap[] { mapToMeasure };
                }
            }

            if (measureType == EMeasureType.Profile)
            {
                // Profile measurements restart from the sensor start at the beginning of a
                // sequence or when no earlier position is known (no last measurement or NaN).
                if (controller.ScanSequenceIsAtBegin() || LastMeasurement == null || float.IsNaN(LastMeasurement.LastObjectPosition))
                {
                    measurementObject.MeasurementStartPosition = ESensorStartPosition.Start;
                }
                else
                {
                    measurementObject.MeasurementStartPosition = ESensorStartPosition.LastPosition;
                    // Resumes beyond the previous object: with a last position of 120 and an
                    // offset of 30, the start value is 150.
                    measurementObject.MeasurementStartPositionValue = LastMeasurement.LastObjectPosition + measurementObject.LastObjectPositionOffset;
                }
                measurementObject.MeasurementEndPosition = ESensorEndPosition.CheckObject;
            }

            measurementObject.MeasureType = measureType;
            measurementObject.Project = project;
            measurementObject.EnableCaptureTirePhotoes = Camera.Default.EnableTireCamera;
            measurementObject.EnableCaptureVehiclePhotoes = Camera.Default.EnableVehicleCamera;
            measurementObject.MeasurementDevice = device;
            // The tire camera device is only requested when tire photos are enabled and a camera
            // is reported available.
            var camerDevice = measurementObject.EnableCaptureTirePhotoes && controller.IsTireCameraAvailable ? controller.GetTireCameraDevice(false) : null;
            // Last-object tracking is needed either for a tire camera or for profile runs that end
            // by checking the object.
            measurementObject.LastObjectPositionEnabled = (camerDevice != null && camerDevice.HasTireCamera) || measurementObject.MeasurementEndPosition == ESensorEndPosition.CheckObject;
            // OCR is decided per tire; for a null map or a map that is not a TireMap the argument
            // passed is null.
            measurementObject.OcrEnabled = CheckAutoOcrForTire(mapToMeasure as TireMap);
            measurementObject.DelayedMeasurementForOcr = Settings.Default.DelayedMeasurementForOcr;
            measurementObject.CanBeCancelledByUser = true;

            // Measurements on this device type cannot be cancelled by the user and carry the
            // project UID as device parameters.
            if (device is TscDevice)
            {
                measurementObject.CanBeCancelledByUser = false;
                measurementObject.DeviceMeasurementParams = new TscDeviceMeasurementParams() { ProjectUid = measurementObject.Project?.Uid };
            }

            return measurementObject;
        }

        public async Task<bool> StartMeasurementDlgAsync(BaseTireMap tireToMeasure = null)
        {
            // Null means no device was connected, so no measurement was started.
            var measurement = CreateMeasurementProcess(tireToMeasure);
            if (measurement == null)
            {
                return false;
            }

            return await StartMeasurementDlgAsync(measurement);
        }

        public async Task<bool> StartMeasurementDlgAsync(MeasurementProcess measurementObject)
        {
            if (measurementObject == null)
            {
                return false;
            }

            var result = false;

            // StartMeasurement runs while the waiting dialog shows the process status; its result
            // is captured by the lambda and returned once the dialog closes.
            await WaitingForm.StartShowDialog(measurementObject.Status,
                () => result = StartMeasurement(measurementObject), MainForm);

            return result;
        }

        /// <summary>
        /// Runs one measurement synchronously, then attaches new tires and OCR results; returns
        /// false when busy, unsuccessful or cancelled.
        /// </summary>
        public bool StartMeasurement(MeasurementProcess process)
        {
            if (isBusy)
            {
                return false;
            }
            // Carries the previous measurement's last object position forward when this process
            // has none yet (NaN).
            if (process.LastObjectPositionEnabled && float.IsNaN(process.LastObjectPosition) && LastMeasurement != null)
            {
                process.LastObjectPosition = LastMeasurement.LastObjectPosition;
            }

            CustomerExtension?.OnMeasurementStarting(process.TiresToMeasure
                    ?.Select(t => t.GetLocationString(true)).ToArray() ?? Array.Empty<string>());

            // OCR requests raised during the measurement are started as background tasks here and
            // only evaluated in the finally block after the measurement ends.
            var ocrTasks = new List<Task<TireMapOcrResult>>();
            try
            {
                // Marks the internal measuring state; it is reset in the finally block, so it is
                // cleared on every exit path.
                _isMeasuringIntern = true;
                startButtonTooEarlyReleased = false;
                // File cleaning is paused during the measurement and resumed in the finally block
                // only when no other measurement is active.
                controller.PauseFileCleaner();
                var m = new MeasurementController(process);
                m.OcrRequested += (sender, e) =>
                {
                    ocrTasks.Add(Task.Run<TireMapOcrResult>(() =>
                    {
                        // Cancellation is checked before and after the optional photo
                        // confirmation, because the confirmation dialog can take an arbitrary
                        // time.
                        if (process.IsCancellationRequested)
                        {
                            return null;
                        }

                        if (!CheckAutoOcrForTire(e.Tire))
                        {
                            return null;
                        }

                        var photo = e.Photo;
                        if (Settings.Default.OcrConfirmPhoto)
                        {
                            if (e.Tire != null)
                            {
                                // With a known tire, the user can pick another picture of that
                                // tire; a negative index means the user declined OCR.
                                var index = ((BaseTireMap)e.Tire).Pictures.IndexOf(e.Photo);
                                index = ConfirmOcrPhoto((BaseTireMap)e.Tire, index);
                                if (index < 0)
                                {
                                    return null;
                                }
                                photo = ((BaseTireMap)e.Tire).Pictures[index];
                            }
                            else
                            {
                                // Without a tire only the delivered photo itself can be confirmed
                                // or rejected.
                                if (!ConfirmOcrPhoto((Image)e.Photo))
                                {
                                    return null;
                                }
                            }
                        }

                        if (process.IsCancellationRequested)
                        {
                            return null;
                        }

                        // The background task blocks until OCR finishes, so the list holds one
                        // task per request, each completing with a result or null.
                        var ocrTask = StartOcrOnTireAsync(e.Tire, photo, process.CancellationToken);
                        ocrTask.Wait();
                        return ocrTask.Result;
                    }));
                };
                var param = controller.CreateDefaultMeasurementParam();
                param.ObjectsMinGapMm = MeasurementSettings.Default.ObjectsMinGapMm;
                param.AutoCutTireMapEnabled = MeasurementSettings.Default.AutoCutTire;
                param.CropWheelInImage = AutoCropWheelInTireImage;
                param.BlurWheelBackgroundInImage = AutoBlurWheelBackgroundInImage;
                // Blocks until the measurement controller finishes with the parameters configured
                // above.
                var success = m.StartMeasurement(param);
                // A start button released too early invalidates the run even if the controller
                // reported success; the warning is posted to the GUI thread.
                if (startButtonTooEarlyReleased)
                {
                    success = false;
                    BeginInvokeOnGuiThread(() => ShowMessageBox(Strings.StartButtonTooEarlyReleased, Strings.MeausrementNotCompletedTitle, icon: MessageBoxIcon.Warning));
                }

                if (!success)
                {
                    // Marks the process cancelled, so the finally block logs an abort and ignores
                    // any OCR results.
                    process.Cancel();
                    return false;
                }

                //Auto-add and rate tires in an VehicleMapProject
                if (process.Project is CustomTireProject cp)
                {
                    // In a custom project, measured data without a related map becomes a new tire
                    // in the project.
                    var measurementsWithoutTire = process.MeasuredDataInfos.Where(m => m.RelatedMap == null).ToArray();
                    if (measurementsWithoutTire.Length > 0)
                    {
                        var addedTires = new List<BaseTireMap>();
                        foreach (var measurementInfo in measurementsWithoutTire)
                        {
                            // Data that is not already a BaseTireMap is swapped into a fresh
                            // TireMap.
                            var tire = measurementInfo.MapData as BaseTireMap;
                            if (tire == null)
                            {
                                tire = new TireMap();
                                tire.Swap(measurementInfo.MapData);
                            }
                            measurementInfo.RelatedMap = tire;
                            cp.AddTire(tire);
                            addedTires.Add(tire);
                        }

                        // New tires are rated in parallel, and the vehicle is rated afterwards
                        // once all tire ratings are done.
                        Parallel.ForEach(addedTires, addedTire => controller.RateTire(addedTire));
                    }
                    controller.RateVehicle(cp);
                }

                try
                {
                    // Errors from the extension hook are only logged, so they do not fail an
                    // otherwise successful measurement.
                    CustomerExtension?.OnMeasurementFinished(process.TiresToMeasure
                        ?.Select(t => t.GetLocationString(true)).ToArray() ?? Array.Empty<string>());
                }
                catch (Exception ex)
                {
                    Log("Error from CustomerExtension: " + ex.Message, ELogType.Warning);
                }
            }
            catch (Exception ex) when (ex.IsOperationCanceledException())
            {
                // Cancellation surfaces as an exception from the measurement; the status is forced
                // into cancelled mode before returning false.
                process.Status.Cancel(); // Just to be sure that status is in canceled mode. It should already be cancled, to process gracefully.
                return false;
            }
            finally
            {
                // Set on every exit path, including failure and cancellation, so later calls reuse
                // this process's positions and separations.
                LastMeasurement = process;

                if (process.IsCancellationRequested)
                {
                    Log("Measurement aborted.", ELogType.Info);
                }

                if (!controller.IsMeasurementActive)
                {
                    controller.ResumeFileCleaner();
                }

                // Waits for each OCR task in request order; on cancellation results are discarded,
                // and errors are reported only when not cancelled.
                if (ocrTasks.Count > 0)
                {
                    process.Status.StatusText = Strings.OcrRecognizing;

                    for (var i = 0; i < ocrTasks.Count; ++i)
                    {
                        try
                        {
                            Task<TireMapOcrResult> ocrTask = ocrTasks[i];
                            ocrTask.Wait();
                            var result = ocrTask.Result;
                            if (result == null)
                            {
                                continue;
                            }
                            if (process.IsCancellationRequested)
                            {
                                continue;
                            }

                            if (result.SourceTire == null)
                            {
                                // An OCR result without a tire is matched to the measured data by
                                // position: the i-th request maps to the i-th measured data entry.
                                if (i < process.MeasuredDataInfos.Length)
                                {
                                    result.SourceTire = process.MeasuredDataInfos[i].RelatedMap as TireMap;
                                }
                            }
                            if (result.SourceTire == null)
                            {
                                // Results that still have no tire cannot be stored; the exception
                                // is caught below and reported as an OCR error.
                                throw new Exception(ErrorStrings.OCR_NOT_ASSIGNABLE);
                            }

                            controller.AddOcrResult(result, result.SourceTire);
                            // The result is stored first and removed again if HandleOcrResult
                            // returns false.
                            if (!HandleOcrResult(result))
                            {
                                controller.RemoveOcrResult(result.SourceTire);
                            }
                        }
                        catch (Exception ex)
                        {
                            if (!process.IsCancellationRequested)
                            {
                                HandleErrors(ex, Strings.OcrErrorTitle);
                            }
                        }
                    }
                }

                process.Status.StatusText = string.Empty;
                _isMeasuringIntern = false;

                if (ocrTasks.Count > 0)
                {
                    // After any OCR the parameter set is checked for the season on the GUI thread,
                    // starting from an unknown season.
                    BeginInvokeOnGuiThread(CheckParametersetForSeason, ETireSeasons.UnknownSeason);
                }
            }

            // Automatic export runs only when enabled, when the project has unsaved changes and
            // when every tire is measured; it is queued asynchronously so this method returns
            // first.
            if (ExportAfterAllMeasured && !IsProjectFinishedOrUntouched && IsProjectCompleted)
            {
                Task.Run(() => BeginInvokeOnGuiThread(() => FinishProject()));
            }

            return true;
        }

        /// <summary>
        /// Aborts the current measurement. Only measure types without watchdog can be aborted.
        /// </summary>
        public void AbortMeasurement(MeasurementProcess measurement)
        {
            controller.CancelMeasurement(measurement);
        }
        /// <summary>
        /// Aborts all active measurement.
        /// </summary>
        public void AbortMeasurements()
        {
            // A null list of active measurements is treated as empty.
            foreach (var compMeasurement in controller.ActiveMeasurements ?? new MeasurementProcess[0])
            {
                AbortMeasurement(compMeasurement);
            }
        }

        /// <summary>
        /// Checks map for separation and corrects it with the help of a measure tire count otherwise shows separation gui.
        /// </summary>
        /// <param name="map"></param>
        /// <param name="separation"></param>
        /// <param name="expectedTireCount"></param>
        /// <returns>Whether saparation has been done automatically with the measure tire count.</returns>
        public bool FindSeparations(RasteredMap map, out MapSeparations separation, int expectedTireCount)
        {
            // Runs the core detection first; the results below can still reject it and fall back
            // to the dialog.
            var result = Controller.FindSeparations(map, out separation, expectedTireCount);
            if (result)  //Found separations
            {
                int sumWidth = 0;
                foreach (var sep in separation.Separations)
                {
                    // Any separation narrower than the minimum tire width, after scaling by
                    // FactorX, rejects automatic separation.
                    if (sep.Width * map.FactorX < Core.Properties.Settings.Default.MinTireWidth)
                    {
                        result = false;
                        break;
                    }
                    sumWidth += sep.Width;
                }

                if (result)
                {
                    // All tires have about the same width
                    // Maybe a border case might not be detected properly
                    int averageWidth = sumWidth / separation.Separations.Length;
                    // With an average width of 200, maxDiff is 32, so a separation 240 wide
                    // (difference 40) rejects automatic separation.
                    var maxDiff = 0.16f * averageWidth; // 16%
                    foreach (var sep in separation.Separations)
                    {
                        var diff = Math.Abs(sep.Width - averageWidth);
                        if (diff > maxDiff)
                        { 
                            result = false;
                            break;
                        }
                    }
                }
                
            }

            // The dialog is shown whenever automatic detection failed or found a different tire
            // count than expected.
            if (!result || separation.SeparationsCount != expectedTireCount)
            {
                // A wrong count is replaced by equal strips spanning the full map width, as a
                // starting point for the dialog.
                if (separation.SeparationsCount != expectedTireCount)
                {
                    //Setup equal recs
                    var tireWidth = (int)Math.Round(((float)map.Width / expectedTireCount)); //Width of a single tire
                    // Example: width 1001 and 4 tires give tireWidth 250, strips at 0, 250 and
                    // 500, and a last strip at 750 with width 251, which takes up the rounding
                    // remainder.
                    var sep = new Rectangle[expectedTireCount];
                    if (sep.Length > 0)
                    {
                        for (var j = 0; j < sep.Length - 1; ++j)
                        {
                            // Each tire will have the same width - equal widths
                            sep[j] = new Rectangle(j > 0 ? sep[j - 1].Right : 0, 0, tireWidth, map.Height);
                        }
                        // Last tire may have an other width - because of possible rounding errors of tireWidth
                        var lastLeft = sep.Length > 1 ? sep[sep.Length - 2].Right : 0;
                        // With a single expected tire the loop is skipped and this strip covers
                        // the whole map.
                        sep[sep.Length - 1] = new Rectangle(lastLeft, 0, map.Width - lastLeft, map.Height);
                    }

                    separation = new MapSeparations(map, sep);
                }

                // Cancelling the dialog returns false with an empty separation; accepting returns
                // true with the edited separation.
                if (!ShowTireSeparationDlg(ref separation, true))
                {
                    separation = new MapSeparations();
                    return false;
                }
            }

            return true;
        }

        public DialogResult ShowTireEditDialog(BaseTireMap tireMap, TreadSector selectedTreadSector = null)
        {
            ArgumentNullException.ThrowIfNull(tireMap);

            // The edit dialog is sized relative to the main form when one exists; otherwise its
            // default size is kept.
            using var edit = new TireSectorsEditDlg(tireMap);
            edit.Text = Strings.Tire + " " + tireMap.GetLocationString(true);
            edit.StartPosition = FormStartPosition.CenterParent;
            if (MainForm != null)
            {
                edit.Size = System.Drawing.Size.Round(new System.Drawing.SizeF(MainForm.Width * .75f, MainForm.Height * .9f));
            }
            if (selectedTreadSector != null)
            {
                // Optionally opens the dialog directly in edit mode for the given sector.
                edit.StartEditSector(selectedTreadSector);
            }

            return ShowDialog(edit);
        }

        /// <summary>
        /// Shows tire separation dialog with the last tire to separate.
        /// The results is then assigned onto the last measurement.
        /// </summary>
        public async Task<bool> ShowTireSeparationDlg()
        {
            var measurementObject = LastMeasurement;
            // Only a last measurement with valid separations can be separated again.
            if (measurementObject == null || !measurementObject.MapSeparations.IsValid)
            {
                return false;
            }

            var separation = measurementObject.MapSeparations;
            if (ShowTireSeparationDlg(ref separation))
            {
                // Sub-tires are moved onto the measured maps before reprocessing; the filter,
                // orientation, depth and rating steps depend on this split.
                SeparateTireStack(separation, measurementObject.TiresToMeasure);

                await WaitingForm.StartShowDialog(Core.Properties.Strings.AnalyseTires, () =>
                {
                    var tasks = new List<Task>();
                    foreach (var tireMap in measurementObject.TiresToMeasure)
                    {
                        // Filters run sequentially per map; orientation, tread depth calculation
                        // and rating run in parallel, one task per BaseTireMap.
                        controller.ExecuteFilters(tireMap);

                        if (tireMap is BaseTireMap stmTire)
                        {
                            tasks.Add(Task.Run(() =>
                            {
                                controller.OrientateDeviceTireData(stmTire, stmTire.VehicleProject, measurementObject.MeasurementDevice);
                                controller.CalculateTreadDepths(stmTire);
                                controller.RateTire(stmTire, false);
                            }));
                        }
                    }

                    Task.WaitAll(tasks.ToArray());

                }, MainForm);


                // Stored only after reprocessing has finished, so a later call starts from the
                // accepted separation.
                measurementObject.MapSeparations = separation;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Shows tire separation dialog for a tire stack using the first tire as template.
        /// </summary>
        /// <returns>Whether the user has accepted the separation results.</returns>
        public bool ShowTireSeparationDlg(ref MapSeparations separations, bool showNote = false)
        {
            // Works on a local copy because a ref parameter cannot be captured by the GUI-thread
            // lambda; the result is copied back afterwards.
            var newSeparation = separations;

            var success = true;
            // This must be real synchronous. So no BeginInvokeOnGuiThread
            InvokeOnGuiThread((MethodInvoker)(() =>
            {
                using var dlg = new TireSeparationDlg(newSeparation);
                // Sized from MainForm, which therefore must be non-null when this dialog is shown.
                dlg.Width = (int)(MainForm.Width * 0.9f);
                dlg.Height = (int)(MainForm.Height * 0.8f);
                dlg.ShowNote = showNote;
                if (ShowDialog(dlg) != DialogResult.OK)
                {
                    success = false;
                }
                // Read even when the dialog is not confirmed with OK, so the ref output reflects
                // the dialog state while the return value reports acceptance.
                newSeparation = dlg.GetSeparations();
            }));

            separations = newSeparation;
            return success;
        }

        /// <summary>
        /// Moves the subtires on defined rectanges to the first tire map.
        /// </summary>
        /// <param name="separations"></param>
        public void SeparateTireStack(MapSeparations separations, RasteredMap[] tireList)
        {
            Controller.SeparateTireStack(separations, tireList);
        }

        public void NewProjectByCurrent()
        {
            // A fixed project type always takes precedence over deriving the next project from the
            // current one.
            if (FixedProjectType != null)
            {
                NewProject(FixedProjectType);
            }
            else
            {
                if (controller.Project is TireMapProject)
                {
                    controller.NewProjectByCurrent();
                    // The page switch is marshalled to the GUI thread, since this can be reached
                    // from the post-finish path of CreateNewVehicleAsync.
                    InvokeOnGuiThread((Action)(() => this.SetMainPage(new VehiclePage())));
                }
                else
                {
                    throw new NotImplementedException("This project type is not implemented yet.");
                }
            }
        }

        public void NewProject(IMapProject project)
        {
            controller.NewProject(project);

            // Only tire map projects switch the main page; other project types leave the current
            // page in place.
            if (project is TireMapProject)
            {
                this.SetMainPage(new VehiclePage());
            }
        }

        public void NewProject(Type projectType = null)
        {
            // A null type is passed to CreateProject as it is.
            var newProject = controller.CreateProject(projectType);
            NewProject(newProject);
        }

        public void DiscardCurrentProject()
        {
            // Cancel keeps the current project; No only detaches the order without deleting it;
            // Yes deletes it inside ShowAskDeleteOrderDlg.
            if (activeOrder != null)
            {
                var res = ShowAskDeleteOrderDlg();
                if (res == DialogResult.Cancel)
                {
                    return;
                }

                if (res == DialogResult.No)
                {
                    activeOrder = null;
                }

                OrderListChanged?.Invoke(this, EventArgs.Empty);
            }

            //delete file in PostProcessNextProject-Folder
            if (IsProjectFromPostProcessing)
            {
                // The user decides whether the source file in the post-processing folder is
                // deleted; the discard continues either way.
                ShowAskDeletePostProcessFile();
            }

            if (MilanixCurrentOrder != null)
            {
                // A pending external order is aborted with a user reason before the project is
                // replaced.
                MilanixAbortOrder(EAsaAbortReason.ByUser);
            }

            Log("Project discarded (UID: " + controller.Project?.Uid + ")", ELogType.Info);

            //Execute customerExtension command (if exist)
            CustomerExtension?.OnProjectDiscarded();

            // Replaces the discarded project with a new one based on it, or with the fixed project
            // type.
            NewProjectByCurrent();
        }

        public DialogResult ShowAskDeleteOrderDlg()
        {
            if (activeOrder == null)
            {
                // Without an order, No is returned so callers treat it as keeping nothing and
                // proceed.
                return DialogResult.No;
            }

            var orderId = activeOrder.ID;
            var res = ShowMessageBox(Strings.Q_Delete_Order, orderId, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, ButtonTexts.FromYesNoCancel(Strings.Delete, null, null));
            if (res == DialogResult.Yes && activeOrder != null)
            {
                // The field is cleared before the deletion call, so it no longer refers to the
                // order being deleted.
                var order = activeOrder;
                activeOrder = null;
                DeleteOrder(order);
                Log("Order \"" + order.ID + "\" deleted by user.", ELogType.Info);
            }

            return res;
        }

        public bool ShowAskDeletePostProcessFile()
        {
            if (ShowMessageBox(Strings.DeletePostProcessFileQ, Strings.ProjectOfPostProcessing, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, ButtonTexts.FromOkCancel(Strings.Delete, Strings.Keep)) == DialogResult.OK)
            {
                // Deletes the current project's source file from the post-processing folder;
                // returns true only when the user chose Delete.
                postProcessingManager.DeleteCurrentFromPostProcessDir();
                return true;
            }

            return false;
        }

        public bool ShowCompleteProjectDlg(IMapProject project = null)
        {
            if (project == null)
            {
                project = controller.Project;
            }

            var dialogResult = DialogResult.OK;
            // A completed project returns true without prompting; otherwise the user must confirm,
            // and confirmation skips tires without data.
            if (!Controller.IsProjectCompleted(project))
            {
                InvokeOnGuiThread((Action)(() =>
                {
                    dialogResult = ShowMessageBox(Strings.MeasurementNotFinished, Strings.MeasurementNotFinishedTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, ButtonTexts.FromOkCancel(Strings.Confirm, null));
                    if (dialogResult == DialogResult.OK)
                    {
                        Log("User confirmed that not all tires were measured. All tires without data will be skipped.", ELogType.Info);
                        controller.SkippEmptyTires();
                    }
                }));
            }

            return dialogResult == DialogResult.OK;
        }

        public async Task<bool> AskForFinishProjectAsync(StatusToken cancellation = null)
        {
            if (IsProjectFinishedOrUntouched)
            {
                return true; // Nothing to do, project already saved
            }

            // Yes finishes the project and returns its result, No discards changes and returns
            // true, and any other answer returns false so the caller stops.
            var dr = ShowUnsavedChangesDlg(!ApplicationForceClosing);
            if (dr == DialogResult.Yes)
            {
                return await FinishProject(cancellation);
            }

            return dr == DialogResult.No;
        }

        public EFinishingPrevents WhatPreventsToFinishProject()
        {
            // Flags are OR-combined, so an incomplete project with no ID returns
            // NotAllTiresCompleted | IdMissing; None means nothing blocks finishing.
            EFinishingPrevents prevents = EFinishingPrevents.None;
            if (!IsProjectCompleted)
            {
                prevents |= EFinishingPrevents.NotAllTiresCompleted;
            }

            var project = controller.Project;
            if (project != null && string.IsNullOrEmpty(controller.Project.Id))
            {
                prevents |= EFinishingPrevents.IdMissing;
            }

            if (project is TireMapProject vp && GetUnplausibleMeasurements(vp).Any())
            {
                prevents |= EFinishingPrevents.UnplausibleMeasurements;
            }

            // Implausible tire information only blocks finishing when the corresponding setting is
            // enabled.
            if (!IsInputFieldsPlausible && Settings.Default.CheckTireInfoDiffers)
            {
                prevents |= EFinishingPrevents.UnplausibleTireInfos;
            }

            return prevents;
        }

        private TsProjectExporter GetCurrentProjectExporter()
        {
            // The exporter is created once and bound to the project current at that moment; later
            // calls reuse the same instance.
            if (projectExporter == null)
            {
                projectExporter = new TsProjectExporter(controller.Project)
                {
                    ExportVersion = controller.ExportVersion.Major,
                    FtpServer = ExportFtp
                };
            }

            // These two export options are re-read from settings on every call, so changes take
            // effect without recreating the exporter.
            projectExporter.CheckRemoteFileSizesAfterExport = Settings.Default.CheckFileSizesAfterExport;
            projectExporter.CloseConnectionAfterExport = Settings.Default.CloseConnectionAfterExport;

            return projectExporter;
        }
    }
}
