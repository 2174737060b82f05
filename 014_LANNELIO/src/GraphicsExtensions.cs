/*
 * Extension methods that draw onto a GDI+ Graphics: ellipses that are optionally rotated or
 * centred, crosses, arrows, rotated text, outlined text, text on a padded background, and rounded
 * rectangles. Most methods turn their arguments into coordinates or a GraphicsPath and then call
 * the matching Graphics draw or fill method. RoundedRect builds the outline that
 * DrawStringWithBackground, DrawRoundedRectangle and FillRoundedRectangle all use. Some overloads
 * change state on the objects passed in: the ellipse methods assign Graphics.Transform, and
 * DrawArrow sets the pen's end cap.
 */
#region Imports

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

#endregion

namespace LANNELIO
{
    public static class GraphicsExtensions
    {
        #region Methods

        /// <summary>
        /// Fills an ellipse turned by angle degrees about its own centre. Only a positive angle
        /// rotates, and 0 or a negative value draws it unrotated. The rotation is set as the whole
        /// Graphics transform during the fill.
        /// </summary>
        public static void FillEllipse(this Graphics source, Brush brush, float x, float y, float width, float height, float angle = 0)
        {
            Matrix mat = null;
            PointF midPoint = PointF.Empty;

            if (angle > 0)
            {
                mat = new Matrix();
                midPoint = new PointF(x + width / 2, y + height / 2);
                // RotateAt pivots the ellipse about its centre rather than the origin, so the
                // shape turns in place instead of swinging around the surface.
                mat.RotateAt(angle, midPoint);
                source.Transform = mat;
            }

            source.FillEllipse(brush, x, y, width, height);

            if (mat != null)
            {
                // This adds the opposite rotation to the same matrix, so the net matrix assigned
                // afterwards cancels the rotation for later drawing.
                mat.RotateAt(-angle, midPoint);
                source.Transform = mat;
            }
        }

        /// <summary>
        /// Outline version of the rotated FillEllipse above. It uses the same rule that only a
        /// positive angle rotates, and the same transform handling around the draw.
        /// </summary>
        public static void DrawEllipse(this Graphics source, Pen pen, float x, float y, float width, float height, float angle = 0)
        {
            Matrix mat = null;
            PointF midPoint = PointF.Empty;

            if (angle > 0)
            {
                mat = new Matrix();
                midPoint = new PointF(x + width / 2, y + height / 2);
                mat.RotateAt(angle, midPoint);
                source.Transform = mat;
            }

            source.DrawEllipse(pen, x, y, width, height);

            if (mat != null)
            {
                mat.RotateAt(-angle, midPoint);
                source.Transform = mat;
            }
        }

        /// <summary>
        /// Turns a centre point into a top-left corner. For example, centre (50,50) with size 20x10
        /// draws the ellipse at (40,45).
        /// </summary>
        public static void DrawEllipse(this Graphics source, Pen pen, PointF midPoint, float width, float height)
        {
            source.DrawEllipse(pen, midPoint.X - width / 2, midPoint.Y - height / 2, width, height);
        }

        public static void FillEllipse(this Graphics source, Brush brush, PointF midPoint, float width, float height)
        {
            source.FillEllipse(brush, midPoint.X - width / 2, midPoint.Y - height / 2, width, height);
        }

        /// <summary>
        /// Draws a plus sign centred on point. The horizontal bar spans width in total and the
        /// vertical bar spans height.
        /// </summary>
        public static void DrawCross(this Graphics graphics, Pen pen, PointF point, float width, float height)
        {
            DrawCross(graphics, pen, point.X, point.Y, width, height);
        }

        public static void DrawCross(this Graphics graphics, Pen pen, float pointX, float pointY, float width, float height)
        {
            // Each of the four segments starts at the centre and reaches out half the size, so a
            // 10x6 cross reaches 5 units left and right and 3 units up and down.
            float halfW = width / 2, halfH = height / 2;
            graphics.DrawLine(pen, pointX, pointY, pointX - halfW, pointY);
            graphics.DrawLine(pen, pointX, pointY, pointX + halfW, pointY);
            graphics.DrawLine(pen, pointX, pointY, pointX, pointY - halfH);
            graphics.DrawLine(pen, pointX, pointY, pointX, pointY + halfH);
        }

        /// <summary>
        /// Draws an arrow of length units from (x,y). At angle 0 it points along +x, and angle
        /// turns it in degrees about its starting point.
        /// </summary>
        public static void DrawArrow(this Graphics graphics, Pen pen, int x, int y, int length, float angle = 0)
        {
            using (GraphicsPath myGraphics = new GraphicsPath())
            {
                // This sets the end cap on the caller's pen, so the pen keeps the arrowhead after
                // the call.
                pen.EndCap = LineCap.ArrowAnchor;
                myGraphics.AddLine(x, y, x + length, y);
                if (angle != 0)
                {
                    Matrix matrix = new Matrix();
                    // Rotating about (x,y) keeps the tail fixed and swings only the head.
                    matrix.RotateAt(angle, new PointF(x, y));
                    myGraphics.Transform(matrix);
                }
                graphics.DrawPath(pen, myGraphics);
            }
        }

