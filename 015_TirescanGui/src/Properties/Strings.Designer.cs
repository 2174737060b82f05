namespace Tirescan.Gui.Properties {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde automatisch von der StronglyTypedResourceBuilder-Klasse
    // generiert. Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder erstellen Sie Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }
        
        /// <summary>
        ///   Gibt die vom System zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Tirescan.Gui.Properties.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenzuordnungen, die diese stark typisierte Ressourcenklasse verwenden.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string Abort {
            get {
                return ResourceManager.GetString("Abort", resourceCulture);
            }
        }
        
        public static string Acknowledge {
            get {
                return ResourceManager.GetString("Acknowledge", resourceCulture);
            }
        }
        
        public static string AcknowledgeAfter {
            get {
                return ResourceManager.GetString("AcknowledgeAfter", resourceCulture);
            }
        }
        
        public static string ActivatingLicense {
            get {
                return ResourceManager.GetString("ActivatingLicense", resourceCulture);
            }
        }
        
        public static string Add {
            get {
                return ResourceManager.GetString("Add", resourceCulture);
            }
        }
        
        public static string AddCustomProjectField {
            get {
                return ResourceManager.GetString("AddCustomProjectField", resourceCulture);
            }
        }
        
        public static string AddCustomTireField {
            get {
                return ResourceManager.GetString("AddCustomTireField", resourceCulture);
            }
        }
        
        public static string AddLicense {
            get {
                return ResourceManager.GetString("AddLicense", resourceCulture);
            }
        }
        
        public static string AddVisualInspection {
            get {
                return ResourceManager.GetString("AddVisualInspection", resourceCulture);
            }
        }
        
        public static string AdoptParametersetCurrentVehicle {
            get {
                return ResourceManager.GetString("AdoptParametersetCurrentVehicle", resourceCulture);
            }
        }
        
        public static string AllTires {
            get {
                return ResourceManager.GetString("AllTires", resourceCulture);
            }
        }
        
        public static string AOrderAlreadyAssigned {
            get {
                return ResourceManager.GetString("AOrderAlreadyAssigned", resourceCulture);
            }
        }
        
        public static string ApiCmdNotApplicable {
            get {
                return ResourceManager.GetString("ApiCmdNotApplicable", resourceCulture);
            }
        }
        
        public static string ApiCommandContainsMultiTirePositionsForSingleTireProject {
            get {
                return ResourceManager.GetString("ApiCommandContainsMultiTirePositionsForSingleTireProject", resourceCulture);
            }
        }
        
        public static string ApplicationWillClosed {
            get {
                return ResourceManager.GetString("ApplicationWillClosed", resourceCulture);
            }
        }
        
        public static string Apply {
            get {
                return ResourceManager.GetString("Apply", resourceCulture);
            }
        }
        
        public static string ApplyDataForOtherTiresQ {
            get {
                return ResourceManager.GetString("ApplyDataForOtherTiresQ", resourceCulture);
            }
        }
        
        public static string ApplyExistingOrderById {
            get {
                return ResourceManager.GetString("ApplyExistingOrderById", resourceCulture);
            }
        }
        
        public static string ApplyOrder {
            get {
                return ResourceManager.GetString("ApplyOrder", resourceCulture);
            }
        }
        
        public static string ApplyRimTypeToAllTires {
            get {
                return ResourceManager.GetString("ApplyRimTypeToAllTires", resourceCulture);
            }
        }
        
        public static string ApplyToAll {
            get {
                return ResourceManager.GetString("ApplyToAll", resourceCulture);
            }
        }
        
        public static string AppStartsInViewerMode {
            get {
                return ResourceManager.GetString("AppStartsInViewerMode", resourceCulture);
            }
        }
        
        public static string AppStartsInViewerModeTitle {
            get {
                return ResourceManager.GetString("AppStartsInViewerModeTitle", resourceCulture);
            }
        }
        
        public static string AutoFocusWithPhaseDetection {
            get {
                return ResourceManager.GetString("AutoFocusWithPhaseDetection", resourceCulture);
            }
        }
        
        public static string Automatic {
            get {
                return ResourceManager.GetString("Automatic", resourceCulture);
            }
        }
        
        public static string BarcodeContent {
            get {
                return ResourceManager.GetString("BarcodeContent", resourceCulture);
            }
        }
        
        public static string BarcodeHasOtherID_X0_OLD_X1 {
            get {
                return ResourceManager.GetString("BarcodeHasOtherID_X0_OLD_X1", resourceCulture);
            }
        }
        
        public static string BarcodeIsProcessing {
            get {
                return ResourceManager.GetString("BarcodeIsProcessing", resourceCulture);
            }
        }
        
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        public static string CapturedImagesTitles {
            get {
                return ResourceManager.GetString("CapturedImagesTitles", resourceCulture);
            }
        }
        
        public static string ChagingID {
            get {
                return ResourceManager.GetString("ChagingID", resourceCulture);
            }
        }
        
        public static string Change {
            get {
                return ResourceManager.GetString("Change", resourceCulture);
            }
        }
        
        public static string ChangeParametersetQ {
            get {
                return ResourceManager.GetString("ChangeParametersetQ", resourceCulture);
            }
        }
        
        public static string ChangeParametersetToX {
            get {
                return ResourceManager.GetString("ChangeParametersetToX", resourceCulture);
            }
        }
        
        public static string ChangePosition {
            get {
                return ResourceManager.GetString("ChangePosition", resourceCulture);
            }
        }
        
        public static string ChangeTireSeason {
            get {
                return ResourceManager.GetString("ChangeTireSeason", resourceCulture);
            }
        }
        
        public static string ChangeToDeviceWifi {
            get {
                return ResourceManager.GetString("ChangeToDeviceWifi", resourceCulture);
            }
        }
        
        public static string ChangeToDeviceWifiTitle {
            get {
                return ResourceManager.GetString("ChangeToDeviceWifiTitle", resourceCulture);
            }
        }
        
        public static string CheckingUpdates {
            get {
                return ResourceManager.GetString("CheckingUpdates", resourceCulture);
            }
        }
        
        public static string CheckLicense {
            get {
                return ResourceManager.GetString("CheckLicense", resourceCulture);
            }
        }
        
        public static string CheckSettings {
            get {
                return ResourceManager.GetString("CheckSettings", resourceCulture);
            }
        }
        
        public static string CheckUnplausibleDepths {
            get {
                return ResourceManager.GetString("CheckUnplausibleDepths", resourceCulture);
            }
        }
        
        public static string Choose {
            get {
                return ResourceManager.GetString("Choose", resourceCulture);
            }
        }
        
        public static string ChooseSector {
            get {
                return ResourceManager.GetString("ChooseSector", resourceCulture);
            }
        }
        
        public static string ClearTireDataTitleForTireX {
            get {
                return ResourceManager.GetString("ClearTireDataTitleForTireX", resourceCulture);
            }
        }
        
        public static string CloseApplication {
            get {
                return ResourceManager.GetString("CloseApplication", resourceCulture);
            }
        }
        
        public static string CloseDlgDiscardOcr {
            get {
                return ResourceManager.GetString("CloseDlgDiscardOcr", resourceCulture);
            }
        }
        
        public static string CloseDlgDiscardOcrTitle {
            get {
                return ResourceManager.GetString("CloseDlgDiscardOcrTitle", resourceCulture);
            }
        }
        
        public static string CloseWindow {
            get {
                return ResourceManager.GetString("CloseWindow", resourceCulture);
            }
        }
        
        public static string CloseWithoutSavingQ {
            get {
                return ResourceManager.GetString("CloseWithoutSavingQ", resourceCulture);
            }
        }
        
        public static string ClosingVerifyPhotoDialogQ {
            get {
                return ResourceManager.GetString("ClosingVerifyPhotoDialogQ", resourceCulture);
            }
        }
        
        public static string CompanyName {
            get {
                return ResourceManager.GetString("CompanyName", resourceCulture);
            }
        }
        
        public static string CompanyNameWithSuffix {
            get {
                return ResourceManager.GetString("CompanyNameWithSuffix", resourceCulture);
            }
        }
        
        public static string Complete {
            get {
                return ResourceManager.GetString("Complete", resourceCulture);
            }
        }
        
        public static string CompleteCurrentProjectQ {
            get {
                return ResourceManager.GetString("CompleteCurrentProjectQ", resourceCulture);
            }
        }
        
        public static string Confirm {
            get {
                return ResourceManager.GetString("Confirm", resourceCulture);
            }
        }
        
        public static string ConfirmPhoto {
            get {
                return ResourceManager.GetString("ConfirmPhoto", resourceCulture);
            }
        }
        
        public static string Connect {
            get {
                return ResourceManager.GetString("Connect", resourceCulture);
            }
        }
        
        public static string ConnectingDevice {
            get {
                return ResourceManager.GetString("ConnectingDevice", resourceCulture);
            }
        }
        
        public static string ConnectionTest {
            get {
                return ResourceManager.GetString("ConnectionTest", resourceCulture);
            }
        }
        
        public static string ContactSupport {
            get {
                return ResourceManager.GetString("ContactSupport", resourceCulture);
            }
        }
        
        public static string ContactTel {
            get {
                return ResourceManager.GetString("ContactTel", resourceCulture);
            }
        }
        
        public static string ContiniousShot {
            get {
                return ResourceManager.GetString("ContiniousShot", resourceCulture);
            }
        }
        
        public static string Corrected {
            get {
                return ResourceManager.GetString("Corrected", resourceCulture);
            }
        }
        
        public static string Correction {
            get {
                return ResourceManager.GetString("Correction", resourceCulture);
            }
        }
        
        public static string Create {
            get {
                return ResourceManager.GetString("Create", resourceCulture);
            }
        }
        
        public static string CreateReport {
            get {
                return ResourceManager.GetString("CreateReport", resourceCulture);
            }
        }
        
        public static string CreatingList {
            get {
                return ResourceManager.GetString("CreatingList", resourceCulture);
            }
        }
        
        public static string CreatingPrintout {
            get {
                return ResourceManager.GetString("CreatingPrintout", resourceCulture);
            }
        }
        
        public static string CriticalErrorClosing {
            get {
                return ResourceManager.GetString("CriticalErrorClosing", resourceCulture);
            }
        }
        
        public static string CriticalErrorClosingTitle {
            get {
                return ResourceManager.GetString("CriticalErrorClosingTitle", resourceCulture);
            }
        }
        
        public static string Custom {
            get {
                return ResourceManager.GetString("Custom", resourceCulture);
            }
        }
        
        public static string DataNotCorrectlyExported {
            get {
                return ResourceManager.GetString("DataNotCorrectlyExported", resourceCulture);
            }
        }
        
        public static string DataNotCorrectlyExportedTitle {
            get {
                return ResourceManager.GetString("DataNotCorrectlyExportedTitle", resourceCulture);
            }
        }
        
        public static string Days {
            get {
                return ResourceManager.GetString("Days", resourceCulture);
            }
        }
        
        public static string DeactivateOffline {
            get {
                return ResourceManager.GetString("DeactivateOffline", resourceCulture);
            }
        }
        
        public static string DeactivatingLicense {
            get {
                return ResourceManager.GetString("DeactivatingLicense", resourceCulture);
            }
        }
        
        public static string DefectsAvailable {
            get {
                return ResourceManager.GetString("DefectsAvailable", resourceCulture);
            }
        }
        
        public static string Delay {
            get {
                return ResourceManager.GetString("Delay", resourceCulture);
            }
        }
        
        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        public static string DeleteAllMPointsQ {
            get {
                return ResourceManager.GetString("DeleteAllMPointsQ", resourceCulture);
            }
        }
        
        public static string DeleteDatasetsOlderThan {
            get {
                return ResourceManager.GetString("DeleteDatasetsOlderThan", resourceCulture);
            }
        }
        
        public static string DeleteDatasetsOlderThanTitle {
            get {
                return ResourceManager.GetString("DeleteDatasetsOlderThanTitle", resourceCulture);
            }
        }
        
        public static string DeleteMeasurementData {
            get {
                return ResourceManager.GetString("DeleteMeasurementData", resourceCulture);
            }
        }
        
        public static string DeleteMeasurementDataQ {
            get {
                return ResourceManager.GetString("DeleteMeasurementDataQ", resourceCulture);
            }
        }
        
        public static string DeleteOrderX {
            get {
                return ResourceManager.GetString("DeleteOrderX", resourceCulture);
            }
        }
        
        public static string DeletePostProcessFileQ {
            get {
                return ResourceManager.GetString("DeletePostProcessFileQ", resourceCulture);
            }
        }
        
        public static string DeleteTire {
            get {
                return ResourceManager.GetString("DeleteTire", resourceCulture);
            }
        }
        
        public static string Deselect {
            get {
                return ResourceManager.GetString("Deselect", resourceCulture);
            }
        }
        
        public static string DeviceWasNotCorrectShutdowned {
            get {
                return ResourceManager.GetString("DeviceWasNotCorrectShutdowned", resourceCulture);
            }
        }
        
        public static string DeviceWasNotCorrectShutdownedTitle {
            get {
                return ResourceManager.GetString("DeviceWasNotCorrectShutdownedTitle", resourceCulture);
            }
        }
        
        public static string DifferentProfileWidths {
            get {
                return ResourceManager.GetString("DifferentProfileWidths", resourceCulture);
            }
        }
        
        public static string DifferentSeasons {
            get {
                return ResourceManager.GetString("DifferentSeasons", resourceCulture);
            }
        }
        
        public static string DifferentTireModels {
            get {
                return ResourceManager.GetString("DifferentTireModels", resourceCulture);
            }
        }
        
        public static string DifferentTireSizes {
            get {
                return ResourceManager.GetString("DifferentTireSizes", resourceCulture);
            }
        }
        
        public static string Directory_X_NotExists_CreateQ {
            get {
                return ResourceManager.GetString("Directory_X_NotExists_CreateQ", resourceCulture);
            }
        }
        
        public static string Disable {
            get {
                return ResourceManager.GetString("Disable", resourceCulture);
            }
        }
        
        public static string Discard {
            get {
                return ResourceManager.GetString("Discard", resourceCulture);
            }
        }
        
        public static string DiscardCropping {
            get {
                return ResourceManager.GetString("DiscardCropping", resourceCulture);
            }
        }
        
        public static string Disconnect {
            get {
                return ResourceManager.GetString("Disconnect", resourceCulture);
            }
        }
        
        public static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }
        
        public static string EditCustomProjectField {
            get {
                return ResourceManager.GetString("EditCustomProjectField", resourceCulture);
            }
        }
        
        public static string EditCustomTireField {
            get {
                return ResourceManager.GetString("EditCustomTireField", resourceCulture);
            }
        }
        
        public static string Email {
            get {
                return ResourceManager.GetString("Email", resourceCulture);
            }
        }
        
        public static string EmergencyStopTitle {
            get {
                return ResourceManager.GetString("EmergencyStopTitle", resourceCulture);
            }
        }
        
        public static string EmergencyStopTriggered {
            get {
                return ResourceManager.GetString("EmergencyStopTriggered", resourceCulture);
            }
        }
        
        public static string EmergencyStopTriggeredWithBarrier {
            get {
                return ResourceManager.GetString("EmergencyStopTriggeredWithBarrier", resourceCulture);
            }
        }
        
        public static string Enable {
            get {
                return ResourceManager.GetString("Enable", resourceCulture);
            }
        }
        
        public static string EnableAnyway {
            get {
                return ResourceManager.GetString("EnableAnyway", resourceCulture);
            }
        }
        
        public static string EnterNewLicense {
            get {
                return ResourceManager.GetString("EnterNewLicense", resourceCulture);
            }
        }
        
        public static string EnterServicePassword {
            get {
                return ResourceManager.GetString("EnterServicePassword", resourceCulture);
            }
        }
        
        public static string Envelope {
            get {
                return ResourceManager.GetString("Envelope", resourceCulture);
            }
        }
        
        public static string Error_On_Order {
            get {
                return ResourceManager.GetString("Error_On_Order", resourceCulture);
            }
        }
        
        public static string ErrorMessage {
            get {
                return ResourceManager.GetString("ErrorMessage", resourceCulture);
            }
        }
        
        public static string Existing1Defect {
            get {
                return ResourceManager.GetString("Existing1Defect", resourceCulture);
            }
        }
        
        public static string ExistingNDefects {
            get {
                return ResourceManager.GetString("ExistingNDefects", resourceCulture);
            }
        }
        
        public static string ExistingNoDefects {
            get {
                return ResourceManager.GetString("ExistingNoDefects", resourceCulture);
            }
        }
        
        public static string Exit {
            get {
                return ResourceManager.GetString("Exit", resourceCulture);
            }
        }
        
        public static string ExpiryDaysValid {
            get {
                return ResourceManager.GetString("ExpiryDaysValid", resourceCulture);
            }
        }
        
        public static string ExportAsXFile {
            get {
                return ResourceManager.GetString("ExportAsXFile", resourceCulture);
            }
        }
        
        public static string ExportContour {
            get {
                return ResourceManager.GetString("ExportContour", resourceCulture);
            }
        }
        
        public static string Exporting {
            get {
                return ResourceManager.GetString("Exporting", resourceCulture);
            }
        }
        
        public static string ExportPrintoutTitle {
            get {
                return ResourceManager.GetString("ExportPrintoutTitle", resourceCulture);
            }
        }
        
        public static string ExportTo {
            get {
                return ResourceManager.GetString("ExportTo", resourceCulture);
            }
        }
        
        public static string ExportXmlTitle {
            get {
                return ResourceManager.GetString("ExportXmlTitle", resourceCulture);
            }
        }
        
        public static string FailedToSave {
            get {
                return ResourceManager.GetString("FailedToSave", resourceCulture);
            }
        }
        
        public static string FalseColor {
            get {
                return ResourceManager.GetString("FalseColor", resourceCulture);
            }
        }
        
        public static string FeedbackSending {
            get {
                return ResourceManager.GetString("FeedbackSending", resourceCulture);
            }
        }
        
        public static string FeedbackSent {
            get {
                return ResourceManager.GetString("FeedbackSent", resourceCulture);
            }
        }
        
        public static string FilesAreDeleted {
            get {
                return ResourceManager.GetString("FilesAreDeleted", resourceCulture);
            }
        }
        
        public static string FilterData {
            get {
                return ResourceManager.GetString("FilterData", resourceCulture);
            }
        }
        
        public static string FinishingUpdate {
            get {
                return ResourceManager.GetString("FinishingUpdate", resourceCulture);
            }
        }
        
        public static string FirewallPermission {
            get {
                return ResourceManager.GetString("FirewallPermission", resourceCulture);
            }
        }
        
        public static string FirewallPermissionTitle {
            get {
                return ResourceManager.GetString("FirewallPermissionTitle", resourceCulture);
            }
        }
        
        public static string FirmwareWillRestarted {
            get {
                return ResourceManager.GetString("FirmwareWillRestarted", resourceCulture);
            }
        }
        
        public static string FocusCamera {
            get {
                return ResourceManager.GetString("FocusCamera", resourceCulture);
            }
        }
        
        public static string FolderXAlreadyExistsInDestinationDir {
            get {
                return ResourceManager.GetString("FolderXAlreadyExistsInDestinationDir", resourceCulture);
            }
        }
        
        public static string FunctionNotLicensedXContactXEmailXTel {
            get {
                return ResourceManager.GetString("FunctionNotLicensedXContactXEmailXTel", resourceCulture);
            }
        }
        
        public static string GrabbingImage {
            get {
                return ResourceManager.GetString("GrabbingImage", resourceCulture);
            }
        }
        
        public static string GrippedTireWillDropped {
            get {
                return ResourceManager.GetString("GrippedTireWillDropped", resourceCulture);
            }
        }
        
        public static string GripperWillMovedToLeft {
            get {
                return ResourceManager.GetString("GripperWillMovedToLeft", resourceCulture);
            }
        }
        
        public static string GripperWillMovedToRight {
            get {
                return ResourceManager.GetString("GripperWillMovedToRight", resourceCulture);
            }
        }
        
        public static string GufFileFormat {
            get {
                return ResourceManager.GetString("GufFileFormat", resourceCulture);
            }
        }
        
        public static string GufFileFormatCompressed {
            get {
                return ResourceManager.GetString("GufFileFormatCompressed", resourceCulture);
            }
        }
        
        public static string HowManyCyclesQ {
            get {
                return ResourceManager.GetString("HowManyCyclesQ", resourceCulture);
            }
        }
        
        public static string Ignore {
            get {
                return ResourceManager.GetString("Ignore", resourceCulture);
            }
        }
        
        public static string ImageTireDetectionMayNotAccurate {
            get {
                return ResourceManager.GetString("ImageTireDetectionMayNotAccurate", resourceCulture);
            }
        }
        
        public static string ImportCustomQrConverter {
            get {
                return ResourceManager.GetString("ImportCustomQrConverter", resourceCulture);
            }
        }
        
        public static string ImportSuccessful {
            get {
                return ResourceManager.GetString("ImportSuccessful", resourceCulture);
            }
        }
        
        public static string InfoAvailable {
            get {
                return ResourceManager.GetString("InfoAvailable", resourceCulture);
            }
        }
        
        public static string InfoDestDirNotEmptyFilesMayOverwritten {
            get {
                return ResourceManager.GetString("InfoDestDirNotEmptyFilesMayOverwritten", resourceCulture);
            }
        }
        
        public static string InputsWrong_XList {
            get {
                return ResourceManager.GetString("InputsWrong_XList", resourceCulture);
            }
        }
        
        public static string InputsWrongTitle {
            get {
                return ResourceManager.GetString("InputsWrongTitle", resourceCulture);
            }
        }
        
        public static string Inside {
            get {
                return ResourceManager.GetString("Inside", resourceCulture);
            }
        }
        
        public static string InstallLater {
            get {
                return ResourceManager.GetString("InstallLater", resourceCulture);
            }
        }
        
        public static string InstallUpdate {
            get {
                return ResourceManager.GetString("InstallUpdate", resourceCulture);
            }
        }
        
        public static string IOTestRunning {
            get {
                return ResourceManager.GetString("IOTestRunning", resourceCulture);
            }
        }
        
        public static string Keep {
            get {
                return ResourceManager.GetString("Keep", resourceCulture);
            }
        }
        
        public static string KeepCropping {
            get {
                return ResourceManager.GetString("KeepCropping", resourceCulture);
            }
        }
        
        public static string KeepPhoto {
            get {
                return ResourceManager.GetString("KeepPhoto", resourceCulture);
            }
        }
        
        public static string KeepPhotoTitle {
            get {
                return ResourceManager.GetString("KeepPhotoTitle", resourceCulture);
            }
        }
        
        public static string LastModified {
            get {
                return ResourceManager.GetString("LastModified", resourceCulture);
            }
        }
        
        public static string LicenseCheckNeededBecauseCheckExceeded {
            get {
                return ResourceManager.GetString("LicenseCheckNeededBecauseCheckExceeded", resourceCulture);
            }
        }
        
        public static string LicenseExpired {
            get {
                return ResourceManager.GetString("LicenseExpired", resourceCulture);
            }
        }
        
        public static string LicenseInvalid {
            get {
                return ResourceManager.GetString("LicenseInvalid", resourceCulture);
            }
        }
        
        public static string LicenseMissing {
            get {
                return ResourceManager.GetString("LicenseMissing", resourceCulture);
            }
        }
        
        public static string LicenseNotAvailable {
            get {
                return ResourceManager.GetString("LicenseNotAvailable", resourceCulture);
            }
        }
        
        public static string LicenseNotChecked {
            get {
                return ResourceManager.GetString("LicenseNotChecked", resourceCulture);
            }
        }
        
        public static string LicenseRemoved {
            get {
                return ResourceManager.GetString("LicenseRemoved", resourceCulture);
            }
        }
        
        public static string LicenseValid {
            get {
                return ResourceManager.GetString("LicenseValid", resourceCulture);
            }
        }
        
        public static string ListIsLoading {
            get {
                return ResourceManager.GetString("ListIsLoading", resourceCulture);
            }
        }
        
        public static string ListNoUpdateRequired {
            get {
                return ResourceManager.GetString("ListNoUpdateRequired", resourceCulture);
            }
        }
        
        public static string ListUpdated {
            get {
                return ResourceManager.GetString("ListUpdated", resourceCulture);
            }
        }
        
        public static string Loading {
            get {
                return ResourceManager.GetString("Loading", resourceCulture);
            }
        }
        
        public static string MainSegment {
            get {
                return ResourceManager.GetString("MainSegment", resourceCulture);
            }
        }
        
        public static string MandatoryArticleId_ListEmpty {
            get {
                return ResourceManager.GetString("MandatoryArticleId_ListEmpty", resourceCulture);
            }
        }
        
        public static string MandatoryInputsEmpty {
            get {
                return ResourceManager.GetString("MandatoryInputsEmpty", resourceCulture);
            }
        }
        
        public static string MandatoryInputsXEmpty {
            get {
                return ResourceManager.GetString("MandatoryInputsXEmpty", resourceCulture);
            }
        }
        
        public static string ManualModeActive {
            get {
                return ResourceManager.GetString("ManualModeActive", resourceCulture);
            }
        }
        
        public static string ManualModeControlWarning {
            get {
                return ResourceManager.GetString("ManualModeControlWarning", resourceCulture);
            }
        }
        
        public static string ManualModeControlWarningTitle {
            get {
                return ResourceManager.GetString("ManualModeControlWarningTitle", resourceCulture);
            }
        }
        
        public static string MarginalDepthSmallerCriticalDepth {
            get {
                return ResourceManager.GetString("MarginalDepthSmallerCriticalDepth", resourceCulture);
            }
        }
        
        public static string MatchingTiresCountXCaption {
            get {
                return ResourceManager.GetString("MatchingTiresCountXCaption", resourceCulture);
            }
        }
        
        public static string MaxSegmentsReached {
            get {
                return ResourceManager.GetString("MaxSegmentsReached", resourceCulture);
            }
        }
        
        public static string MeasurementCustomSequence {
            get {
                return ResourceManager.GetString("MeasurementCustomSequence", resourceCulture);
            }
        }
        
        public static string MeasurementNotFinished {
            get {
                return ResourceManager.GetString("MeasurementNotFinished", resourceCulture);
            }
        }
        
        public static string MeasurementNotFinishedTitle {
            get {
                return ResourceManager.GetString("MeasurementNotFinishedTitle", resourceCulture);
            }
        }
        
        public static string MeasurementSequence {
            get {
                return ResourceManager.GetString("MeasurementSequence", resourceCulture);
            }
        }
        
        public static string MeasurementStarting {
            get {
                return ResourceManager.GetString("MeasurementStarting", resourceCulture);
            }
        }
        
        public static string MeasureModeMultiTires {
            get {
                return ResourceManager.GetString("MeasureModeMultiTires", resourceCulture);
            }
        }
        
        public static string MeasureModeSequentialStacked {
            get {
                return ResourceManager.GetString("MeasureModeSequentialStacked", resourceCulture);
            }
        }
        
        public static string MeasureModeSingle {
            get {
                return ResourceManager.GetString("MeasureModeSingle", resourceCulture);
            }
        }
        
        public static string MeasureModeStacked {
            get {
                return ResourceManager.GetString("MeasureModeStacked", resourceCulture);
            }
        }
        
        public static string MeasurePoints {
            get {
                return ResourceManager.GetString("MeasurePoints", resourceCulture);
            }
        }
        
        public static string MeasuringWidth {
            get {
                return ResourceManager.GetString("MeasuringWidth", resourceCulture);
            }
        }
        
        public static string MeausrementNotCompletedTitle {
            get {
                return ResourceManager.GetString("MeausrementNotCompletedTitle", resourceCulture);
            }
        }
        
        public static string ModifiedOnX {
            get {
                return ResourceManager.GetString("ModifiedOnX", resourceCulture);
            }
        }
        
        public static string ModuleAnalyseModule {
            get {
                return ResourceManager.GetString("ModuleAnalyseModule", resourceCulture);
            }
        }
        
        public static string ModuleExtended {
            get {
                return ResourceManager.GetString("ModuleExtended", resourceCulture);
            }
        }
        
        public static string ModuleMobile {
            get {
                return ResourceManager.GetString("ModuleMobile", resourceCulture);
            }
        }
        
        public static string ModuleOcr {
            get {
                return ResourceManager.GetString("ModuleOcr", resourceCulture);
            }
        }
        
        public static string ModuleStandard {
            get {
                return ResourceManager.GetString("ModuleStandard", resourceCulture);
            }
        }
        
        public static string ModuleTbr {
            get {
                return ResourceManager.GetString("ModuleTbr", resourceCulture);
            }
        }
        
        public static string MoreThanXTireArticlesFoundCaption {
            get {
                return ResourceManager.GetString("MoreThanXTireArticlesFoundCaption", resourceCulture);
            }
        }
        
        public static string NameExistsAlready {
            get {
                return ResourceManager.GetString("NameExistsAlready", resourceCulture);
            }
        }
        
        public static string New {
            get {
                return ResourceManager.GetString("New", resourceCulture);
            }
        }
        
        public static string Newest {
            get {
                return ResourceManager.GetString("Newest", resourceCulture);
            }
        }
        
        public static string NewFeaturePhotoTireDetection {
            get {
                return ResourceManager.GetString("NewFeaturePhotoTireDetection", resourceCulture);
            }
        }
        
        public static string NewFeatureTitle {
            get {
                return ResourceManager.GetString("NewFeatureTitle", resourceCulture);
            }
        }
        
        public static string NewProject {
            get {
                return ResourceManager.GetString("NewProject", resourceCulture);
            }
        }
        
        public static string NewUpdateXAvailable {
            get {
                return ResourceManager.GetString("NewUpdateXAvailable", resourceCulture);
            }
        }
        
        public static string NoCameraAvailable {
            get {
                return ResourceManager.GetString("NoCameraAvailable", resourceCulture);
            }
        }
        
        public static string NoDeviceConnected {
            get {
                return ResourceManager.GetString("NoDeviceConnected", resourceCulture);
            }
        }
        
        public static string NoFeatureRecognized {
            get {
                return ResourceManager.GetString("NoFeatureRecognized", resourceCulture);
            }
        }
        
        public static string NoFurtherDefects {
            get {
                return ResourceManager.GetString("NoFurtherDefects", resourceCulture);
            }
        }
        
        public static string NoListLoaded {
            get {
                return ResourceManager.GetString("NoListLoaded", resourceCulture);
            }
        }
        
        public static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }
        
        public static string NoPreview {
            get {
                return ResourceManager.GetString("NoPreview", resourceCulture);
            }
        }
        
        public static string Normal {
            get {
                return ResourceManager.GetString("Normal", resourceCulture);
            }
        }
        
        public static string NoSupportedMeasureTypes {
            get {
                return ResourceManager.GetString("NoSupportedMeasureTypes", resourceCulture);
            }
        }
        
        public static string NotAllTiresMeasured {
            get {
                return ResourceManager.GetString("NotAllTiresMeasured", resourceCulture);
            }
        }
        
        public static string NoteProcessOnlyStoppableByEmergStop {
            get {
                return ResourceManager.GetString("NoteProcessOnlyStoppableByEmergStop", resourceCulture);
            }
        }
        
        public static string NotificationFromDevice {
            get {
                return ResourceManager.GetString("NotificationFromDevice", resourceCulture);
            }
        }
        
        public static string NotOverride {
            get {
                return ResourceManager.GetString("NotOverride", resourceCulture);
            }
        }
        
        public static string NotRecognized {
            get {
                return ResourceManager.GetString("NotRecognized", resourceCulture);
            }
        }
        
        public static string NotSpecified {
            get {
                return ResourceManager.GetString("NotSpecified", resourceCulture);
            }
        }
        
        public static string NoUpdateAvailable {
            get {
                return ResourceManager.GetString("NoUpdateAvailable", resourceCulture);
            }
        }
        
        public static string OcrAlreadyAvailable {
            get {
                return ResourceManager.GetString("OcrAlreadyAvailable", resourceCulture);
            }
        }
        
        public static string OcrAlreadyAvailableTitle {
            get {
                return ResourceManager.GetString("OcrAlreadyAvailableTitle", resourceCulture);
            }
        }
        
        public static string OcrCorrection {
            get {
                return ResourceManager.GetString("OcrCorrection", resourceCulture);
            }
        }
        
        public static string OcrCorrectionToolTip {
            get {
                return ResourceManager.GetString("OcrCorrectionToolTip", resourceCulture);
            }
        }
        
        public static string OcrEditOrNew {
            get {
                return ResourceManager.GetString("OcrEditOrNew", resourceCulture);
            }
        }
        
        public static string OcrErrorTitle {
            get {
                return ResourceManager.GetString("OcrErrorTitle", resourceCulture);
            }
        }
        
        public static string OcrMustVerified {
            get {
                return ResourceManager.GetString("OcrMustVerified", resourceCulture);
            }
        }
        
        public static string OcrRecognizing {
            get {
                return ResourceManager.GetString("OcrRecognizing", resourceCulture);
            }
        }
        
        public static string OcrResultAlreadyAvailable {
            get {
                return ResourceManager.GetString("OcrResultAlreadyAvailable", resourceCulture);
            }
        }
        
        public static string OcrShouldVerified {
            get {
                return ResourceManager.GetString("OcrShouldVerified", resourceCulture);
            }
        }
        
        public static string OcrShouldVerifiedTitle {
            get {
                return ResourceManager.GetString("OcrShouldVerifiedTitle", resourceCulture);
            }
        }
        
        public static string OcrStart {
            get {
                return ResourceManager.GetString("OcrStart", resourceCulture);
            }
        }
        
        public static string OcrStartToolTip {
            get {
                return ResourceManager.GetString("OcrStartToolTip", resourceCulture);
            }
        }
        
        public static string OcrThanksForFeedback {
            get {
                return ResourceManager.GetString("OcrThanksForFeedback", resourceCulture);
            }
        }
        
        public static string OcrTireXAlreadyRecognized {
            get {
                return ResourceManager.GetString("OcrTireXAlreadyRecognized", resourceCulture);
            }
        }
        
        public static string OcrTireXAlreadyRecognizedTitle {
            get {
                return ResourceManager.GetString("OcrTireXAlreadyRecognizedTitle", resourceCulture);
            }
        }
        
        public static string Ok {
            get {
                return ResourceManager.GetString("Ok", resourceCulture);
            }
        }
        
        public static string OnlyAxle {
            get {
                return ResourceManager.GetString("OnlyAxle", resourceCulture);
            }
        }
        
        public static string OnlyThisTire {
            get {
                return ResourceManager.GetString("OnlyThisTire", resourceCulture);
            }
        }
        
        public static string Open {
            get {
                return ResourceManager.GetString("Open", resourceCulture);
            }
        }
        
        public static string OpenAllExportedFilesQ {
            get {
                return ResourceManager.GetString("OpenAllExportedFilesQ", resourceCulture);
            }
        }
        
        public static string OpenAllExportedFilesQTitle {
            get {
                return ResourceManager.GetString("OpenAllExportedFilesQTitle", resourceCulture);
            }
        }
        
        public static string OpenDeviceList {
            get {
                return ResourceManager.GetString("OpenDeviceList", resourceCulture);
            }
        }
        
        public static string OpenExportedFileQ {
            get {
                return ResourceManager.GetString("OpenExportedFileQ", resourceCulture);
            }
        }
        
        public static string OpenExportedFileQTitle {
            get {
                return ResourceManager.GetString("OpenExportedFileQTitle", resourceCulture);
            }
        }
        
        public static string OpenFile {
            get {
                return ResourceManager.GetString("OpenFile", resourceCulture);
            }
        }
        
        public static string OpenProject {
            get {
                return ResourceManager.GetString("OpenProject", resourceCulture);
            }
        }
        
        public static string OpenSettings {
            get {
                return ResourceManager.GetString("OpenSettings", resourceCulture);
            }
        }
        
        public static string OpenUrlX {
            get {
                return ResourceManager.GetString("OpenUrlX", resourceCulture);
            }
        }
        
        public static string Order_is_loading {
            get {
                return ResourceManager.GetString("Order_is_loading", resourceCulture);
            }
        }
        
        public static string Order_only_to_pkw_project {
            get {
                return ResourceManager.GetString("Order_only_to_pkw_project", resourceCulture);
            }
        }
        
        public static string OrderAvailable {
            get {
                return ResourceManager.GetString("OrderAvailable", resourceCulture);
            }
        }
        
        public static string Outside {
            get {
                return ResourceManager.GetString("Outside", resourceCulture);
            }
        }
        
        public static string Override {
            get {
                return ResourceManager.GetString("Override", resourceCulture);
            }
        }
        
        public static string OverrideFolderQuestion {
            get {
                return ResourceManager.GetString("OverrideFolderQuestion", resourceCulture);
            }
        }
        
        public static string OverrideRecording {
            get {
                return ResourceManager.GetString("OverrideRecording", resourceCulture);
            }
        }
        
        public static string OverwriteID {
            get {
                return ResourceManager.GetString("OverwriteID", resourceCulture);
            }
        }
        
        public static string Own {
            get {
                return ResourceManager.GetString("Own", resourceCulture);
            }
        }
        
        public static string Parameterset {
            get {
                return ResourceManager.GetString("Parameterset", resourceCulture);
            }
        }
        
        public static string ParametersetNotValid {
            get {
                return ResourceManager.GetString("ParametersetNotValid", resourceCulture);
            }
        }
        
        public static string ParametersetOpenListQ {
            get {
                return ResourceManager.GetString("ParametersetOpenListQ", resourceCulture);
            }
        }
        
        public static string ParametersetsReseted {
            get {
                return ResourceManager.GetString("ParametersetsReseted", resourceCulture);
            }
        }
        
        public static string PathX {
            get {
                return ResourceManager.GetString("PathX", resourceCulture);
            }
        }
        
        public static string Pending {
            get {
                return ResourceManager.GetString("Pending", resourceCulture);
            }
        }
        
        public static string Phone {
            get {
                return ResourceManager.GetString("Phone", resourceCulture);
            }
        }
        
        public static string PictureProcessingFailedNoTireFound {
            get {
                return ResourceManager.GetString("PictureProcessingFailedNoTireFound", resourceCulture);
            }
        }
        
        public static string PositionXExistsInSequence {
            get {
                return ResourceManager.GetString("PositionXExistsInSequence", resourceCulture);
            }
        }
        
        public static string PostProcessingEmpty {
            get {
                return ResourceManager.GetString("PostProcessingEmpty", resourceCulture);
            }
        }
        
        public static string PreparingAndStartingUpdate {
            get {
                return ResourceManager.GetString("PreparingAndStartingUpdate", resourceCulture);
            }
        }
        
        public static string PreparingUpdate {
            get {
                return ResourceManager.GetString("PreparingUpdate", resourceCulture);
            }
        }
        
        public static string Printing {
            get {
                return ResourceManager.GetString("Printing", resourceCulture);
            }
        }
        
        public static string Printout {
            get {
                return ResourceManager.GetString("Printout", resourceCulture);
            }
        }
        
        public static string PrivacyPolicy {
            get {
                return ResourceManager.GetString("PrivacyPolicy", resourceCulture);
            }
        }
        
        public static string ProcessCausedIdChange_X0CURRENT_X1NEW {
            get {
                return ResourceManager.GetString("ProcessCausedIdChange_X0CURRENT_X1NEW", resourceCulture);
            }
        }
        
        public static string ProfileWidth {
            get {
                return ResourceManager.GetString("ProfileWidth", resourceCulture);
            }
        }
        
        public static string ProjectOfPostProcessing {
            get {
                return ResourceManager.GetString("ProjectOfPostProcessing", resourceCulture);
            }
        }
        
        public static string Q_Delete_Order {
            get {
                return ResourceManager.GetString("Q_Delete_Order", resourceCulture);
            }
        }
        
        public static string Q_Discard_Order {
            get {
                return ResourceManager.GetString("Q_Discard_Order", resourceCulture);
            }
        }
        
        public static string QChangeTireSeasonToSu {
            get {
                return ResourceManager.GetString("QChangeTireSeasonToSu", resourceCulture);
            }
        }
        
        public static string QChangeTireSeasonToWi_SW {
            get {
                return ResourceManager.GetString("QChangeTireSeasonToWi_SW", resourceCulture);
            }
        }
        
        public static string QrCodeBehaviorChanged {
            get {
                return ResourceManager.GetString("QrCodeBehaviorChanged", resourceCulture);
            }
        }
        
        public static string QrCodeBehaviorChangedTitle {
            get {
                return ResourceManager.GetString("QrCodeBehaviorChangedTitle", resourceCulture);
            }
        }
        
        public static string RawData {
            get {
                return ResourceManager.GetString("RawData", resourceCulture);
            }
        }
        
        public static string ReadyToUpdate {
            get {
                return ResourceManager.GetString("ReadyToUpdate", resourceCulture);
            }
        }
        
        public static string ReallyClearAllTireDataQ {
            get {
                return ResourceManager.GetString("ReallyClearAllTireDataQ", resourceCulture);
            }
        }
        
        public static string ReallyDelete_X_Question {
            get {
                return ResourceManager.GetString("ReallyDelete_X_Question", resourceCulture);
            }
        }
        
        public static string ReallyResetAllTires {
            get {
                return ResourceManager.GetString("ReallyResetAllTires", resourceCulture);
            }
        }
        
        public static string RebootDevice {
            get {
                return ResourceManager.GetString("RebootDevice", resourceCulture);
            }
        }
        
        public static string RebootQuestion {
            get {
                return ResourceManager.GetString("RebootQuestion", resourceCulture);
            }
        }
        
        public static string RebootTitle {
            get {
                return ResourceManager.GetString("RebootTitle", resourceCulture);
            }
        }
        
        public static string RecalculatingEnvelope {
            get {
                return ResourceManager.GetString("RecalculatingEnvelope", resourceCulture);
            }
        }
        
        public static string RecommendToCorrectOrPostProcessValues {
            get {
                return ResourceManager.GetString("RecommendToCorrectOrPostProcessValues", resourceCulture);
            }
        }
        
        public static string RecommendToCorrectValues {
            get {
                return ResourceManager.GetString("RecommendToCorrectValues", resourceCulture);
            }
        }
        
        public static string RecordingExists {
            get {
                return ResourceManager.GetString("RecordingExists", resourceCulture);
            }
        }
        
        public static string Reference {
            get {
                return ResourceManager.GetString("Reference", resourceCulture);
            }
        }
        
        public static string ReferenceRun {
            get {
                return ResourceManager.GetString("ReferenceRun", resourceCulture);
            }
        }
        
        public static string Remaining {
            get {
                return ResourceManager.GetString("Remaining", resourceCulture);
            }
        }
        
        public static string RemindMeLater {
            get {
                return ResourceManager.GetString("RemindMeLater", resourceCulture);
            }
        }
        
        public static string RemoveLicense {
            get {
                return ResourceManager.GetString("RemoveLicense", resourceCulture);
            }
        }
        
        public static string RemoveLicenseQ {
            get {
                return ResourceManager.GetString("RemoveLicenseQ", resourceCulture);
            }
        }
        
        public static string RemoveParameterset {
            get {
                return ResourceManager.GetString("RemoveParameterset", resourceCulture);
            }
        }
        
        public static string RenewReference {
            get {
                return ResourceManager.GetString("RenewReference", resourceCulture);
            }
        }
        
        public static string RepeatMeasurement {
            get {
                return ResourceManager.GetString("RepeatMeasurement", resourceCulture);
            }
        }
        
        public static string RepeatMeasurementPls {
            get {
                return ResourceManager.GetString("RepeatMeasurementPls", resourceCulture);
            }
        }
        
        public static string RepeatMeasurementRecommend {
            get {
                return ResourceManager.GetString("RepeatMeasurementRecommend", resourceCulture);
            }
        }
        
        public static string ResetAllTires {
            get {
                return ResourceManager.GetString("ResetAllTires", resourceCulture);
            }
        }
        
        public static string ResetLimitPos {
            get {
                return ResourceManager.GetString("ResetLimitPos", resourceCulture);
            }
        }
        
        public static string ResetParametersetsQ {
            get {
                return ResourceManager.GetString("ResetParametersetsQ", resourceCulture);
            }
        }
        
        public static string ResetParametersetsTitle {
            get {
                return ResourceManager.GetString("ResetParametersetsTitle", resourceCulture);
            }
        }
        
        public static string ResetSequence {
            get {
                return ResourceManager.GetString("ResetSequence", resourceCulture);
            }
        }
        
        public static string ResetSettings {
            get {
                return ResourceManager.GetString("ResetSettings", resourceCulture);
            }
        }
        
        public static string ResetToAutomaticModeQ {
            get {
                return ResourceManager.GetString("ResetToAutomaticModeQ", resourceCulture);
            }
        }
        
        public static string Restart {
            get {
                return ResourceManager.GetString("Restart", resourceCulture);
            }
        }
        
        public static string RestartRequiredSettings {
            get {
                return ResourceManager.GetString("RestartRequiredSettings", resourceCulture);
            }
        }
        
        public static string RestartRequiredSettingsTitle {
            get {
                return ResourceManager.GetString("RestartRequiredSettingsTitle", resourceCulture);
            }
        }
        
        public static string RestoreSettings {
            get {
                return ResourceManager.GetString("RestoreSettings", resourceCulture);
            }
        }
        
        public static string RestoreSettingsTitle {
            get {
                return ResourceManager.GetString("RestoreSettingsTitle", resourceCulture);
            }
        }
        
        public static string Result {
            get {
                return ResourceManager.GetString("Result", resourceCulture);
            }
        }
        
        public static string Retry {
            get {
                return ResourceManager.GetString("Retry", resourceCulture);
            }
        }
        
        public static string RoundHalf {
            get {
                return ResourceManager.GetString("RoundHalf", resourceCulture);
            }
        }
        
        public static string RoundNormal {
            get {
                return ResourceManager.GetString("RoundNormal", resourceCulture);
            }
        }
        
        public static string SalesEmail {
            get {
                return ResourceManager.GetString("SalesEmail", resourceCulture);
            }
        }
        
        public static string SaveProjectForPostProcessing {
            get {
                return ResourceManager.GetString("SaveProjectForPostProcessing", resourceCulture);
            }
        }
        
        public static string SaveProjectTitle {
            get {
                return ResourceManager.GetString("SaveProjectTitle", resourceCulture);
            }
        }
        
        public static string SaveTo {
            get {
                return ResourceManager.GetString("SaveTo", resourceCulture);
            }
        }
        
        public static string SaveUnsavedProject {
            get {
                return ResourceManager.GetString("SaveUnsavedProject", resourceCulture);
            }
        }
        
        public static string SaveUnsavedProjectTitle {
            get {
                return ResourceManager.GetString("SaveUnsavedProjectTitle", resourceCulture);
            }
        }
        
        public static string Saving {
            get {
                return ResourceManager.GetString("Saving", resourceCulture);
            }
        }
        
        public static string Scan {
            get {
                return ResourceManager.GetString("Scan", resourceCulture);
            }
        }
        
        public static string ScannedIdTooLongTitle {
            get {
                return ResourceManager.GetString("ScannedIdTooLongTitle", resourceCulture);
            }
        }
        
        public static string ScannedIdXTooLong {
            get {
                return ResourceManager.GetString("ScannedIdXTooLong", resourceCulture);
            }
        }
        
        public static string SearchProjectFiles {
            get {
                return ResourceManager.GetString("SearchProjectFiles", resourceCulture);
            }
        }
        
        public static string SearchTstMappingExePathQ {
            get {
                return ResourceManager.GetString("SearchTstMappingExePathQ", resourceCulture);
            }
        }
        
        public static string SeasonDeviatesFromParametersetTitle {
            get {
                return ResourceManager.GetString("SeasonDeviatesFromParametersetTitle", resourceCulture);
            }
        }
        
        public static string SeasonXDeviatesFromParametersetX {
            get {
                return ResourceManager.GetString("SeasonXDeviatesFromParametersetX", resourceCulture);
            }
        }
        
        public static string Select {
            get {
                return ResourceManager.GetString("Select", resourceCulture);
            }
        }
        
        public static string SelectDestinationDirectory {
            get {
                return ResourceManager.GetString("SelectDestinationDirectory", resourceCulture);
            }
        }
        
        public static string Selected {
            get {
                return ResourceManager.GetString("Selected", resourceCulture);
            }
        }
        
        public static string SelectSourceDirectory {
            get {
                return ResourceManager.GetString("SelectSourceDirectory", resourceCulture);
            }
        }
        
        public static string SelectSourceDirectoryOfProjects {
            get {
                return ResourceManager.GetString("SelectSourceDirectoryOfProjects", resourceCulture);
            }
        }
        
        public static string SensitiveSettingsTitle {
            get {
                return ResourceManager.GetString("SensitiveSettingsTitle", resourceCulture);
            }
        }
        
        public static string SensitiveSettingsWarning {
            get {
                return ResourceManager.GetString("SensitiveSettingsWarning", resourceCulture);
            }
        }
        
        public static string ServiceModeActive {
            get {
                return ResourceManager.GetString("ServiceModeActive", resourceCulture);
            }
        }
        
        public static string SettingsPassword {
            get {
                return ResourceManager.GetString("SettingsPassword", resourceCulture);
            }
        }
        
        public static string SettingsPasswordConfirm {
            get {
                return ResourceManager.GetString("SettingsPasswordConfirm", resourceCulture);
            }
        }
        
        public static string SettingsPasswordEnter {
            get {
                return ResourceManager.GetString("SettingsPasswordEnter", resourceCulture);
            }
        }
        
        public static string SettingsPasswordEnterActualPassword {
            get {
                return ResourceManager.GetString("SettingsPasswordEnterActualPassword", resourceCulture);
            }
        }
        
        public static string SettingsPasswordEnterNew {
            get {
                return ResourceManager.GetString("SettingsPasswordEnterNew", resourceCulture);
            }
        }
        
        public static string SettingsPasswordEnterNewTitle {
            get {
                return ResourceManager.GetString("SettingsPasswordEnterNewTitle", resourceCulture);
            }
        }
        
        public static string SetToDefault {
            get {
                return ResourceManager.GetString("SetToDefault", resourceCulture);
            }
        }
        
        public static string SetX {
            get {
                return ResourceManager.GetString("SetX", resourceCulture);
            }
        }
        
        public static string ShowFiles {
            get {
                return ResourceManager.GetString("ShowFiles", resourceCulture);
            }
        }
        
        public static string ShowPhoto {
            get {
                return ResourceManager.GetString("ShowPhoto", resourceCulture);
            }
        }
        
        public static string Shutdown {
            get {
                return ResourceManager.GetString("Shutdown", resourceCulture);
            }
        }
        
        public static string ShutdownConfirm {
            get {
                return ResourceManager.GetString("ShutdownConfirm", resourceCulture);
            }
        }
        
        public static string ShutdownDevice {
            get {
                return ResourceManager.GetString("ShutdownDevice", resourceCulture);
            }
        }
        
        public static string ShutdownQuestion {
            get {
                return ResourceManager.GetString("ShutdownQuestion", resourceCulture);
            }
        }
        
        public static string ShutdownTitle {
            get {
                return ResourceManager.GetString("ShutdownTitle", resourceCulture);
            }
        }
        
        public static string Skip {
            get {
                return ResourceManager.GetString("Skip", resourceCulture);
            }
        }
        
        public static string StartButtonTooEarlyReleased {
            get {
                return ResourceManager.GetString("StartButtonTooEarlyReleased", resourceCulture);
            }
        }
        
        public static string StartOrder {
            get {
                return ResourceManager.GetString("StartOrder", resourceCulture);
            }
        }
        
        public static string StartOrder_X_Q {
            get {
                return ResourceManager.GetString("StartOrder_X_Q", resourceCulture);
            }
        }
        
        public static string StartReferenceQuestion {
            get {
                return ResourceManager.GetString("StartReferenceQuestion", resourceCulture);
            }
        }
        
        public static string StartReferenceQuestionTitle {
            get {
                return ResourceManager.GetString("StartReferenceQuestionTitle", resourceCulture);
            }
        }
        
        public static string Stop {
            get {
                return ResourceManager.GetString("Stop", resourceCulture);
            }
        }
        
        public static string SuccessfullyExported_X1_of_X2 {
            get {
                return ResourceManager.GetString("SuccessfullyExported_X1_of_X2", resourceCulture);
            }
        }
        
        public static string SummerAdopted {
            get {
                return ResourceManager.GetString("SummerAdopted", resourceCulture);
            }
        }
        
        public static string Supplement {
            get {
                return ResourceManager.GetString("Supplement", resourceCulture);
            }
        }
        
        public static string SupportEmail {
            get {
                return ResourceManager.GetString("SupportEmail", resourceCulture);
            }
        }
        
        public static string SupportMail {
            get {
                return ResourceManager.GetString("SupportMail", resourceCulture);
            }
        }
        
        public static string SupportTel {
            get {
                return ResourceManager.GetString("SupportTel", resourceCulture);
            }
        }
        
        public static string SystemLanguage {
            get {
                return ResourceManager.GetString("SystemLanguage", resourceCulture);
            }
        }
        
        public static string TeamViewerIsStarting {
            get {
                return ResourceManager.GetString("TeamViewerIsStarting", resourceCulture);
            }
        }
        
        public static string TestPlugConnectedQ {
            get {
                return ResourceManager.GetString("TestPlugConnectedQ", resourceCulture);
            }
        }
        
        public static string TestSuccessful {
            get {
                return ResourceManager.GetString("TestSuccessful", resourceCulture);
            }
        }
        
        public static string Tire {
            get {
                return ResourceManager.GetString("Tire", resourceCulture);
            }
        }
        
        public static string TireCamera {
            get {
                return ResourceManager.GetString("TireCamera", resourceCulture);
            }
        }
        
        public static string TireImageDetectionFailedTitle {
            get {
                return ResourceManager.GetString("TireImageDetectionFailedTitle", resourceCulture);
            }
        }
        
        public static string TireImageFailedTitle {
            get {
                return ResourceManager.GetString("TireImageFailedTitle", resourceCulture);
            }
        }
        
        public static string TireInfoDifferent_X0_TireCount {
            get {
                return ResourceManager.GetString("TireInfoDifferent_X0_TireCount", resourceCulture);
            }
        }
        
        public static string TireInfoDifferentTitle {
            get {
                return ResourceManager.GetString("TireInfoDifferentTitle", resourceCulture);
            }
        }
        
        public static string TireInputsDiffersOnSameAxleWarning {
            get {
                return ResourceManager.GetString("TireInputsDiffersOnSameAxleWarning", resourceCulture);
            }
        }
        
        public static string TireInputsDiffersOnSameAxleWarningTitle {
            get {
                return ResourceManager.GetString("TireInputsDiffersOnSameAxleWarningTitle", resourceCulture);
            }
        }
        
        public static string TireIsCropped {
            get {
                return ResourceManager.GetString("TireIsCropped", resourceCulture);
            }
        }
        
        public static string TiresXYHasUnplausibleValues {
            get {
                return ResourceManager.GetString("TiresXYHasUnplausibleValues", resourceCulture);
            }
        }
        
        public static string TireWidth {
            get {
                return ResourceManager.GetString("TireWidth", resourceCulture);
            }
        }
        
        public static string TireXHasUnplausibleValues {
            get {
                return ResourceManager.GetString("TireXHasUnplausibleValues", resourceCulture);
            }
        }
        
        public static string ToFtp {
            get {
                return ResourceManager.GetString("ToFtp", resourceCulture);
            }
        }
        
        public static string ToPostProcess {
            get {
                return ResourceManager.GetString("ToPostProcess", resourceCulture);
            }
        }
        
        public static string Tread {
            get {
                return ResourceManager.GetString("Tread", resourceCulture);
            }
        }
        
        public static string TreadDepths {
            get {
                return ResourceManager.GetString("TreadDepths", resourceCulture);
            }
        }
        
        public static string Understood {
            get {
                return ResourceManager.GetString("Understood", resourceCulture);
            }
        }
        
        public static string Undo {
            get {
                return ResourceManager.GetString("Undo", resourceCulture);
            }
        }
        
        public static string UnlinkDeviceTitle {
            get {
                return ResourceManager.GetString("UnlinkDeviceTitle", resourceCulture);
            }
        }
        
        public static string UnlinkDeviceXQ {
            get {
                return ResourceManager.GetString("UnlinkDeviceXQ", resourceCulture);
            }
        }
        
        public static string UnplausibleDepthsInMeasurement {
            get {
                return ResourceManager.GetString("UnplausibleDepthsInMeasurement", resourceCulture);
            }
        }
        
        public static string UnplausibleMeasureValues {
            get {
                return ResourceManager.GetString("UnplausibleMeasureValues", resourceCulture);
            }
        }
        
        public static string UpdateDeviceFwQ {
            get {
                return ResourceManager.GetString("UpdateDeviceFwQ", resourceCulture);
            }
        }
        
        public static string UpdateDeviceFwQTitle {
            get {
                return ResourceManager.GetString("UpdateDeviceFwQTitle", resourceCulture);
            }
        }
        
        public static string UpdateSuccessfulFromVX0ToVX1 {
            get {
                return ResourceManager.GetString("UpdateSuccessfulFromVX0ToVX1", resourceCulture);
            }
        }
        
        public static string UpdateSucessful {
            get {
                return ResourceManager.GetString("UpdateSucessful", resourceCulture);
            }
        }
        
        public static string UpdateWillInstalledWhenAppClosed {
            get {
                return ResourceManager.GetString("UpdateWillInstalledWhenAppClosed", resourceCulture);
            }
        }
        
        public static string VehicleCamera {
            get {
                return ResourceManager.GetString("VehicleCamera", resourceCulture);
            }
        }
        
        public static string VehicleCaptures {
            get {
                return ResourceManager.GetString("VehicleCaptures", resourceCulture);
            }
        }
        
        public static string VehicleImageFailedTitle {
            get {
                return ResourceManager.GetString("VehicleImageFailedTitle", resourceCulture);
            }
        }
        
        public static string Verfify {
            get {
                return ResourceManager.GetString("Verfify", resourceCulture);
            }
        }
        
        public static string Verified {
            get {
                return ResourceManager.GetString("Verified", resourceCulture);
            }
        }
        
        public static string Verify {
            get {
                return ResourceManager.GetString("Verify", resourceCulture);
            }
        }
        
        public static string ViewerMode {
            get {
                return ResourceManager.GetString("ViewerMode", resourceCulture);
            }
        }
        
        public static string WaitingForDevice {
            get {
                return ResourceManager.GetString("WaitingForDevice", resourceCulture);
            }
        }
        
        public static string Website {
            get {
                return ResourceManager.GetString("Website", resourceCulture);
            }
        }
        
        public static string WebsiteTitle {
            get {
                return ResourceManager.GetString("WebsiteTitle", resourceCulture);
            }
        }
        
        public static string WebUrlDetected {
            get {
                return ResourceManager.GetString("WebUrlDetected", resourceCulture);
            }
        }
        
        public static string WinterSuitableNotRecognized {
            get {
                return ResourceManager.GetString("WinterSuitableNotRecognized", resourceCulture);
            }
        }
        
        public static string WinterSuitableRecognized {
            get {
                return ResourceManager.GetString("WinterSuitableRecognized", resourceCulture);
            }
        }
        
        public static string X_Entries {
            get {
                return ResourceManager.GetString("X_Entries", resourceCulture);
            }
        }
        
        public static string X_EntriesImported {
            get {
                return ResourceManager.GetString("X_EntriesImported", resourceCulture);
            }
        }
        
        public static string X_MustNotBeEmpty {
            get {
                return ResourceManager.GetString("X_MustNotBeEmpty", resourceCulture);
            }
        }
        
        public static string X_tires {
            get {
                return ResourceManager.GetString("X_tires", resourceCulture);
            }
        }
        
        public static string DeviceIsOutdated {
            get {
                return ResourceManager.GetString("DeviceIsOutdated", resourceCulture);
            }
        }
        
        public static string DeviceIsOutdatedTitle {
            get {
                return ResourceManager.GetString("DeviceIsOutdatedTitle", resourceCulture);
            }
        }
        
        public static string AskToUpdateFirmware {
            get {
                return ResourceManager.GetString("AskToUpdateFirmware", resourceCulture);
            }
        }
        
        public static string LicenseActivated {
            get {
                return ResourceManager.GetString("LicenseActivated", resourceCulture);
            }
        }
        
        public static string LicenseCouldNotActivated {
            get {
                return ResourceManager.GetString("LicenseCouldNotActivated", resourceCulture);
            }
        }
        
        public static string X_DaysRemaining {
            get {
                return ResourceManager.GetString("X_DaysRemaining", resourceCulture);
            }
        }
        
        public static string TreadDepth {
            get {
                return ResourceManager.GetString("TreadDepth", resourceCulture);
            }
        }
        
        public static string ShoulderDepth {
            get {
                return ResourceManager.GetString("ShoulderDepth", resourceCulture);
            }
        }
        
        public static string SaveAsDefault {
            get {
                return ResourceManager.GetString("SaveAsDefault", resourceCulture);
            }
        }
        
        public static string NoEntrySelected {
            get {
                return ResourceManager.GetString("NoEntrySelected", resourceCulture);
            }
        }
        
        public static string ExportUnplausibleTreadValues {
            get {
                return ResourceManager.GetString("ExportUnplausibleTreadValues", resourceCulture);
            }
        }
        
        public static string XmlVehicleServiceRecommendation {
            get {
                return ResourceManager.GetString("XmlVehicleServiceRecommendation", resourceCulture);
            }
        }
        
        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        public static string ProjectId {
            get {
                return ResourceManager.GetString("ProjectId", resourceCulture);
            }
        }
        
        public static string NetworkDeviceSearchStart {
            get {
                return ResourceManager.GetString("NetworkDeviceSearchStart", resourceCulture);
            }
        }
        
        public static string NetworkDeviceSearchEnd {
            get {
                return ResourceManager.GetString("NetworkDeviceSearchEnd", resourceCulture);
            }
        }
    }
}
