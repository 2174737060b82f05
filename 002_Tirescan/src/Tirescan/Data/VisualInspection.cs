/*
 * One visual inspection result: an internal identifier, optional display text, a rating level, a
 * note and a Manually flag. A name matches when it equals either the identifier or the display
 * text in the current UI culture. The shown name comes from the display text when that is
 * non-empty, otherwise from the identifier. An inspection whose level is Unknown counts as empty.
 */
using System;
using System.Globalization;

#nullable enable
namespace Tirescan.Data
{
    public class VisualInspection : IRating
    {
        public string? InternID
        {
            get;
            set;
        }

        public DynamicText? DisplayName
        {
            get;
            set;
        }

        public ERatingLevel RatingLevel
        {
            get;
            set;
        }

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

        public VisualInspection()
        {
        }

        public VisualInspection(string? internId, ERatingLevel ratingLevel, RatingNote note, bool manually)
            : this()
        {
            this.InternID = internId;
            this.RatingLevel = ratingLevel;
            this.Note = note;
            this.Manually = manually;
        }

        public VisualInspection(string? internId, DynamicText? displayName, ERatingLevel ratingLevel, RatingNote note, bool manually)
            : this(internId, ratingLevel, note, manually)
        {
            this.DisplayName = displayName;
        }

        public bool Equals(string? name) => this.Equals(name, StringComparison.Ordinal);

        public bool Equals(string? name, StringComparison comparison)
        {
            // The identifier is checked first with the given comparison, then the display text.
            // For example, with InternID "crack" and ordinal comparison, "Crack" matches only if
            // the display text is exactly "Crack".
            if (InternID is not null && InternID.Equals(name, comparison))
                return true;

            if (DisplayName is not null && DisplayName.Equals(name, comparison))
                return true;

            return false;
        }

        public string? CreateDisplayName() => CreateDisplayName(CultureInfo.CurrentUICulture);

        public string? CreateDisplayName(CultureInfo culture)
        {
            // The culture is used only for the display text; the identifier fallback may be null.
            if (DisplayName is not null && !DisplayName.IsEmpty)
                return DisplayName.GetText(culture);

            return InternID;
        }

        public override string ToString() => $"\"{CreateDisplayName()}\", Rating: {RatingLevel}, Manually: {Manually}";
    }
}
