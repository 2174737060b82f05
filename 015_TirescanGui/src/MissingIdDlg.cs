using Tirescan.Forms;
using Tirescan.Gui.Properties;

namespace Tirescan.Gui
{
    /// <summary>
    /// Asks for the project ID (order number) when a project without one is exported.
    /// </summary>
    public class MissingIdDlg : DefaultDialogButtonForm
    {
        private readonly TextBox txtId = new TextBox { Dock = DockStyle.Top };

        public MissingIdDlg()
        {
            Text = Strings.ProjectId;
            ClientSize = new Size(360, 110);
            var panel = new Panel { Dock = DockStyle.Fill, Padding = new Padding(10) };
            panel.Controls.Add(txtId);
            Controls.Add(panel);
            panel.BringToFront();
            AcceptButton = ButtonOk;
        }

        public string Id
        {
            get => txtId.Text.Trim();
            set => txtId.Text = value;
        }
    }
}
