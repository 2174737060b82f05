using LANNELIO;
using LANNELIO.Devices;
using LANNELIO.Devices.Cameras;
using System.Globalization;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;

using Rectangle = System.Drawing.Rectangle;
using Image = System.Drawing.Image;
using Graphics = System.Drawing.Graphics;
using Color = System.Drawing.Color;
using Tirescan.Data;
using System.Threading;
using LANNELIO.Print;
using LANNELIO.Print.V2;
using System.IO;

using ProtocolProperties = Tirescan.Data.Properties;
using LANNELIO.Algorithms;

namespace Tirescan.Core
{
    /// <summary> Hauptsteuereinheit für Tirescan.Core. Hier werden alle Objekte der Formen der Vermessung gespeichert </summary>
    public sealed partial class Controller : IDisposable
    {
        #region StaticMethods

        public void DoReferenceRun(Device device)
        {
            try
            {
                // The emergency stop is checked before IsReferencing is set, so a pushed stop
                // throws without marking the device as referencing. Devices that don't implement
                // IEmergencyStopDevice skip the check.
                if ((device as IEmergencyStopDevice) is IEmergencyStopDevice safety && safety.IsEmergencyStopPushed)
                {
                    throw new Exception(Tirescan.Core.Properties.Strings.EmergencyStopTriggered);
                }
                IsReferencing = true;
                device.Reference();
            }
            catch (Exception ex)
            {
                Log("Error while referencing", ex, ELogType.Error);
                // Rethrows after logging so the caller still sees the failure. The finally block
                // clears IsReferencing first.
                throw;
            }
            finally
            {
                // Runs on success, on an emergency stop and on a failed reference, so
                // IsReferencing never stays true after this method returns.
                IsReferencing = false;
            }
        }


        public bool AbortReferenceRun(Device device)
        {
            try
            {
                // Unlike DoReferenceRun, a failure here is logged and reported as false instead of
                // being thrown.
                return device.AbortReference();
            }
            catch (Exception ex)
            {
                Log("Error while aborting reference run", ex, ELogType.Error);
                return false;
            }
        }

        /// <summary>
        /// Gets the currently used project's tire layout or null if project is not using a tire layout.
        /// </summary>
        /// <returns></returns>
        public TireLayout GetCurrentTireLayout()
        {
            if (Project is TireMapProject project)
            {
                return project.GetTireLayout();
            }
            return null;
        }


        /// <summary>
        /// Aktuelle Scansequenzrichtung wird übernommen.
        /// </summary>
        public static void UpdateScanSequence(VehicleScanSequence sequence)
        {
            sequence?.UpdateSequence();
        }

        /// <summary>
        /// Computes a new scan sequence for the project.
        /// </summary>
        public static void UpdateScanSequence(TireMapProject project)
        {
            if (project == null)
            {
                return;
            }
            UpdateScanSequence(project.ScanSequence);
        }

        /// <summary>
        /// Aktuelle Scansequenzrichtung wird übernommen.
        /// </summary>
        public void UpdateCurrentScanSequence()
        {
            UpdateScanSequence(Project as TireMapProject);
        }

        /// <summary>
        /// Übersicht über den aktuellen Projekt lassen. <seealso cref="TireMapProject.GetTireLayout"/>
        /// </summary>
        /// <returns></returns>
        public TireMap[] ScanSequenceGetRemaining()
        {
            if (!(Project is TireMapProject project))
            {
                return null;
            }
            return project.ScanSequence.GetRemaining();
        }

        public ScanSequenceWay GetDefaultScanSequenceWayFromLayout(TireMapProject project)
        {
            // Custom tire projects and a null project get an empty way, so no default order is
            // applied.
            if (project == null || project is CustomTireProject)
            {
                return ScanSequenceWay.Empty;
            }

            if (DefaultLayoutScanSequenceWays != null && DefaultLayoutScanSequenceWays.Any())
            {
                if (DefaultLayoutScanSequenceWays.TryGetValue(project.GetTireLayout(), out ScanSequenceWay way))
                {
                    return way;
                }
                else
                {
                    // When the layout has no entry, the last entry in the dictionary is used. A
                    // copy is returned so the stored default way is never changed by the caller.
                    var way2 = DefaultLayoutScanSequenceWays.Last().Value;
                    return new ScanSequenceWay(way2.Direction, way2.DefaultStartLocation)
                    {
                        TwinPriority = way2.TwinPriority,
                    };
                }
            }
            // Fallback when no defaults are configured: clockwise, starting at the left front
            // tire.
            return new ScanSequenceWay(ESequenceDirection.Clockwise, ESequenceStartLocation.LeftFrontTire);
        }

        /// <summary>
        /// Gets the current scan sequence item.
        /// </summary>
        /// <returns></returns>
        public TireMap GetCurrentFromScanSequence()
        {
            if (Project is TireMapProject project)
            {
                return project.ScanSequence.GetCurrent();
            }
            return null;
        }

