namespace Tirescan.Gui.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.4.0.0")]
    internal sealed partial class MilanixSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static MilanixSettings defaultInstance = ((MilanixSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new MilanixSettings())));

        public static MilanixSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AsaEnabled {
            get {
                return ((bool)(this["AsaEnabled"]));
            }
            set {
                this["AsaEnabled"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AsaExportRimImageToXml {
            get {
                return ((bool)(this["AsaExportRimImageToXml"]));
            }
            set {
                this["AsaExportRimImageToXml"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AsaExportVehicleImageToXml {
            get {
                return ((bool)(this["AsaExportVehicleImageToXml"]));
            }
            set {
                this["AsaExportVehicleImageToXml"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AsaExportPdf {
            get {
                return ((bool)(this["AsaExportPdf"]));
            }
            set {
                this["AsaExportPdf"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AsaDLoc {
            get {
                return ((string)(this["AsaDLoc"]));
            }
            set {
                this["AsaDLoc"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AsaWorker {
            get {
                return ((string)(this["AsaWorker"]));
            }
            set {
                this["AsaWorker"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AcceptAsaId {
            get {
                return ((bool)(this["AcceptAsaId"]));
            }
            set {
                this["AcceptAsaId"] = value;
            }
        }
    }
}
