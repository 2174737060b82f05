/*
 * Event handlers for the settings dialog cover several areas: the custom vehicle and tire field
 * grids, the tire autocomplete list, OCR and start-button options, the settings password, the
 * translation table, post-processing folders and tire-camera lighting. The two custom-field grids
 * are bound to the BindingLists vehicleCustomFields and tireCustomFields. Handlers change those
 * lists and then reselect a row, and each grid's SelectionChanged handler then enables or disables
 * its edit, delete and move buttons. Most handlers catch every exception and pass it to
 * GuiController.HandleErrors or FormMessageHandler.HandleError, so a failure shows an error
 * instead of closing the form. Radio-button handlers turn the checked option into an enum and
 * store it in Properties.Settings or on guiController.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using LANNELIO;
using LANNELIO.Database;
using LANNELIO.Devices;
using LANNELIO.Devices.Bsm;
using LANNELIO.Print;
using Newtonsoft.Json;
using QRCoder;
using Tirescan.Data;
using Tirescan.Forms;
using Tirescan.Gui.Properties;
using Tirescan.Ocr;
using Action = System.Action;
using ButtonTexts = Tirescan.Forms.ButtonTexts;
using Color = System.Drawing.Color;
using ConvertEventArgs = System.Windows.Forms.ConvertEventArgs;
using Environment = System.Environment;
using Font = System.Drawing.Font;
using FontFamily = System.Drawing.FontFamily;
using Size = System.Drawing.Size;

namespace Tirescan.Gui
{
    public partial class SettingsForm : DefaultDialogForm
    {
        /// <summary>
        /// Replaces the selected tire field with one built from the edit dialog, at the same index
        /// so the grid order stays the same. The field type is locked, so only the field's settings
        /// can change. Nothing changes when no row is selected, the dialog is not confirmed with
        /// OK, or the dialog builds no property.
        /// </summary>
        private void btnEditDefaultTireCustomField_Click(object sender, EventArgs e)
        {
            try
            {
                var selIndex = GetSelectedIndexOfCustomTireField();
                if (selIndex < 0)
                    return;

                var dataBoundItem = gridCustomTireInfos.Rows[selIndex].DataBoundItem as CustomPropertyTableViewModel;
                using var editDlg = new CustomPropertyFieldDlg {
                    Text = Strings.EditCustomTireField,
                };
                // Without a bound view model, the dialog opens with its default values and the
                // field type is not locked.
                if (dataBoundItem != null)
                {
                    editDlg.IsCustomFieldEditable = false;
                    editDlg.CustomPropertyType = dataBoundItem.CustomProperty?.GetType();
                    editDlg.LoadFromCustomProperty(dataBoundItem.CustomProperty, dataBoundItem.IsMandatoryField);
                }

                if (guiController.ShowDialog(editDlg) != DialogResult.OK)
                    return;

                var newCustomProp = editDlg.CreateEmptyCustomProperty();
                if (newCustomProp != null)
                {
                    // Remove then Insert at selIndex swaps the entry in place, and the BindingList
                    // updates the grid. The new row is then selected again so the edit button
                    // stays active.
                    tireCustomFields.Remove(dataBoundItem);
                    tireCustomFields.Insert(selIndex, new(newCustomProp, editDlg.IsMandatoryField));
                    gridCustomTireInfos.Rows[selIndex].Selected = true;
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        /// <summary>
        /// Removes every selected vehicle field row and then selects a nearby row. curInd ends as
        /// the index of the last row processed. After removal, that index points at the row that
        /// moved up into its place. When the removed row was last, the index is clamped to the new
        /// last row: with 3 rows, deleting row 2 leaves RowCount 2, so row 1 is selected.
        /// </summary>
        private void btnDeleteDefaultCustomInfo_Click(object sender, EventArgs e)
        {
            try
            {
                var curInd = -1;
                foreach (DataGridViewRow row in gridCustomProjectInfos.SelectedRows)
                {
                    curInd = row.Index;
                    if (row.DataBoundItem is CustomPropertyTableViewModel dataItem)
                        vehicleCustomFields.Remove(dataItem);
                }

                // When the grid is empty after deletion, no row is selected, so SelectionChanged
                // disables the buttons.
                if (gridCustomProjectInfos.RowCount > 0)
                {
                    if (curInd < 0)
                        curInd = 0;
                    else if (curInd >= gridCustomProjectInfos.RowCount)
                        curInd = gridCustomProjectInfos.RowCount - 1;

                    gridCustomProjectInfos.Rows[curInd].Selected = true;
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        /// <summary>
        /// Removes the selected tire field rows. Unlike the vehicle handler, curInd is the row
        /// before the last one processed, so the selection moves up. Deleting row 3 selects row 2,
        /// and deleting row 0 gives -1, which is clamped to 0.
        /// </summary>
        private void btnDeleteDefaultTireCustomField_Click(object sender, EventArgs e)
        {
            try
            {
                var curInd = -1;
                foreach (DataGridViewRow row in gridCustomTireInfos.SelectedRows)
                {
                    curInd = row.Index - 1;
                    if (row.DataBoundItem is CustomPropertyTableViewModel dataItem)
                        tireCustomFields.Remove(dataItem);
                }

                if (gridCustomTireInfos.RowCount > 0)
                {
                    if (curInd < 0)
                        curInd = 0;
                    else if (curInd >= gridCustomTireInfos.RowCount)
                        curInd = gridCustomTireInfos.RowCount - 1;

                    gridCustomTireInfos.Rows[curInd].Selected = true;
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        /// <summary>
        /// Shared by the four move buttons. Moves the one selected item a single step inside the
        /// bound list, and the grid then shows the new order. Multi-selection or no selection does
        /// nothing. A move past either end is ignored: in a 3-item list, moving index 2 down gives
        /// 3, which fails newIndex &lt; list.Count.
        /// </summary>
        private void MoveUpDownSelectedCustomProperty(DataGridView grid, BindingList<CustomPropertyTableViewModel> list, bool up)
        {
            ArgumentNullException.ThrowIfNull(grid, nameof(grid));
            ArgumentNullException.ThrowIfNull(list, nameof(list));

            if (grid.SelectedRows.Count == 1)
            {
                var curIndex = grid.SelectedRows[0].Index;
                var newIndex = up ? curIndex - 1 : curIndex + 1;
                if (newIndex > -1 && newIndex < list.Count)
                {
                    // Removing the item and inserting it again moves it. The row at newIndex is
                    // then selected so the same item stays highlighted for repeated clicks.
                    var moveItem = list[curIndex];
                    list.RemoveAt(curIndex);
                    list.Insert(newIndex, moveItem);
                    grid.Rows[newIndex].Selected = true;
                }
            }
        }

        private void btnMoveUpDefaultCustomInfo_Click(object sender, EventArgs e)
        {
            MoveUpDownSelectedCustomProperty(gridCustomProjectInfos, vehicleCustomFields, true);
        }

        private void btnMoveUpDefaultTireCustomField_Click(object sender, EventArgs e)
        {
            MoveUpDownSelectedCustomProperty(gridCustomTireInfos, tireCustomFields, true);
        }

        private void btnMoveDownDefaultCustomInfo_Click(object sender, EventArgs e)
        {
            MoveUpDownSelectedCustomProperty(gridCustomProjectInfos, vehicleCustomFields, false);
        }

        private void btnMoveDownDefaultTireCustomField_Click(object sender, EventArgs e)
        {
            MoveUpDownSelectedCustomProperty(gridCustomTireInfos, tireCustomFields, false);
        }

        /// <summary>
        /// Returns the index of the first selected row found in SelectedRows, or -1 when none is
        /// selected. Callers treat -1 as the disabled state.
        /// </summary>
        private int GetSelectedIndexOfCustomVehicleField()
        {
            foreach (DataGridViewRow row in gridCustomProjectInfos.SelectedRows)
            {
                if (row.Selected)
                    return row.Index;
            }

            return -1;
        }

        private int GetSelectedIndexOfCustomTireField()
        {
            foreach (DataGridViewRow row in gridCustomTireInfos.SelectedRows)
            {
                if (row.Selected)
                    return row.Index;
            }
            return -1;
        }

        /// <summary>
        /// Enables the buttons to match the selected position. Edit and delete need any selection.
        /// Move up needs an index above 0, and move down needs one below the last. With 3 fields,
        /// index 0 disables only move up and index 2 disables only move down.
        /// </summary>
        private void gridCustomProjectInfos_SelectionChanged(object sender, EventArgs e)
        {
            var ind = GetSelectedIndexOfCustomVehicleField();
            btnEditDefaultProjectCustomField.Enabled = ind > -1;
            btnDeleteDefaultProjectCustomField.Enabled = ind > -1;
            btnMoveUpDefaultProjectCustomField.Enabled = ind > 0;
            btnMoveDownDefaultProjectCustomField.Enabled = ind > -1 && ind < vehicleCustomFields.Count - 1;
        }
    
        private void gridCustomTireInfos_SelectionChanged(object sender, EventArgs e)
        {
            var ind = GetSelectedIndexOfCustomTireField();
            btnEditDefaultTireCustomField.Enabled = ind > -1;
            btnDeleteDefaultTireCustomField.Enabled = ind > -1;
            btnMoveUpDefaultTireCustomField.Enabled = ind > 0;
            btnMoveDownDefaultTireCustomField.Enabled = ind > -1 && ind < tireCustomFields.Count - 1;
        }

        /// <summary>
        /// Row and column index -1 mean a header cell was double-clicked. Only real cells open the
        /// editor, which runs the same code as the edit button.
        /// </summary>
        private void gridCustomProjectInfos_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
                btnEditDefaultProjectCustomField.PerformClick();
        }

        private void gridCustomTireInfos_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
                btnEditDefaultTireCustomField.PerformClick();
        }

        /// <summary>
        /// Shows string cells through the translation table. Only the displayed value changes, not
        /// the bound data. A translated cell is drawn in italic InfoBlue, with a selected colour
        /// brightened by a factor of 0.8, so translated text stands out from the stored text. The
        /// Font is built again from the current cell style on each formatting call.
        /// </summary>
        private void gridCustomProjectInfos_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.ColumnIndex > -1 && e.RowIndex > -1 && e.Value is string originalValue)
            {
                e.Value = TranslationTableHandler.Default.Translate(originalValue);
                if (!originalValue.Equals(e.Value) && e.CellStyle != null)
                {
                    e.CellStyle.ForeColor = Colors.InfoBlue;
                    e.CellStyle.SelectionForeColor = Colors.ChangeColorBrightness(Colors.InfoBlue, 0.8f);
                    e.CellStyle.Font = new Font(e.CellStyle.Font, FontStyle.Italic);
                }
            }
        }

        /// <summary>
        /// Same display translation and highlighting as the vehicle grid, applied to the tire field
        /// grid.
        /// </summary>
        private void gridCustomTireInfos_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.ColumnIndex > -1 && e.RowIndex > -1 && e.Value is string originalValue)
            {
                e.Value = TranslationTableHandler.Default.Translate(originalValue);
                if (!originalValue.Equals(e.Value) && e.CellStyle != null)
                {
                    e.CellStyle.ForeColor = Colors.InfoBlue;
                    e.CellStyle.SelectionForeColor = Colors.ChangeColorBrightness(Colors.InfoBlue, 0.8f);
                    e.CellStyle.Font = new Font(e.CellStyle.Font, FontStyle.Italic);
                }
            }
        }

        /// <summary>
        /// Runs only when the chosen index differs from the stored setting. It stores the new
        /// source, sets autocompleteListChanged, and starts a reload through the reload button.
        /// That reload's finally block sets autocompleteListChanged back to false.
        /// </summary>
        private void cboAutocompleteSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cboAutocompleteSource.SelectedIndex != Properties.Settings.Default.AutocompleteListSource)
            {
                autocompleteListChanged = true;
                Properties.Settings.Default.AutocompleteListSource = cboAutocompleteSource.SelectedIndex;
                btnReloadTireAutocomplete.PerformClick();
                UpdateGui();
            }
        }

        /// <summary>
        /// Opens the folder of the local autocomplete file in the shell. A missing file is first
        /// created from AutocompleteList_Template.csv in the program folder, so the user always
        /// finds a file to edit. A path without a directory part gives an empty folder name.
        /// </summary>
        private void btnOpenAutocompleteSourceFile_Click(object sender, EventArgs e)
        {
            try
            {
                var currPath = guiController.GetTireAutocompleteLocalFilePath();
                var folder = Path.GetDirectoryName(currPath) ?? String.Empty;
                if (!File.Exists(currPath))
                {
                    Directory.CreateDirectory(folder!);
                    File.Copy(Path.Combine(ApplicationPaths.GetProgramPath(), "AutocompleteList_Template.csv"), currPath);
                }

                // UseShellExecute lets a directory path open in the system file browser instead of
                // being started as a program.
                Process.Start(new ProcessStartInfo(folder) { UseShellExecute = true, });
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        /// <summary>
        /// Reloads the tire autocomplete list asynchronously. The button and source combo box are
        /// disabled while it runs so a second reload cannot start. The file info is read before and
        /// after the reload to decide which message to show.
        /// </summary>
        private async void btnReloadTireAutocomplete_Click(object sender, EventArgs e)
        {
            ArticleFileInfo oldArticleFileInfo = null, newArticleFileInfo = null;
            try
            {
                btnReloadTireAutocomplete.Enabled = false;
                cboAutocompleteSource.Enabled = false;
                lblTireArticleListStatus.Text = Strings.ListIsLoading;
                oldArticleFileInfo = guiController.GetCurrentTireArticleFileInfo();
                newArticleFileInfo = await guiController.UpdateTireAutocompleteListAsync(true, true);
            }
            catch (FileNotFoundException ex)
            {
                // A missing list file is reported as a warning, not as an error.
                GuiController.HandleErrors(new WarningException(ex.Message));
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
            finally
            {
                autocompleteListChanged = false;
                // The await can finish after the settings form has closed, so controls are
                // re-enabled only while the form still exists.
                if (!this.IsDisposed)
                {
                    btnReloadTireAutocomplete.Enabled = true;
                    cboAutocompleteSource.Enabled = true;
                }

                UpdateTireArticleListStatus();
            }

            // A message appears only when the reload returned file info, which is not the case
            // after an exception. Info that differs from the earlier info reports the list as
            // updated; equal info reports that no update was needed.
            if (newArticleFileInfo != null)
            {
                var msg = oldArticleFileInfo != newArticleFileInfo
                    ? Strings.ListUpdated
                    : Strings.ListNoUpdateRequired;
                GuiController.ShowMessageBox(msg, Strings.ImportSuccessful, icon: MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Shows the entry count with thousands separators and the modification date, or a 'no list
        /// loaded' text when no article file info exists.
        /// </summary>
        private void UpdateTireArticleListStatus()
        {
            var curInfo = guiController.GetCurrentTireArticleFileInfo();
            if (curInfo != null) {
                lblTireArticleListStatus.Text = String.Format(Strings.X_Entries, curInfo.ArticleCount.ToString("n0"))
                    + " | " + String.Format(Strings.ModifiedOnX, curInfo.LastModifyDate);
            }
            else {
                lblTireArticleListStatus.Text = Strings.NoListLoaded;
            }
        }

        /// <summary>
        /// Checking the box runs the OCR license check. If that check returns false, the box is
        /// cleared again, so automatic OCR cannot be enabled without a valid license. Clearing the
        /// box is never checked.
        /// </summary>
        private void checkAutoOcrEnabled_Click(object sender, EventArgs e)
        {
            if (checkAutoOcrEnabled.Checked && !GuiController.Instance.CheckOcrLicenseState(true))
            {
                checkAutoOcrEnabled.Checked = false;
            }
        }

        private void linkGotoQrSettings_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.GotoAndHighlightControl(groupQrCodeReader);
        }
        
        /// <summary>
        /// Turns the checked start-button radio into a StartButtonBehavior. When none of the three
        /// is checked, the behavior is None.
        /// </summary>
        private void StartBtnBehavior_RadioBtns_Click(object sender, EventArgs e)
        {
            if (radioStartBtnFinishProject.Checked)
            {
                guiController.StartButtonBehavior = StartButtonBehavior.FinishProject;
            }
            else if (radioStartBtnFinishCreateProject.Checked)
            {
                guiController.StartButtonBehavior = StartButtonBehavior.FinishCreateProject;
            }
            else if (radioStartBtnFinishCreateProjectMeasure.Checked)
            {
                guiController.StartButtonBehavior = StartButtonBehavior.FinishCreateProjectMeasure;
            }
            else
            {
                guiController.StartButtonBehavior = StartButtonBehavior.None;
            }
        }

        /// <summary>
        /// Changes the settings password in two dialogs. The current password must be confirmed
        /// first, then a LoginDlg collects the new one. The new value is stored only when that
        /// dialog ends with OK.
        /// </summary>
        private void btnChangePassword_Click(object sender, EventArgs e)
        {
            try
            {
                if (!guiController.CheckSettingsPassword(Strings.SettingsPasswordEnterActualPassword,
                                                         Strings.SettingsPasswordConfirm,
                                                         Strings.Confirm))
                {
                    return;
                }

                using var newPwDlg = new LoginDlg();
                newPwDlg.Text = Strings.SettingsPasswordEnterNewTitle;
                newPwDlg.DescriptionText = Strings.SettingsPasswordEnterNew + ":";
                newPwDlg.OkButtonText = Strings.Change;
                string? enteredPw = null;
                // Every entry is accepted as correct. A non-empty password is encrypted with a
                // fixed key before it is kept. An empty entry gives null, which removes the stored
                // password when it is saved.
                newPwDlg.PasswordEntered += (s, ea) =>
                {
                    enteredPw = ea.EnteredPassword is ({ Length: > 0 })
                        ? ServerEncryption.EncryptTwoWay(ea.EnteredPassword, "<ENCRYPTION_KEY>")
                        : null;
                    ea.IsPasswordCorrect = true;
                };
                if (GuiController.Instance.ShowDialog(newPwDlg) != DialogResult.OK)
                    return;

                Properties.Settings.Default.AppPasswordEncrypted = enteredPw;
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        /// <summary>
        /// CheckedChanged fires for the radio being cleared as well as for the one being checked.
        /// The level comes from whichever radio is checked at that moment, and the method returns
        /// when none is. The setting, stored as an int, is written only when it changes.
        /// </summary>
        private void radioOcrVerification_CheckedChanged(object sender, EventArgs e)
        {
            VerificationUserLevel verMode;
            if (radioOcrNotShowResult.Checked)
                verMode = VerificationUserLevel.ShowNoResult;
            else if (radioOcrShowResultByLowPlausi.Checked)
                verMode = VerificationUserLevel.ShowResultIfLowPlausibility;
            else if (radioOcrAlwaysShowResult.Checked)
                verMode = VerificationUserLevel.ShowResult;
            else if (radioOcrVerifyResult.Checked)
                verMode = VerificationUserLevel.ShowResultAndVerify;
            else
                return;

            if ((int)verMode != Properties.Settings.Default.OcrVerificationLevel)
                Properties.Settings.Default.OcrVerificationLevel = (int)verMode;
        }

        /// <summary>
        /// Axlewise or FirstTire when their radio is checked; otherwise EveryTire. guiController is
        /// updated only when the mode differs.
        /// </summary>
        private void radioAutoOcr_CheckedChanged(object sender, EventArgs e)
        {
            AutoOcrCaptureMode ocrMode;
            if (radioAutoOcrAxlewise.Checked)
                ocrMode = AutoOcrCaptureMode.Axlewise;
            else if (radioAutoOcrOnlyOneTire.Checked)
                ocrMode = AutoOcrCaptureMode.FirstTire;
            else
                ocrMode = AutoOcrCaptureMode.EveryTire;

            if (ocrMode != guiController.AutoOcrMode)
                guiController.AutoOcrMode = ocrMode;
        }

        private void linkGotoOperatorPassword_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.GotoAndHighlightControl(groupOperatorPassword);
        }

        /// <summary>
        /// Opens the loaded customer extension's own settings page and passes this form's window
        /// handle. It does nothing when no extension is loaded or the extension has no settings
        /// page.
        /// </summary>
        private void btnExtensionOpenSettingsPage_Click(object? sender, EventArgs e)
        {
            try
            {
                if (guiController.IsCustomerExtensionLoaded && guiController.CustomerExtension.HasSettingsPage)
                    guiController.CustomerExtension.OnOpenExtensionSettingsPage(this.Handle);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        /// <summary>
        /// Saves the OCR label list to a JSON file whose default name includes today's date in
        /// yyyy-MM-dd form, such as "OCR Labels 2024-05-17.json". The save runs inside a
        /// WaitingForm. The action blocks on the save task with Wait and the status token, so a
        /// cancel stops the waiting with an OperationCanceledException, but the task itself is not
        /// cancelled.
        /// </summary>
        private async void btnSaveOcrLabelings_Click(object sender, EventArgs e)
        {
            try
            {
                using var saveDlg = new TsSaveFileDialog();
                saveDlg.FileName = "OCR Labels " + DateTime.Today.ToString("yyyy-MM-dd") + ".json";
                saveDlg.Filter = "JSON|*.json";
                if (saveDlg.ShowDialog(this) != DialogResult.OK)
                    return;

                var status = new StatusToken(Strings.CreatingList);
                await WaitingForm.StartShowDialog(status, new Action(() => guiController.SaveOcrLabelListAsync(saveDlg.FileName).Wait(status.CancellationToken)), this);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        /// <summary>
        /// The folder browser starts in the folder already entered when that path exists.
        /// Confirming the dialog writes the chosen folder to the text box, which also sets the
        /// change flag.
        /// </summary>
        private void btnBrowsePostProcessingDir_Click(object sender, EventArgs e)
        {
            try
            {
                using var browseDlg = new FolderBrowserDialog();
                if (Path.Exists(txtPostProcessingDirectory.Text))
                    browseDlg.InitialDirectory = txtPostProcessingDirectory.Text;

                if (browseDlg.ShowDialog(this) == DialogResult.OK)
                    txtPostProcessingDirectory.Text = browseDlg.SelectedPath;
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        private void linkOpenPostProcessingDir_LinkClicked(object? sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                GuiController.OpenDirectory(txtPostProcessingDirectory.Text);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        /// <summary>
        /// Sets postProcessingDirChanged on any edit, including one made by the browse button.
        /// </summary>
        private void txtPostProcessingDirectory_TextChanged(object sender, EventArgs e)
        {
            postProcessingDirChanged = true;
        }

        /// <summary>
        /// Keeps one translation table dialog at a time. An already open one is restored if
        /// minimized and brought to front, and no second dialog is created.
        /// </summary>
        private void btnOpenTranslationTable_Click(object sender, EventArgs e)
        {
            try
            {
                var dlg = guiController.GetOpenedDialogs<TranslationTableDlg>()?.FirstOrDefault();
                if (dlg == null)
                {
                    dlg = new TranslationTableDlg();
                    // The closing handler is attached before the dialog is shown. Closing with OK
                    // while a file path is set writes the table to that file and reads it back, so
                    // the handler uses the saved contents. Errors there are reported, not thrown.
                    dlg.FormClosing += (s, a) =>
                    {
                        try
                        {
                            if (dlg.DialogResult == DialogResult.OK && !String.IsNullOrEmpty(guiController.TranslationTableHandler.FilePath))
                            {
                                guiController.TranslationTableHandler.WriteFile();
                                guiController.TranslationTableHandler.ReadFile();
                            }
                        }
                        catch (Exception ex)
                        {
                            FormMessageHandler.HandleError(ex);
                        }
                    };
                    dlg.DataTable = guiController.TranslationTableHandler.TranslationTable;
                    guiController.ShowForm(dlg);
                }
                else
                {
                    if (dlg.WindowState == FormWindowState.Minimized)
                        dlg.WindowState = FormWindowState.Normal;

                    dlg.BringToFront();
                }
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        private void btnSetLicenseCheckTime_Click(object sender, EventArgs e)
        {
            try
            {
                // Accepts only exact hh:mm:ss text, such as 07:30:00. Text in any other form is
                // ignored without a message.
                if (TimeSpan.TryParseExact(txtLicenseCheckTime.Text, "hh\\:mm\\:ss", null, out var newTime))
                {
                    GuiController.Instance.SetLicenseCheckTime(newTime, "<LICENSE_CHECK_PASSWORD>");
                }
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        /// <summary>
        /// Turning on the mandatory article ID with no list loaded, or an empty list (a null info
        /// counts as 0 entries), shows a warning. The box stays checked.
        /// </summary>
        private void checkReqTireArticle_Click(object sender, EventArgs e)
        {
            if (checkReqTireArticle.Checked
                && (guiController.GetCurrentTireArticleFileInfo()?.ArticleCount ?? 0) == 0)
            {
                FormMessageHandler.ShowMessageBox(Strings.MandatoryArticleId_ListEmpty,
                    icon: MessageBoxIcon.Warning);
            }
        }

        private void linkGoToTireArticleList_LinkClicked(object? sender, LinkLabelLinkClickedEventArgs e)
        {
            this.GotoAndHighlightControl(groupTireAutocompleteList, false);
        }

        /// <summary>
        /// Acts only for the radio that became checked, so the unchecking event of the previous
        /// radio is ignored. An unknown sender returns without changing anything. The setting is
        /// written as an int only when it differs.
        /// </summary>
        private void radioUnplausibleValuesNotifications_CheckedChanged(object sender, EventArgs e)
        {
            if (sender is RadioButton { Checked: true } radioBtn)
            {
                EUnplausibleDepthsVerficationMode verMode = EUnplausibleDepthsVerficationMode.NoNotification;
                if (radioBtn == radioUnplausibleValuesNoNotify)
                    verMode = EUnplausibleDepthsVerficationMode.NoNotification;
                else if (radioBtn == radioUnplausibleValuesOnlyNotify)
                    verMode = EUnplausibleDepthsVerficationMode.OnlyNotification;
                else if (radioBtn == radioUnplausibleValuesVerify)
                    verMode = EUnplausibleDepthsVerficationMode.Verify;
                else
                    return;

                if ((int)verMode != Settings.Default.UnplausibleDepthsVerficationMode)
                    Settings.Default.UnplausibleDepthsVerficationMode = (int)verMode;
            }
        }

        /// <summary>
        /// The two checks give different messages: one when no device is connected, another when
        /// the connected device has no tire-camera lighting.
        /// </summary>
        private void btnOpenTCLightingSettings_Click(object? sender, EventArgs e)
        {
            try
            {
                if (controller.GetDevice() == null)
                    throw new InvalidOperationException(Strings.NoDeviceConnected);
                var device = controller.GetDevice() as ITireCameraLightingDevice ?? throw new InvalidOperationException(ErrorStrings.DEVICE_NOT_SUPPORT_LIGHTING);
                guiController.ShowLightingSettingsDlg(device, true, this);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        /// <summary>
        /// Checking the box tries to prepare the lighting before it is enabled. With no device, the
        /// user can open the device dialog; cancelling it, or still having no device afterwards,
        /// returns early. The lighting system is opened again, and then the "Off" and
        /// "DefaultBrightness" profiles are loaded 200 ms apart. If anything fails, the user can
        /// choose to enable lighting anyway.
        /// </summary>
        private async void checkTcLightingEnabled_Click(object? sender, EventArgs e)
        {
            try
            {
                if (checkTcLightingEnabled.Checked)
                {
                    bool keepLightingActivated = false;
                    // This finally block also runs on the early returns and on the
                    // WarningException for an unsupported device. In those cases it clears the
                    // checkbox, because keepLightingActivated is still false.
                    try
                    {
                        if (controller.GetDevice() == null)
                        {
                            if (FormMessageHandler.ShowMessageBox(ErrorStrings.NO_DEVICE_CONNECTED_OPEN_PAGE, String.Empty,
                                                                  buttons: MessageBoxButtons.OKCancel,
                                                                  icon: MessageBoxIcon.Warning) != DialogResult.OK)
                                return;
                            
                            guiController.ShowDeviceDlg();
                            if (controller.GetDevice() == null)
                                return;
                        }

                        var lightingDevice = controller.GetDevice() as ITireCameraLightingDevice ?? throw new WarningException(ErrorStrings.DEVICE_NOT_SUPPORT_LIGHTING);
                        try
                        {
                            // An open lighting system is closed first, so Open always starts from
                            // a closed state.
                            if (lightingDevice.TireCameraLightingSystem != null)
                            {
                                if (lightingDevice.TireCameraLightingSystem.IsOpen)
                                    lightingDevice.TireCameraLightingSystem.Close();

                                lightingDevice.TireCameraLightingSystem.Open();
                            }

                            await lightingDevice.TryLoadLightProfileAsync("Off");
                            await Task.Delay(200);
                            await lightingDevice.TryLoadLightProfileAsync("DefaultBrightness");
                            keepLightingActivated = true;
                        }
                        catch (Exception ex)
                        {
                            Logger.Log(ex, "Failed to enable lighting for tire camera device.");
                            // ButtonTexts.FromYesNo labels Yes as abort and No as enable anyway,
                            // so only a No answer keeps the lighting enabled.
                            keepLightingActivated = FormMessageHandler.ShowMessageBox(ErrorStrings.LIGHTING_CHECK_FAILED,
                                                                                    icon: MessageBoxIcon.Warning,
                                                                                    buttons: MessageBoxButtons.YesNo,
                                                                                    buttonTexts: ButtonTexts.FromYesNo(Strings.Abort, Strings.EnableAnyway)) == DialogResult.No;
                        }
                    }
                    finally
                    {
                        if (!keepLightingActivated)
                        {
                            checkTcLightingEnabled.Checked = false;
                        }
                    }
                }

                // The device flag follows the checkbox, and this is the only step that runs when
                // the box is cleared. Early returns above skip this step, so the device flag keeps
                // its previous value.
                if (controller.GetDevice() is ITireCameraLightingDevice device2)
                {
                    device2.IsTireCameraLightingEnabled = checkTcLightingEnabled.Checked;
                }
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }
    }
}
