namespace Tirescan.Core.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Strings() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Tirescan.Core.Properties.Strings", typeof(Strings).Assembly);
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
        
        public static string AdditionalLabels {
            get {
                return ResourceManager.GetString("AdditionalLabels", resourceCulture);
            }
        }
        
        public static string AllSeason {
            get {
                return ResourceManager.GetString("AllSeason", resourceCulture);
            }
        }
        
        public static string AllSeasonTires {
            get {
                return ResourceManager.GetString("AllSeasonTires", resourceCulture);
            }
        }
        
        public static string BlurBackground {
            get {
                return ResourceManager.GetString("BlurBackground", resourceCulture);
            }
        }
        
        public static string BrakingDistance {
            get {
                return ResourceManager.GetString("BrakingDistance", resourceCulture);
            }
        }
        
        public static string CenterTread {
            get {
                return ResourceManager.GetString("CenterTread", resourceCulture);
            }
        }
        
        public static string Comment {
            get {
                return ResourceManager.GetString("Comment", resourceCulture);
            }
        }
        
        public static string ContinueAnywayQ {
            get {
                return ResourceManager.GetString("ContinueAnywayQ", resourceCulture);
            }
        }
        
        public static string Critical {
            get {
                return ResourceManager.GetString("Critical", resourceCulture);
            }
        }
        
        public static string CropTireInImage {
            get {
                return ResourceManager.GetString("CropTireInImage", resourceCulture);
            }
        }
        
        public static string Dot {
            get {
                return ResourceManager.GetString("Dot", resourceCulture);
            }
        }
        
        public static string DotAgeXCritical {
            get {
                return ResourceManager.GetString("DotAgeXCritical", resourceCulture);
            }
        }
        
        public static string DotAgeXMarginal {
            get {
                return ResourceManager.GetString("DotAgeXMarginal", resourceCulture);
            }
        }
        
        public static string DriveToHomePos {
            get {
                return ResourceManager.GetString("DriveToHomePos", resourceCulture);
            }
        }
        
        public static string DriveToStartPos {
            get {
                return ResourceManager.GetString("DriveToStartPos", resourceCulture);
            }
        }
        
        public static string EmergencyStopTriggered {
            get {
                return ResourceManager.GetString("EmergencyStopTriggered", resourceCulture);
            }
        }
        
        public static string Info {
            get {
                return ResourceManager.GetString("Info", resourceCulture);
            }
        }
        
        public static string InnerShoulder {
            get {
                return ResourceManager.GetString("InnerShoulder", resourceCulture);
            }
        }
        
        public static string InnerTread {
            get {
                return ResourceManager.GetString("InnerTread", resourceCulture);
            }
        }
        
        public static string IsMeasuring {
            get {
                return ResourceManager.GetString("IsMeasuring", resourceCulture);
            }
        }
        
        public static string ManualMeasurementInfo {
            get {
                return ResourceManager.GetString("ManualMeasurementInfo", resourceCulture);
            }
        }
        
        public static string Manufacturer {
            get {
                return ResourceManager.GetString("Manufacturer", resourceCulture);
            }
        }
        
        public static string Marginal {
            get {
                return ResourceManager.GetString("Marginal", resourceCulture);
            }
        }
        
        public static string MarkTireInImage {
            get {
                return ResourceManager.GetString("MarkTireInImage", resourceCulture);
            }
        }
        
        public static string MeasurementProcessFinished {
            get {
                return ResourceManager.GetString("MeasurementProcessFinished", resourceCulture);
            }
        }
        
        public static string MeasuringTire {
            get {
                return ResourceManager.GetString("MeasuringTire", resourceCulture);
            }
        }
        
        public static string MeasuringTireSegment {
            get {
                return ResourceManager.GetString("MeasuringTireSegment", resourceCulture);
            }
        }
        
        public static string MeasuringTireStack {
            get {
                return ResourceManager.GetString("MeasuringTireStack", resourceCulture);
            }
        }
        
        public static string MeasuringTires {
            get {
                return ResourceManager.GetString("MeasuringTires", resourceCulture);
            }
        }
        
        public static string MixedTireSeason {
            get {
                return ResourceManager.GetString("MixedTireSeason", resourceCulture);
            }
        }
        
        public static string Model {
            get {
                return ResourceManager.GetString("Model", resourceCulture);
            }
        }
        
        public static string NoServiceRequired {
            get {
                return ResourceManager.GetString("NoServiceRequired", resourceCulture);
            }
        }
        
        public static string NoTireFoundInImage {
            get {
                return ResourceManager.GetString("NoTireFoundInImage", resourceCulture);
            }
        }
        
        public static string NoTirePosition {
            get {
                return ResourceManager.GetString("NoTirePosition", resourceCulture);
            }
        }
        
        public static string NoiseOptimized {
            get {
                return ResourceManager.GetString("NoiseOptimized", resourceCulture);
            }
        }
        
        public static string NotAvaiable {
            get {
                return ResourceManager.GetString("NotAvaiable", resourceCulture);
            }
        }
        
        public static string NotMeasured {
            get {
                return ResourceManager.GetString("NotMeasured", resourceCulture);
            }
        }
        
        public static string OpenAnywayQuestion {
            get {
                return ResourceManager.GetString("OpenAnywayQuestion", resourceCulture);
            }
        }
        
        public static string OuterShoulder {
            get {
                return ResourceManager.GetString("OuterShoulder", resourceCulture);
            }
        }
        
        public static string OuterTread {
            get {
                return ResourceManager.GetString("OuterTread", resourceCulture);
            }
        }
        
        public static string ParametersetSummer {
            get {
                return ResourceManager.GetString("ParametersetSummer", resourceCulture);
            }
        }
        
        public static string ParametersetWinterAllweather {
            get {
                return ResourceManager.GetString("ParametersetWinterAllweather", resourceCulture);
            }
        }
        
        public static string Passed {
            get {
                return ResourceManager.GetString("Passed", resourceCulture);
            }
        }
        
        public static string Pending {
            get {
                return ResourceManager.GetString("Pending", resourceCulture);
            }
        }
        
        public static string Pressure {
            get {
                return ResourceManager.GetString("Pressure", resourceCulture);
            }
        }
        
        public static string Properties {
            get {
                return ResourceManager.GetString("Properties", resourceCulture);
            }
        }
        
        public static string Rdks {
            get {
                return ResourceManager.GetString("Rdks", resourceCulture);
            }
        }
        
        public static string ReplaceOneOrMoreRdks {
            get {
                return ResourceManager.GetString("ReplaceOneOrMoreRdks", resourceCulture);
            }
        }
        
        public static string ReplaceOneTire {
            get {
                return ResourceManager.GetString("ReplaceOneTire", resourceCulture);
            }
        }
        
        public static string ReplaceOneTireRecommended {
            get {
                return ResourceManager.GetString("ReplaceOneTireRecommended", resourceCulture);
            }
        }
        
        public static string ReplaceTires {
            get {
                return ResourceManager.GetString("ReplaceTires", resourceCulture);
            }
        }
        
        public static string ReplaceTiresRecommended {
            get {
                return ResourceManager.GetString("ReplaceTiresRecommended", resourceCulture);
            }
        }
        
        public static string RimSize {
            get {
                return ResourceManager.GetString("RimSize", resourceCulture);
            }
        }
        
        public static string RunFlat {
            get {
                return ResourceManager.GetString("RunFlat", resourceCulture);
            }
        }
        
        public static string SealInside {
            get {
                return ResourceManager.GetString("SealInside", resourceCulture);
            }
        }
        
        public static string Skipped {
            get {
                return ResourceManager.GetString("Skipped", resourceCulture);
            }
        }
        
        public static string Studs {
            get {
                return ResourceManager.GetString("Studs", resourceCulture);
            }
        }
        
        public static string SummerTires {
            get {
                return ResourceManager.GetString("SummerTires", resourceCulture);
            }
        }
        
        public static string TableId {
            get {
                return ResourceManager.GetString("TableId", resourceCulture);
            }
        }
        
        public static string TableLicensePlate {
            get {
                return ResourceManager.GetString("TableLicensePlate", resourceCulture);
            }
        }
        
        public static string TableMileage {
            get {
                return ResourceManager.GetString("TableMileage", resourceCulture);
            }
        }
        
        public static string TableVehicle {
            get {
                return ResourceManager.GetString("TableVehicle", resourceCulture);
            }
        }
        
        public static string TableVin {
            get {
                return ResourceManager.GetString("TableVin", resourceCulture);
            }
        }
        
        public static string Tire {
            get {
                return ResourceManager.GetString("Tire", resourceCulture);
            }
        }
        
        public static string TireOk {
            get {
                return ResourceManager.GetString("TireOk", resourceCulture);
            }
        }
        
        public static string TireSize {
            get {
                return ResourceManager.GetString("TireSize", resourceCulture);
            }
        }
        
        public static string WheelCondition {
            get {
                return ResourceManager.GetString("WheelCondition", resourceCulture);
            }
        }
        
        public static string Winter {
            get {
                return ResourceManager.GetString("Winter", resourceCulture);
            }
        }
        
        public static string WinterTires {
            get {
                return ResourceManager.GetString("WinterTires", resourceCulture);
            }
        }
            
        public static string AnalyseTire {
            get {
                return ResourceManager.GetString("AnalyseTire", resourceCulture);
            }
        }
        
        public static string AnalyseTires {
            get {
                return ResourceManager.GetString("AnalyseTires", resourceCulture);
            }
        }
        
        public static string BlurringBackground {
            get {
                return ResourceManager.GetString("BlurringBackground", resourceCulture);
            }
        }
        
        public static string Contour {
            get {
                return ResourceManager.GetString("Contour", resourceCulture);
            }
        }
        
        public static string GrabbingRimImage {
            get {
                return ResourceManager.GetString("GrabbingRimImage", resourceCulture);
            }
        }
        
        public static string GrabbingVehicleImage {
            get {
                return ResourceManager.GetString("GrabbingVehicleImage", resourceCulture);
            }
        }
        
        public static string RimImage {
            get {
                return ResourceManager.GetString("RimImage", resourceCulture);
            }
        }
        
        public static string SearchingTireInImage {
            get {
                return ResourceManager.GetString("SearchingTireInImage", resourceCulture);
            }
        }
        
        public static string VehicleImage {
            get {
                return ResourceManager.GetString("VehicleImage", resourceCulture);
            }
        }
}
}
