namespace LANNELIO.Devices.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.13.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsd=\"http://www.w" +
            "3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">\r\n  <" +
            "string>Realtek RTL8188EU Wireless LAN 802.11n USB 2.0 Network Adapter</string" +
            ">\r\n  <string>TP-Link Wireless USB Adapter</string>\r\n</ArrayOfString>")]
        public global::System.Collections.Specialized.StringCollection PreferedWifiAdapters {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["PreferedWifiAdapters"]));
            }
            set {
                this["PreferedWifiAdapters"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("192.168.100.1")]
        public string DefaultWSensorIp {
            get {
                return ((string)(this["DefaultWSensorIp"]));
            }
            set {
                this["DefaultWSensorIp"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("32001")]
        public int DefaultWSensorPort {
            get {
                return ((int)(this["DefaultWSensorPort"]));
            }
            set {
                this["DefaultWSensorPort"] = value;
            }
        }
    }
}
