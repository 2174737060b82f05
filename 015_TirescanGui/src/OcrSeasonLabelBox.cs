/*
 * Shows one OCR-detected tire-season label as a card with a season image, Summer/Winter/AllSeason
 * radio buttons, plausibility and status, and a cropped photo preview that opens a correction
 * dialog. Assigning OcrLabel subscribes to the label's StatusChanged event. Status changes, text
 * edits and the season's own setup all run through UpdateControlsBySeason, which sets the radio
 * buttons and season image and then calls UpdateGui. UpdateGui rebuilds colors, visibility and the
 * preview from the label's current state. The button and checkbox handlers only write into the
 * OcrLabel and leave the redraw to OnOcrStatusChanged, while the season radios go through the Text
 * setter, which redraws directly.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using LANNELIO;


using Tirescan.Core;

using Tirescan.Data;

using Tirescan.Forms;

using Tirescan.Gui.Properties;

using Tirescan.Ocr;

using Resources = Tirescan.Forms.Properties.Resources;
using ScanResources = Tirescan.Core.Properties.Resources; 

#endregion Using directives


namespace Tirescan.Gui
{
    public partial class OcrSeasonLabelBox : UserControl, IOcrLabelBox, INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Cached once in the constructor so OnLoad can skip building the preview while the control
        /// is hosted by the designer.
        /// </summary>
        private bool isDesignMode;
        /// <summary>
        /// Backing field of OcrLabel; the control subscribes to its StatusChanged event while it is
        /// assigned.
        /// </summary>
        private OcrLabel _ocrLabel;
        /// <summary>
        /// Full photo; UpdateGui crops it to the label's area before showing it, so pbPhoto never
        /// holds this image itself.
        /// </summary>
        private Image _photo;

        #endregion Fields


        #region Events

        /// <summary>
        /// Raised only by HeadText when its text actually changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Forwarded from the label's StatusChanged with the label as sender, not this control.
        /// </summary>
        public event EventHandler OcrStatusChanged;

        /// <summary>
        /// Raised after a radio button changes the season and on every label status change, so
        /// listeners may get it twice for one user edit.
        /// </summary>
        public event EventHandler OcrEdited;

        #endregion Events


        #region Constructors
        public OcrSeasonLabelBox()
        {
            // Builds the child controls first, because the status label cleared below is created
            // there.
            InitializeComponent();

            // The result is computed once here and never refreshed later.
            isDesignMode = this.IsDesignMode(true);
            lblStatus.Text = string.Empty;
        }

        #endregion Constructors


        #region Eigenschaften

        [DefaultValue(null)]
        public OcrLabel OcrLabel
        {
            get { return _ocrLabel; }
            set
            {
                // Unsubscribes from the previous label before replacing it, so a label that is
                // swapped out no longer drives this control.
                if (OcrLabel != null)
                    OcrLabel.StatusChanged -= OnOcrStatusChanged;

                _ocrLabel = value;

                if (value != null)
                {
                    // The conversion result is not stored; assignment continues the same way for
                    // every label type.
                    if (value.Type == EOcrLabelType.Season)
                        TireMapOcrResult.ConvertOcrSeasonToTireSeason(value.Text);

                    value.StatusChanged += OnOcrStatusChanged;
                }
                // Runs for null as well, which clears the radios and draws the placeholder "?"
                // image.
                UpdateControlsBySeason();
            }
        }
        [DefaultValue("HEAD TEXT"), Localizable(true)]
        public string HeadText
        {
            get { return lblHeadText.Text; }
            [param: AllowNull]
            set
            {
                // Equal text causes neither an assignment nor a PropertyChanged notification.
                if (value != HeadText)
                {
                    lblHeadText.Text = value;
                    RaisePropertyChanged(nameof(HeadText));
                }
            }
        }
        [DefaultValue("")]
        public string Text
        {
            // Reads straight from the label, so with no label assigned the text is always empty.
            get { return OcrLabel?.Text ?? string.Empty; }
            [param: AllowNull]
            set
            {
                // With no label assigned the assignment is dropped silently, because there is
                // nowhere to store the value.
                if (value != Text &&
                    OcrLabel != null)
                {
                    // Stores the value as a correction rather than replacing the detected text,
                    // then redraws radios and image from the new Text.
                    OcrLabel.CorrectedText = value;
                    UpdateControlsBySeason();
                }
            }
        }
        public Image Photo
        {
            get { return _photo; }
            set
            {
                _photo = value;
                // Changing the photo reruns the whole preview crop.
                UpdateGui();
            }
        }
        [DefaultValue(EOcrStatus.Unknown)]
        public EOcrStatus Status => OcrLabel?.Status ?? EOcrStatus.Unknown;
        public bool HasValidStatus => OcrLabel?.HasValidStatus ?? false;
        #endregion Eigenschaften

        #region Methoden

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);


            // Skips the preview, which needs real labels and GuiController, while in the designer.
            if (isDesignMode)
                return;

            UpdateGui();
        }

        /// <summary>
        /// Non-blocking variant: from a worker thread it only queues the update on the UI thread
        /// and returns at once.
        /// </summary>
        public void BeginUpdateGui()
        {
            // if the method is called from another thread, we have to make use of "invoke".
            if (InvokeRequired)
            {
                // invoke this same method again on the UI thread
                BeginInvoke(new MethodInvoker(BeginUpdateGui));
                return;
            }
            UpdateGui();
        }

        public void UpdateGui()
        {
            // if the method is called from another thread, we have to make use of "invoke".
            if (InvokeRequired)
            {
                // invoke this same method again on the UI thread
                Invoke(new MethodInvoker(UpdateGui));
                return;
            }

            // The label and photo are read once into locals, and every display value is computed
            // before any control is touched.
            OcrLabel label = OcrLabel;
            Image img = Photo;
            string lblPlausibilityText = "-%";
            bool lowPlausibility = false;
            bool zeroPlausibility = false;
            Image pbStatusImg = null;
            string lblStatusText = "";
            bool wasNotIdentified = false;
            bool deactivated = false;
            bool corrected = false;
            bool verfified = false;
            Color back = Color.White;
            bool isAllweather = false;

            if (label != null)
            {
                bool isTextDetected = label.IsTextDetected;
                wasNotIdentified = label.IsMistakenlyDetected;
                corrected = label.IsCorrected;
                string text = label.Text;
                // A plausibility of -1 means none is available, so it never counts as low.
                // Example: with OcrMinPlausibility 60, a value of 42 is low and is shown as "42%".
                lowPlausibility = label.Plausibility > -1 && label.Plausibility < GuiController.Instance.OcrMinPlausibility;
                zeroPlausibility = label.Plausibility == 0;
                lblPlausibilityText = label.Plausibility > -1 ? label.Plausibility.ToString() + "%" : "-%";
                isAllweather = label.Text == "WinterSuitable";

                // Status is chosen by priority: verified, then mistakenly detected, then
                // corrected, then detected text graded by WinterSuitable, zero plausibility, low
                // plausibility or good.
                if (label.IsVerfied)
                {
                    lblStatusText = Strings.Verified;
                    pbStatusImg = Properties.Resources.Accept_16x16;
                    verfified = true;
                    back = LANNELIO.Colors.ChangeColorBrightness(LANNELIO.Colors.GoodGreen, 0.35f);
                }
                else if (label.IsMistakenlyDetected)
                {
                    // Reuses the designer label's localized text, so the status line matches the
                    // text of the mistakenly-detected panel.
                    lblStatusText = lblMistakenlyDeteted.Text;
                    pbStatusImg = ScanResources.SignYellow_16x16;
                    back = Color.White;
                }
                else if (label.IsCorrected)
                {
                    lblStatusText = Strings.Corrected;
                    pbStatusImg = Properties.Resources.Edit_16x16_dark;
                    back = LANNELIO.Colors.ChangeColorBrightness(LANNELIO.Colors.GoodGreen, 0.35f);
                }
                else if (label.IsTextDetected)
                {
                    if (label.Text == "WinterSuitable")
                    {
                        lblStatusText = Strings.Verify;
                        pbStatusImg = ScanResources.SignYellow_16x16;
                        back = LANNELIO.Colors.ChangeColorBrightness(LANNELIO.Colors.InfoBlue, 0.5f);
                    }
                    else if (zeroPlausibility)
                    {
                        lblStatusText = Strings.Verify;
                        pbStatusImg = ScanResources.SignYellow_16x16;
                        back = LANNELIO.Colors.ChangeColorBrightness(LANNELIO.Colors.BadRed, 0.75f);
                    }
                    else if (lowPlausibility)
                    {
                        lblStatusText = Strings.Verify;
                        pbStatusImg = ScanResources.SignYellow_16x16;
                        back = LANNELIO.Colors.ChangeColorBrightness(LANNELIO.Colors.MarginalYellow, 0.75f);
                    }
                    else
                    {
                        back = LANNELIO.Colors.ChangeColorBrightness(LANNELIO.Colors.GoodGreen, 0.75f);
                    }
                }

                if (img != null)
                {
                    // Worked example: a 300x150 pbPhoto gives wRatio 2. An area of 100x80 has
                    // ratio 1.25, which is smaller, so the size is fitted to the height with a 10%
                    // margin: 176x88.
                    Rectangle area = label.AreaOnImage;
                    SizeF previewSize;
                    var wRatio = (float)pbPhoto.Width / pbPhoto.Height;
                    if (wRatio > (float)area.Width / (float)area.Height)
                        previewSize = new SizeF(area.Height * 1.1f * wRatio, area.Height * 1.1f);
                    else
                        previewSize = new SizeF(area.Width * 1.1f, area.Width * 1.1f / wRatio);

                    // Enforces a minimum crop of two thirds of the box in each direction, which
                    // limits zoom on small areas. In the example, 176x88 grows to 200x100.
                    if (previewSize.Width < pbPhoto.Width / 1.5f)
                        previewSize.Width = pbPhoto.Width / 1.5f;

                    if (previewSize.Height < pbPhoto.Height / 1.5f)
                        previewSize.Height = pbPhoto.Height / 1.5f;

                    img = label.GetImageSection(img, Size.Round(previewSize));
                }
            }

            // A disabled control is grayed out whatever its status, and its preview is passed
            // through MakeTransparent(0.5f).
            if (!Enabled)
            {
                back = Color.FromArgb(220, 220, 220);
                img = img?.MakeTransparent(0.5f);
            }

            // A verified season is locked; the user has to uncheck Verified before choosing
            // another season.
            radioSummer.Enabled = !verfified;
            radioWinter.Enabled = !verfified;
            radioAllseason.Enabled = !verfified;
            lblPlausibility.Text = lblPlausibilityText;
            lblPlausibility.Visible = !corrected;
            lblStatus.Text = lblStatusText;
            pbStatus.Image = pbStatusImg;
            pbStatus.Visible = pbStatusImg != null;
            pbPhoto.Image = img;
            // A label marked as mistakenly detected hides the content and the preview and shows
            // the panel holding the Activate button instead.
            panelContent.Enabled = !wasNotIdentified;
            panelMistakenlyDetected.Visible = wasNotIdentified;
            pbPhoto.Visible = !wasNotIdentified;
            // Verification can only be changed in these three statuses; it is disabled for any
            // other status and when no label is assigned.
            checkVerfied.Enabled = label != null && (label.Status == EOcrStatus.DetectedUnchecked || label.Status == EOcrStatus.Missing || label.Status == EOcrStatus.DetectedVerficationNedded);
            checkVerfied.Checked = verfified;

            // The background is shared by both panels, so switching between them keeps the same
            // color.
            tableContent.BackColor = panelMistakenlyDetected.BackColor = back;

            // WinterSuitable highlights the two seasons the user has to choose between, Winter and
            // AllSeason.
            if (isAllweather && label != null && !label.IsMistakenlyDetected)
            {
                radioWinter.ForeColor = Color.White;
                radioAllseason.ForeColor = Color.White;
                radioWinter.BackColor = LANNELIO.Colors.InfoBlue;
                radioAllseason.BackColor = LANNELIO.Colors.InfoBlue;
            }
            else
            {
                radioWinter.ForeColor = Color.Empty;
                radioAllseason.ForeColor = Color.Empty;
                radioWinter.BackColor = Color.Empty;
                radioAllseason.BackColor = Color.Empty;
            }

            // Layout is suspended so that swapping the visibility of the verify checkbox and the
            // reset button causes only one relayout of the header.
            panelHead.SuspendLayout();
            checkVerfied.SuspendLayout();
            btnResetCorrection.SuspendLayout();
            // A correction shows the reset button instead of the verify box. WinterSuitable shows
            // neither, because no season has been chosen yet to verify.
            if (corrected)
            {
                checkVerfied.Visible = false;
                btnResetCorrection.Visible = true;
            }
            else
            {
                if (isAllweather)
                {
                    checkVerfied.Visible = false;
                    btnResetCorrection.Visible = false;
                }
                else
                {
                    btnResetCorrection.Visible = false;
                    checkVerfied.Visible = true;
                }
            }
            checkVerfied.ResumeLayout(false);
            btnResetCorrection.ResumeLayout(false);
            panelHead.ResumeLayout(true);
        }

        public string GetOcrSeasonStringByTireSeason(ETireSeasons season)
        {
            return TireMapOcrResult.ConvertTireSeasonToOcrSeason(season);
        }

        public ETireSeasons GetSeason()
        {
            // Trims the text before converting, so stray whitespace from OCR or correction does
            // not affect the mapping.
            return GetTireSeasonByOcrSeasonString(Text.Trim());
        }

        public static ETireSeasons GetTireSeasonByOcrSeasonString(string ocrSeasonName)
        {
            return TireMapOcrResult.ConvertOcrSeasonToTireSeason(ocrSeasonName);
        }

        public void SetTextWithTireSeason(ETireSeasons season)
        {
            // Goes through the Text setter, so it stores a correction and has no effect while no
            // label is assigned.
            Text = GetOcrSeasonStringByTireSeason(season);
        }

        #region GUI helper methods
        protected void ShowOcrCorrectionDlg()
        {
            using (var dlg = new OcrCorrectionDlg())
            {
                dlg.HeadText = HeadText;
                dlg.OcrLabel = OcrLabel;
                dlg.Photo = Photo;
                // Sizes the dialog at 80% of the main form in each direction; a 1280x800 main form
                // gives a 1024x640 dialog.
                dlg.Size = Size.Round(new SizeF(GuiController.Instance.MainForm.Width * 0.8f, GuiController.Instance.MainForm.Height * 0.8f));
                // The dialog is disposed when this block ends, so the shared label and photo must
                // not depend on it afterwards.
                GuiController.Instance.ShowDialog(dlg);
            }
        }
        #endregion GUI helper methods

        #region INotifyPropertyChanged Members

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = "")
        {
            // CallerMemberName fills in the name of the calling property when none is passed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion INotifyPropertyChanged Members

        #region internal helper methods
        protected void UpdateControlsBySeason()
        {
            // Marshals itself to the UI thread synchronously, like UpdateGui.
            if (InvokeRequired)
            {
                Invoke(UpdateControlsBySeason);
                return;
            }

            Image img = null;

            // Setting a radio button here raises SeasonButtons_CheckedChanged. That handler
            // compares the result with the label text, so mirroring the current season does not
            // write a correction.
            switch (Text)
            {
                case "Summer":
                    radioSummer.Checked = true;
                    img = Resources.Season_Summer_48x48_color;
                    break;
                case "Winter":
                    radioWinter.Checked = true;
                    img = Resources.Season_Winter_48x48_color;
                    break;
                case "AllSeason":
                    radioAllseason.Checked = true;
                    img = Resources.Season_Allweather_48x48_color;
                    break;
                case "WinterSuitable":
                    // No radio button is checked, because the user still has to decide between
                    // Winter and AllSeason. The winter image gets a white "?" drawn over it.
                    radioSummer.Checked = radioWinter.Checked = radioAllseason.Checked = false;
                    img = Resources.Season_Winter_48x48_color;
                    using (Graphics g = Graphics.FromImage(img))
                    {
                        g.TextRenderingHint = TextRenderingHint.AntiAlias;

                        using (Font f = new Font("Segoe UI", 45, FontStyle.Bold))
                        {
                            g.DrawString("?", f, Brushes.White, pbSeasonImg.ClientRectangle,
                            new StringFormat()
                            {
                                Alignment = StringAlignment.Center,
                                LineAlignment = StringAlignment.Center
                            });
                        }

                        break;
                    }
                default:
                    radioSummer.Checked = radioWinter.Checked = radioAllseason.Checked = false;
                    // Any unknown or empty text gets a new blank bitmap the size of pbSeasonImg
                    // with a "?" in the control's ForeColor. The font is 75% of the box height,
                    // for example 36 for a box 48 pixels high.
                    img = new Bitmap(pbSeasonImg.Width, pbSeasonImg.Height);
                    using (Graphics g = Graphics.FromImage(img))
                    {
                        g.TextRenderingHint = TextRenderingHint.AntiAlias;

                        using (Font f = new Font("Segoe UI", (int)(pbSeasonImg.Height * 0.75f), FontStyle.Bold))
                        using (Brush b = new SolidBrush(ForeColor))
                        {
                            g.DrawString("?", f, b, pbSeasonImg.ClientRectangle,
                                new StringFormat()
                                {
                                    Alignment = StringAlignment.Center,
                                    LineAlignment = StringAlignment.Center
                                });
                        }

                        break;
                    }
            }

            pbSeasonImg.Image = img;

            // Always finishes with a full UpdateGui, so any season change also refreshes colors
            // and status.
            UpdateGui();
        }
        #endregion internal helper methods
        #endregion Methoden

        #region Ereignishandler

        private void SeasonButtons_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // This handler fires for the button being unchecked as well as the one being
                // checked. The comparison with the label text turns the pair into at most one
                // edit.
                bool wasChanged = false;
                var label = OcrLabel;
                if (label != null)
                {
                    string season;
                    if (radioSummer.Checked)
                        season = "Summer";
                    else if (radioWinter.Checked)
                        season = "Winter";
                    else if (radioAllseason.Checked)
                        season = "AllSeason";
                    else if (label.Text == "WinterSuitable")
                        season = "WinterSuitable";
                    else
                        season = string.Empty;

                    if (season != label.Text)
                    {
                        wasChanged = true;
                        // Goes through the Text setter, which stores a correction and redraws the
                        // radios. That raises this handler again, but the season then matches and
                        // nothing more is written.
                        Text = season;
                    }
                }

                if (wasChanged)
                    OcrEdited?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                // Exceptions from the edit are logged, not shown, so a failed season change leaves
                // the display as it was.
                ex.Log();
            }
        }
        private void pbPhoto_Paint(object sender, PaintEventArgs e)
        {
            string msg = null;
            var l = OcrLabel;
            // Messages by priority: Summer uncorrected (assumed because no feature was found),
            // WinterSuitable uncorrected, nothing detected, no plausibility, and detected with an
            // empty area (no preview).
            if (l != null && !l.IsCorrected &&
                l.Text == "Summer")
            {
                msg = Strings.NoFeatureRecognized + Environment.NewLine + Strings.SummerAdopted;
            }
            else if (l != null && !l.IsCorrected &&
                l.Text == "WinterSuitable")
            {
                msg = $"{Strings.WinterSuitableRecognized}. {Core.Properties.Strings.Winter}? {Core.Properties.Strings.AllSeason}?";
            }
            else if (l == null || !l.IsTextDetected)
            {
                msg = Strings.NoFeatureRecognized;
            }
            else if (l != null && l.IsTextDetected && l.Plausibility == -1)
            {
                msg = Strings.NoFeatureRecognized;
            }
            else if (l != null && l.IsTextDetected)
            {
                if (l.AreaOnImage.IsEmpty)
                {
                    msg = Strings.NoPreview;
                }
            }

            if (!string.IsNullOrEmpty(msg))
            {
                // The measured size is not used below.
                SizeF mesageSize = e.Graphics.MeasureString(msg, Font);
                e.Graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                e.Graphics.CompositingQuality = CompositingQuality.HighQuality;
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

                using (var font = new Font(Font, FontStyle.Bold))
                {
                    // Over a preview the message gets a translucent white background to stay
                    // readable. Without an image it is simply centered with TextRenderer.
                    if (pbPhoto.Image != null)
                    {
                        using (var brush = new SolidBrush(ForeColor))
                        using (var brushBack = new SolidBrush(Color.FromArgb(100, Color.White)))
                            e.Graphics.DrawStringWithBackground(msg, font, brush, brushBack,
                                (int)(pbPhoto.Width / 2f), 0, 3, true, new Rectangle(0, 3, pbPhoto.Width, pbPhoto.Height),
                                new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center });
                    }
                    else
                        TextRenderer.DrawText(e.Graphics, msg, font, pbPhoto.ClientRectangle, ForeColor,
                            TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                }
            }

            // The zoom icon sits 3 pixels from the lower left corner and is drawn only when a
            // preview exists, which shows that clicking opens the dialog.
            if (pbPhoto.Image != null)
                e.Graphics.DrawImage(Properties.Resources.ZoomIn_32x32_light, 3, pbPhoto.Height - 3 - Properties.Resources.ZoomIn_32x32_light.Height);
        }
        private void pbPhoto_Click(object sender, EventArgs e)
        {
            // Only left mouse clicks open the correction dialog; other buttons and non-mouse
            // clicks are ignored.
            var mE = e as MouseEventArgs;
            if (mE != null &&
                mE.Button == MouseButtons.Left)
            {
                try
                {
                    ShowOcrCorrectionDlg();
                }
                catch (Exception ex)
                {
                    FormMessageHandler.HandleError(ex, "", MessageBoxButtons.OK, MessageBoxIcon.Error, null);
                }
            }
        }
        private void btnDeactivate_Click(object sender, EventArgs e)
        {
            var label = OcrLabel;
            if (label != null)
                label.IsMistakenlyDetected = true;
        }
        private void btnActivate_Click(object sender, EventArgs e)
        {
            var label = OcrLabel;
            if (label != null)
                label.IsMistakenlyDetected = false;
        }

        private void checkVerfied_Click(object sender, EventArgs e)
        {
            var label = OcrLabel;
            if (label != null)
            {
                // Click is handled after the checkbox has toggled, so Checked already holds the
                // new state.
                label.IsVerfied = checkVerfied.Checked;
            }
        }

        private void OnOcrStatusChanged(object sender, EventArgs e)
        {
            try
            {
                // Redraws first, so subscribers see an up-to-date control when they are notified.
                UpdateControlsBySeason();

                OcrStatusChanged?.Invoke(sender, e);

                OcrEdited?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                // Errors are shown to the user here, not only logged as in
                // SeasonButtons_CheckedChanged.
                FormMessageHandler.HandleError(ex, "", MessageBoxButtons.OK, MessageBoxIcon.Error, null);
            }
        }

        private void btnResetCorrection_Click(object sender, EventArgs e)
        {
            // Does nothing without a label. The redraw follows through StatusChanged, not from
            // this handler.
            OcrLabel?.ResetCorrection();
        }

        #endregion Ereignishandler

        private void panelHead_BackColorChanged(object sender, EventArgs e)
        {
            // Keeps the status strip the same color as the header.
            panelStatus.BackColor = panelHead.BackColor;
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            // Reruns UpdateGui so the gray disabled look is applied or removed at once.
            UpdateGui();
        }

        public override string ToString()
        {
            // Example: HeadText "Season" with Text "Winter" gives "Season OCR: Winter".
            return HeadText + " OCR: " + Text;
        }
    }
}