        /// <summary>
        /// Draws text turned by a RotateFlipType, centred on midPoint. The text is rendered into a
        /// temporary bitmap, the bitmap is rotated, and the result is drawn.
        /// </summary>
        public static void DrawRotatedString(this Graphics graphics, string text, Font font, Brush brush, RotateFlipType rotation, Point midPoint)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            // Ceiling rounds the measured float size up, so the bitmap is never smaller than the
            // text.
            Size size = Size.Ceiling(graphics.MeasureString(text, font));
            if (!size.IsEmpty)
            {
                using (Bitmap bmp = new Bitmap(size.Width, size.Height))
                {
                    using (Graphics bmpGraphics = Graphics.FromImage(bmp))
                    {
                        bmpGraphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        bmpGraphics.SmoothingMode = SmoothingMode.HighQuality;
                        bmpGraphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                        bmpGraphics.CompositingQuality = CompositingQuality.HighQuality;
                        bmpGraphics.PixelOffsetMode = PixelOffsetMode.Half;
                        StringFormat stringFormat = new StringFormat();
                        stringFormat.Alignment = StringAlignment.Center;
                        stringFormat.LineAlignment = StringAlignment.Center;
                        // Centring the text in a rectangle the size of the bitmap makes the text
                        // sit evenly in the bitmap, so the rotation keeps the text centred.
                        bmpGraphics.DrawString(text, font, brush, new Rectangle(0, 0, bmp.Width, bmp.Height), stringFormat);
                    }
                    // A quarter turn swaps the bitmap's width and height. For example, 60x20
                    // becomes 20x60, which is why the offset below is taken from the rotated size.
                    bmp.RotateFlip(rotation);
                    // This subtracts half the rotated bitmap size so its centre lands on midPoint.
                    // For a 20x60 bitmap at (100,100), it is drawn at (90,70).
                    graphics.DrawImage(bmp, (int)Math.Round(midPoint.X - bmp.Width / 2f), (int)Math.Round(midPoint.Y - bmp.Height / 2f));
                }
            }
        }

        /// <summary>
        /// Convenience overload that builds a 3-pixel contour pen in contourColor with alpha 180,
        /// plus a solid text brush, and disposes both after drawing.
        /// </summary>
        public static RectangleF DrawStringWithContour(this Graphics g, string str, PointF location, Font font, Color color, Color contourColor, StringFormat format = null)
        {
            using (Pen pen = new Pen(Color.FromArgb(180, contourColor), 3) { Alignment = PenAlignment.Outset })
            {
                using (SolidBrush brush = new SolidBrush(color))
                {
                    return g.DrawStringWithContour(str, font, brush, pen, location, format);
                }
            }
        }

        /// <summary>
        /// Overload that keeps the caller's contour pen and disposes only the solid brush it
        /// creates.
        /// </summary>
        public static RectangleF DrawStringWithContour(this Graphics g, string str, PointF location, Font font, Color color, Pen contourPen, StringFormat format = null)
        {
            using (SolidBrush brush = new SolidBrush(color))
            {
                return g.DrawStringWithContour(str, font, brush, contourPen, location, format);
            }
        }

        /// <summary>
        /// Outlines and fills text as a path and returns the path's bounds. This gives the caller
        /// the area that was actually painted.
        /// </summary>
        public static RectangleF DrawStringWithContour(this Graphics g, string str, Font font, Brush brush, Pen contourPen, PointF location, StringFormat format = null)
        {
            GraphicsPath path = new GraphicsPath();
            // AddString takes the em size in world units, so points are converted to pixels with
            // the device's vertical DPI. For example, 12pt at 96 dpi gives 16.
            path.AddString(str, font.FontFamily, (int)font.Style, font.SizeInPoints / 72 * g.DpiY, location, format);
            // The contour is stroked before the fill so the fill paints over the inner half of the
            // stroke and keeps the letter shapes sharp.
            g.DrawPath(contourPen, path);
            g.FillPath(brush, path);
            return path.GetBounds();
        }

