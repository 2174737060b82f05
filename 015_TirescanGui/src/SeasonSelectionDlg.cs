using Tirescan.Data;
using Tirescan.Gui.Properties;

namespace Tirescan.Gui
{
    /// <summary>
    /// Asks for the season of the tires when it is a mandatory input and not set.
    /// </summary>
    public class SeasonSelectionDlg : DefaultDialogButtonForm
    {
        private readonly ComboBox cboSeason = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly CheckBox checkOverrideAll = new CheckBox { Dock = DockStyle.Top, Text = Strings.AllTires };

        public SeasonSelectionDlg()
        {
            Text = Strings.ChangeTireSeason;
            ClientSize = new Size(360, 140);
            foreach (var season in new[] { ETireSeasons.Summer, ETireSeasons.Winter, ETireSeasons.AllSeason })
                cboSeason.Items.Add(new KeyValuePair<ETireSeasons, string>(season, Data.Translator.TranslateSeason(season)));
            cboSeason.DisplayMember = "Value";
            cboSeason.SelectedIndex = 0;
            var panel = new Panel { Dock = DockStyle.Fill, Padding = new Padding(10) };
            panel.Controls.Add(checkOverrideAll);
            panel.Controls.Add(cboSeason);
            Controls.Add(panel);
            panel.BringToFront();
        }

        /// <summary>The season chosen.</summary>
        public ETireSeasons TireSeason => ((KeyValuePair<ETireSeasons, string>)cboSeason.SelectedItem).Key;

        /// <summary>Whether all tires get the season, not only those without one.</summary>
        public bool OverrideAll => checkOverrideAll.Checked;
    }
}
