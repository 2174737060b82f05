namespace DrariZo.Properties
{
    // Saved with every value marked as changed (Tirescan.Core.Properties.SettingsSave: Mono would write defaults empty).
    internal sealed partial class Settings { public override void Save() { Tirescan.Core.Properties.SettingsSave.MarkAllChanged(this); base.Save(); } }
}
