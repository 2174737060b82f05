namespace Tirescan.Gui.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.14.0.0")]
    internal sealed partial class Camera : global::System.Configuration.ApplicationSettingsBase {
        
        private static Camera defaultInstance = ((Camera)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Camera())));
        
        public static Camera Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool EnableTireCamera {
            get {
                return ((bool)(this["EnableTireCamera"]));
            }
            set {
                this["EnableTireCamera"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool EnableVehicleCamera {
            get {
                return ((bool)(this["EnableVehicleCamera"]));
            }
            set {
                this["EnableVehicleCamera"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3000")]
        public int HandsOffPictureDelay {
            get {
                return ((int)(this["HandsOffPictureDelay"]));
            }
            set {
                this["HandsOffPictureDelay"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool TireCameraUseWebcam {
            get {
                return ((bool)(this["TireCameraUseWebcam"]));
            }
            set {
                this["TireCameraUseWebcam"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool VehicleCameraUseWebcam {
            get {
                return ((bool)(this["VehicleCameraUseWebcam"]));
            }
            set {
                this["VehicleCameraUseWebcam"] = value;
            }
        }
    }
}
