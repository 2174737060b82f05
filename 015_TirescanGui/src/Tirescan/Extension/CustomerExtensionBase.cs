using System.ComponentModel;
using System.Text.Json;

namespace Tirescan.Extension
{
    /// <summary>
    /// Base class of a customer extension. The program sets the versions and the delegates after
    /// loading the extension and then calls the On... methods as things happen; an extension
    /// overrides the ones it needs and calls the delegates to reach the program.
    /// </summary>
    public abstract class CustomerExtensionBase : ITireScanExtension
    {
        protected CustomerExtensionBase(string[] args)
        {
            InitArgs = args ?? [];
        }

        protected CustomerExtensionBase() : this([])
        {
        }

        /// <summary>The start arguments of the program.</summary>
        public string[] InitArgs { get; }

        public Version TireScanVersion { get; set; }

        public Version TireScanApiVersion { get; set; }

        public virtual Version MinimumTireScanVersion => null;

        public virtual Version MinimumTireScanApiVersion => null;

        public virtual string ExtensionName => GetType().Name;

        public virtual string ExtensionDescription => string.Empty;

        public virtual Version ExtensionVersion => GetType().Assembly.GetName().Version;

        public virtual bool HasSettingsPage => false;

        public Action<string> SetIdDelegate { get; set; }

        /// <summary>Returns the current project as JSON (<see cref="ExtProjectInfos"/>).</summary>
        public Func<string> ProjectInfoDelegate { get; set; }

        /// <summary>Returns the tires of the current project as JSON (<see cref="ExtTireInfos"/>[]).</summary>
        public Func<string> TiresInfoDelegate { get; set; }

        public Func<string> DeviceInfoDelegate { get; set; }

        public Func<bool> IsProjectCompletedDelegate { get; set; }

        /// <summary>Runs a JSON API command in the program.</summary>
        public Func<string, bool> ApiCommandDelegate { get; set; }

        public Action<string> LogDelegate { get; set; }

        public Action<string, int> Log2Delegate { get; set; }

        public Action<Exception> ErrorDelegate { get; set; }

        public Func<Exception, string, int, int, int> ErrorExtendedDelegate { get; set; }

        public Action<Action> InvokeOnGuiThreadDelegate { get; set; }

        public Action OpenTireScanSettingsExtensionTapPageDelegate { get; set; }

        public Func<string, string, int, int, int> ShowMessageBoxDelegate { get; set; }

        public Func<string, Action<CancellationToken>, Task> ShowProgressDialogDelegate { get; set; }

        public Func<string, Func<CancellationToken, Task>, Task> ShowAwaitableProgressDialogDelegate { get; set; }

        public virtual void OnExtensionInitialized() { }

        public virtual void OnProjectChanging(string newProjectType, string newProjectUid, string newProjectId) { }

        public virtual void OnProjectCreated(string projectType, string projectUid) { }

        public virtual void OnIDChanged(string id) { }

        public virtual void OnMeasurementStarting(string[] tirePositions) { }

        [Obsolete("Use OnMeasurementStarting(string[] tirePositions) instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnMeasurementStarting() { }

        public virtual void OnMeasurementFinished(string[] tirePositions) { }

        [Obsolete("Use OnMeasurementFinished(string[] tirePositions) instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnMeasurementFinished() { }

        /// <summary>Returns true with the converted text when the extension handles the scanned text.</summary>
        public virtual bool OnQrBarcodeScanned(string inputText, out string convertedText)
        {
            convertedText = string.Empty;
            return false;
        }

        public virtual void OnProjectExporting(ProjectExportingEventArgs eventArgs) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnProjectExporting(string exportPath) { }

        public virtual void OnProjectExported(ProjectExportedEventArgs eventArgs) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnProjectExported(string exportPath) { }

        public virtual void OnProjectDiscarded() { }

        public virtual void OnTireAdded(string position) { }

        public virtual void OnOpenExtensionSettingsPage(nint? ownerHandle) { }

        public virtual void OnOcrFinished(string tirePosition) { }

        public string SerializeObjectToJsonString(object value)
            => value == null ? null : JsonSerializer.Serialize(value, value.GetType());

        public object DeserializeObjectFromJsonString(string json, Type type)
            => string.IsNullOrEmpty(json) ? null : JsonSerializer.Deserialize(json, type);
    }
}
