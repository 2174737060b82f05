/*
 * Holds a set of optional tire article search criteria as a value type with value equality. The
 * setters turn blank strings and empty OE label arrays into null, so null is the one meaning of
 * "no criterion" that HasAnyFilter, Equals and GetHashCode all test for. Equality compares strings
 * ordinally and arrays element by element in order. The hash folds in array contents so that it
 * stays consistent with that equality.
 */
using System;
using System.Linq;

namespace Tirescan.Gui
{
    public struct TireArticleFilters : IEquatable<TireArticleFilters>
    {
        /// <summary>
        /// In a default instance every backing field is null, which is exactly what Empty returns.
        /// </summary>
        private string _idFilter;
        private string _manufacturerFilter;
        private string _modelFilter;
        private string _tireSizeFilter;
        private string _loadIndexFilter;
        private string _speedIndexFilter;
        private string _seasonFilter;
        private string[] _oeLabelsFilter;
        private bool? _runFlatFilter;
        private bool? _sealInsideFilter;
        private bool? _studsFilter;
        private bool? _noiseCancellingFilter;
        private string[] _additionalLabelFilter;
        private string _searchPatternFilter;

        /// <summary>
        /// Maps null, empty and whitespace-only text to null and keeps any other string unchanged,
        /// including its surrounding spaces; for example "  " becomes null while " 195 " is stored
        /// as is.
        /// </summary>
        private static string Normalize(string value)
        {
            return string.IsNullOrWhiteSpace(value) ? null : value;
        }

        public string IdFilter
        {
            get => _idFilter;
            set => _idFilter = Normalize(value);
        }

        public string ManufacturerFilter
        {
            get => _manufacturerFilter;
            set => _manufacturerFilter = Normalize(value);
        }

        public string ModelFilter
        {
            get => _modelFilter;
            set => _modelFilter = Normalize(value);
        }

        public string TireSizeFilter
        {
            get => _tireSizeFilter;
            set => _tireSizeFilter = Normalize(value);
        }

        public string LoadIndexFilter
        {
            get => _loadIndexFilter;
            set => _loadIndexFilter = Normalize(value);
        }

        public string SpeedIndexFilter
        {
            get => _speedIndexFilter;
            set => _speedIndexFilter = Normalize(value);
        }

        public string SeasonFilter
        {
            get => _seasonFilter;
            set => _seasonFilter = Normalize(value);
        }

        public string[] OeLabelsFilter
        {
            get => _oeLabelsFilter;
            // Only a non-null array with at least one element is stored, so both null and an empty
            // array leave the filter unset.
            set => _oeLabelsFilter = value is { Length: > 0 } ? value : null;
        }

        public bool? RunFlatFilter
        {
            // The readonly getter promises not to modify the struct, so it can be read on readonly
            // instances without a defensive copy; null means this flag is not filtered on.
            readonly get => _runFlatFilter;
            set => _runFlatFilter = value;
        }

        public bool? SealInsideFilter
        {
            readonly get => _sealInsideFilter;
            set => _sealInsideFilter = value;
        }

        public bool? StudsFilter
        {
            readonly get => _studsFilter;
            set => _studsFilter = value;
        }

        public bool? NoiseCancellingFilter
        {
            readonly get => _noiseCancellingFilter;
            set => _noiseCancellingFilter = value;
        }

        public string[] AdditionalLabelFilter
        {
            readonly get => _additionalLabelFilter;
            // The array is stored as given, so an empty array stays non-null and HasAnyFilter
            // reports it as set.
            set => _additionalLabelFilter = value;
        }

        public string SearchPatternFilter
        {
            get => _searchPatternFilter;
            set => _searchPatternFilter = Normalize(value);
        }

        /// <summary>
        /// True when at least one criterion is non-null; because the setters normalize, setting a
        /// text filter to "   " or OE labels to an empty array still leaves this false.
        /// </summary>
        public bool HasAnyFilter =>
            IdFilter is not null ||
            ManufacturerFilter is not null ||
            ModelFilter is not null ||
            TireSizeFilter is not null ||
            LoadIndexFilter is not null ||
            SpeedIndexFilter is not null ||
            SeasonFilter is not null ||
            OeLabelsFilter is not null ||
            RunFlatFilter is not null ||
            SealInsideFilter is not null ||
            StudsFilter is not null ||
            NoiseCancellingFilter is not null ||
            AdditionalLabelFilter is not null ||
            SearchPatternFilter is not null;

