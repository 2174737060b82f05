namespace Tirescan.Extension
{
    /// <summary>
    /// One tire as handed to an extension (JSON of TiresInfoDelegate).
    /// </summary>
    public class ExtTireInfos
    {
        public string ArticleID { get; set; }
        public string Pos { get; set; }
        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public string Size { get; set; }
        public string LoadIndex { get; set; }
        public string SpeedIndex { get; set; }
        public string Season { get; set; }
        public string Dot { get; set; }
        public float Pressure { get; set; }
        public string RimType { get; set; }
        public string AdditionalLabels { get; set; }
        public string Comment { get; set; }
        public ExtCustomProperty[] CustomProperties { get; set; }
        public ExtTireRating TireRating { get; set; }
    }
}