        public void ScanSequenceReset()
        {
            if (Project is TireMapProject project)
            {
                var way = GetDefaultScanSequenceWayFromLayout(project);
                project.SetScanSequenceWay(way);
            }
        }

        public bool ScanSequenceIsAtBegin()
        {
            // With no tire map project this returns false, so the sequence is never reported as at
            // its start.
            return Project is TireMapProject project && project.ScanSequence.IsAtBegin;
        }
        public bool ScanSequenceEndReached()
        {
            // With no tire map project the sequence counts as finished, which ends any loop that
            // waits for the end.
            return !(Project is TireMapProject project) || project.ScanSequence.EndReached;
        }

        public static bool AllMeasurementsCompleted(IMapProject project)
        {
            var maps = project.GetAllMapsAscending();

            // A custom project with no maps counts as not completed. Any other project with no
            // maps counts as completed, because no map is left unmeasured.
            if (!maps.Any() && project is CustomTireProject)
            {
                return false;
            }

            return !maps.Any(map =>
            {
                return map.MeasureStatus == EMeasurementStatus.NoMeasurement;
            });
        }
        public bool AllMeasurementsCompleted()
        {
            return AllMeasurementsCompleted(Project);
        }

        public static bool IsProjectCompleted(IMapProject project)
        {
            // Null and non tire map projects count as completed, so nothing waits on a measurement
            // they cannot have.
            if (project == null || !(typeof(TireMapProject).IsAssignableFrom(project.GetType())))
            {
                return true;
            }
            return AllMeasurementsCompleted(project);
        }

        public bool IsProjectCompleted()
        {
            return IsProjectCompleted(Project);
        }

        public void SkippEmptyTires()
        {
            if (!(Project is TireMapProject project))
            {
                return;
            }

            foreach (var tire in project.Tires)
            {
                if (tire.MeasureStatus == EMeasurementStatus.NoMeasurement)
                {
                    // Only an empty, unrated tire that still has no measurement is skipped. A tire
                    // whose data was entered is kept in the sequence even if it is empty.
                    if (tire.IsEmpty && !tire.IsRated)
                    {
                        if (tire is TireMap t && t.IsTireDataSpecified)
                        {
                            continue;
                        }
                        tire.MeasureStatus = EMeasurementStatus.Skipped;
                    }
                }
            }
        }

        public TireMap[] GetScanSequenceList()
        {
            if (!(Project is TireMapProject project))
            {
                // Returns an empty array rather than null, unlike ScanSequenceGetRemaining, so
                // callers can enumerate without a null check.
                return new TireMap[0];
            }
            return project.ScanSequence.SequenceList;
        }

        public void OnScanSequenceChanged(object sender, EventArgs e)
        {
            // Only events from the current project's sequence are handled. A stale sequence from
            // an earlier project is ignored.
            if (Project is TireMapProject project && project.ScanSequence == sender)
            {
                // Once the project is complete the selection is left unchanged, so the last tire
                // stays selected.
                if (!this.IsProjectCompleted())
                {
                    // after moving to next tire select tire (will remove selection mark on previous tire)
                    SelectedMap = GetCurrentFromScanSequence();
                }
                ScanSequenceChanged?.Invoke(sender, e);
            }
        }

        private void OnVehicleRatingChanged(object sender, EventArgs e)
        {
            VehicleRatingChanged?.Invoke(sender, new ProjectEventArgs(sender as IMapProject));
        }

        private void OnVehicleRatingParamsChanged(object sender, EventArgs e)
        {
            // Changed rating parameters invalidate the existing vehicle rating, so it is cleared
            // before listeners are told.
            ClearVehicleRating(sender as TireMapProject, true);
            RatingParameterChanged?.Invoke(sender, e);
        }

        private void OnTireLayoutChanged(object sender, EventArgs e)
        {
            TireLayoutChanged?.Invoke(sender, new ProjectEventArgs(sender as IMapProject));
        }

        public static bool GetTireTreadDepthOffset(BaseTireMap tire, out float treadDepthOffset, out float shouldDepthOffset)
        {
            SectorsMeasurePoint mpoint = GetSectorsMeasurePoint(tire);
            float tOffset = 0.0f;
            float sOffset = 0.0f;
            if (mpoint != null)
            {
                tOffset = mpoint.SectorParams.TreadOffset;
                sOffset = mpoint.SectorParams.ShoulderOffset;
            }

            treadDepthOffset = tOffset;
            shouldDepthOffset = sOffset;

            // Returns true if either offset is nonzero. For example, tread 0 and shoulder 0.5
            // gives true, and a missing measure point gives false with both offsets 0.
            return tOffset != 0 || sOffset != 0;
        }

        public ProtocolListEntry[] GetPrintoutListKeys()
        {
            return PrintProtocol.GetPrintoutListKeys();
        }

        public void SetPrintoutListKeys(ProtocolListEntry[] entries)
        {
            PrintProtocol.SetPrintoutListKeys(entries);
        }

