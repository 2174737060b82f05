/*
 * Pairs an optional info text with an optional recommendation text for a rating. Each Has property
 * is true only when its text exists and is not empty, which also tells the compiler that the text
 * is non-null.
 */
using System.Diagnostics.CodeAnalysis;

namespace Tirescan.Data
{
    public struct RatingNote
    {
        public DynamicText? InfoText
        {
            get;
            set;
        }

        [MemberNotNullWhen(returnValue: true, nameof(InfoText))]
        public bool HasInfoText => InfoText != null && !InfoText.IsEmpty;

        public DynamicText? RecommendationText { get; set; }

        [MemberNotNullWhen(returnValue: true, nameof(RecommendationText))]
        public bool HasRecommendationText => RecommendationText != null && !RecommendationText.IsEmpty;

        public RatingNote(DynamicText? infoText, DynamicText? recommendationText = null)
        {
            InfoText = infoText;
            RecommendationText = recommendationText;
        }
    }
}
