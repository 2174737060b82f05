namespace LANNELIO.Devices.Bsm.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ErrorStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ErrorStrings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("LANNELIO.Devices.Bsm.Properties.ErrorStrings", typeof(ErrorStrings).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The calibration file cannot be saved on this sensor..
        /// </summary>
        internal static string CALIB_FILE_NOT_SAVEABLE {
            get {
                return ResourceManager.GetString("CALIB_FILE_NOT_SAVEABLE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The tire camera failed to capture an image..
        /// </summary>
        internal static string FAILED_CAPTURE_IMAGE {
            get {
                return ResourceManager.GetString("FAILED_CAPTURE_IMAGE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The firmware of the device does not support this function..
        /// </summary>
        internal static string FIRMWARE_NOT_SUPPORT_FUNC {
            get {
                return ResourceManager.GetString("FIRMWARE_NOT_SUPPORT_FUNC", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No tire camera is installed in the device..
        /// </summary>
        internal static string NO_CAMERA_INSTALLED {
            get {
                return ResourceManager.GetString("NO_CAMERA_INSTALLED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No image data was received from the device..
        /// </summary>
        internal static string NO_IMAGE_DATA_RECV {
            get {
                return ResourceManager.GetString("NO_IMAGE_DATA_RECV", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The device does not know the command {0}..
        /// </summary>
        internal static string UNKNOWN_COMMAND {
            get {
                return ResourceManager.GetString("UNKNOWN_COMMAND", resourceCulture);
            }
        }
    }
}
