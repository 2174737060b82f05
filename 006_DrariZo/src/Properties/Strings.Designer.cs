namespace DrariZo.Properties
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Strings
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Strings()
        {
        }

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("DrariZo.Properties.Strings", typeof(Strings).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>Looks up a localized string similar to Activating license...</summary>
        internal static string ActivatingLicense => ResourceManager.GetString("ActivatingLicense", resourceCulture);

        /// <summary>Looks up a localized string similar to The application must be closed.</summary>
        internal static string AppMustBeClosed => ResourceManager.GetString("AppMustBeClosed", resourceCulture);

        /// <summary>Looks up a localized string similar to License activated.</summary>
        internal static string LicenseActivated => ResourceManager.GetString("LicenseActivated", resourceCulture);

        /// <summary>Looks up a localized string similar to License not activated.</summary>
        internal static string LicenseNotActivated => ResourceManager.GetString("LicenseNotActivated", resourceCulture);

        /// <summary>Looks up a localized string similar to Please try again or contact the support.</summary>
        internal static string TryAgainOrContactSupport => ResourceManager.GetString("TryAgainOrContactSupport", resourceCulture);

        /// <summary>Looks up a localized string similar to Settings</summary>
        internal static string Header_Settings => ResourceManager.GetString("Header_Settings", resourceCulture);

        /// <summary>Looks up a localized string similar to Open export folder</summary>
        internal static string Header_OpenExportDir => ResourceManager.GetString("Header_OpenExportDir", resourceCulture);

        /// <summary>Looks up a localized string similar to Remote support (TeamViewer)</summary>
        internal static string OpenTeamViewer => ResourceManager.GetString("OpenTeamViewer", resourceCulture);

        /// <summary>Looks up a localized string similar to Exit</summary>
        internal static string Header_Exit => ResourceManager.GetString("Header_Exit", resourceCulture);

        /// <summary>Looks up a localized string similar to TeamViewer is opening...</summary>
        internal static string TeamViewerIsOpening => ResourceManager.GetString("TeamViewerIsOpening", resourceCulture);

        /// <summary>Looks up a localized string similar to A dataset is being received or exported. Close the application anyway?</summary>
        internal static string Question_FTP_is_Uploading => ResourceManager.GetString("Question_FTP_is_Uploading", resourceCulture);

        /// <summary>Looks up a localized string similar to An older installation of RENTELIO Assistant was found. Uninstall it now?</summary>
        internal static string UninstallOldInstallationQ => ResourceManager.GetString("UninstallOldInstallationQ", resourceCulture);

        /// <summary>Looks up a localized string similar to Its settings will be transferred.</summary>
        internal static string OldSettingsWillTransferred => ResourceManager.GetString("OldSettingsWillTransferred", resourceCulture);

        /// <summary>Looks up a localized string similar to Export</summary>
        internal static string Export => ResourceManager.GetString("Export", resourceCulture);

        /// <summary>Looks up a localized string similar to Local folder</summary>
        internal static string LocalExport => ResourceManager.GetString("LocalExport", resourceCulture);

        /// <summary>Looks up a localized string similar to FTP</summary>
        internal static string FtpExport => ResourceManager.GetString("FtpExport", resourceCulture);

        /// <summary>Looks up a localized string similar to SFTP</summary>
        internal static string SftpExport => ResourceManager.GetString("SftpExport", resourceCulture);

        /// <summary>Looks up a localized string similar to Export folder</summary>
        internal static string ExportPath => ResourceManager.GetString("ExportPath", resourceCulture);

        /// <summary>Looks up a localized string similar to Server path</summary>
        internal static string ServerPath => ResourceManager.GetString("ServerPath", resourceCulture);

        /// <summary>Looks up a localized string similar to User name</summary>
        internal static string Username => ResourceManager.GetString("Username", resourceCulture);

        /// <summary>Looks up a localized string similar to Password</summary>
        internal static string Password => ResourceManager.GetString("Password", resourceCulture);

        /// <summary>Looks up a localized string similar to ...</summary>
        internal static string Browse => ResourceManager.GetString("Browse", resourceCulture);

        /// <summary>Looks up a localized string similar to Test connection</summary>
        internal static string TestConnection => ResourceManager.GetString("TestConnection", resourceCulture);

        /// <summary>Looks up a localized string similar to Connection successful.</summary>
        internal static string ConnectionSuccessful => ResourceManager.GetString("ConnectionSuccessful", resourceCulture);

        /// <summary>Looks up a localized string similar to XML file</summary>
        internal static string ExportXml => ResourceManager.GetString("ExportXml", resourceCulture);

        /// <summary>Looks up a localized string similar to Protocol (PDF)</summary>
        internal static string ExportPdf => ResourceManager.GetString("ExportPdf", resourceCulture);

        /// <summary>Looks up a localized string similar to Protocol...</summary>
        internal static string ProtocolSettings => ResourceManager.GetString("ProtocolSettings", resourceCulture);

        /// <summary>Looks up a localized string similar to Vehicle photos</summary>
        internal static string ExportVehiclePhotos => ResourceManager.GetString("ExportVehiclePhotos", resourceCulture);

        /// <summary>Looks up a localized string similar to Tire photos</summary>
        internal static string ExportTirePhotos => ResourceManager.GetString("ExportTirePhotos", resourceCulture);

        /// <summary>Looks up a localized string similar to Tread depth rating images</summary>
        internal static string ExportTreadDepthRatingImg => ResourceManager.GetString("ExportTreadDepthRatingImg", resourceCulture);

        /// <summary>Looks up a localized string similar to Archive received datasets</summary>
        internal static string ArchiveInboxFiles => ResourceManager.GetString("ArchiveInboxFiles", resourceCulture);

        /// <summary>Looks up a localized string similar to Overwrite existing export of the same ID</summary>
        internal static string OverrideDataset => ResourceManager.GetString("OverrideDataset", resourceCulture);

        /// <summary>Looks up a localized string similar to Mobile devices</summary>
        internal static string MobileDevices => ResourceManager.GetString("MobileDevices", resourceCulture);

        /// <summary>Looks up a localized string similar to Own server name</summary>
        internal static string UseOwnServerAlias => ResourceManager.GetString("UseOwnServerAlias", resourceCulture);

        /// <summary>Looks up a localized string similar to General</summary>
        internal static string General => ResourceManager.GetString("General", resourceCulture);

        /// <summary>Looks up a localized string similar to Language</summary>
        internal static string Language => ResourceManager.GetString("Language", resourceCulture);

        /// <summary>Looks up a localized string similar to Auto</summary>
        internal static string LanguageAuto => ResourceManager.GetString("LanguageAuto", resourceCulture);

        /// <summary>Looks up a localized string similar to Start with Windows</summary>
        internal static string StartWithWindows => ResourceManager.GetString("StartWithWindows", resourceCulture);

        /// <summary>Looks up a localized string similar to Update the tire article list automatically</summary>
        internal static string AutoUpdateArticleList => ResourceManager.GetString("AutoUpdateArticleList", resourceCulture);

        /// <summary>Looks up a localized string similar to Article list source</summary>
        internal static string ArticleListSource => ResourceManager.GetString("ArticleListSource", resourceCulture);

        /// <summary>Looks up a localized string similar to Update now</summary>
        internal static string UpdateArticleList => ResourceManager.GetString("UpdateArticleList", resourceCulture);

        /// <summary>Looks up a localized string similar to {0} tire articles read.</summary>
        internal static string X_ArticlesRead => ResourceManager.GetString("X_ArticlesRead", resourceCulture);

        /// <summary>Looks up a localized string similar to Visual inspections...</summary>
        internal static string VisualInspections => ResourceManager.GetString("VisualInspections", resourceCulture);

        /// <summary>Looks up a localized string similar to License...</summary>
        internal static string License => ResourceManager.GetString("License", resourceCulture);

        /// <summary>Looks up a localized string similar to Retry</summary>
        internal static string RetryFailedExports => ResourceManager.GetString("RetryFailedExports", resourceCulture);

        /// <summary>Looks up a localized string similar to Save</summary>
        internal static string Save => ResourceManager.GetString("Save", resourceCulture);

        /// <summary>Looks up a localized string similar to Close</summary>
        internal static string Close => ResourceManager.GetString("Close", resourceCulture);

        /// <summary>Looks up a localized string similar to Deactivate license offline</summary>
        internal static string DeactivateLicenseOffline => ResourceManager.GetString("DeactivateLicenseOffline", resourceCulture);

        /// <summary>Looks up a localized string similar to Send the registration key to the support. Enter the deactivation key you receive.</summary>
        internal static string OfflineDeactivationInfo => ResourceManager.GetString("OfflineDeactivationInfo", resourceCulture);

        /// <summary>Looks up a localized string similar to Registration key</summary>
        internal static string RegistrationKey => ResourceManager.GetString("RegistrationKey", resourceCulture);

        /// <summary>Looks up a localized string similar to Deactivation key</summary>
        internal static string DeactivationKey => ResourceManager.GetString("DeactivationKey", resourceCulture);

        /// <summary>Looks up a localized string similar to Deactivate</summary>
        internal static string Deactivate => ResourceManager.GetString("Deactivate", resourceCulture);

        /// <summary>Looks up a localized string similar to Cancel</summary>
        internal static string Cancel => ResourceManager.GetString("Cancel", resourceCulture);

        /// <summary>Looks up a localized string similar to License not deactivated: the deactivation key is not valid.</summary>
        internal static string LicenseNotDeactivated => ResourceManager.GetString("LicenseNotDeactivated", resourceCulture);
    }
}
