/*
 * Plots one or more polylines scaled so the data range fills the control; each DrawLine carries
 * its own pen and invalid-value marker. AddLine and resizes call UpdateRanges, which recomputes
 * the bounds and range, raises RangesChanged and repaints. The TranslateTo methods use that range
 * to map between data coordinates and control coordinates. OnPaint draws each segment between the
 * LinesPainting and LinesPainted events. It bridges runs of invalid points to the next valid
 * point, using either the line's own pen or a red dashed pen.
 */
using LANNELIO;
using System.ComponentModel;
using System.Drawing.Drawing2D;

namespace Tirescan.Forms
{
    public class LineView : Control
    {
        private IContainer components;

        public LineView()
        {
            InitializeComponent();
            DoubleBuffered = true;
        }

        public event PaintEventHandler? LinesPainting;
        public event PaintEventHandler? LinesPainted;
        public event EventHandler? RangesChanged;

        List<DrawLine> lines = new List<DrawLine>();
        /// <summary>
        /// Width and height of the data range; if either is zero, both translation methods return
        /// PointF.Empty.
        /// </summary>
        SizeF range;

        [DefaultValue(0)]
        public float MinX { get; private set; }
        [DefaultValue(0)]
        public float MaxX { get; private set; }
        [DefaultValue(0)]
        public float MinY { get; private set; }
        [DefaultValue(0)]
        public float MaxY { get; private set; }
        [DefaultValue(true)]
        public bool AutoRanges { get; set; } = true;

        public void AddLine(DrawLine line)
        {
            // A null line is ignored and triggers no range update.
            if (line == null)
                return;

            lines.Add(line);

            UpdateRanges();
        }

        public void AddLine(PointF[] points, float invalid, Pen pen, bool interpolateInvalids = false)
        {
            AddLine(new DrawLine(points, invalid, pen, interpolateInvalids));
        }

        public PointF TranslateToCtlPos(PointF point)
        {
            return TranslateToCtlPos(point.X, point.Y);
        }
        public PointF TranslateToCtlPos(float x, float y)
        {
            // Do not use "float.IsNaN", cause we might have an invalid values-marker.
            if (range.Width == 0 || range.Height == 0)
                return PointF.Empty;

            // Y is flipped so that larger values sit higher. Example: with both ranges 0..10 on a
            // 100 by 100 control, the point (5, 2) maps to (50, 80).
            return new PointF((x - MinX) / range.Width * Width, Height - (y - MinY) / range.Height * Height);
        }

        public RectangleF TranslateToCtlRect(RectangleF rect)
        {
            return TranslateToCtlRect(rect.X, rect.Y, rect.Width, rect.Height);
        }
        public RectangleF TranslateToCtlRect(float x, float y, float width, float height)
        {
            // The corners are translated separately and then reordered, because the y flip puts
            // the data rectangle's bottom edge on top.
            PointF topLeft = TranslateToCtlPos(x, y);
            PointF bottomRight = TranslateToCtlPos(x + width, y + height);
            return new RectangleF(Math.Min(topLeft.X, bottomRight.X), Math.Min(topLeft.Y, bottomRight.Y), Math.Abs(bottomRight.X - topLeft.X), Math.Abs(bottomRight.Y - topLeft.Y));
        }

        public PointF TranslateToGraphPos(PointF point)
        {
            return TranslateToGraphPos(point.X, point.Y);
        }
        public PointF TranslateToGraphPos(float x, float y)
        {
            // Inverse of TranslateToCtlPos, with the same PointF.Empty result when the range is
            // zero.
            if (range.Width == 0 || range.Height == 0)
                return PointF.Empty;

            return new PointF(MinX + x / Width * range.Width, MinY + (Height - y) / Height * range.Height);
        }

