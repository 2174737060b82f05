using System.Configuration;

namespace LANNELIO.Database.Properties
{
    /// <summary>
    /// Settings of LANNELIO.Database, read from the application's .config file
    /// (applicationSettings/LANNELIO.Database.Properties.Settings).
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Base address of the licence server, e.g. "http://127.0.0.1:5000/" for a server on this
        /// machine. Empty: the licence server's own address.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("")]
        public string LicenseServerAddress => (string)this[nameof(LicenseServerAddress)];
    }
}
