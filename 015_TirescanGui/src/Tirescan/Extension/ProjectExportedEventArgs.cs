namespace Tirescan.Extension
{
    /// <summary>
    /// Passed to the extension after a project was exported.
    /// </summary>
    public class ProjectExportedEventArgs : EventArgs
    {
        public ProjectExportedEventArgs()
        {
        }

        public ProjectExportedEventArgs(string exportPath)
        {
            ExportPath = exportPath;
        }

        public string ExportPath { get; set; }
    }
}
