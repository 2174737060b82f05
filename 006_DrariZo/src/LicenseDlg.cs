/*
 * A license activation dialog. The user types a key into a masked box, and once the mask is
 * complete the online activate button, the offline checkbox and the offline button become enabled.
 * Online activation runs inside a waiting dialog, and success closes the form with OK. Ticking the
 * offline checkbox locks the key box, shows the offline group, switches the accept button, and
 * shows a registration key from the license controller as masked text and as a QR image. The user
 * can copy that key and paste an activation key back. Handler errors go to
 * GuiController.HandleErrors.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using QRCoder;
using Tirescan.Forms;
using Tirescan.Gui;

namespace DrariZo
{
    public partial class LicenseDlg : DefaultDialogForm
    {
        public string LicenseKey
        {
            get => mtxtLicenseKey.Text;
            set => mtxtLicenseKey.Text = value;
        }

        public LicenseDlg()
        {
            InitializeComponent();

            mtxtRegistrationKey.AutoSize = true;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Focus is set here rather than in the constructor, because a control cannot take
            // focus before the form is visible.
            mtxtLicenseKey.Focus();
        }

        private void ShowActivatedPrompt(bool successfull)
        {
            if (successfull)
            {
                GuiController.ShowMessageBox(Properties.Strings.LicenseActivated);
                // Setting DialogResult on a modal form closes it; on failure the dialog stays open
                // so the user can retry.
                DialogResult = DialogResult.OK;
            }
            else
            {
                GuiController.ShowMessageBox(Properties.Strings.LicenseNotActivated, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }            
        }

        private async void btnActivate_Click(object sender, EventArgs e)
        {
            try
            {
                bool result = false;
                // The lambda writes into the captured result, which is read only after the awaited
                // waiting dialog finishes. Any exception that reaches this await goes to
                // HandleErrors instead of the prompt.
                await WaitingForm.StartShowDialog(Properties.Strings.ActivatingLicense, async () =>
                {
                    result = await Controller._Instance.LicenseController.ActivateLicenseAsync(mtxtLicenseKey.Text, CancellationToken.None);
                }, this);
                ShowActivatedPrompt(result);
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private void mtxtLicenseKey_TextChanged(object sender, EventArgs e)
        {
            // All three controls follow MaskCompleted, which is true only once every required mask
            // position is filled.
            btnActivate.Enabled = checkOfflineActivation.Enabled = btnActivateOffline.Enabled = mtxtLicenseKey.MaskCompleted;
        }

        private void mtxtActivationKey_TextChanged(object sender, EventArgs e)
        {
            btnActivateOffline.Enabled = !string.IsNullOrEmpty(mtxtActivationKey.Text);

            // The box only ever widens, to the measured text width plus 5 pixels of padding;
            // deleting text never shrinks it.
            int newWidth = TextRenderer.MeasureText(mtxtActivationKey.Text, mtxtActivationKey.Font).Width + 5;            
            if (newWidth > mtxtActivationKey.Width)
            {
                mtxtActivationKey.Width = newWidth;
                mtxtActivationKey.Text = mtxtActivationKey.Text; // Force repaint, scrolling issue
            }
        }

        private void checkOfflineActivation_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                bool isChecked = checkOfflineActivation.Checked;

                mtxtLicenseKey.Enabled = !isChecked;
                groupOfflineActivation.Visible = isChecked;
                btnActivateOffline.Visible = isChecked;
                btnActivate.Visible = !isChecked;

                if (isChecked)
                {
                    AcceptButton = btnActivateOffline;
                    // This swaps the caption's last character for an arrow glyph, so the caption
                    // must have at least one character.
                    checkOfflineActivation.Text = checkOfflineActivation.Text[0..^1] + 'ᐱ';

                    var regKey = Controller._Instance.LicenseController.CreateLicenseRegistrationKeyByCurrent();
                    if (string.IsNullOrEmpty(regKey))
                    { 
                        // Unchecking re-enters this handler through CheckedChanged, which restores
                        // the collapsed layout before the error is reported.
                        checkOfflineActivation.Checked = false;
                        throw new Exception(Properties.ErrorStrings.FAILED_REG_KEY_CREATION);
                    }                

                    // build mask
                    string mask = ">";
                    // This builds one 'A' per key character, with a dash between each group of
                    // five, and the leading '>' forces upper case. For example, a 12-character key
                    // gives ">AAAAA-AAAAA-AA".
                    for (int cnt = 0; cnt < regKey.Length; cnt++)
                    {
                        if (cnt % 5 == 0 && cnt > 0) // add dash after 5 chars
                            mask += "-";
                        mask += 'A';
                    }
                    mask = mask.TrimEnd('-');
                    mtxtRegistrationKey.Mask = mask;

                    // always controls autosize is too wide, so lets do some calculations here
                    mtxtRegistrationKey.Text = regKey;
                    // The width is measured on the formatted text, so the dashes count toward it.
                    mtxtRegistrationKey.Width = TextRenderer.MeasureText(mtxtRegistrationKey.Text, mtxtRegistrationKey.Font).Width + 5;
                    
                    // maskedtextbox forwards char at non-editing position to last position so control must be refreshed
                    mtxtRegistrationKey.Text = "";
                    mtxtRegistrationKey.Text = regKey;

                    // Create QR
                    QRCodeData qrCodeData = QRCodeGenerator.GenerateQrCode(mtxtRegistrationKey.Text, QRCodeGenerator.ECCLevel.L);
                    QRCode qrCode = new QRCode(qrCodeData);
                    // The QR code is drawn at 3 pixels per module, black on white, without a quiet
                    // zone.
                    pbQrRegCode.Image = qrCode.GetGraphic(3, System.Drawing.Color.Black, System.Drawing.Color.White, false);
                }
                else
                {
                    AcceptButton = btnActivate;
                    checkOfflineActivation.Text = checkOfflineActivation.Text[0..^1] + 'ᐯ';
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private void flowOverlayPanel1_SizeChanged(object sender, EventArgs e)
        {
            // A height of 0 leaves the height unlimited, so the auto-sized label wraps at the
            // panel's right edge.
            lblOfflineInfo.MaximumSize = new System.Drawing.Size(panelOfflineActivation.Width - lblOfflineInfo.Location.X, 0);
        }

        private void btnCopyRegKey_Click(object sender, EventArgs e)
        {
            Clipboard.SetDataObject(mtxtRegistrationKey.Text);
        }

        private void btnPaste_Click(object sender, EventArgs e)
        {
            try
            {
                var clipboard = Clipboard.GetText();
                if (!string.IsNullOrEmpty(clipboard))
                {
                    // Setting Text raises TextChanged, which enables the offline button and widens
                    // the box; an empty clipboard leaves the current key unchanged.
                    mtxtActivationKey.Text = clipboard;
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }
    }
}