        public void SetPrintoutCustomerLogo(string logoPath)
        {
            if (!string.IsNullOrEmpty(logoPath))
            {
                // The logo is copied to a fixed path and overwrites any earlier one. An empty path
                // deletes it instead. The printout is cleared either way so the next report picks
                // up the change.
                File.Copy(logoPath, Instance.PrintoutCustomerLogoPath, true);
            }
            else
            {
                File.Delete(Instance.PrintoutCustomerLogoPath);
            }
            protocolSettingsInitialized = false;
            ClearPrintout();
        }

        public bool IsPrintoutSupported(IMapProject project)
        {
            return PrintProtocol.IsPrintoutSupported(project);
        }

        public void UpdateProtocolSettings()
        {
            printProtocol.OkColor = Colors.GoodGreen;
            printProtocol.MarginalColor = Colors.MarginalYellow;
            printProtocol.CriticalColor = Colors.BadRed;
            printProtocol.PressureUnit = UnitPressure;
            printProtocol.ShownDecimalPlaces = (uint)ShownDecimalPlaces;
            printProtocol.CustomerAddress = ProtocolCustomerAddress;
            Image logo = null;

            if (File.Exists(PrintoutCustomerLogoPath))
            {
                // The file bitmap is copied and then disposed, so the logo file is not kept locked
                // by GDI+ and can be replaced or deleted later.
                using (var bitmap = new System.Drawing.Bitmap(PrintoutCustomerLogoPath))
                {
                    logo = new System.Drawing.Bitmap(bitmap);
                }
            }
            printProtocol.CustomerLogo = logo;

            printProtocol.AddCustomInfosToTable = Properties.Settings.Default.AddCustomInfosToProtocol;

            // Marks the settings as applied so CreateProtocol does not load them again. Changes
            // after this point need another explicit call; the address and logo setters reset the mark.
            protocolSettingsInitialized = true;
        }

        public void UpdateProtocol()
        {
            string printout = null;
            try
            {
                var project = Project;
                if (project != null)
                {
                    TireReportV2 protocol = CreateProtocol(project);
                    string outPath = printoutTempFile;
                    SavePrintout(protocol, outPath);

                    if (File.Exists(outPath))
                    {
                        printout = outPath;
                    }
                }
            }
            finally
            {
                // The finally block sets PrintoutFile to null whenever creating or saving fails,
                // or the output file is missing, so a stale path is never left in place.
                PrintoutFile = printout;
            }
        }

        public TireReportV2 CreateProtocol(IMapProject project)
        {
            // The lock serializes protocol creation with ClearPrintout, because both use the same
            // shared printProtocol instance.
            lock (lockPrintout)
            {
                if (!protocolSettingsInitialized)
                {
                    UpdateProtocolSettings();
                }

                DoActionWithOutputLanguage(() => printProtocol.CreateProtocol(project));

                // Returns the shared protocol object, which the next CreateProtocol call replaces.
                return printProtocol.Protocol;
            }
        }

        public void SavePrintout(TireReportV2 printout, string path)
        {
            if (printout == null || string.IsNullOrEmpty(path))
            {
                return;
            }

            DoActionWithOutputLanguage(() =>
            {
                printout.UpdateDocument();
                printout.SaveToPdf(path);
            });
        }

        public void SaveHtmlPrintout(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return;
            }

            if (Project is TireMapProject project)
            {
                var extension = Path.GetExtension(path);
                var filename = Path.GetFileNameWithoutExtension(path);
                var dir = Path.GetDirectoryName(path);
                TireReportV2 protocol = CreateProtocol(project);
                DoActionWithOutputLanguage(protocol.UpdateDocument);
                for (int i = 0; i < protocol.PageCount; i++)
                {
                    // The first page keeps the given name. Later pages get "_page" plus a 1-based
                    // number, for example report.html, report_page2.html, report_page3.html.
                    var pageExtension = i > 0 ? "_page" + (i + 1) : "";
                    var filePath = Path.Combine(dir, filename + pageExtension + extension);
                    protocol.SaveHTML(i, filePath);
                }
            }
        }

        /// <summary>
        /// Ausgabeaktion ausführen. Wenn die Ausgabesprache von der aktuellen Sprache abweicht,
        /// wird die Ausgabesprache in einem separaten temporären Thread aktiviert.
        /// </summary>
        /// <param name="action">Aktion, die ausgeführt werden soll.</param>
        public void DoActionWithOutputLanguage(Action action)
        {
            // Printouts draw text: on Mono on the main thread (see DoDrawingAction).
            if (InvokeRequired && Type.GetType("Mono.Runtime") != null)
            {
                DoDrawingAction(() => { DoActionWithOutputLanguage(action); return true; });
                return;
            }
            // Runs the action on a pool thread when the UI culture differs from OutputLanguage, so
            // the caller's own culture is never changed. Wait() blocks until the action finishes,
            // and an exception from it arrives wrapped in an AggregateException. Comparing against
            // CurrentUICulture alone means a mismatch that exists only in CurrentCulture runs
            // inline without switching.
            if (CultureInfo.CurrentUICulture != null && !CultureInfo.CurrentUICulture.Equals(OutputLanguage))
            {
                Task.Run(() =>
                {
                    // Both cultures are set because number and date formatting follow
                    // CurrentCulture while resource lookups follow CurrentUICulture.
                    CultureInfo.CurrentCulture = CultureInfo.CreateSpecificCulture(OutputLanguage.Name); // de: de-DE, whose region (PDF page size) Mono finds, as Windows does for de
                    CultureInfo.CurrentUICulture = OutputLanguage;
                    action();
                }).Wait();
            }
            else
            {
                action();
            }
        }

