using Tirescan.Data;

namespace Tirescan.Extension
{
    /// <summary>
    /// The rating of one tire as handed to an extension. Depths in mm, -1 where not measured.
    /// </summary>
    public class ExtTireRating
    {
        public ExtTreadDepths TreadDepths { get; set; }
        public ERatingLevel RatingLevel { get; set; }
        public float TreadDepth { get; set; }
        public float ShoulderDepth { get; set; }
        public EWearPattern WearPattern { get; set; }
        public ERatingLevel WearRatingLevel { get; set; }
        public ExtAdditionalDefect[] AdditionalDefects { get; set; }
    }
}
