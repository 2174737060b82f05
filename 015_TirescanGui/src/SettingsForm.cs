using LANNELIO;
using LANNELIO.Database;
using DORVEZA.Devices;
using QRCoder;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Windows.Forms;
using Tirescan.Core;
using Tirescan.Extension;
using Tirescan.Forms;
using Tirescan.Ocr;

namespace Tirescan.Gui
{
    public partial class SettingsForm : DefaultDialogForm
    {
        #region Properties

        #region Member Vars

        private Core.Controller controller;
        private GuiController guiController;
        private bool restartRequired;
        private bool autocompleteListChanged;
        private bool serviceTabInitialized;
        private bool parameterTabOpenNoteShown = false;
        private bool postProcessingDirChanged;

        private ProtocolSettingsControl protocolSettingsControl;
        private EExportDestType exportDestType;

        private const string SCHEME_FTP = "ftp://";
        private const string SCHEME_SFTP = "sftp://";
        #endregion

        #region constructors
#if SETTINGSFORM_PREVIOUS_VERSION // a repeat from another version of this form; the form built is in the other SettingsForm.*.cs files
        /// <summary>
        /// Chains to the parameterless constructor first, so the controls exist before the
        /// controller is stored and AppSettings is initialised with it.
        /// </summary>
        public SettingsForm(Core.Controller TsController, GuiController guiController) : this()
        {
            controller = TsController;
            this.guiController = guiController;
            // Runs after both controllers are assigned, so AppSettings sees the same controller
            // this form uses.
            AppSettings.Init(controller);
        }
#endif
        #endregion
        #endregion
        
        #region Methods
#if SETTINGSFORM_PREVIOUS_VERSION // a repeat from another version of this form; the form built is in the other SettingsForm.*.cs files

        #region Event Eaters
        #region btnAccept_Click
        private void btnAccept_Click(object sender, EventArgs e)
        {
            SaveSettings();
        }
        #endregion

        #region btnOk_Click
        /// <summary>
        /// Saves before hiding, so the dialog only closes once SaveSettings has run.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            SaveSettings();
            Hide();
        }
        #endregion

        #region btnCancel_Click
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Cancel does not save; it only puts back the last accepted autocomplete source and
            // minimum plausibility when the current entries fail validation.
            if (!ValidateAutocompleteUri()) 
            {
                //if not valid, don't change the selected index to another
                cboAutocompleteSource.SelectedIndexChanged -= CboAutocompleteSource_SelectedIndexChanged;
                // Cancel last index shanged
                cboAutocompleteSource.SelectedItem = GlobalSettingsGui.AutocompleteSource;
                cboAutocompleteSource.SelectedIndexChanged += CboAutocompleteSource_SelectedIndexChanged;
            }

            if (!ValidateTireSizeInputHelperUri())
            {
                //if not valid, don't change the selected index to another
                numMinPlausibility.ValueChanged -= NumMinPlausibility_ValueChanged;
                // Cancel last numMinPlausibility changed
                numMinPlausibility.Value = GlobalSettingsGui.TireSizeInputHelperMinPlausibility;
                numMinPlausibility.ValueChanged += NumMinPlausibility_ValueChanged;
            }

