/*
 * A rating that pairs a level with a wear pattern, a note and a Manually flag. It starts with
 * pattern NotSet and level Unknown, and counts as empty while its level is Unknown, whatever the
 * pattern. TireRating.Clear keeps it when it is marked Manually and only automatic ratings are
 * being cleared.
 */
namespace Tirescan.Data
{
    public class WearRating : IRating
    {
        public EWearPattern WearPattern
        {
            get;
            set;
        } = EWearPattern.NotSet;

        public ERatingLevel RatingLevel
        {
            get;
            set;
        } = ERatingLevel.Unknown;

        public RatingNote Note
        {
            get;
            set;
        }

        public bool Manually
        {
            get;
            set;
        }

        public bool IsEmpty => RatingLevel == ERatingLevel.Unknown;

        public WearRating()
        {
        }

        public WearRating(ERatingLevel ratingLevel, EWearPattern wearPattern, RatingNote note = default, bool manually = false)
            : this()
        {
            this.RatingLevel = ratingLevel;
            this.WearPattern = wearPattern;
            this.Note = note;
            this.Manually = manually;
        }
    }
}
