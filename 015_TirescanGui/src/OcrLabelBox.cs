/*
 * Shows one OCR-read label as an editable card with a head caption, a cropped section of the
 * photo, the recognised text, a status icon, a plausibility figure and buttons to verify,
 * deactivate, reactivate or reset a correction. Assigning OcrLabel binds the text box to the
 * label's Text and subscribes to its StatusChanged event. UpdateGui rebuilds every visual detail
 * from the label, the photo and Enabled. Typing writes CorrectedText back to the label, and status
 * changes raised by the label come back through OnOcrStatusChanged, which refreshes the card and
 * forwards the event. Dispose drops the subscription.
 */
using System.Windows.Forms;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Tirescan.Gui.Properties;
using Tirescan.Forms;
using Tirescan.Ocr;
using Tirescan.Data;
using Tirescan.Extension;
using LANNELIO;

namespace Tirescan.Gui
{
    public class OcrLabelBox : UserControl, IOcrLabelBox, INotifyPropertyChanged
	{
		/// <summary>
		/// Set once the text changes while a label is bound; txtText_Validated raises OcrEdited
		/// only when it is set.
		/// </summary>
		private bool textChanged;
		private OcrLabel _ocrLabel;
		private Image _photo;

        [DefaultValue(null)]
        public OcrLabel OcrLabel
		{
			get { return _ocrLabel; }
			set
			{
				// Reads the old label through the getter, so the first assignment skips the
				// unbinding; without this step a replaced label would keep driving this control.
				if (OcrLabel != null)
				{
					txtText.DataBindings.Clear();
                    OcrLabel.StatusChanged -= OnOcrStatusChanged;
				}

				_ocrLabel = value;
                // Runs before the new binding is added, but already sees the new label because
                // _ocrLabel is assigned first.
                UpdateGui();

				if (value != null)
				{
					// The binding pushes the label's Text into the box, which can raise
					// TextChanged and reach txtText_TextChanged.
					txtText.DataBindings.Add("Text", value, "Text");
                    value.StatusChanged += OnOcrStatusChanged;
				}
			}
		}

        [DefaultValue("HEAD TEXT"), Localizable(true)]
        public string HeadText { get { return lblHeadText.Text; } [param: AllowNull] set {  if(value!=HeadText) { lblHeadText.Text = value; RaisePropertyChanged(); } } }

        [DefaultValue("")]
        public string Text { get { return txtText.Text; } [param: AllowNull] set { txtText.Text = value; } }

        public Image Photo { get { return _photo; } set { _photo = value; UpdateGui(); } }

        [Browsable(false)]
        public TextBox TextBox { get { return txtText; } }

        [DefaultValue(EOcrStatus.NotRecognized)]
        public EOcrStatus Status { get { return OcrLabel?.Status ?? EOcrStatus.NotRecognized; } }

        public bool HasValidStatus { get { return OcrLabel?.HasValidStatus ?? false; } }

        [Browsable(false)]
        public IEnumerable<string> AutocompleteList { get { return txtText.AutocompleteList; } set { txtText.AutocompleteList = value; } }
        
        public bool ShowOpenDropDownButton { get { return txtText.ShowOpenDropDownButton; } set { txtText.ShowOpenDropDownButton = value; } }

        [DefaultValue(CharacterCasing.Normal)]
        public CharacterCasing CharacterCasing { get { return txtText.CharacterCasing; } set { txtText.CharacterCasing = value; } }

		public event PropertyChangedEventHandler PropertyChanged;
		public event EventHandler OcrStatusChanged;
		public event EventHandler OcrEdited;

		public OcrLabelBox()
		{
			InitializeComponent();

            lblStatus.Text = "";
		}

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            UpdateGui();
        }

