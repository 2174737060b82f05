namespace LANNELIO.Devices.FwUpdate.Properties {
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
                    resourceMan = new global::System.Resources.ResourceManager("LANNELIO.Devices.FwUpdate.Properties.ErrorStrings", typeof(ErrorStrings).Assembly);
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
        ///   Looks up a localized string similar to Failed to connect to the device.
        /// </summary>
        internal static string FAILED_CONNECT_DEVICE {
            get {
                return ResourceManager.GetString("FAILED_CONNECT_DEVICE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There is no connection to a device.
        /// </summary>
        internal static string NO_ACTIVE_CONNECTION {
            get {
                return ResourceManager.GetString("NO_ACTIVE_CONNECTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The image of the device is not supported.
        /// </summary>
        internal static string NOT_SUPPORTED_BSM_VERSION {
            get {
                return ResourceManager.GetString("NOT_SUPPORTED_BSM_VERSION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} is not a valid update file.
        /// </summary>
        internal static string INVALID_UPDATE_FILE {
            get {
                return ResourceManager.GetString("INVALID_UPDATE_FILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No BSM device answered at {0}.
        /// </summary>
        internal static string DEVICE_NOT_FOUND {
            get {
                return ResourceManager.GetString("DEVICE_NOT_FOUND", resourceCulture);
            }
        }
    }
}
