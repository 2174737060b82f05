using System.Configuration;

namespace Tirescan.Gui.Properties
{
    // Mono writes a setting that was never assigned (still at its default) as an empty value into
    // user.config, so e.g. a string or colour default is lost after the first Save. Marking every
    // value as changed before saving makes it write the actual values; .NET saves them the same way.
    internal static class SettingsSave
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

    internal sealed partial class Settings { public override void Save() { SettingsSave.MarkAllChanged(this); base.Save(); } }
    internal sealed partial class MeasurementSettings { public override void Save() { SettingsSave.MarkAllChanged(this); base.Save(); } }
    internal sealed partial class Camera { public override void Save() { SettingsSave.MarkAllChanged(this); base.Save(); } }
    internal sealed partial class Authentifications { public override void Save() { SettingsSave.MarkAllChanged(this); base.Save(); } }
    internal sealed partial class VALMETIX { public override void Save() { SettingsSave.MarkAllChanged(this); base.Save(); } }
    internal sealed partial class GuiSettings { public override void Save() { SettingsSave.MarkAllChanged(this); base.Save(); } }
    internal sealed partial class MilanixSettings { public override void Save() { SettingsSave.MarkAllChanged(this); base.Save(); } }
}
