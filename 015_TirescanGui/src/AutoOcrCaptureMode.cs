namespace Tirescan.Gui
{
    /// <summary>
    /// For which tires a photo is taken for the automatic OCR.
    /// </summary>
    public enum AutoOcrCaptureMode
    {
        EveryTire,
        FirstTire,
        Axlewise,
        AllTires
    }
}
