/*
 * Adds two draggable vertical threshold lines to HistogramView, stored as percentages of the
 * diagram width, and shades the chart outside them. The mouse handlers share thresholdClicked.
 * MouseMove shows the resize cursor near a line, and MouseDown grabs a line only while that cursor
 * shows. Later moves drag the line and raise ThresholdChanging, and MouseUp releases it and raises
 * ThresholdChanged. Painting draws on top of the base chart, inside the diagramRect the base class
 * computes.
 */
using System.ComponentModel;
using System.Drawing.Drawing2D;

namespace Tirescan.Forms
{
    public class HistogramSectorView : HistogramView
    {
        private IContainer components;

        public event EventHandler? ThresholdChanging;
        public event EventHandler? ThresholdChanged;

        /// <summary>
        /// The two backing fields may end up in either order; the public getters always return the
        /// smaller one as ThresholdMin and the larger one as ThresholdMax.
        /// </summary>
        private float thresholdMin = 0;
        public float ThresholdMin
        {
            get
            {
                return thresholdMin <= thresholdMax ? thresholdMin : thresholdMax;
            }
            set
            {
                // Writes whichever field currently holds the lower value. Example: with fields at
                // 20 and 60, setting ThresholdMin to 80 leaves them at 80 and 60, so ThresholdMin
                // now reads 60 and ThresholdMax reads 80.
                if (thresholdMin <= thresholdMax)
                    thresholdMin = value;
                else
                    thresholdMax = value;

                Invalidate(true);
            }
        }
        private float thresholdMax = 0;
        public float ThresholdMax
        {
            get
            {
                return thresholdMax >= thresholdMin ? thresholdMax : thresholdMin;
            }
            set
            {
                if (thresholdMax >= thresholdMin)
                    thresholdMax = value;
                else
                    thresholdMin = value;

                Invalidate(true);
            }
        }

        public HistogramSectorView() : base()
        {
            InitializeComponent();

            Cursor = Cursors.SizeNESW;
            Cursor = Cursors.Default;

            DoubleBuffered = true;

            ThresholdMax = 0;
            ThresholdMin = 0;
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);

            pe.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            pe.Graphics.CompositingQuality = CompositingQuality.HighQuality;
            pe.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;

            // Lines are drawn only when at least one bin has a nonzero frequency, so a chart with
            // no counted values stays unshaded.
            if (Histogram != null && Histogram.MaxFreq > 0)
                DrawThresholds(pe);
        }

        private void DrawThresholds(PaintEventArgs pe)
        {
            // Converts percent to pixels: with a diagram 740 wide and ThresholdMin 25, minTh is
            // 185 and the green line sits at diagramRect.Left + 185.
            float minTh = (diagramRect.Width * ThresholdMin) / 100;
            float maxTh = (diagramRect.Width * ThresholdMax) / 100;

            Pen pen = new Pen(Color.Green);

            float minX = diagramRect.Left + minTh;
            pe.Graphics.DrawLine(pen, minX, diagramRect.Top, minX, diagramRect.Bottom - 1);

            pen.Color = Color.Orange;

            float maxX = diagramRect.Left + maxTh;
            pe.Graphics.DrawLine(pen, maxX, diagramRect.Top, maxX, diagramRect.Bottom - 1);

            // Translucent gray covers the area left of the lower line and right of the upper line,
            // leaving the selected range between them unshaded.
            RectangleF leftRect = new RectangleF(diagramRect.Left, diagramRect.Top, Math.Abs(minTh), diagramRect.Height);
            pe.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(50, Color.Gray)), leftRect);

            RectangleF rightRect = new RectangleF(maxX, diagramRect.Top, diagramRect.Width - maxTh, diagramRect.Height);
            pe.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(50, Color.Gray)), rightRect);
        }

        private Threshold thresholdClicked = Threshold.None;
        private enum Threshold
        {
            None = 0,
            Left = 1,
            Right = 2
        }
        private void HistogramSectorView_MouseMove(object sender, MouseEventArgs e)
        {
            if (thresholdClicked == Threshold.None)
            {
                float minTh = (diagramRect.Width * ThresholdMin) / 100;
                float maxTh = (diagramRect.Width * ThresholdMax) / 100;

                minTh += diagramRect.Left;
                maxTh += diagramRect.Left;

                // A line counts as hit within 5 pixels on either side; the lower line is tested
                // first, so it wins when both lines are that close to the pointer.
                if (e.X <= minTh + 5 && e.X >= minTh - 5)
                    Cursor = Cursors.SizeWE;
                else if (e.X <= maxTh + 5 && e.X >= maxTh - 5)
                    Cursor = Cursors.SizeWE;
                else
                    Cursor = Cursors.Default;
            }
            else
            {
                if (thresholdClicked == Threshold.Left)
                {
                    float x = e.X;

                    // The pointer is clamped to the diagram, so a dragged threshold stays within 0
                    // to 100 percent. Example: with Left 30 and Width 740, a pointer at 400 gives
                    // v = 50.
                    x = x < diagramRect.Left ? diagramRect.Left : x > diagramRect.Right ? diagramRect.Right : x;
                    float v = 100 * ((x - diagramRect.Left) / (diagramRect.Width));
                    // Dragging the lower line past the upper one swaps their roles: the old upper
                    // value becomes the minimum and the drag continues as the upper line.
                    if (v > ThresholdMax)
                    {
                        ThresholdMin = ThresholdMax;
                        ThresholdMax = v;
                        thresholdClicked = Threshold.Right;
                    }
                    else
                        ThresholdMin = v;
                }
                if (thresholdClicked == Threshold.Right)
                {
                    float x = e.X;

                    x = x < diagramRect.Left ? diagramRect.Left : x > diagramRect.Right ? diagramRect.Right : x;
                    float v = 100 * (((float)x - diagramRect.Left) / (diagramRect.Width));
                    // Same swap in the other direction, for when the upper line is pulled below
                    // the lower one.
                    if (v < ThresholdMin)
                    {
                        ThresholdMax = ThresholdMin;
                        ThresholdMin = v;
                        thresholdClicked = Threshold.Left;
                    }
                    else
                        ThresholdMax = v;
                }
                ThresholdChanging?.Invoke(this, EventArgs.Empty);
                Invalidate(true);
            }
        }

        private void HistogramSectorView_MouseDown(object sender, MouseEventArgs e)
        {
            float minTh = (diagramRect.Width * ThresholdMin) / 100;
            float maxTh = (diagramRect.Width * ThresholdMax) / 100;

            minTh += diagramRect.Left;
            maxTh += diagramRect.Left;

            // A line is grabbed only when the preceding MouseMove has already switched to the
            // resize cursor, which means the pointer hovered near a line.
            if (Cursor == Cursors.SizeWE)
            {
                if (e.X <= minTh + 5 && e.X >= minTh - 5)
                    thresholdClicked = Threshold.Left;
                else if (e.X <= maxTh + 5 && e.X >= maxTh - 5)
                    thresholdClicked = Threshold.Right;
            }
        }

        private void HistogramSectorView_MouseUp(object sender, MouseEventArgs e)
        {
            thresholdClicked = Threshold.None;
            // Raised on every mouse-up, whether or not a line was dragged.
            ThresholdChanged?.Invoke(this, EventArgs.Empty);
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
            // HistogramSectorView
            // 
            MouseDown += HistogramSectorView_MouseDown;
            MouseMove += HistogramSectorView_MouseMove;
            MouseUp += HistogramSectorView_MouseUp;
            ResumeLayout(false);
        }
    }
}
