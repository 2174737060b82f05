/*
 * Event handlers and helpers for the settings dialog, covering tire and vehicle cameras, the app
 * customer logo, the custom QR converter, the web API, sector limits, measurement and rounding
 * options, languages, licensing, the Milanix API and custom project and tire fields. Most handlers
 * pass the user's choice straight to `controller`, `guiController` or the static `GuiController`
 * and send failures to `GuiController.HandleErrors` or `FormMessageHandler.HandleError`, so one
 * failed action does not close the dialog. The form-level `restartRequired` flag is set by the
 * reset and display-language handlers. License changes can arrive on other threads and are
 * marshalled onto the UI thread before `UpdateLicenses` redraws the license section. The
 * custom-field handlers edit the bound lists `vehicleCustomFields` and `tireCustomFields`, and the
 * grids display those lists.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using LANNELIO;
using LANNELIO.Database;
using LANNELIO.Devices;
using DORVEZA.Devices;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Forms;
using Tirescan.Gui.Properties;
#pragma warning disable CA1416
#pragma warning disable S101

namespace Tirescan.Gui
{
    public partial class SettingsForm : DefaultDialogForm
    {
        /// <summary>
        /// Resets the tire webcam first, then preloads the configuration page with the current name
        /// and resolution. Both values are written back only on OK, so Cancel keeps the old name
        /// and resolution, although the reset has already run.
        /// </summary>
        private void btnChangeTireCam_Click(object sender, EventArgs e)
        {
            try
            {
                controller.ResetTireWebcam();
                using (var frm = new WebcamConfigurationPage())
                {
                    frm.SelectedCameraName = controller.TireWebcamName;
                    frm.Resolution = controller.TireWebcamResolution;
                    // The configuration page is owned by the main form, not by this settings
                    // dialog.
                    if (frm.ShowDialog(GuiController.Instance.MainForm) == DialogResult.OK)
                    {
                        controller.TireWebcamName = frm.SelectedCameraName;
                        controller.TireWebcamResolution = frm.Resolution;
                    }
                }
            }
            catch (Exception error)
            {
                GuiController.HandleErrors(error);
            }
        }

        /// <summary>
        /// An already open CameraControlPage whose camera matches (compared with ==) is brought to
        /// the front instead of opening a second page. A missing device raises a WarningException,
        /// and a device without a camera raises a plain Exception. Both reach
        /// FormMessageHandler.HandleError.
        /// </summary>
        private void bt_view_integrated_vehicle_camera_Click(object sender, EventArgs e)
        {
            try
            {
                IVehicleCameraDevice device = Controller.Instance.GetVehicleCameraDevice(true);
                if (device != null)
                {
                    var integratedCam = device.VehicleCamera ?? throw new Exception(Tirescan.Core.Properties.ErrorStrings.NO_CAMERA_AVAILABLE);
                    var cameraPage = GuiController.Instance.GetOpenedForms<CameraControlPage>().FirstOrDefault(view => view.GetCamera() == integratedCam);
                    if (cameraPage == null)
                    {
                        // `using var` disposes the page when this block ends, after ShowDialog has
                        // returned.
                        using var newPage = new CameraControlPage();
                        newPage.SetCamera(integratedCam);
                        newPage.Text = Tirescan.Gui.Properties.Strings.VehicleCamera;
                        GuiController.Instance.ShowDialog(newPage, this);
                    }
                    else
                    {
                        cameraPage.BringToFront();
                    }
                }
                else
                {
                    throw new WarningException(Tirescan.Gui.Properties.ErrorStrings.NO_VEHICLE_CAMERA_INSTALLED);
                }
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        /// <summary>
        /// A TscDevice has a left and a right tire camera, so the user first picks a position.
        /// Cancelling that dialog returns quietly with no error. Any other device has a single
        /// TireCamera. The page lookup and reuse then work as in the vehicle camera handler.
        /// </summary>
        private void bt_view_integrated_tire_camera_Click(object sender, EventArgs e)
        {
            try
            {
                var device = Controller.Instance.GetTireCameraDevice(true);
                if (device != null)
                {
                    ICamera installedCamera = null;
                    if (device is TscDevice tscDevice)
                    {
                        using var dlg = new ChooseTireCameraPositionDialog();
                        if (GuiController.Instance.ShowDialog(dlg) != DialogResult.OK)
                        {
                            return;
                        }

                        // A position that is neither left nor right leaves installedCamera null,
                        // and the null check below then reports it.
                        if (dlg.ChoosenPosition == ChooseTireCameraPositionDialog.ETireCameraPosition.left)
                        {
                            installedCamera = tscDevice.TireCameraLeft;
                        }
                        else if (dlg.ChoosenPosition == ChooseTireCameraPositionDialog.ETireCameraPosition.right)
                        {
                            installedCamera = tscDevice.TireCameraRight;
                        }
                    }
                    else
                    {
                        installedCamera = device.TireCamera;
                    }

                    // Null here covers both a device without a camera and a position that matched
                    // neither branch.
                    if (installedCamera == null)
                    {
                        throw new Exception(Tirescan.Core.Properties.ErrorStrings.NO_CAMERA_AVAILABLE);
                    }

                    var cameraPage = GuiController.Instance.GetOpenedForms<CameraControlPage>().FirstOrDefault(view => view.GetCamera() == installedCamera);
                    if (cameraPage == null)
                    {
                        using var newPage = new CameraControlPage();
                        newPage.SetCamera(installedCamera);
                        // The camera name in the title keeps the left and right camera pages
                        // apart.
                        newPage.Text = Tirescan.Gui.Properties.Strings.TireCamera + " " + installedCamera.Name;
                        GuiController.Instance.ShowDialog(newPage, this);
                    }
                    else
                    {
                        cameraPage.BringToFront();
                    }
                }
                else
                {
                    throw new WarningException(Tirescan.Gui.Properties.ErrorStrings.NO_TIRE_CAMERA_INSTALLED);
                }
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        /// <summary>
        /// Runs only after the user confirms with OK. Settings are reset to defaults and saved, the
        /// logo preview and the protocol controls are refreshed after the reset, a restart is
        /// flagged, and setting DialogResult closes the modal dialog with OK.
        /// </summary>
        private void btnResetDefault_Click(object sender, EventArgs e)
        {
            try
            {
                if (GuiController.ShowMessageBox(Tirescan.Gui.Properties.Strings.RestoreSettings, Tirescan.Gui.Properties.Strings.RestoreSettingsTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
                {
                    GuiController.Log("All settings will be resetted by user", ELogType.Warning);
                    GuiController.ResetDefaultSettings();
                    GuiController.SaveAllSettings(false);
                    // The returned task is not awaited here, and any error is handled inside
                    // UpdateAppCustomerLogoAsync.
                    UpdateAppCustomerLogoAsync();
                    protocolSettingsControl.UpdateProtocolCustomerLogo();
                    protocolSettingsControl.UpdateProtocolListKeys();
                    restartRequired = true;
                    DialogResult = DialogResult.OK;
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        /// <summary>
        /// CheckedChanged also fires when Checked is set from code, so a programmatic change also
        /// adds or removes the registry entry.
        /// </summary>
        private void CheckAutoStart_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (checkAutoStart.Checked)
                {
                    GuiController.AddAutoStartRegistry();
                }
                else
                {
                    GuiController.RemoveAutoStartRegistry();
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex, "Failed to change auto start");
            }
        }

        /// <summary>
        /// The file filter allows only .jpg, .jpeg and .png. The logo is set from the chosen path,
        /// and the preview is reloaded. Errors are reported through their message text only.
        /// </summary>
        private async void BtnBrowseAppCustomerLogo_Click(object sender, EventArgs e)
        {
            try
            {
                using var fileDlg = new OpenFileDialog();
                fileDlg.Filter = "Image files(*.jpg, *.jpeg, *.png) | *.jpg; *.jpeg; *.png;";
                if (fileDlg.ShowDialog(this) == DialogResult.OK)
                {
                    guiController.SetAppCustomerLogo(fileDlg.FileName);
                    await UpdateAppCustomerLogoAsync();
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex.Message);
            }
        }

        /// <summary>
        /// Passes null as the logo path, then reloads the preview so the picture box shows whatever
        /// GetAppCustomerLogoAsync now returns.
        /// </summary>
        private async void BtnRemoveAppCustomerLogo_Click(object sender, EventArgs e)
        {
            try
            {
                guiController.SetAppCustomerLogo(null);
                await UpdateAppCustomerLogoAsync();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        /// <summary>
        /// Requests the logo at twice the picture box size. For example, a 120×60 box asks for a
        /// 240×120 bitmap. Errors are caught here, so callers that do not await this task see no
        /// exception.
        /// </summary>
        private async Task UpdateAppCustomerLogoAsync()
        {
            try
            {
                var bitmap = await guiController.GetAppCustomerLogoAsync(new Size(
                    pbAppCustomerLogo.Width * 2,
                    pbAppCustomerLogo.Height * 2));
                pbAppCustomerLogo.Image = bitmap;
            }
            catch (Exception e)
            {
                GuiController.HandleErrors(e, "Error while opening customer image");
            }
        }

        private void linkGotoCustomInfoFields_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The false argument differs from the Milanix link, which passes true for the same
            // call.
            GotoAndHighlightControl(groupCustomPropertiesProject, false);
        }

        private void checkQrAlwaysFormatted_CheckedChanged(object sender, EventArgs e)
        {
            // Written to the controller at once, with no save step in this handler.
            guiController.QrIsAlwaysFormatted = checkQrAlwaysFormatted.Checked;
        }

        private void btnOpenDirectory_Click(object sender, EventArgs e)
        {
            try
            {
                // UseShellExecute must be true to open a directory path, because the shell picks
                // the handler. Without it, Process.Start treats the path as an executable.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
                {
                    FileName = GuiController.CustomQrConverterDirectory,
                    UseShellExecute = true
                });
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private void btnImportCustomConverter_Click(object sender, EventArgs e)
        {
            try
            {
                guiController.ShowImportCustomQrConverterDlg();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
            finally
            {
                // In finally, so the status labels refresh whether the import succeeded, failed or
                // was cancelled.
                UpdateCustomQrConverter();
            }
        }

        /// <summary>
        /// Uses Invoke, which blocks the calling thread until the UI thread has updated the labels.
        /// </summary>
        private void UpdateCustomQrConverter()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateCustomQrConverter));
                return;
            }

            bool qrConverterLoaded = guiController.IsCustomQrConverterLoaded;
            // The "loaded" label and its icon show together, and the "not loaded" label shows
            // otherwise. The import button is disabled once a converter is loaded.
            lblQrConverterLoaded.Visible = lblQrConverterLoadedIcon.Visible = qrConverterLoaded;
            lblQrConverterNotLoaded.Visible = !qrConverterLoaded;
            btnImportCustomConverter.Enabled = !qrConverterLoaded;
        }

        /// <summary>
        /// Handles Click, not CheckedChanged, so only user clicks start or stop the API. The
        /// Indeterminate state changes nothing. StartWebApi runs only if the API is not already
        /// running, while StopWebApi is called whenever the box is unchecked. UpdateGui sits
        /// outside the try, so it runs even after an error.
        /// </summary>
        private void checkWebApiEnabled_Click(object sender, EventArgs e)
        {
            try
            {
                if (checkWebApiEnabled.CheckState == CheckState.Checked)
                {
                    Tirescan.Core.Properties.Settings.Default.UseWebApi = true;
                    if (!guiController.IsWebApiRunning)
                    {
                        guiController.StartWebApi();
                    }
                }
                else if (checkWebApiEnabled.CheckState == CheckState.Unchecked)
                {
                    Tirescan.Core.Properties.Settings.Default.UseWebApi = false;
                    guiController.StopWebApi();
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
            UpdateGui();
        }

        private void btnWebApiOpenHelpPage_Click(object sender, EventArgs e)
        {
            try
            {
                guiController.ShowWebApiHelpPage();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private void checkWebApiAllowNetworkAccess_Click(object sender, EventArgs e)
        {
            try
            {
                // Applies the requested access, then reads the actual state back. If the change
                // did not take effect, the checkbox shows the real setting rather than the click.
                guiController.SetWebApiAccessibility(checkWebApiAllowNetworkAccess.Checked);
                checkWebApiAllowNetworkAccess.Checked = guiController.IsWebApiAccessable();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        /// <summary>
        /// Keeps begin at or below end. For example, with end at 10 and begin entered as 15, begin
        /// is clamped to 10. Setting Value raises ValueChanged again, but the condition is false
        /// the second time, so there is no loop.
        /// </summary>
        private void numSectorBegin_ValueChanged(object sender, EventArgs e)
        {
            if (numSectorBegin.Value > numSectorEnd.Value)
            {
                numSectorBegin.Value = numSectorEnd.Value;
            }
        }

        /// <summary>
        /// Mirror of the rule above: end can never drop below begin. With begin at 8 and end
        /// entered as 3, end becomes 8.
        /// </summary>
        private void numSectorEnd_ValueChanged(object sender, EventArgs e)
        {
            if (numSectorEnd.Value < numSectorBegin.Value)
            {
                numSectorEnd.Value = numSectorBegin.Value;
            }
        }

        private void btnEditParametersets_Click(object sender, EventArgs e)
        {
            try
            {
                GuiController.Instance.ShowParametersetDlg();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        /// <summary>
        /// Stores true when "take highest" is selected and false otherwise. The same rule applies
        /// to the shoulder setting below.
        /// </summary>
        private void radioTreadDepthTaker_CheckedChanged(object sender, EventArgs e)
        {
            MeasurementSettings.Default.TreadTakeHighestValue = radioTreadTakeHighestDepth.Checked;
        }

        private void radioShoulderDepthTaker_CheckedChanged(object sender, EventArgs e)
        {
            MeasurementSettings.Default.ShoulderTakeHighestValue = radioShoulderTakeHighestDepth.Checked;
        }

        /// <summary>
        /// The restart flag is set only when the index really changes, which is tracked in
        /// oldDisplayLanguageSelectedIndex. When output follows display, the index is copied, so
        /// both combo boxes must list the languages in the same order.
        /// </summary>
        private void cboDisplayLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (oldDisplayLanguageSelectedIndex != cboDisplayLanguage.SelectedIndex)
            {
                oldDisplayLanguageSelectedIndex = cboDisplayLanguage.SelectedIndex;
                restartRequired = true;
            }

            if (checkOutLanguageSameDisplayLanguage.Checked)
            {
                cboOutputLanguage.SelectedIndex = cboDisplayLanguage.SelectedIndex;
            }
        }

        /// <summary>
        /// Only tracks the last output index and does not require a restart.
        /// </summary>
        private void cboOutputLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (oldOutputLanguageSelectedIndex != cboOutputLanguage.SelectedIndex)
            {
                oldOutputLanguageSelectedIndex = cboOutputLanguage.SelectedIndex;
            }
        }

        /// <summary>
        /// Runs on both check and uncheck. It sets the output combo to the saved Language setting,
        /// not to the display combo's current selection. Setting SelectedValue can throw, and those
        /// errors are reported.
        /// </summary>
        private void CheckOutLanguageSameDisplayLanguage_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                cboOutputLanguage.SelectedValue = Tirescan.Gui.Properties.Settings.Default.Language;
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        private void btnAddLicense_Click(object sender, EventArgs e)
        {
            GuiController.Instance.ShowLicenseDlg();
        }

        /// <summary>
        /// After the user confirms, deactivation runs behind a waiting dialog. The captured flag
        /// becomes true only when DeactivateLicenseAsync returns true. Cancellation is swallowed
        /// silently. The follow-up in the second try runs even if deactivation failed, and
        /// HandleDeactivatedLicense returns early when a valid license is still present.
        /// </summary>
        private async void btnDeactivateLicense_Clicked(object sender, EventArgs e)
        {
            if (GuiController.ShowMessageBox(Tirescan.Gui.Properties.Strings.RemoveLicenseQ, "", MessageBoxButtons.OKCancel, MessageBoxIcon.Question)
                == DialogResult.OK)
            {
                // Deactivate License
                bool deactivated = false;
                try
                {
                    await WaitingForm.StartShowDialog(
                        Tirescan.Gui.Properties.Strings.DeactivatingLicense,
                        async () =>
                        {
                            if (await GuiController.Instance.DeactivateLicenseAsync())
                            {
                                deactivated = true;
                                LANNELIO.Logger.Log("License was deactivated by user.", ELogType.Info);
                            }
                        },
                        GuiController.Instance.MainForm);
                }
                catch (Exception ex) when (ex.IsOperationCanceledException())
                {
                    // empty
                }
                catch (Exception ex)
                {
                    GuiController.HandleErrors(ex);
                }

                // A separate try, so an error in the deactivation step does not skip this
                // follow-up.
                try
                {
                    HandleDeactivatedLicense();

                    if (deactivated)
                    {
                        // Re-checks the license only after a successful deactivation, with no
                        // cancellation and false as the second argument.
                        var result = await guiController.CheckLicenseAsync(CancellationToken.None, false);
                    }
                }
                catch (Exception ex)
                {
                    GuiController.HandleErrors(ex);
                }
            }
        }

        /// <summary>
        /// Offline counterpart of the online deactivation. HandleDeactivatedLicense runs afterwards
        /// whatever the dialog returned.
        /// </summary>
        private void btnDeactivateLicenseOffline_Clicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (guiController.ShowLicenseOfflineDeactivationDlg())
                {
                    LANNELIO.Logger.Log("License was deactivated offline by user.", ELogType.Info);
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }

            try
            {
                HandleDeactivatedLicense();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        /// <summary>
        /// Does nothing while a license is both available and valid. Otherwise settings are saved
        /// first, so they are not lost if the application closes. The OK button is relabelled to
        /// enter a new license and Cancel to close the application. ShowLicenseDlg is called only
        /// after OK, because || short-circuits. Cancel, or a license dialog returning false, closes
        /// the application.
        /// </summary>
        private void HandleDeactivatedLicense()
        {
            if (guiController.IsLicenseAvailable && guiController.IsLicenseValid)
            {
                return;
            }

            SaveSettings();

            if (GuiController.ShowMessageBox(LANNELIO.Database.Properties.Strings.LicenseDeactivated,
                string.Empty,
                MessageBoxButtons.OKCancel, MessageBoxIcon.Information,
                ButtonTexts.FromOkCancel(Tirescan.Gui.Properties.Strings.EnterNewLicense, Tirescan.Gui.Properties.Strings.CloseApplication)) != DialogResult.OK
                || !GuiController.Instance.ShowLicenseDlg())
            {
                GuiController.CloseApplication(false);
                return;
            }

            // Reads ServiceMode and discards the value, so only the getter's own effect matters
            // here.
            _ = guiController.ServiceMode;
        }

        /// <summary>
        /// BeginInvoke posts the update without making the calling thread wait. On the UI thread
        /// the update runs directly.
        /// </summary>
        private void BeginUpdateLicenses()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(BeginUpdateLicenses));
                return;
            }

            UpdateLicenses();
        }

        /// <summary>
        /// The add button shows only without a license, and the deactivate, offline and
        /// status-check controls only with one. Each module icon is a green check when licensed and
        /// a close icon when not.
        /// </summary>
        private void UpdateLicenses()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateLicenses));
                return;
            }

            bool isLicenseAvailable = GuiController.Instance.IsLicenseAvailable;

            btnAddLicense.Visible = !isLicenseAvailable;
            btnDeactivateLicense.Visible = btnDeactivateLicenseOffline.Visible = isLicenseAvailable;
            linkCheckLicenseStatus.Visible = isLicenseAvailable;

            pbExtendedModule.Image = guiController.ExtendedModuleLicensed ? Tirescan.Gui.Properties.Resources.Accept_16x16_green : Tirescan.Gui.Properties.Resources.Close_16x16;
            pbMobileModule.Image = guiController.MobileModuleLicensed ? Tirescan.Gui.Properties.Resources.Accept_16x16_green : Tirescan.Gui.Properties.Resources.Close_16x16;
            pbTbrModule.Image = guiController.TbrModuleLicensed ? Tirescan.Gui.Properties.Resources.Accept_16x16_green : Tirescan.Gui.Properties.Resources.Close_16x16;
            pbAnalysisModule.Image = guiController.AnalyseModuleLicensed ? Tirescan.Gui.Properties.Resources.Accept_16x16_green : Tirescan.Gui.Properties.Resources.Close_16x16;
            pbOcrModule.Image = guiController.OcrModuleLicensed ? Tirescan.Gui.Properties.Resources.Accept_16x16_green : Tirescan.Gui.Properties.Resources.Close_16x16;

            var state = guiController.GetLicenseState();
            var days = GuiController.Instance.GetLicenseExpiryDaysIncludeToday();
            // The days text is shown only when the state is not Expired and a day count exists.
            // For example, 5 days fills ExpiryDaysValid with 5. Otherwise the translated state is
            // shown.
            if (state != LicenseState.Expired && days != null)
            {
                lblLicenseState.Text = string.Format(Tirescan.Gui.Properties.Strings.ExpiryDaysValid, days.Value);
            }
            else
            {
                lblLicenseState.Text = Translator.TranslateLicenseState(state);
            }
        }

        /// <summary>
        /// License events can be raised on another thread. The handler re-posts itself with
        /// BeginInvoke so the raising thread does not wait, then queues the license and GUI
        /// refreshes and starts the OCR counter update.
        /// </summary>
        private void OnLicenseChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<object, EventArgs>((_sender, _e) => OnLicenseChanged(_sender, _e)), sender, e);
                return;
            }

            BeginUpdateLicenses();
            BeginUpdateGui();
            UpdateOcrUseCouterAsync();
        }

        private void btnShowLicenseKey_Click(object sender, EventArgs e)
        {
            // The key is shown only on demand, not when the form loads.
            txtLicenseKey.Text = guiController.GetLicenseKey();
        }

        /// <summary>
        /// The StatusToken lets the waiting dialog cancel the check. ThrowIfError turns an error
        /// result into an exception, which is reported below. Cancellation is swallowed.
        /// </summary>
        private async void linkCheckLicenseStatus_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                var localToken = new StatusToken(Tirescan.Gui.Properties.Strings.CheckLicense);
                await WaitingForm.StartShowDialog(localToken, async () =>
                {
                    (await guiController.CheckLicenseAsync(localToken.CancellationToken, true)).ThrowIfError();
                }, this);
            }
            catch (Exception ex) when (ex.IsOperationCanceledException())
            {
                // empty
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private void linkMilanixSettings_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            GotoAndHighlightControl(groupBoxAsa, true);
        }

        /// <summary>
        /// Starts the API only when it is neither connected nor connecting, and stops it when it is
        /// either. This avoids starting it twice or stopping an API that is not running.
        /// </summary>
        private void checkMilanixEnabled_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (checkMilanixEnabled.Checked)
                {
                    if (!guiController.IsMilanixApiConnected &&
                        !guiController.IsMilanixApiConnecting)
                    {
                        guiController.StartMilanixApi();
                    }
                }
                else
                {
                    if (guiController.IsMilanixApiConnected ||
                        guiController.IsMilanixApiConnecting)
                    {
                        guiController.StopMilanixApi();
                    }
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        /// <summary>
        /// Shared by both radio buttons. It also fires for the button being unchecked, and the
        /// setting follows whichever one is checked. If neither is checked, the setting is
        /// unchanged.
        /// </summary>
        private void RadioRound_CheckedChanged(object sender, EventArgs e)
        {
            if (radioRoundNormal.Checked)
            {
                Tirescan.Gui.Properties.Settings.Default.Rounding = ERoundType.round;
            }
            else if (radioRoundHalfSteps.Checked)
            {
                Tirescan.Gui.Properties.Settings.Default.Rounding = ERoundType.halfSteps;
            }
        }

        private void btnAddDefaultProjectCustomField_Click(object sender, EventArgs e)
        {
            try
            {
                // The helper adds the new field to the bound list, so the grid's last row is the
                // new one.
                if (ShowAddCustomTireDlg(vehicleCustomFields, Tirescan.Gui.Properties.Strings.AddCustomProjectField) == DialogResult.OK)
                {
                    // The last row, or -1 for an empty grid. On OK this is the row just added.
                    var rowIndex = gridCustomProjectInfos.Rows.Count - 1;
                    if (rowIndex > -1)
                    {
                        gridCustomProjectInfos.CurrentCell = gridCustomProjectInfos.Rows[rowIndex].Cells[0];
                    }
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private void btnAddDefaultTireCustomField_Click(object sender, EventArgs e)
        {
            try
            {
                // Same flow as the project field handler, but for the tire field list and grid.
                if (ShowAddCustomTireDlg(tireCustomFields, Tirescan.Gui.Properties.Strings.AddCustomTireField) == DialogResult.OK)
                {
                    var rowIndex = gridCustomTireInfos.Rows.Count - 1;
                    if (rowIndex > -1)
                    {
                        gridCustomTireInfos.CurrentCell = gridCustomTireInfos.Rows[rowIndex].Cells[0];
                    }
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        /// <summary>
        /// Loops so that a duplicate name shows a warning and reopens the same dialog instance. The
        /// name check uses ordinal, case-sensitive ==, so with "Color" present, "Color" is rejected
        /// but "color" is accepted. Cancel ends the loop and returns Cancel. If
        /// CreateEmptyCustomProperty returns null, nothing is added but OK is still returned.
        /// Exceptions other than InvalidOperationException propagate to the caller.
        /// </summary>
        private DialogResult ShowAddCustomTireDlg(BindingList<CustomPropertyTableViewModel> customPropertyList, string? title)
        {
            using var dlg = new CustomPropertyFieldDlg();
            if (title != null)
            {
                dlg.Text = title;
            }
            DialogResult res = DialogResult.None;
            while (true)
            {
                try
                {
                    res = guiController.ShowDialog(dlg);
                    if (res == DialogResult.OK)
                    {
                        if (customPropertyList.Any(customProp => customProp.PropertyName == dlg.CustomFieldName))
                        {
                            throw new InvalidOperationException(string.Format(Tirescan.Gui.Properties.ErrorStrings.FIELD_NAME_X_ALREADY_EXISTS, dlg.CustomFieldName));
                        }

                        if (dlg.CreateEmptyCustomProperty() is { } customProperty)
                        {
                            customPropertyList.Add(new CustomPropertyTableViewModel(customProperty, dlg.IsMandatoryField));
                        }
                    }
                    break;
                }
                catch (InvalidOperationException err)
                {
                    FormMessageHandler.HandleError(err, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            return res;
        }

        /// <summary>
        /// A negative index means no row is selected, and the handler does nothing. The name field
        /// is locked and the type stays the existing property's type, so no duplicate check is
        /// needed. On OK the view model is replaced at the same index, which keeps the list order,
        /// and that row is selected.
        /// </summary>
        private void btnEditDefaultProjectCustomField_Click(object sender, EventArgs e)
        {
            try
            {
                var rowIndex = GetSelectedIndexOfCustomVehicleField();
                if (rowIndex < 0)
                {
                    return;
                }

                var row = gridCustomProjectInfos.Rows[rowIndex].DataBoundItem as CustomPropertyTableViewModel;
                using var dlg = new CustomPropertyFieldDlg();
                dlg.Text = Tirescan.Gui.Properties.Strings.EditCustomProjectField;
                if (row != null)
                {
                    dlg.IsCustomFieldEditable = false;
                    dlg.CustomPropertyType = row.CustomProperty?.GetType();
                    dlg.LoadFromCustomProperty(row.CustomProperty!, row.IsMandatoryField);
                }

                var res = guiController.ShowDialog(dlg);
                if (res == DialogResult.OK)
                {
                    if (dlg.CreateEmptyCustomProperty() is { } customProperty)
                    {
                        // Remove followed by Insert at rowIndex puts the replacement exactly where
                        // the old entry was.
                        vehicleCustomFields.Remove(row);
                        vehicleCustomFields.Insert(rowIndex, new CustomPropertyTableViewModel(customProperty, dlg.IsMandatoryField));
                        gridCustomProjectInfos.Rows[rowIndex].Selected = true;
                    }
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }
    }
}
