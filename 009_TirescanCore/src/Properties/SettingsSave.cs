using System.Configuration;

namespace Tirescan.Core.Properties
{
    // Mono writes a setting that was never assigned (still at its default) as an empty value into
    // user.config, so e.g. the selected parameter set's name or a colour default is lost after the first
    // Save. Marking every value as changed before saving makes it write the actual values; .NET saves
    // them the same way.
    public static class SettingsSave
    {
        public static void MarkAllChanged(ApplicationSettingsBase settings)
        {
            foreach (SettingsProperty property in settings.Properties)
            {
                var value = settings[property.Name];
                settings.PropertyValues[property.Name].PropertyValue = value;
            }
        }
    }

    public sealed partial class Settings { public override void Save() { SettingsSave.MarkAllChanged(this); base.Save(); } }
    public sealed partial class Print { public override void Save() { SettingsSave.MarkAllChanged(this); base.Save(); } }
}
