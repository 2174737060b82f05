/*
 * Describes one tire article: text fields that start as empty strings, plus optional label data,
 * each paired with a Has flag. A flag is true only for a non-null, non-empty array or a non-empty
 * string. MemberNotNullWhen lets nullable analysis treat the matching member as non-null after a
 * true check. ToString returns ID.
 */
using System.Diagnostics.CodeAnalysis;
using Tirescan.Data;

namespace Tirescan.Core
{
    public class TireArticle
    {
        #region Public properties
        public string ID { get; set; } = string.Empty;
        public string Manufacturer { get; set; } = string.Empty;
        public string Model { get; set; } = string.Empty;
        /// <summary>
        /// Nullable, yet a new article starts at NotDefined rather than null.
        /// </summary>
        public ETireSeasons? Season { get; set; } = ETireSeasons.NotDefined;
        public string TireSize { get; set; } = string.Empty;
        public string LoadIndex { get; set; } = string.Empty;
        public string SpeedIndex { get; set; } = string.Empty;
        /// <summary>
        /// Has no initializer, so it is null on a new article; check HasSearchPatterns before
        /// reading it.
        /// </summary>
        [MemberNotNullWhen(returnValue: true, nameof(SearchPatterns))]
        public string[] SearchPatterns { [MemberNotNullWhen(returnValue: true, nameof(SearchPatterns))] get; [MemberNotNullWhen(returnValue: true, nameof(SearchPatterns))] set; }
        public bool HasSearchPatterns { get { return SearchPatterns != null && SearchPatterns.Length > 0; } }
        public string[]? OeLabels { get; set; }
        [MemberNotNullWhen(returnValue: true, nameof(OeLabels))]
        public bool HasOeLabels { [MemberNotNullWhen(true, nameof(OeLabels))] get { return OeLabels != null && OeLabels.Length > 0; } }
        public string? RunFlat { get; set; }
        [MemberNotNullWhen(returnValue: true, nameof(RunFlat))]
        public bool HasRunFlat { [MemberNotNullWhen(true, nameof(RunFlat))] get { return !string.IsNullOrEmpty(RunFlat); } }
        public string? SealInside { get; set; }
        [MemberNotNullWhen(returnValue: true, nameof(SealInside))]
        public bool HasSealInside { [MemberNotNullWhen(true, nameof(SealInside))] get { return !string.IsNullOrEmpty(SealInside); } }
        /// <summary>
        /// A plain nullable value with no Has flag, so null leaves it unset.
        /// </summary>
        public bool? HasStuds { get; set; }
        public string? NoiseCancelling { get; set; }
        [MemberNotNullWhen(returnValue: true, nameof(NoiseCancelling))]
        public bool HasNoiseCancelling { [MemberNotNullWhen(true, nameof(NoiseCancelling))] get { return !string.IsNullOrEmpty(NoiseCancelling); } }
        public string[]? AdditionalLabels { get; set; }
        [MemberNotNullWhen(returnValue: true, nameof(AdditionalLabels))]
        public bool HasAdditionalLabels { [MemberNotNullWhen(true, nameof(AdditionalLabels))] get { return AdditionalLabels != null && AdditionalLabels.Length > 0; } }
        #endregion

        #region ToString
        /// <summary>
        /// Get string representation of this object
        /// </summary>
        public override string ToString()
        {
            // An empty string unless ID was assigned, since ID defaults to string.Empty.
            return ID;
        }
        #endregion
    }
}