        /// <summary>
        /// The default struct has every field null, so Empty.HasAnyFilter is false and any instance
        /// whose criteria are all null compares equal to Empty.
        /// </summary>
        public static TireArticleFilters Empty => default;

        public bool Equals(TireArticleFilters other)
        {
            // Strings compare ordinally and case-sensitively, so "Winter" and "winter" differ; the
            // two arrays are compared through AreEqual.
            return string.Equals(IdFilter, other.IdFilter, StringComparison.Ordinal) &&
                   string.Equals(ManufacturerFilter, other.ManufacturerFilter, StringComparison.Ordinal) &&
                   string.Equals(ModelFilter, other.ModelFilter, StringComparison.Ordinal) &&
                   string.Equals(TireSizeFilter, other.TireSizeFilter, StringComparison.Ordinal) &&
                   string.Equals(LoadIndexFilter, other.LoadIndexFilter, StringComparison.Ordinal) &&
                   string.Equals(SpeedIndexFilter, other.SpeedIndexFilter, StringComparison.Ordinal) &&
                   string.Equals(SeasonFilter, other.SeasonFilter, StringComparison.Ordinal) &&
                   string.Equals(SearchPatternFilter, other.SearchPatternFilter, StringComparison.Ordinal) &&
                   RunFlatFilter == other.RunFlatFilter &&
                   SealInsideFilter == other.SealInsideFilter &&
                   StudsFilter == other.StudsFilter &&
                   NoiseCancellingFilter == other.NoiseCancellingFilter &&
                   AreEqual(OeLabelsFilter, other.OeLabelsFilter) &&
                   AreEqual(AdditionalLabelFilter, other.AdditionalLabelFilter);
        }

        /// <summary>
        /// Null-safe, order-sensitive array comparison: the same reference or two nulls match, a
        /// single null does not, and otherwise elements are compared pairwise by ordinal rules, so
        /// ["A","B"] and ["B","A"] are unequal.
        /// </summary>
        private static bool AreEqual(string[] left, string[] right)
        {
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            if (left is null || right is null)
            {
                return false;
            }

            return left.SequenceEqual(right, StringComparer.Ordinal);
        }

        /// <summary>
        /// An object matches only when it is a TireArticleFilters whose criteria are all equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is TireArticleFilters other && Equals(other);
        }

        public override int GetHashCode()
        {
            // System.HashCode is seeded per process, so these values must not be stored or
            // compared across runs.
            var hashCode = new HashCode();
            hashCode.Add(IdFilter);
            hashCode.Add(ManufacturerFilter);
            hashCode.Add(ModelFilter);
            hashCode.Add(TireSizeFilter);
            hashCode.Add(LoadIndexFilter);
            hashCode.Add(SpeedIndexFilter);
            hashCode.Add(SeasonFilter);
            // Elements are added one by one rather than the array reference, so two distinct
            // arrays with the same contents hash alike, as Equals requires; a null array adds
            // nothing.
            if (AdditionalLabelFilter is not null)
            {
                foreach (var item in AdditionalLabelFilter)
                {
                    hashCode.Add(item);
                }
            }
            hashCode.Add(SearchPatternFilter);
            hashCode.Add(RunFlatFilter);
            hashCode.Add(SealInsideFilter);
            hashCode.Add(StudsFilter);
            hashCode.Add(NoiseCancellingFilter);

            if (OeLabelsFilter is not null)
            {
                foreach (var item in OeLabelsFilter)
                {
                    hashCode.Add(item);
                }
            }

            return hashCode.ToHashCode();
        }

        /// <summary>
        /// Both operators defer to Equals, so == is the value comparison above, not a reference
        /// check.
        /// </summary>
        public static bool operator ==(TireArticleFilters left, TireArticleFilters right) => left.Equals(right);

        public static bool operator !=(TireArticleFilters left, TireArticleFilters right) => !left.Equals(right);
    }
}
