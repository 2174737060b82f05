namespace Tirescan.Gui
{
    /// <summary>
    /// When the OCR result is shown to the user for checking.
    /// </summary>
    public enum VerificationUserLevel
    {
        ShowNoResult,
        ShowResultIfLowPlausibility,
        ShowResult,
        ShowResultAndVerify
    }
}
