namespace DORVEZA.Devices.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("DORVEZA.Devices.Properties.Strings", typeof(Strings).Assembly);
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
        ///   Looks up a localized string similar to Left door opened.
        /// </summary>
        public static string DoorLeftOpened {
            get {
                return ResourceManager.GetString("DoorLeftOpened", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Right door opened.
        /// </summary>
        public static string DoorRightOpened {
            get {
                return ResourceManager.GetString("DoorRightOpened", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Both doors opened.
        /// </summary>
        public static string DoorsBothOpened {
            get {
                return ResourceManager.GetString("DoorsBothOpened", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: {0}.
        /// </summary>
        public static string ErrorMessage_x {
            get {
                return ResourceManager.GetString("ErrorMessage_x", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Manual mode active.
        /// </summary>
        public static string ManualModeActive {
            get {
                return ResourceManager.GetString("ManualModeActive", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Measurement running.
        /// </summary>
        public static string MeasurementRunning {
            get {
                return ResourceManager.GetString("MeasurementRunning", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No pallet inserted.
        /// </summary>
        public static string NoPalletInserted {
            get {
                return ResourceManager.GetString("NoPalletInserted", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Left pallet missing.
        /// </summary>
        public static string PalletLeftMissing {
            get {
                return ResourceManager.GetString("PalletLeftMissing", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Right pallet missing.
        /// </summary>
        public static string PalletRightMissing {
            get {
                return ResourceManager.GetString("PalletRightMissing", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The tire photo for the gripper position could not be taken..
        /// </summary>
        public static string PhotoGrabNotSuccessfullyForGripper {
            get {
                return ResourceManager.GetString("PhotoGrabNotSuccessfullyForGripper", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ready.
        /// </summary>
        public static string Ready {
            get {
                return ResourceManager.GetString("Ready", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tire stack too high.
        /// </summary>
        public static string StackTooHigh {
            get {
                return ResourceManager.GetString("StackTooHigh", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Storage pallet not free.
        /// </summary>
        public static string StoragePalletNotFree {
            get {
                return ResourceManager.GetString("StoragePalletNotFree", resourceCulture);
            }
        }
    }
}
