namespace Tirescan.Milanix
{
    /// <summary>
    /// Type of a file sent to the order system.
    /// </summary>
    public enum EAsaFileType
    {
        Undefined,
        ResultXml,
        Text,
        PrintoutPdf
    }
}
