namespace DORVEZA.Devices.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class ErrorStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ErrorStrings() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("DORVEZA.Devices.Properties.ErrorStrings", typeof(ErrorStrings).Assembly);
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No serial number is specified for the left tire camera..
        /// </summary>
        public static string CAMERA_LEFT_NOT_SPECIFIED {
            get {
                return ResourceManager.GetString("CAMERA_LEFT_NOT_SPECIFIED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No serial number is specified for the right tire camera..
        /// </summary>
        public static string CAMERA_RIGHT_NOT_SPECIFIED {
            get {
                return ResourceManager.GetString("CAMERA_RIGHT_NOT_SPECIFIED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The measurement cannot be stopped by software. Use the controls of the machine..
        /// </summary>
        public static string CANNOT_STOP_MESUREMENT_BY_SOFTWARE {
            get {
                return ResourceManager.GetString("CANNOT_STOP_MESUREMENT_BY_SOFTWARE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The configuration file was not found..
        /// </summary>
        public static string CONFIGURATION_FILE_NOT_FOUND {
            get {
                return ResourceManager.GetString("CONFIGURATION_FILE_NOT_FOUND", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Emergency stop triggered..
        /// </summary>
        public static string EMERGENCY_STOP_TRIGGERED {
            get {
                return ResourceManager.GetString("EMERGENCY_STOP_TRIGGERED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The measurement has to be started with the start button of the machine..
        /// </summary>
        public static string MEASUREMENT_NOT_STARTED_BY_MACHINE {
            get {
                return ResourceManager.GetString("MEASUREMENT_NOT_STARTED_BY_MACHINE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Not connected..
        /// </summary>
        public static string NOT_CONNECTED {
            get {
                return ResourceManager.GetString("NOT_CONNECTED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The machine did not answer the process release in time..
        /// </summary>
        public static string PROCESS_TIMEOUT {
            get {
                return ResourceManager.GetString("PROCESS_TIMEOUT", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The sensor recorded no profile while the tire was carried..
        /// </summary>
        public static string SENSOR_WAS_NOT_ENABLED {
            get {
                return ResourceManager.GetString("SENSOR_WAS_NOT_ENABLED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The SPS is not connected..
        /// </summary>
        public static string SPS_NOT_CONNECTED {
            get {
                return ResourceManager.GetString("SPS_NOT_CONNECTED", resourceCulture);
            }
        }
    }
}
