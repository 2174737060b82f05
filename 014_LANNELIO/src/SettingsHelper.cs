/*
 * Adds an extension on application settings that runs Upgrade once, driven by a boolean setting
 * that marks an upgrade as pending.
 */
using System.Configuration;

namespace LANNELIO
{
    public static class SettingsHelper
    {
        public static bool UpgradeSettingsIfRequired(this ApplicationSettingsBase setting, string upgradeRequiredSetting = "UpgradeRequired", bool save = true)
        {
            if (setting is null)
                return false;

            // A settings class without that property returns false without touching anything.
            if (setting.Properties[upgradeRequiredSetting] is null)
                return false;

            // Only a stored bool true triggers the upgrade. Resetting the flag to false means
            // later calls return false.
            if (setting[upgradeRequiredSetting] is bool upgradeRequired && upgradeRequired)
            {
                setting.Upgrade();
                setting[upgradeRequiredSetting] = false;

                if (save)
                    setting.Save();

                return true;
            }

            return false;
        }
    }
}
