using Tirescan.Data;
using Tirescan.Gui.Properties;

namespace Tirescan.Gui
{
    /// <summary>
    /// Adds or edits a visual inspection of a tire: one of the defined inspections and its level.
    /// </summary>
    public class VisualInspectionEditDlg : DefaultDialogButtonForm
    {
        private readonly ComboBox cboInspection = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox cboLevel = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private VisualInspection rating;

        public VisualInspectionEditDlg()
        {
            ClientSize = new Size(380, 140);
            foreach (var definition in GuiController.Instance.VisualInspectionDefinitions.Where(d => d.Enabled))
                cboInspection.Items.Add(definition);
            cboInspection.Format += (s, e) => e.Value = e.ListItem is VisualInspectionDefinition d ? d.GetUserFriendlyName() : e.Value;
            cboLevel.Items.AddRange(new object[] { ERatingLevel.Info, ERatingLevel.Marginal, ERatingLevel.Critical });
            if (cboInspection.Items.Count > 0)
                cboInspection.SelectedIndex = 0;
            cboLevel.SelectedIndex = 0;
            var panel = new Panel { Dock = DockStyle.Fill, Padding = new Padding(10) };
            panel.Controls.Add(cboLevel);
            panel.Controls.Add(cboInspection);
            Controls.Add(panel);
            panel.BringToFront();
        }

        /// <summary>The inspection shown when the dialog opens, and the one entered after OK.</summary>
        public VisualInspection Rating
        {
            get => rating;
            set
            {
                rating = value;
                var definition = cboInspection.Items.OfType<VisualInspectionDefinition>().FirstOrDefault(d => d.InternID == value?.InternID);
                if (definition != null)
                    cboInspection.SelectedItem = definition;
                if (value != null && cboLevel.Items.Contains(value.RatingLevel))
                    cboLevel.SelectedItem = value.RatingLevel;
            }
        }

        protected override void OnOkPressed()
        {
            if (cboInspection.SelectedItem is not VisualInspectionDefinition definition
                || !definition.TryCreateVisualInspection((ERatingLevel)cboLevel.SelectedItem, true, out var created))
            {
                GuiController.ShowMessageBox(Strings.NoEntrySelected, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            rating = created;
            base.OnOkPressed();
        }
    }
}
