using Tirescan.Data;

namespace Tirescan.Extension
{
    /// <summary>
    /// A visual inspection or rating note of a tire as handed to an extension.
    /// </summary>
    public class ExtAdditionalDefect
    {
        public EExtAdditionalDefectType Type { get; set; }
        public string Caption { get; set; }
        public string InternID { get; set; }
        public ERatingLevel RatingLevel { get; set; }
        public string Note { get; set; }
    }
}