        protected void UpdateRanges()
        {
            // Minima and maxima start at 0, so the origin is always inside the range: x values
            // from 2 to 5 still give MinX 0 and MaxX 5. With AutoRanges off, all four stay 0 and
            // the range is zero.
            MinX = MaxX = MinY = MaxY = 0;

            // Update all given points and lines.
            if (AutoRanges)
                foreach (DrawLine line in lines)
                    if (line.Points != null)
                        foreach (PointF point in line.Points)
                        {
                            float x = point.X;
                            float y = point.Y;

                            // Each coordinate is compared with the line's InvalidValue on its own,
                            // so a point can count toward one axis but not the other.
                            if (x != line.InvalidValue)
                            {
                                if (x < MinX)
                                    MinX = x;
                                if (x > MaxX)
                                    MaxX = x;
                            }
                            if (y != line.InvalidValue)
                            {
                                if (y < MinY)
                                    MinY = y;
                                if (y > MaxY)
                                    MaxY = y;
                            }
                        }

            range = new SizeF(MaxX - MinX, MaxY - MinY);

            RangesChanged?.Invoke(this, EventArgs.Empty);

            Invalidate();
        }

        private void OnSizeChanged(object sender, EventArgs e)
        {
            // Ranges are recomputed on every resize, which also raises RangesChanged and repaints.
            UpdateRanges();
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            LinesPainting?.Invoke(this, pe);

            if (lines != null)
            {
                pe.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                pe.Graphics.SmoothingMode = SmoothingMode.HighQuality;

                foreach (DrawLine line in lines)
                    if (line.Points != null && line.Points.Length > 0 && line.Pen != null)
                    {
                        // Gaps over invalid points are drawn with this red dashed pen of the
                        // line's width, unless the line interpolates invalid points.
                        Pen missingPointsPen = new Pen(Color.Red, line.Pen.Width);
                        missingPointsPen.DashPattern = new[] { 2f, 2f };

                        for (int i = 0; i < line.Points.Length - 1; ++i)
                        {
                            Pen thisPen = line.Pen;

                            PointF start = line.Points[i];
                            PointF end = line.Points[i + 1];

                            if (start.X == line.InvalidValue || start.Y == line.InvalidValue) // missing points are invalid or do not exist before end of line
                                continue;
                            if (end.X == line.InvalidValue || end.Y == line.InvalidValue) // missing points or if end of line
                            {
                                if (!line.InterpolateInvalids)
                                    thisPen = missingPointsPen;

                                // search for next valid point. a new line should start there.
                                i += 2;
                                // Scans for the next valid point, starting two past the segment
                                // start. After the decrement below, the loop's ++i resumes at that
                                // point, so the next segment starts there. Example: with point 0
                                // valid, points 1 and 2 invalid and point 3 valid, the segment
                                // from 0 to 3 is drawn and drawing resumes at 3.
                                while (i < line.Points.Length)
                                {
                                    end = line.Points[i];
                                    if (end.X != line.InvalidValue && end.Y != line.InvalidValue)
                                        break;

                                    ++i;
                                }
                                --i;

                                // If the scan reaches the end without finding a valid point, end
                                // is still invalid and nothing more of this line is drawn.
                                if (end.X == line.InvalidValue || end.Y == line.InvalidValue) // no valid point before end of line
                                    continue;

                                // else: interpolate. start=last valid, end=next valid
                            }

                            // Translation happens only after the invalid checks, so marker values
                            // never reach the coordinate mapping.
                            start = TranslateToCtlPos(start);
                            end = TranslateToCtlPos(end);

                            pe.Graphics.DrawLine(thisPen, start, end);
                        }
                    }
            }

            // LinesPainted sees the lines already drawn; base.OnPaint runs last and raises the
            // control's Paint event.
            LinesPainted?.Invoke(this, pe);

            base.OnPaint(pe);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // LineView
            // 
            Size = new Size(100, 100);
            SizeChanged += OnSizeChanged;
            ResumeLayout(false);
        }
    }
}
