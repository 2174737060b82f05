/*
 * Runs one measurement on a device and gathers the photos and ratings that belong to it.
 * StartMeasurement blocks a second start, prepares the device, registers the process with
 * Controller and hands over to MeasurementRoutine. The routine subscribes to camera and process
 * events, starts the device measurement on a worker task and grabs tire and vehicle photos on
 * parallel tasks. A ManualResetEvent keeps the device task waiting when tire photos must come
 * first. OnTireMeasured queues one post-processing task per measured map, which the routine awaits
 * before it attaches photos, checks the results and sets the final status. OCR requests raised
 * from OnTirePhotoGrabbed run as tasks that are awaited at the end of a normal run.
 */
using LANNELIO;
using LANNELIO.Devices;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Forms;
using Tirescan.Gui.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Tirescan.Gui
{
    /// <summary>
    /// Keeps its per-run state (tasks, gate event, locks) in instance fields and works on the
    /// single MeasurementProcess given to the constructor, so runs on one instance are meant to
    /// follow one another.
    /// </summary>
    internal class MeasurementController
    {
        /// <summary>
        /// Passes the processed photo and the tire it was assigned to. The tire is null when no
        /// tire was chosen for the photo or the chosen tire is not a TireMap.
        /// </summary>
        public class OcrRequestEventArgs : EventArgs
        {
            public TireMap Tire { get; set; }
            public TireScanPhoto Photo { get; set; }
            public OcrRequestEventArgs(TireMap tire, TireScanPhoto photo)
            {
                this.Tire = tire;
                this.Photo = photo;
            }
        }
        public delegate void OcrRequestEventHandler(Object sender, OcrRequestEventArgs e);
        /// <summary>
        /// Raised from a thread-pool task, once for each processed tire photo, when OCR is enabled
        /// and a subscriber exists at that moment. Exceptions from handlers are shown through
        /// FormMessageHandler and do not reach the grab handler.
        /// </summary>
        public event OcrRequestEventHandler OcrRequested;

        /// <summary>
        /// Set at the start of StartMeasurement and cleared in its finally block, so it is false
        /// again once StartMeasurement returns or throws.
        /// </summary>
        public bool IsMeasuring { get; protected set; } = false;
        public MeasurementProcess MeasurementProcess { get; protected set; }

        /// <summary>
        /// Image IDs given to CreateTireScanPhoto for tire and vehicle photos taken during a
        /// measurement.
        /// </summary>
        protected const string MEASUREMENT_TIRE_IMAGE_ID = "MEASUREMENT_TIRE_IMAGE";
        protected const string MEASUREMENT_VEHICLE_IMAGE_ID = "MEASUREMENT_VEHICLE_IMAGE";

        /// <summary>
        /// Set only when the tire camera cannot capture by itself. The routine waits for it after
        /// the device measurement has ended.
        /// </summary>
        private Task? tirePhotoGrabbingTask;
        /// <summary>
        /// Result is the grabbed vehicle photo, or null when the user chose Ignore or Abort. It is
        /// reset to null at the start of each routine.
        /// </summary>
        private Task<TireScanPhoto?>? vehiclePhotoGrabbingTask;
        /// <summary>
        /// Collects OCR tasks from the photo handler. Only WaitForOcrTasksAsync empties it.
        /// </summary>
        private List<Task> ocrTasks = new List<Task>();
        /// <summary>
        /// Filled by OnTireMeasured while the device measures, and drained with Task.WaitAll once
        /// the device task has ended.
        /// </summary>
        private List<Task> dataPostProcessingTasks = new List<Task>();
        /// <summary>
        /// Gate for the device measurement task: while it is signaled, the task may start
        /// measuring. The routine resets it only when tire photos must be taken before the
        /// measurement.
        /// </summary>
        private ManualResetEvent waitForTirePhotoGrabbedResetEvent = new ManualResetEvent(false);
        /// <summary>
        /// Lets only one OnTireMeasured call at a time change the measured data infos and map them
        /// to tires by index.
        /// </summary>
        private object lock_MapMeasured = new object();
        /// <summary>
        /// Lets only one photo at a time be processed and assigned, so the count of captured photos
        /// that serves as the tire index stays consistent.
        /// </summary>
        private object lock_TirePhotoGrabbed = new object();

        /// <summary>
        /// A null process throws ArgumentNullException, so MeasurementProcess is never null after
        /// construction.
        /// </summary>
        public MeasurementController(MeasurementProcess measurementObject)
        {
            ArgumentNullException.ThrowIfNull(measurementObject, nameof(measurementObject));

            MeasurementProcess = measurementObject;
        }

        /// <summary>
        /// Returns false without measuring when a run is already active on this instance, when the
        /// device is already measuring, or when preparation fails or is declined. Cancellation
        /// exceptions also become false; other exceptions reach the caller. A null device skips
        /// these checks here, but MeasurementRoutine then throws.
        /// </summary>
        public bool StartMeasurement(MeasurementParam param)
        {
            ArgumentNullException.ThrowIfNull(param, nameof(param));

            var measureProcess = MeasurementProcess;
            if (IsMeasuring)
                return false;
            IsMeasuring = true;

            var ctlr = Controller.Instance;
            try
            {
                var device = measureProcess.MeasurementDevice;
                if (device is not null && device.IsMeasuring)
                    return false;

                if (device is not null && !PrepareMeasuringDevice(device, measureProcess.Status))
                    return false;

                // The begin signal and AddMeasurement come before the routine because the
                // routine's finally block removes the measurement and sends the matching end
                // signal.
                if (device is not null)
                    ctlr.SignalMeasurementBegin(device);

                ctlr.AddMeasurement(measureProcess);

                return MeasurementRoutine(param);
            }
            catch (Exception e) when (e.IsOperationCanceledException())
            {
                // Cancellation thrown during preparation or inside the routine is turned into a
                // false result instead of an exception.
                return false;
            }
            finally
            {
                IsMeasuring = false;
            }
        }

        /// <summary>
        /// Returns true when the run reaches its end with no cancellation request. It throws
        /// WarningException when no tires are left or the results are invalid, and other exceptions
        /// when photo capture fails, after setting the status to Failed.
        /// </summary>
        protected virtual bool MeasurementRoutine(MeasurementParam param)
        {
            ArgumentNullException.ThrowIfNull(param, nameof(param));

            var measureProcess = MeasurementProcess;
            var ctlr = Controller.Instance;
            var guiController = GuiController.Instance;
            // A missing device or project throws before the try block, so MeasureStatus is not
            // changed and no event handler has been subscribed yet.
            var device = measureProcess.MeasurementDevice ?? throw new Exception("No measurement device defined.");
            var measureType = measureProcess.MeasureType;
            bool measureOk = false;
            var tireMaps = measureProcess.TiresToMeasure;
            // A null TiresToMeasure counts as zero tires. Only a CustomTireProject may measure
            // with an empty list; its measured data then becomes its own target map in
            // OnTireMeasured.
            var toBeMeasuredTires = tireMaps ?? new RasteredMap[0];
            var project = measureProcess.Project ?? throw new Exception("No vehicle defined");

            if ((toBeMeasuredTires.Length == 0) && (project is not CustomTireProject))
                throw new WarningException(ErrorStrings.ALL_TIRES_ALREADY_MEASURED);

            // Params must be set before the device starts, because post-processing and photo
            // handling read them. Clearing the per-run state keeps tasks from an earlier run from
            // being awaited again.
            measureProcess.Params = param;
            dataPostProcessingTasks.Clear();
            vehiclePhotoGrabbingTask = null;

            ITireCameraDevice? tireCamera = null;
            IVehicleCameraDevice? vehicleCamera = null;

            try
            {
                measureProcess.Status.StatusText = Strings.MeasurementStarting;

                // The device raises TirePhotoTriggerRequest for cameras that capture by
                // themselves; the handler is removed again in the finally block.
                if (device is ITireCameraDevice tireCameraDevice)
                    tireCameraDevice.TirePhotoTriggerRequest += OnTirePhotoTriggerRequest;

                // The gate is opened by default so that the device task starts at once unless the
                // block below closes it.
                waitForTirePhotoGrabbedResetEvent.Set();
                measureProcess.TireCameraCaptureTiming = ETireCameraCaptureTiming.Default;

                // capture tire photo
                if (measureProcess.EnableCaptureTirePhotoes && ctlr.IsTireCameraAvailable)
                {
                    try
                    {
                        tireCamera = Controller.Instance.GetTireCameraDevice(true);

                        if (tireCamera is not null)
                        {
                            tireCamera.TirePhotoGrabbed += OnTirePhotoGrabbed;

                            // Photos come before the measurement only when OCR and delayed
                            // measurement are both on, the camera cannot capture by itself, and it
                            // does not prefer WhileMeasuring. The AfterMeasurement value set here
                            // also skips the wait for MeasurementDone in
                            // DelayTirePhotoGrabIfNecessary, because that wait needs Default
                            // timing.
                            if (measureProcess.OcrEnabled && measureProcess.DelayedMeasurementForOcr
                                && !tireCamera.CanAutoCaptureTirePhoto && tireCamera.PreferedTireCameraCaptureTiming != ECameraCaptureTiming.WhileMeasuring)
                            {
                                measureProcess.TireCameraCaptureTiming = ETireCameraCaptureTiming.AfterMeasurement;

                                // Holds the device measurement task until the first tire photo
                                // arrives. OnTirePhotoGrabbed or the end of the grab task sets
                                // the event again, and cancellation also ends the wait.
                                waitForTirePhotoGrabbedResetEvent.Reset();
                                measureProcess.Status.StatusText = Core.Properties.Strings.GrabbingRimImage;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // A failure while setting up the tire camera becomes a TitleException with
                        // the innermost message. The outer catch then marks the run Failed.
                        throw new TitleException(Core.Properties.ErrorStrings.FAILED_CAPTURE_RIM_IMAGE, e.GetInnerstException()?.Message ?? string.Empty);
                    }
                }

                // capture vehicle photo
                if (measureProcess.EnableCaptureVehiclePhotoes && (project.Pictures.Count == 0) && ctlr.IsVehicleCameraAvailable)
                {
                    try
                    {
                        // Reached only when the project holds no pictures yet. The handler catches
                        // photos that the camera captures by itself.
                        vehicleCamera = Controller.Instance.GetVehicleCameraDevice(true);

                        if (vehicleCamera is not null)
                            vehicleCamera.VehiclePhotoGrabbed += OnVehiclePhotoGrabbed;
                    }
                    catch (Exception e)
                    {
                        throw new TitleException(Core.Properties.ErrorStrings.FAILED_TO_CAPTURE_VEHICLE_IMAGE, e.GetInnerstException()?.Message ?? string.Empty);
                    }
                }

                // Each cancellation check returns false before the next step starts. The finally
                // block still removes the handlers, sets the final status and signals the device.
                if (measureProcess.IsCancellationRequested)
                    return false;
            
                // DelayTirePhotoGrabIfNecessary waits for this status to change to
                // MeasurementDone.
                measureProcess.MeasureStatus = EMeasureStatus.Measuring;

                // Measure on separate thread
                var deviceMeasuringTask = Task.Run(() =>
                {
                    // Runs on the thread pool so the photo grabbing tasks below can start at the
                    // same time. The thread name carries the device serial number for logs.
                    Thread.CurrentThread.SetNameIfEmpty("Device Measure Task " + device.Serialnumber);

                    if (measureProcess.IsCancellationRequested)
                        return false;

                    try
                    {
                        // Subscribed on this task, before the device starts, so that TireMeasured
                        // events raised during StartDeviceMeasurement reach OnTireMeasured. The
                        // finally block removes it again.
                        measureProcess.TireMeasured += OnTireMeasured;

                        // Checks the gate once per second, so a cancel request is noticed within
                        // about a second while waiting for the first tire photo.
                        while (!waitForTirePhotoGrabbedResetEvent.WaitOne(1000))
                        {
                            if (measureProcess.IsCancellationRequested)
                                return false;
                        }

                        // A false result from the device makes the routine cancel the process and
                        // return false.
                        return ctlr.StartDeviceMeasurement(measureProcess);
                    }
                    finally
                    {
                        measureProcess.TireMeasured -= OnTireMeasured;
                    }
                });

                if (measureProcess.IsCancellationRequested)
                    return false;
            
                // capture tire image
                if ((tireCamera is not null) && !tireCamera.CanAutoCaptureTirePhoto)
                {
                    // Grabbing runs beside the device task. Once the grab has ended, with a photo
                    // or after the user ignored the error, the gate is set so a waiting device
                    // task can go on.
                    tirePhotoGrabbingTask = Task.Run(() =>
                    {
                        DelayTirePhotoGrabIfNecessary(tireCamera, measureProcess);
                        StartGrabTirePhoto(tireCamera, measureProcess);
                        waitForTirePhotoGrabbedResetEvent.Set();
                    });
                }

                if (measureProcess.IsCancellationRequested)
                    return false;

                // capture vehicle image
                if ((vehicleCamera is not null) && !vehicleCamera.CanAutoCaptureVehiclePhoto)
                {
                    // GrabVehiclePhoto runs its own retry dialog; this loop handles only
                    // exceptions that escape it. Abort cancels the whole process, Ignore gives
                    // null and Retry grabs again.
                    vehiclePhotoGrabbingTask = Task.Run(() =>
                    {
                        while (true)
                        {
                            try
                            {
                                return GrabVehiclePhoto(vehicleCamera, project, measureProcess.Status);
                            }
                            catch (Exception ex)
                            {
                                var result = FormMessageHandler.HandleError(ex, Strings.VehicleImageFailedTitle, MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Error);
                                if (result == DialogResult.Abort)
                                {
                                    measureProcess.Cancel();
                                    return null;
                                }
                                else if (result == DialogResult.Ignore)
                                {
                                    return null;
                                }
                            }
                        }
                    });
                }

                // Blocks until the device task ends. A fault in that task is rethrown here inside
                // an AggregateException and handled by the catch clauses below.
                deviceMeasuringTask.Wait();
                if (!deviceMeasuringTask.Result)
                {
                    measureProcess.Cancel();
                    return false;
                }

                // The plural text is chosen only for more than one info, for example a split stack
                // of four tires.
                measureProcess.Status.StatusText = ((measureProcess.MeasuredDataInfos is not null) && (measureProcess.MeasuredDataInfos.Length > 1)) ?
                    Core.Properties.Strings.AnalyseTires :
                    Core.Properties.Strings.AnalyseTire;

                // MeasurementDone releases the waits in DelayTirePhotoGrabIfNecessary.
                // Post-processing tasks are awaited only now because OnTireMeasured adds to the
                // list while the device is measuring.
                measureProcess.MeasureStatus = EMeasureStatus.MeasurementDone;
                Task.WaitAll(dataPostProcessingTasks.ToArray());
                dataPostProcessingTasks.Clear();
                // OnTireMeasured turned notifications off for post-processing. They are turned
                // back on before MapDataChanged is raised for each mapped tire.
                ctlr.DisableMapDataNotification = false;
                
                if (measureProcess.MeasuredDataInfos is not null)
                {
                    foreach (var measureInfo in measureProcess.MeasuredDataInfos)
                    {
                        if (measureInfo.RelatedMap is not null)
                        {
                            ctlr.RaiseMapDataChanged(new MapEventArgs(measureInfo.RelatedMap));
                            // Each mapped tire is rated here, and the vehicle is rated after the
                            // loop.
                            ctlr.RateTire(measureInfo.RelatedMap as BaseTireMap);
                        }
                    }
                }

                // Next, footprint measurements send the device back to its home position when the
                // scan sequence end is reached and no cancel was requested. That call is not
                // awaited.
                ctlr.RateVehicle();

                // final vehicle position reached
                if ((measureType == EMeasureType.VehicleFootprint) && ctlr.ScanSequenceEndReached() && !measureProcess.IsCancellationRequested)
                    device.GotoHomeposAsync();

                // Lost captures do not fail the run. The device signals attention and the user
                // sees one warning whose OK button is labelled Ignore.
                if ((measureProcess.MeasuredDataInfos?.Any(m => m.LostCaptures > 0) ?? false))
                {
                    // show message box to inform user about lost captures
                    Controller.Log("Lost captures while measurement.", ELogType.ERROR);

                    ctlr.SignalAttention(device);

                    var buttonTexts = new ButtonTexts()
                    {
                        OkText = Strings.Ignore,
                    };

                    FormMessageHandler.ShowMessageBox(ErrorStrings.CAPTURES_LOST + "\n" + Strings.RepeatMeasurementRecommend, "", MessageBoxButtons.OK, MessageBoxIcon.Warning, buttonTexts);
                }

                if (measureProcess.IsCancellationRequested)
                    return false;

                // Waits for the tire photo task. Faults other than cancellation are logged and
                // thrown again as a capture failure, which the outer catch marks as Failed.
                if (tirePhotoGrabbingTask is not null)
                {
                    try
                    {
                        if (!tirePhotoGrabbingTask.IsCompleted)
                            measureProcess.Status.StatusText = Core.Properties.Strings.GrabbingRimImage;
                        tirePhotoGrabbingTask.Wait();
                    }
                    catch (Exception e) when (!e.IsOperationCanceledException())
                    {
                        Logger.Log(e, ELogType.ERROR);
                        throw new Exception(Core.Properties.ErrorStrings.FAILED_CAPTURE_RIM_IMAGE + ":\n" + e.GetInnerstException()?.Message);
                    }
                }

                if (measureProcess.IsCancellationRequested)
                    return false;

                // if the number of captured tire photoes is larger than the number of measured objects (tire, wheel, ...)
                // we may have captured a tire that is added to the photo object (e.g. vehicle) with no tyre detected
                var capturedTirePhotoes = measureProcess.CapturedTirePhotoes;
                if ((capturedTirePhotoes is not null) && (capturedTirePhotoes.Length > 0))   // only tyre photoes captured
                {
                    // Photos have no tire when OnTirePhotoGrabbed found no tire left at their
                    // index, or when the measure type assigns no tire.
                    var tireImagesWithNoTire = capturedTirePhotoes.Where(tirePhoto => tirePhoto.Tire is null).ToArray();
                    if (tireImagesWithNoTire.Length > 0) // tire image without a tire
                    {
                        // try to find a tire that has no tire image
                        var tiresWithOutTireImage = measureProcess.MeasuredDataInfos?.Where(tireInfo =>
                            !capturedTirePhotoes.Any(capturedPhoto => capturedPhoto.Tire != null && capturedPhoto.Tire == tireInfo.RelatedMap)
                        ).ToArray();

                        if ( (tiresWithOutTireImage is not null) && (tiresWithOutTireImage.Length > 0))
                        {
                            // Pairs by order: photo i goes to the i-th tire without a photo, and
                            // MapData is used when RelatedMap is null. Example: 3 photos without a
                            // tire and 2 tires without a photo assign photos 0 and 1 and log that
                            // 1 photo could not be assigned.
                            var min = Math.Min(tireImagesWithNoTire.Length, tiresWithOutTireImage.Length);
                            for (int i = 0; i < min; i++)
                            {
                                if (tiresWithOutTireImage[i].RelatedMap is not null)
                                    tireImagesWithNoTire[i].Tire = tiresWithOutTireImage[i].RelatedMap as BaseTireMap;
                                else
                                    tireImagesWithNoTire[i].Tire = tiresWithOutTireImage[i].MapData as BaseTireMap;
                            }

                            if (tireImagesWithNoTire.Length > tiresWithOutTireImage.Length)
                            {
                                Logger.Log($"{(tireImagesWithNoTire.Length - tiresWithOutTireImage.Length)} photo(es) could not be assign to a tire", ELogType.WARNING);
                            }
                        }
                    }

                    // A photo is inserted at position 0 unless its tire already holds a picture
                    // with the same Image, so a photo that OnTirePhotoGrabbed already inserted is
                    // not added twice.
                    foreach (var tirePhoto in capturedTirePhotoes)
                    {
                        if ((tirePhoto.Tire is not null) && tirePhoto.Tire.Pictures.Where(p => p.Image == tirePhoto.Photo?.Image).Count() == 0)
                            ctlr.InsertTirePhoto(tirePhoto.Tire, tirePhoto.Photo, 0);
                    }
                }

                // The vehicle photo is stored after the tire photos. A null result, from Ignore or
                // Abort, inserts nothing.
                if (vehiclePhotoGrabbingTask is not null)
                {
                    try
                    {
                        if (!vehiclePhotoGrabbingTask.IsCompleted)
                            measureProcess.Status.StatusText = Core.Properties.Strings.GrabbingVehicleImage;

                        vehiclePhotoGrabbingTask.Wait(50);

                        if (measureProcess.IsCancellationRequested)
                            return false;

                        // Reading Result blocks until the task ends, even when the short Wait
                        // above timed out.
                        if (vehiclePhotoGrabbingTask.Result is not null)
                            ctlr.InsertVehiclePhoto(project, vehiclePhotoGrabbingTask.Result, 0);
                    }
                    catch (Exception e) when (!e.IsOperationCanceledException())
                    {
                        Logger.Log(e, ELogType.ERROR);
                        throw new Exception(Core.Properties.ErrorStrings.FAILED_TO_CAPTURE_VEHICLE_IMAGE + ":\n" + e.GetInnerstException()?.Message);
                    }
                }

                // Validation runs after the photos are stored. Zero infos, or any info marked
                // invalid by the post-processing tasks, throws: with one info the message says no
                // tire was found, with more it says at least one tire was not found.
                if (measureProcess.MeasuredDataInfos is not null)
                {
                    if (measureProcess.MeasuredDataInfos.Length == 0)
                        throw new WarningException(Core.Properties.ErrorStrings.NO_TIRE_FOUND + System.Environment.NewLine + Strings.RepeatMeasurement);

                    if (measureProcess.MeasuredDataInfos.Any(m => !m.IsMeasuredDataValid))
                    {
                        if (measureProcess.MeasuredDataInfos.Length <= 1)
                            throw new WarningException(Core.Properties.ErrorStrings.NO_TIRE_FOUND + System.Environment.NewLine + Strings.RepeatMeasurement);
                        else
                            throw new WarningException(Core.Properties.ErrorStrings.LEAST_ONE_TIRE_NOT_FOUND + System.Environment.NewLine + Strings.RepeatMeasurement);
                    }
                }

                // Reached only when no step above returned or threw.
                measureProcess.MeasureStatus = EMeasureStatus.Successful;
            }
            catch (Exception e) when (e.IsOperationCanceledException())
            {
                // A cancellation exception cancels the process and gives false; the OCR wait below
                // is skipped.
                measureProcess.Cancel();
                return false;
            }
            catch
            {
                // Any other exception marks the run Failed and is thrown on to the caller of
                // StartMeasurement.
                measureProcess.MeasureStatus = EMeasureStatus.Failed;
                throw;
            }
            finally
            {
                // Cleanup runs on every exit. Removing each handler this routine added keeps a
                // later run on the same instance from getting callbacks twice.
                ctlr.DisableMapDataNotification = false;

                if (tireCamera is not null)
                    tireCamera.TirePhotoGrabbed -= OnTirePhotoGrabbed;

                if (vehicleCamera is not null)
                    vehicleCamera.VehiclePhotoGrabbed -= OnVehiclePhotoGrabbed;

                if (device is ITireCameraDevice deviceTireCamera)
                    deviceTireCamera.TirePhotoTriggerRequest -= OnTirePhotoTriggerRequest;

                // Sets the final status only when the process did not finish (Successful above):
                // FailedIncomplete, or Canceled on cancellation.
                if (!measureProcess.Finished)
                {
                    if (measureOk)
                        measureProcess.MeasureStatus = EMeasureStatus.None;
                    else if (!measureProcess.IsCancellationRequested)
                        measureProcess.MeasureStatus = EMeasureStatus.FailedIncomplete;
                    else
                        measureProcess.MeasureStatus = EMeasureStatus.Canceled;
                }

                // Undoes the AddMeasurement made in StartMeasurement. Errors while signaling are
                // swallowed so that they cannot replace the run's result or exception;
                // FailedIncomplete signals OK, while Failed and Canceled signal an error.
                ctlr.RemoveMeasurement(measureProcess);

                try
                {
                    ctlr.SignalMeasurementEnd(device);

                    if (measureProcess.MeasureStatus == EMeasureStatus.FailedIncomplete)
                        ctlr.SignalOk(device);
                    else if ((measureProcess.MeasureStatus == EMeasureStatus.Failed) || (measureProcess.MeasureStatus == EMeasureStatus.Canceled))
                        ctlr.SignalError(device);
                }
                catch { }
            }

            // OCR tasks are awaited only when the try block completes normally. An early return or
            // a throw leaves them in ocrTasks until WaitForOcrTasksAsync is called again.
            if (ocrTasks.Count > 0)
            {
                measureProcess.Status.StatusText = Strings.OcrRecognizing;
                WaitForOcrTasksAsync().Wait();
            }

            measureProcess.Status.StatusText = string.Empty;

            // The result depends only on cancellation; a run that reaches this line without a
            // cancel request returns true.
            return !measureProcess.IsCancellationRequested;
        }

        /// <summary>
        /// Public so that callers can wait for OCR that is still running after a run ended early.
        /// </summary>
        public async Task WaitForOcrTasksAsync()
        {
            if (this.ocrTasks.Count > 0)
            {
                // Awaits a snapshot of the list, then clears it. ConfigureAwait(false) lets the
                // continuation run without the caller's synchronization context, which the
                // blocking Wait in MeasurementRoutine needs.
                await Task.WhenAll(ocrTasks.ToArray()).ConfigureAwait(false);
                ocrTasks.Clear();
            }
        }

        /// <summary>
        /// Grabs only for cameras that capture by themselves; the routine's grab task covers the
        /// other cameras. Errors are shown to the user and not thrown back into the device.
        /// </summary>
        private void OnTirePhotoTriggerRequest(object? sender, EventArgs e)
        {
            if (MeasurementProcess.EnableCaptureTirePhotoes && Controller.Instance.IsTireCameraAvailable)
            {
                try
                {
                    var tireCam = Controller.Instance.GetTireCameraDevice(true);
                    if (tireCam is not null && tireCam.CanAutoCaptureTirePhoto)
                    {
                        StartGrabTirePhoto(tireCam, MeasurementProcess);
                    }
                }
                catch (Exception ex)
                {
                    FormMessageHandler.HandleError(ex, Core.Properties.ErrorStrings.FAILED_CAPTURE_RIM_IMAGE);
                }
            }
        }

        /// <summary>
        /// Runs on the thread that raises TireMeasured. The sender must be the MeasurementProcess,
        /// because it is cast without a check.
        /// </summary>
        private void OnTireMeasured(object? sender, MapMeasuredEventArgs e)
        {
            var measureProcess = (MeasurementProcess)sender!;
            var guiController = GuiController.Instance;
            var ctlr = Controller.Instance;

            if (measureProcess.IsCancellationRequested)
                return;

            // Missing or empty map data is ignored, so such an info gets no target tire and no
            // post-processing.
            if ((e.MeasuredData?.MapData is null) || e.MeasuredData.MapData.IsEmpty)
                return;

            lock(lock_MapMeasured)
            {
                var tireMaps = measureProcess.TiresToMeasure ?? new TireMap[0];
                var resultTires = new List<MapMeasurementInfo>();
                // For rolling diameter with more than one tire, one measured map holds a stack of
                // tires. It is split into one new TireMap for each tire to measure, and a failed
                // separation cancels the whole process.
                if ((measureProcess.MeasureType == EMeasureType.RollingDiameter) && (tireMaps.Length > 1))
                {
                    var measuredData = e.MeasuredData!;

                    // The number of tires tells FindSeparations how many pieces to look for; the
                    // separations are kept on the process.
                    if (!guiController.FindSeparations(measuredData.MapData, out MapSeparations separations, tireMaps.Length))
                    {
                        measureProcess.Cancel();
                        return;
                    }

                    var separatedTyreStacks = new List<RasteredMap>();
                    foreach(var t in tireMaps)
                    {
                        separatedTyreStacks.Add(new TireMap());
                    }
                    
                    guiController.SeparateTireStack(separations, separatedTyreStacks.ToArray());
                    measureProcess.MapSeparations = separations;

                    // remove current measure info
                    measureProcess.TireMeasured -= OnTireMeasured;
                    measureProcess.RemoveMeasuredDataInfo(measuredData);

                    // attach separated data to process
                    foreach(var sync in separatedTyreStacks)
                    {
                        if (!sync.IsEmpty)
                        {
                            // The handler stays detached while the stack's info is replaced by one
                            // info for each non-empty piece. Empty pieces add no info, so there
                            // can be fewer infos than tires.
                            var resultTire = new MapMeasurementInfo(sync, true, 0);
                            measureProcess.AddMeasuredDataInfo(resultTire);
                            resultTires.Add(resultTire);
                        }
                    }

                    measureProcess.TireMeasured += OnTireMeasured;
                }
                else
                {
                    resultTires.Add(e.MeasuredData!);
                }

                if (measureProcess.IsCancellationRequested)
                    return;

                foreach(var measuredDataInfo in resultTires)
                {
                    RasteredMap? targetMap;
                    var measuredData = measuredDataInfo?.MapData;
                    if (measuredData is not null && !measuredData.IsEmpty)
                    {
                        // An info's position in MeasuredDataInfos picks its target tire: the info
                        // at index 1 goes to tireMaps[1]. An info past the end of the tire list,
                        // or not found, keeps its measured data as its own target.
                        var idx = Array.IndexOf(measureProcess.MeasuredDataInfos!, measuredDataInfo);
                        if ((idx > -1) && (idx < tireMaps.Length))
                        {
                            targetMap = tireMaps[idx];
                            measureProcess.MeasuredDataInfos![idx].RelatedMap = targetMap;
                        }
                        else
                        {
                            targetMap = measuredData;
                        }

                        // Notifications stay off until the routine turns them on again after all
                        // post-processing tasks have finished. Measure points of the target are
                        // removed before its data is replaced.
                        ctlr.DisableMapDataNotification = true;
                        ctlr.RemoveAllMeasurePoints(targetMap);

                        if (targetMap is not null)
                        {
                            // Each map is processed on its own task: it is oriented to the target
                            // tire's location, filtered with the run's params, cut when auto cut
                            // is on and the minimum gap is positive, then swapped into the target.
                            // A cancel before the swap leaves the target as it was.
                            dataPostProcessingTasks.Add(Task.Run(() =>
                            {
                                Thread.CurrentThread.SetNameIfEmpty(((targetMap as BaseTireMap)?.GetLocationString(true) ?? "Data") + "_Post-Processing");

                                if (measureProcess.IsCancellationRequested)
                                    return;

                                BaseTireMap? measuredTireMap = measuredData as BaseTireMap;

                                if (measuredTireMap is not null)
                                {
                                    var targetTireMap = targetMap as TireMap;

                                    if (targetTireMap is not null)
                                        ctlr.OrientateDeviceTireData(measuredTireMap, targetTireMap.GetLocation(), MeasurementProcess.Project as TireMapProject, MeasurementProcess?.MeasurementDevice);
                                }

                                if (measureProcess.IsCancellationRequested)
                                    return;

                                ctlr.ExecuteFilters(measuredData, measureProcess.Params);

                                if (measureProcess.IsCancellationRequested)
                                    return;

                                if (measuredTireMap is not null)
                                {
                                    if (measureProcess.Params.AutoCutTireMapEnabled)                                    
                                    {
                                        if (measureProcess.Params.ObjectsMinGapMm > 0)
                                            Controller.AutoCutTire(measuredTireMap, measureProcess.Params.ObjectsMinGapMm);
                                    }
                                }

                                if (measureProcess.IsCancellationRequested)
                                    return;

                                // Swap exchanges data between the target tire and the processed
                                // measurement. It is skipped when both are the same object, as for
                                // infos that have no tire.
                                if (targetMap != measuredData)
                                    targetMap!.Swap(measuredData!);

                                // The inner/outer position of the measurement is copied to the
                                // target tire, which is then rated. The info counts as valid only
                                // if the target is not empty afterwards.
                                targetMap!.MeasureStatus = EMeasurementStatus.OK;

                                var tireMap = targetMap as BaseTireMap;
                                if (tireMap is not null)
                                {
                                    if (measuredTireMap is not null)
                                        tireMap.InnerOuterPosition = measuredTireMap.InnerOuterPosition;

                                    RateTire(tireMap);
                                }

                                if (measuredDataInfo is not null)
                                    measuredDataInfo.IsMeasuredDataValid = !targetMap.IsEmpty;
                            }));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tread depths are calculated before the rating call. A null tire is ignored.
        /// </summary>
        public void RateTire(BaseTireMap? tireMap)
        {
            if (tireMap is null)
                return;

            var ctlr = Controller.Instance;

            ctlr.CalculateTreadDepths(tireMap);
            ctlr.RateTire(tireMap, false);
        }

        /// <summary>
        /// Nothing is awaited, so the body runs on the thread that raised the event. Exceptions are
        /// caught inside because an async void method has no caller to receive them.
        /// </summary>
        private async void OnTirePhotoGrabbed(object? sender, PhotoGrabbedEventArgs e)
        {
            if (e.Photo is null)
            {
                Logger.Log("No tire photo grabbed", ELogType.INFO);
                return;
            }

            try
            {
                // Opens the gate before any processing, so the device task can start once a photo
                // has arrived even if detection fails later. A null photo returns before this and
                // leaves the gate unchanged.
                waitForTirePhotoGrabbedResetEvent.Set();

                BaseTireMap? recordedTire = null;
                TireScanPhoto t;
                var ctlr = Controller.Instance;
                var measureProc = this.MeasurementProcess ?? throw new ArgumentException(nameof(MeasurementProcess));

                lock (lock_TirePhotoGrabbed)
                {
                    t = ctlr.CreateTireScanPhoto(e.Photo, MEASUREMENT_TIRE_IMAGE_ID, null);
                    Logger.Log("Tire photo grabbed (" + t.ImageID + ").", ELogType.INFO);
                    // Detection runs only when cropping or blurring is requested. Retry detects
                    // again but skips a crop or blur already done, tracked by the two flags. A
                    // tire that is not found opens the verify view and ends the loop; other errors
                    // offer Retry or Cancel (labelled Ignore), and anything other than Retry keeps
                    // the photo as it is.
                    if (measureProc.Params.CropWheelInImage || measureProc.Params.BlurWheelBackgroundInImage)
                    {
                        var tireCropped = false;
                        var bgBlurred = false;
                        var tryAgain = false;

                        do
                        {
                            tryAgain = false;

                            try
                            {
                                measureProc.Status.StatusText = Core.Properties.Strings.SearchingTireInImage;
                                var result = Controller.Instance.FindTireInImage(t, measureProc.Status.CancellationToken);

                                result.ThrowErrorIfNoTireFound();
                                
                                var imageTireArea = result.TireImageArea;

                                if (measureProc.Params.CropWheelInImage && !tireCropped)
                                {
                                    measureProc.Status.StatusText = Strings.TireIsCropped;
                                    tireCropped = GuiController.Instance.CropTireInPhoto(t, ref imageTireArea, null);
                                }

                                if (measureProc.Params.BlurWheelBackgroundInImage && !bgBlurred)
                                {
                                    measureProc.Status.StatusText = Core.Properties.Strings.BlurringBackground;
                                    bgBlurred = GuiController.Instance.BlurTireBackgroundInPhoto(t, imageTireArea.TireArea);
                                }

                                // Checked after cropping and blurring, so an invalid result still
                                // reaches the verify view with the crop and blur already applied.
                                result.ThrowErrorIfInvalid();
                            }
                            catch (NoValidTireFoundInImageException tireNotFoundEx)
                            {
                                var message = tireNotFoundEx.Message;
                                if (tireNotFoundEx.IsDetectionMayInaccurate)
                                    message = message + " " + Strings.ImageTireDetectionMayNotAccurate;

                                GuiController.Instance.ShowPhotoTireCropVerifyView(t, message);
                            }
                            catch (Exception ex)
                            {
                                var buttonTexts = ButtonTexts.FromRetryCancel(null, Strings.Ignore);
                                var result = FormMessageHandler.HandleError(ex, Strings.TireImageDetectionFailedTitle, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning, buttonTexts);
                                if (result == DialogResult.Retry)
                                    tryAgain = true;
                            }
                        } while (tryAgain);
                    }

                    // Actions depending on the measurement type...
                    switch (measureProc.MeasureType)
                    {
                        case EMeasureType.PressureDistributionDrive:
                        case EMeasureType.PressureDistributionIndividual:
                        case EMeasureType.VehicleFootprint:
                            {
                                // The number of photos captured before this one is its zero-based
                                // position and serves as the index into the tires to measure.
                                // Example: with 4 tires and 2 photos already captured, this photo
                                // goes to TiresToMeasure[2], and a fifth photo gets no tire.
                                var tireCount = measureProc.CapturedTirePhotoes.Length;
                                if (tireCount < measureProc.TiresToMeasureCount)
                                {
                                    recordedTire = measureProc.TiresToMeasure?[tireCount];
                                }
                            }
                            break;
                        case EMeasureType.RollingDiameter:
                            // Rolling-diameter photos go to the last tire to measure, or to none
                            // when the list is null or empty.
                            recordedTire = measureProc.TiresToMeasure?.LastOrDefault();
                            break;
                    }

                    // Other measure types leave the tire null. The routine later pairs such photos
                    // with measured tires that have no photo.
                    if (recordedTire is not null)
                        ctlr.InsertTirePhoto(recordedTire, t, 0);

                    if (t is not null)
                        measureProc.AddTirePhoto(new TirePhotoAssignment(recordedTire, t));
                }

                // OCR runs on its own task for each photo so this handler does not wait for
                // recognition. The routine awaits these tasks after the measurement.
                if (t is not null && measureProc.OcrEnabled && OcrRequested is not null)
                {
                    ocrTasks.Add(Task.Run(() =>
                    {
                        try
                        {
                            OcrRequested?.Invoke(this, new OcrRequestEventArgs(recordedTire as TireMap, t));
                        }
                        catch (Exception ex)
                        {
                            FormMessageHandler.HandleError(ex);
                        }
                    }));
                }
            }
            catch (Exception ex) when ((ex is OperationCanceledException) || (ex.InnerException is OperationCanceledException))
            {
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        /// <summary>
        /// Stores a vehicle photo that the camera captured by itself and inserts it first among the
        /// project's pictures. A null result from CreateTireScanPhoto is dropped.
        /// </summary>
        private void OnVehiclePhotoGrabbed(object? sender, PhotoGrabbedEventArgs e)
        {
            var ctlr = Controller.Instance;
            var measureProc = MeasurementProcess;
            if (measureProc is null)
                return;

            var photo = ctlr.CreateTireScanPhoto(e.Photo, MEASUREMENT_VEHICLE_IMAGE_ID);
            if (photo is not null)
            {
                measureProc.AddVehiclePhoto(photo);

                if (measureProc.Project is not null)
                    ctlr.InsertVehiclePhoto(measureProc.Project, photo, 0);
            }
        }

        
        /// <summary>
        /// Grabs a tire photo and lets the user retry, ignore or abort when grabbing fails
        /// </summary>
        protected virtual void StartGrabTirePhoto(ITireCameraDevice camera, MeasurementProcess measurementProcess)
        {
            ArgumentNullException.ThrowIfNull(measurementProcess, nameof(measurementProcess));

            // Loops until a grab succeeds or cancellation is requested. Once a cancel is
            // requested, errors are no longer shown and the loop ends at its condition; Abort
            // cancels the whole measurement process.
            while (!measurementProcess.IsCancellationRequested)
            {
                try
                {
                    Controller.Instance.GrabTirePhoto(camera);
                    return;
                }
                catch (Exception ex)
                {
                    if (!measurementProcess.IsCancellationRequested)
                    {
                        var result = FormMessageHandler.HandleError(ex, Core.Properties.ErrorStrings.FAILED_CAPTURE_RIM_IMAGE, MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Warning);
                        if (result == DialogResult.Abort)
                        {
                            measurementProcess.Cancel();
                            break;
                        }
                        else if (result == DialogResult.Ignore)
                        {
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blocks the tire grab task until the photo may be taken, and points a zoom camera at the
        /// measured object first.
        /// </summary>
        private void DelayTirePhotoGrabIfNecessary(ITireCameraDevice cameraDevice, MeasurementProcess measurementProcess)
        {
            var device = measurementProcess.MeasurementDevice;

            // For this device type, waits for MeasurementDone with HandsOffPictureDelay from the
            // camera settings.
            if (device is TssDevice)
                measurementProcess.WaitOnMeasureStatusChanged(EMeasureStatus.MeasurementDone, Properties.Camera.Default.HandsOffPictureDelay);

            var ccTiming = cameraDevice.PreferedTireCameraCaptureTiming;
            // Enabled camera lighting forces after-measurement timing, so a camera that prefers
            // WhileMeasuring still waits for MeasurementDone, unless the routine has already
            // changed the process timing from Default.
            if (cameraDevice is ITireCameraLightingDevice lightDev && lightDev.IsTireCameraLightingEnabled && (ccTiming != ECameraCaptureTiming.AfterMeasurement))
                ccTiming = ECameraCaptureTiming.AfterMeasurement;
            if ((ccTiming == ECameraCaptureTiming.AfterMeasurement) && (measurementProcess.TireCameraCaptureTiming == ETireCameraCaptureTiming.Default))
                // wait until measuring is finished
                measurementProcess.WaitOnMeasureStatusChanged(EMeasureStatus.MeasurementDone);

            if (measurementProcess.IsCancellationRequested)
                return;

            // Zoom cameras wait until measuring has ended or the process has a last object
            // position, checking for cancel on each pass.
            if (cameraDevice is IZoomTireCameraDevice camZoom)
            {
                // move camera to last object position during measurement
                while (!measurementProcess.WaitOnMeasureStatusChanged(EMeasureStatus.MeasurementDone) && !measurementProcess.HasLastObjectPosition)
                {
                    if (measurementProcess.IsCancellationRequested)
                        return;
                }

                float lensPos;
                if (measurementProcess.HasLastObjectPosition)
                {
                    lensPos = measurementProcess.LastObjectPosition;
                }
                else
                {
                    if (device is null)
                        throw new InvalidOperationException("Device is null");

                    lensPos = device.GetPosition();
                }

                // The lens goes to the last object position, or else to the device's current
                // position; NaN skips zooming.
                if (!float.IsNaN(lensPos))
                    camZoom.ZoomLensToPos(lensPos);
            }
        }

        /// <summary>
        /// A null status token is replaced by a new one, so in that case only the user's Abort can
        /// end the loop early. Abort cancels the token and returns null, Ignore returns null, and
        /// Retry grabs again.
        /// </summary>
        protected virtual TireScanPhoto? GrabVehiclePhoto(IVehicleCameraDevice camera, IMapProject vehicle, StatusToken? statusToken)
        {
            TireScanPhoto? photo = null;
            try
            {
                statusToken ??= new StatusToken();
                while (!statusToken.IsCancellationRequested)
                {
                    try
                    {
                        var ctlr = Controller.Instance;
                        var t = ctlr.GrabVehiclePhoto(camera);
                        photo = ctlr.CreateTireScanPhoto(t, MEASUREMENT_VEHICLE_IMAGE_ID);
                        break;
                    }
                    catch (Exception error)
                    {
                        // Once a cancel is requested, errors end the loop at its condition without
                        // a dialog, and null is returned.
                        if (!statusToken.IsCancellationRequested)
                        {
                            var result = FormMessageHandler.HandleError(error, Core.Properties.ErrorStrings.FAILED_TO_CAPTURE_VEHICLE_IMAGE, MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Warning);
                            if (result == DialogResult.Abort)
                            {
                                statusToken.Cancel();
                                break;
                            }
                            else if (result == DialogResult.Ignore)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Log(e, ELogType.ERROR);
                throw new Exception(Core.Properties.ErrorStrings.FAILED_TO_CAPTURE_VEHICLE_IMAGE + ":\n" + e.Message);
            }

            return photo;
        }

        /// <summary>
        /// Returns true when the device is connected, its emergency stop is released and it is
        /// referenced. A disconnected device throws; every other refusal cancels the status token
        /// and returns false.
        /// </summary>
        protected virtual bool PrepareMeasuringDevice(Device device, StatusToken? statusToken)
        {
            if (!device.IsConnected)
                throw new Exception("Device is not connected");

            statusToken = statusToken ?? new StatusToken();

            if (device is IEmergencyStopDevice emDevice && emDevice.IsEmergencyStopPushed)
            {
                Controller.Instance.SignalError(device);
                // The stop state is read again after the dialog closes; if it is still pushed, the
                // start is refused.
                GuiController.Instance.ShowEmergencyStopDlg(emDevice);

                if (emDevice.IsEmergencyStopPushed)
                {
                    statusToken.Cancel();
                    return false;
                }
            }

            // An unreferenced device needs a reference run. Only StsDevice skips the confirmation
            // question, and declining it cancels the start.
            if (!device.IsReferenced)
            {
                if (device is not StsDevice) // needs to be referenced by the user
                {
                    var dlgResult = FormMessageHandler.ShowMessageBox(
                        string.Format(Strings.StartReferenceQuestion, device.Serialnumber),
                        string.Format(Strings.StartReferenceQuestionTitle, device.Serialnumber),
                        MessageBoxButtons.OKCancel);
                    if (dlgResult != DialogResult.OK)
                    {
                        statusToken.Cancel();
                        return false;
                    }
                }

                statusToken.StatusText = Strings.StartReferenceQuestionTitle;
                // A cancel request during the blocking reference run aborts it through this
                // registration, which is disposed when the method returns.
                using var registration = statusToken.CancellationToken.Register(() => // call func on cancel request
                {
                    Controller.Instance.AbortReferenceRun(device);
                });

                Controller.Instance.DoReferenceRun(device);
                // Checked again because an aborted or failed reference run leaves the device
                // unreferenced.
                if (!device.IsReferenced)
                {
                    statusToken.Cancel();
                    return false;
                }
            }

            return true;
        }
    }
}
