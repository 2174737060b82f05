/*
 * Shows a modal message dialog that follows the shape of MessageBox.Show. Show picks an owner,
 * which is the given form or else the last open form, and reruns itself on that owner's UI thread
 * when needed. It then builds the dialog through the private constructor, which hides every button
 * and reveals only the ones the MessageBoxButtons value asks for. SetButtonTexts swaps in any
 * non-empty custom captions, and the DialogResult the designer gave the clicked button becomes
 * Show's return value.
 */
namespace Tirescan.Forms
{
    /// <summary>
    /// Provides a bigger, modern messagebox experience.
    /// </summary>
    public partial class BigMessageBox : Form
    {
        /// <summary>
        /// Set once in the constructor. Which buttons appear is decided there, so reading this
        /// later changes nothing on screen.
        /// </summary>
        public MessageBoxButtons Buttons { get; }

        public string Message
        {
            get => this.lblMessage.Text;
            // A null message is stored as an empty string, so the label never receives null.
            set => this.lblMessage.Text = value ?? "";
        }

        public string OkButtonText
        {
            get => this.btnOk.Text;
            set => this.btnOk.Text = value;
        }

        public string CancelButtonText
        {
            get => this.btnCancel.Text;
            set => this.btnCancel.Text = value;
        }

        public string AbortButtonText
        {
            get => this.btnAbort.Text;
            set => this.btnAbort.Text = value;
        }

        public string IgnoreButtonText
        {
            get => this.btnIgnore.Text;
            set => this.btnIgnore.Text = value;
        }

        public string RetryButtonText
        {
            get => this.btnRetry.Text;
            set => this.btnRetry.Text = value;
        }

        public string YesButtonText
        {
            get => this.btnYes.Text;
            set => this.btnYes.Text = value;
        }

        public string NoButtonText
        {
            get => this.btnNo.Text;
            set => this.btnNo.Text = value;
        }

        private BigMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon msgBoxIcon)
        {
            InitializeComponent();

            // Hides all seven designer buttons first, so each case of the switch below only has to
            // turn on the buttons its layout needs.
            foreach (Control ctrl in this.flowLayoutPanel.Controls)
            {
                ctrl.Visible = false;
            }

            this.Text = caption;
            Message = text;
            Buttons = buttons;

            // depending on the passed Buttons, enable the specific ones and set the AcceptButton and CancelButton
            switch (buttons)
            {
                // Enter triggers AcceptButton and Esc triggers CancelButton. A MessageBoxButtons
                // value that no case matches leaves every button hidden.
                case MessageBoxButtons.OK:
                    this.btnOk.Visible = true;
                    this.AcceptButton = this.btnOk;
                    break;

                case MessageBoxButtons.OKCancel:
                    this.btnOk.Visible = true;
                    this.btnCancel.Visible = true;
                    this.AcceptButton = this.btnOk;
                    this.CancelButton = this.btnCancel;
                    break;

                case MessageBoxButtons.RetryCancel:
                    this.btnRetry.Visible = true;
                    this.btnCancel.Visible = true;
                    this.AcceptButton = this.btnRetry;
                    this.CancelButton = this.btnCancel;
                    break;

                case MessageBoxButtons.YesNo:
                    this.btnYes.Visible = true;
                    this.btnNo.Visible = true;
                    this.AcceptButton = this.btnYes;
                    this.CancelButton = this.btnNo;
                    break;

                case MessageBoxButtons.YesNoCancel:
                    this.btnYes.Visible = true;
                    this.btnNo.Visible = true;
                    this.btnCancel.Visible = true;
                    this.AcceptButton = this.btnYes;
                    this.CancelButton = this.btnCancel;
                    break;

                // Retry is the default here and Abort answers Esc, so pressing Esc returns
                // DialogResult.Abort.
                case MessageBoxButtons.AbortRetryIgnore:
                    this.btnAbort.Visible = true;
                    this.btnRetry.Visible = true;
                    this.btnIgnore.Visible = true;
                    this.AcceptButton = this.btnRetry;
                    this.CancelButton = this.btnAbort;
                    break;
            }

            // get icon (and hide it, if no icon present)
            Icon? icon = msgBoxIcon switch
            {
                MessageBoxIcon.Error => SystemIcons.Hand,
                MessageBoxIcon.Question => SystemIcons.Question,
                MessageBoxIcon.Exclamation => SystemIcons.Exclamation,
                MessageBoxIcon.Information => SystemIcons.Asterisk,
                _ => null,
            };

            // Only Error, Question, Exclamation and Information map to a system icon. None or any
            // other value takes the else branch, which hides the picture box and narrows the first
            // column of the main table to 15.
            if (icon != null)
            {
                this.iconBox.Image = icon.ToBitmap();
            }
            else
            {
                this.iconBox.Visible = false;
                this.tableLayoutPanelMain.ColumnStyles[0].Width = 15;
            }

            // reset size (needed if the previous dialog had a longer text)
            this.Size = this.MinimumSize;
        }

