namespace Tirescan.Gui
{
    /// <summary>
    /// Result of an export (TsProjectExporter).
    /// </summary>
    public enum EExportResult
    {
        Ok,
        Skipped,
        Aborted,
        Success = Ok
    }
}
