namespace Tirescan.Gui
{
    /// <summary>
    /// To which tires an OCR result is applied.
    /// </summary>
    public enum OcrApplySelection
    {
        ApplySourceTire,
        ApplyAxlewise,
        ApplyToAll
    }
}
