using System.Configuration;

namespace Tirescan.Ocr.Properties
{
    /// <summary>
    /// Settings of the OCR client, read from the application's .config file
    /// (applicationSettings/Tirescan.Ocr.Properties.Settings).
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Base address of the OCR server API, e.g. "http://127.0.0.1:5000/api/" for a server on
        /// this machine. Empty: the OCR provider's own address.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("")]
        public string OcrServerAddress => (string)this[nameof(OcrServerAddress)];
    }
}
