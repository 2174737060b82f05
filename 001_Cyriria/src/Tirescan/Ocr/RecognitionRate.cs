namespace Tirescan.Ocr
{
    /// <summary>
    /// How well the main labels of a <see cref="TireOcrResult"/> were read, worst first.
    /// </summary>
    public enum RecognitionRate
    {
        /// <summary>No result.</summary>
        NOT_RECOGNIZED,
        /// <summary>No main label read.</summary>
        NONE,
        BAD,
        POOR,
        /// <summary>Some main labels missing or read with low plausibility.</summary>
        OK,
        Moderate = OK,
        /// <summary>All main labels read with enough plausibility.</summary>
        GOOD,
        /// <summary>All main labels verified or corrected by the user.</summary>
        EXCELLENT,
    }
}
