using Tirescan.Core;
using Tirescan.Gui.Properties;

namespace Tirescan.Gui
{
    /// <summary>
    /// Adds an entry to the table of the printout: the field shown and, optionally, the name it is
    /// shown under.
    /// </summary>
    public class PrintoutTableAddDlg : DefaultDialogButtonForm
    {
        private readonly ComboBox cboPrintKey = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly TextBox txtAlias = new TextBox { Dock = DockStyle.Top };
        private EPrintKeys[] printKeyList = (EPrintKeys[])Enum.GetValues(typeof(EPrintKeys));

        public PrintoutTableAddDlg()
        {
            Text = Strings.Add;
            ClientSize = new Size(360, 150);
            cboPrintKey.Format += (s, e) => e.Value = e.ListItem is EPrintKeys key ? Core.Translator.TranslatePrintKey(key) : e.Value;
            var panel = new Panel { Dock = DockStyle.Fill, Padding = new Padding(10) };
            panel.Controls.Add(txtAlias);
            panel.Controls.Add(new Label { Dock = DockStyle.Top, Text = Strings.Name });
            panel.Controls.Add(cboPrintKey);
            Controls.Add(panel);
            panel.BringToFront();
            UpdateList();
        }

        /// <summary>The fields that can be chosen; all print keys unless the caller narrows them.</summary>
        public EPrintKeys[] PrintKeyList
        {
            get => printKeyList;
            set
            {
                printKeyList = value ?? [];
                UpdateList();
            }
        }

        /// <summary>The entry to add, or null when no field is chosen.</summary>
        public ProtocolListEntry Entry => cboPrintKey.SelectedItem is EPrintKeys key
            ? new ProtocolListEntry { PrintKey = key, AliasName = string.IsNullOrWhiteSpace(txtAlias.Text) ? null : txtAlias.Text.Trim() }
            : null;

        private void UpdateList()
        {
            cboPrintKey.Items.Clear();
            foreach (var key in printKeyList)
                cboPrintKey.Items.Add(key);
            if (cboPrintKey.Items.Count > 0)
                cboPrintKey.SelectedIndex = 0;
        }
    }
}
