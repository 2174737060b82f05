/*
 * Shows a photo in a zoomable image box with the OCR label's area outlined and lets the user edit
 * the recognized text, writing it to the label's CorrectedText on OK. Setting OcrLabel fills the
 * text box and reloads the image from Photo, so Photo should be set first or OnLoad picks it up
 * later. OnLoad sets a zoom at which the image height fills the box and scrolls the label area
 * towards the centre. Zoom levels are rebuilt on every resize, and the zoom buttons are disabled
 * at the ends of that list.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cyotek.Windows.Forms;
using LANNELIO;
using Tirescan.Extension;
using Tirescan.Ocr;
using Tirescan.Gui.Properties;

namespace Tirescan.Gui
{
    public partial class OcrCorrectionDlg : DefaultDialogButtonForm
    {
        /// <summary>
        /// Zoom levels the image box had at construction. UpdateZoomLevels filters this list rather
        /// than the trimmed one, so levels dropped while the box is small come back when it grows.
        /// </summary>
        private ZoomLevelCollection defaultZoomLevels;

        private OcrLabel _ocrLabel;

        public OcrLabel OcrLabel
        {
            get { return _ocrLabel; }
            set
            {
                // The text box is filled first, then the image is reassigned from Photo and the
                // zoom levels are rebuilt for it.
                _ocrLabel = value;
                UpdateAllElements();
                UpdateOverallView();
            }
        }

        public string HeadText
        {
            get { return lblHeadText.Text; }
            set { lblHeadText.Text = value; }
        }

        public Image Photo { get; set; }

        /// <summary>
        /// Divisor applied to AreaOnImage before the outline is drawn; at 1 the area is used
        /// unchanged.
        /// </summary>
        private float imageScale = 1f;

        public OcrCorrectionDlg()
        {
            InitializeComponent();

            dropShadowPanel1.SetEnableShadow(pbImage, true);
            pbImage.AlwaysShowHScroll = true;
            // Captured before any image is set, so it holds the box's own levels.
            defaultZoomLevels = pbImage.ZoomLevels;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            
            UpdateOverallView();
            ZoomToOcr();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            txtOcrText.Focus();
            txtOcrText.SelectAll();
        }

        protected override void OnOkPressed()
        {
            if(OcrLabel != null)
            {
                OcrLabel.CorrectedText = txtOcrText.Text;
            }
            base.OnOkPressed();
        }

        public void ZoomToOcr()
        {
            if (pbImage.Image == null)
                return;

            // Floor keeps the image within the height left above the horizontal scroll bar: a 600
            // px box minus a 17 px bar over a 1166 px image gives 583/1166*100 = 50%.
            int zoom = (int)Math.Floor((float)(pbImage.Height - SystemInformation.HorizontalScrollBarHeight) / pbImage.Image.Height * 100);

            pbImage.Zoom = zoom;

            var ocrLabel = OcrLabel;
            if (ocrLabel != null)
            {
                if (!ocrLabel.AreaOnImage.IsEmpty)
                {
                    var ocrLabelAreaOnImage = pbImage.GetControlFromImageRectangle(ocrLabel.AreaOnImage);
                    // Puts the label's centre at the box's centre: with the label at x 900, width
                    // 200, in an 800 px box, 900 - 400 + 100 = 600; vertical scroll goes to 0.
                    var offsetX = ocrLabelAreaOnImage.X
                                    - pbImage.Width / 2f
                                    + ocrLabelAreaOnImage.Width / 2;
                    
                    pbImage.ScrollTo((int)offsetX, 0);
                }
            }
        }

        public void UpdateAllElements()
        {
            try
            {
                var ocrLabel = OcrLabel;
                if (ocrLabel != null)
                {
                    // Shows Text, not OcrText; the reset button switches to OcrText. Errors are
                    // shown in a message box instead of being thrown to the setter's caller.
                    txtOcrText.Text = ocrLabel.Text;
                }
                pbImage.Invalidate();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        private void UpdateOverallView()
        {
            pbImage.Image = Photo;

            UpdateZoomLevels();
        }

        private void UpdateZoomLevels()
        {
            if (pbImage.Image == null)
                return;

            // For a 783x583 usable area and a 3000x1000 image, width gives 26 and height 58; the
            // smaller, 26, fits the whole image.
            int widthForConstraint = (int)Math.Floor((float)(pbImage.Width - SystemInformation.VerticalScrollBarWidth) / pbImage.Image.Width * 100);
            int heightForConstraint = (int)Math.Floor((float)(pbImage.Height - SystemInformation.HorizontalScrollBarHeight) / pbImage.Image.Height * 100);

            int zoomFitToWindow = Math.Min(widthForConstraint, heightForConstraint);

            // The fit level comes first, followed by each default level above it, so zooming out
            // stops at the fitted view.
            var zoomLevels = new ZoomLevelCollection();
            zoomLevels.Add(zoomFitToWindow);
            foreach (var zoomLevel in defaultZoomLevels)
            {
                if (zoomLevel > zoomFitToWindow)
                {
                    zoomLevels.Add(zoomLevel);
                }
            }
            pbImage.ZoomLevels = zoomLevels;
            // Raises the current zoom when it is below the new smallest level.
            if (pbImage.Zoom < zoomFitToWindow)
                pbImage.Zoom = zoomFitToWindow;
        }

        private void btnMoveLeft_Click(object sender, EventArgs e)
        {
            // Scrolls by 30% of the box width, 240 px for an 800 px box, keeping the vertical
            // position.
            pbImage.ScrollTo((int)(pbImage.HorizontalScroll.Value - (pbImage.Width * 0.3)),
                pbImage.VerticalScroll.Value);
        }

        private void btnMoveRight_Click(object sender, EventArgs e)
        {
            pbImage.ScrollTo((int)(pbImage.HorizontalScroll.Value + (pbImage.Width * 0.3)),
                pbImage.VerticalScroll.Value);
        }

        private void pbOverallView_Paint(object sender, PaintEventArgs e)
        {
            var ocrLabel = OcrLabel;
            // Nothing is drawn when there is no label, its plausibility equals FAILURE, or its
            // area is empty.
            if (ocrLabel != null && ocrLabel.Plausibility != OcrLabel.FAILURE)
            {
                if (!ocrLabel.AreaOnImage.IsEmpty)
                {
                    Color color = Color.Gold;

                    RectangleF rectOnImage = new RectangleF(
                        ocrLabel.AreaOnImage.X / imageScale,
                        ocrLabel.AreaOnImage.Y / imageScale,
                        ocrLabel.AreaOnImage.Width / imageScale,
                        ocrLabel.AreaOnImage.Height / imageScale
                        );
                    var ocrLabelAreaOnImage = pbImage.GetControlFromImageRectangle(rectOnImage);
                    var textPos = ocrLabelAreaOnImage.GetBottomLeft();
                    // The percentage line sits one form-font height below the OCR text, which
                    // starts at the outline's bottom left corner.
                    var secondPos = textPos + new Size(0, Font.Height);

                    // The shadow outline is shifted 1 px right and down and drawn before the gold
                    // outline, so the gold one lies on top.
                    var offsetRect = Rectangle.Round(ocrLabelAreaOnImage);
                    offsetRect.Offset(new Point(1, 1));
                    Color shadowColor = Color.FromArgb(180, Color.Black);

                    using (Pen shadow = new Pen(shadowColor))
                    {
                        e.Graphics.DrawRectangle(shadow, offsetRect);
                    }
                    using (Pen pen = new Pen(color))
                    {
                        e.Graphics.DrawRectangle(pen, Rectangle.Round(ocrLabelAreaOnImage));
                    }
                    using (var font = new Font(Font.FontFamily, 12))
                    {
                        RenderDropshadowText(e.Graphics, OcrLabel?.OcrText, font, color, shadowColor, textPos, 1);
                        RenderDropshadowText(e.Graphics, $"{OcrLabel?.Plausibility}%", font, color, shadowColor, secondPos, 1);
                    }
                }
            }
        }

        private void btnResetAutomaticDetection_Click(object sender, EventArgs e)
        {
            var ocrLabel = OcrLabel;
            if (ocrLabel != null)
            {
                // The text box shows the automatically detected text again; the label itself is
                // only changed on OK.
                txtOcrText.Text = ocrLabel.OcrText;
                pbImage.Invalidate();
            }
        }

        private void txtOcrText_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                // A carriage return in the text box presses OK, which runs OnOkPressed and stores
                // the text.
                btnOk.PerformClick();
            }
        }

        private void pbImage_SizeChanged(object sender, EventArgs e)
        {
            // Keeps the fit level matching the new size.
            UpdateZoomLevels();
        }


        protected static void RenderDropshadowText(
            Graphics graphics,
            string text,
            Font font,
            Color foreground,
            Color shadow,
            PointF location,
            int distance = 1)
        {
            // d runs 1 then 0: the shadow is drawn offset by distance first, then the foreground
            // at the given location over it; an empty colour is skipped.
            for (int d = 1; d >= 0; d--)
            {
                Color color = d < 1 ? foreground : shadow;
                var pos = new PointF()
                {
                    X = location.X + (d * distance),
                    Y = location.Y + (d * distance),
                };
                if (!color.IsEmpty)
                {
                    TextRenderer.DrawText(graphics, text, font, Point.Round(pos), color);
                }
            }
        }

        private void btnZoomIn_Click(object sender, EventArgs e)
        {
            pbImage.ZoomIn();
        }

        private void btnZoomOut_Click(object sender, EventArgs e)
        {
            pbImage.ZoomOut();
        }

        private void pbImage_ZoomChanged(object sender, EventArgs e)
        {
            // Compares against the last and first entries of the rebuilt list to disable the
            // button that can go no further.
            btnZoomIn.Enabled = (pbImage.Zoom != pbImage.ZoomLevels.Last());
            btnZoomOut.Enabled = (pbImage.Zoom != pbImage.ZoomLevels.First());
        }
    }
}
