using System.Configuration;

namespace Tirescan.Core.Properties
{
    // Mono writes a setting that was never assigned (still at its default) as an empty value into
    // user.config, so e.g. the selected parameter set's name is lost after the first Save. Marking every
    // value as changed before saving makes it write the actual values; .NET saves them the same way.
    public sealed partial class Settings
    {
        public override void Save()
        {
            foreach (SettingsProperty property in Properties)
                PropertyValues[property.Name].PropertyValue = this[property.Name];
            base.Save();
        }
    }
}
