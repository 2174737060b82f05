/*
 * Shows the current license's registration key so the license can be deactivated without a network
 * connection, and passes it with a user-entered deactivation key to GuiController. On load the key
 * is put in a read-only masked box, grouped into blocks of five and sized to fit. The same key can
 * be copied to the clipboard or read from a QR code. The Deactivate button is enabled only while
 * the deactivation key box has text. A successful deactivation closes the dialog with OK, while a
 * failure or an exception leaves it open.
 */
using LANNELIO.Database.Properties;
using QRCoder;
using Tirescan.Forms;

namespace Tirescan.Gui
{
    public class LicenseOfflineDeactivationDlg : DefaultDialogForm
    {
        private System.ComponentModel.IContainer components = null;
        private Button btnDeactivate;
        private FlowLayoutPanel flowLayoutPanel1;
        private Button btnCancel;
        private Label label3;
        private Label label2;
        private TextBox mtxtDeactivationKey;
        private Button btnCopyRegKey;
        /// <summary>
        /// Read-only, ASCII-only box whose mask and width are set in OnLoad from the length of the
        /// key.
        /// </summary>
        private MaskedTextBox mtxtRegistrationKey;
        private Label lblOfflineInfo;
        private Panel panel2;
        private Button btnPaste;
        private FlowLayoutPanel flowLayoutPanel2;
        private Label label4;
        private PictureBox pbQrRegCode;

        public ESoftwareModuleId Module { get; }

