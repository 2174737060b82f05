/*
 * Holds a vehicle-wide rating level, a braking distance factor with its own level, and a list of
 * distinct notes. It counts as empty while it has no notes and both levels are still Unknown; the
 * factor starts at 1 and does not affect emptiness.
 */
using System.Collections.Generic;
using System.Linq;

namespace Tirescan.Data
{
    public class VehicleRating
    {
        public ERatingLevel RatingLevel
        {
            get;
            set;
        }

        private List<DynamicText> notes = new List<DynamicText>();

        /// <summary>
        /// Returns a copy, so changing the returned array does not change the stored notes.
        /// </summary>
        public DynamicText[] Notes => notes.ToArray();

        public float BrakingDistanceFactor
        {
            get;
            set;
        } = 1;

        public ERatingLevel BrakingDistanceRatingLevel
        {
            get;
            set;
        } = ERatingLevel.Unknown;

        public bool IsEmpty => this.notes.Count == 0 && this.RatingLevel == ERatingLevel.Unknown && this.BrakingDistanceRatingLevel == ERatingLevel.Unknown;

        public VehicleRating()
        {
        }

        public void AddNote(DynamicText note)
        {
            // A null note is ignored. A note whose current-UI-culture text matches a stored note's
            // text is dropped, so the first note with a given text is the one kept.
            if (note is not null && !this.notes.Any(n => n.GetText()! == note.GetText()!))
                this.notes.Add(note);
        }
    }
}