        /// <summary>
        /// Non-blocking variant: from another thread it only posts the refresh to the UI thread and
        /// returns without waiting.
        /// </summary>
        public void BeginUpdateGui()
        {
            if(InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(BeginUpdateGui));
                return;
            }
            else
            {
                UpdateGui();
            }
        }

        /// <summary>
        /// Blocking variant: Invoke waits until the UI thread has finished the refresh.
        /// </summary>
        public void UpdateGui()
		{
			if(InvokeRequired)
			{
				Invoke(new MethodInvoker(UpdateGui));
				return;
			}

            // Local copies; photo is replaced below by the cropped section, so the stored _photo
            // stays the full image.
            var ocrLabel = OcrLabel;
            var photo = Photo;

			// These defaults are shown when no label is bound: "-%", no icon, no status text,
			// white background.
			var plausibilityText = "-%";
			var isLowPlausible = false;
			var isPlausibilityNone = false;

			Image icon = null;
			var statusText = "";
			var isTextDetected = false;
			var isMistakenlyDetected = false;
            var isCorrected = false;
			var isVerfied = false;

			var backColor = Color.White;

			if(ocrLabel != null)
            {
				isTextDetected = ocrLabel.IsTextDetected;
				isMistakenlyDetected = ocrLabel.Status == EOcrStatus.MistakenlyDetected;
                isCorrected = ocrLabel.IsCorrected;

                var ocrText = ocrLabel.Text;

                isLowPlausible = ocrLabel.Plausibility < GuiController.Instance.OcrMinPlausibility;
                isPlausibilityNone = ocrLabel.Plausibility == 0;
				// A plausibility of 87 shows "87%"; -1 or lower shows "-%".
				plausibilityText = ocrLabel.Plausibility > -1 ? ocrLabel.Plausibility.ToString() + "%" : "-%";

				// First match wins: verified, then mistakenly detected, then corrected, then
				// detected text graded by plausibility, then not recognized. A label that is both
				// verified and corrected therefore shows Verified.
				if (ocrLabel.IsVerfied)
				{
					statusText = Strings.Verified;
					icon = Resources.Accept_16x16;
					isVerfied = true;

					backColor = LANNELIO.Colors.GoodGreen.ChangeColorBrightness(0.35f);
				}
				else if(ocrLabel.IsMistakenlyDetected)
				{
					statusText = lblMistakenlyDeteted.Text;
					icon = Core.Properties.Resources.SignYellow_16x16;

					backColor = Color.White;
				}
                else if(ocrLabel.IsCorrected)
                {
                    statusText = Strings.Corrected;
                    icon = Resources.Edit_16x16_dark;

                    backColor = LANNELIO.Colors.GoodGreen.ChangeColorBrightness(0.35f);
                }
				else if(ocrLabel.IsTextDetected)
				{
					// Zero is tested before the low threshold because 0 would also fall below a
					// positive minimum; this order gives it the red tint instead of yellow.
					if(isPlausibilityNone)
					{
						statusText = Strings.Verify;
						icon = Core.Properties.Resources.SignYellow_16x16;

						backColor = LANNELIO.Colors.BadRed.ChangeColorBrightness(0.75f);
					}
					else if(isLowPlausible)
					{
						statusText = Strings.Verify;
						icon = Core.Properties.Resources.SignYellow_16x16;

						backColor = LANNELIO.Colors.MarginalYellow.ChangeColorBrightness(0.75f);
					}
					else
                    {
                        backColor = LANNELIO.Colors.GoodGreen.ChangeColorBrightness(0.75f);
                    }
				}
				else if(ocrLabel.Status == EOcrStatus.NotRecognized)
                {
                    backColor = Colors.BadRed.ChangeColorBrightness(0.3f);
                }

                if(photo!=null)
                { 
                    var imageArea = ocrLabel.AreaOnImage;
					// Worked example with a 300x200 box (aspect 1.5) and a 100x40 area (aspect
					// 2.5): height 40*1.1=44 gives width 66. Because 1.5 < 2.5, the width wins:
					// 110 by 110/1.5≈73.3. The minimums then raise this to 200 by 133.3, which
					// rounds to 200x133.
					var minimumSectionSize = new SizeF(imageArea.Height * 1.1f * (pbPhoto.Width / (float)pbPhoto.Height), imageArea.Height*1.1f);
					if ((pbPhoto.Width/ (float)pbPhoto.Height) < (imageArea.Width / (float)imageArea.Height))
					{
						minimumSectionSize = new SizeF(imageArea.Width * 1.1f, imageArea.Width * 1.1f / ((pbPhoto.Width / (float)pbPhoto.Height)));
					}
					// Each side is raised separately to at least two thirds of the box's side, so
					// a tiny area is not zoomed in too far.
					if(minimumSectionSize.Width < pbPhoto.Width / 1.5f)
                    {
						minimumSectionSize.Width = pbPhoto.Width / 1.5f;
                    }
					if (minimumSectionSize.Height < pbPhoto.Height / 1.5f)
					{
						minimumSectionSize.Height = pbPhoto.Height / 1.5f;
					}
					photo = ocrLabel.GetImageSection(photo, Size.Round(minimumSectionSize));
				}
            }

			// A disabled control overrides the status background with grey and fades the photo,
			// whatever the label's state.
			if(!Enabled)
            {
                backColor = Color.FromArgb(220, 220, 220);
				photo = photo?.MakeTransparent(0.3f);
            }
			// A verified label locks the text; unchecking verify re-enables editing on the next
			// refresh.
			txtText.Enabled = !isVerfied;

            lblPlausibility.Text = plausibilityText;
			lblPlausibility.Visible = !isCorrected;

            lblStatus.Text = statusText;
			pbStatus.Image = icon;
			pbStatus.Visible = icon != null;

			pbPhoto.Image = photo;

			// A mistakenly detected label disables the content and shows the overlay panel with
			// the activate button instead of the photo.
			panelContent.Enabled = !isMistakenlyDetected;
			panelMistakenlyDetected.Visible = isMistakenlyDetected;
			pbPhoto.Visible = !isMistakenlyDetected;

            // Verification is offered only for Unverified, NotRecognized and Verified labels; any
            // other status, such as MistakenlyDetected, leaves the checkbox disabled.
            checkVerfied.Enabled = ocrLabel != null && (ocrLabel.Status == EOcrStatus.Unverified || ocrLabel.Status == EOcrStatus.NotRecognized || ocrLabel.Status == EOcrStatus.Verified);
            checkVerfied.Checked = isVerfied;
            btnDeactivate.Enabled = isTextDetected;

            tableContent.BackColor = panelMistakenlyDetected.BackColor = backColor;

            // Layout is held while the verify checkbox and the reset button swap places, so
            // panelHead lays out once at ResumeLayout(true).
            panelHead.SuspendLayout();

            checkVerfied.SuspendLayout();
            btnResetCorrection.SuspendLayout();
            // On a corrected label the reset button takes the place of the verify checkbox in the
            // same flow panel.
            if (isCorrected)
            { 
                checkVerfied.Visible = false;
                btnResetCorrection.Visible = true;
            }
            else
            { 
                btnResetCorrection.Visible = false;
                checkVerfied.Visible = true;
            }
            checkVerfied.ResumeLayout(false);
            btnResetCorrection.ResumeLayout(false);

            panelHead.ResumeLayout(true);
        }

		protected void ShowOcrCorrectionDlg()
		{
            using (OcrCorrectionDlg correcitonForm = new OcrCorrectionDlg())
            {
                correcitonForm.HeadText = HeadText;
                correcitonForm.OcrLabel = this.OcrLabel;
				correcitonForm.Photo = Photo;
				// Sized to 80% of the main window: a 1000x700 form gives 800x560. The dialog is
				// disposed when the call returns.
				correcitonForm.Size = Size.Round(new SizeF(GuiController.Instance.MainForm.Width * 0.8f, GuiController.Instance.MainForm.Height * 0.8f));
				GuiController.Instance.ShowDialog(correcitonForm);
			}
		}

		/// <summary>
		/// CallerMemberName fills in the calling property's name, so HeadText's setter raises
		/// "HeadText".
		/// </summary>
		protected void RaisePropertyChanged([CallerMemberName] string propertyName = "")
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		private void txtText_Enter(object sender, EventArgs e)
		{
			// Selecting everything on entry lets typing replace the OCR text at once.
			txtText.SelectAll();
		}

		private void txtText_TextChanged(object sender, EventArgs e)
		{
			var ocrLabel = OcrLabel;
			if (ocrLabel != null)
			{
				textChanged = true;

				// If the OCR read "ABC" and the user types "ABD", "ABD" becomes CorrectedText.
				// Typing "ABC" again on a corrected label clears the correction. Matching text on
				// an uncorrected label writes nothing.
				if (txtText.Text != ocrLabel.OcrText)
				{
					ocrLabel.CorrectedText = txtText.Text;
                    UpdateGui();
                }
				else if (ocrLabel.IsCorrected)
				{
					ocrLabel.CorrectedText = null;
					UpdateGui();
				}
			}

			// Re-raises the change as this control's own TextChanged for outside listeners.
			OnTextChanged(e);
		}

		private void txtText_Validating(object sender, CancelEventArgs e)
		{
			OnValidating(e);
		}

		private void txtText_Validated(object sender, EventArgs e)
		{
			// OcrEdited fires on validation after an edit, before the control's own Validated.
			if(textChanged)
			{
                OcrEdited?.Invoke(this, EventArgs.Empty);
			}

			OnValidated(e);
		}

		private void pbPhoto_Paint(object sender, PaintEventArgs e)
		{
			string overlayText = null;
			// No label, or no detected text with an empty area: "not recognized". Detected text
			// with an empty area: "no preview". Otherwise there is no overlay.
			if(OcrLabel == null || (!OcrLabel.IsTextDetected && OcrLabel.AreaOnImage.IsEmpty))
			{

				overlayText = Strings.NotRecognized;
			}
			else if (OcrLabel != null && OcrLabel.IsTextDetected)
			{
				if(OcrLabel.AreaOnImage.IsEmpty)
				{
					overlayText = Strings.NoPreview;
				}
            }
            

			if (!string.IsNullOrEmpty(overlayText))
            {
                var textSize = e.Graphics.MeasureString(overlayText, Font);
                using (Font overlayTextFont = new Font(this.Font, FontStyle.Bold))
			    { 
			        // Centred with the size measured in the regular font, then drawn in a bold
			        // copy that is disposed right after.
			        TextRenderer.DrawText(e.Graphics, overlayText, overlayTextFont, Point.Round(new PointF(pbPhoto.Width/2f -textSize.Width/2f, pbPhoto.Height / 2f - textSize.Height / 2f)), ForeColor);
			    }
            }

            if (pbPhoto.Image != null)
            {
                // The zoom hint sits bottom-left, 3 pixels in, whenever an image is shown,
                // signalling that a click opens the correction dialog.
                e.Graphics.DrawImage(Resources.ZoomIn_32x32_light, 3,pbPhoto.Height - 3 - Resources.ZoomIn_32x32_light.Height);
            }
        }

		private void pbPhoto_Click(object sender, EventArgs e)
		{
            // Only left clicks open the dialog; any exception is passed to FormMessageHandler
            // instead of escaping the click handler.
            if (e is MouseEventArgs m && m.Button == MouseButtons.Left)
            { 
                try
                {
				    ShowOcrCorrectionDlg();
                }
                catch(Exception ex)
                {
                    FormMessageHandler.HandleError(ex);
                }
            }
		}

        private void btnDeactivate_Click(object sender, EventArgs e)
        {
			var ocrLabel = OcrLabel;

			if (ocrLabel != null)
			{
				// There is no UpdateGui call here; the card changes through OnOcrStatusChanged if
				// the label raises StatusChanged.
				ocrLabel.IsMistakenlyDetected = true;
			}
		}

		private void btnActivate_Click(object sender, EventArgs e)
		{
			var ocrLabel = OcrLabel;

			if (ocrLabel != null)
			{
				ocrLabel.IsMistakenlyDetected = false;
			}
		}

		private void checkVerfied_Click(object sender, EventArgs e)
		{
			var ocrLabel = OcrLabel;

			if (ocrLabel != null)
			{
				// For a checkbox, Click arrives after the automatic toggle, so Checked already
				// holds the new state.
				ocrLabel.IsVerfied = checkVerfied.Checked;
			}
		}

		/// <summary>
		/// May run on the thread that changed the label, so the refresh is posted, not awaited.
		/// Both events are forwarded with the label, not this control, as sender.
		/// </summary>
		private void OnOcrStatusChanged(object sender, EventArgs e)
		{
            BeginUpdateGui();

			OcrStatusChanged?.Invoke(sender, e);
            OcrEdited?.Invoke(sender, e);
		}

        private void btnResetCorrection_Click(object sender, EventArgs e)
        {
            btnDeactivate.Focus();
            OcrLabel?.ResetCorrection();
        }

        private void panelHead_BackColorChanged(object sender, EventArgs e)
        {
            // Keeps the status strip's background matching the head panel's.
            panelStatus.BackColor = panelHead.BackColor;
        }

        private void txtText_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape undoes the last edit and clears the undo buffer, so a second Escape passes
            // through. Focus then moves to the control itself. Keys that are not handled are
            // forwarded as this control's own events.
            if (e.KeyCode == Keys.Escape && txtText.CanUndo)
            {
                txtText.Undo();
                txtText.ClearUndo();
                e.Handled = true;

                Focus();
            }

            if (!e.Handled)
                OnKeyDown(e);
        }

        private void txtText_KeyUp(object sender, KeyEventArgs e)
        {
            if (!e.Handled)
                OnKeyUp(e);
        }

        private void txtText_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!e.Handled)
                OnKeyPress(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            // Refreshes so the grey background and faded photo follow the enabled state.
            base.OnEnabledChanged(e);

            UpdateGui();
        }

        public bool IsComboBoxDropDownButtonClicked()
        {
            return txtText.IsComboBoxDropDownButtonClicked();
        }

        public void OpenDropDown()
        {
            txtText.OpenDropDown();
        }

        public override string ToString()
        {
            // For example "Size OCR: ABC".
            return HeadText + " OCR: " + Text;
        }
        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tableContent;
        private System.Windows.Forms.Label lblHeadText;
        private System.Windows.Forms.PictureBox pbPhoto;
        private Tirescan.Forms.AutocompleteTextBox txtText;
        private System.Windows.Forms.Label lblPlausibility;
        private Tirescan.Forms.DropShadowPanel panelContent;
        private System.Windows.Forms.PictureBox pbStatus;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Button btnDeactivate;
        private System.Windows.Forms.TableLayoutPanel panelHead;
        private System.Windows.Forms.Button btnActivate;
        private System.Windows.Forms.CheckBox checkVerfied;
        private System.Windows.Forms.Button btnResetCorrection;
        private System.Windows.Forms.FlowLayoutPanel panelStatus;
        private System.Windows.Forms.Label lblMistakenlyDeteted;
        private System.Windows.Forms.TableLayoutPanel panelMistakenlyDetected;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        protected override void Dispose(bool disposing)
        {
            // Unsubscribes so the label no longer calls into a disposed control.
            if (OcrLabel != null)
            {
                OcrLabel.StatusChanged -= OnOcrStatusChanged;
            }

            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// panelMistakenlyDetected and panelContent both sit directly on the control; UpdateGui
        /// toggles the first's visibility and the second's Enabled state.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OcrLabelBox));
            this.tableContent = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panelStatus = new System.Windows.Forms.FlowLayoutPanel();
            this.lblStatus = new System.Windows.Forms.Label();
            this.pbStatus = new System.Windows.Forms.PictureBox();
            this.lblPlausibility = new System.Windows.Forms.Label();
            this.lblHeadText = new System.Windows.Forms.Label();
            this.panelHead = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.checkVerfied = new System.Windows.Forms.CheckBox();
            this.btnResetCorrection = new System.Windows.Forms.Button();
            this.txtText = new Tirescan.Forms.AutocompleteTextBox();
            this.btnDeactivate = new System.Windows.Forms.Button();
            this.pbPhoto = new System.Windows.Forms.PictureBox();
            this.panelContent = new Tirescan.Forms.DropShadowPanel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.btnActivate = new System.Windows.Forms.Button();
            this.lblMistakenlyDeteted = new System.Windows.Forms.Label();
            this.panelMistakenlyDetected = new System.Windows.Forms.TableLayoutPanel();
            this.tableContent.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panelStatus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbStatus)).BeginInit();
            this.panelHead.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbPhoto)).BeginInit();
            this.panelContent.SuspendLayout();
            this.panelMistakenlyDetected.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableContent
            // 
            resources.ApplyResources(this.tableContent, "tableContent");
            this.tableContent.Controls.Add(this.tableLayoutPanel1, 0, 0);
            this.tableContent.Controls.Add(this.panelHead, 0, 2);
            this.tableContent.Controls.Add(this.pbPhoto, 0, 1);
            this.panelContent.SetEnableShadow(this.tableContent, true);
            this.tableContent.Name = "tableContent";
            this.panelContent.SetShadowWidth(this.tableContent, 3);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.panelStatus, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblHeadText, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panelStatus
            // 
            resources.ApplyResources(this.panelStatus, "panelStatus");
            this.panelStatus.Controls.Add(this.lblStatus);
            this.panelStatus.Controls.Add(this.pbStatus);
            this.panelStatus.Controls.Add(this.lblPlausibility);
            this.panelStatus.Name = "panelStatus";
            // 
            // lblStatus
            // 
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.Name = "lblStatus";
            // 
            // pbStatus
            // 
            resources.ApplyResources(this.pbStatus, "pbStatus");
            this.pbStatus.Image = Tirescan.Gui.Properties.Resources.Corrected_16x16;
            this.pbStatus.Name = "pbStatus";
            this.pbStatus.TabStop = false;
            this.toolTip.SetToolTip(this.pbStatus, resources.GetString("pbStatus.ToolTip"));
            // 
            // lblPlausibility
            // 
            resources.ApplyResources(this.lblPlausibility, "lblPlausibility");
            this.lblPlausibility.Name = "lblPlausibility";
            // 
            // lblHeadText
            // 
            resources.ApplyResources(this.lblHeadText, "lblHeadText");
            this.lblHeadText.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.lblHeadText.Name = "lblHeadText";
            // 
            // panelHead
            // 
            resources.ApplyResources(this.panelHead, "panelHead");
            this.panelHead.Controls.Add(this.flowLayoutPanel1, 1, 0);
            this.panelHead.Controls.Add(this.txtText, 0, 0);
            this.panelHead.Controls.Add(this.btnDeactivate, 2, 0);
            this.panelHead.Name = "panelHead";
            this.panelHead.BackColorChanged += new System.EventHandler(this.panelHead_BackColorChanged);
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.checkVerfied);
            this.flowLayoutPanel1.Controls.Add(this.btnResetCorrection);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // checkVerfied
            // 
            resources.ApplyResources(this.checkVerfied, "checkVerfied");
            this.checkVerfied.Image = Tirescan.Gui.Properties.Resources.Accept_24x24;
            this.checkVerfied.Name = "checkVerfied";
            this.checkVerfied.TabStop = false;
            this.toolTip.SetToolTip(this.checkVerfied, resources.GetString("checkVerfied.ToolTip"));
            this.checkVerfied.UseVisualStyleBackColor = true;
            this.checkVerfied.Click += new System.EventHandler(this.checkVerfied_Click);
            // 
            // btnResetCorrection
            // 
            this.btnResetCorrection.Image = Tirescan.Gui.Properties.Resources.Reload_16x16;
            resources.ApplyResources(this.btnResetCorrection, "btnResetCorrection");
            this.btnResetCorrection.Name = "btnResetCorrection";
            this.btnResetCorrection.TabStop = false;
            this.toolTip.SetToolTip(this.btnResetCorrection, resources.GetString("btnResetCorrection.ToolTip"));
            this.btnResetCorrection.UseVisualStyleBackColor = true;
            this.btnResetCorrection.Click += new System.EventHandler(this.btnResetCorrection_Click);
            // 
            // txtText
            // 
            resources.ApplyResources(this.txtText, "txtText");
            this.txtText.Name = "txtText";
            this.txtText.OpenDropDownBackColor = System.Drawing.SystemColors.Window;
            this.txtText.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtText.ValidateOnEnter = true;
            this.txtText.TextChanged += new System.EventHandler(this.txtText_TextChanged);
            this.txtText.Enter += new System.EventHandler(this.txtText_Enter);
            this.txtText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtText_KeyDown);
            this.txtText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtText_KeyPress);
            this.txtText.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtText_KeyUp);
            this.txtText.Validating += new System.ComponentModel.CancelEventHandler(this.txtText_Validating);
            this.txtText.Validated += new System.EventHandler(this.txtText_Validated);
            // 
            // btnDeactivate
            // 
            this.btnDeactivate.Image = Tirescan.Gui.Properties.Resources.Deactivate_24x24;
            resources.ApplyResources(this.btnDeactivate, "btnDeactivate");
            this.btnDeactivate.Name = "btnDeactivate";
            this.btnDeactivate.TabStop = false;
            this.toolTip.SetToolTip(this.btnDeactivate, resources.GetString("btnDeactivate.ToolTip"));
            this.btnDeactivate.UseVisualStyleBackColor = true;
            this.btnDeactivate.Click += new System.EventHandler(this.btnDeactivate_Click);
            // 
            // pbPhoto
            // 
            this.pbPhoto.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.pbPhoto, "pbPhoto");
            this.pbPhoto.Name = "pbPhoto";
            this.pbPhoto.TabStop = false;
            this.pbPhoto.Click += new System.EventHandler(this.pbPhoto_Click);
            this.pbPhoto.Paint += new System.Windows.Forms.PaintEventHandler(this.pbPhoto_Paint);
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.tableContent);
            resources.ApplyResources(this.panelContent, "panelContent");
            this.panelContent.Name = "panelContent";
            // 
            // btnActivate
            // 
            resources.ApplyResources(this.btnActivate, "btnActivate");
            this.btnActivate.Name = "btnActivate";
            this.btnActivate.TabStop = false;
            this.toolTip.SetToolTip(this.btnActivate, resources.GetString("btnActivate.ToolTip"));
            this.btnActivate.UseVisualStyleBackColor = true;
            this.btnActivate.Click += new System.EventHandler(this.btnActivate_Click);
            // 
            // lblMistakenlyDeteted
            // 
            resources.ApplyResources(this.lblMistakenlyDeteted, "lblMistakenlyDeteted");
            this.lblMistakenlyDeteted.Name = "lblMistakenlyDeteted";
            // 
            // panelMistakenlyDetected
            // 
            resources.ApplyResources(this.panelMistakenlyDetected, "panelMistakenlyDetected");
            this.panelMistakenlyDetected.Controls.Add(this.btnActivate, 0, 1);
            this.panelMistakenlyDetected.Controls.Add(this.lblMistakenlyDeteted, 0, 0);
            this.panelMistakenlyDetected.Name = "panelMistakenlyDetected";
            // 
            // OcrLabelBox
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelMistakenlyDetected);
            this.Controls.Add(this.panelContent);
            this.Name = "OcrLabelBox";
            this.tableContent.ResumeLayout(false);
            this.tableContent.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panelStatus.ResumeLayout(false);
            this.panelStatus.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbStatus)).EndInit();
            this.panelHead.ResumeLayout(false);
            this.panelHead.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbPhoto)).EndInit();
            this.panelContent.ResumeLayout(false);
            this.panelMistakenlyDetected.ResumeLayout(false);
            this.panelMistakenlyDetected.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
