/*
 * Login dialog that collects the device address, user name and password. Connect first checks the
 * required fields, then raises LoginClicked with a cancellable argument and closes with OK only if
 * no handler cancels. The Controller handles LoginClicked to make the actual connection.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Security;
using System.Windows.Forms;
using Tirescan.Forms;

namespace LANNELIO.Devices.FwUpdate
{
    public partial class LoginForm : Form
    {
        public string Address
        {
            get { return txtDeviceAddress.Text; }
            [param: AllowNull]
            set { txtDeviceAddress.Text = value; }
        }

        /// <summary>
        /// Each read builds a new SecureString from the text box; the setter writes the plain text
        /// back into the box.
        /// </summary>
        public SecureString Username
        {
            get { return BsmFwController.GetSecureStringFromString(txtUsername.Text); }
            [param: AllowNull]
            set { txtUsername.Text = BsmFwController.GetStringFromSecureString(value); }
        }
        public SecureString Password
        {
            get { return BsmFwController.GetSecureStringFromString(txtPassword.Text); }
            [param: AllowNull]
            set { txtPassword.Text = BsmFwController.GetStringFromSecureString(value); }
        }

        public event CancelEventHandler? LoginClicked;

        /// <summary>
        /// Setting either flag to false allows that field to be empty when Connect is clicked.
        /// </summary>
        public bool IsAddressNeeded { get; set; } = true;
        public bool IsUsernameNeeded { get; set; } = true;

        public LoginForm(string? address = null)
        {
            InitializeComponent();

            Address = address;
        }

        private void btnConnect_Click(object sender, EventArgs e)
        {
            // An empty required field gets focus and selection and no event is raised, so the user
            // can type straight away.
            if (IsAddressNeeded && string.IsNullOrEmpty(this.Address))
            {
                this.txtDeviceAddress.Focus();
                this.txtDeviceAddress.SelectAll();
                return;
            }

            if (IsUsernameNeeded && string.IsNullOrEmpty(this.txtUsername.Text))
            {
                this.txtUsername.Focus();
                this.txtUsername.SelectAll();
                return;
            }

            try
            {
                // Disabling the panel blocks edits and a second click while the handler connects.
                this.Cursor = Cursors.WaitCursor;
                panelMain.Enabled = false;

                var args = new CancelEventArgs();
                LoginClicked?.Invoke(this, args);

                if (args.Cancel)
                {
                    return;
                }

                // Setting DialogResult on a modal dialog closes it.
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex, "");
            }
            finally
            {
                // Also runs on the cancel path, so the fields are usable again for a retry.
                this.Cursor = Cursors.Default;
                panelMain.Enabled = true;
            }
        }
    }
}