        public void SavePrintout(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return;
            }

            // Requires an earlier UpdateProtocol. This overload never builds the report itself.
            if (string.IsNullOrEmpty(PrintoutFile))
            {
                throw new Exception("Protocol not created");
            }

            File.Copy(PrintoutFile, path, true);

            // if there is custom html protocol we need to copy it too.
            var htmlPath = PrintoutFile + ".html";
            if (File.Exists(htmlPath))
            {
                File.Copy(htmlPath, path + ".html", true);
            }
        }

        public void ClearPrintout()
        {
            lock (lockPrintout)
            {
                printProtocol.ClearPrintout();
                PrintoutFile = null;
            }
        }

        public bool PrintPrintout(CancellationToken cancellation, bool showDialog = false)
        {
            // The path is read once into a local so a concurrent ClearPrintout cannot set it to
            // null between the check and the print.
            var path = PrintoutFile;
            if (string.IsNullOrEmpty(path))
            {
                // create for current projekt
                UpdateProtocol();
                path = PrintoutFile;
            }
            if (string.IsNullOrEmpty(path))
            {
                // Reached when there is no project or the PDF could not be written.
                throw new Exception(Tirescan.Core.Properties.ErrorStrings.FAILED_TO_CREATE_PRINTOUT);
            }
            return PrintController.PrintPdfWithDefaultPrinter(path, cancellation, showDialog);
        }

        public IVehicleCameraDevice GetVehicleCameraDevice(bool throwIfNoCameraAvailable = true)
        {
            // An enabled external camera takes precedence over the built-in camera of the device.
            if (UseExternalVehicleCamera)
            {
                return GetExternalVehicleCameraDevice(throwIfNoCameraAvailable);
            }
            if (GetDevice() is IVehicleCameraDevice camDev)
            {
                if (!camDev.HasVehicleCamera)
                {
                    if (!throwIfNoCameraAvailable)
                    {
                        return null;
                    }
                    throw new WarningException(Tirescan.Core.Properties.ErrorStrings.NO_CAMERA_BUILT_IN);
                }
                return camDev;
            }
            // A device without the camera interface returns null even when
            // throwIfNoCameraAvailable is true. The grab methods then throw NO_CAMERA_CONNECTED.
            return null;
        }

        public Image GrabVehiclePhoto()
        {
            return GrabVehiclePhoto(GetVehicleCameraDevice());
        }
        public Image GrabVehiclePhoto(IVehicleCameraDevice device)
        {
            if (device == null)
            {
                throw new WarningException(Tirescan.Core.Properties.ErrorStrings.NO_CAMERA_CONNECTED);
            }

            if (!device.HasVehicleCamera)
            {
                throw new WarningException(Tirescan.Core.Properties.ErrorStrings.NO_CAMERA_AVAILABLE);
            }

            // Listeners are notified before grabbing and again after a successful grab. A failed
            // grab returns null and raises no "grabbed" event.
            VehiclePhotoGrabbing?.Invoke(this, EventArgs.Empty);
            if (!device.GrabVehiclePhoto())
            {
                return null;
            }

            Image img = device.PopLastVehiclePhoto();
            VehiclePhotoGrabbed?.Invoke(this, new PhotoGrabbedEventArgs(img, device.VehicleCamera));
            return img;
        }

        public ITireCameraDevice GetTireCameraDevice(bool throwIfNoCameraAvailable = true)
        {
            if (UseExternalTireCamera)
            {
                return GetExternalTireCameraDevice(throwIfNoCameraAvailable);
            }
            if (GetDevice() is ITireCameraDevice camDev)
            {
                if (!camDev.HasTireCamera)
                {
                    if (!throwIfNoCameraAvailable)
                    {
                        return null;
                    }
                    throw new WarningException(Tirescan.Core.Properties.ErrorStrings.NO_CAMERA_BUILT_IN);
                }
                return camDev;
            }
            return null;
        }

        private IExternalCamera GetExternalTireCameraDevice(bool throwIfNoCameraAvailable = true)
        {
            // The webcam is created on first use and cached. ResetTireWebcam disposes it so the
            // next call reconnects with the current name and resolution.
            if (tireWebcam == null)
            {
                if (string.IsNullOrEmpty(TireWebcamName))
                {
                    if (!throwIfNoCameraAvailable)
                    {
                        return null;
                    }
                    throw new Exception("Tire camera is enabled but not set");
                }
                try
                {
                    var camera = new Webcam(TireWebcamName);
                    if (!camera.IsConnected)
                    {
                        camera.Connect();
                    }
                    // An empty resolution keeps the camera's default frame size.
                    if (!TireWebcamResolution.IsEmpty)
                    {
                        camera.SetFrameSize(TireWebcamResolution);
                    }
                    tireWebcam = new ExternalWebCamera(camera);
                }
                catch (Exception)
                {
                    if (throwIfNoCameraAvailable)
                    {
                        throw;
                    }
                    return null;
                }
            }
            return tireWebcam;
        }

        private IExternalCamera GetExternalVehicleCameraDevice(bool throwIfNoCameraAvailable = true)
        {
            // Same lazy creation and caching as for the tire webcam. ResetVehicleWebcam clears the
            // cache.
            if (vehicleWebcam == null)
            {
                if (string.IsNullOrEmpty(VehicleWebcamName))
                {
                    if (!throwIfNoCameraAvailable)
                    {
                        return null;
                    }
                    throw new Exception("Vehicle camera is enabled but not set");
                }
                try
                {
                    var camera = new Webcam(VehicleWebcamName);
                    if (!camera.IsConnected)
                    {
                        camera.Connect();
                    }
                    if (!VehicleWebcamResolution.IsEmpty)
                    {
                        camera.SetFrameSize(VehicleWebcamResolution);
                    }
                    vehicleWebcam = new ExternalWebCamera(camera);
                }
                catch (Exception)
                {
                    if (throwIfNoCameraAvailable)
                    {
                        throw;
                    }
                    return null;
                }
            }
            return vehicleWebcam;
        }

        public Image GrabTirePhoto()
        {
            return GrabTirePhoto(GetTireCameraDevice());
        }
        public Image GrabTirePhoto(ITireCameraDevice cameraDevice)
        {
            if (cameraDevice == null)
            {
                throw new WarningException(Tirescan.Core.Properties.ErrorStrings.NO_CAMERA_CONNECTED);
            }

            if (!cameraDevice.HasTireCamera)
            {
                throw new WarningException(Tirescan.Core.Properties.ErrorStrings.NO_CAMERA_BUILT_IN);
            }

            // Listeners are notified before grabbing and again after a successful grab. A failed
            // grab returns null and raises no "grabbed" event.
            TirePhotoGrabbing?.Invoke(this, EventArgs.Empty);
            if (!cameraDevice.GrabTirePhoto())
            {
                return null;
            }

            Image img = cameraDevice.PopLastTirePhoto();
            TirePhotoGrabbed?.Invoke(this, new PhotoGrabbedEventArgs(img, cameraDevice.TireCamera));
            return img;
        }

        public ImageTireFinderResult FindTireInImage(TireScanPhoto photo, CancellationToken cancellation)
        {
            if (photo == null)
            {
                return ImageTireFinderResult.Empty;
            }

            var finderResult = imageTireFinder.FindTireInImage(photo.Image, cancellation);

            if (finderResult.TireFound)
            {
                LANNELIO.Logger.Log($"Found tire in image ({photo.ImageID}) at {finderResult.TireImageArea}, is valid: {finderResult.IsValid}.", ELogType.Info);
            }
            else
            {
                LANNELIO.Logger.Log("No tire in image (" + photo.ImageID + ") found.", ELogType.Info);
            }

            // The finder's area is stored on the photo even when no tire was found, which replaces
            // any earlier area.
            TirePhotoOptions.SetTireArea(photo, finderResult.TireImageArea);

            return finderResult;
        }

        /// <summary>
        /// Cuts out the tire in the supplied photo and saves the tire area in its own field <see cref="TireScanPhoto.TireArea"/> and as a camera setting in <see cref="TireScanPhoto.LastCameraSettings"/>.
        /// </summary>
        /// <param name="photo">Tire photo.</param>
        /// <param name="tireArea">Image tire area. The tire area gets updated to fit the new image.</param>
        /// <param name="options">Additional options.</param>
        /// <returns>Returns <see langword="true"/> if the tire was successfully cropped.</returns>
        public bool CropTireInPhoto(TireScanPhoto photo, ref ImageTireArea tireArea, TireCropOptions options)
        {
            _ = photo ?? throw new ArgumentNullException(nameof(photo));
            _ = tireArea ?? throw new ArgumentNullException(nameof(tireArea));

            // An invalid area returns before anything is saved to the undo stack, so no empty undo
            // step is created.
            if (!tireArea.IsValid)
            {
                return false;
            }

            // The undo snapshot is taken before editing. If the cut-out then fails, the snapshot
            // stays on the stack.
            photo.SaveToUndoStack(Tirescan.Core.Properties.Strings.CropTireInImage);

            if (!ImageEditor.CutOutTireInPhoto(photo, ref tireArea, options))
            {
                return false;
            }

            TirePhotoOptions.SetTireArea(photo, tireArea);

            TirePhotoOptions.SetIsTireAreaCropped(photo, true);

            return true;
        }

        /// <summary>
        /// Blur the photo background outside of the specified <see cref="Rectangle"/> and updates the tire photo in the collection.
        /// </summary>
        /// <param name="tirePhoto">Tire photo to be processed.</param>
        /// <param name="tireArea">Area of the tire in the photo.</param>
        /// <param name="tintColor">Color that is mixed with the blurred areas of the photo.</param>
        /// <returns>Returns <see langword="true"/> if the blur was successful.</returns>
        public bool BlurTireBackgroundInPhoto(TireScanPhoto tirePhoto, Rectangle tireArea, Color tintColor)
        {
            _ = tirePhoto ?? throw new ArgumentNullException(nameof(tirePhoto));

            if (tireArea.IsEmpty)
            {
                return false;
            }

            try
            {
                var options = new TireBackgroundBlurOptions { TintColor = tintColor };
                // The blurred copy is disposed after it is drawn back onto the original image. The
                // photo keeps its own Image instance.
                using (var editedImage = ImageEditor.CreateBlurredTireBackground(tirePhoto.Image, tireArea, options))
                {
                    // The snapshot is taken after the blurred image is built but before the
                    // original is overwritten, so undo restores the unblurred photo.
                    tirePhoto.SaveToUndoStack(Tirescan.Core.Properties.Strings.BlurBackground);
                    using (var graphics = Graphics.FromImage(tirePhoto.Image))
                    {
                        // Overwrite original image with the tire area highlighted
                        graphics.DrawImage(editedImage, 0, 0, tirePhoto.Image.Width, tirePhoto.Image.Height);
                    }
                    TirePhotoOptions.SetIsTireAreaBlurred(tirePhoto, true);
                    tirePhoto.RaiseImageDataChanged();
                    return true;
                }
            }
            catch (Exception ex)
            {
                LANNELIO.Logger.Log(ex, "Failed to blur tire background in photo",  ELogType.Error);
                return false;
            }
        }

        /// <summary>
        /// Paints a mark at the supplied position in the tire area of the picture. Updates the tire photo in the collection.
        /// </summary>
        /// <param name="tirePhoto">Tire photo.</param>
        /// <param name="tireArea">Image tire area.</param>
        /// <returns><see langword="true"/> if the photo has been processed.</returns>
        public bool MarkTireInPhoto(TireScanPhoto tirePhoto, ImageTireArea tireArea)
        {
            _ = tirePhoto ?? throw new ArgumentNullException(nameof(tirePhoto));

            if (tireArea == null || !tireArea.IsValid)
            {
                return false;
            }

            try
            {
                Image markedImage = ImageEditor.CreateTireMark(tirePhoto.Image, tireArea);
                // The mark image is built first, so a failure there leaves the undo stack
                // unchanged.
                tirePhoto.SaveToUndoStack(Tirescan.Core.Properties.Strings.MarkTireInImage);
                using (var graphics = Graphics.FromImage(tirePhoto.Image))
                {
                    // Overwrite original image with the tire area highlighted
                    graphics.DrawImage(markedImage, 0, 0, tirePhoto.Image.Width, tirePhoto.Image.Height);
                }
                TirePhotoOptions.SetIsTireAreaMarked(tirePhoto, true);
                tirePhoto.RaiseImageDataChanged();
                return true;
            }
            catch
            {
                return false;
            }        
        }

        /// <summary>
        /// Searches the tire photo collection for the last photo associated with a tire.
        /// </summary>
        /// <param name="tire">Tire data.</param>
        /// <param name="imageId">Image id to search.</param>
        /// <returns>Index of the tire photo. -1 if no photo was found.</returns>
        /// <exception cref="ArgumentNullException"></exception>
        public int IndexOfTirePhotoById(BaseTireMap tire, string imageId)
        {
            if (tire == null)
            {
                throw new ArgumentNullException(nameof(tire));
            }
            return IndexOfPhotoById(tire.Pictures, imageId);
        }

        /// <summary>
        ///Searches the vehicle photo collection for the last photo associated with a vehicle.
        /// </summary>
        /// <param name="vehicle">Vehicle data.</param>
        /// <param name="imageId">Image id to search.</param>
        /// <returns>Index of the photo. -1 if no photo was found.</returns>
        /// <exception cref="ArgumentNullException"></exception>
        public int IndexOfVehiclePhotoById(IMapProject vehicle, string imageId)
        {
            if (vehicle == null)
            {
                throw new ArgumentNullException(nameof(vehicle));
            }
            return IndexOfPhotoById(vehicle.Pictures, imageId);
        }

        private int IndexOfPhotoById(ObservableCollection<TireScanPhoto> collection, string imageId)
        {
            if (collection == null)
            {
                throw new ArgumentNullException(nameof(collection));
            }

            // Returns the first match, so with duplicate ids the earliest index is found.
            for (int i = 0; i < collection.Count; i++)
            {
                if (collection[i].ImageID == imageId)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Added a tire photo to the given vehicle with the supplied index. Any previous tire photo with the same id gets overwritten.
        /// </summary>
        /// <param name="vehicle">Vehicle with the data.</param>
        /// <param name="photo">Image data to insert.</param>
        /// <param name="index">Index of the first insert.</param>
        /// <exception cref="ArgumentNullException"></exception>
        public void InsertVehiclePhoto(IMapProject vehicle, TireScanPhoto photo, int index)
        {
            if (vehicle == null)
            {
                throw new ArgumentNullException(nameof(vehicle));
            }
            InsertPhotoToCollection(vehicle.Pictures, photo, index);
        }

        /// <summary>
        /// Added a tire photo for the specified tire data with the supplied index in the list. Any previous tire photo with the same image id gets overwritten (normally should not happen).
        /// </summary>
        /// <param name="tire">Current tire.</param>
        /// <param name="photo">Image data to insert.</param>
        /// <param name="index">Index of the first insert.</param>
        /// <exception cref="ArgumentNullException"></exception>
        public void InsertTirePhoto(BaseTireMap tire, TireScanPhoto photo, int index)
        {
            _ = tire ?? throw new ArgumentNullException(nameof(tire));
            InsertPhotoToCollection(tire.Pictures, photo, index);
        }

        private void InsertPhotoToCollection(ObservableCollection<TireScanPhoto> collection, TireScanPhoto photo, int index)
        {
            if (collection == null)
            {
                throw new ArgumentNullException(nameof(collection));
            }

            // A null photo or a photo without an image is ignored silently.
            if (photo == null || photo.Image == null)
            {
                return;
            }

            // if a photo with same image guid exists, then remove the outdated version
            if (photo.ImageID != null)

            {
                // Iterates over a snapshot because removing items while enumerating an
                // ObservableCollection would throw. Null ids never count as duplicates.
                foreach (var otherPhoto in collection.ToArray())
                {
                    if (otherPhoto.ImageID != null && otherPhoto.ImageID == photo.ImageID)
                    {
                        collection.Remove(otherPhoto);
                    }
                }
            }

            // check index
            if (index < collection.Count)
            {
                collection.Insert(index, photo);
            }
            else
            {
                collection.Add(photo);
            }
        }

        /// <summary>
        /// Create a tire scan photo.
        /// </summary>
        /// <param name="image">Tire photo.</param>
        /// <param name="imageId">Customer id. If null or empty a default id.</param>
        /// <param name="imageUid">Internal camera image uid.</param>
        /// <returns>Returns an instance of <see cref="TireScanPhoto"/> or <see langword="null"/> if <paramref name="image"/> is <see langword="null"/>.</returns>
        [return: NotNullIfNotNull("image")]
        public TireScanPhoto CreateTireScanPhoto(Image image, string imageId = null, string imageUid = null)
        {
            if (image == null)
            {
                return null;
            }
            // The fallback id is a timestamp with milliseconds, for example
            // "2024-01-02_13:45:07.123". Its colons make it unsuitable as a file name.
            return new TireScanPhoto(string.IsNullOrEmpty(imageId) ? DateTime.Now.ToString("yyyy-MM-dd_HH:mm:ss.fff") : imageId, imageUid, image)
            {
#pragma warning disable CS0618
                SynchronizationContext = MainSynchronizationContext,
#pragma warning restore CS0618
            };
        }

        /// <summary>
        /// Removes a tire photo for the given tire at the specified index.
        /// </summary>
        /// <param name="tire">Tire data</param>
        /// <param name="index">Index of the vehicle photo.</param>
        /// <exception cref="ArgumentNullException"></exception>
        public void RemoveTirePhoto(IBaseMap tire, int index)
        {
            if (tire == null)
            {
                throw new ArgumentNullException(nameof(tire));
            }
            // RemoveAt throws ArgumentOutOfRangeException for an invalid index.
            tire.Pictures.RemoveAt(index);
        }

        /// <summary>
        /// Removes a tire photo for the given tire above the specified photo.
        /// </summary>
        /// <param name="tire">Tire data.</param>
        /// <param name="photo">Image to remove.</param>
        /// <exception cref="ArgumentNullException"></exception>
        public bool RemoveTirePhoto(IBaseMap tire, TireScanPhoto photo)
        {
            if (tire == null)
            {
                throw new ArgumentNullException(nameof(tire));
            }
            return tire.Pictures.Remove(photo);
        }

        /// <summary>
        /// Removes a vehicle photo for the given vehicle at the specified index.
        /// </summary>
        /// <param name="vehicle">Vehicle data.</param>
        /// <param name="index">Index of the vehicle photo.</param>
        /// <exception cref="ArgumentNullException"></exception>
        public void RemoveVehiclePhoto(IMapProject vehicle, int index)
        {
            if (vehicle == null)
            {
                throw new ArgumentNullException(nameof(vehicle));
            }
            vehicle.Pictures.RemoveAt(index);
        }

        /// <summary>
        /// Removes a vehicle photo above the vehicle data object lists for the given vehicle at the specified index.
        /// </summary>
        /// <param name="vehicle">Vehicle data.</param>
        /// <param name="photo">Image to remove.</param>
        /// <exception cref="ArgumentNullException"></exception>
        public bool RemoveVehiclePhoto(IMapProject vehicle, TireScanPhoto photo)
        {
            if (vehicle == null)
            {
                throw new ArgumentNullException(nameof(vehicle));
            }
            return vehicle.Pictures.Remove(photo);
        }

        /// <summary>
        /// Clears the collection of all tire photos and releases their resources.
        /// </summary>
        /// <param name="tire"></param>
        public void ClearTirePhotoes(BaseTireMap tire)
        {
            if (tire != null)
            {
                tire.Pictures.Clear();
            }
        }

        /// <summary>
        /// Clears the collection of all vehicle photos and releases their resources.
        /// </summary>
        /// <param name="vehicle"></param>
        public void ClearVehiclePhotoes(IMapProject vehicle)
        {
            if (vehicle != null)
            {
                vehicle.Pictures.Clear();
            }
        }

        public void ResetTireWebcam()
        {
            tireWebcam?.Dispose();
            tireWebcam = null;
        }

        public void ResetVehicleWebcam()
        {
            vehicleWebcam?.Dispose();
            vehicleWebcam = null;
        }

        public string CreateExportFilename(bool generateNameIfIdEmpty)
        {
            string ret = string.Empty;
            if (!string.IsNullOrEmpty(Project?.Id))
            {
                ret = Project.Id;
            }
            // A non-short-circuit & is used, which gives the same result here because both sides
            // are bool without side effects.
            if (string.IsNullOrEmpty(ret) & generateNameIfIdEmpty)
            {
                // For example "2024-01-02_13-45-07_AB_123" when the license plate is "AB 123".
                // With no license plate, the trailing "_" is trimmed below.
                ret = DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + "_";
                if (Project is TireMapProject tp)
                {
                    if (!string.IsNullOrWhiteSpace(tp.LicensePlate))
                    {
                        ret += tp.LicensePlate.Replace(' ', '_');
                    }
                }
            }

            // Removes the separator left by an empty license plate. Trailing underscores in an id
            // are removed as well.
            ret = ret.TrimEnd('_');
            ret = ret.Trim();

            return ret;
        }

        public void SetProjectCustomProperty(CustomPropertyBase customProperty)
        {
            SetProjectCustomProperty(Project, customProperty);
        }

        /// <summary>
        /// Adds a custom property to the supplied project.
        /// </summary>
        /// <param name="project">Proejct to add custom property.</param>
        /// <param name="customProperty"><see cref="CustomPropertyBase"/> instance.</param>
        public void SetProjectCustomProperty(IMapProject project, CustomPropertyBase customProperty)
        {
            if (project == null || customProperty == null)
            {
                return;
            }
            project.CustomProperties.Add(customProperty);

            // notify only for current project.
            if (project == Project)
            {
                ProjectCustomPropertyChanged?.Invoke(this, new CustomProjectPropertyEventArgs(project, customProperty));
                ClearPrintout();
            }
        }


        public void SetMapCustomProperty(IBaseMap map, CustomPropertyBase customProperty)
        {
            if (map == null || customProperty == null)
            {
                return;
            }
            map.CustomProperties.Add(customProperty);

            // notify events only for current project
            if (map.Project == Project)
            {
                MapCustomPropertyChanged?.Invoke(this, new CustomMapPropertyEventArgs(map, customProperty));
            }
        }

        private void OnProject_CustomPropertyCollectionChanged(object sender, EventArgs e)
        {
            // clear protocol to make sure it's up to date when needed
            ClearPrintout();
        }

        private void OnProjectCustomProperties_PropertyAdded(object sender, CustomPropertyEventArgs e)
        {
            ProjectCustomPropertyAdded?.Invoke(this, new CustomProjectPropertyEventArgs(sender as IMapProject, e.CustomProperty));
        }

        private void OnProjectCustomProperties_PropertyRemoved(object sender, CustomPropertyEventArgs e)
        {
            ProjectCustomPropertyRemoved?.Invoke(this, new CustomProjectPropertyEventArgs(sender as IMapProject, e.CustomProperty));
        }

        private void OnMap_CustomPropertyCollectionChanged(object sender, EventArgs e)
        {
            // clear protocol to make sure it's up to date when needed
            ClearPrintout();
        }

        private void OnMap_CustomPropertyAdded(object sender, CustomPropertyEventArgs e)
        {
            MapCustomPropertyAdded?.Invoke(this, new CustomMapPropertyEventArgs(sender as IBaseMap, e.CustomProperty));
        }

        private void OnMap_CustomPropertyRemoved(object sender, CustomPropertyEventArgs e)
        {
            MapCustomPropertyRemoved?.Invoke(this, new CustomMapPropertyEventArgs(sender as IBaseMap, e.CustomProperty));
        }

        #endregion
    }
}
