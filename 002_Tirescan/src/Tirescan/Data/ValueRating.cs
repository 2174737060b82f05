/*
 * A rating that pairs a level with a measured float value, an optional note and a Manually flag. A
 * negative value, -1 by default, marks it empty whatever its level is. TireRating.Clear keeps
 * Manually ratings when it clears automatic ones only.
 */
namespace Tirescan.Data
{
    public class ValueRating : IRating
    {
        public ERatingLevel RatingLevel
        {
            get;
            set;
        } = ERatingLevel.Unknown;

        public float Value
        {
            get;
            set;
        } = -1;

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

        public bool IsEmpty => Value < 0;

        public ValueRating()
        {
        }

        public ValueRating(ERatingLevel ratingLevel, float value, RatingNote note = default, bool manually = false)
        {
            this.RatingLevel = ratingLevel;
            this.Value = value;
            this.Note = note;
            this.Manually = manually;
        }
    }
}
