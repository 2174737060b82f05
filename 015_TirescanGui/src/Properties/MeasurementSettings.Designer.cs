namespace Tirescan.Gui.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.14.0.0")]
    internal sealed partial class MeasurementSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static MeasurementSettings defaultInstance = ((MeasurementSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new MeasurementSettings())));
        
        public static MeasurementSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AllowDisableSectors {
            get {
                return ((bool)(this["AllowDisableSectors"]));
            }
            set {
                this["AllowDisableSectors"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutoCut {
            get {
                return ((bool)(this["AutoCut"]));
            }
            set {
                this["AutoCut"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutoCutTire {
            get {
                return ((bool)(this["AutoCutTire"]));
            }
            set {
                this["AutoCutTire"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool EnablePlausibilityCheckAtShoulder {
            get {
                return ((bool)(this["EnablePlausibilityCheckAtShoulder"]));
            }
            set {
                this["EnablePlausibilityCheckAtShoulder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool EnablePlausibilityCheckAtTread {
            get {
                return ((bool)(this["EnablePlausibilityCheckAtTread"]));
            }
            set {
                this["EnablePlausibilityCheckAtTread"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool EnableShoulderAnalysis {
            get {
                return ((bool)(this["EnableShoulderAnalysis"]));
            }
            set {
                this["EnableShoulderAnalysis"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public float HistogramThresholdMax {
            get {
                return ((float)(this["HistogramThresholdMax"]));
            }
            set {
                this["HistogramThresholdMax"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public float HistogramThresholdMin {
            get {
                return ((float)(this["HistogramThresholdMin"]));
            }
            set {
                this["HistogramThresholdMin"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public float LastObjectDistance {
            get {
                return ((float)(this["LastObjectDistance"]));
            }
            set {
                this["LastObjectDistance"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public float MaxShoulderToTreadDelta {
            get {
                return ((float)(this["MaxShoulderToTreadDelta"]));
            }
            set {
                this["MaxShoulderToTreadDelta"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public float MaxTreadDelta {
            get {
                return ((float)(this["MaxTreadDelta"]));
            }
            set {
                this["MaxTreadDelta"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MeasurementOrderStartPosition {
            get {
                return ((int)(this["MeasurementOrderStartPosition"]));
            }
            set {
                this["MeasurementOrderStartPosition"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MeasurementOrderType {
            get {
                return ((int)(this["MeasurementOrderType"]));
            }
            set {
                this["MeasurementOrderType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MeasurementSequences {
            get {
                return ((string)(this["MeasurementSequences"]));
            }
            set {
                this["MeasurementSequences"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("30")]
        public float MinFlankAngle {
            get {
                return ((float)(this["MinFlankAngle"]));
            }
            set {
                this["MinFlankAngle"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        public ushort MinValidPointPercentage {
            get {
                return ((ushort)(this["MinValidPointPercentage"]));
            }
            set {
                this["MinValidPointPercentage"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("30")]
        public float ObjectsMinGapMm {
            get {
                return ((float)(this["ObjectsMinGapMm"]));
            }
            set {
                this["ObjectsMinGapMm"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("20")]
        public int SeparationMinGabLength {
            get {
                return ((int)(this["SeparationMinGabLength"]));
            }
            set {
                this["SeparationMinGabLength"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int SeparationMinTireWidth {
            get {
                return ((int)(this["SeparationMinTireWidth"]));
            }
            set {
                this["SeparationMinTireWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShoulderTakeHighestValue {
            get {
                return ((bool)(this["ShoulderTakeHighestValue"]));
            }
            set {
                this["ShoulderTakeHighestValue"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1.5")]
        public float StampDiameter {
            get {
                return ((float)(this["StampDiameter"]));
            }
            set {
                this["StampDiameter"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public float StampDiameterMax {
            get {
                return ((float)(this["StampDiameterMax"]));
            }
            set {
                this["StampDiameterMax"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.5")]
        public float StampDiameterMin {
            get {
                return ((float)(this["StampDiameterMin"]));
            }
            set {
                this["StampDiameterMin"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public float StepWidthEnvelopeAxialMM {
            get {
                return ((float)(this["StepWidthEnvelopeAxialMM"]));
            }
            set {
                this["StepWidthEnvelopeAxialMM"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public float StepWidthEnvelopeRadialMM {
            get {
                return ((float)(this["StepWidthEnvelopeRadialMM"]));
            }
            set {
                this["StepWidthEnvelopeRadialMM"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public float StepWidthMedianAxialMM {
            get {
                return ((float)(this["StepWidthMedianAxialMM"]));
            }
            set {
                this["StepWidthMedianAxialMM"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("20")]
        public int StepWidthMedianAxialMaxMM {
            get {
                return ((int)(this["StepWidthMedianAxialMaxMM"]));
            }
            set {
                this["StepWidthMedianAxialMaxMM"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public float StepWidthMedianRadialMM {
            get {
                return ((float)(this["StepWidthMedianRadialMM"]));
            }
            set {
                this["StepWidthMedianRadialMM"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("20")]
        public int StepWidthMedianRadialMaxMM {
            get {
                return ((int)(this["StepWidthMedianRadialMaxMM"]));
            }
            set {
                this["StepWidthMedianRadialMaxMM"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public float TreadAreaHeightMaxMm {
            get {
                return ((float)(this["TreadAreaHeightMaxMm"]));
            }
            set {
                this["TreadAreaHeightMaxMm"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.8")]
        public float TreadAreaHeightPercentage {
            get {
                return ((float)(this["TreadAreaHeightPercentage"]));
            }
            set {
                this["TreadAreaHeightPercentage"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool TreadTakeHighestValue {
            get {
                return ((bool)(this["TreadTakeHighestValue"]));
            }
            set {
                this["TreadTakeHighestValue"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.15")]
        public float ZoneShoulderPercentage {
            get {
                return ((float)(this["ZoneShoulderPercentage"]));
            }
            set {
                this["ZoneShoulderPercentage"] = value;
            }
        }
    }
}
