namespace Tirescan.Extension
{
    /// <summary>
    /// A customer extension that the program loads from its Extensions folder. Extensions derive
    /// from <see cref="CustomerExtensionBase"/>, which implements this interface.
    /// </summary>
    public interface ITireScanExtension
    {
        string ExtensionName { get; }

        string ExtensionDescription { get; }

        Version ExtensionVersion { get; }

        bool HasSettingsPage { get; }

        void OnExtensionInitialized();

        void OnProjectChanging(string newProjectType, string newProjectUid, string newProjectId);

        void OnProjectCreated(string projectType, string projectUid);

        void OnIDChanged(string id);

        void OnMeasurementStarting(string[] tirePositions);

        void OnMeasurementFinished(string[] tirePositions);

        bool OnQrBarcodeScanned(string inputText, out string convertedText);

        void OnProjectExporting(ProjectExportingEventArgs eventArgs);

        void OnProjectExported(ProjectExportedEventArgs eventArgs);

        void OnProjectDiscarded();

        void OnTireAdded(string position);

        void OnOpenExtensionSettingsPage(nint? ownerHandle);

        void OnOcrFinished(string tirePosition);
    }
}
