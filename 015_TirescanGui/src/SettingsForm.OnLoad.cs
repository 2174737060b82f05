/*
 * Fills the settings dialog when it loads. It ties each control to a stored setting or a
 * controller property through WinForms data bindings, so most edits go straight back to the
 * settings object. Controls that are not bound are set in code from the current settings and
 * controller values. Where such a control already has a change handler, the handler is detached
 * first and put back afterwards, so loading the stored state is not treated as a user edit.
 * Several bindings add Format and Parse steps that convert between the stored value and what the
 * control shows, for example seconds to days, an encrypted password to plain text, or a color's
 * alpha to a percent. All setup after base.OnLoad runs in one try block; any exception goes to the
 * controller's error handler and sets the dialog result to Abort.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using LANNELIO;
using LANNELIO.Database;
using DORVEZA.Devices;
using Microsoft.Win32;
using Tirescan.Data;
using Tirescan.Forms;
using Tirescan.Ocr;
using static Tirescan.Gui.TireAutocompleteSourceHandler;
namespace Tirescan.Gui {
    public partial class SettingsForm : DefaultDialogForm {
        /// <summary>
        /// Runs once when the form loads. Order matters throughout: data sources are assigned
        /// before value bindings, and in most places change handlers are attached only after the
        /// initial value is in place.
        /// </summary>
        protected override void OnLoad(EventArgs e) {
            // The base runs first, so Load subscribers and the base dialog setup finish before any
            // binding here is created.
            base.OnLoad(e);
            try {
                // These subscriptions let the license list and the visual inspection list refresh
                // while the dialog is open.
                guiController.LicenseChanged += new EventHandler(OnLicenseChanged);
                guiController.VisualInspectionListChanged += new EventHandler(OnVisualInspectionListChanged);

                //measure settings
                numTreadOffset.DataBindings.Add("Value", Core.Properties.Settings.Default, "TreadDepthOffset", true, DataSourceUpdateMode.OnPropertyChanged);
                // Both offsets bind to the core settings with formatting on and OnPropertyChanged.
                // Each change of the control writes its Value into the settings object at once,
                // not only when the control loses focus.
                numShoulderOffset.DataBindings.Add("Value", Core.Properties.Settings.Default, "ShoulderDepthOffset", true, DataSourceUpdateMode.OnPropertyChanged);

                // Exactly one of the two tread radios is set from the boolean setting.
                // CheckedChanged is removed while Checked is set and added back after, so the
                // stored choice is shown without running the handler.
                if (Properties.MeasurementSettings.Default.TreadTakeHighestValue) {
                    radioTreadTakeHighestDepth.CheckedChanged -= new EventHandler(radioTreadDepthTaker_CheckedChanged);
                    radioTreadTakeHighestDepth.Checked = true;
                    radioTreadTakeHighestDepth.CheckedChanged += new EventHandler(radioTreadDepthTaker_CheckedChanged);
                }
                else {
                    radioTreadTakeAvgDepth.CheckedChanged -= new EventHandler(radioTreadDepthTaker_CheckedChanged);
                    radioTreadTakeAvgDepth.Checked = true;
                    radioTreadTakeAvgDepth.CheckedChanged += new EventHandler(radioTreadDepthTaker_CheckedChanged);
                }
                // Same pattern as the tread radios, driven by ShoulderTakeHighestValue: true
                // selects highest, false selects average.
                if (Properties.MeasurementSettings.Default.ShoulderTakeHighestValue) {
                    radioShoulderTakeHighestDepth.CheckedChanged -= new EventHandler(radioShoulderDepthTaker_CheckedChanged);
                    radioShoulderTakeHighestDepth.Checked = true;
                    radioShoulderTakeHighestDepth.CheckedChanged += new EventHandler(radioShoulderDepthTaker_CheckedChanged);
                }
                else {
                    radioShoulderTakeAvgDepth.CheckedChanged -= new EventHandler(radioShoulderDepthTaker_CheckedChanged);
                    radioShoulderTakeAvgDepth.Checked = true;
                    radioShoulderTakeAvgDepth.CheckedChanged += new EventHandler(radioShoulderDepthTaker_CheckedChanged);
                }

                // Both rounding handlers are detached before either radio changes, because
                // checking one radio also unchecks its sibling and would fire the sibling's
                // handler as well. If Rounding is neither Normal nor HalfSteps, neither radio is
                // checked.
                radioRoundNormal.CheckedChanged -= new EventHandler(RadioRound_CheckedChanged);
                radioRoundHalfSteps.CheckedChanged -= new EventHandler(RadioRound_CheckedChanged);
                if (Properties.Settings.Default.Rounding == ERoundType.Normal) {
                    radioRoundNormal.Checked = true;
                }
                else if (Properties.Settings.Default.Rounding == ERoundType.HalfSteps) {
                    radioRoundHalfSteps.Checked = true;
                }
                radioRoundNormal.CheckedChanged += new EventHandler(RadioRound_CheckedChanged);
                radioRoundHalfSteps.CheckedChanged += new EventHandler(RadioRound_CheckedChanged);

                //Visual Inspection settings
                this.visualInspectionsSettingsCtl.VisualInspections = guiController.VisualInspectionDefinitions;

                // The shoulder-area begin and end controls take their Enabled from this checkbox,
                // so they can only be edited while limiting is on. Their percentage converters run
                // on Format (setting to control) and on Parse (control to setting).
                checkEnableShoulderAreaLimiting.DataBindings.Add("Checked", Core.Properties.Settings.Default, "EnableLimitShoulderArea", true, DataSourceUpdateMode.OnPropertyChanged);
                Binding binding = new Binding("Value", Core.Properties.Settings.Default, "ShoulderAreaEnd", true, DataSourceUpdateMode.OnPropertyChanged);
                binding.Format += BindingConverters.ConvertPercentage;
                binding.Parse += BindingConverters.ParsePercentage;
                numSectorEnd.DataBindings.Add(binding);
                numSectorEnd.DataBindings.Add("Enabled", checkEnableShoulderAreaLimiting, "Checked");
                Binding binding0 = new Binding("Value", Core.Properties.Settings.Default, "ShoulderAreaBegin", true, DataSourceUpdateMode.OnPropertyChanged);
                binding0.Format += BindingConverters.ConvertPercentage;
                binding0.Parse += BindingConverters.ParsePercentage;
                numSectorBegin.DataBindings.Add(binding0);
                numSectorBegin.DataBindings.Add("Enabled", checkEnableShoulderAreaLimiting, "Checked");

                //..plausibility settings
                checkEnablePlausibilityTreadCheck.DataBindings.Add("Checked", Properties.MeasurementSettings.Default, "EnablePlausibilityCheckAtTread", true, DataSourceUpdateMode.OnPropertyChanged);
                checkEnablePlausibilityShoulderCheck.DataBindings.Add("Checked", Properties.MeasurementSettings.Default, "EnablePlausibilityCheckAtShoulder", true, DataSourceUpdateMode.OnPropertyChanged);

                //DOT Age settings
                checkDotAgeCheckEnabled.DataBindings.Add("Checked", Properties.Settings.Default, "DotAgeCheckEnabled", false, DataSourceUpdateMode.OnPropertyChanged);
                numDotAgeMarginal.DataBindings.Add("Value", Properties.Settings.Default, "MarginalDotAgeInYears", false, DataSourceUpdateMode.OnPropertyChanged);
                numDotAgeCritical.DataBindings.Add("Value", Properties.Settings.Default, "CriticalDotAgeInYears", false, DataSourceUpdateMode.OnPropertyChanged);

                //Tire recommendations
                checkAllowVehicleRecommendations.DataBindings.Add("Checked", Properties.Settings.Default, "AllowVehicleRecommendations", false, DataSourceUpdateMode.OnPropertyChanged);

                //Disable Sectors
                checkAllowDisableSectors.DataBindings.Add("Checked", Properties.MeasurementSettings.Default, "AllowDisableSectors", false, DataSourceUpdateMode.OnPropertyChanged);

                //Plausibility check for out of bounds values
                switch ((EUnplausibleDepthsVerficationMode)Properties.Settings.Default.UnplausibleDepthsVerficationMode) {
                    // The stored mode is an integer setting cast to the enum. A value matching
                    // none of the three cases leaves all radios as the designer set them. These
                    // radios are not bound, so picking one does not update the setting through a
                    // binding.
                    case EUnplausibleDepthsVerficationMode.NoNotification:
                        radioUnplausibleValuesNoNotify.Checked = true;
                        break;
                    case EUnplausibleDepthsVerficationMode.OnlyNotification:
                        radioUnplausibleValuesOnlyNotify.Checked = true;
                        break;
                    case EUnplausibleDepthsVerficationMode.Verify:
                        radioUnplausibleValuesVerify.Checked = true;
                        break;
                }

                //confirm every ocr picture?
                checkConfirmEveryOcrPicture.DataBindings.Add("Checked", Properties.Settings.Default, "OcrConfirmPhoto", false, DataSourceUpdateMode.OnPropertyChanged);
                // Auto-OCR is switched by the bound checkbox. The three mode radios take their
                // Enabled from its Checked state, so they grey out as soon as the box is cleared.
                checkAutoOcrEnabled.DataBindings.Add("Checked", Properties.Settings.Default, "EnableAutoOcr", false, DataSourceUpdateMode.OnPropertyChanged);
                radioAutoOcrEveryTire.DataBindings.Add("Enabled", checkAutoOcrEnabled, "Checked");
                radioAutoOcrAxlewise.DataBindings.Add("Enabled", checkAutoOcrEnabled, "Checked");
                radioAutoOcrOnlyOneTire.DataBindings.Add("Enabled", checkAutoOcrEnabled, "Checked");
                checkOcrAllowApplyAxlewise.DataBindings.Add("Checked", Properties.Settings.Default, "OcrAllowApplyAxlewise", false, DataSourceUpdateMode.OnPropertyChanged);
                checkOcrAllowApplyToAll.DataBindings.Add("Checked", Properties.Settings.Default, "OcrAllowApplyAll", false, DataSourceUpdateMode.OnPropertyChanged);
                numMinPlausibility.DataBindings.Add("Value", Properties.Settings.Default, "OcrMinPlausibility", false, DataSourceUpdateMode.OnPropertyChanged);
                checkDelayMeasureByOcr.DataBindings.Add("Checked", Properties.Settings.Default, "DelayedMeasurementForOcr", false, DataSourceUpdateMode.OnPropertyChanged);

                // The mode radios are set from the controller rather than bound; a mode outside
                // the three cases leaves them unchanged.
                switch (guiController.AutoOcrMode) {
                    case AutoOcrCaptureMode.EveryTire:
                        radioAutoOcrEveryTire.Checked = true;
                        break;
                    case AutoOcrCaptureMode.Axlewise:
                        radioAutoOcrAxlewise.Checked = true;
                        break;
                    case AutoOcrCaptureMode.FirstTire:
                        radioAutoOcrOnlyOneTire.Checked = true;
                        break;
                }

                // One radio per verification level; an unknown level leaves the whole group as
                // designed.
                switch (guiController.OcrVerificationUserLevel) {
                    case VerificationUserLevel.ShowNoResult:
                        radioOcrNotShowResult.Checked = true;
                        break;
                    case VerificationUserLevel.ShowResultIfLowPlausibility:
                        radioOcrShowResultByLowPlausi.Checked = true;
                        break;
                    case VerificationUserLevel.ShowResult:
                        radioOcrAlwaysShowResult.Checked = true;
                        break;
                    case VerificationUserLevel.ShowResultAndVerify:
                        radioOcrVerifyResult.Checked = true;
                        break;
                }
                checkSetWinterSuitableToWinter.DataBindings.Add("Checked", Properties.Settings.Default, "OcrSetWinterSuitableToWinter", false, DataSourceUpdateMode.OnPropertyChanged);

                //overlapping settings
                numStepWidthMedianAxial.DataBindings.Add("Value", Properties.MeasurementSettings.Default, "StepWidthMedianAxialMM", false, DataSourceUpdateMode.OnPropertyChanged);
                // The four step widths bind to measurement settings with formatting off and no
                // Format or Parse step, so the control Value goes to the setting as it is.
                numStepWidthMedianRadial.DataBindings.Add("Value", Properties.MeasurementSettings.Default, "StepWidthMedianRadialMM", false, DataSourceUpdateMode.OnPropertyChanged);
                numStepWidthEnvelopeAxial.DataBindings.Add("Value", Properties.MeasurementSettings.Default, "StepWidthEnvelopeAxialMM", false, DataSourceUpdateMode.OnPropertyChanged);
                numStepWidthEnvelopeRadial.DataBindings.Add("Value", Properties.MeasurementSettings.Default, "StepWidthEnvelopeRadialMM", false, DataSourceUpdateMode.OnPropertyChanged);

                //tire separation settings
                numSeparationMinGabLength.DataBindings.Add("Value", Properties.MeasurementSettings.Default, "SeparationMinGabLength", false, DataSourceUpdateMode.OnPropertyChanged);
                numSeparationMinTireWidth.DataBindings.Add("Value", Properties.MeasurementSettings.Default, "SeparationMinTireWidth", false, DataSourceUpdateMode.OnPropertyChanged);

                //cropping tire
                checkAutoCutTire.DataBindings.Add("Checked", Properties.MeasurementSettings.Default, "AutoCutTire", false, DataSourceUpdateMode.OnPropertyChanged);
                // The shoulder zone width uses the same percentage converters as the sector
                // limits, while the flank angle below is bound directly.
                Binding sBinding = new Binding("Value", Properties.MeasurementSettings.Default, "ZoneShoulderPercentage", true, DataSourceUpdateMode.OnPropertyChanged);
                sBinding.Format += BindingConverters.ConvertPercentage;
                sBinding.Parse += BindingConverters.ParsePercentage;
                numShoulderWidth.DataBindings.Add(sBinding);
                numFlankAngle.DataBindings.Add("Value", Properties.MeasurementSettings.Default, "MinFlankAngle", true, DataSourceUpdateMode.OnPropertyChanged);

                //Plausibility check
                numPlausibilityMaxTreadDelta.DataBindings.Add("Value", Properties.MeasurementSettings.Default, "MaxTreadDelta", false, DataSourceUpdateMode.OnPropertyChanged);
                numPlausibilityMaxShoulderToTreadDelta.DataBindings.Add("Value", Properties.MeasurementSettings.Default, "MaxShoulderToTreadDelta", false, DataSourceUpdateMode.OnPropertyChanged);

                //General settings
                checkFullScreen.DataBindings.Add("Checked", Properties.Settings.Default, "FullSizeMode", false, DataSourceUpdateMode.OnPropertyChanged);
                checkAutoUpdateSearchEnabled.DataBindings.Add("Checked", Properties.Settings.Default, "AutoUpdateSearchEnabled", false, DataSourceUpdateMode.OnPropertyChanged);
                checkAutoStart.CheckedChanged -= CheckAutoStart_CheckedChanged;
                try {
                    checkAutoStart.Checked = GuiController.IsAutoStartRegistered();
                } catch (Exception ex) {
                    // Reading the autostart registration can throw. The error is logged and the
                    // box shows Indeterminate, so neither state is claimed. Its handler is off
                    // during this and is attached again right after.
                    GuiController.Log(ex);
                    checkAutoStart.CheckState = CheckState.Indeterminate;
                }
                checkAutoStart.CheckedChanged += CheckAutoStart_CheckedChanged;

                //languages
                CultureInfo[] supportedCultures = guiController.GetSupportedLanguages();
                // The language table's Key column is the value that gets stored, and its Name
                // column is the text shown in the list; both language combos read from it.
                DataTable dtLanguages = new DataTable();
                dtLanguages.Columns.Add("Key", typeof(string));
                dtLanguages.Columns.Add("Name", typeof(string));
                // The first row has the key "Auto". It shows the system-language label plus the
                // parent of the default UI culture as an uppercase two-letter code: a default of
                // de-DE has parent de, shown as "(DE)". With no default UI culture, the
                // null-conditional chain yields null and the brackets stay empty.
                dtLanguages.Rows.Add(new object[] { "Auto", $"{Properties.Strings.SystemLanguage} ({CultureInfo.DefaultThreadCurrentUICulture?.Parent?.TwoLetterISOLanguageName.ToUpper()})" });
                foreach (CultureInfo supportedCulture in supportedCultures) {
                    // One row per supported culture, keyed by its culture name such as "fr-FR".
                    dtLanguages.Rows.Add(new object[] { supportedCulture.Name, $"{supportedCulture.NativeName?.ToUpperFirstChar()} ({supportedCulture.DisplayName})" });
                }

                cboDisplayLanguage.DisplayMember = "Name";
                cboDisplayLanguage.ValueMember = "Key";
                cboDisplayLanguage.DataSource = dtLanguages;
                // The drop-down shows every row up to 15: with 20 languages it shows 15 and
                // scrolls, with 4 it shows 4.
                cboDisplayLanguage.MaxDropDownItems = Math.Min(dtLanguages.Rows.Count, 15);
                // SelectedValue is bound after DataSource and ValueMember are set, so the stored
                // Language key can be matched against the Key column. The SelectedIndexChanged
                // handler is attached only afterwards, and the starting index is captured once the
                // stored language is selected.
                cboDisplayLanguage.DataBindings.Add("SelectedValue", Properties.Settings.Default, "Language", false, DataSourceUpdateMode.OnPropertyChanged);
                cboDisplayLanguage.SelectedIndexChanged += cboDisplayLanguage_SelectedIndexChanged;
                oldDisplayLanguageSelectedIndex = cboDisplayLanguage.SelectedIndex;

                cboOutputLanguage.DisplayMember = "Name";
                cboOutputLanguage.ValueMember = "Key";
                // The output list gets a copy of the table. If both combos used the same DataTable
                // in the form's binding context, they would share one currency manager, and
                // choosing a row in one would move the other.
                cboOutputLanguage.DataSource = dtLanguages.Copy();
                cboOutputLanguage.MaxDropDownItems = Math.Min(dtLanguages.Rows.Count, 15);
                cboOutputLanguage.DataBindings.Add("SelectedValue", Properties.Settings.Default, "OutputLanguage", false, DataSourceUpdateMode.OnPropertyChanged);
                // The output combo is enabled only while the "same as display language" box is
                // cleared. NegateBoolConvert turns Checked true into Enabled false, and
                // DataSourceUpdateMode.Never keeps Enabled from writing back to the checkbox.
                Binding activeBinding = new Binding("Enabled", checkOutLanguageSameDisplayLanguage, "Checked", false, DataSourceUpdateMode.Never);
                activeBinding.Format += BindingConverters.NegateBoolConvert;
                cboOutputLanguage.DataBindings.Add(activeBinding);
                cboOutputLanguage.SelectedIndexChanged += cboOutputLanguage_SelectedIndexChanged;
                // The label and icon copy the combo's Enabled state, so the whole row greys out
                // together.
                lblOutputLanguage.DataBindings.Add("Enabled", cboOutputLanguage, "Enabled");
                iconOutputLanguage.DataBindings.Add("Enabled", cboOutputLanguage, "Enabled");
                oldOutputLanguageSelectedIndex = cboOutputLanguage.SelectedIndex;
                // The checkbox gets its stored value first and its CheckedChanged handler only
                // then, so loading does not fire the handler.
                checkOutLanguageSameDisplayLanguage.DataBindings.Add("Checked", Properties.Settings.Default, "OutputLanguageIdenticalWithDisplayLanguage", false, DataSourceUpdateMode.OnPropertyChanged);
                checkOutLanguageSameDisplayLanguage.CheckedChanged += CheckOutLanguageSameDisplayLanguage_CheckedChanged;

                //Air pressure unit
                cboAirPressureUnit.DataSource = Enum.GetValues(typeof(Core.EPressureUnits));
                // The combo lists every value of the pressure unit enum. SelectedItem binds to the
                // controller's UnitPressure with formatting on, so choosing an item sets the unit
                // on the core controller instance directly.
                cboAirPressureUnit.DataBindings.Add("SelectedItem", Core.Controller.Instance, "UnitPressure", true, DataSourceUpdateMode.OnPropertyChanged);

                //Password
                Binding pwBinding = new Binding("Text", Properties.Settings.Default, "AppPasswordEncrypted");
                // The app password is stored encrypted. Format decrypts the stored string for
                // display and shows an empty box when it is null or empty. This binding names no
                // update mode, so the default OnValidation applies and the setting changes only
                // when the text box validates.
                pwBinding.Format += (object? s, ConvertEventArgs ea) => {
                    ea.Value = ea.Value as string is string pw && !string.IsNullOrEmpty(pw) ? ServerEncryption.Decrypt(pw, "") : "";
                };
                // Parse encrypts what was typed before it reaches the setting; an empty box stores
                // an empty string instead of an encrypted value.
                pwBinding.Parse += (object? s, ConvertEventArgs ea) => {
                    ea.Value = ea.Value as string is string pw && !string.IsNullOrEmpty(pw) ? ServerEncryption.EncryptTwoWay(pw, "<ENCRYPTION_KEY>") : "";
                };
                txtAppPassword.DataBindings.Add(pwBinding);

                // Like the password, these three checkboxes use the default OnValidation mode.
                // Their settings change when the control validates, not on every click.
                checkForbidMeasureMode.DataBindings.Add("Checked", Properties.Settings.Default, "ForbidMeasureModeWithoutPw");
                checkLoginToDeleteOrder.DataBindings.Add("Checked", Properties.Settings.Default, "LoginToDeleteOrders");
                checkLoginToUpdateSoftware.DataBindings.Add("Checked", Properties.Settings.Default, "LoginToUpdateSoftware");

                //app customer logo
                checkShowAppHeaderLogo.DataBindings.Add("Checked", Properties.Settings.Default, "ShowAppCustomerLogo", false, DataSourceUpdateMode.OnPropertyChanged);
                // The logo update is started without being awaited, so the rest of the setup
                // carries on while it runs.
                UpdateAppCustomerLogoAsync();

                //Custom Fields
                if (guiController.ProjectCustomPropertyFields != null) {
                    // Each custom field list may be null and is then skipped. Every field is
                    // wrapped in a row model together with the mandatory flag queried from the
                    // controller, so the grid can show both.
                    foreach (CustomPropertyBase? vehiclefield in guiController.ProjectCustomPropertyFields) {
                        vehicleCustomFields.Add(new CustomPropertyTableViewModel(vehiclefield, guiController.IsProjectCustomFieldMandatory(vehiclefield)));
                    }
                }
                if (guiController.TireCustomPropertyFields != null) {
                    foreach (CustomPropertyBase? tirefield in guiController.TireCustomPropertyFields) {
                        tireCustomFields.Add(new CustomPropertyTableViewModel(tirefield, guiController.IsTireCustomFieldMandatory(tirefield)));
                    }
                }

                //set table view fields and its binding datasource
                gridCustomProjectInfos.AutoGenerateColumns = false;
                // With AutoGenerateColumns off, the grids show only the designer columns, each
                // filled from the model property named in its DataPropertyName.
                colCustomProjectInfoName.DataPropertyName = "DisplayNameForTable";
                colCustomProjectInfoType.DataPropertyName = "PropertyType";
                colCustomProjectInfoRequired.DataPropertyName = "IsMandatoryField";
                gridCustomTireInfos.AutoGenerateColumns = false;
                colTireCustomPropertyName.DataPropertyName = "DisplayNameForTable";
                colTireCustomPropertyType.DataPropertyName = "PropertyType";
                colTireCustomPropertyMandatoryInput.DataPropertyName = "IsMandatoryField";
                gridCustomProjectInfos.DataSource = vehicleCustomFields;
                // The ListChanged handlers are attached after the lists were filled, so loading
                // them does not set the flags. Any later add, remove or item change in a grid sets
                // CustomVehicleFieldListChanged or CustomTireFieldListChanged to true, and nothing
                // here resets them.
                vehicleCustomFields.ListChanged += (s, ea) => {
                    CustomVehicleFieldListChanged = true;
                };
                gridCustomTireInfos.DataSource = tireCustomFields;
                tireCustomFields.ListChanged += (s, ea) => {
                    CustomTireFieldListChanged = true;
                };

                //List of licences
                UpdateLicenses();

                //VALMETIX auto download orders
                checkAutoShowUpOrderList.DataBindings.Add("Checked", Properties.Settings.Default, "AutoShowUpOrderList", false, DataSourceUpdateMode.OnPropertyChanged);

                //show id change warning
                Binding bind_show_warning = new Binding("Checked", Properties.Settings.Default, "AllowChangeID", false, DataSourceUpdateMode.OnPropertyChanged);
                // The checkbox means "show the warning", the inverse of AllowChangeID, so the
                // value is negated on both Format and Parse. AllowChangeID false shows a checked
                // box, and checking the box stores false.
                bind_show_warning.Format += BindingConverters.NegateBoolConvert;
                bind_show_warning.Parse += BindingConverters.NegateBoolConvert;
                checkShowIdChangeWarning.DataBindings.Add(bind_show_warning);

                //machine name
                tbOwnMachineName.DataBindings.Add("Text", Properties.VALMETIX.Default, "OwnDeviceAlias", false, DataSourceUpdateMode.OnPropertyChanged);
                radioChooseOwnMachineName.DataBindings.Add("Checked", Properties.VALMETIX.Default, "UseOwnServerAlias", false, DataSourceUpdateMode.OnPropertyChanged);
                // The alias text box is enabled straight from UseOwnServerAlias with mode Never,
                // so Enabled never writes back. The radio bound to the same setting uses
                // OnPropertyChanged, so selecting it updates the setting, and the setting's change
                // notification then enables the text box.
                tbOwnMachineName.DataBindings.Add("Enabled", Properties.VALMETIX.Default, "UseOwnServerAlias", false, DataSourceUpdateMode.Never);
                // The actual machine name is plain text from the controller singleton, not bound,
                // so it does not update while the dialog is open.
                lbActualMachineName.Text = GuiController.Instance.MachineName;

                //photoes
                radioAddPhotoAtFront.DataBindings.Add("Checked", Properties.Settings.Default, "AddNewPhotoesAtFront", false, DataSourceUpdateMode.OnPropertyChanged);
                // Both photo radios bind to AddNewPhotoesAtFront: the front radio directly, the
                // back radio through NegateBoolConvert on both sides. True checks front, false
                // checks back, and selecting back stores false.
                Binding binding2 = new Binding("Checked", Properties.Settings.Default, "AddNewPhotoesAtFront", false, DataSourceUpdateMode.OnPropertyChanged);
                binding2.Format += BindingConverters.NegateBoolConvert;
                binding2.Parse += BindingConverters.NegateBoolConvert;
                radioAddPhotoAtBack.DataBindings.Add(binding2);

                //vehicle input helper behavior
                radioStartBtnFinishProject.Checked = guiController.StartButtonBehavior == StartButtonBehavior.FinishProject;
                // The start-button radios are set from the controller, not bound. At most one
                // comparison matches, and if StartButtonBehavior is none of the three, all stay
                // unchecked.
                radioStartBtnFinishCreateProject.Checked = guiController.StartButtonBehavior == StartButtonBehavior.FinishCreateProject;
                radioStartBtnFinishCreateProjectMeasure.Checked = guiController.StartButtonBehavior == StartButtonBehavior.FinishCreateProjectMeasure;
                checkShowTreadWidths.DataBindings.Add("Checked", Properties.Settings.Default, "ShowTreadSizes", false, DataSourceUpdateMode.OnPropertyChanged);
                checkShowMixedTireSetup.DataBindings.Add("Checked", Properties.Settings.Default, "EnableMixedTireSetupInfo", false, DataSourceUpdateMode.OnPropertyChanged);
                checkMixedTireSetupByTireSizes.DataBindings.Add("Checked", Properties.Settings.Default, "MixedTireSetupByTireSizes", false, DataSourceUpdateMode.OnPropertyChanged);
                checkMixedTireSetupBySeasons.DataBindings.Add("Checked", Properties.Settings.Default, "MixedTireSetupBySeasons", false, DataSourceUpdateMode.OnPropertyChanged);
                checkMixedTireSetupByCalcTireWidth.DataBindings.Add("Checked", Properties.Settings.Default, "MixedTireSetupByTreadWidth", false, DataSourceUpdateMode.OnPropertyChanged);
                numMixedTireSetupTireWidthDeviation.DataBindings.Add("Value", Properties.Settings.Default, "MixedTireSetupTreadWidthDeviation", false, DataSourceUpdateMode.OnPropertyChanged);
                // The deviation field is editable only while the tread-width check is on; mode
                // Never keeps Enabled from writing back.
                numMixedTireSetupTireWidthDeviation.DataBindings.Add("Enabled", checkMixedTireSetupByCalcTireWidth, "Checked", false, DataSourceUpdateMode.Never);

                //General export settings
                checkUseCompressedGuf.DataBindings.Add("Checked", Properties.Settings.Default, "CompressGuf", false, DataSourceUpdateMode.OnPropertyChanged);

                //Auto export settings
                checkgbAutoExport.DataBindings.Add("Checked", Properties.Settings.Default, "AutoExport", false, DataSourceUpdateMode.OnPropertyChanged);
                // Only Format is hooked, so environment variables are expanded for display: a
                // stored %USERPROFILE%\Exports shows as the full profile path. Null or empty
                // values are left as they are. The temp directory binding below does the same.
                txtDefaultSavePath.DataBindings.Add("Text", Properties.Settings.Default, "DefaultExportPath", false, DataSourceUpdateMode.OnPropertyChanged).Format += (object? sender, ConvertEventArgs args) => {
                    if (args.Value is string path && !string.IsNullOrEmpty(path)) {
                        args.Value = Environment.ExpandEnvironmentVariables(path);
                    }
                };
                txtExportTempDirectory.DataBindings.Add("Text", Properties.Settings.Default, "AutoExportTempDirectory", false, DataSourceUpdateMode.OnPropertyChanged).Format += (object? sender, ConvertEventArgs args) => {
                    if (args.Value is string path && !string.IsNullOrEmpty(path)) {
                        args.Value = Environment.ExpandEnvironmentVariables(path);
                    }
                };

                //username for ftp
                txtExportUsername.DataBindings.Add("Text", Properties.Authentifications.Default, "ExportFtpUser", false, DataSourceUpdateMode.OnPropertyChanged);

                //password for ftp
                Binding ftppwBinding = txtExportPassword.DataBindings.Add("Text", Properties.Authentifications.Default, "ExportFtpPwEncrypted", false, DataSourceUpdateMode.OnPropertyChanged);
                // The FTP password Format decrypts only a non-empty stored string; null or empty
                // values pass through unchanged.
                ftppwBinding.Format += (object? s, ConvertEventArgs ea) => {
                    if (ea.Value is string str && !string.IsNullOrEmpty(str)) {
                        ea.Value = ServerEncryption.Decrypt(str, "");
                    }
                };
                // Parse trims the input and encrypts it when something is left. Empty or
                // whitespace-only input is passed on untouched and untrimmed, so "  " stays "  ".
                ftppwBinding.Parse += (object? s, ConvertEventArgs ea) => {
                    if (ea.Value is string str && !string.IsNullOrEmpty(str.Trim())) {
                        ea.Value = ServerEncryption.EncryptTwoWay(str.Trim(), "<ENCRYPTION_KEY>");
                    }
                };

                //data export
                checkExportProjectFile.DataBindings.Add("Checked", Properties.Settings.Default, "AutoExportProject", false, DataSourceUpdateMode.OnPropertyChanged);
                checkExportTreadDepthImage.DataBindings.Add("Checked", Properties.Settings.Default, "AutoExportTreadDepthRatingImg", false, DataSourceUpdateMode.OnPropertyChanged);
                checkExportFalsecolor.DataBindings.Add("Checked", Properties.Settings.Default, "AutoExportFalseColorImg", false, DataSourceUpdateMode.OnPropertyChanged);
                checkExportXml.DataBindings.Add("Checked", Properties.Settings.Default, "AutoExportXml", false, DataSourceUpdateMode.OnPropertyChanged);
                checkExportProtocol.DataBindings.Add("Checked", Properties.Settings.Default, "AutoExportPdf", false, DataSourceUpdateMode.OnPropertyChanged);

                // The Temp variants mirror the checkboxes above, each bound to its own
                // AutoExportTemp setting, so each kind of file is switched separately for the temp
                // directory.
                checkExportTempProjectFile.DataBindings.Add("Checked", Properties.Settings.Default, "AutoExportTempProject", false, DataSourceUpdateMode.OnPropertyChanged);
                checkExportTempTreadDepthImage.DataBindings.Add("Checked", Properties.Settings.Default, "AutoExportTempTreadDepthRatingImg", false, DataSourceUpdateMode.OnPropertyChanged);
                checkExportTempFalsecolor.DataBindings.Add("Checked", Properties.Settings.Default, "AutoExportTempFalseColorImg", false, DataSourceUpdateMode.OnPropertyChanged);
                checkExportTempXml.DataBindings.Add("Checked", Properties.Settings.Default, "AutoExportTempXml", false, DataSourceUpdateMode.OnPropertyChanged);
                checkExportTempProtocol.DataBindings.Add("Checked", Properties.Settings.Default, "AutoExportTempPdf", false, DataSourceUpdateMode.OnPropertyChanged);

                //photo export settings
                checkExportVehiclePhotoes.DataBindings.Add("Checked", Properties.Settings.Default, "AutoExportVehiclePhotoes", false, DataSourceUpdateMode.OnPropertyChanged);
                checkExportTempVehiclePhotoes.DataBindings.Add("Checked", Properties.Settings.Default, "AutoExportTempVehiclePhotoes", false, DataSourceUpdateMode.OnPropertyChanged);
                checkExportTirePhotoes.DataBindings.Add("Checked", Properties.Settings.Default, "AutoExportTirePhotoes", false, DataSourceUpdateMode.OnPropertyChanged);
                checkExportTempTirePhotoes.DataBindings.Add("Checked", Properties.Settings.Default, "AutoExportTempTirePhotoes", false, DataSourceUpdateMode.OnPropertyChanged);

                checkExportAfterAllMeasured.DataBindings.Add("Checked", Properties.Settings.Default, "ExportAfterAllMeasured", false, DataSourceUpdateMode.OnPropertyChanged);

                //export settings for printing
                checkAutoPrintPrintout.DataBindings.Add("Checked", Properties.Settings.Default, "AutoPrintPrintout", false, DataSourceUpdateMode.OnPropertyChanged);

                //export settings for milanix
                checkAsaExport.DataBindings.Add("Checked", Properties.MilanixSettings.Default, "AsaEnabled");

                //export advanced settings
                checkInsertTimestampForMissingID.DataBindings.Add("Checked", Properties.Settings.Default, "GenerateExportNameForMissingID", false, DataSourceUpdateMode.OnPropertyChanged);
                checkCheckFilesAfterExport.DataBindings.Add("Checked", Properties.Settings.Default, "CheckFileSizesAfterExport", false, DataSourceUpdateMode.OnPropertyChanged);
                checkCloseConnectionAfterExport.DataBindings.Add("Checked", Properties.Settings.Default, "CloseConnectionAfterExport", false, DataSourceUpdateMode.OnPropertyChanged);

                // The current export destination type is read and passed straight back to its
                // setter, so whatever that setter updates starts from the stored value.
                SetExportDestType(GetExportDestType());

                cboExportVersion.DataSource = Tirescan.Core.Controller.SupportedExportVersions;
                // The combo's Text, not SelectedItem, is bound to the controller's ExportVersion
                // with formatting on, so the shown text is what goes back to the controller.
                cboExportVersion.DataBindings.Add("Text", guiController, "ExportVersion", true, DataSourceUpdateMode.OnPropertyChanged);

                //export temp dir cleanup
                checkTempDirCleanUpEnabled.DataBindings.Add("Checked", Properties.Settings.Default, "ExportTempDirCleanUpEnabled", false, DataSourceUpdateMode.OnPropertyChanged);
                // The setting holds seconds and the control shows whole days. 604800 seconds is a
                // 7-day TimeSpan, so 7 is shown; 90000 seconds (1 day 1 hour) shows 1, because
                // Days drops the remainder.
                Binding tempCleanUpMaxAge = numTempDirCleanUpDuration.DataBindings.Add("Value", Properties.Settings.Default, "ExportTempDirCleanUpDurationSecs", false, DataSourceUpdateMode.OnPropertyChanged);
                tempCleanUpMaxAge.Format += (sender, args) => {
                    args.Value = TimeSpan.FromSeconds((long)args.Value).Days;
                };
                // Parse turns the shown number back into seconds via whole days: 7 becomes a 7-day
                // TimeSpan and is stored as 604800. A fractional value is cut down by the int
                // cast.
                tempCleanUpMaxAge.Parse += (sender, args) => {
                    args.Value = new TimeSpan((int)(double)args.Value, 0, 0, 0).TotalSeconds;
                };

                // Two radios share the integer ExportTempDirDeleteWay, where 1 belongs to this
                // radio and 0 to the recycle-bin radio. Format checks this radio only for 1, and
                // Parse stores 1 when it is checked and 0 when it is cleared.
                Binding tempCleanUpWayFinally = new Binding("Checked", Properties.Settings.Default, "ExportTempDirDeleteWay", false, DataSourceUpdateMode.OnPropertyChanged);
                tempCleanUpWayFinally.Format += (sender, args) => {
                    args.Value = 1 == (int)args.Value;
                };
                tempCleanUpWayFinally.Parse += (sender, args) => {
                    args.Value = (bool)args.Value ? 1 : 0;
                };
                radioTempDirDeleteWayFinally.DataBindings.Add(tempCleanUpWayFinally);

                // The recycle-bin radio is the mirror image: it is checked for 0, and Parse stores
                // 0 when checked and 1 when cleared. Whichever radio the user picks, the two
                // bindings write the same value as the other one unchecks.
                Binding tempCleanUpWayBin = new Binding("Checked", Properties.Settings.Default, "ExportTempDirDeleteWay", false, DataSourceUpdateMode.OnPropertyChanged);
                tempCleanUpWayBin.Format += (sender, args) => {
                    args.Value = 0 == (int)args.Value;
                };
                tempCleanUpWayBin.Parse += (sender, args) => {
                    args.Value = !(bool)args.Value ? 1 : 0;
                };
                radioTempDirDeleteWayRecycleBin.DataBindings.Add(tempCleanUpWayBin);

                numTempDirCleanUpDuration.DataBindings.Add("Enabled", checkTempDirCleanUpEnabled, "Checked");

                //post processing
                checkPostProcessingEnabled.DataBindings.Add("Checked", Properties.Settings.Default, "PostProcessingEnabled", false, DataSourceUpdateMode.OnPropertyChanged);
                // The TextChanged handler is off while the binding is added, because adding it
                // sets Text from the stored path and would otherwise run the handler at load.
                txtPostProcessingDirectory.TextChanged -= txtPostProcessingDirectory_TextChanged;
                txtPostProcessingDirectory.DataBindings.Add("Text", Properties.Settings.Default, "PostProcessingPath", true, DataSourceUpdateMode.OnPropertyChanged);
                txtPostProcessingDirectory.TextChanged += txtPostProcessingDirectory_TextChanged;

                //gui advanced behavior
                checkForgottenTireInputs.DataBindings.Add("Checked", Properties.Settings.Default, "CheckForgottenTireInputs", false, DataSourceUpdateMode.OnPropertyChanged);
                checkDotOnlyAllowNumbers.DataBindings.Add("Checked", Properties.Settings.Default, "DotOnlyUseWeekCode", false, DataSourceUpdateMode.OnPropertyChanged);
                checkVerifyDot.DataBindings.Add("Checked", Properties.Settings.Default, "VerifyDOT", false, DataSourceUpdateMode.OnPropertyChanged);
                checkAllowTireSizeInputHelper.DataBindings.Add("Checked", Properties.Settings.Default, "AllowTireSizeInputHelper", false, DataSourceUpdateMode.OnPropertyChanged);

                //mandatory inputs
                checkReqTireArticle.DataBindings.Add("Checked", Properties.Settings.Default, "MandatoryInputTireArticle");
                checkReqTireManufacturer.DataBindings.Add("Checked", Properties.Settings.Default, "MandatoryInputTireManufacturer");
                checkReqTireModel.DataBindings.Add("Checked", Properties.Settings.Default, "MandatoryInputTireModel");
                checkReqTireSize.DataBindings.Add("Checked", Properties.Settings.Default, "MandatoryInputTireSize");
                checkReqSpeedIndex.DataBindings.Add("Checked", Properties.Settings.Default, "MandatoryInputTireSpeedIndex");
                checkReqTireLoadIndex.DataBindings.Add("Checked", Properties.Settings.Default, "MandatoryInputTireLoadIndex");
                checkReqTireDot.DataBindings.Add("Checked", Properties.Settings.Default, "MandatoryInputTireDot");
                checkReqTirePressure.DataBindings.Add("Checked", Properties.Settings.Default, "MandatoryInputTirePressure");
                checkReqTireRdks.DataBindings.Add("Checked", Properties.Settings.Default, "MandatoryInputTireRdks");
                checkReqTireRimType.DataBindings.Add("Checked", Properties.Settings.Default, "MandatoryInputTireRimType");
                checkReqTireRimDesignation.DataBindings.Add("Checked", Properties.Settings.Default, "MandatoryInputTireRimDesignation");
                checkReqTireSeason.DataBindings.Add("Checked", Properties.Settings.Default, "MandatoryInputTireSeason");
                // The vehicle ID box has no binding and is set to true on every load, so its state
                // is never stored.
                checkReqVehicleId.Checked = true; // always mandatory
                checkReqVin.DataBindings.Add("Checked", Properties.Settings.Default, "MandatoryInputVehicleVin");
                checkReqVehicleManufacturer.DataBindings.Add("Checked", Properties.Settings.Default, "MandatoryInputVehicleManufacturer");
                checkReqVehicleModel.DataBindings.Add("Checked", Properties.Settings.Default, "MandatoryInputVehicleModel");
                checkReqVehicleLicensePlate.DataBindings.Add("Checked", Properties.Settings.Default, "MandatoryInputVehicleLicensePlate");
                checkReqVehicleMileage.DataBindings.Add("Checked", Properties.Settings.Default, "MandatoryInputVehicleMileage");

                //Tire Article List settings
                if (cboAutocompleteSource.SelectedIndex != Properties.Settings.Default.AutocompleteListSource) {
                    // The index is only touched when it differs from the stored one, and only if
                    // the stored index exists in the list: a stored 3 with two items keeps the
                    // current selection. The handler is detached so the restore does not count as
                    // a user choice.
                    cboAutocompleteSource.SelectedIndexChanged -= cboAutocompleteSource_SelectedIndexChanged;
                    if (Properties.Settings.Default.AutocompleteListSource < cboAutocompleteSource.Items.Count) {
                        cboAutocompleteSource.SelectedIndex = Properties.Settings.Default.AutocompleteListSource;
                    }
                    cboAutocompleteSource.SelectedIndexChanged += cboAutocompleteSource_SelectedIndexChanged;
                }
                checkAutoUpdateAutocompleteList.DataBindings.Add("Checked", Properties.Settings.Default, "AllowAutomaticUpdateAutocompleteList", false, DataSourceUpdateMode.OnPropertyChanged);
                // string.Format fills the placeholder in the designer help text with the
                // autocomplete list file name; the QR converter label below is filled the same
                // way.
                helpAutocompleteAllowUpdate.HelpText = string.Format(helpAutocompleteAllowUpdate.HelpText, TIRE_AUTOCOMPLETE_LIST_FILENAME);

                //Barcode/-Code & Qr-Code
                UpdateTireArticleListStatus();
                UpdateCustomQrConverter();
                // QrIsAlwaysFormatted comes from the controller, and the handler is attached only
                // after Checked is set.
                checkQrAlwaysFormatted.Checked = guiController.QrIsAlwaysFormatted;
                checkQrAlwaysFormatted.CheckedChanged += checkQrAlwaysFormatted_CheckedChanged;
                checkBarcodeUseCreate.DataBindings.Add("Checked", Properties.Settings.Default, "QrAdditionCreateProject", false, DataSourceUpdateMode.OnPropertyChanged);
                checkBarcodeUseId.DataBindings.Add("Checked", Properties.Settings.Default, "QrAdditionSetIdText", false, DataSourceUpdateMode.OnPropertyChanged);
                checkBarcodeUseStart.DataBindings.Add("Checked", Properties.Settings.Default, "QrAdditionStartMeasurement", false, DataSourceUpdateMode.OnPropertyChanged);
                checkBarcodeUseExport.DataBindings.Add("Checked", Properties.Settings.Default, "QrAdditionExportProject", false, DataSourceUpdateMode.OnPropertyChanged);
                lblQrConverterLocation.Text = string.Format(lblQrConverterLocation.Text, GuiController.CustomQrConverterLocation);

                //tire photo settings
                checkTirePhotoesCropWheel.DataBindings.Add("Checked", Properties.Settings.Default, "CropWheelInImage", false, DataSourceUpdateMode.OnPropertyChanged);
                checkTirePhotoesBlurBackground.DataBindings.Add("Checked", Properties.Settings.Default, "BlurWheelBackgroundInImage", false, DataSourceUpdateMode.OnPropertyChanged);
                // The crop percentage uses the same percentage converters as above, here with
                // formatting off.
                Binding redPercBind1 = new Binding("Value", Properties.Settings.Default, "CropWheelInImagePercentage", false, DataSourceUpdateMode.OnPropertyChanged);
                redPercBind1.Format += BindingConverters.ConvertPercentage;
                redPercBind1.Parse += BindingConverters.ParsePercentage;
                numCropTireInPhotoPercentage.DataBindings.Add(redPercBind1);
                Binding redPercBind3 = new Binding("Value", Properties.Settings.Default, "BlurWheelBackgroundTint", false, DataSourceUpdateMode.OnPropertyChanged);
                // The tint is stored as a color, but only its alpha is edited, shown as a percent.
                // Alpha 128 gives 128/255*100 = 50.2, rounded to 50. A value that is not a Color
                // shows 0.
                redPercBind3.Format += (object? s, ConvertEventArgs ea) => {
                    if (ea.Value is Color col) {
                        ea.Value = Math.Round((col.A / 255.0) * 100);
                    } else {
                        ea.Value = 0d;
                    }
                };
                // Parse builds a white color whose alpha comes from the percent. 50 gives 127.5,
                // which Math.Round by default rounds to the even 128; 100 gives 255. A value that
                // is not a double stores fully transparent white.
                redPercBind3.Parse += (object? s, ConvertEventArgs ea) => {
                    if (ea.Value is double d) {
                        ea.Value = Color.FromArgb((int)Math.Round((d / 100) * 255), Color.White);
                    } else {
                        ea.Value = Color.FromArgb(0, Color.White);
                    }
                };
                numBackgroundColorOpacityPercentage.DataBindings.Add(redPercBind3);

                //Live vehicle cam settings
                checkEnableVehicleCam.DataBindings.Add("Checked", Properties.Camera.Default, "EnableVehicleCamera", false, DataSourceUpdateMode.OnPropertyChanged);
                txtVehicleCameraName.DataBindings.Add("Text", Core.Properties.Settings.Default, "VehicleWebcamName");
                checkEnableTireCam.DataBindings.Add("Checked", Properties.Camera.Default, "EnableTireCamera", false, DataSourceUpdateMode.OnPropertyChanged);
                txtTireCameraName.DataBindings.Add("Text", Core.Properties.Settings.Default, "TireWebcamName");

                // The Format handlers also copy the webcam choice into the controller each time
                // the binding formats, both on load and whenever the setting changes. They read
                // the setting itself, not the value being formatted.
                radioUseVehicleWebcam.DataBindings.Add("Checked", Properties.Camera.Default, "VehicleCameraUseWebcam", false, DataSourceUpdateMode.OnPropertyChanged).Format += (s, a) => {
                    controller.UseExternalVehicleCamera = Properties.Camera.Default.VehicleCameraUseWebcam;
                };
                // Both source radios of each camera are enabled only while that camera's enable
                // box is checked.
                radioUseVehicleIntegratedCam.DataBindings.Add("Enabled", checkEnableVehicleCam, "Checked");
                radioUseVehicleWebcam.DataBindings.Add("Enabled", checkEnableVehicleCam, "Checked");
                radioUseTireWebcam.DataBindings.Add("Checked", Properties.Camera.Default, "TireCameraUseWebcam", false, DataSourceUpdateMode.OnPropertyChanged).Format += (s, a) => {
                    controller.UseExternalTireCamera = Properties.Camera.Default.TireCameraUseWebcam;
                };
                radioUseTireIntegratedCam.DataBindings.Add("Enabled", checkEnableTireCam, "Checked");
                radioUseTireWebcam.DataBindings.Add("Enabled", checkEnableTireCam, "Checked");

                // The integrated-camera radios have no binding. They are set after the webcam
                // radios got their stored value, as the complement, so exactly one radio of each
                // pair is checked.
                radioUseVehicleIntegratedCam.Checked = !radioUseVehicleWebcam.Checked;
                radioUseTireIntegratedCam.Checked = !radioUseTireWebcam.Checked;

                checkTcLightingEnabled.DataBindings.Add("Checked", Properties.Settings.Default, "UseTireCameraLighting", false, DataSourceUpdateMode.OnPropertyChanged);
                // The lighting button follows the setting rather than the checkbox, with mode
                // Never. Because the checkbox writes on every change, the button still follows it
                // through the setting.
                btnOpenTCLightingSettings.DataBindings.Add("Enabled", Properties.Settings.Default, "UseTireCameraLighting", false, DataSourceUpdateMode.Never);

                //Extension settings
                lblExtensionLoaded.Image = guiController.IsCustomerExtensionLoaded ? Properties.Resources.Accept_16x16_green : Properties.Resources.Close_16x16;
                // The icon shows whether a customer extension is loaded. Name, description and
                // version are filled only then, and the settings page button is enabled only if
                // the extension reports one.
                if (guiController.IsCustomerExtensionLoaded) {
                    lblExtensionName.Text = guiController.CustomerExtension.ExtensionName;
                    lblExtensionDescription.Text = guiController.CustomerExtension.ExtensionDescription;
                    lblExtensionVersion.Text = guiController.CustomerExtension.ExtensionVersion.ToString();
                    btnExtensionOpenSettingsPage.Enabled = guiController.CustomerExtension.HasSettingsPage;
                } else {
                    btnExtensionOpenSettingsPage.Enabled = false;
                }


                //Milanix L-Serie
                checkMilanixEnabled.DataBindings.Add("Checked", Properties.MilanixSettings.Default, "AsaEnabled", false, DataSourceUpdateMode.OnPropertyChanged);
                checkAcceptIdFromMilanix.DataBindings.Add("Checked", Properties.MilanixSettings.Default, "AcceptAsaId", false, DataSourceUpdateMode.OnPropertyChanged);
                checkAsaExportRimImageToXml.DataBindings.Add("Checked", Properties.MilanixSettings.Default, "AsaExportRimImageToXml", false, DataSourceUpdateMode.OnPropertyChanged);
                checkAsaExportVehicleImageToXml.DataBindings.Add("Checked", Properties.MilanixSettings.Default, "AsaExportVehicleImageToXml");
                checkAsaExportPdf.DataBindings.Add("Checked", Properties.MilanixSettings.Default, "AsaExportPdf");
                // The four options are enabled only while the enable box above is checked. That
                // box and the ASA export checkbox in the export section both bind to AsaEnabled,
                // so a change written through one shows up in the other via the setting.
                checkAcceptIdFromMilanix.DataBindings.Add("Enabled", checkMilanixEnabled, "Checked");
                checkAsaExportRimImageToXml.DataBindings.Add("Enabled", checkMilanixEnabled, "Checked");
                checkAsaExportVehicleImageToXml.DataBindings.Add("Enabled", checkMilanixEnabled, "Checked");
                checkAsaExportPdf.DataBindings.Add("Enabled", checkMilanixEnabled, "Checked");
                Binding asaDlocBinding = txtMilanixDloc.DataBindings.Add("Text", Properties.MilanixSettings.Default, "AsaDLoc", false, DataSourceUpdateMode.OnPropertyChanged);
                // When the stored DLoc is empty and the box is not focused, the controller's
                // GetMilanixDLoc value is shown instead. The focus check stops the box from
                // refilling itself while the user is clearing it.
                asaDlocBinding.Format += (s, ea) => {
                    if (!txtMilanixDloc.Focused && string.IsNullOrEmpty(ea.Value as string)) {
                        ea.Value = guiController.GetMilanixDLoc();
                    }
                };
                txtMilanixDloc.DataBindings.Add("Enabled", Properties.MilanixSettings.Default, "AsaEnabled", false, DataSourceUpdateMode.Never).Format += BindingConverters.NegateBoolConvert;

                //Web Api settings
                numWebApiPort.DataBindings.Add("Value", Core.Properties.Settings.Default, "WebApiPort", false, DataSourceUpdateMode.OnPropertyChanged);
                Binding bindWebApiPort = new Binding("Enabled", checkWebApiEnabled, "Checked", false, DataSourceUpdateMode.Never);
                bindWebApiPort.Format += BindingConverters.NegateBoolConvert;
                numWebApiPort.DataBindings.Add(bindWebApiPort);
                btnWebApiOpenHelpPage.DataBindings.Add("Enabled", checkWebApiEnabled, "Checked", false, DataSourceUpdateMode.Never);
                // With the firewall on, the network-access box follows the Web API checkbox and
                // starts from IsWebApiAccessable. Otherwise it is switched to three states, shown
                // as Indeterminate and disabled.
                if (guiController.IsFirewallOn) {
                    checkWebApiAllowNetworkAccess.DataBindings.Add("Enabled", checkWebApiEnabled, "Checked", false, DataSourceUpdateMode.OnPropertyChanged);
                    checkWebApiAllowNetworkAccess.Checked = guiController.IsWebApiAccessable();
                } else {
                    checkWebApiAllowNetworkAccess.ThreeState = true;
                    checkWebApiAllowNetworkAccess.CheckState = CheckState.Indeterminate;
                    checkWebApiAllowNetworkAccess.Enabled = false;
                }

                //Tab Service - Settings for Tech-Support only
                if (!guiController.AdminMode) {
                    // The service tab is removed unless the controller is in admin mode. Its
                    // controls are still set up below, so the test-license checkbox is configured
                    // either way.
                    tabControl.TabPages.Remove(tabService);
                }
                checkEnableTestLicenseDb.Checked = guiController.UseTestLicenseDb;
                // The handler tries to switch the license database. If the controller throws, the
                // checkbox is put back to the controller's current value and the error is shown.
                // Setting Checked there fires this handler again, which assigns the unchanged
                // value.
                checkEnableTestLicenseDb.CheckedChanged += (sender, args) => {
                    try {
                        guiController.UseTestLicenseDb = checkEnableTestLicenseDb.Checked;
                    } catch (Exception ex) {
                        checkEnableTestLicenseDb.Checked = guiController.UseTestLicenseDb;
                        FormMessageHandler.HandleError(ex, "");
                        return;
                    }
                };

                //Update GUI
                UpdateGui();
                // Centring comes last, after UpdateGui has refreshed the controls with every
                // binding already in place.
                CenterToParent();
            } catch (Exception ex) {
                // Any exception from the setup is reported through the controller with its
                // message. DialogResult is then set to Abort, which closes a dialog shown with
                // ShowDialog and tells the caller that loading failed.
                GuiController.HandleErrors(ex, "Loading settings", $"Error occured: {ex.Message}");
                DialogResult = DialogResult.Abort;
            }
        }
    }
}
