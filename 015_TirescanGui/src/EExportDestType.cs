namespace Tirescan.Gui
{
    /// <summary>
    /// Where the automatic export goes.
    /// </summary>
    public enum EExportDestType
    {
        Directory,
        FTP,
        SFTP
    }
}
