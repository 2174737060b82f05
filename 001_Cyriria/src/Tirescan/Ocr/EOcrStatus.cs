namespace Tirescan.Ocr
{
    /// <summary>
    /// State of an <see cref="OcrLabel"/> as set by <see cref="OcrLabel.UpdateStatus"/>. Callers
    /// spell some states in other ways; those spellings are aliases.
    /// </summary>
    public enum EOcrStatus
    {
        /// <summary>No label there.</summary>
        Unknown = -1,

        NotDetected = 0,
        NotRecognized = NotDetected,
        Missing = NotDetected,

        /// <summary>Text read, not yet verified by the user.</summary>
        Detected,
        DetectedUnchecked = Detected,
        DetectedVerficationNedded = Detected,
        Unverified = Detected,

        Verified,
        WrongText,
        MistakenlyDetected,
        MistakenlyNotDetected,
    }
}
