namespace Tirescan.Core.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Tirescan.Core.Properties.ErrorStrings", typeof(ErrorStrings).Assembly);
                    resourceMan = temp;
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
        
        public static string CAMERA_NOT_READY {
            get {
                return ResourceManager.GetString("CAMERA_NOT_READY", resourceCulture);
            }
        }
        
        public static string DEVICE_VERSION_TO_OLD {
            get {
                return ResourceManager.GetString("DEVICE_VERSION_TO_OLD", resourceCulture);
            }
        }
        
        public static string FAILED_CAPTURE_RIM_IMAGE {
            get {
                return ResourceManager.GetString("FAILED_CAPTURE_RIM_IMAGE", resourceCulture);
            }
        }
        
        public static string FAILED_EXECUTE_TIRE_FINDING_TOOL {
            get {
                return ResourceManager.GetString("FAILED_EXECUTE_TIRE_FINDING_TOOL", resourceCulture);
            }
        }
        
        public static string FAILED_TO_ASSIGN_TIRE_PHOTO {
            get {
                return ResourceManager.GetString("FAILED_TO_ASSIGN_TIRE_PHOTO", resourceCulture);
            }
        }
        
        public static string FAILED_TO_CAPTURE_VEHICLE_IMAGE {
            get {
                return ResourceManager.GetString("FAILED_TO_CAPTURE_VEHICLE_IMAGE", resourceCulture);
            }
        }
        
        public static string FAILED_TO_CREATE_PRINTOUT {
            get {
                return ResourceManager.GetString("FAILED_TO_CREATE_PRINTOUT", resourceCulture);
            }
        }
        
        public static string FAILED_TO_OPEN_FILE_X {
            get {
                return ResourceManager.GetString("FAILED_TO_OPEN_FILE_X", resourceCulture);
            }
        }
        
        public static string FILE_HAS_INCOMPATIBLE_MAP_TYPES {
            get {
                return ResourceManager.GetString("FILE_HAS_INCOMPATIBLE_MAP_TYPES", resourceCulture);
            }
        }
        
        public static string FILE_HAS_UNSUPPORTED_SEGMENTS {
            get {
                return ResourceManager.GetString("FILE_HAS_UNSUPPORTED_SEGMENTS", resourceCulture);
            }
        }
        
        public static string INCOMPATIBLE_PROJECT_FORMAT {
            get {
                return ResourceManager.GetString("INCOMPATIBLE_PROJECT_FORMAT", resourceCulture);
            }
        }
        
        public static string INVALID_GUF_FORMAT {
            get {
                return ResourceManager.GetString("INVALID_GUF_FORMAT", resourceCulture);
            }
        }
        
        public static string LEAST_ONE_TIRE_NOT_FOUND {
            get {
                return ResourceManager.GetString("LEAST_ONE_TIRE_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string LIGHTING_NOT_SUPPORTED_BY_DEVICE {
            get {
                return ResourceManager.GetString("LIGHTING_NOT_SUPPORTED_BY_DEVICE", resourceCulture);
            }
        }
        
        public static string NEWER_MAJOR_FILE_VERSION {
            get {
                return ResourceManager.GetString("NEWER_MAJOR_FILE_VERSION", resourceCulture);
            }
        }
        
        public static string NEWER_MINOR_FILE_VERSION {
            get {
                return ResourceManager.GetString("NEWER_MINOR_FILE_VERSION", resourceCulture);
            }
        }
        
        public static string NO_CAMERA_AVAILABLE {
            get {
                return ResourceManager.GetString("NO_CAMERA_AVAILABLE", resourceCulture);
            }
        }
        
        public static string NO_CAMERA_BUILT_IN {
            get {
                return ResourceManager.GetString("NO_CAMERA_BUILT_IN", resourceCulture);
            }
        }
        
        public static string NO_CAMERA_CONNECTED {
            get {
                return ResourceManager.GetString("NO_CAMERA_CONNECTED", resourceCulture);
            }
        }
        
        public static string NO_FIREWALL_ACTIVE {
            get {
                return ResourceManager.GetString("NO_FIREWALL_ACTIVE", resourceCulture);
            }
        }
        
        public static string NO_SENSOR_DATA_RECEIVED {
            get {
                return ResourceManager.GetString("NO_SENSOR_DATA_RECEIVED", resourceCulture);
            }
        }
        
        public static string NO_TIRE_FOUND {
            get {
                return ResourceManager.GetString("NO_TIRE_FOUND", resourceCulture);
            }
        }
        
        public static string OCR_NOT_POSSIBLE {
            get {
                return ResourceManager.GetString("OCR_NOT_POSSIBLE", resourceCulture);
            }
        }
        
        public static string PARAMETERSET_X_NOT_EXISTS {
            get {
                return ResourceManager.GetString("PARAMETERSET_X_NOT_EXISTS", resourceCulture);
            }
        }
        
        public static string PATH_MUST_NOT_EMPTY {
            get {
                return ResourceManager.GetString("PATH_MUST_NOT_EMPTY", resourceCulture);
            }
        }
        
        public static string PRINTOUT_ENTRY_LIMIT_EXCEEDED {
            get {
                return ResourceManager.GetString("PRINTOUT_ENTRY_LIMIT_EXCEEDED", resourceCulture);
            }
        }
        
        public static string PRINTOUT_INCOMPATIBLE_PROJECT {
            get {
                return ResourceManager.GetString("PRINTOUT_INCOMPATIBLE_PROJECT", resourceCulture);
            }
        }
        
        public static string PROJECT_NOT_COMPLETED {
            get {
                return ResourceManager.GetString("PROJECT_NOT_COMPLETED", resourceCulture);
            }
        }
        
        public static string RM_TOO_LESS_PARAMETERSETS {
            get {
                return ResourceManager.GetString("RM_TOO_LESS_PARAMETERSETS", resourceCulture);
            }
        }
        
        public static string TIMEOUT_TIRE_FINDING_TOOL {
            get {
                return ResourceManager.GetString("TIMEOUT_TIRE_FINDING_TOOL", resourceCulture);
            }
        }
        
        public static string TIRE_DETECTED_TOO_ANGLED {
            get {
                return ResourceManager.GetString("TIRE_DETECTED_TOO_ANGLED", resourceCulture);
            }
        }
        
        public static string TIRE_FINDING_TOOL_CRASHED {
            get {
                return ResourceManager.GetString("TIRE_FINDING_TOOL_CRASHED", resourceCulture);
            }
        }
        
        public static string TIRE_OFF_CENTER_IN_IMAGE {
            get {
                return ResourceManager.GetString("TIRE_OFF_CENTER_IN_IMAGE", resourceCulture);
            }
        }
        
        public static string TIRE_TOO_SMALL_IN_IMAGE {
            get {
                return ResourceManager.GetString("TIRE_TOO_SMALL_IN_IMAGE", resourceCulture);
            }
        }
        
        public static string UNKNOWN_ERROR {
            get {
                return ResourceManager.GetString("UNKNOWN_ERROR", resourceCulture);
            }
        }
        
        public static string WEBAPI_NOT_ACTIVE {
            get {
                return ResourceManager.GetString("WEBAPI_NOT_ACTIVE", resourceCulture);
            }
        }
        
        public static string WEBAPI_RESERVATION_FAILED_INFO {
            get {
                return ResourceManager.GetString("WEBAPI_RESERVATION_FAILED_INFO", resourceCulture);
            }
        }
    }
}
