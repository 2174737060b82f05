namespace LANNELIO.Devices.Bsm.Properties {
    
    
    /// <summary>
    /// Where BsmListener looks for BSM devices: the UDP discovery request goes to
    /// BsmDiscoveryAddress:BsmDiscoveryPort (broadcast by default, 127.0.0.1 for the device stand-in).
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
        [global::System.Configuration.DefaultSettingValueAttribute("255.255.255.255")]
        public string BsmDiscoveryAddress {
            get {
                return ((string)(this["BsmDiscoveryAddress"]));
            }
            set {
                this["BsmDiscoveryAddress"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("49152")]
        public int BsmDiscoveryPort {
            get {
                return ((int)(this["BsmDiscoveryPort"]));
            }
            set {
                this["BsmDiscoveryPort"] = value;
            }
        }
    }
}
