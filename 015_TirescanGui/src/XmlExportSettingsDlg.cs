using Tirescan.Gui.Properties;

namespace Tirescan.Gui
{
    /// <summary>
    /// Settings of the XML export: whether unplausible tread depths and the vehicle service
    /// recommendations are written.
    /// </summary>
    public class XmlExportSettingsDlg : DefaultDialogButtonForm
    {
        private readonly CheckBox checkUnplausible = new CheckBox { Dock = DockStyle.Top, AutoSize = true, Text = Strings.ExportUnplausibleTreadValues };
        private readonly CheckBox checkRecommendations = new CheckBox { Dock = DockStyle.Top, AutoSize = true, Text = Strings.XmlVehicleServiceRecommendation };

        public XmlExportSettingsDlg()
        {
            Text = Strings.ExportXmlTitle;
            ClientSize = new Size(420, 130);
            checkUnplausible.Checked = Settings.Default.ExportUnplausibleTreadValues;
            checkRecommendations.Checked = Settings.Default.XmlVehicleServiceRecommendationEnabled;
            var panel = new Panel { Dock = DockStyle.Fill, Padding = new Padding(10) };
            panel.Controls.Add(checkRecommendations);
            panel.Controls.Add(checkUnplausible);
            Controls.Add(panel);
            panel.BringToFront();
        }

        protected override void OnOkPressed()
        {
            Settings.Default.ExportUnplausibleTreadValues = checkUnplausible.Checked;
            Settings.Default.XmlVehicleServiceRecommendationEnabled = checkRecommendations.Checked;
            Settings.Default.Save();
            base.OnOkPressed();
        }
    }
}
