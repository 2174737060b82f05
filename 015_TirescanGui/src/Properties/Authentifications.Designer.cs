namespace Tirescan.Gui.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.14.0.0")]
    internal sealed partial class Authentifications : global::System.Configuration.ApplicationSettingsBase {
        
        private static Authentifications defaultInstance = ((Authentifications)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Authentifications())));
        
        public static Authentifications Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ExportFtpPw {
            get {
                return ((string)(this["ExportFtpPw"]));
            }
            set {
                this["ExportFtpPw"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ExportFtpPwEncrypted {
            get {
                return ((string)(this["ExportFtpPwEncrypted"]));
            }
            set {
                this["ExportFtpPwEncrypted"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ExportFtpUser {
            get {
                return ((string)(this["ExportFtpUser"]));
            }
            set {
                this["ExportFtpUser"] = value;
            }
        }
    }
}
