/*
 * Classifies ETireDataOrientation values along three independent axes: lying or standing, inner or
 * outer start, and flipped or not. Each method tests membership in a fixed set of four named
 * values, so a value outside the eight listed gets false from every method. For example,
 * BeginsOuterLyingFlipped counts as lying, outer and flipped, but not as standing or inner.
 */
namespace LANNELIO.Devices
{
    /// <summary>
    /// Defines the extensions for the enums describing the orientations.
    /// </summary>
    public static class EDataOrientationExtensions
    {
        /// <summary>
        /// IsLying and IsStanding are exact complements only across the eight listed values.
        /// </summary>
        public static bool IsLying(this ETireDataOrientation orientation) =>
            orientation == ETireDataOrientation.BeginsInnerLying ||
            orientation == ETireDataOrientation.BeginsOuterLying ||
            orientation == ETireDataOrientation.BeginsInnerLyingFlipped ||
            orientation == ETireDataOrientation.BeginsOuterLyingFlipped;

        public static bool IsStanding(this ETireDataOrientation orientation) =>
            orientation == ETireDataOrientation.BeginsInnerStanding ||
            orientation == ETireDataOrientation.BeginsOuterStanding ||
            orientation == ETireDataOrientation.BeginsInnerStandingFlipped ||
            orientation == ETireDataOrientation.BeginsOuterStandingFlipped;

        public static bool BeginsInner(this ETireDataOrientation orientation) =>
            orientation == ETireDataOrientation.BeginsInnerStanding ||
            orientation == ETireDataOrientation.BeginsInnerLying ||
            orientation == ETireDataOrientation.BeginsInnerStandingFlipped ||
            orientation == ETireDataOrientation.BeginsInnerLyingFlipped;

        public static bool BeginsOuter(this ETireDataOrientation orientation) =>
            orientation == ETireDataOrientation.BeginsOuterStanding ||
            orientation == ETireDataOrientation.BeginsOuterLying ||
            orientation == ETireDataOrientation.BeginsOuterStandingFlipped ||
            orientation == ETireDataOrientation.BeginsOuterLyingFlipped;

        /// <summary>
        /// Each flipped value has the same lying/standing and inner/outer classification as its
        /// unflipped counterpart.
        /// </summary>
        public static bool IsFlipped(this ETireDataOrientation orientation) =>
            orientation == ETireDataOrientation.BeginsInnerStandingFlipped ||
            orientation == ETireDataOrientation.BeginsInnerLyingFlipped ||
            orientation == ETireDataOrientation.BeginsOuterLyingFlipped ||
            orientation == ETireDataOrientation.BeginsOuterStandingFlipped;
    }
}
