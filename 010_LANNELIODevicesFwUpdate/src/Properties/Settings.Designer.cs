namespace LANNELIO.Devices.FwUpdate.Properties {
    
    
    /// <summary>
    /// FirmwareDirectory: the folder BsmFwController looks in for the firmware files of a device
    /// (relative to the program folder unless rooted).
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.13.0.0")]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Firmware")]
        public string FirmwareDirectory {
            get {
                return ((string)(this["FirmwareDirectory"]));
            }
            set {
                this["FirmwareDirectory"] = value;
            }
        }
    }
}
