namespace Tirescan.Gui.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.14.0.0")]
    internal sealed partial class GuiSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static GuiSettings defaultInstance = ((GuiSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new GuiSettings())));
        
        public static GuiSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.35")]
        public float DepthLineViewSizePercentage {
            get {
                return ((float)(this["DepthLineViewSizePercentage"]));
            }
            set {
                this["DepthLineViewSizePercentage"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowNewFeaturePhotoTireFindingQuestion {
            get {
                return ((bool)(this["ShowNewFeaturePhotoTireFindingQuestion"]));
            }
            set {
                this["ShowNewFeaturePhotoTireFindingQuestion"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection OrderListDisplayedColumns {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["OrderListDisplayedColumns"]));
            }
            set {
                this["OrderListDisplayedColumns"] = value;
            }
        }
    }
}
