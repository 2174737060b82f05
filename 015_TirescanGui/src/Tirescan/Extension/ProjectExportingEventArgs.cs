namespace Tirescan.Extension
{
    /// <summary>
    /// Passed to the extension before a project is exported; the extension may change the
    /// export path or cancel the export.
    /// </summary>
    public class ProjectExportingEventArgs : EventArgs
    {
        public ProjectExportingEventArgs()
        {
        }

        public ProjectExportingEventArgs(string exportPath)
        {
            ExportPath = exportPath;
        }

        public string ExportPath { get; set; }

        public bool Cancel { get; set; }
    }
}
