namespace Tirescan.Forms.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ErrorStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ErrorStrings() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Tirescan.Forms.Properties.ErrorStrings", typeof(ErrorStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string CAMERA_CONNECTION_LOST {
            get {
                return ResourceManager.GetString("CAMERA_CONNECTION_LOST", resourceCulture);
            }
        }
        
        internal static string FailedAbortingTask {
            get {
                return ResourceManager.GetString("FailedAbortingTask", resourceCulture);
            }
        }
        
        internal static string InputMustBeANumber {
            get {
                return ResourceManager.GetString("InputMustBeANumber", resourceCulture);
            }
        }
        
        internal static string INPUTS_NOT_CORRECT_TITLE {
            get {
                return ResourceManager.GetString("INPUTS_NOT_CORRECT_TITLE", resourceCulture);
            }
        }
        
        internal static string LIST_MUST_NOT_EMPTY {
            get {
                return ResourceManager.GetString("LIST_MUST_NOT_EMPTY", resourceCulture);
            }
        }
    }
}
