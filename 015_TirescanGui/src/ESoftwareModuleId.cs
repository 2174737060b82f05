namespace Tirescan.Gui
{
    /// <summary>
    /// Licence modules that gate functions (see GuiController.CheckForModule).
    /// </summary>
    public enum ESoftwareModuleId
    {
        TS_Standard,
        TS_Analyse,
        TS_Tbr,
        TS_Mobile,
        TS_Ocr,
        TS_Extended
    }
}
