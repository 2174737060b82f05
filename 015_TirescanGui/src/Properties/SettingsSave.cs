namespace Tirescan.Gui.Properties
{
    // Saved with every value marked as changed (Tirescan.Core.Properties.SettingsSave: Mono would write defaults empty).
    internal sealed partial class Settings { public override void Save() { Core.Properties.SettingsSave.MarkAllChanged(this); base.Save(); } }
    internal sealed partial class MeasurementSettings { public override void Save() { Core.Properties.SettingsSave.MarkAllChanged(this); base.Save(); } }
    internal sealed partial class Camera { public override void Save() { Core.Properties.SettingsSave.MarkAllChanged(this); base.Save(); } }
    internal sealed partial class Authentifications { public override void Save() { Core.Properties.SettingsSave.MarkAllChanged(this); base.Save(); } }
    internal sealed partial class VALMETIX { public override void Save() { Core.Properties.SettingsSave.MarkAllChanged(this); base.Save(); } }
    internal sealed partial class GuiSettings { public override void Save() { Core.Properties.SettingsSave.MarkAllChanged(this); base.Save(); } }
    internal sealed partial class MilanixSettings { public override void Save() { Core.Properties.SettingsSave.MarkAllChanged(this); base.Save(); } }
}