            Hide();
        }
        #endregion

        #region autocompleteSettings_OnSourceTypeChanged
        /// <summary>
        /// Enables the storage link only for the JSON source. For any other type string nothing
        /// changes, and both fields keep their previous state.
        /// </summary>
        private void OnSourceTypeChanged(object sender, string autocompleteType)
        {
            switch (autocompleteType)
            {
                case "JSON":
                    txtJSON_PermanentStorageLink.Enabled = true;
                    // SelectedItem is dereferenced here, so a source type of JSON or Local expects
                    // an item to be selected in the combo box.
                    txtJSON_DisplayName.Text = cboAutocompleteSource.SelectedItem.ToString();
                    break;
                case "ASA":
                    txtJSON_PermanentStorageLink.Enabled = false;
                    // The ASA source shows a translated caption rather than the combo text, with a
                    // fallback used when no translation exists.
                    txtJSON_DisplayName.Text = GlobalTranslation.GetTranslation("UIElement", "MilaNixCaption", "MilaNix");
                    break;
                case "Local":
                    txtJSON_PermanentStorageLink.Enabled = false;
                    txtJSON_DisplayName.Text = cboAutocompleteSource.SelectedItem.ToString();
                    break;
            }
        }
        #endregion

        #region autocompleteSettings_OnAutocompleteListUpdated
        /// <summary>
        /// Only raises a flag here; the list change itself is handled elsewhere when the flag is
        /// read.
        /// </summary>
        private void OnAutocompleteListUpdated(object sender, EventArgs e)
        {
            autocompleteListChanged = true;
        }
        #endregion

        #region panelShowWindowsStatus_Click
        private void panelShowWindowsStatus_Click(object sender, EventArgs e)
        {
            // Opens the Windows date and time control panel through the shell, built from the
            // WINDIR environment variable.
            string windir = Environment.GetEnvironmentVariable("WINDIR");
            Process prc = new Process();
            prc.StartInfo.UseShellExecute = true;
            prc.StartInfo.FileName = $"{windir}\\system32\\timedate.cpl";
            prc.Start();
        }
        #endregion

        #region panelShowWindowsStatus_MouseHover
        private void panelShowWindowsStatus_MouseHover(object sender, EventArgs e)
        {
            Mouse.OwnCursor = Mouse.Cursor.Hand;
        }
        #endregion

        #region panelShowWindowsStatus_MouseLeave
        private void panelShowWindowsStatus_MouseLeave(object sender, EventArgs e)
        {
            Mouse.OwnCursor = Mouse.Cursor.Default;
        }
        #endregion

        #region radioUseVehicleCam_CheckedChanged
        private void radioUseVehicleCam_CheckedChanged(object sender, EventArgs e)
        {
        }
        #endregion

        #region checkForbidMeasureMode_CheckedChanged
        private void checkForbidMeasureMode_CheckedChanged(object sender, EventArgs e)
        {
            // Forbidding measure mode forces the order list to show automatically and locks that
            // box, so it cannot be switched off while measure mode is forbidden.
            if (checkForbidMeasureMode.Checked)
                checkAutoShowUpOrderList.Checked = true;

            checkAutoShowUpOrderList.Enabled = !checkForbidMeasureMode.Checked;
            // Automatic label recognition is tied to measuring, so its group is disabled together
            // with measure mode.
            groupAutoOcr.Enabled = !checkForbidMeasureMode.Checked;
        }
        #endregion

        #region numSolidDistance_ValueChanged
        private void numSolidDistance_ValueChanged(object sender, EventArgs e)
        {
        }
        #endregion

        #region btnOpenSystemMenu_Click
        private void btnOpenSystemMenu_Click(object sender, EventArgs e)
        {
        }
        #endregion

        #region btnWebApiOpenHelpPage_Click
        private void btnWebApiOpenHelpPage_Click(object sender, EventArgs e)
        {
            try
            {
                // The help page is opened at a fixed local address and port, independent of the
                // port entered in numWebApiPort.
                var url = "http://localhost:7190/Swagger/index.html";
                Process.Start(new ProcessStartInfo { FileName = url, UseShellExecute = true });
            }
            catch (Exception ex)
            {
                // A failure to launch the browser is only logged; the user sees no message.
                Log.Error(ex);
            }
        }
        #endregion

        #region checkWebApiEnabled_CheckedChanged
        private void checkWebApiEnabled_CheckedChanged(object sender, EventArgs e)
        {
            // All Web API sub-settings follow the enable box, so network access, port and help
            // page can only be changed while the API is enabled.
            checkWebApiAllowNetworkAccess.Enabled = checkWebApiEnabled.Checked;
            lblWebApiPort.Enabled = checkWebApiEnabled.Checked;
            numWebApiPort.Enabled = checkWebApiEnabled.Checked;
            btnWebApiOpenHelpPage.Enabled = checkWebApiEnabled.Checked;
        }
        #endregion
        
        #region cboExportDestType_SelectedIndexChanged
        private void cboExportDestType_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshExportDestination();
        }
        #endregion
        #endregion

        #region Import License
        #region btnAddLicense_Click
        private void btnAddLicense_Click(object sender, EventArgs e)
        {
            // Old validation messages are cleared first, so only the outcome of this import is
            // shown.
            this.ClearValidationMessages();

            // Stays empty unless an import step reports an error; only a non-empty value leads to
            // the error box at the end.
            string importError = String.Empty;

            // Offline, the licence is imported from a file. Online, activation goes either through
            // the web service or through a JSON file saved for transfer.
            if (!GlobalLicense.IsOnline)
            {
                // #1141#note-8 TSMobile license file
                DialogResult dlgResultRENTELIOLicenseOption;
                TranslationForm frmRENTELIOLicenseOption;
                frmRENTELIOLicenseOption = new TranslationForm(GlobalLicense.CHOICE_MSG_CATEGORY, "ASK_EQ_TIRESCAN_LICENSE_FILE_OPTION", "[{0}]", "[{1}]");
                frmRENTELIOLicenseOption.SetButtonText(MessageBoxButtons.YesNo);

                dlgResultRENTELIOLicenseOption = frmRENTELIOLicenseOption.ShowDialog(TranslationFormManager.MessageType.Question, MessageBoxButtons.YesNo);
                // Yes chooses the mobile licence file and its assistant; No falls back to the
                // plain XML licence import.
                if (dlgResultRENTELIOLicenseOption == DialogResult.Yes)
                {
                    // The lambda fills the same importError variable through ref, so an assistant
                    // failure surfaces in the common error box below.
                    FileStreamLicense.ReplaceTireScanMobileLicenseFile(GlobalLicense.Instance, ref importError,
                        (string filepath) =>
                        {
                            // Start Assistant for import TSMobile XML-Licence-File
                            return GlobalLicense.OpenTireScanMobileLicenseAssistant(filepath, ref importError);
                        });
                }
                else
                {
                    // Import XML-Licence-File
                    importError = GlobalLicenseSettings.ImportLicense(this);
                }
            }
            else
            {
                // A fresh licence object is read, or created when none exists, to build the
                // activation request; GlobalLicense.Instance is not touched at this point.
                GlobalLicense license = new GlobalLicense(new GlobalLicenseSettings(Log.Logger));
                license.ReadOrCreate();
                License finalLicense = LicenseFileActivation.GenerateCursedLicense((License)license, GlobalLicense.Instance.customer);

                DialogResult dlgResult;
                TranslationForm frmTranslator;
                frmTranslator = new TranslationForm(GlobalLicense.CHOICE_MSG_CATEGORY, "ASK_ACTIVATION_ONLINE", "[{0}]", "[{1}]");
                frmTranslator.SetButtonText(MessageBoxButtons.YesNo);

                dlgResult = frmTranslator.ShowDialog(TranslationFormManager.MessageType.Question, MessageBoxButtons.YesNo);
                // No means the user does not want online activation; the request is then written
                // to a JSON file chosen by the user instead of being sent.
                if (dlgResult == DialogResult.No)
                {
                    string filepath;
                    System.Windows.Forms.SaveFileDialog dlgSave = new System.Windows.Forms.SaveFileDialog();
                    dlgSave.Filter = "JSON (*.json)|*.json";
                    // Overwriting an existing file requires confirmation, and the .json extension
                    // is added when the user leaves it out.
                    dlgSave.OverwritePrompt = true;
                    dlgSave.RestoreDirectory = true;
                    dlgSave.CheckPathExists = true;
                    dlgSave.AddExtension = true;
                    if (dlgSave.ShowDialog() == DialogResult.OK)
                    {
                        filepath = dlgSave.FileName;

                        FileStreamLicense.WriteLicenseJson(finalLicense, filepath);
                    }
                }
                else
                {
                    // Fetches the licence and writes it locally, then rebuilds the global instance
                    // from what was written, so the status refresh reflects the new licence.
                    WebLicense webLicense = new WebLicense(finalLicense);
                    webLicense.GetLicense();
                    webLicense.WriteLicense();
                    GlobalLicense.Instance = new GlobalLicense(new GlobalLicenseSettings(Log.Logger));
                    GlobalLicense.Instance.ReadOrCreate();
                    // The status display is refreshed only after the global instance has been
                    // replaced.
                    RefreshLicenseStatus(true);
                    License license1 = new License();
                    GlobalLicense.Instance.ConvertTo(out license1, EncryptCompany.Default);
                    LicenseFileActivation.Decode(license1, out license, DecryptCompany.Default);
                }
            }

            // importError is only set on the offline paths, so the online activation never reaches
            // this box.
            if (importError != String.Empty)
            {
                // Fallback text used when GetMessage has no translation for the error key.
                string defaultErrorText = "license" + " " + "error";
                string msgItemListImportError = GlobalTranslation.GetMessage("ImportLicense", importError, defaultErrorText);
                GlobalTranslationMessageBox.ShowText(msgItemListImportError, ToolTipIcon.Error, MessageBoxButtons.OK);
            }
        }
        #endregion
        #endregion

        #region btnDeactivateLicense_Click
        /// <summary>
        /// Mirrors the activation flow. Offline runs the same file import; online builds a
        /// deactivation request with an empty Customer.
        /// </summary>
        private void btnDeactivateLicense_Click(object sender, EventArgs e)
        {
            this.ClearValidationMessages();

            if (!GlobalLicense.IsOnline)
            {
                string importError = GlobalLicenseSettings.ImportLicense(this);
                if (importError != String.Empty)
                {
                    string defaultErrorText = "license" + " " + "error";
                    string msgItemListImportError = GlobalTranslation.GetMessage("ImportLicense", importError, defaultErrorText);
                    GlobalTranslationMessageBox.ShowText(msgItemListImportError, ToolTipIcon.Error, MessageBoxButtons.OK);
                }
            }
            else
            {
                GlobalLicense license = new GlobalLicense(new GlobalLicenseSettings(Log.Logger));
                license.ReadOrCreate();
                License finalLicense = LicenseFileActivation.GenerateBleedingLicense((License)license,new  Customer());

                DialogResult dlgResult;
                TranslationForm frmTranslator;
                frmTranslator = new TranslationForm(GlobalLicense.CHOICE_MSG_CATEGORY, "ASK_DEACTIVATION_ONLINE", "[{0}]", "[{1}]");
                frmTranslator.SetButtonText(MessageBoxButtons.YesNo);

                dlgResult = frmTranslator.ShowDialog(TranslationFormManager.MessageType.Question, MessageBoxButtons.YesNo);
                // No saves the deactivation request as a JSON file, named after the customer
                // serial number, for manual transfer.
                if (dlgResult == DialogResult.No)
                {
                    string filepath;
                    System.Windows.Forms.SaveFileDialog dlgSave = new System.Windows.Forms.SaveFileDialog();
                    dlgSave.FileName = license.Customer.SN.ToString() + ".json";
                    dlgSave.Filter = "JSON (*.JSON)|*.JSON";
                    dlgSave.RestoreDirectory = true;
                    if (dlgSave.ShowDialog() == DialogResult.OK)
                    {
                        filepath = dlgSave.FileName;

                        FileStreamLicense.WriteLicenseJson(finalLicense, filepath);

                        // On the file path the status is refreshed only when a file was actually
                        // saved; cancelling the save dialog leaves the status as it was.
                        RefreshLicenseStatus(true);
                    }
                }
                else
                {
                    // The online path sends the request, writes the answer and refreshes the
                    // status right away.
                    WebLicense webLicense = new WebLicense(finalLicense);
                    webLicense.GetLicense();
                    webLicense.WriteLicense();
                    GlobalLicense.Instance.ConvertTo(out license, EncryptCompany.Default);

                    RefreshLicenseStatus(true);
                }
            }
        }

        private void btnDeactivateLicenseOffline_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Coming Soon");
        }
        #endregion

        #region OnMachineNameSelected
        /// <summary>
        /// Shared handler for both name radio buttons. Choosing the RENTELIO name locks the text box and
        /// copies the current machine name into it; choosing an own name unlocks it and keeps its
        /// text.
        /// </summary>
        private void OnMachineNameSelected(object sender, EventArgs e)
        {
            tbOwnMachineName.ReadOnly = sender == radioRentelioMachineName;
            if (sender == radioRentelioMachineName) {
                tbOwnMachineName.Text = lbActualMachineName.Text;
            } 
        }
        #endregion

        #region lbActualMachineName_TextChanged
        private void lbActualMachineName_TextChanged(object sender, EventArgs e)
        {
            // Keeps the locked text box in step when the displayed machine name changes later; an
            // own name is never overwritten.
            if (radioRentelioMachineName.Checked) {
                tbOwnMachineName.Text = lbActualMachineName.Text;
            }
        }
        #endregion

        #region ShowLicenseType
        /// <summary>
        /// The label is cleared first, so an invalid licence, or a type not listed below, leaves it
        /// blank.
        /// </summary>
        private void ShowLicenseType(LicenseType type, Label label)
        {
            label.Text = String.Empty;
            if (GlobalLicense.Instance.State != LicenseState.Invalid)
            {
                // Each module type maps to a translated caption with a fallback text; the first
                // argument chain stops at the first matching type.
                if (type == LicenseType.AnalyseModule) label.Text = Lc.GetTerm("UIElement", "GroupBoxAnalyse", "GroupBoxAnalyse");
                else if (type == LicenseType.OCRModule) label.Text = Lc.GetTerm("UIElement", "GroupBoxOcr", "Tire label recognition");
                else if (type == LicenseType.TbrMobileModule) label.Text = Lc.GetTerm("UIElement", "GroupBoxRentelio", "TSMobile");
                else if (type == LicenseType.OemExtendedModule) label.Text = Lc.GetTerm("UIElement", "GroupBoxOemExtendedModule", "TireScan OEM");
                else if (type == LicenseType.ApplianceModule) label.Text = Lc.GetTerm("UIElement", "GroupTireSizeInputHelper", "Tire size input helper");
                else if (type == LicenseType.AuthorizationModule) label.Text = Lc.GetTerm("UIElement", "GroupBoxAuthorization", "GroupBoxAuthorization");
                else if (type == LicenseType.TpmsModule) label.Text = Lc.GetTerm("UIElement", "TpmsModuleTitle", "TireScan RDKS Module");
            }
        }
        #endregion

        #region OnAutocompleteTritonConnectionFailed
        private void OnAutocompleteTritonConnectionFailed(object sender, Exception exc)
        {
        }
        #endregion

        #region label39_Click
        /// <summary>
        /// Rebuilds HardwareId from scratch on every click, so repeated clicks do not keep
        /// appending.
        /// </summary>
        private void label39_Click(object sender, EventArgs e)
        {
            GlobalProperties.Instance.HardwareId = "";
            // Empty boxes are skipped and each part ends with its own separator count, for example
            // "A" and "B" in the first two boxes give "A||||B|||".
            if (txtHardwareId.Text != "")
            {
                GlobalProperties.Instance.HardwareId = txtHardwareId.Text + "||||";
            }
      
            if (txtHardwareIdHighest.Text != "")
            {
                GlobalProperties.Instance.HardwareId = GlobalProperties.Instance.HardwareId + txtHardwareIdHighest.Text + "|||";
            }
            if (txtHardwareIdOlder.Text != "")
            {
                GlobalProperties.Instance.HardwareId = GlobalProperties.Instance.HardwareId + txtHardwareIdOlder.Text + "|||";
            }
            if (txtHardwareIdOldest.Text != "")
            {
                GlobalProperties.Instance.HardwareId = GlobalProperties.Instance.HardwareId + txtHardwareIdOldest.Text + "||";
            }

            // The id string is URL-escaped because it goes into the mail subject, and the pipe
            // separators are not valid there unescaped.
            var mailto = "mailto:support@vendor.example?subject=TireScan%20DesktopApp%20DATA%20" + Uri.EscapeDataString(GlobalProperties.Instance.HardwareId) + "&&body= please copy here your Tirescan key and send it now ";
            Process.Start(new ProcessStartInfo { FileName = mailto, UseShellExecute = true });
        }
        #endregion

        #region btnOpenDirectory_Click
        private void btnOpenDirectory_Click(object sender, EventArgs e)
        {
            // Falls back to the database folder under the home directory when the entered path
            // does not exist, so Explorer always gets an existing folder.
            var dir = txtDefaultSavePath.Text.Trim();
            
            if(!Directory.Exists(dir))
                dir = GlobalProperties.Instance.HomeDir + AppSettings.PATH_DATABASE;
            Process.Start("explorer.exe", new[] { dir });
        }
        #endregion

        #region OnBtnExportDirectory_Click
        private void OnBtnExportDirectory_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dlgFolder = new FolderBrowserDialog();
            // The browser starts at the currently entered path; the text box changes only when the
            // user confirms with OK.
            dlgFolder.SelectedPath = txtDefaultSavePath.Text;
            if (dlgFolder.ShowDialog() == DialogResult.OK)
            {
                txtDefaultSavePath.Text = dlgFolder.SelectedPath;
            }
        }
        #endregion

        #region OnBtnOpenExportDirectory_Click
        private void OnBtnOpenExportDirectory_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing happens for an empty or missing folder; launch errors are logged and not
                // shown.
                var dir = txtDefaultSavePath.Text;//Get export's directory
                if (!string.IsNullOrEmpty(dir) && Directory.Exists(dir))
                {
                    Process.Start("explorer.exe", new[] { dir });
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        #endregion

        #region OnBtnExportTempDirectory_Click
        private void OnBtnExportTempDirectory_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dlgFolder = new FolderBrowserDialog();
            dlgFolder.SelectedPath = txtExportTempDirectory.Text;
            if (dlgFolder.ShowDialog() == DialogResult.OK)
            {
                txtExportTempDirectory.Text = dlgFolder.SelectedPath;
                // Temp export options are refreshed with whether a non-blank folder was picked.
                refreshExportTempSettings(!string.IsNullOrWhiteSpace(dlgFolder.SelectedPath));
            }
        }
        #endregion

        #region OnBtnOpenTempExportDirectory_Click
        private void OnBtnOpenTempExportDirectory_Click(object sender, EventArgs e)
        {
            try
            {
                var dir = txtExportTempDirectory.Text;
                if (!string.IsNullOrEmpty(dir) && Directory.Exists(dir))
                {
                    Process.Start("explorer.exe", new[] { dir });
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        #endregion

        #region OnBtnTempDirCleanUp_Click - cleanup temp file directory 
        private void OnBtnTempDirCleanUp_Click(object sender, EventArgs e)
        {
            // An age of zero hours is passed, and only files with the protocol file extension are
            // considered; the returned count goes into the info message.
            int numberRemovedFiles = controller.CleanUpTemporaryExportDir(GlobalProperties.Instance.TempExportDirectory, TimeSpan.FromHours(0), Constants.TireScanProtocolFileExtension);
            GlobalTranslationMessageBox.ShowTextWithParts(string.Format(GlobalTranslation.GetMessage("SettingsForm", "TemporaryDirectoryCleanedUpInfo", VariableParts.ConstructPartsLanguage(new string[1] { "NUMBER_REMOVED_FILES" })), numberRemovedFiles), ToolTipIcon.Info, MessageBoxButtons.OK);
        }
        #endregion

        #region linkGoToTireArticleList_LinkClicked - Go to tire article config in cutomization view
        private void linkGoToTireArticleList_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The settings form is hidden while the main view switches to customisation, then
            // brought back in front.
            this.Hide(); // close settings form
            // Checks the local app data before switching the view mode, as the existing note says
            // the incorporation path can be null otherwise.
            guiController.CheckForLocalAppData(); // Incorporationpath will be null if switched Viewmode 
            guiController.Viewmode = TireScanMainUI.ViewMode.Customzation;
            this.BringToFront(); // set settings form to front again
        }
        #endregion

        #region linkGotoOperatorPassword_LinkClicked - Go to operator password settings
        private void linkGotoOperatorPassword_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.Hide();
            guiController.ShowOperatorPswSettings();
            this.BringToFront();
        }
        #endregion

        #region helpAutocompleteAllowUpdate_ClickOnHelpButton
        private void helpAutocompleteAllowUpdate_ClickOnHelpButton(object sender, EventArgs e)
        {
            if (sender is HelpButton button)
            {
                // helpAutocompleteAllowUpdate.HelpText + emptyLine + buttonContext
                string message = $"{button.HelpText}{Environment.NewLine}{Environment.NewLine}{button.HelpContext}";
                GlobalTranslationMessageBox.ShowText(message, ToolTipIcon.Info);
            }
        }
        #endregion

        #region btnEditDefaultProjectCustomField_Click
        private void btnEditDefaultProjectCustomField_Click(object sender, EventArgs e)
        {
            // Only the first selected row is edited; with no selection the click does nothing.
            if (gridCustomProjectInfos.SelectedRows.Count == 0)
            {
                return;
            }

            DataGridViewRow selectedRow = gridCustomProjectInfos.SelectedRows[0];
            DataGridViewTextBoxCell textBoxCell = selectedRow.Cells["colCustomProjectInfoName"] as DataGridViewTextBoxCell;
            DataGridViewTextBoxCell typeCell = selectedRow.Cells["colCustomProjectInfoType"] as DataGridViewTextBoxCell;
            DataGridViewCheckBoxCell requiredCell = selectedRow.Cells["colCustomProjectInfoRequired"] as DataGridViewCheckBoxCell;

            projectCustomInfo projectCustomInfo = new projectCustomInfo();
            projectCustomInfo.Name = textBoxCell.Value as string;
            // Text is the default type whenever the cell is not a string or holds no valid
            // EnumCustomInfo name.
            projectCustomInfo.Type = EnumCustomInfo.Text;
            if (typeCell.Value is string && Enum.TryParse((string)typeCell.Value, out EnumCustomInfo type))
            {
                projectCustomInfo.Type = type;
            }
            
            // A checkbox cell without a value counts as not mandatory.
            projectCustomInfo.IsMandatory = requiredCell.Value as bool? ?? false;

            // The clone keeps the values from before the dialog, so the checks below can compare
            // old and new.
            projectCustomInfo projectCustomInfoCopy = (projectCustomInfo)projectCustomInfo.Clone();
            AddCustomInfoForm addCustomInfoForm = new AddCustomInfoForm(projectCustomInfo, true);
            if (addCustomInfoForm.ShowDialog() == DialogResult.OK)
            {
                // An error highlight is cleared when the name was empty before editing, or when
                // the type was Text and has been changed.
                if(projectCustomInfoCopy.Name == "")
                    textBoxCell.Style.BackColor = Color.Empty;
                if (projectCustomInfoCopy.Type == EnumCustomInfo.Text && projectCustomInfoCopy.Type != projectCustomInfo.Type)
                    typeCell.Style.BackColor = Color.Empty;

                requiredCell.Value = projectCustomInfo.IsMandatory;
            }

            // Name and type are written back even when the dialog is cancelled; only the mandatory
            // flag depends on OK.
            textBoxCell.Value = projectCustomInfo.Name;
            typeCell.Value = projectCustomInfo.Type.ToString();
        }
        #endregion

        #region btnEditDefaultTireCustomField_Click
        /// <summary>
        /// Same edit flow as for project fields, here for the tire custom property grid and its own
        /// column names.
        /// </summary>
        private void btnEditDefaultTireCustomField_Click(object sender, EventArgs e)
        {
            if (gridCustomTireInfos.SelectedRows.Count == 0)
            {
                return;
            }
            DataGridViewRow selectedRow = gridCustomTireInfos.SelectedRows[0];
            DataGridViewTextBoxCell textBoxCell = selectedRow.Cells["colTireCustomPropertyName"] as DataGridViewTextBoxCell;
            DataGridViewTextBoxCell typeCell = selectedRow.Cells["colTireCustomPropertyType"] as DataGridViewTextBoxCell;
            DataGridViewCheckBoxCell requiredCell = selectedRow.Cells["colTireCustomPropertyMandatoryInput"] as DataGridViewCheckBoxCell;
            
            customTirePropertyDef customTirePropertyDef = new customTirePropertyDef();
            customTirePropertyDef.Name = textBoxCell.Value as string;
            customTirePropertyDef.Type = EnumCustomInfo.Text;
            if (typeCell.Value is string && Enum.TryParse((string)typeCell.Value, out EnumCustomInfo type))
            {
                customTirePropertyDef.Type = type;
            }

            // A checkbox cell without a value counts as not mandatory.
            customTirePropertyDef.IsMandatory = requiredCell.Value as bool? ?? false;

            customTirePropertyDef customTirePropertyDefCopy = (customTirePropertyDef)customTirePropertyDef.Clone();
            AddCustomInfoTireForm addCustomInfoTireForm = new AddCustomInfoTireForm(customTirePropertyDef, true);
            if (addCustomInfoTireForm.ShowDialog() == DialogResult.OK)
            {
                if (customTirePropertyDefCopy.Name == "")
                    textBoxCell.Style.BackColor = Color.Empty;
                if (customTirePropertyDefCopy.Type == EnumCustomInfo.Text && customTirePropertyDefCopy.Type != customTirePropertyDef.Type)
                    typeCell.Style.BackColor = Color.Empty;

                requiredCell.Value = customTirePropertyDef.IsMandatory;
            }

            // Name and type are written back even when the dialog is cancelled; only the mandatory
            // flag depends on OK.
            textBoxCell.Value = customTirePropertyDef.Name;
            typeCell.Value = customTirePropertyDef.Type.ToString();
        }
        #endregion

        #region txtHardwareId_TextChanged
        private void txtHardwareId_TextChanged(object sender, EventArgs e)
        {
           
        }
        #endregion

        #region LinkGotoCustomInfoFields_Click
        private void LinkGotoCustomInfoFields_Click(object sender, EventArgs e)
        {
            // Switches to the services tab with a translated title and a filling panel in front.
            tabPageServices.Text = GlobalTranslation.GetMessage("SettingsForm", "TabPageServices", "Services");
            BasePanel ctlCustomerProjectFields = new BasePanel();
            ctlCustomerProjectFields.BackColor = Color.Transparent;

            if(!tabPageServices.Controls.Contains(ctlCustomerProjectFields))
            {
                tabPageServices.Controls.Add(ctlCustomerProjectFields);
                ctlCustomerProjectFields.Dock = DockStyle.Fill;
            }


            tabControl.SelectedTab = tabPageServices;
            ctlCustomerProjectFields.BringToFront();
        }
        #endregion

        #region checkTempDirCleanUpEnabled_CheckedChanged
        private void checkTempDirCleanUpEnabled_CheckedChanged(object sender, EventArgs e)
        {
            // Duration and delete mode only apply while automatic clean-up is enabled, so they
            // follow the checkbox.
            if (this.checkTempDirCleanUpEnabled.Checked)
            {
                this.numTempDirCleanUpDuration.Enabled = true;
                this.radioTempDirDeleteWayFinally.Enabled = true;
                this.radioTempDirDeleteWayRecycleBin.Enabled = true;
            } else
            {
                this.numTempDirCleanUpDuration.Enabled = false;
                this.radioTempDirDeleteWayFinally.Enabled = false;
                this.radioTempDirDeleteWayRecycleBin.Enabled = false;
            }
        }
        #endregion
#endif
        #endregion

        #region Controls
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabPage tabPrint;
        private System.Windows.Forms.TabPage tabMeasurement;
        private System.Windows.Forms.Button btnAccept;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TextBox txtDefaultSavePath;
        private System.Windows.Forms.Button btnBrowseExportPath;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel8;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.TabPage tabView;
        private System.Windows.Forms.TabPage tabExports;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TabPage tabPhotoes;
        private System.Windows.Forms.Button btnChangeVehicleCam;
        private System.Windows.Forms.TextBox txtVehicleCameraName;
        private System.Windows.Forms.GroupBox groupVehicleCamera;
        private System.Windows.Forms.CheckBox checkEnableVehicleCam;
        private System.Windows.Forms.GroupBox groupTireCamera;
        private System.Windows.Forms.CheckBox checkEnableTireCam;
        private System.Windows.Forms.Button btnChangeTireCam;
        private System.Windows.Forms.TextBox txtTireCameraName;
        private System.Windows.Forms.RadioButton radioUseTireWebcam;
        private System.Windows.Forms.RadioButton radioUseTireIntegratedCam;
        private System.Windows.Forms.RadioButton radioUseVehicleWebcam;
        private System.Windows.Forms.RadioButton radioUseVehicleIntegratedCam;
        private System.Windows.Forms.Button btnResetDefault;
        private System.Windows.Forms.Label label31;
        private Tirescan.Forms.CheckGroupBox checkgbAutoExport;
        private System.Windows.Forms.TabPage tabPageInterface;
        private System.Windows.Forms.GroupBox groupQrCodeReader;
        private System.Windows.Forms.TabPage tabParameter;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.GroupBox groupMeasuringProcess;
        private System.Windows.Forms.GroupBox groupTireSeparation;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.NumericUpDown numSeparationMinTireWidth;
        private System.Windows.Forms.Label label50;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.NumericUpDown numSeparationMinGabLength;
        private System.Windows.Forms.GroupBox groupFilter;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown numStepWidthMedianRadial;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown numStepWidthMedianAxial;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox groupEnvelope;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.NumericUpDown numStepWidthEnvelopeRadial;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.NumericUpDown numStepWidthEnvelopeAxial;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.CheckBox checkAutoStart;
        private System.Windows.Forms.NumericUpDown numShoulderWidth;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.NumericUpDown numFlankAngle;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.CheckBox checkQrAlwaysFormatted;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.CheckBox checkBarcodeUseCreate;
        private System.Windows.Forms.CheckBox checkBarcodeUseStart;
        private System.Windows.Forms.CheckBox checkBarcodeUseId;
        private System.Windows.Forms.CheckBox checkBarcodeUseExport;
        private System.Windows.Forms.GroupBox groupCustomerLogo;
        private System.Windows.Forms.PictureBox pbAppCustomerLogo;
        private System.Windows.Forms.Button btnBrowseAppCustomerLogo;
        private System.Windows.Forms.Button btnRemoveAppCustomerLogo;
        private System.Windows.Forms.GroupBox groupApi;
        private System.Windows.Forms.Label lblWebApiPort;
        private Tirescan.Forms.NumericTextBox numWebApiPort;
        private System.Windows.Forms.Button btnWebApiOpenHelpPage;
        private System.Windows.Forms.CheckBox checkWebApiEnabled;
        private System.Windows.Forms.CheckBox checkWebApiAllowNetworkAccess;
        private System.Windows.Forms.Label label52;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.NumericUpDown numShoulderOffset;
        private System.Windows.Forms.Label label53;
        private System.Windows.Forms.Label label55;
        private System.Windows.Forms.NumericUpDown numTreadOffset;
        private System.Windows.Forms.GroupBox groupBox20;
        private System.Windows.Forms.TabPage tabService;
        private System.Windows.Forms.Panel panelAdminContent;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.ComboBox cboExportVersion;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.Label label54;
        private System.Windows.Forms.CheckBox checkEnableSequentialStackedTires;
        private System.Windows.Forms.Button btnEditParametersets;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel6;
        private System.Windows.Forms.CheckBox checkAutoPrintPrintout;
        private System.Windows.Forms.CheckBox checkEnableShoulderAreaLimiting;
        private System.Windows.Forms.NumericUpDown numSectorBegin;
        private System.Windows.Forms.Label label61;
        private System.Windows.Forms.NumericUpDown numSectorEnd;
        private System.Windows.Forms.Label label60;
        private System.Windows.Forms.CheckBox checkUseCompressedGuf;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label51;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox checkGroupBox1;
        private System.Windows.Forms.RadioButton radioShoulderTakeAvgDepth;
        private System.Windows.Forms.RadioButton radioShoulderTakeHighestDepth;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.TextBox txtHardwareIdOldest;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox checkShowAppHeader;
        private System.Windows.Forms.GroupBox groupBoxAsa;
        private System.Windows.Forms.CheckBox checkMilanixEnabled;
        private System.Windows.Forms.GroupBox groupBox10;
        private System.Windows.Forms.CheckBox checkAsaExportRimImageToXml;
        private System.Windows.Forms.CheckBox checkAsaExportPdf;
        private System.Windows.Forms.CheckBox checkAsaExportVehicleImageToXml;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.LinkLabel linkMilanixSettings;
        private System.Windows.Forms.CheckBox checkAsaExport;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.TextBox txtMilanixDloc;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.TextBox txtLicenseKey;
        private System.Windows.Forms.Button btnShowLicenseKey;
        private System.Windows.Forms.Label lblQrConverterLocation;
        private System.Windows.Forms.TextBox txtExportPassword;
        private System.Windows.Forms.Label lblExportPassword;
        private System.Windows.Forms.Label lblExportUsername;
        private System.Windows.Forms.TextBox txtExportUsername;
        private System.Windows.Forms.ComboBox cboExportDestType;
        private System.Windows.Forms.Label label42;
        private System.Windows.Forms.CheckBox checkAcceptIdFromMilanix;
        private System.Windows.Forms.GroupBox gbVisualInspections;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.ComboBox cboAirPressureUnit;
        private System.Windows.Forms.GroupBox groupDefaultCustomInfos;
        private System.Windows.Forms.Button btnMoveDownDefaultProjectCustomField;
        private System.Windows.Forms.Button btnMoveUpDefaultProjectCustomField;
        private System.Windows.Forms.Button btnDeleteDefaultProjectCustomField;
        private System.Windows.Forms.Button btnAddDefaultProjectCustomField;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel9;
        private System.Windows.Forms.GroupBox groupModules;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.Button btnAddLicense;
        private System.Windows.Forms.Button btnDeactivateLicense;
        private System.Windows.Forms.LinkLabel btnDeactivateLicenseOffline;
        private System.Windows.Forms.Label lblMobileModule;
        private System.Windows.Forms.Label lblExtendedModule;
        private System.Windows.Forms.Label lblAnalyseModuleLicensed;
        private System.Windows.Forms.Label lblTbrModule;
        private System.Windows.Forms.Label lblLicenseState;
        private System.Windows.Forms.GroupBox groupApplication;
        private System.Windows.Forms.Label label43;
        private System.Windows.Forms.GroupBox groupAdditionalModules;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel12;
        private System.Windows.Forms.PictureBox pbAnalysisModule;
        private System.Windows.Forms.PictureBox pbTbrModule;
        private System.Windows.Forms.PictureBox pbMobileModule;
        private System.Windows.Forms.PictureBox pbExtendedModule;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel13;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel14;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel17;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.Button btnTestFtpConnection;
        private Tirescan.Forms.FlowOverlayPanel flowOverlayPanel1;
        private System.Windows.Forms.RadioButton radioRoundNormal;
        private System.Windows.Forms.RadioButton radioRoundHalfSteps;
        private System.Windows.Forms.TextBox txtHardwareIdOlder;
        private System.Windows.Forms.Label label45;
        private System.Windows.Forms.CheckBox checkShowAppHeaderLogo;
        private System.Windows.Forms.Label label46;
        private System.Windows.Forms.GroupBox groupTireAutocompleteList;
        private System.Windows.Forms.Button btnOpenAutocompleteSourceFile;
        private System.Windows.Forms.ComboBox cboAutocompleteSource;
        private System.Windows.Forms.Label label47;
        private System.Windows.Forms.Button btnReloadTireAutocomplete;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel10;
        private VisualInspectionsSettingsCtl visualInspectionsSettingsCtl;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.LinkLabel linkGotoCustomInfoFields;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.Panel panel11;
        private System.Windows.Forms.RadioButton radioTempDirDeleteWayRecycleBin;
        private System.Windows.Forms.RadioButton radioTempDirDeleteWayFinally;
        private System.Windows.Forms.GroupBox groupTemporaryExport;
        private System.Windows.Forms.CheckBox checkTempDirCleanUpEnabled;
        private System.Windows.Forms.Label label49;
        private System.Windows.Forms.Label label48;
        private System.Windows.Forms.TextBox txtExportTempDirectory;
        private System.Windows.Forms.Button btnBrowseTempExportPath;
        private System.Windows.Forms.Label label56;
        private System.Windows.Forms.GroupBox groupBox9;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel4;
        private System.Windows.Forms.Button btnTempDirCleanUp;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel18;
        private System.Windows.Forms.CheckBox checkExportProtocol;
        private System.Windows.Forms.CheckBox checkExportXml;
        private System.Windows.Forms.CheckBox checkExportTreadDepthImage;
        private System.Windows.Forms.CheckBox checkExportFalsecolor;
        private System.Windows.Forms.Label label62;
        private System.Windows.Forms.Label label59;
        private System.Windows.Forms.CheckBox checkExportTempProjectFile;
        private System.Windows.Forms.CheckBox checkExportProjectFile;
        private System.Windows.Forms.Label label57;
        private System.Windows.Forms.Label label58;
        private System.Windows.Forms.CheckBox checkExportTempFalsecolor;
        private System.Windows.Forms.Label label63;
        private System.Windows.Forms.CheckBox checkExportTempTreadDepthImage;
        private System.Windows.Forms.Label label64;
        private System.Windows.Forms.CheckBox checkExportTempXml;
        private System.Windows.Forms.Label label65;
        private System.Windows.Forms.CheckBox checkExportTempProtocol;
        private System.Windows.Forms.Label label66;
        private System.Windows.Forms.Panel panel12;
        private System.Windows.Forms.GroupBox groupExportDirectory;
        private System.Windows.Forms.Label label67;
        private System.Windows.Forms.CheckBox checkExportVehiclePhotoes;
        private System.Windows.Forms.CheckBox checkExportTempVehiclePhotoes;
        private System.Windows.Forms.Label label68;
        private System.Windows.Forms.CheckBox checkExportTirePhotoes;
        private System.Windows.Forms.CheckBox checkExportTempTirePhotoes;
        private System.Windows.Forms.LinkLabel linkOpenExportTempDirectory;
        private System.Windows.Forms.LinkLabel linkOpenExportDirectory;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel19;
        private Tirescan.Forms.NumericTextBox numTempDirCleanUpDuration;
        private System.Windows.Forms.Label label69;
        private System.Windows.Forms.GroupBox groupOcr;
        private System.Windows.Forms.Label lblOcrModuleLicensed;
        private System.Windows.Forms.PictureBox pbOcrModule;
        private System.Windows.Forms.GroupBox groupCustomQrConverter;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
        private System.Windows.Forms.Label label70;
        private System.Windows.Forms.Label label71;
        private System.Windows.Forms.Label label72;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel5;
        private System.Windows.Forms.Button btnImportCustomConverter;
        private System.Windows.Forms.TabPage tabQrCode;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.LinkLabel linkGotoQrSettings;
        private System.Windows.Forms.Button btnOpenDirectory;
        private System.Windows.Forms.GroupBox groupStartButtonBehavior;
        private System.Windows.Forms.RadioButton radioStartBtnFinishCreateProjectMeasure;
        private System.Windows.Forms.RadioButton radioStartBtnFinishProject;
        private System.Windows.Forms.RadioButton radioStartBtnFinishCreateProject;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.TextBox txtAppPassword;
        private System.Windows.Forms.Button btnChangePassword;
        private System.Windows.Forms.GroupBox groupOperatorPassword;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel7;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.CheckBox checkForbidMeasureMode;
        private System.Windows.Forms.TabPage tabOcr;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel9;
        private System.Windows.Forms.CheckBox checkFullScreen;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel6;
        private System.Windows.Forms.LinkLabel linkCheckLicenseStatus;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel10;
        private System.Windows.Forms.RadioButton radioOcrAlwaysShowResult;
        private System.Windows.Forms.RadioButton radioOcrVerifyResult;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel8;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label lblQcrUseCounter;
        private System.Windows.Forms.CheckBox checkAutoOcrEnabled;
        private System.Windows.Forms.RadioButton radioAutoOcrEveryTire;
        private System.Windows.Forms.RadioButton radioAutoOcrAxlewise;
        private System.Windows.Forms.RadioButton radioAutoOcrOnlyOneTire;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel13;
        private System.Windows.Forms.Label lblQrConverterNotLoaded;
        private System.Windows.Forms.Label lblQrConverterLoaded;
        private System.Windows.Forms.Label lblQrConverterLoadedIcon;
        private System.Windows.Forms.Label labelFlowBrake1;
        private System.Windows.Forms.ComboBox cboDisplayLanguage;
        private System.Windows.Forms.TabPage tabInputs;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel14;
        private System.Windows.Forms.CheckBox checkReqTireManufacturer;
        private System.Windows.Forms.CheckBox checkReqTireModel;
        private System.Windows.Forms.CheckBox checkReqTireSize;
        private System.Windows.Forms.CheckBox checkReqSpeedIndex;
        private System.Windows.Forms.CheckBox checkReqTireLoadIndex;
        private System.Windows.Forms.CheckBox checkReqTireDot;
        private System.Windows.Forms.CheckBox checkReqVehicleId;
        private System.Windows.Forms.CheckBox checkReqVin;
        private System.Windows.Forms.CheckBox checkReqVehicleManufacturer;
        private System.Windows.Forms.CheckBox checkReqVehicleModel;
        private System.Windows.Forms.CheckBox checkReqVehicleLicensePlate;
        private System.Windows.Forms.CheckBox checkReqVehicleMileage;
        private System.Windows.Forms.GroupBox groupBox13;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel15;
        private System.Windows.Forms.GroupBox groupBox15;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel16;
        private System.Windows.Forms.CheckBox checkReqTirePressure;
        private System.Windows.Forms.CheckBox checkReqTireRdks;
        private System.Windows.Forms.DataGridView gridCustomProjectInfos;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox txtHardwareId;
        private System.Windows.Forms.CheckBox checkOcrAllowApplyAxlewise;
        private System.Windows.Forms.CheckBox checkOcrAllowApplyToAll;
        private System.Windows.Forms.Label lblFlowBreakBug;
        private System.Windows.Forms.Label lblInfoImageMandatoryFields;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.LinkLabel linkGotoOperatorPassword;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel17;
        private System.Windows.Forms.CheckBox checkAutoUpdateAutocompleteList;
        private Tirescan.Forms.HelpButton helpAutocompleteAllowUpdate;
        private System.Windows.Forms.CheckBox checkConfirmEveryOcrPicture;
        private System.Windows.Forms.CheckBox checkReqTireRimType;
        private System.Windows.Forms.Button bt_view_integrated_vehicle_camera;
        private System.Windows.Forms.Button bt_view_integrated_tire_camera;
        private System.Windows.Forms.CheckBox checkExportAfterAllMeasured;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.CheckBox checkDebugOutputEnabled;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.ComboBox cboToolbarPosition;
        private System.Windows.Forms.GroupBox groupExtensions;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel18;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label lblExtensionLoaded;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.Label lblExtensionName;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.Label lblExtensionVersion;
        private System.Windows.Forms.Label lblExtensionDescription;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel19;
        private System.Windows.Forms.Button btnExtensionOpenSettingsPage;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel7;
        private System.Windows.Forms.RadioButton radioOcrNotShowResult;
        private System.Windows.Forms.RadioButton radioOcrShowResultByLowPlausi;
        private System.Windows.Forms.CheckBox checkReqTireSeason;
        private System.Windows.Forms.Label label35;
        private Tirescan.Forms.NumericTextBox numMinPlausibility;
        private System.Windows.Forms.Label label73;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel20;
        private System.Windows.Forms.Label label75;
        private System.Windows.Forms.Button btnSaveOcrLabelList;
        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel11;
        private System.Windows.Forms.Label label76;
        private System.Windows.Forms.TextBox txtPostProcessingDirectory;
        private System.Windows.Forms.Button btnBrowsePostProcessingDir;
        private System.Windows.Forms.LinkLabel linkOpenPostProcessingDir;
        private System.Windows.Forms.CheckBox checkPostProcessingEnabled;
        private System.Windows.Forms.CheckBox checkAutoCutTire;
        private System.Windows.Forms.GroupBox groupBox17;
        private System.Windows.Forms.CheckBox checkForgottenTireInputs;
        private System.Windows.Forms.CheckBox checkReqTireRimDesignation;
        private System.Windows.Forms.Button btnEditDefaultProjectCustomField;
        private System.Windows.Forms.GroupBox groupCustomPropertiesProject;
        private System.Windows.Forms.GroupBox groupCustomPropertiesTire;
        private System.Windows.Forms.DataGridView gridCustomTireInfos;
        private System.Windows.Forms.Button btnEditDefaultTireCustomField;
        private System.Windows.Forms.Button btnDeleteDefaultTireCustomField;
        private System.Windows.Forms.Button btnAddDefaultTireCustomField;
        private System.Windows.Forms.Button btnMoveUpDefaultTireCustomField;
        private System.Windows.Forms.Button btnMoveDownDefaultTireCustomField;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel21;
        private System.Windows.Forms.CheckBox checkAutoShowUpOrderList;
        private System.Windows.Forms.Button btnOpenTranslationTable;
        private System.Windows.Forms.Label lblLanguageIcon;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel22;
        private System.Windows.Forms.GroupBox groupBox19;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel23;
        private System.Windows.Forms.Label lblOutputLanguage;
        private System.Windows.Forms.ComboBox cboOutputLanguage;
        private System.Windows.Forms.Label iconOutputLanguage;
        private Tirescan.Forms.HelpButton helpDisplayLanguage;
        private Tirescan.Forms.HelpButton helpOutputLanguage;
        private System.Windows.Forms.CheckBox checkOutLanguageSameDisplayLanguage;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCustomProjectInfoName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCustomProjectInfoType;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colCustomProjectInfoRequired;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTireCustomPropertyName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTireCustomPropertyType;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colTireCustomPropertyMandatoryInput;
        private System.Windows.Forms.CheckBox checkInsertTimestampForMissingID;
        private System.Windows.Forms.CheckBox checkCheckFilesAfterExport;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox txtHardwareIdHighest;
        private System.Windows.Forms.CheckBox checkAllowVehicleRecommendations;
        private System.Windows.Forms.GroupBox groupTireScanMobile;
        private System.Windows.Forms.GroupBox groupRentelioDeviceName;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel15;
        private System.Windows.Forms.RadioButton radioRentelioMachineName;
        private System.Windows.Forms.RadioButton radioChooseOwnMachineName;
        private System.Windows.Forms.Label lbActualMachineName;
        private System.Windows.Forms.TextBox tbOwnMachineName;
        private System.Windows.Forms.Label lblLicenseCheckTime;
        private System.Windows.Forms.Button btnSetLicenseCheckTime;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.MaskedTextBox txtLicenseCheckTime;
        private System.Windows.Forms.CheckBox checkShowIdChangeWarning;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.RadioButton radioTreadTakeHighestDepth;
        private System.Windows.Forms.RadioButton radioTreadTakeAvgDepth;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel12;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel11;
        private System.Windows.Forms.FlowLayoutPanel panelPhotoesAddsPosition;
        private System.Windows.Forms.RadioButton radioAddPhotoAtFront;
        private System.Windows.Forms.RadioButton radioAddPhotoAtBack;
        private System.Windows.Forms.Label lblAddPhotoPosition;
        private System.Windows.Forms.CheckBox checkDotOnlyAllowNumbers;
        private System.Windows.Forms.CheckBox checkReqTireArticle;
        private System.Windows.Forms.Label lblTireArticleListStatus;
        private System.Windows.Forms.Timer timerHighlighter;
        private System.Windows.Forms.LinkLabel linkGoToTireArticleList;
        private System.Windows.Forms.CheckBox checkAllowTireSizeInputHelper;
        private System.Windows.Forms.CheckBox checkVerifyDot;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.CheckBox checkEnableTestLicenseDb;
        private System.Windows.Forms.CheckBox checkEnablePlausibilityTreadCheck;
        private System.Windows.Forms.CheckBox checkEnablePlausibilityShoulderCheck;
        private System.Windows.Forms.GroupBox groupBox11;
        private System.Windows.Forms.GroupBox groupBox12;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel10;
        private System.Windows.Forms.NumericUpDown numPlausibilityMaxTreadDelta;
        private System.Windows.Forms.Label label74;
        private System.Windows.Forms.NumericUpDown numPlausibilityMaxShoulderToTreadDelta;
        private System.Windows.Forms.Label label77;
        private System.Windows.Forms.Label label78;
        private System.Windows.Forms.CheckBox checkAllowDisableSectors;
        private System.Windows.Forms.CheckBox checkDelayMeasureByOcr;
        private Tirescan.Forms.HelpButton helpDelayMeasureByOcr;
        private Tirescan.Forms.FlowOverlayPanel flowOverlayPanel2;
        private System.Windows.Forms.CheckBox checkSetWinterSuitableToWinter;
        private System.Windows.Forms.RadioButton radioUnplausibleValuesNoNotify;
        private System.Windows.Forms.RadioButton radioUnplausibleValuesOnlyNotify;
        private System.Windows.Forms.RadioButton radioUnplausibleValuesVerify;
        private System.Windows.Forms.GroupBox groupBox14;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel24;
        private System.Windows.Forms.CheckBox checkCloseConnectionAfterExport;
        private System.Windows.Forms.CheckBox checkAutoUpdateSearchEnabled;
        private Tirescan.Forms.CheckGroupBox checkDotAgeCheckEnabled;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel25;
        private System.Windows.Forms.Label lblDotAgeMarginal;
        private Tirescan.Forms.NumericTextBox numDotAgeMarginal;
        private System.Windows.Forms.Label label80;
        private System.Windows.Forms.Label lblDotAgeCritical;
        private Tirescan.Forms.NumericTextBox numDotAgeCritical;
        private System.Windows.Forms.Label label82;
        private System.Windows.Forms.Label label79;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel26;
        private Tirescan.Forms.HelpButton helpLimitShoulderArea;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.GroupBox groupCameras;
        private System.Windows.Forms.GroupBox groupBox16;
        private System.Windows.Forms.Button btnOpenTCLightingSettings;
        private System.Windows.Forms.CheckBox checkTcLightingEnabled;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel27;
        private Tirescan.Forms.HelpButton helpLightingEnabled;
        private System.Windows.Forms.Button btnOpenXmlSettings;
        private System.Windows.Forms.GroupBox groupTirePhotoes;
        private System.Windows.Forms.CheckBox checkTirePhotoesBlurBackground;
        private System.Windows.Forms.CheckBox checkTirePhotoesCropWheel;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel28;
        private System.Windows.Forms.Label lblCropTireInPhotoPercentage;
        private Tirescan.Forms.UpDownNumericTextBox numCropTireInPhotoPercentage;
        private System.Windows.Forms.Label lblPercentageCropTireInPhotoPercentage;
        private System.Windows.Forms.Label lblBackgroundColorOpacityPercentage;
        private Tirescan.Forms.UpDownNumericTextBox numBackgroundColorOpacityPercentage;
        private System.Windows.Forms.Label lblPercentageBackgroundColorOpacityPercentage;
        private System.Windows.Forms.CheckBox checkLoginToDeleteOrder;
        private System.Windows.Forms.CheckBox checkLoginToUpdateSoftware;
        private System.Windows.Forms.CheckBox checkShowTreadWidths;
        private Tirescan.Forms.CheckGroupBox checkShowMixedTireSetup;
        private System.Windows.Forms.Label label81;
        private System.Windows.Forms.CheckBox checkMixedTireSetupByCalcTireWidth;
        private System.Windows.Forms.CheckBox checkMixedTireSetupByTireSizes;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel30;
        private Tirescan.Forms.UpDownNumericTextBox numMixedTireSetupTireWidthDeviation;
        private System.Windows.Forms.Label label83;
        private System.Windows.Forms.Label label84;
        private System.Windows.Forms.CheckBox checkMixedTireSetupBySeasons;
        private System.Windows.Forms.GroupBox groupOrders;
        #endregion
    }
}
