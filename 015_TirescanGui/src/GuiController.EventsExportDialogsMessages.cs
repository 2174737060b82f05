/*
 * Reacts to device, emergency-stop and project events for the GUI controller, offers firmware
 * updates, runs the export dialogs and shows messages and errors. Device events abort running
 * measurements, update the header and lighting, and start a firmware check off the GUI thread.
 * That check may hand the device to a modal updater, which removes the device and stops the device
 * listener, then restarts the listener afterwards. Project events reset the per-project order,
 * export and measurement state and notify CustomerExtension. Each export entry point builds a
 * title, default name, filter and per-map delegate and passes them to one of two save-dialog
 * helpers that run the export under a WaitingForm. Message and error boxes all end in
 * ShowMessageBox, which falls back to the main form as owner and marshals onto the GUI thread.
 */
using CyneRa.AwnClient;
using CyneRa.PelleRio.Exceptions;
using CyneRa.PelleRio.Interfaces;
using LANNELIO;
using LANNELIO.Database;
using LANNELIO.Devices;
using LANNELIO.Devices.Bsm;
using LANNELIO.Devices.Cameras;
using LANNELIO.Devices.FwUpdate;
using LANNELIO.Devices.Lighting;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Runtime;
using System.Security;
using System.Threading.Tasks;
using System.Windows.Forms;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Extension;
using Tirescan.Forms;
using Tirescan.Gui.Properties;
using VALMETIX;
using Controller = Tirescan.Core.Controller;