        public LicenseOfflineDeactivationDlg()
        {
            InitializeComponent();

            mtxtRegistrationKey.AutoSize = true;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (GuiController.Instance.IsLicenseAvailable)
            {
                string registrationKey = GuiController.Instance.CreateLicenseRegistrationKeyByCurrent();
                mtxtRegistrationKey.Text = registrationKey;

                // The mask starts with '>' so letters show in upper case, then has one required
                // alphanumeric 'A' per key character with a dash before every fifth one after the
                // first; a 12-character key gives ">AAAAA-AAAAA-AA".
                string strMask = ">";
                for (int i = 0; i < registrationKey.Length; i++)
                {
                    if (i % 5 == 0 && i > 0)
                        strMask += "-";
                    strMask += "A";
                }
                strMask = strMask.TrimEnd('-');
                mtxtRegistrationKey.Mask = strMask;
                mtxtRegistrationKey.Text = registrationKey;

                // The width is measured from the text as the mask displays it, plus a 5-pixel
                // margin, so the whole key stays visible.
                mtxtRegistrationKey.Width =
                    TextRenderer.MeasureText(mtxtRegistrationKey.Text, mtxtRegistrationKey.Font).Width + 5;
                mtxtRegistrationKey.Text = "";
                mtxtRegistrationKey.Text = registrationKey;

                // Encodes the box's text at the lowest error-correction level and draws it at 3
                // pixels per module, black on white, without a quiet zone.
                QRCodeData qrCodeData =
                    QRCodeGenerator.GenerateQrCode(mtxtRegistrationKey.Text, QRCodeGenerator.ECCLevel.L);
                QRCode qrCode = new QRCode(qrCodeData);
                pbQrRegCode.Image = qrCode.GetGraphic(3, Color.Black, Color.White, false);
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            mtxtDeactivationKey.Focus();
        }

        /// <summary>
        /// A true result sets DialogResult to OK, which closes the modal dialog; false shows a
        /// warning and keeps the dialog open for another try.
        /// </summary>
        private void ShowDeactivatedPrompt(bool successfull)
        {
            if (successfull)
            {
                DialogResult = DialogResult.OK;
            }
            else
            {
                FormMessageHandler.ShowMessageBox(Strings.LicenseCouldNotDeactivated, MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Sends the registration key as the box holds it together with the entered deactivation
        /// key; any exception goes to GuiController.HandleErrors and the dialog stays open.
        /// </summary>
        private void btnDeactivate_Click(object sender, EventArgs e)
        {
            try
            {
                ShowDeactivatedPrompt(GuiController.Instance.DeactivateLicenseOffline(mtxtRegistrationKey.Text,
                    mtxtDeactivationKey.Text));
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        /// <summary>
        /// The box only grows: it is widened when the text plus a 5-pixel margin measures wider
        /// than the box, but it never shrinks when text is deleted.
        /// </summary>
        private void mtxtDeactivationKey_TextChanged(object sender, EventArgs e)
        {
            btnDeactivate.Enabled = !string.IsNullOrEmpty(mtxtDeactivationKey.Text);

            int width = TextRenderer.MeasureText(mtxtDeactivationKey.Text, mtxtDeactivationKey.Font).Width + 5;
            if (width > mtxtDeactivationKey.Width)
            {
                mtxtDeactivationKey.Width = width;
                mtxtDeactivationKey.Text = mtxtDeactivationKey.Text;
            }
        }

        private void btnCopyRegKey_Click(object sender, EventArgs e)
        {
            Clipboard.SetDataObject(mtxtRegistrationKey.Text);
        }

        /// <summary>
        /// An empty clipboard or one without text leaves the entered key unchanged; a pasted value
        /// raises TextChanged, which enables Deactivate and widens the box as needed.
        /// </summary>
        private void btnPaste_Click(object sender, EventArgs e)
        {
            try
            {
                var text = Clipboard.GetText();
                if (!string.IsNullOrEmpty(text))
                {
                    mtxtDeactivationKey.Text = text;
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Cancel carries DialogResult.Cancel and is the form's CancelButton, so it and Escape
        /// close the dialog without deactivating; Deactivate is the AcceptButton.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseOfflineDeactivationDlg));
            btnDeactivate = new Button();
            btnCancel = new Button();
            flowLayoutPanel1 = new FlowLayoutPanel();
            panel2 = new Panel();
            flowLayoutPanel2 = new FlowLayoutPanel();
            lblOfflineInfo = new Label();
            label2 = new Label();
            mtxtRegistrationKey = new MaskedTextBox();
            btnCopyRegKey = new Button();
            label4 = new Label();
            pbQrRegCode = new PictureBox();
            label3 = new Label();
            mtxtDeactivationKey = new TextBox();
            btnPaste = new Button();
            flowLayoutPanel1.SuspendLayout();
            panel2.SuspendLayout();
            flowLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pbQrRegCode).BeginInit();
            SuspendLayout();
            // 
            // btnDeactivate
            // 
            resources.ApplyResources(btnDeactivate, "btnDeactivate");
            btnDeactivate.Name = "btnDeactivate";
            btnDeactivate.UseVisualStyleBackColor = true;
            btnDeactivate.Click += btnDeactivate_Click;
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.BackColor = SystemColors.Control;
            flowLayoutPanel1.Controls.Add(btnCancel);
            flowLayoutPanel1.Controls.Add(btnDeactivate);
            resources.ApplyResources(flowLayoutPanel1, "flowLayoutPanel1");
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // panel2
            // 
            resources.ApplyResources(panel2, "panel2");
            panel2.Controls.Add(flowLayoutPanel2);
            panel2.Name = "panel2";
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(flowLayoutPanel2, "flowLayoutPanel2");
            flowLayoutPanel2.Controls.Add(lblOfflineInfo);
            flowLayoutPanel2.Controls.Add(label2);
            flowLayoutPanel2.Controls.Add(mtxtRegistrationKey);
            flowLayoutPanel2.Controls.Add(btnCopyRegKey);
            flowLayoutPanel2.Controls.Add(label4);
            flowLayoutPanel2.Controls.Add(pbQrRegCode);
            flowLayoutPanel2.Controls.Add(label3);
            flowLayoutPanel2.Controls.Add(mtxtDeactivationKey);
            flowLayoutPanel2.Controls.Add(btnPaste);
            flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // lblOfflineInfo
            // 
            resources.ApplyResources(lblOfflineInfo, "lblOfflineInfo");
            lblOfflineInfo.Name = "lblOfflineInfo";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // mtxtRegistrationKey
            // 
            mtxtRegistrationKey.AsciiOnly = true;
            resources.ApplyResources(mtxtRegistrationKey, "mtxtRegistrationKey");
            mtxtRegistrationKey.Name = "mtxtRegistrationKey";
            mtxtRegistrationKey.ReadOnly = true;
            // 
            // btnCopyRegKey
            // 
            resources.ApplyResources(btnCopyRegKey, "btnCopyRegKey");
            btnCopyRegKey.Name = "btnCopyRegKey";
            btnCopyRegKey.UseVisualStyleBackColor = true;
            btnCopyRegKey.Click += btnCopyRegKey_Click;
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.ForeColor = SystemColors.ControlDark;
            label4.Name = "label4";
            // 
            // pbQrRegCode
            // 
            resources.ApplyResources(pbQrRegCode, "pbQrRegCode");
            pbQrRegCode.Name = "pbQrRegCode";
            pbQrRegCode.TabStop = false;
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // mtxtDeactivationKey
            // 
            resources.ApplyResources(mtxtDeactivationKey, "mtxtDeactivationKey");
            mtxtDeactivationKey.Name = "mtxtDeactivationKey";
            mtxtDeactivationKey.TextChanged += mtxtDeactivationKey_TextChanged;
            // 
            // btnPaste
            // 
            resources.ApplyResources(btnPaste, "btnPaste");
            btnPaste.Name = "btnPaste";
            btnPaste.UseVisualStyleBackColor = true;
            btnPaste.Click += btnPaste_Click;
            // 
            // LicenseOfflineDeactivationDlg
            // 
            AcceptButton = btnDeactivate;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            Controls.Add(flowLayoutPanel1);
            Controls.Add(panel2);
            MaximizeBox = false;
            Name = "LicenseOfflineDeactivationDlg";
            SizeGripStyle = SizeGripStyle.Hide;
            flowLayoutPanel1.ResumeLayout(false);
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            flowLayoutPanel2.ResumeLayout(false);
            flowLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)pbQrRegCode).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
