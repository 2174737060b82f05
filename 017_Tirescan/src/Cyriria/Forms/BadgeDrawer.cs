using System.ComponentModel;
using LANNELIO;

namespace Tirescan.Forms
{
    /// <summary>
    /// Holds the look of one badge and paints it; Text and Area are set per draw by the caller.
    /// </summary>
    public class BadgeDrawer
    {
        /// <summary>
        /// The font used to draw the text.
        /// </summary>
        [DefaultValue(typeof(Font), "Segoe UI, 9pt")]
        public Font Font { get; set; } = new Font("Segoe UI", 9f);

        /// <summary>
        /// Background color of the badge area.
        /// </summary>
        [DefaultValue(typeof(Color), "White")]
        public Color BackColor { get; set; } = Color.White;

        /// <summary>
        /// Border and message text color.
        /// </summary>
        [DefaultValue(typeof(Color), "64, 64, 64")]
        public Color ForeColor { get; set; } = Color.FromArgb(64, 64, 64);

        /// <summary>
        /// The text to display. Shorter text tends to be better for
        /// small badge sizes. For instance 'X.XX', 'XX.X', or emojis
        /// like '✅, 🔒, ⭐, or 🔴'
        /// </summary>
        [DefaultValue(null)]
        public string? Text { get; set; }

        [DefaultValue(typeof(Rectangle), "0, 0, 20, 20")]
        public Rectangle Area { get; set; }

        /// <summary>
        /// Badge Corner Radius. If this component is not the
        /// standard small size, the radius may need to be adjusted
        /// or not specified to allow auto-detection.
        /// </summary>
        [DefaultValue(-1)]
        public int CornerRadius { get; set; } = -1;

        /// <summary>
        /// Automatically scale the font to fit the badge area.
        /// </summary>
        [DefaultValue(true)]
        public bool AutoSizeFont { get; set; } = true;

        public void DrawBadge(Graphics graphics)
        {
            var text = Text;
            var font = Font;
            var color = ForeColor;
            var backColor = BackColor;
            var area = Area;

            graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            // Half pixel offset together with antialiasing keeps the one-pixel border and ellipse
            // edges from looking blurred at small sizes.
            graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            // A transparent back color skips both the fill and the border, leaving only the text.
            if (backColor != Color.Transparent)
            {
                using var backBrush = new SolidBrush(backColor);
                using var pen = new Pen(Color.FromArgb(100, Color.Black));

                // Draw rounded rectangle.
                graphics.FillEllipse(backBrush, area);
                {
                    var rect = area;
                    // A radius of -1 or less means draw an ellipse inside the area; zero or more
                    // draws a rounded rectangle with that radius.
                    if (this.CornerRadius > -1)
                    {
                        graphics.FillRoundedRectangle(backBrush, rect, CornerRadius);
                        graphics.DrawRoundedRectangle(pen, rect, this.CornerRadius);
                    }
                    else
                    {
                        graphics.FillEllipse(backBrush, area);
                        graphics.DrawEllipse(pen, rect);
                    }
                }
            }

            // Null or empty text skips the font fitting step, since there is nothing to measure.
            Font? newFont = null;
            if (this.AutoSizeFont && !string.IsNullOrEmpty(text))
            {
                var area2 = area;
                newFont = text.GetFontSizeToFitRect(graphics, area2, font);
                if (newFont.Size < font.Size)
                {
                    // Only shrink the font, never enlarge it.
                    font = newFont;
                }
            }

            // Centering rounds up, so odd spare space puts the text one pixel right or down.
            // Example: area 20 wide, text 13 wide gives an x offset of 4.
            var textSize = TextRenderer.MeasureText(text, font);
            var point = new Point(
                area.X + (int)Math.Ceiling((area.Width - textSize.Width) / 2.0),
                area.Y + (int)Math.Ceiling((area.Height - textSize.Height) / 2.0)
            );
            TextRenderer.DrawText(graphics, text, font, point, color);
            newFont?.Dispose();
        }
    }
}
