namespace LANNELIO.Devices.FwUpdate.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Strings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("LANNELIO.Devices.FwUpdate.Properties.Strings", typeof(Strings).Assembly);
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
        ///   Looks up a localized string similar to Connecting to the device...
        /// </summary>
        internal static string Connecting {
            get {
                return ResourceManager.GetString("Connecting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to n/a
        /// </summary>
        internal static string NotAvailableShort {
            get {
                return ResourceManager.GetString("NotAvailableShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BSM update file
        /// </summary>
        internal static string BsmUpdateFileType {
            get {
                return ResourceManager.GetString("BsmUpdateFileType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The program cannot be closed while the device is being updated.
        /// </summary>
        internal static string NotClosingAppWhileUpdate {
            get {
                return ResourceManager.GetString("NotClosingAppWhileUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create a backup of the current firmware before restoring {0}?
        /// </summary>
        internal static string CreateBackupBeforeRestoringQuestion {
            get {
                return ResourceManager.GetString("CreateBackupBeforeRestoringQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creating backup...
        /// </summary>
        internal static string CreatingBackup {
            get {
                return ResourceManager.GetString("CreatingBackup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove the backup {0}?
        /// </summary>
        internal static string RemoveBackupQuestion {
            get {
                return ResourceManager.GetString("RemoveBackupQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preparing...
        /// </summary>
        internal static string Preparing {
            get {
                return ResourceManager.GetString("Preparing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Closing the device application...
        /// </summary>
        internal static string ClosingApplication {
            get {
                return ResourceManager.GetString("ClosingApplication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sending the update file...
        /// </summary>
        internal static string SendingUpdate {
            get {
                return ResourceManager.GetString("SendingUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Starting the device application...
        /// </summary>
        internal static string StartingApplication {
            get {
                return ResourceManager.GetString("StartingApplication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restoring backup {0}...
        /// </summary>
        internal static string RestoringBackup {
            get {
                return ResourceManager.GetString("RestoringBackup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The firmware of the device was updated successfully.
        /// </summary>
        internal static string UpdateSuccessful {
            get {
                return ResourceManager.GetString("UpdateSuccessful", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to About
        /// </summary>
        internal static string About {
            get {
                return ResourceManager.GetString("About", resourceCulture);
            }
        }
    }
}