        /// <summary>
        /// Draws text over a filled background box and returns the box. The box is placed using the
        /// alignment, padded by backgroundOffset, and moved inside maxArea when one is given.
        /// </summary>
        public static Rectangle DrawStringWithBackground(this Graphics graphics, string s, Font font, Brush textBrush, Brush backgroundBrush,
            float x, float y, int backgroundOffset = 3, bool roundedCorners = true, Rectangle maxArea = default, StringFormat stringFormat = null)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException(nameof(graphics));
            }

            SizeF size = graphics.MeasureString(s, font, new PointF(x, y), stringFormat);
            RectangleF rect = new RectangleF(x, y, size.Width, size.Height);

            // The horizontal alignment decides where x lies on the text. Center puts x at the
            // middle and Far puts it at the right edge. Near or a null format shifts the text
            // right by the padding so the background's left edge lands on x.
            switch (stringFormat?.Alignment)
            {
                case StringAlignment.Center:
                    rect.Offset(-(int)Math.Round(size.Width / 2f), 0);
                    break;
                case StringAlignment.Far:
                    rect.Offset(-size.Width, 0);
                    break;
                default:
                    rect.Offset(backgroundOffset, 0);
                    break;
            }

            // The same rule applies vertically to LineAlignment and y. For example, x=y=10 with a
            // 50x20 measured size and offset 3 puts the text at (13,13).
            switch (stringFormat?.LineAlignment)
            {
                case StringAlignment.Center:
                    rect.Offset(0, -(int)Math.Round(size.Height / 2f));
                    break;
                case StringAlignment.Far:
                    rect.Offset(0, -size.Height);
                    break;
                default:
                    rect.Offset(0, backgroundOffset);
                    break;
            }

            // Inflate grows the box by the offset on every side. In the example above, the text
            // rectangle at (13,13) of size 50x20 becomes a background of (10,10) with size 56x26.
            Rectangle backRect = Rectangle.Truncate(rect);
            if (backgroundOffset != 0)
            {
                backRect.Inflate(backgroundOffset, backgroundOffset);
            }

            if (!maxArea.IsEmpty && !maxArea.Contains(backRect))
            {
                Point offset = new Point();
                // Right and bottom overflow are corrected first, and left and top are checked
                // afterwards and overwrite the offset. So when the box is larger than maxArea, its
                // left and top edges are aligned with maxArea.
                if (backRect.Right > maxArea.Right)
                {
                    offset.X = maxArea.Right - backRect.Right;
                }

                if (backRect.Bottom > maxArea.Bottom)
                {
                    offset.Y = maxArea.Bottom - backRect.Bottom;
                }

                if (backRect.Left < maxArea.Left)
                {
                    offset.X = maxArea.Left - backRect.Left;
                }

                if (backRect.Top < maxArea.Top)
                {
                    offset.Y = maxArea.Top - backRect.Top;
                }

                if (!offset.IsEmpty)
                {
                    // Both rectangles move by the same offset so the text stays inside its
                    // background.
                    rect.Offset(offset);
                    backRect.Offset(offset);
                }
            }

            if (roundedCorners)
            {
                // The corner radius is 20% of the shorter side. A 56x26 box gets radius 5.
                graphics.FillPath(backgroundBrush, RoundedRect(backRect, (int)(Math.Min(backRect.Width, backRect.Height) * 0.2f)));
            }
            else
            {
                graphics.FillRectangle(backgroundBrush, backRect);
            }

            graphics.DrawString(s, font, textBrush, rect, stringFormat);
            return backRect;
        }

        /// <summary>
        /// Builds a closed rectangle with quarter-circle corners of the given radius. A radius of 0
        /// returns the plain rectangle.
        /// </summary>
        public static GraphicsPath RoundedRect(Rectangle bounds, int radius)
        {
            int diameter = radius * 2;
            Size size = new Size(diameter, diameter);
            Rectangle arc = new Rectangle(bounds.Location, size);
            GraphicsPath path = new GraphicsPath();
            if (radius == 0)
            {
                path.AddRectangle(bounds);
                return path;
            }
            // The arcs go clockwise from the top-left corner (starting at 180°) through the
            // top-right, bottom-right and bottom-left corners. Each arc's bounding square is moved
            // to its corner first, and the path draws the straight edges between them.
            path.AddArc(arc, 180, 90);
            arc.X = bounds.Right - diameter;
            path.AddArc(arc, 270, 90);
            arc.Y = bounds.Bottom - diameter;
            path.AddArc(arc, 0, 90);
            arc.X = bounds.Left;
            path.AddArc(arc, 90, 90);
            // CloseFigure adds the left edge from the last arc back to the first.
            path.CloseFigure();
            return path;
        }

        /// <summary>
        /// Strokes the rounded outline from RoundedRect and disposes the temporary path.
        /// </summary>
        public static void DrawRoundedRectangle(this Graphics graphics, Pen pen, Rectangle bounds, int cornerRadius)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException(nameof(graphics));
            }
            if (pen == null)
            {
                throw new ArgumentNullException(nameof(pen));
            }

            using (GraphicsPath path = RoundedRect(bounds, cornerRadius))
            {
                graphics.DrawPath(pen, path);
            }
        }

        /// <summary>
        /// Fills the rounded outline from RoundedRect and disposes the temporary path.
        /// </summary>
        public static void FillRoundedRectangle(this Graphics graphics, Brush brush, Rectangle bounds, int cornerRadius)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException(nameof(graphics));
            }
            if (brush == null)
            {
                throw new ArgumentNullException(nameof(brush));
            }

            using (GraphicsPath path = RoundedRect(bounds, cornerRadius))
            {
                graphics.FillPath(brush, path);
            }
        }

        #endregion
    }
}