namespace Tirescan.Gui
{
    public sealed partial class GuiController : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Handles a change of an emergency stop's state. It aborts the active measurements of the
        /// reporting device, then shows or closes the emergency dialog when
        /// ShowEmergencyPushedPrompt is set. Events from senders that are not IEmergencyStopDevice
        /// are ignored entirely.
        /// </summary>
        private void OnEmergencyStopChanged(object sender, EmergencyEventArgs e)
        {
            var emergencyDevice = sender as IEmergencyStopDevice;
            if (emergencyDevice != null)
            {
                // Both a press and a release pass through here, so measurements are aborted on
                // either change of state.
                foreach (MeasurementProcess measurementProcess in controller.GetActiveMeasurementByDevice(sender as Device))
                {
                    // Each abort has its own try, so one measurement that fails to stop is logged
                    // and the loop still reaches the rest.
                    try
                    {
                        // Relies on the enum order: only states before PostProcessing are aborted,
                        // so a measurement already being post-processed keeps its data.
                        if (measurementProcess.MeasureStatus < EMeasureStatus.PostProcessing)
                        {
                            AbortMeasurement(measurementProcess);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(ex, "Error while stopping measurement.", ELogType.ERROR);
                    }
                }

                if (ShowEmergencyPushedPrompt)
                {
                    if (e.EmergencyPushed)
                    {
                        // BeginInvoke queues the dialog on the GUI thread and returns at once, so
                        // the device's event thread is not blocked while the dialog is up.
                        BeginInvokeOnGuiThread(() => ShowEmergencyStopDlg(emergencyDevice));
                    }
                    else
                    {
                        // On release the dialog is closed only if one is open and the device can
                        // be acknowledged by hardware or software; otherwise it stays open.
                        if (emergencyStopMsgOpen)
                        {
                            if (emergencyDevice.IsAcknowledgeableByHw || emergencyDevice.IsAcknowledgeableBySw)
                            {
                                BeginInvokeOnGuiThread(() => CloseEmergencyStopDlg());
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs before a connection is made. A device that uses Wi-Fi but cannot be reached over it
        /// makes the user switch to the device's network; any answer but Yes sets AbortConnecting
        /// and cancels the connect.
        /// </summary>
        private void OnDeviceConnecting(object sender, DeviceConnectingEventArgs e)
        {
            if (e.Device is IWifiDevice)
            {
                IWifiDevice wifiDevice = e.Device as IWifiDevice;
                if (wifiDevice.IsWifiUsed && !wifiDevice.IsWifiConnectable)
                {
                    // The serial number gets a leading space before it is put into the localized
                    // text.
                    if (ShowMessageBox(string.Format(Strings.ChangeToDeviceWifi, " " + e.Device.Serialnumber), Strings.ChangeToDeviceWifiTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    {
                        e.AbortConnecting = true;
                    }
                }
            }
        }

        /// <summary>
        /// Runs on both connect and disconnect of a device. It logs the change and, on connect,
        /// records device info, sets the header, warns about an unclean shutdown, sets up lighting
        /// and starts the update check. The server data is refreshed in both cases.
        /// </summary>
        private void OnDeviceConnectedChanged(object sender, DeviceEventArgs e)
        {
            if (e.Device == null) return;
            // Checked on every device event, not only for the device that changed: a last
            // measurement whose device is no longer connected is dropped.
            if (LastMeasurement != null && LastMeasurement.MeasurementDevice != null && !LastMeasurement.MeasurementDevice.IsConnected)
            {
                LastMeasurement = null;
            }
            string productType = e.Device.ProductType;
            string serialNumber = e.Device.Serialnumber;
            if (e.Device.IsConnected)
            {
                Log($"{productType} {serialNumber} device connected (HW: version {e.Device.HwVersion}, FW: version {e.Device.FmVersion}).", ELogType.INFO);
                LastConnectedDeviceInfo = new LinkedDeviceInfo(productType, serialNumber, e.Device.HwVersion, e.Device.FmVersion);
                // The header is set only when it differs from the product name, and the change is
                // queued on the GUI thread because this event may arrive on another thread.
                if (HeaderText != e.Device.ProductName)
                {
                    BeginInvokeOnGuiThread(() => SetHeaderTextAutomatic(e.Device.ProductName));
                }

                // Only stationary BSM systems are checked. The flag is cleared before the warning,
                // so a later connect does not report the same shutdown again.
                if (e.Device is BaseBsmDevice deviceBsm && deviceBsm.IsStationarySystem && deviceBsm.WasIncorrectlyClosed())
                {
                    deviceBsm.IgnoreIncorrectlyClosed();
                    Log(productType + " device (SN: " + serialNumber + ") was not correctly shutdowned.", ELogType.INFO);
                    ShowMessageBox(Strings.DeviceWasNotCorrectShutdowned, Strings.DeviceWasNotCorrectShutdownedTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                // Lighting is created only once per device: a device that already has a lighting
                // system keeps it across reconnects.
                if (e.Device is ITireCameraLightingDevice tireCameraLightning && tireCameraLightning.TireCameraLightingSystem == null)
                {
                    try
                    {
                        ILighting lighting = TireCameraLightingDeviceHelper.CreateDuoLightingByDevice(tireCameraLightning);
                        tireCameraLightning.TireCameraLightingSystem = lighting;
                        // The enable flag comes from the application settings, so lighting is
                        // attached but stays closed when the setting is off.
                        tireCameraLightning.IsTireCameraLightingEnabled = Settings.Default.UseTireCameraLighting;

                        // CreateDuoLightingByDevice may return null. The lighting is opened and
                        // given the "DefaultBrightness" profile only when it exists and is
                        // enabled.
                        if (tireCameraLightning.IsTireCameraLightingEnabled && lighting != null)
                        {
                            lighting.Open();
                            lighting.TryLoadLightProfile("DefaultBrightness");
                        }
                    }
                    catch (Exception ex)
                    {
                        // A lighting failure is only logged and does not stop the connect handling
                        // that follows.
                        Logger.Log(ex, "Failed to initialize device lighting.", ELogType.ERROR);
                    }
                }
                // CheckForDeviceUpdate is async void, so this call returns at once and the update
                // check runs on in the background.
                CheckForDeviceUpdate(e.Device);
            }
            else
            {
                Log(productType + " " + serialNumber + " device disconnected.", ELogType.INFO);
            }
            UpdateValmetixServerData();
        }

        /// <summary>
        /// Restarts the device listener after a device is removed, but only if it was running, so a
        /// stopped listener stays stopped.
        /// </summary>
        private void OnDeviceRemoved(object sender, DeviceEventArgs e)
        {
            Log(e.Device?.ProductType + " " + e.Device?.Serialnumber + " device removed.", ELogType.INFO);
            if (controller.IsDeviceListenerStarted)
            {
                controller.StopDeviceListening();
                controller.StartDeviceListening();
            }
        }

        /// <summary>
        /// Offers a firmware update once a device connects. The work runs off the GUI thread. Once
        /// the user declines, hideUpdatePopup suppresses later offers, as it does while an accepted
        /// update runs (the device is removed and found again). async void: exceptions are
        /// caught here and only logged, never shown.
        /// </summary>
        /// <summary>
        /// The main window has no status line: the text goes to the log.
        /// </summary>
        public void ShowStatusText(string text) => Log(text);

        public async void CheckForDeviceUpdate(Device device)
        {
            // Checked before any work, so once set nothing is searched or downloaded for later
            // connects.
            if (hideUpdatePopup) return;
            try
            {
                // The whole search runs on a pool thread. The dialogs inside are sent to the GUI
                // thread through InvokeOnGuiThread, which blocks this thread until the user
                // answers.
                await Task.Run(() =>
                {
                    // Reports the start and end of the network search through ShowStatusText,
                    // which only logs. The handler is subscribed for this check alone.
                    NetworkDeviceSearchChangeEventHandler HandlerDeviceSearchChange = (object sender, NetworkDeviceSearchChangedEventArgs ea) =>
                    {
                        if (ea.IsSearching)
                        {
                            ShowStatusText($@"{Strings.NetworkDeviceSearchStart}");
                        }
                        else
                        {
                            ShowStatusText($@"{Strings.NetworkDeviceSearchEnd}");
                        }
                    };

                    BsmFwController.DeviceSearchChange += HandlerDeviceSearchChange;
                    try
                    {
                        // Null means no firmware is known for this device, and then nothing is
                        // offered.
                        var deviceFbc = BsmFwController.GetFirmwareByDevice(device as BaseBsmDevice.FWVersionInformation);
                        if (deviceFbc != null)
                        {
                            List<FileFwInfoBsm> infoLists = BsmFwController.GetAvailableFirmwareByDevice(device as BaseBsmDevice);

                            // Compares the connected firmware with the first entry of the
                            // available list; only a lower device version leads to an offer.
                            if (device.FmVersion < infoLists[0].Version)
                            {
                                // With UseFWDownloader off, an outdated device is not offered an
                                // update here.
                                bool automaticFwDialog = MainForm.UseFWDownloader;
                                if (automaticFwDialog)
                                {
                                    // Asked once no waiting window (the connect's) is open: Mono's modal loop of one that
                                    // closed under the question never returned. Nor is the device list: an update started
                                    // under it removes the device it is connecting, and it stayed open.
                                    while ((bool)InvokeOnGuiThread((Func<bool>)(() => Application.OpenForms.OfType<WaitingForm>().Any() || Application.OpenForms.OfType<SelectDeviceDlg>().Any()))) Thread.Sleep(100);
                                    // Devices whose product name is "RDU2" build their signed
                                    // binary from the data file. The others use the signed product
                                    // file.
                                    if (device.ProductName == "RDU2")
                                    {
                                        // Extracts the signed package and then the converted
                                        // update image. The message shows the version taken from
                                        // that extracted image.
                                        SignedBinary signedFW = new SignedBinary(device.ProductType, device.HwVersion.Major, infoLists[0].Version.Major, null, infoLists[0].DataFile, infoLists[0].Channel);
                                        signedFW.ExtractFiles();
                                        STMUpdateFW updateRDU2FW = signedFW;
                                        updateRDU2FW.ExtractFiles();

                                        string updateFirmwareMessage = string.Format(Strings.DeviceIsOutdated, device.ProductName) + string.Format(" ({0} -> {1})", GuiController.GetFormattedVersion(device.FmVersion), GuiController.GetFormattedVersion(updateRDU2FW.Version)) + " " + Strings.AskToUpdateFirmware;
                                        string title = Strings.DeviceIsOutdatedTitle;
                                        // Asked on the GUI thread: Mono shows a message box on the calling thread,
                                        // which disables the open windows from there.
                                        if ((DialogResult)InvokeOnGuiThread((Func<DialogResult>)(() => MessageBox.Show(updateFirmwareMessage, title, MessageBoxButtons.YesNo, MessageBoxIcon.Warning))) == DialogResult.Yes)
                                        {
                                            // Set for the whole updater run, because the updater
                                            // removes the device and finding it again raises
                                            // another connect.
                                            hideUpdatePopup = true;
                                            StartBsmFirmwareUpdater((BaseBsmDevice)device, Path.Combine(updateRDU2FW.SoftwareFileDir, updateRDU2FW.File.ToString()));
                                            hideUpdatePopup = false;
                                        }
                                        else
                                        {
                                            hideUpdatePopup = true;
                                        }

                                        // The extracted files of both objects are removed once the
                                        // question is answered, whether or not the update ran.
                                        signedFW.RemoveFiles();
                                        updateRDU2FW.RemoveFiles();
                                    }
                                    else
                                    {
                                        SignedBinary signedFWBsm = new SignedBinary(device.ProductType, device.HwVersion.Major, infoLists[0].Version.Major, infoLists[0].SignedProductFile, null, infoLists[0].Channel);
                                        signedFWBsm.ExtractFiles();
                                        BSMUpdateFW updateBSMFW = signedFWBsm;
                                        updateBSMFW.ExtractFiles();
                                        // Here the version shown comes from the list entry, not
                                        // from the extracted image.
                                        string updateFirmwareMessageBsm = string.Format(Strings.DeviceIsOutdated, device.ProductName) + string.Format(" ({0} -> {1})", GuiController.GetFormattedVersion(device.FmVersion), GuiController.GetFormattedVersion(infoLists[0].Version)) + " " + Strings.AskToUpdateFirmware;
                                        string titleBsm = Strings.DeviceIsOutdatedTitle;

                                        if ((DialogResult)InvokeOnGuiThread((Func<DialogResult>)(() => MessageBox.Show(updateFirmwareMessageBsm, titleBsm, MessageBoxButtons.YesNo, MessageBoxIcon.Warning))) == DialogResult.Yes)
                                        {
                                            hideUpdatePopup = true;
                                            StartBsmFirmwareUpdater((BaseBsmDevice)device, Path.Combine(updateBSMFW.SoftwareFileDir, updateBSMFW.File.ToString()));
                                            hideUpdatePopup = false;
                                        }
                                        else
                                        {
                                            hideUpdatePopup = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Runs however the check ends, so the status handler is not left
                        // subscribed and a broadcast listener started by the search is stopped.
                        BsmFwController.DeviceSearchChange -= HandlerDeviceSearchChange;
                        if (BsmFwController.Running)
                        {
                            BsmFwController.StopBroadcastListener();
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                // Any failure in the check, including the pool task's, ends up here and is logged
                // at INFO level; the user sees nothing.
                Log("Error while checking for device update: " + ex.Message, ELogType.INFO);
            }

        }

        /// <summary>
        /// Shows the modal firmware updater for a BSM device. A path in updateFilePath is passed to
        /// the updater with useUpdateFile set to true; an empty path sets it to false.
        /// </summary>
        public void StartBsmFirmwareUpdater(BaseBsmDevice device, string updateFilePath = "")
        {
            // Called from a worker thread, the method re-enters itself on the GUI thread and
            // returns after that call has finished. The finally below does not run on this path;
            // the GUI-thread call runs its own.
            if (InvokeRequired)
            {
                InvokeOnGuiThread(() => StartBsmFirmwareUpdater(device, updateFilePath));
                return;
            }

            try
            {
                bool useUpdateFile = !string.IsNullOrEmpty(updateFilePath);
                // The updater reads service mode from a static, so it is copied before the form is
                // created.
                LANNELIO.Devices.FwUpdate.Program.ServiceMode = ServiceMode;
                ImageCredentials credentials = device.GetImageCreditials(BsmFwController.GetSecureStringFromString("<FW_IMAGE_PASSWORD>"));
                using (Form frm = LANNELIO.Devices.FwUpdate.Program.CreateUpdateForm(credentials.Address.Address.ToString(), credentials.Username, credentials.Password, updateFilePath, useUpdateFile))
                {
                    // Listening stops and the device is removed before the dialog opens, so the
                    // updater owns the connection while the device restarts.
                    controller.StopDeviceListening();
                    controller.RemoveDevice(device);
                    frm.StartPosition = FormStartPosition.CenterParent;
                    ShowDialog(frm, null);
                }

            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
            finally
            {
                // Listening is restarted even when the updater fails or throws, so the device can
                // be found again.
                controller.StartDeviceListening();
            }
        }

        /// <summary>
        /// Formats a version with 3 fields, or 4 in service mode, dropping trailing fields that are
        /// undefined (-1). Example: 2.5 with Build -1 outside service mode gives mode 3 then 2, so
        /// "2.5". In service mode, 1.2.3 with Revision -1 gives mode 4 then 3, so "1.2.3". Null
        /// gives "".
        /// </summary>
        public static string GetFormattedVersion(Version version)
        {
            if (version == null) return "";
            int mode = Instance.ServiceMode ? 4 : 3;
            if (mode == 4 && version.Revision == -1) mode = 3;
            if (mode == 3 && version.Build == -1) mode = 2;
            if (mode == 2 && version.Minor == -1) mode = 1;
            return version.ToString(mode);
        }

        /// <summary>
        /// Applies the application's custom properties to the incoming project and all its maps
        /// before the change completes. The extension is told the new project's type, UID and ID,
        /// with empty strings when there is no new project.
        /// </summary>
        private void OnProjectChanging(object sender, ProjectChangingEventArgs e)
        {
            IMapProject mapProject = e.NewProject;
            if (mapProject != null)
            {
                UpdateProjectByAppCustomProperties(mapProject);
                UpdateAllMapsByAppCustomProperties(mapProject);
            }
            CustomerExtension?.OnProjectChanging(mapProject?.ProjectType ?? String.Empty, mapProject?.Uid ?? String.Empty, mapProject?.Id ?? String.Empty);
        }

        /// <summary>
        /// Resets all per-project GUI state after the project has changed.
        /// </summary>
        private void OnProjectChanged(object sender, EventArgs e)
        {
            try
            {
                // An active order belongs to the old project, so it is dropped and listeners are
                // told the order list changed. A failure here is shown but does not stop the
                // resets below.
                if (IsOrderActive)
                {
                    activeOrder = null;
                    OrderListChanged?.Invoke(this, EventArgs.Empty);
                }
            }
            catch(Exception ex)
            {
                GuiController.HandleErrors(ex);
            }

            IMapProject project = controller.Project;
            UpdateInputFieldsPlausibility();
            // Clearing the exporter makes the next export build one for the new project.
            projectExporter = null;
            MandatoryFieldHandler = new MandatoryFieldHandler();
            LastMeasurement = null;
            // Auto-export starts again from the settings value for each project.
            ExportAfterAllMeasured = Settings.Default.ExportAfterAllMeasured;
            ResetAutotExportInfo();

            // The post-processing file is kept only if it is the new project's file, compared
            // case-insensitively. With no project, Equals(null) is false, so it is cleared.
            if (postProcessingManager.CurrentFile != null && !postProcessingManager.CurrentFile.FullName.Equals(project?.FilePath, StringComparison.CurrentCultureIgnoreCase))
            {
                postProcessingManager.CurrentFile = null;
            }

            try
            {
                // An open order in MilanixCurrentOrder is aborted with the ByProgram reason.
                // Failures are shown under their own error title.
                if (MilanixCurrentOrder != null)
                {
                    MilanixAbortOrder(Milanix.EAsaAbortReason.ByProgram);
                }
            }
            catch(Exception ex)
            {
                GuiController.HandleErrors(ex, ErrorStrings.MILANIX_ERROR_TITLE);
            }

            // Unlike OnProjectChanging, type and UID are passed as they are, so both are null when
            // there is no project.
            CustomerExtension?.OnProjectCreated(project?.ProjectType, project?.Uid);
        }

        /// <summary>
        /// A new project ID clears ExportAlreadyInitiated on the current exporter, so the next
        /// export for the new ID is not treated as already started.
        /// </summary>
        private void OnProjectIdChanged(object sender, EventArgs e)
        {
            TsProjectExporter exporter = GetCurrentProjectExporter();
            if (exporter != null) 
            {
                exporter.ExportAlreadyInitiated = false;
            }

            CustomerExtension?.OnIDChanged(controller.Project?.Id ?? string.Empty);
        }

        /// <summary>
        /// Auto-export states are reset unless a project exists and reports no changes. The export
        /// status event is raised in every case, with the original sender.
        /// </summary>
        private void OnProjectHasChangesChanged(object sender, EventArgs e)
        {
            IMapProject project = controller.Project;
            if (project == null || project.HasChanges != false)
            {
                ResetAutoExportStates();
            }
            ExportStatusChanged?.Invoke(sender, EventArgs.Empty);
        }

        private void OnTireRatingChanged(object sender, MapEventArgs e)
        {
            TireRatingChanged?.Invoke(sender, e);
        }

        /// <summary>
        /// Exports a non-empty tire as TST files through TstExportDlg, then offers to open the
        /// result. It returns the written paths, or null when the tire is null or empty, the dialog
        /// is cancelled, or the export throws.
        /// </summary>
        public string[] ShowExportTstMapDlg(BaseTireMap tire)
        {
            string[] filepaths = null;
            try
            {
                if (tire != null && !tire.IsEmpty)
                {
                    using (TstExportDlg exportDlg = new TstExportDlg(tire, Controller.Instance.Project as Data.TireMapProject))
                    {
                        if (ShowDialog(exportDlg) == System.Windows.Forms.DialogResult.OK)
                        {
                            filepaths = exportDlg.OutFilePaths;
                        }
                    }
                }

                // One file gets a question naming it. Several files get a single question, and Yes
                // opens each one.
                if (filepaths != null && filepaths.Length > 0)
                {
                    if (filepaths.Length == 1)
                    {
                        if (ShowMessageBox(string.Format(Strings.OpenExportedFileQ, Path.GetFileName(filepaths[0])), Strings.OpenExportedFileQTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            // UseShellExecute opens the file with the application the shell has
                            // registered for its type.
                            Process.Start(new ProcessStartInfo(filepaths[0]) { UseShellExecute = true });
                        }
                    }
                    else
                    {
                        if (ShowMessageBox(Strings.OpenAllExportedFilesQ, Strings.OpenAllExportedFilesQTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            foreach (var file in filepaths)
                            {
                                Process.Start(new ProcessStartInfo(file) { UseShellExecute = true });
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The text is passed as the caption of the error box. The paths are still returned
                // if only opening a file failed.
                GuiController.HandleErrors(ex, "Failed to export TriScanTire Mapping file");
            }
            return filepaths;
        }

        /// <summary>
        /// Asks for STL quality. It returns float.NaN when the dialog is cancelled, so callers must
        /// test with float.IsNaN and not with ==.
        /// </summary>
        public float ShowExportStlQualityDlg()
        {
            using (ExportStlDlg dlg = new ExportStlDlg())
            {
                if (ShowDialog(dlg) == DialogResult.OK)
                {
                    return dlg.Quality;
                }
            }
            return float.NaN;
        }

        /// <summary>
        /// Exports each map to its own STL file at the given quality. maps must be non-empty, since
        /// First() throws on an empty sequence before the helper's own check. With one map the
        /// default name is built for a single map.
        /// </summary>
        public async Task<string[]> ShowExportStlDlg(IEnumerable<RasteredMap> maps, float quality, string initFilepath = null)
        {
            bool allMaps = maps.Count() > 1;
            string title = string.Format(Strings.ExportAsXFile, "STL");
            string filename = controller.CreateDefaultName(maps.First(), !allMaps);
            string filter = "STL|*.stl";
            MapExportFunc exportFunc = delegate (IBaseMap map, string filepath, StatusToken token)
            {
                controller.ExportToSTL(filepath, (RasteredMap)map, quality);
                return true;
            };
            return await ShowSaveMultiFileExportDlg(maps, title, filename, filter, exportFunc, initFilepath);
        }

        /// <summary>
        /// Exports tread rating images. A non-null initFilepath replaces the default name after the
        /// "Rating_" prefix.
        /// </summary>
        public async Task<string[]> ShowExportTreadDepthImgDlg(IEnumerable<BaseTireMap> maps, string initFilepath = null)
        {
            bool allMaps = maps.Count() > 1;

            string title = Strings.Exporting;
            string filename = "Rating_" + (initFilepath ?? controller.CreateDefaultName(maps.First(), !allMaps));
            string filter = "JPEG|*.jpg|PNG|*.png";
            MapExportFunc exportFunc = delegate (IBaseMap map, string filepath, StatusToken token)
            {
                // The format follows the extension the user chose, compared case-sensitively. Any
                // other extension writes nothing and reports false for that map.
                switch (Path.GetExtension(filepath))
                {
                    case ".png":
                        {
                            Controller.Instance.ExportTreadRatingImage(filepath, map as BaseTireMap, System.Drawing.Imaging.ImageFormat.Png, Settings.Default.ShowInnerOuterSideOnExportImg);
                            break;
                        }
                    case ".jpg":
                        {
                            Controller.Instance.ExportTreadRatingImage(filepath, map as BaseTireMap, System.Drawing.Imaging.ImageFormat.Jpeg, Settings.Default.ShowInnerOuterSideOnExportImg);
                            break;
                        }
                    default:
                        {
                            return false;
                        }
                }
                return true;
            };
            return await ShowSaveMultiFileExportDlg(maps, title, filename, filter, exportFunc, initFilepath);
        }

        /// <summary>
        /// Exports false-colour images as PNG or JPEG, chosen by extension. Any other extension
        /// writes nothing but still reports true.
        /// </summary>
        public async Task<string[]> ShowExportFalseColorImgDlg(IEnumerable<RasteredMap> maps, string initFilepath = null)
        {
            bool allMaps = maps.Count() > 1;

            string title = Strings.Exporting;
            string filename = "FalseColor_" + (initFilepath ?? controller.CreateDefaultName(maps.First(), !allMaps));
            string filter = "JPEG|*.jpg|PNG|*.png";
            MapExportFunc exportFunc = delegate (IBaseMap map, string filepath, StatusToken token)
            {
                switch (Path.GetExtension(filepath))
                {
                    case ".png":
                        {
                            Controller.Instance.ExportMapColorImage(filepath, map as BaseTireMap, System.Drawing.Imaging.ImageFormat.Png);
                            break;
                        }
                    case ".jpg":
                        {
                            Controller.Instance.ExportMapColorImage(filepath, map as BaseTireMap, System.Drawing.Imaging.ImageFormat.Jpeg);
                            break;
                        }
                }
                return true;
            };
            return await ShowSaveMultiFileExportDlg(maps, title, filename, filter, exportFunc, initFilepath);
        }

        /// <summary>
        /// Computes each map's envelope and writes it as CSV through the raw-data exporter. The
        /// false argument is the same one the plain raw-data export passes.
        /// </summary>
        public async Task<string[]> ShowExportEnvelopeRawDataDlg(IEnumerable<RasteredMap> maps, string initFilepath = null)
        {
            bool allMaps = maps.Count() > 1;

            string title = Strings.Exporting + " " + Strings.Envelope;
            string filename = "Envelope_" + (initFilepath ?? controller.CreateDefaultName(maps.First(), !allMaps));
            string filter = "Spreadsheet Format|*.csv";
            MapExportFunc exportFunc = delegate (IBaseMap map, string filepath, StatusToken token)
            {
                controller.ExportRawdata(Controller.Instance.GetEnvelope((RasteredMap)map), filepath, false);
                return true;
            };
            return await ShowSaveMultiFileExportDlg(maps, title, filename, filter, exportFunc, initFilepath);
        }

        /// <summary>
        /// Writes each map's raw data as one CSV per map. The default name gets the "RawData_"
        /// prefix.
        /// </summary>
        public async Task<string[]> ShowExportRawDataDlg(IEnumerable<RasteredMap> maps, string initFilepath = null)
        {
            bool allMaps = maps.Count() > 1;

            string title = Strings.Exporting + " " + Strings.RawData;
            string filename = "RawData_" + (initFilepath ?? controller.CreateDefaultName(maps.First(), !allMaps));
            string filter = "Spreadsheet Format|*.csv";
            MapExportFunc exportFunc = delegate (IBaseMap map, string filepath, StatusToken token)
            {
                controller.ExportRawdata((RasteredMap)map, filepath, false);
                return true;
            };
            return await ShowSaveMultiFileExportDlg(maps, title, filename, filter, exportFunc, initFilepath);
        }

        /// <summary>
        /// Exports the tread contour at row y of one tire to a single CSV. The default name is
        /// always built from the tire, prefixed with "Contour_".
        /// </summary>
        public async Task<string> ShowExportTreadContourDlg(BaseTireMap tire, int y, string initFilepath = null)
        {
            string title = Strings.Exporting + " " + Tirescan.Core.Properties.Strings.Contour;
            string filename = "Contour_" + controller.CreateDefaultName(tire, true);
            string filter = "Spreadsheet Format|*.csv";
            MapExportFunc exportFunc = delegate (IBaseMap map, string filepath, StatusToken token)
            {
                controller.ExportTreadContour((RasteredMap)map, y, filepath);
                return true;
            };
            return await ShowSaveSingleFileExportDlg(tire, title, filename, filter, exportFunc, initFilepath);
        }

        /// <summary>
        /// Exports the user measuring points of each tire. Passing tires as
        /// IEnumerable&lt;RasteredMap&gt; relies on covariance, so BaseTireMap must derive from
        /// RasteredMap.
        /// </summary>
        public async Task<string[]> ShowExportUserMeasurePointDlg(IEnumerable<BaseTireMap> tires, string initFilepath = null)
        {
            bool allMaps = tires.Count() > 1;

            string title = Strings.Exporting + " " + Strings.MeasurePoints;
            string filename = "MeasuringPoints_" + controller.CreateDefaultName(tires.First(), !allMaps);
            string filter = "Spreadsheet Format|*.csv";
            MapExportFunc exportFunc = delegate (IBaseMap map, string filepath, StatusToken token)
            {
                controller.ExportUserMeasurePoints((BaseTireMap)map, filepath);
                return true;
            };
            return await ShowSaveMultiFileExportDlg(tires, title, filename, filter, exportFunc, initFilepath);
        }

        /// <summary>
        /// Shared by single-map exports. It returns null when map is null or the dialog is
        /// cancelled; otherwise it returns the path from ExportSingleMapFile. That export runs
        /// under a WaitingForm tied to token and owned by the main form.
        /// </summary>
        private async Task<string> ShowSaveSingleFileExportDlg(RasteredMap map, string title, string filename, string filter, MapExportFunc exportFunc, string initFilepath = null)
        {
            string file = null;
            if (map != null)
            {
                using (TsSaveFileDialog exportFileDialog = new TsSaveFileDialog())
                {
                    exportFileDialog.Title = title;
                    exportFileDialog.FileName = filename;
                    exportFileDialog.Filter = filter;

                    if (exportFileDialog.ShowDialog(this.MainForm) == DialogResult.OK)
                    {
                        StatusToken token = new StatusToken();
                        // The lambda assigns the outer file variable, so its value is read only
                        // after the awaited dialog has finished.
                        await WaitingForm.StartShowDialog(token, () => file = TsProjectExporter.ExportSingleMapFile(map, exportFileDialog.FileName, exportFunc, true, token), this.MainForm);
                    }
                }
            }
            return file;
        }

        /// <summary>
        /// Shared by multi-map exports. It returns an empty array, not null, when maps is null or
        /// empty or the dialog is cancelled. Otherwise it returns the paths from
        /// ExportMultipleMapFiles, starting from the chosen file name.
        /// </summary>
        private async Task<string[] > ShowSaveMultiFileExportDlg(IEnumerable<RasteredMap> maps, string title, string filename, string filter, MapExportFunc exportFunc, string initFilepath = null)
        {
            string[] files = new string[0];
            if (maps != null && maps.Any())
            {
                using (TsSaveFileDialog exportFileDialog = new TsSaveFileDialog())
                {
                    exportFileDialog.Title = title;
                    exportFileDialog.FileName = filename;
                    exportFileDialog.Filter = filter;

                    if (exportFileDialog.ShowDialog(this.MainForm) == DialogResult.OK)
                    {
                        StatusToken token = new StatusToken();
                        await WaitingForm.StartShowDialog(token, () => files = TsProjectExporter.ExportMultipleMapFiles(maps, exportFileDialog.FileName, exportFunc, true, token), this.MainForm);
                    }
                }
            }
            return files;
        }

        /// <summary>
        /// Joins the messages of an exception and every inner exception, one per line, outermost
        /// first. Example: outer "A" with inner "B" gives "A\nB". The trailing newline is trimmed,
        /// and null gives "".
        /// </summary>
        private static string ConcatInnerExceptions(Exception exception)
        {
            string msg = "";
            while (exception != null)
            {
                msg += exception.Message + "\n";
                exception = exception.InnerException;
            }
            msg = msg.TrimEnd('\n');
            return msg;
        }

        /// <summary>
        /// Walks down to the innermost exception that still has a message, flattening any
        /// AggregateException first. Example: a wrapper around an IOException with text returns the
        /// IOException. The walk stops at an exception whose inner exception has an empty message.
        /// Null returns null.
        /// </summary>
        private static Exception MakeReadableException(Exception ex)
        {
            if (ex != null)
            {
                Exception toThrowException = ex;
                while (true)
                {
                    if (toThrowException is AggregateException aggregate)
                    {
                        toThrowException = aggregate.Flatten();
                    }
                    if (toThrowException.InnerException != null && (!string.IsNullOrEmpty(toThrowException.InnerException.Message)))
                    {
                        toThrowException = toThrowException.InnerException;
                        continue;
                    }
                    break;
                }
                return toThrowException;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Adapts a message event to ShowMessageBox, keeping the given owner, buttons, icon and
        /// button texts.
        /// </summary>
        internal static DialogResult MessageHandler_MessageCallback(Form ownerForm, UserMessageEventArgs e)
        {
            return ShowMessageBox(ownerForm, e.Message, e.Title, e.Buttons, e.Icon, e.ButtonTexts);
        }

        /// <summary>
        /// Adapts an error event to HandleErrors with no pre-message, so the dialog text comes from
        /// the exception.
        /// </summary>
        internal static DialogResult MessageHandler_ErrorCallback(Form ownerForm, ErrorMessageEventArgs e)
        {
            return HandleErrors(ownerForm, e.Exception, e.Title, "", e.Buttons, e.Icon, e.ButtonTexts);
        }

        public static DialogResult ShowMessageBox(string message, string caption = "", MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.None, ButtonTexts buttonTexts = null)
        {
            return ShowMessageBox((Form)null, message, caption, buttons, icon, buttonTexts);
        }

        /// <summary>
        /// Shows a BigMessageBox and returns the user's choice. A null owner falls back to the main
        /// form once the controller is initialised. Off the GUI thread, the call re-enters itself
        /// there through InvokeOnGuiThread and waits for the result.
        /// </summary>
        public static DialogResult ShowMessageBox(System.Windows.Forms.Form owner, string message, string caption = "", MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.None, ButtonTexts buttonTexts = null)
        {
            if (owner == null && IsInitialised)
            {
                owner = Instance.MainForm;
            }
            if (owner != null && owner.InvokeRequired && IsInitialised)
            {
                return (DialogResult)Instance.InvokeOnGuiThread(() => ShowMessageBox(owner, message, caption, buttons, icon, buttonTexts));
            }
            else
            {
                return BigMessageBox.Show(owner, message, caption, buttons, icon, buttonTexts);
            }

        }

        /// <summary>
        /// Logs the text as an error, then shows it with the error icon by default.
        /// </summary>
        public static DialogResult HandleErrors(string exMsg, string caption = "", MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.Error, ButtonTexts buttonTexts = null) 
        {
            Controller.Log(exMsg, null, ELogType.ERROR);
            return ShowMessageBox(exMsg, caption, buttons, icon, buttonTexts);
        }

        public static DialogResult HandleErrors(Form owner, string exMsg, string caption = "", MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.Error, ButtonTexts buttonTexts = null) 
        {
            Controller.Log(exMsg, null, ELogType.ERROR);
            return ShowMessageBox(owner, exMsg, caption, buttons, icon, buttonTexts);
        }

        public static DialogResult HandleErrors(Exception ex,
                                      string caption = "", 
                                      string preMessage = "", 
                                      MessageBoxButtons buttons = MessageBoxButtons.OK, 
                                      MessageBoxIcon icon = MessageBoxIcon.Error,
                                      ButtonTexts buttonTexts = null)
        {
            return HandleErrors(null, ex, caption, preMessage, buttons, icon, buttonTexts);
        }

        /// <summary>
        /// Builds the error text from the innermost readable exception, logs it with the original
        /// exception and shows it. Cancellations only log at INFO level and return Cancel without a
        /// box.
        /// </summary>
        public static DialogResult HandleErrors(Form owner, 
                                              Exception ex,
                                              string caption = "",
                                              string preMessage = "",
                                              MessageBoxButtons buttons = MessageBoxButtons.OK, 
                                              MessageBoxIcon icon = MessageBoxIcon.Error,
                                              ButtonTexts buttonTexts = null)
        {
            string msg = string.Empty;
            // A TitleException supplies the caption only when the caller gave none.
            if (string.IsNullOrEmpty(caption) && ex is TitleException titleException)
            {
                caption = titleException.Title;
            }

            Exception toThrowException = MakeReadableException(ex);
            if (toThrowException != null)
            {
                msg = toThrowException.Message;
            }
            if (toThrowException is OperationCanceledException)
            {
                Logger.Log("A oparation was canceled by the user.", ELogType.INFO);
                return DialogResult.Cancel;
            }

            // The pre-message is glued on with no separator, so callers include their own spacing
            // or newline.
            if (!string.IsNullOrEmpty(preMessage))
            {
                msg = preMessage + msg;
            }

            // An out-of-memory error replaces the whole text, pre-message included, with the
            // localized message.
            if (toThrowException is OutOfMemoryException)
            {
                msg = Tirescan.Gui.Properties.ErrorStrings.OutOfMemory;
            }

            // A WarningException is shown with the warning icon, whatever icon the caller passed.
            if (toThrowException is WarningException)
            {
                icon = MessageBoxIcon.Warning;
            }

            Controller.Log(msg, ex, ELogType.ERROR);
            return ShowMessageBox(owner, msg.Trim(), caption, buttons, icon, buttonTexts);
        }

        /// <summary>
        /// Logs the joined message chain of the exception, together with the exception itself, at
        /// the given level.
        /// </summary>
        public static void Log(Exception ex, ELogType logType)
        {
            Controller.Log(ConcatInnerExceptions(ex), ex, logType);
        }

        public static void Log(Exception ex)
        {
            Log(ex, ELogType.ERROR);
        }

        public static void Log(string message, ELogType logType = ELogType.INFO)
        {
            Controller.Log(message, logType);
        }
    }
}