        /// <summary>
        /// A null argument changes nothing, and each null or empty entry keeps the caption loaded
        /// from the designer resources, so a caller can override just one button. Texts for hidden
        /// buttons are also applied but stay unseen.
        /// </summary>
        public void SetButtonTexts(ButtonTexts? buttonTexts)
        {
            if (buttonTexts == null) return;

            if (!string.IsNullOrEmpty(buttonTexts.OkText))
                OkButtonText = buttonTexts.OkText;
            if (!string.IsNullOrEmpty(buttonTexts.CancelText))
                CancelButtonText = buttonTexts.CancelText;
            if (!string.IsNullOrEmpty(buttonTexts.AbortText))
                AbortButtonText = buttonTexts.AbortText;
            if (!string.IsNullOrEmpty(buttonTexts.IgnoreText))
                IgnoreButtonText = buttonTexts.IgnoreText;
            if (!string.IsNullOrEmpty(buttonTexts.RetryText))
                RetryButtonText = buttonTexts.RetryText;
            if (!string.IsNullOrEmpty(buttonTexts.YesText))
                YesButtonText = buttonTexts.YesText;
            if (!string.IsNullOrEmpty(buttonTexts.NoText))
                NoButtonText = buttonTexts.NoText;
        }

        /// <summary>
        /// Shows a messagebox just like the calls to MessageBox.Show(). The form is centered to the topmost visible Application Window
        /// </summary>
        public static DialogResult Show(Form? owner, string text, string caption, MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.None, ButtonTexts? buttonTexts = null)
        {
            Form? ownerForm = owner;
            // With no owner given, the last entry of Application.OpenForms is used. With no forms
            // open, the dialog has no owner.
            if (ownerForm == null && Application.OpenForms.Count > 0)
                ownerForm = Application.OpenForms[Application.OpenForms.Count - 1];

            if (ownerForm != null && ownerForm.InvokeRequired)
            {
                // A call from a thread other than the owner's is marshalled with Invoke, and the
                // boxed result is cast back. The nested Show runs on the owner's thread, where
                // InvokeRequired is false. Because the original owner argument is passed on, a
                // null owner is resolved again there.
                return (DialogResult)ownerForm.Invoke(() => Show(owner, text, caption, buttons, icon, buttonTexts));
            }

            // Pass the owner form to ensure proper centering and modal behavior
            using var bigMsgBox = new BigMessageBox(text, caption, buttons, icon);
            // Captions are applied after construction, so they override the resource texts loaded
            // by InitializeComponent.
            bigMsgBox.SetButtonTexts(buttonTexts);

            // An owner that is disposing or already disposed is skipped, and the dialog is shown
            // without one. Either way the call blocks until the dialog closes.
            if (ownerForm != null && !ownerForm.Disposing && !ownerForm.IsDisposed)
            {
                return bigMsgBox.ShowDialog(ownerForm);
            }
            else
            {
                return bigMsgBox.ShowDialog();
            }
        }
    }

    /// <summary>
    /// Optional caption overrides read by SetButtonTexts. Any null or empty property leaves that
    /// button's caption unchanged.
    /// </summary>
    public class ButtonTexts
    {
        public string? OkText { get; set; }
        public string? CancelText { get; set; }
        public string? AbortText { get; set; }
        public string? IgnoreText { get; set; }
        public string? RetryText { get; set; }
        public string? YesText { get; set; }
        public string? NoText { get; set; }

        /// <summary>
        /// Passes a null cancel text, so the Cancel button keeps its default caption.
        /// </summary>
        public static ButtonTexts FromOk(string okText)
        {
            return FromOkCancel(okText, null);
        }

        public static ButtonTexts FromOkCancel(string okText, string? cancelText)
        {
            return new ButtonTexts
            {
                OkText = okText,
                CancelText = cancelText
            };
        }

        public static ButtonTexts FromYesNo(string yesText, string noText)
        {
            return FromYesNoCancel(yesText, noText, null);
        }

        public static ButtonTexts FromYesNoCancel(string yesText, string noText, string? cancelText)
        {
            return new ButtonTexts
            {
                YesText = yesText,
                NoText = noText,
                CancelText = cancelText
            };
        }

        /// <summary>
        /// retryCancel is stored as the Retry caption.
        /// </summary>
        public static ButtonTexts FromRetryCancel(string retryCancel, string cancelText)
        {
            return new ButtonTexts
            {
                RetryText = retryCancel,
                CancelText = cancelText
            };
        }

        public static ButtonTexts FromAbortRetryIgnore(string abortText, string retryText, string ignoreText)
        {
            return new ButtonTexts
            {
                AbortText = abortText,
                RetryText = retryText,
                IgnoreText = ignoreText
            };
        }
    }
}
