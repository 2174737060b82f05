using Tirescan.Gui.Properties;

namespace Tirescan.Gui
{
    /// <summary>
    /// Asks for the name of a new rating parameter set.
    /// </summary>
    public class AddParametersetDlg : DefaultDialogButtonForm
    {
        private readonly TextBox txtName = new TextBox { Dock = DockStyle.Top };

        public AddParametersetDlg()
        {
            Text = Strings.Parameterset;
            ClientSize = new Size(360, 110);
            var panel = new Panel { Dock = DockStyle.Fill, Padding = new Padding(10) };
            panel.Controls.Add(txtName);
            Controls.Add(panel);
            panel.BringToFront();
            AcceptButton = ButtonOk;
        }

        public string ParametersetName
        {
            get => txtName.Text;
            set => txtName.Text = value;
        }

        /// <summary>An empty name is not accepted.</summary>
        protected override void OnOkPressed()
        {
            if (string.IsNullOrWhiteSpace(ParametersetName))
            {
                txtName.Focus();
                return;
            }
            base.OnOkPressed();
        }
    }
}
