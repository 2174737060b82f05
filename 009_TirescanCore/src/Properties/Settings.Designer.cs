namespace Tirescan.Core.Properties
{
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.0.0.0")]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AddCustomInfosToProtocol {
            get {
                return ((bool)(this["AddCustomInfosToProtocol"]));
            }
            set {
                this["AddCustomInfosToProtocol"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AddLicensePlateToDefaultName {
            get {
                return ((bool)(this["AddLicensePlateToDefaultName"]));
            }
            set {
                this["AddLicensePlateToDefaultName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public float AutoStopGuardMinObjectLength {
            get {
                return ((float)(this["AutoStopGuardMinObjectLength"]));
            }
            set {
                this["AutoStopGuardMinObjectLength"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Summer")]
        public string CurrentParameterset {
            get {
                return ((string)(this["CurrentParameterset"]));
            }
            set {
                this["CurrentParameterset"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.8")]
        public float DepthLineHistogramThresholdBegin {
            get {
                return ((float)(this["DepthLineHistogramThresholdBegin"]));
            }
            set {
                this["DepthLineHistogramThresholdBegin"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.95")]
        public float DepthLineHistogramThresholdEnd {
            get {
                return ((float)(this["DepthLineHistogramThresholdEnd"]));
            }
            set {
                this["DepthLineHistogramThresholdEnd"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool EnableLimitShoulderArea {
            get {
                return ((bool)(this["EnableLimitShoulderArea"]));
            }
            set {
                this["EnableLimitShoulderArea"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int ExportVersion {
            get {
                return ((int)(this["ExportVersion"]));
            }
            set {
                this["ExportVersion"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public float GrooveMaxDeviation {
            get {
                return ((float)(this["GrooveMaxDeviation"]));
            }
            set {
                this["GrooveMaxDeviation"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1.5")]
        public float GrooveMinWidth {
            get {
                return ((float)(this["GrooveMinWidth"]));
            }
            set {
                this["GrooveMinWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("30")]
        public int OcrFeedbackCleanupDays {
            get {
                return ((int)(this["OcrFeedbackCleanupDays"]));
            }
            set {
                this["OcrFeedbackCleanupDays"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<Parametersets version=\"1.1.0\"><Parameterset name=\"Summer\"><MarginalDepth>4</MarginalDepth><CriticalDepth>3</CriticalDepth><ShoulderMarginalDepth>2</ShoulderMarginalDepth><ShoulderCriticalDepth>1</ShoulderCriticalDepth><DefaultProjectSeason>0</DefaultProjectSeason><ApplicableSeasons><Season>-1</Season><Season>0</Season></ApplicableSeasons></Parameterset><Parameterset name=\"Winter / All season\"><MarginalDepth>5</MarginalDepth><CriticalDepth>4</CriticalDepth><ShoulderMarginalDepth>2.5</ShoulderMarginalDepth><ShoulderCriticalDepth>1.4</ShoulderCriticalDepth><DefaultProjectSeason>1</DefaultProjectSeason><ApplicableSeasons><Season>1</Season><Season>2</Season></ApplicableSeasons></Parameterset></Parametersets>")]
        public string Parametersets {
            get {
                return ((string)(this["Parametersets"]));
            }
            set {
                this["Parametersets"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public float ShoulderAreaBegin {
            get {
                return ((float)(this["ShoulderAreaBegin"]));
            }
            set {
                this["ShoulderAreaBegin"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public float ShoulderAreaEnd {
            get {
                return ((float)(this["ShoulderAreaEnd"]));
            }
            set {
                this["ShoulderAreaEnd"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public float ShoulderAutoForceHighestValueByTreadDiff {
            get {
                return ((float)(this["ShoulderAutoForceHighestValueByTreadDiff"]));
            }
            set {
                this["ShoulderAutoForceHighestValueByTreadDiff"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public float ShoulderDepthOffset {
            get {
                return ((float)(this["ShoulderDepthOffset"]));
            }
            set {
                this["ShoulderDepthOffset"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string TireWebcamName {
            get {
                return ((string)(this["TireWebcamName"]));
            }
            set {
                this["TireWebcamName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0")]
        public global::System.Drawing.Size TireWebcamResolution {
            get {
                return ((global::System.Drawing.Size)(this["TireWebcamResolution"]));
            }
            set {
                this["TireWebcamResolution"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public float TreadDepthOffset {
            get {
                return ((float)(this["TreadDepthOffset"]));
            }
            set {
                this["TreadDepthOffset"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Black")]
        public global::System.Drawing.Color TreadImageSimpleViewBackColor {
            get {
                return ((global::System.Drawing.Color)(this["TreadImageSimpleViewBackColor"]));
            }
            set {
                this["TreadImageSimpleViewBackColor"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("BAR")]
        public global::Tirescan.Core.EPressureUnits UnitPressure {
            get {
                return ((global::Tirescan.Core.EPressureUnits)(this["UnitPressure"]));
            }
            set {
                this["UnitPressure"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UseDoubleMedianAtMeasurement {
            get {
                return ((bool)(this["UseDoubleMedianAtMeasurement"]));
            }
            set {
                this["UseDoubleMedianAtMeasurement"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UseWebApi {
            get {
                return ((bool)(this["UseWebApi"]));
            }
            set {
                this["UseWebApi"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string VehicleWebcamName {
            get {
                return ((string)(this["VehicleWebcamName"]));
            }
            set {
                this["VehicleWebcamName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0")]
        public global::System.Drawing.Size VehicleWebcamResolution {
            get {
                return ((global::System.Drawing.Size)(this["VehicleWebcamResolution"]));
            }
            set {
                this["VehicleWebcamResolution"] = value;
            }
        }
            
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection DefaultCustomInfos {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["DefaultCustomInfos"]));
            }
            set {
                this["DefaultCustomInfos"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public float MinTireWidth {
            get {
                return ((float)(this["MinTireWidth"]));
            }
            set {
                this["MinTireWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("8080")]
        public int WebApiPort {
            get {
                return ((int)(this["WebApiPort"]));
            }
            set {
                this["WebApiPort"] = value;
            }
        }
}
}
