/*
 * Paints a button entirely by itself. It measures the text, places the image and the text for the
 * ImageAboveText and ImageBeforeText layouts, then fills the background and draws both, fading
 * them when the control is disabled. The TextImageRelation property only re-exposes the base value
 * with ImageBeforeText as its default, which the constructor also sets. The components container
 * created in InitializeComponent is released in Dispose.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Tirescan.Forms;

public class TsButtonOLD : Button
{
    private System.Windows.Forms.VisualStyles.PushButtonState buttonState = System.Windows.Forms.VisualStyles.PushButtonState.Normal;
    private IContainer components;

    [DefaultValue(TextImageRelation.ImageBeforeText)]
    public new TextImageRelation TextImageRelation {
        get => base.TextImageRelation;
        set => base.TextImageRelation = value; }

    public TsButtonOLD()
    {
        InitializeComponent();
        // This matches the DefaultValue attribute above, so the designer treats the starting value
        // as the default.
        base.TextImageRelation = TextImageRelation.ImageBeforeText;

    }

    protected override void OnPaint(PaintEventArgs pe)
    {
        // All layout is computed inside this paint call's clip rectangle. For any
        // TextImageRelation other than the two handled below, the image stays at 0,0 and the text
        // gets the whole clip.
        var clip = pe.ClipRectangle;
        var textRect = clip;
        var imageRect = Rectangle.Empty;
        imageRect.Size = Image != null ? Image.Size : Size.Empty;

        // These flags only shape the measurement below. The text itself is drawn with a centered
        // StringFormat, so TextAlign does not move it.
        var flags = TextAlign switch
        {
            ContentAlignment.TopLeft => TextFormatFlags.Left,
            ContentAlignment.MiddleLeft => TextFormatFlags.VerticalCenter,
            ContentAlignment.BottomLeft => TextFormatFlags.Bottom,
            ContentAlignment.TopCenter => TextFormatFlags.HorizontalCenter,
            ContentAlignment.MiddleCenter => TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter,
            ContentAlignment.BottomCenter => TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter,
            ContentAlignment.TopRight => TextFormatFlags.Right,
            ContentAlignment.MiddleRight => TextFormatFlags.VerticalCenter | TextFormatFlags.Right,
            ContentAlignment.BottomRight => TextFormatFlags.Right | TextFormatFlags.Bottom,
            _ => TextFormatFlags.Left
        };
        flags |= TextFormatFlags.WordBreak;
        // Measuring with WordBreak against the clip size gives the wrapped height that the stacked
        // layout needs.
        var textSize = TextRenderer.MeasureText(Text, base.Font, clip.Size, flags);

        if (TextImageRelation == TextImageRelation.ImageAboveText)
        {
            // Example: with a clip 80 high, an image 32 high and text 20 high, check is 52, which
            // fits. The image top is round(28/2)=14, and the text starts at 46 with height 34.
            var check = imageRect.Height + textSize.Height;
            if (check > clip.Height)
            {
                // When image and text don't fit, the image is pinned to the clip's top and the
                // text gets whatever height remains below it.
                imageRect.Location = new Point((int)Math.Round(clip.Width / 2f) - (int)Math.Round(imageRect.Width / 2f), clip.Y);

                textRect.Location = new Point(clip.Left, imageRect.Bottom);
                textRect.Size = new Size(clip.Width, clip.Height - imageRect.Height);
            }
            else
            {
                imageRect.Location = new Point((int)Math.Round(clip.Width / 2f) - (int)Math.Round(imageRect.Width / 2f),
                    (int)Math.Round((clip.Height - check) / 2f));

                textRect = new Rectangle(clip.X, imageRect.Bottom, clip.Width, clip.Height - imageRect.Bottom);
            }
        }
        else if (TextImageRelation == TextImageRelation.ImageBeforeText)
        {
            // Example: with a clip 100 wide, an image 16 wide and text 50 wide, check is 66, which
            // fits. The image starts at round(34/2)=17, and the text rectangle runs from 33 with
            // width 67.
            var check = imageRect.Width + textSize.Width;
           
            if (check > clip.Width)
            {
                // When the row is too wide, the image hugs the left edge, vertically centered, and
                // the text takes the width to its right.
                imageRect.Location = new Point(clip.X, (int)Math.Round(clip.Height / 2f) - (int)Math.Round(imageRect.Height / 2f));

                textRect.Location = new Point(imageRect.Right, clip.Top);
                textRect.Size = new Size(clip.Width - textRect.Left, clip.Height);
            }
            else
            {
                imageRect.Location = new Point((int)Math.Round((clip.Width - check) / 2f),
                    (int)Math.Round(clip.Height / 2f) - (int)Math.Round(imageRect.Height / 2f));

                textRect = new Rectangle(imageRect.Right, clip.Y, clip.Width - imageRect.Right, clip.Height);
            }
        }

        // An enabled button draws at full opacity; a disabled one uses alpha 10 for both image and
        // text.
        var alpha = 255;
        if (!Enabled)
        {
            alpha = 10;
        }
        //Draw back color
        pe.Graphics.FillRectangle(new SolidBrush(BackColor), ClientRectangle);

        //Draw Image
        if (Image != null)
        {
            if (alpha >= 255)
            {
                pe.Graphics.DrawImage(Image, imageRect.Location);
            }
            else
            {
                // The disabled image is redrawn into a 32-bit ARGB bitmap through a ColorMatrix
                // whose Matrix33 scales each pixel's alpha by 10/255. That bitmap is then drawn at
                // the computed location.
                using var bmp = new Bitmap(Image.Width, Image.Height, PixelFormat.Format32bppArgb);
                using var g = Graphics.FromImage(bmp);
                var matrix = new ColorMatrix
                {
                    Matrix33 = alpha / 255f
                };
                var attr = new ImageAttributes();
                attr.SetColorMatrix(matrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                g.DrawImage(Image, new Rectangle(0, 0, bmp.Width, bmp.Height), 0, 0, bmp.Width, bmp.Height, GraphicsUnit.Pixel, attr);

                pe.Graphics.DrawImage(bmp, imageRect.Location);
            }
        }

        //Draw Text
        StringFormat s = new StringFormat();
        // Centering both ways inside textRect is what positions the text, whatever TextAlign says.
        s.Alignment = StringAlignment.Center;
        s.LineAlignment = StringAlignment.Center;
        pe.Graphics.DrawString(
            Text,
            Font,
            new SolidBrush(Color.FromArgb(alpha, ForeColor)),
            new RectangleF(
                textRect.Location,
                textRect.Size),
            s);
    }


    protected override void Dispose(bool disposing)
    {
        // The container is released only on explicit disposal; the base class handles the control
        // itself.
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
    }
}
