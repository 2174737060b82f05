/*
 * Runs license activation in a dialog, either online or offline. A license key typed into a masked
 * box enables the activation controls once its mask is filled. Online activation awaits the
 * controller inside a waiting form. Offline activation first asks the controller for a
 * registration key, which is shown as grouped text and as a QR code, then sends the license,
 * registration and activation keys together. Both paths report through ShowActivatedPrompt, and
 * any exception goes to FormMessageHandler.HandleError.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QRCoder;
using Tirescan.Forms;
using Tirescan.Gui.Properties;
using LANNELIO.Database.Properties;
using Strings = Tirescan.Gui.Properties.Strings;
using ErrorStrings = Tirescan.Gui.Properties.ErrorStrings;

namespace Tirescan.Gui
{
    public class LicenseDlg : DefaultDialogForm
    {
        /// <summary>
        /// Assigned only by the internal constructor; every activation handler calls through it, so
        /// instances made with the private constructor cannot activate.
        /// </summary>
        private LicenseController licenseController;
        /// <summary>
        /// Setting this changes the masked box text, which raises TextChanged and re-evaluates
        /// which activation buttons are enabled.
        /// </summary>
        public string LicenseKey
        {
            get
            {
                return mtxtLicenseKey.Text;
            }
            set
            {
                mtxtLicenseKey.Text = value;
            }
        }

        private bool _showOfflineActivation = true;
        [System.ComponentModel.DefaultValue(true)]
        public bool ShowOfflineActivation
        {
            get => _showOfflineActivation;
            // Hiding the option also unchecks it, so if it was checked CheckedChanged fires and
            // the dialog falls back to the online layout.
            set
            {
                _showOfflineActivation = value;
                this.checkOfflineActivation.Visible = value;
                if (!value)
                {
                    this.checkOfflineActivation.Checked = false;
                }
            }
        }

        /// <summary>
        /// 設定用
        /// </summary>
        private LicenseDlg()
        {
            InitializeComponent();
            this.mtxtRegistrationKey.AutoSize = true;
        }

        /// <summary>
        /// Chains to the private constructor so the controls exist before the controller is stored.
        /// </summary>
        internal LicenseDlg(LicenseController licenseController) : this()
        {
            this.licenseController = licenseController;

        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            this.mtxtLicenseKey.Focus();
        }

        /// <summary>
        /// On success the message gets a remaining-days suffix when the license expires, for
        /// example the activated text followed by the days-remaining text formatted with 30;
        /// setting DialogResult to OK then closes a modal dialog, while failure leaves it open for
        /// another try.
        /// </summary>
        private void ShowActivatedPrompt(bool successfull)
        {
            if (successfull)
            {
                
                string msg;
                if (!licenseController.HasExpiryDate)
                {
                    msg = Strings.LicenseActivated;
                }
                else
                {
                    msg = Strings.LicenseActivated + " "
                        + string.Format(Strings.X_DaysRemaining, licenseController.ExpiryDaysIncludeToday);
                }
                FormMessageHandler.ShowMessageBox(msg, MessageBoxButtons.OK, MessageBoxIcon.Information, null);
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                FormMessageHandler.ShowMessageBox(Strings.LicenseCouldNotActivated, MessageBoxButtons.OK, MessageBoxIcon.Warning, null);
            }
        }

        /// <summary>
        /// An async void handler must catch its own exceptions, since nothing awaits it; result is
        /// written inside the lambda and read only after the waiting form's task completes.
        /// </summary>
        private async void btnActivate_Click(object sender, EventArgs e)
        {
            try
            {
                bool result = false;
                await WaitingForm.StartShowDialog(Strings.ActivatingLicense, async () =>
                {
                    result = await licenseController.ActivateLicenseAsync(this.mtxtLicenseKey.Text, CancellationToken.None);
                }, GuiController.Instance.MainForm);
                this.ShowActivatedPrompt(result);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        /// <summary>
        /// Offline activation is a synchronous call, but it still runs under the waiting form so
        /// both paths look the same and report the same way.
        /// </summary>
        private async void btnActivateOffline_Click(object sender, EventArgs e)
        {
            try
            {
                bool result = false;
                await WaitingForm.StartShowDialog(Strings.ActivatingLicense, () =>
                {
                    result = licenseController.ActivateLicenseOffline(this.mtxtLicenseKey.Text, this.mtxtRegistrationKey.Text, this.mtxtActivationKey.Text);
                }, GuiController.Instance.MainForm);
                this.ShowActivatedPrompt(result);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        private void mtxtLicenseKey_TextChanged(object sender, EventArgs e)
        {
            // All three controls follow MaskCompleted, so they stay disabled until every required
            // mask position in the license key is filled.
            this.btnActivate.Enabled = this.checkOfflineActivation.Enabled = this.btnActivateOffline.Enabled = this.mtxtLicenseKey.MaskCompleted;
        }

        private void mtxtActivationKey_TextChanged(object sender, EventArgs e)
        {
            // This runs after the license-key rule, so for the offline button the later text
            // change wins.
            this.btnActivateOffline.Enabled = !string.IsNullOrEmpty(this.mtxtActivationKey.Text);

			//resize mtxt size
            int width = TextRenderer.MeasureText(mtxtActivationKey.Text, mtxtActivationKey.Font).Width + 5;
            // The box only ever grows, so long pasted keys stay fully visible and shorter later
            // text keeps the wider box.
            if (width > mtxtActivationKey.Width)
            {
                mtxtActivationKey.Width = width;
                mtxtActivationKey.Text = mtxtActivationKey.Text;
            }
        }

        private async void checkOfflineActivation_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                bool checkOffline = this.checkOfflineActivation.Checked;
                this.mtxtLicenseKey.Enabled = !checkOffline;
                // The offline group needs both the checkbox and ShowOfflineActivation, which keeps
                // it hidden if the option was turned off.
                this.groupOfflineActivation.Visible = checkOffline && ShowOfflineActivation;
                this.btnActivateOffline.Visible = checkOffline && ShowOfflineActivation;
                this.btnActivate.Visible = !checkOffline;
                if (checkOffline)
                {
                    this.AcceptButton = this.btnActivateOffline;
                    // Swaps the caption's last character for an indicator glyph; the caption must
                    // not be empty or Substring throws.
                    this.checkOfflineActivation.Text = this.checkOfflineActivation.Text.Substring(0, this.checkOfflineActivation.Text.Length - 1) + '\u1431';
                    var regKey = await licenseController.CreateLicenseRegistrationKey(this.LicenseKey);
                    // An empty key unchecks the box first, which re-enters this handler and
                    // restores the online layout, and then throws so the error is shown.
                    if (string.IsNullOrEmpty(regKey))
                    {
                        this.checkOfflineActivation.Checked = false;
                        throw new Exception(ErrorStrings.FAILED_REG_KEY_CREATION);
                    }
                    // Builds an uppercase mask with a dash after every five alphanumeric slots; a
                    // 10-character key gives ">AAAAA-AAAAA" and a 12-character key gives
                    // ">AAAAA-AAAAA-AA".
                    string strMask = ">";
                    for (int i = 0; i < regKey.Length; i++)
                    {
                        if (i % 5 == 0 && i > 0)
                            strMask += '-';
                        strMask += 'A';
                    }
                    strMask = strMask.TrimEnd('-');
                    this.mtxtRegistrationKey.Mask = strMask;
                    this.mtxtRegistrationKey.Text = regKey;
                    // Sizes the box to the key's rendered text plus 5 pixels, so the whole key
                    // fits on one line.
                    this.mtxtRegistrationKey.Width = TextRenderer.MeasureText(this.mtxtRegistrationKey.Text, this.mtxtRegistrationKey.Font).Width + 5;
                    //需要重新賦值畫出滿面顯示
                    this.mtxtRegistrationKey.Text = "";
                    this.mtxtRegistrationKey.Text = regKey;


                    // Encodes the same registration key with the lowest error-correction level.
                    QRCodeData qrCodeData = QRCodeGenerator.GenerateQrCode(this.mtxtRegistrationKey.Text, QRCodeGenerator.ECCLevel.L);
                    QRCode qrCodeComponent = new QRCode(qrCodeData);

                    // Draws 3 pixels per module in black on white, with no quiet zone around the
                    // code.
                    this.pbQrRegCode.Image = qrCodeComponent.GetGraphic(3, Color.Black, Color.White, false);

                }
                else
                {
                    // Restores Enter to online activation while the offline section is hidden.
                    this.AcceptButton = this.btnActivate;
                    this.checkOfflineActivation.Text = this.checkOfflineActivation.Text.Substring(0, this.checkOfflineActivation.Text.Length - 1) + '\u142F';
                }
            }
            catch (Exception ex)
            {

                FormMessageHandler.HandleError(ex);

            }
        }


        /// <summary>
        /// Caps the label width at the space left in the panel so its text wraps; a height of 0
        /// means no height limit.
        /// </summary>
        private void flowOverlayPanel1_SizeChanged(object sender, EventArgs e)
        {
            //label自動换行
            this.lblOfflineInfo.MaximumSize = new Size(this.panelOfflineActivation.Width - this.lblOfflineInfo.Location.X, 0);
        }

        private void btnCopyRegKey_Click(object sender, EventArgs e)
        {
            Clipboard.SetDataObject(this.mtxtRegistrationKey.Text);
        }

        private void btnPaste_Click(object sender, EventArgs e)
        {
            try
            {
                // An empty clipboard keeps the current key; otherwise the assignment raises
                // TextChanged, which enables offline activation and widens the box. Clipboard
                // access can throw, so it sits inside the try.
                string clipboardText = Clipboard.GetText();
                if (!string.IsNullOrEmpty(clipboardText))
                {
                    this.mtxtActivationKey.Text = clipboardText;
                }
            }
            catch (Exception ex)
            {

                FormMessageHandler.HandleError(ex);

            }
        }

        #region Designer

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer component container before the base form releases its own
        /// resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// ApplyResources loads each control's text, size and position from the form's resources;
        /// the dialog starts with Enter bound to online activation and Escape to Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseDlg));
            this.mtxtLicenseKey = new MaskedTextBox();
            this.label1 = new Label();
            this.btnActivate = new Button();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.btnCancel = new Button();
            this.btnActivateOffline = new Button();
            this.groupOfflineActivation = new GroupBox();
            this.panelOfflineActivation = new Tirescan.Forms.FlowOverlayPanel();
            this.lblOfflineInfo = new Label();
            this.label2 = new Label();
            this.mtxtRegistrationKey = new MaskedTextBox();
            this.btnCopyRegKey = new Button();
            this.label4 = new Label();
            this.pbQrRegCode = new PictureBox();
            this.label3 = new Label();
            this.mtxtActivationKey = new TextBox();
            this.btnPaste = new Button();
            this.panel1 = new Panel();
            this.checkOfflineActivation = new CheckBox();
            this.panel2 = new Panel();
            this.flowLayoutPanel1.SuspendLayout();
            this.groupOfflineActivation.SuspendLayout();
            this.panelOfflineActivation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbQrRegCode)).BeginInit();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // mtxtLicenseKey
            // 
            resources.ApplyResources(this.mtxtLicenseKey, "mtxtLicenseKey");
            this.mtxtLicenseKey.Name = "mtxtLicenseKey";
            this.mtxtLicenseKey.TextChanged += new EventHandler(this.mtxtLicenseKey_TextChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btnActivate
            // 
            resources.ApplyResources(this.btnActivate, "btnActivate");
            this.btnActivate.Name = "btnActivate";
            this.btnActivate.UseVisualStyleBackColor = true;
            this.btnActivate.Click += new EventHandler(this.btnActivate_Click);
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.BackColor = SystemColors.Control;
            this.flowLayoutPanel1.Controls.Add(this.btnCancel);
            this.flowLayoutPanel1.Controls.Add(this.btnActivate);
            this.flowLayoutPanel1.Controls.Add(this.btnActivateOffline);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnActivateOffline
            // 
            resources.ApplyResources(this.btnActivateOffline, "btnActivateOffline");
            this.btnActivateOffline.Name = "btnActivateOffline";
            this.btnActivateOffline.UseVisualStyleBackColor = true;
            this.btnActivateOffline.Click += new EventHandler(this.btnActivateOffline_Click);
            // 
            // groupOfflineActivation
            // 
            resources.ApplyResources(this.groupOfflineActivation, "groupOfflineActivation");
            this.groupOfflineActivation.Controls.Add(this.panelOfflineActivation);
            this.groupOfflineActivation.Controls.Add(this.panel1);
            this.groupOfflineActivation.Name = "groupOfflineActivation";
            this.groupOfflineActivation.TabStop = false;
            // 
            // panelOfflineActivation
            // 
            resources.ApplyResources(this.panelOfflineActivation, "panelOfflineActivation");
            this.panelOfflineActivation.Controls.Add(this.lblOfflineInfo);
            this.panelOfflineActivation.Controls.Add(this.label2);
            this.panelOfflineActivation.Controls.Add(this.mtxtRegistrationKey);
            this.panelOfflineActivation.Controls.Add(this.btnCopyRegKey);
            this.panelOfflineActivation.Controls.Add(this.label4);
            this.panelOfflineActivation.Controls.Add(this.pbQrRegCode);
            this.panelOfflineActivation.Controls.Add(this.label3);
            this.panelOfflineActivation.Controls.Add(this.mtxtActivationKey);
            this.panelOfflineActivation.Controls.Add(this.btnPaste);
            this.panelOfflineActivation.Name = "panelOfflineActivation";
            this.panelOfflineActivation.SizeChanged += new System.EventHandler(this.flowOverlayPanel1_SizeChanged);
            // 
            // lblOfflineInfo
            // 
            resources.ApplyResources(this.lblOfflineInfo, "lblOfflineInfo");
            this.lblOfflineInfo.Name = "lblOfflineInfo";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // mtxtRegistrationKey
            // 
            resources.ApplyResources(this.mtxtRegistrationKey, "mtxtRegistrationKey");
            this.mtxtRegistrationKey.AsciiOnly = true;
            this.mtxtRegistrationKey.Name = "mtxtRegistrationKey";
            this.mtxtRegistrationKey.ReadOnly = true;
            // 
            // btnCopyRegKey
            // 
            resources.ApplyResources(this.btnCopyRegKey, "btnCopyRegKey");
            this.btnCopyRegKey.Name = "btnCopyRegKey";
            this.btnCopyRegKey.UseVisualStyleBackColor = true;
            this.btnCopyRegKey.Click += new EventHandler(this.btnCopyRegKey_Click);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = SystemColors.ControlDark;
            this.label4.Name = "label4";
            // 
            // pbQrRegCode
            // 
            resources.ApplyResources(this.pbQrRegCode, "pbQrRegCode");
            this.pbQrRegCode.Name = "pbQrRegCode";
            this.pbQrRegCode.TabStop = false;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // mtxtActivationKey
            // 
            resources.ApplyResources(this.mtxtActivationKey, "mtxtActivationKey");
            this.mtxtActivationKey.CharacterCasing = CharacterCasing.Upper;
            this.mtxtActivationKey.Name = "mtxtActivationKey";
            this.mtxtActivationKey.TextChanged += new EventHandler(this.mtxtActivationKey_TextChanged);
            // 
            // btnPaste
            // 
            resources.ApplyResources(this.btnPaste, "btnPaste");
            this.btnPaste.Name = "btnPaste";
            this.btnPaste.UseVisualStyleBackColor = true;
            this.btnPaste.Click += new EventHandler(this.btnPaste_Click);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // checkOfflineActivation
            // 
            resources.ApplyResources(this.checkOfflineActivation, "checkOfflineActivation");
            this.checkOfflineActivation.Name = "checkOfflineActivation";
            this.checkOfflineActivation.UseVisualStyleBackColor = true;
            this.checkOfflineActivation.CheckedChanged += new EventHandler(this.checkOfflineActivation_CheckedChanged);
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.checkOfflineActivation);
            this.panel2.Controls.Add(this.mtxtLicenseKey);
            this.panel2.Controls.Add(this.groupOfflineActivation);
            this.panel2.Name = "panel2";
            // 
            // LicenseDlg
            // 
            this.AcceptButton = this.btnActivate;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.panel2);
            this.MaximizeBox = false;
            this.Name = "LicenseDlg";
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.flowLayoutPanel1.ResumeLayout(false);
            this.groupOfflineActivation.ResumeLayout(false);
            this.groupOfflineActivation.PerformLayout();
            this.panelOfflineActivation.ResumeLayout(false);
            this.panelOfflineActivation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbQrRegCode)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        private MaskedTextBox mtxtLicenseKey;
        private Label label1;
        private Button btnActivate;
        private FlowLayoutPanel flowLayoutPanel1;
        private Button btnCancel;
        private GroupBox groupOfflineActivation;
        private Label label3;
        private Label label2;
        /// <summary>
        /// Despite its prefix this is a plain TextBox without a mask; it upper-cases what is typed.
        /// </summary>
        private TextBox mtxtActivationKey;
        private Button btnCopyRegKey;
        private MaskedTextBox mtxtRegistrationKey;
        private CheckBox checkOfflineActivation;
        private Panel panel1;
        private Label lblOfflineInfo;
        private Button btnActivateOffline;
        private Tirescan.Forms.FlowOverlayPanel panelOfflineActivation;
        private Panel panel2;
        private Button btnPaste;
        private PictureBox pbQrRegCode;
        private Label label4;

        #endregion
    }
}
