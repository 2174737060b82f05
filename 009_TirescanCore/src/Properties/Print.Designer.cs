namespace Tirescan.Core.Properties
{
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.0.0.0")]
    public sealed partial class Print : global::System.Configuration.ApplicationSettingsBase {
        
        private static Print defaultInstance = ((Print)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Print())));
        
        public static Print Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CustomerInfo {
            get {
                return ((string)(this["CustomerInfo"]));
            }
            set {
                this["CustomerInfo"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("CustomerLogo.png")]
        public string CustomerLogoFilename {
            get {
                return ((string)(this["CustomerLogoFilename"]));
            }
            set {
                this["CustomerLogoFilename"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?><ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"><string>&quot;Id&quot;;&quot;&quot;;&quot;&quot;;</string><string>&quot;LicensePlate&quot;;&quot;&quot;;&quot;&quot;;</string><string>&quot;Vehicle&quot;;&quot;&quot;;&quot;&quot;;</string><string>&quot;Vin&quot;;&quot;&quot;;&quot;&quot;;</string><string>&quot;Mileage&quot;;&quot;&quot;;&quot;&quot;;</string></ArrayOfString>")]
        public global::System.Collections.Specialized.StringCollection PrintListKeys {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["PrintListKeys"]));
            }
            set {
                this["PrintListKeys"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowInfoRatingsOnProtocol {
            get {
                return ((bool)(this["ShowInfoRatingsOnProtocol"]));
            }
            set {
                this["ShowInfoRatingsOnProtocol"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Templates")]
        public string TemplatePath {
            get {
                return ((string)(this["TemplatePath"]));
            }
            set {
                this["TemplatePath"] = value;
            }
        }
    }
}
