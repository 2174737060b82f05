namespace Tirescan.Extension
{
    /// <summary>
    /// The current project as handed to an extension (JSON of ProjectInfoDelegate).
    /// </summary>
    public class ExtProjectInfos
    {
        public string ProjectType { get; set; }
        public string ProjectUid { get; set; }
        public string ProjectId { get; set; }
        public DateTime? CreateDate { get; set; }
        public string Vin { get; set; }
        public string VehicleManufacturer { get; set; }
        public string VehicleModel { get; set; }
        public string LicensePlate { get; set; }
        public int Mileage { get; set; }
        public string Comment { get; set; }
        public ExtCustomProperty[] CustomProperties { get; set; }
    }
}
