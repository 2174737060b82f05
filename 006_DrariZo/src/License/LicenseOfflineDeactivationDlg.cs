using LANNELIO;
using Tirescan.Forms;
using Tirescan.Gui;
using Strings = DrariZo.Properties.Strings;

namespace DrariZo.License
{
    /// <summary>
    /// Offline deactivation of the licence: shows the registration key of the current licence, takes
    /// the deactivation key the support answers with and deactivates the licence with both.
    /// </summary>
    public class LicenseOfflineDeactivationDlg : DefaultDialogButtonForm
    {
        private readonly TextBox txtRegistrationKey = new TextBox { ReadOnly = true, Dock = DockStyle.Top };
        private readonly TextBox txtDeactivationKey = new TextBox { CharacterCasing = CharacterCasing.Upper, Dock = DockStyle.Top };

        public LicenseOfflineDeactivationDlg()
        {
            this.Text = Strings.DeactivateLicenseOffline;
            this.OkButtonText = Strings.Deactivate;
            this.CancelButtonText = Strings.Cancel;
            this.ClientSize = new Size(480, 240);

            var content = new Panel { Dock = DockStyle.Fill, Padding = new Padding(12) };
            // Docked top controls stack in reverse order of adding.
            content.Controls.Add(this.txtDeactivationKey);
            content.Controls.Add(new Label { Text = Strings.DeactivationKey, Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(0, 8, 0, 0) });
            content.Controls.Add(this.txtRegistrationKey);
            content.Controls.Add(new Label { Text = Strings.RegistrationKey, Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(0, 8, 0, 0) });
            content.Controls.Add(new Label { Text = Strings.OfflineDeactivationInfo, Dock = DockStyle.Top, AutoSize = true, MaximumSize = new Size(450, 0) });
            this.Controls.Add(content);
            content.BringToFront();

            this.txtRegistrationKey.Text = Controller._Instance.LicenseController.CreateLicenseRegistrationKeyByCurrent();
        }

        protected override void OnOkPressed()
        {
            try
            {
                if (Controller._Instance.LicenseController.DeactivateLicenseOffline(this.txtRegistrationKey.Text, this.txtDeactivationKey.Text.Trim()))
                {
                    base.OnOkPressed();
                    return;
                }

                FormMessageHandler.ShowMessageBox(Strings.LicenseNotDeactivated, Strings.DeactivateLicenseOffline, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }
    }
}
