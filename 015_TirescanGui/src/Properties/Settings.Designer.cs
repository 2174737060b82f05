namespace Tirescan.Gui.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.14.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AddNewPhotoesAtFront {
            get {
                return ((bool)(this["AddNewPhotoesAtFront"]));
            }
            set {
                this["AddNewPhotoesAtFront"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AdditionalFeaturesCollapsed {
            get {
                return ((bool)(this["AdditionalFeaturesCollapsed"]));
            }
            set {
                this["AdditionalFeaturesCollapsed"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AllowAutomaticUpdateAutocompleteList {
            get {
                return ((bool)(this["AllowAutomaticUpdateAutocompleteList"]));
            }
            set {
                this["AllowAutomaticUpdateAutocompleteList"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AllowChangeID {
            get {
                return ((bool)(this["AllowChangeID"]));
            }
            set {
                this["AllowChangeID"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AllowTireSizeInputHelper {
            get {
                return ((bool)(this["AllowTireSizeInputHelper"]));
            }
            set {
                this["AllowTireSizeInputHelper"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AllowVehicleRecommendations {
            get {
                return ((bool)(this["AllowVehicleRecommendations"]));
            }
            set {
                this["AllowVehicleRecommendations"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AppPasswordEncrypted {
            get {
                return ((string)(this["AppPasswordEncrypted"]));
            }
            set {
                this["AppPasswordEncrypted"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ApplicationTitle {
            get {
                return ((string)(this["ApplicationTitle"]));
            }
            set {
                this["ApplicationTitle"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2000-01-01")]
        public System.DateTime AutoCompleteListLastDownloadDate {
            get {
                return ((System.DateTime)(this["AutoCompleteListLastDownloadDate"]));
            }
            set {
                this["AutoCompleteListLastDownloadDate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AutoExport {
            get {
                return ((bool)(this["AutoExport"]));
            }
            set {
                this["AutoExport"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AutoExportFalseColorImg {
            get {
                return ((bool)(this["AutoExportFalseColorImg"]));
            }
            set {
                this["AutoExportFalseColorImg"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutoExportPdf {
            get {
                return ((bool)(this["AutoExportPdf"]));
            }
            set {
                this["AutoExportPdf"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutoExportProject {
            get {
                return ((bool)(this["AutoExportProject"]));
            }
            set {
                this["AutoExportProject"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("%TEMP%\\TireScan\\Export")]
        public string AutoExportTempDirectory {
            get {
                return ((string)(this["AutoExportTempDirectory"]));
            }
            set {
                this["AutoExportTempDirectory"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AutoExportTempFalseColorImg {
            get {
                return ((bool)(this["AutoExportTempFalseColorImg"]));
            }
            set {
                this["AutoExportTempFalseColorImg"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AutoExportTempPdf {
            get {
                return ((bool)(this["AutoExportTempPdf"]));
            }
            set {
                this["AutoExportTempPdf"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AutoExportTempProject {
            get {
                return ((bool)(this["AutoExportTempProject"]));
            }
            set {
                this["AutoExportTempProject"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AutoExportTempTirePhotoes {
            get {
                return ((bool)(this["AutoExportTempTirePhotoes"]));
            }
            set {
                this["AutoExportTempTirePhotoes"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AutoExportTempTreadDepthRatingImg {
            get {
                return ((bool)(this["AutoExportTempTreadDepthRatingImg"]));
            }
            set {
                this["AutoExportTempTreadDepthRatingImg"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AutoExportTempVehiclePhotoes {
            get {
                return ((bool)(this["AutoExportTempVehiclePhotoes"]));
            }
            set {
                this["AutoExportTempVehiclePhotoes"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AutoExportTempXml {
            get {
                return ((bool)(this["AutoExportTempXml"]));
            }
            set {
                this["AutoExportTempXml"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AutoExportTirePhotoes {
            get {
                return ((bool)(this["AutoExportTirePhotoes"]));
            }
            set {
                this["AutoExportTirePhotoes"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AutoExportTreadDepthRatingImg {
            get {
                return ((bool)(this["AutoExportTreadDepthRatingImg"]));
            }
            set {
                this["AutoExportTreadDepthRatingImg"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AutoExportVehiclePhotoes {
            get {
                return ((bool)(this["AutoExportVehiclePhotoes"]));
            }
            set {
                this["AutoExportVehiclePhotoes"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutoExportXml {
            get {
                return ((bool)(this["AutoExportXml"]));
            }
            set {
                this["AutoExportXml"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int AutoOcrCaptureMode {
            get {
                return ((int)(this["AutoOcrCaptureMode"]));
            }
            set {
                this["AutoOcrCaptureMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AutoPrintPrintout {
            get {
                return ((bool)(this["AutoPrintPrintout"]));
            }
            set {
                this["AutoPrintPrintout"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutoShowUpOrderList {
            get {
                return ((bool)(this["AutoShowUpOrderList"]));
            }
            set {
                this["AutoShowUpOrderList"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutoTransferRimType {
            get {
                return ((bool)(this["AutoTransferRimType"]));
            }
            set {
                this["AutoTransferRimType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutoUpdateSearchEnabled {
            get {
                return ((bool)(this["AutoUpdateSearchEnabled"]));
            }
            set {
                this["AutoUpdateSearchEnabled"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int AutocompleteListSource {
            get {
                return ((int)(this["AutocompleteListSource"]));
            }
            set {
                this["AutocompleteListSource"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Control+F1")]
        public string BarcodeReaderPrefix {
            get {
                return ((string)(this["BarcodeReaderPrefix"]));
            }
            set {
                this["BarcodeReaderPrefix"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Shift+Control+F1")]
        public string BarcodeReaderSuffix {
            get {
                return ((string)(this["BarcodeReaderSuffix"]));
            }
            set {
                this["BarcodeReaderSuffix"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool BlurWheelBackgroundInImage {
            get {
                return ((bool)(this["BlurWheelBackgroundInImage"]));
            }
            set {
                this["BlurWheelBackgroundInImage"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("128, 255, 255, 255")]
        public global::System.Drawing.Color BlurWheelBackgroundTint {
            get {
                return ((global::System.Drawing.Color)(this["BlurWheelBackgroundTint"]));
            }
            set {
                this["BlurWheelBackgroundTint"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool CheckFileSizesAfterExport {
            get {
                return ((bool)(this["CheckFileSizesAfterExport"]));
            }
            set {
                this["CheckFileSizesAfterExport"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool CheckForgottenTireInputs {
            get {
                return ((bool)(this["CheckForgottenTireInputs"]));
            }
            set {
                this["CheckForgottenTireInputs"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool CheckTireInfoDiffers {
            get {
                return ((bool)(this["CheckTireInfoDiffers"]));
            }
            set {
                this["CheckTireInfoDiffers"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool CloseConnectionAfterExport {
            get {
                return ((bool)(this["CloseConnectionAfterExport"]));
            }
            set {
                this["CloseConnectionAfterExport"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool CompressGuf {
            get {
                return ((bool)(this["CompressGuf"]));
            }
            set {
                this["CompressGuf"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("8")]
        public int CriticalDotAgeInYears {
            get {
                return ((int)(this["CriticalDotAgeInYears"]));
            }
            set {
                this["CriticalDotAgeInYears"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool CropWheelInImage {
            get {
                return ((bool)(this["CropWheelInImage"]));
            }
            set {
                this["CropWheelInImage"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.95")]
        public float CropWheelInImagePercentage {
            get {
                return ((float)(this["CropWheelInImagePercentage"]));
            }
            set {
                this["CropWheelInImagePercentage"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int CurrentMeasureType {
            get {
                return ((int)(this["CurrentMeasureType"]));
            }
            set {
                this["CurrentMeasureType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CurrentTireScanVersion {
            get {
                return ((string)(this["CurrentTireScanVersion"]));
            }
            set {
                this["CurrentTireScanVersion"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CustomProjectPropertyFieldsXml {
            get {
                return ((string)(this["CustomProjectPropertyFieldsXml"]));
            }
            set {
                this["CustomProjectPropertyFieldsXml"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CustomTirePropertyFieldsXml {
            get {
                return ((string)(this["CustomTirePropertyFieldsXml"]));
            }
            set {
                this["CustomTirePropertyFieldsXml"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CustomerLogo {
            get {
                return ((string)(this["CustomerLogo"]));
            }
            set {
                this["CustomerLogo"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DebugOutputEnabled {
            get {
                return ((bool)(this["DebugOutputEnabled"]));
            }
            set {
                this["DebugOutputEnabled"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultCustomInfosXml {
            get {
                return ((string)(this["DefaultCustomInfosXml"]));
            }
            set {
                this["DefaultCustomInfosXml"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultExportPath {
            get {
                return ((string)(this["DefaultExportPath"]));
            }
            set {
                this["DefaultExportPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DelayedMeasurementForOcr {
            get {
                return ((bool)(this["DelayedMeasurementForOcr"]));
            }
            set {
                this["DelayedMeasurementForOcr"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection DeviceAutoConnectList {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["DeviceAutoConnectList"]));
            }
            set {
                this["DeviceAutoConnectList"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DotAgeCheckEnabled {
            get {
                return ((bool)(this["DotAgeCheckEnabled"]));
            }
            set {
                this["DotAgeCheckEnabled"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DotOnlyUseWeekCode {
            get {
                return ((bool)(this["DotOnlyUseWeekCode"]));
            }
            set {
                this["DotOnlyUseWeekCode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool EnSequStack {
            get {
                return ((bool)(this["EnSequStack"]));
            }
            set {
                this["EnSequStack"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool EnableAutoOcr {
            get {
                return ((bool)(this["EnableAutoOcr"]));
            }
            set {
                this["EnableAutoOcr"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool EnableMixedTireSetupInfo {
            get {
                return ((bool)(this["EnableMixedTireSetupInfo"]));
            }
            set {
                this["EnableMixedTireSetupInfo"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ExportAfterAllMeasured {
            get {
                return ((bool)(this["ExportAfterAllMeasured"]));
            }
            set {
                this["ExportAfterAllMeasured"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ExportDoneFile {
            get {
                return ((bool)(this["ExportDoneFile"]));
            }
            set {
                this["ExportDoneFile"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("604800")]
        public long ExportTempDirCleanUpDurationSecs {
            get {
                return ((long)(this["ExportTempDirCleanUpDurationSecs"]));
            }
            set {
                this["ExportTempDirCleanUpDurationSecs"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ExportTempDirCleanUpEnabled {
            get {
                return ((bool)(this["ExportTempDirCleanUpEnabled"]));
            }
            set {
                this["ExportTempDirCleanUpEnabled"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("60")]
        public long ExportTempDirCleanUpIntervalMinutes {
            get {
                return ((long)(this["ExportTempDirCleanUpIntervalMinutes"]));
            }
            set {
                this["ExportTempDirCleanUpIntervalMinutes"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int ExportTempDirDeleteWay {
            get {
                return ((int)(this["ExportTempDirDeleteWay"]));
            }
            set {
                this["ExportTempDirDeleteWay"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ExportUnplausibleTreadValues {
            get {
                return ((bool)(this["ExportUnplausibleTreadValues"]));
            }
            set {
                this["ExportUnplausibleTreadValues"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ForbidMeasureModeWithoutPw {
            get {
                return ((bool)(this["ForbidMeasureModeWithoutPw"]));
            }
            set {
                this["ForbidMeasureModeWithoutPw"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool FullSizeMode {
            get {
                return ((bool)(this["FullSizeMode"]));
            }
            set {
                this["FullSizeMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool GenerateExportNameForMissingID {
            get {
                return ((bool)(this["GenerateExportNameForMissingID"]));
            }
            set {
                this["GenerateExportNameForMissingID"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string InitialPath {
            get {
                return ((string)(this["InitialPath"]));
            }
            set {
                this["InitialPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("White")]
        public global::System.Drawing.Color InvalidColor {
            get {
                return ((global::System.Drawing.Color)(this["InvalidColor"]));
            }
            set {
                this["InvalidColor"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Auto")]
        public string Language {
            get {
                return ((string)(this["Language"]));
            }
            set {
                this["Language"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastDeviceInfo {
            get {
                return ((string)(this["LastDeviceInfo"]));
            }
            set {
                this["LastDeviceInfo"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool LastExportFalseColorImg {
            get {
                return ((bool)(this["LastExportFalseColorImg"]));
            }
            set {
                this["LastExportFalseColorImg"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool LastExportPdf {
            get {
                return ((bool)(this["LastExportPdf"]));
            }
            set {
                this["LastExportPdf"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool LastExportProject {
            get {
                return ((bool)(this["LastExportProject"]));
            }
            set {
                this["LastExportProject"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool LastExportTirePhotoes {
            get {
                return ((bool)(this["LastExportTirePhotoes"]));
            }
            set {
                this["LastExportTirePhotoes"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool LastExportTreadDepthImg {
            get {
                return ((bool)(this["LastExportTreadDepthImg"]));
            }
            set {
                this["LastExportTreadDepthImg"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool LastExportVehiclePhotoes {
            get {
                return ((bool)(this["LastExportVehiclePhotoes"]));
            }
            set {
                this["LastExportVehiclePhotoes"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool LastExportXml {
            get {
                return ((bool)(this["LastExportXml"]));
            }
            set {
                this["LastExportXml"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastPath {
            get {
                return ((string)(this["LastPath"]));
            }
            set {
                this["LastPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastProjectTemplate {
            get {
                return ((string)(this["LastProjectTemplate"]));
            }
            set {
                this["LastProjectTemplate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastProjectType {
            get {
                return ((string)(this["LastProjectType"]));
            }
            set {
                this["LastProjectType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool LoginToDeleteOrders {
            get {
                return ((bool)(this["LoginToDeleteOrders"]));
            }
            set {
                this["LoginToDeleteOrders"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool LoginToUpdateSoftware {
            get {
                return ((bool)(this["LoginToUpdateSoftware"]));
            }
            set {
                this["LoginToUpdateSoftware"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MandatoryInputTireArticle {
            get {
                return ((bool)(this["MandatoryInputTireArticle"]));
            }
            set {
                this["MandatoryInputTireArticle"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MandatoryInputTireDot {
            get {
                return ((bool)(this["MandatoryInputTireDot"]));
            }
            set {
                this["MandatoryInputTireDot"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MandatoryInputTireLoadIndex {
            get {
                return ((bool)(this["MandatoryInputTireLoadIndex"]));
            }
            set {
                this["MandatoryInputTireLoadIndex"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MandatoryInputTireManufacturer {
            get {
                return ((bool)(this["MandatoryInputTireManufacturer"]));
            }
            set {
                this["MandatoryInputTireManufacturer"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MandatoryInputTireModel {
            get {
                return ((bool)(this["MandatoryInputTireModel"]));
            }
            set {
                this["MandatoryInputTireModel"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MandatoryInputTirePressure {
            get {
                return ((bool)(this["MandatoryInputTirePressure"]));
            }
            set {
                this["MandatoryInputTirePressure"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MandatoryInputTireRdks {
            get {
                return ((bool)(this["MandatoryInputTireRdks"]));
            }
            set {
                this["MandatoryInputTireRdks"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MandatoryInputTireRimDesignation {
            get {
                return ((bool)(this["MandatoryInputTireRimDesignation"]));
            }
            set {
                this["MandatoryInputTireRimDesignation"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MandatoryInputTireRimType {
            get {
                return ((bool)(this["MandatoryInputTireRimType"]));
            }
            set {
                this["MandatoryInputTireRimType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MandatoryInputTireSeason {
            get {
                return ((bool)(this["MandatoryInputTireSeason"]));
            }
            set {
                this["MandatoryInputTireSeason"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MandatoryInputTireSize {
            get {
                return ((bool)(this["MandatoryInputTireSize"]));
            }
            set {
                this["MandatoryInputTireSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MandatoryInputTireSpeedIndex {
            get {
                return ((bool)(this["MandatoryInputTireSpeedIndex"]));
            }
            set {
                this["MandatoryInputTireSpeedIndex"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MandatoryInputVehicleId {
            get {
                return ((bool)(this["MandatoryInputVehicleId"]));
            }
            set {
                this["MandatoryInputVehicleId"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MandatoryInputVehicleLicensePlate {
            get {
                return ((bool)(this["MandatoryInputVehicleLicensePlate"]));
            }
            set {
                this["MandatoryInputVehicleLicensePlate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MandatoryInputVehicleManufacturer {
            get {
                return ((bool)(this["MandatoryInputVehicleManufacturer"]));
            }
            set {
                this["MandatoryInputVehicleManufacturer"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MandatoryInputVehicleMileage {
            get {
                return ((bool)(this["MandatoryInputVehicleMileage"]));
            }
            set {
                this["MandatoryInputVehicleMileage"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MandatoryInputVehicleModel {
            get {
                return ((bool)(this["MandatoryInputVehicleModel"]));
            }
            set {
                this["MandatoryInputVehicleModel"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MandatoryInputVehicleVin {
            get {
                return ((bool)(this["MandatoryInputVehicleVin"]));
            }
            set {
                this["MandatoryInputVehicleVin"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection MandatoryProjectCustomProperties {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["MandatoryProjectCustomProperties"]));
            }
            set {
                this["MandatoryProjectCustomProperties"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection MandatoryTireCustomProperties {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["MandatoryTireCustomProperties"]));
            }
            set {
                this["MandatoryTireCustomProperties"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool MapCustomFieldsTransferable {
            get {
                return ((bool)(this["MapCustomFieldsTransferable"]));
            }
            set {
                this["MapCustomFieldsTransferable"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("6")]
        public int MarginalDotAgeInYears {
            get {
                return ((int)(this["MarginalDotAgeInYears"]));
            }
            set {
                this["MarginalDotAgeInYears"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int MaxIdLength {
            get {
                return ((int)(this["MaxIdLength"]));
            }
            set {
                this["MaxIdLength"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        public int MinAreaCount {
            get {
                return ((int)(this["MinAreaCount"]));
            }
            set {
                this["MinAreaCount"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("524288000")]
        public long MinimumFreeSpaceBytes {
            get {
                return ((long)(this["MinimumFreeSpaceBytes"]));
            }
            set {
                this["MinimumFreeSpaceBytes"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool MixedTireSetupBySeasons {
            get {
                return ((bool)(this["MixedTireSetupBySeasons"]));
            }
            set {
                this["MixedTireSetupBySeasons"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MixedTireSetupByTireModels {
            get {
                return ((bool)(this["MixedTireSetupByTireModels"]));
            }
            set {
                this["MixedTireSetupByTireModels"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool MixedTireSetupByTireSizes {
            get {
                return ((bool)(this["MixedTireSetupByTireSizes"]));
            }
            set {
                this["MixedTireSetupByTireSizes"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MixedTireSetupByTreadWidth {
            get {
                return ((bool)(this["MixedTireSetupByTreadWidth"]));
            }
            set {
                this["MixedTireSetupByTreadWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public float MixedTireSetupTreadWidthDeviation {
            get {
                return ((float)(this["MixedTireSetupTreadWidthDeviation"]));
            }
            set {
                this["MixedTireSetupTreadWidthDeviation"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool OcrAllowApplyAll {
            get {
                return ((bool)(this["OcrAllowApplyAll"]));
            }
            set {
                this["OcrAllowApplyAll"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool OcrAllowApplyAxlewise {
            get {
                return ((bool)(this["OcrAllowApplyAxlewise"]));
            }
            set {
                this["OcrAllowApplyAxlewise"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool OcrConfirmPhoto {
            get {
                return ((bool)(this["OcrConfirmPhoto"]));
            }
            set {
                this["OcrConfirmPhoto"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        public int OcrMinPlausibility {
            get {
                return ((int)(this["OcrMinPlausibility"]));
            }
            set {
                this["OcrMinPlausibility"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool OcrSetWinterSuitableToWinter {
            get {
                return ((bool)(this["OcrSetWinterSuitableToWinter"]));
            }
            set {
                this["OcrSetWinterSuitableToWinter"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool OcrTransferDot {
            get {
                return ((bool)(this["OcrTransferDot"]));
            }
            set {
                this["OcrTransferDot"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int OcrVerificationLevel {
            get {
                return ((int)(this["OcrVerificationLevel"]));
            }
            set {
                this["OcrVerificationLevel"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Auto")]
        public string OutputLanguage {
            get {
                return ((string)(this["OutputLanguage"]));
            }
            set {
                this["OutputLanguage"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool OutputLanguageIdenticalWithDisplayLanguage {
            get {
                return ((bool)(this["OutputLanguageIdenticalWithDisplayLanguage"]));
            }
            set {
                this["OutputLanguageIdenticalWithDisplayLanguage"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("90")]
        public int PhotoQuality {
            get {
                return ((int)(this["PhotoQuality"]));
            }
            set {
                this["PhotoQuality"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool PostProcessingEnabled {
            get {
                return ((bool)(this["PostProcessingEnabled"]));
            }
            set {
                this["PostProcessingEnabled"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PostProcessingPath {
            get {
                return ((string)(this["PostProcessingPath"]));
            }
            set {
                this["PostProcessingPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ProtocolRemoveEmptyListElement {
            get {
                return ((bool)(this["ProtocolRemoveEmptyListElement"]));
            }
            set {
                this["ProtocolRemoveEmptyListElement"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ProtocolShowDot {
            get {
                return ((bool)(this["ProtocolShowDot"]));
            }
            set {
                this["ProtocolShowDot"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ProtocolShowRimDesignation {
            get {
                return ((bool)(this["ProtocolShowRimDesignation"]));
            }
            set {
                this["ProtocolShowRimDesignation"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ProtocolShowTireComments {
            get {
                return ((bool)(this["ProtocolShowTireComments"]));
            }
            set {
                this["ProtocolShowTireComments"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ProtocolShowTireManufacturer {
            get {
                return ((bool)(this["ProtocolShowTireManufacturer"]));
            }
            set {
                this["ProtocolShowTireManufacturer"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ProtocolShowTireModel {
            get {
                return ((bool)(this["ProtocolShowTireModel"]));
            }
            set {
                this["ProtocolShowTireModel"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ProtocolShowTireOtherMarks {
            get {
                return ((bool)(this["ProtocolShowTireOtherMarks"]));
            }
            set {
                this["ProtocolShowTireOtherMarks"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ProtocolShowTireSeasons {
            get {
                return ((bool)(this["ProtocolShowTireSeasons"]));
            }
            set {
                this["ProtocolShowTireSeasons"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ProtocolShowTireSize {
            get {
                return ((bool)(this["ProtocolShowTireSize"]));
            }
            set {
                this["ProtocolShowTireSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool QrAdditionCreateProject {
            get {
                return ((bool)(this["QrAdditionCreateProject"]));
            }
            set {
                this["QrAdditionCreateProject"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool QrAdditionExportProject {
            get {
                return ((bool)(this["QrAdditionExportProject"]));
            }
            set {
                this["QrAdditionExportProject"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool QrAdditionSetIdText {
            get {
                return ((bool)(this["QrAdditionSetIdText"]));
            }
            set {
                this["QrAdditionSetIdText"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool QrAdditionStartMeasurement {
            get {
                return ((bool)(this["QrAdditionStartMeasurement"]));
            }
            set {
                this["QrAdditionStartMeasurement"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int QrCodeUseType {
            get {
                return ((int)(this["QrCodeUseType"]));
            }
            set {
                this["QrCodeUseType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("TeamViewerQS.exe")]
        public string RemoteToolPath {
            get {
                return ((string)(this["RemoteToolPath"]));
            }
            set {
                this["RemoteToolPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("round")]
        public global::Tirescan.Data.ERoundType Rounding {
            get {
                return ((global::Tirescan.Data.ERoundType)(this["Rounding"]));
            }
            set {
                this["Rounding"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool SettingsUpgradeRequired {
            get {
                return ((bool)(this["SettingsUpgradeRequired"]));
            }
            set {
                this["SettingsUpgradeRequired"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SftpIgnoreDirectoryAlreadyExistsRequest {
            get {
                return ((bool)(this["SftpIgnoreDirectoryAlreadyExistsRequest"]));
            }
            set {
                this["SftpIgnoreDirectoryAlreadyExistsRequest"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowAppCustomerLogo {
            get {
                return ((bool)(this["ShowAppCustomerLogo"]));
            }
            set {
                this["ShowAppCustomerLogo"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowAppHeader {
            get {
                return ((bool)(this["ShowAppHeader"]));
            }
            set {
                this["ShowAppHeader"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowInnerOuterSideOnExportImg {
            get {
                return ((bool)(this["ShowInnerOuterSideOnExportImg"]));
            }
            set {
                this["ShowInnerOuterSideOnExportImg"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowToolMenuLeft {
            get {
                return ((bool)(this["ShowToolMenuLeft"]));
            }
            set {
                this["ShowToolMenuLeft"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowTreadSizes {
            get {
                return ((bool)(this["ShowTreadSizes"]));
            }
            set {
                this["ShowTreadSizes"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowVisualInspections {
            get {
                return ((bool)(this["ShowVisualInspections"]));
            }
            set {
                this["ShowVisualInspections"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int ShownDecimalPlaces {
            get {
                return ((int)(this["ShownDecimalPlaces"]));
            }
            set {
                this["ShownDecimalPlaces"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int StartButtonBehaviorType {
            get {
                return ((int)(this["StartButtonBehaviorType"]));
            }
            set {
                this["StartButtonBehaviorType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool SynchronizeTireViews {
            get {
                return ((bool)(this["SynchronizeTireViews"]));
            }
            set {
                this["SynchronizeTireViews"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public float TriScanTireMinLaneDistance {
            get {
                return ((float)(this["TriScanTireMinLaneDistance"]));
            }
            set {
                this["TriScanTireMinLaneDistance"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public float TriScanTireMinRadius {
            get {
                return ((float)(this["TriScanTireMinRadius"]));
            }
            set {
                this["TriScanTireMinRadius"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int UnplausibleDepthsVerficationMode {
            get {
                return ((int)(this["UnplausibleDepthsVerficationMode"]));
            }
            set {
                this["UnplausibleDepthsVerficationMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UseFullPhotoResolutionOnProtocol {
            get {
                return ((bool)(this["UseFullPhotoResolutionOnProtocol"]));
            }
            set {
                this["UseFullPhotoResolutionOnProtocol"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UseTireCameraLighting {
            get {
                return ((bool)(this["UseTireCameraLighting"]));
            }
            set {
                this["UseTireCameraLighting"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool VerifyDOT {
            get {
                return ((bool)(this["VerifyDOT"]));
            }
            set {
                this["VerifyDOT"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection VisualInspectionList {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["VisualInspectionList"]));
            }
            set {
                this["VisualInspectionList"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool XmlVehicleServiceRecommendationEnabled {
            get {
                return ((bool)(this["XmlVehicleServiceRecommendationEnabled"]));
            }
            set {
                this["XmlVehicleServiceRecommendationEnabled"] = value;
            }
        }
    }
}
