/*
 * Draws a histogram as a bar chart inside diagramRect, a margin-inset rectangle that UpdateDiagram
 * recomputes whenever the size or the histogram changes. It also converts between pixel positions,
 * values and bin indices for hover display and for subclasses. Painting first draws the axes with
 * their end labels, then one bar per bin, scaled so the fullest bin reaches the top. While the
 * pointer is over the plot, it then highlights the bin under it, showing its count and share, and
 * shows the value at the pointer. ShowDialog puts any HistogramView type into a modal form.
 */
using LANNELIO;
using System.ComponentModel;
using System.Drawing.Drawing2D;

namespace Tirescan.Forms
{
    public class HistogramView : Control
    {
        /// <summary>
        /// Plot area in control pixels, set only by UpdateDiagram; subclasses draw against it as
        /// well.
        /// </summary>
        protected Rectangle diagramRect;
        /// <summary>
        /// Number printed at the top of the y axis; UpdateDiagram sets it to the histogram's
        /// ValCount.
        /// </summary>
        protected float scalaMaxFreq;
        /// <summary>
        /// Pointer position inside diagramRect, or Point.Empty when the pointer is outside. (0,0)
        /// can serve as that marker because the fixed 30 and 10 pixel margins keep it out of
        /// diagramRect.
        /// </summary>
        private Point mousePos;
        private IContainer components;

        private Histogram<float> _histogram;
        public Histogram<float> Histogram
        {
            get { return _histogram; }
            set
            {
                // A null assignment is replaced by a fresh histogram, so painting and
                // UpdateDiagram never see null.
                if (value == null)
                    value = new Histogram<float>(1, 0, 0);

                _histogram = value;
                UpdateDiagram();
            }
        }

        [DefaultValue(1)]
        public uint DecimalPlaces { get; set; } = 1;

        public HistogramView() : base()
        {
            InitializeComponent();

            ResizeRedraw = true;
            DoubleBuffered = true;

            _histogram = new Histogram<float>(0, 0f, 0f);
        }

        public void setHistogram(Histogram<float> histogram)
        {
            // Differs from the property setter only in the fallback histogram it builds for null.
            Histogram = histogram ?? new Histogram<float>(0, 0f, 0f);
        }

        public Rectangle GetControlRectFromBinIndex(int binIndex)
        {
            // An out-of-range index gives Rectangle.Empty, which callers treat as no bar.
            if (binIndex < 0 || binIndex >= Histogram.BinCount)
                return Rectangle.Empty;

            // Bars share the width evenly and are scaled to MaxFreq. Example: diagramRect
            // (30,10,740,420), 10 bins, MaxFreq 20 and 5 values in bin 3 give width 74 and height
            // 105, so the bar is (252, 325, 74, 105).
            double binWidth = (double)diagramRect.Width / (double)Histogram.BinCount;
            int barHeight = (int)Math.Round((double)diagramRect.Height / (double)Histogram.MaxFreq * (double)Histogram.GetFreq(binIndex));

            return new Rectangle((int)(diagramRect.Left + (double)(binWidth * binIndex)), diagramRect.Bottom - barHeight, (int)binWidth, barHeight);
        }

        public int GetBinIndexFromControlX(int xOnControl)
        {
            // Converts the pixel to a value first and lets the histogram choose the bin; OnPaint
            // uses only results above -1.
            return Histogram.GetIndexByValue(GetValueFromControlX(xOnControl), true);
        }

        public float GetValueFromControlX(int xOnControl)
        {
            // Linear map from diagramRect.Left..Right to MinValue..MaxValue. Example: with a range
            // of 0 to 100, Left 30 and Width 740, x = 400 gives 100/740 * 370 = 50.
            return ((Histogram.MaxValue - Histogram.MinValue) / (float)diagramRect.Width) * (xOnControl - diagramRect.Left) + Histogram.MinValue;
        }

        public static void ShowDialog(LANNELIO.Histogram<float> histogram)
        {
            ShowDialog<HistogramView>(histogram);
        }
        /// <summary>
        /// T must have a public parameterless constructor, because Activator.CreateInstance builds
        /// the view.
        /// </summary>
        public static void ShowDialog<T>(LANNELIO.Histogram<float> histogram) where T : HistogramView
        {
            // If the first open form needs Invoke, the call is sent back to its thread. The resent
            // call keeps the requested view type T.
            if (Application.OpenForms.Count > 0 && Application.OpenForms[0].InvokeRequired)
                Application.OpenForms[0].Invoke(() => { ShowDialog<T>(histogram); });
            else
            {
                // The form, together with the view it contains, is disposed once ShowDialog
                // returns.
                using (Form form = new Form())
                {
                    T view = Activator.CreateInstance<T>();
                    view.Dock = DockStyle.Fill;
                    view.Histogram = histogram;
                    form.Controls.Add(view);
                    form.ShowDialog();
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // Positions outside the plot are stored as Point.Empty, and a repaint is requested
            // only when the stored position actually changes.
            Point newPos = diagramRect.Contains(e.Location) ? e.Location : Point.Empty;
            if (newPos != mousePos)
            {
                mousePos = newPos;
                Invalidate();
            }
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            // Clears the hover position so the highlight and the value label disappear once the
            // pointer leaves the control.
            mousePos = Point.Empty;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);

            pe.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            pe.Graphics.CompositingQuality = CompositingQuality.HighQuality;
            pe.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            pe.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

            if (Histogram != null)
            {
                DrawScala(pe);
                DrawBins(pe);

                if (!mousePos.IsEmpty)
                {
                    int xBarCenter = mousePos.X;

                    float valueAtXBarCenter = GetValueFromControlX(mousePos.X);
                    int binIndexAtXBarCenter = GetBinIndexFromControlX(mousePos.X);
                    // The bin highlight appears only when the pointer maps to a bin; the value
                    // label below the axis is drawn either way.
                    if (binIndexAtXBarCenter > -1)
                    {
                        Rectangle binRect = GetControlRectFromBinIndex(binIndexAtXBarCenter);
                        if (!binRect.IsEmpty)
                        {
                            // A faint column spans the full diagram height over the bin, and a red
                            // outline marks the bar itself unless the bar has zero height.
                            using (Brush hightlightBackgroundBrush = new SolidBrush(Color.FromArgb(30, Color.Gray)))
                                pe.Graphics.FillRectangle(hightlightBackgroundBrush, binRect.X, diagramRect.Y, binRect.Width, diagramRect.Height);

                            if (binRect.Height > 0)
                                pe.Graphics.DrawRectangle(Pens.Red, binRect);

                            int binFreq = Histogram.GetFreq(binIndexAtXBarCenter);
                            string binText = binFreq.ToString() + "x";
                            // Share of all values, rounded to a whole percent: a bin holding 5 of
                            // 50 values reads "5x" above "10%".
                            binText += "\n" + Math.Round((double)binFreq / (double)Histogram.ValCount * 100).ToString() + "%";

                            using (SolidBrush binTextBackgroundBrush = new SolidBrush(Color.FromArgb(200, Color.White)))
                            using (StringFormat textFormat = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Far })
                                pe.Graphics.DrawStringWithBackground(binText, Font, Brushes.Black, binTextBackgroundBrush, binRect.GetMid().X, mousePos.Y - 5, 3, true, ClientRectangle, textFormat);
                        }
                    }

                    // The hover value gets two more decimals than DecimalPlaces, so three by
                    // default, and is centred on the pointer just below the x axis.
                    string valueText = Math.Round(valueAtXBarCenter, (int)DecimalPlaces + 2).ToString();
                    Size valueTextSize = TextRenderer.MeasureText(valueText, Font);
                    Rectangle valueRect = new Rectangle(xBarCenter - valueTextSize.Width / 2, diagramRect.Bottom, valueTextSize.Width, valueTextSize.Height);

                    using (SolidBrush valueBackgroundBrush = new SolidBrush(Color.FromArgb(200, Color.White)))
                        pe.Graphics.FillRectangle(valueBackgroundBrush, valueRect);
                    pe.Graphics.DrawString(valueText, Font, Brushes.Black, valueRect, new StringFormat() { Alignment = StringAlignment.Center });
                }
            }
        }

        private void DrawScala(PaintEventArgs pe)
        {
            using (Pen axisPen = new Pen(Color.Black))
            {
                pe.Graphics.DrawLine(axisPen, diagramRect.Left, diagramRect.Bottom, diagramRect.Right, diagramRect.Bottom); // x-axis

                pe.Graphics.DrawLine(axisPen, diagramRect.Right, diagramRect.Bottom - 4.5f, diagramRect.Right, diagramRect.Bottom + 4.5f); // x max mid

                pe.Graphics.DrawLine(axisPen, diagramRect.Left, diagramRect.Bottom, diagramRect.Left, diagramRect.Top); // y-axis

                pe.Graphics.DrawLine(axisPen, diagramRect.Left - 4.5f, diagramRect.Top, diagramRect.Left + 4.5f, diagramRect.Top); // y max mid
            }


            float maxFreq = scalaMaxFreq;

            // Axis end labels use one decimal more than DecimalPlaces.
            string minValueString = Math.Round(Histogram.MinValue, (int)DecimalPlaces + 1).ToString();
            string maxFreqString = maxFreq.ToString();
            string maxValueString = Math.Round(Histogram.MaxValue, (int)DecimalPlaces + 1).ToString();

            Size scalaLeft = new Size(diagramRect.Left - pe.ClipRectangle.Left, pe.ClipRectangle.Height);
            Size calaBottom = new Size(pe.ClipRectangle.Width, pe.ClipRectangle.Bottom - diagramRect.Left);

            // Perform stupid labrynthian stuff, for its simplest solution
            Font fontSuggestionA = FindFont(pe.Graphics, maxFreqString, scalaLeft, this.Font);
            Font fontSuggestionB = FindFont(pe.Graphics, maxValueString, calaBottom, this.Font);

            // The control font is kept unless it is larger than either suggestion; in that case
            // the smaller suggestion is used for all three labels.
            Font finalFont = this.Font;

            // May crash if Font is disposed somewhere else...
            if (finalFont.Size > fontSuggestionA.Size || finalFont.Size > fontSuggestionB.Size)
            {
                if (fontSuggestionA.Size < fontSuggestionB.Size)
                    finalFont = fontSuggestionA;
                else
                    finalFont = fontSuggestionB;
            }

            // With the right-to-left flag, the x passed to DrawString becomes the text's right
            // edge, so the frequency label ends just left of the y axis.
            StringFormat middleLeft = new StringFormat();
            middleLeft.FormatFlags = StringFormatFlags.DirectionRightToLeft;

            float yOffset = pe.Graphics.MeasureString(maxFreqString, finalFont).Height;
            pe.Graphics.DrawString(maxFreqString, finalFont, new SolidBrush(ForeColor), diagramRect.Left - 2.7f, diagramRect.Top - (yOffset / 2), middleLeft); // y axis with

            // The minimum value label is centred under the left end of the x axis by shifting it
            // left by half its width.
            float xOffset = pe.Graphics.MeasureString(minValueString, finalFont).Width;
            pe.Graphics.DrawString(minValueString, finalFont, new SolidBrush(ForeColor), diagramRect.Left - xOffset / 2, diagramRect.Bottom + 2.7f); // x axis min

            xOffset = pe.Graphics.MeasureString(maxValueString, finalFont).Width;
            // Under right-to-left layout, moving the anchor right by half the width centres the
            // maximum label under the right end of the axis.
            pe.Graphics.DrawString(maxValueString, finalFont, new SolidBrush(ForeColor), diagramRect.Right + xOffset / 2, diagramRect.Bottom + 5, middleLeft); // x axis max
        }

        /// <summary>
        /// Scales the preferred font by the tighter of the height and width ratios, so longString
        /// fits Room. Example: text measuring 40 by 15 in a 30 by 450 room gives ratios 30 and
        /// 0.75, so a 9 point font becomes 6.75 points.
        /// </summary>
        private Font FindFont(Graphics g, string longString, Size Room, Font PreferedFont)
        {
            SizeF RealSize = g.MeasureString(longString, PreferedFont);
            float HeightScaleRatio = Room.Height / RealSize.Height;
            float WidthScaleRatio = Room.Width / RealSize.Width;

            float ScaleRatio;
            if (HeightScaleRatio < WidthScaleRatio)
                ScaleRatio = HeightScaleRatio;
            else
                ScaleRatio = WidthScaleRatio;

            float ScaleFontSize = PreferedFont.Size * ScaleRatio;

            // A size at or below zero, as from an empty or negative room, falls back to 1 point,
            // since Font rejects sizes that are not positive.
            if (ScaleFontSize <= 0)
                ScaleFontSize = 1;

            return new Font(PreferedFont.FontFamily, ScaleFontSize);
        }

        private void DrawGraph(PaintEventArgs pe)
        {
            Pen pen = new Pen(Color.Orange);
            int binCount = Histogram.BinCount;
            float binWidth = (float)diagramRect.Width / binCount;
            float barHeightFactor = diagramRect.Height / scalaMaxFreq;

            PointF[] points = new PointF[binCount * 2];
            for (int i = 0; i < binCount * 2; i += 2)
            {
                PointF startPoint = new PointF(diagramRect.Left + (int)Math.Round(i / 2f) * binWidth, diagramRect.Bottom - (Histogram.GetFreq((int)Math.Round(i / 2f)) * barHeightFactor));
                PointF endPoint = new PointF(diagramRect.Left + (int)(Math.Round(i / 2f) + 1) * binWidth, diagramRect.Bottom - (Histogram.GetFreq((int)Math.Round(i / 2f)) * barHeightFactor));

                points[i] = startPoint;
                points[i + 1] = endPoint;
            }

            pe.Graphics.DrawLines(pen, points);
        }

        private void DrawBins(PaintEventArgs pe)
        {
            Pen pen = new Pen(Color.Black);
            SolidBrush brush = new SolidBrush(Color.AliceBlue);
            int binCount = Histogram.BinCount;

            if (binCount > 0)
            {
                using (Font font = new Font("Arial", 7.25f))
                using (StringFormat stringFormat = new StringFormat() { LineAlignment = StringAlignment.Far, Alignment = StringAlignment.Center })
                    for (int x = 0; x < binCount; x++)
                    {
                        Rectangle rect = GetControlRectFromBinIndex(x);
                        pe.Graphics.FillRectangle(brush, rect);
                        pe.Graphics.DrawRectangle(pen, rect);
                        // Each bar is filled, outlined and labelled with its bin's mid value to
                        // two decimals, aligned to the bottom of the bar.
                        pe.Graphics.DrawString(Histogram.GetBinMidValue(x).ToString("n2"), font, Brushes.Black, rect, stringFormat);
                    }
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            UpdateDiagram();
        }

        private void UpdateDiagram()
        {
            // Fixed margins of 30 on the left and right, 10 at the top and 20 at the bottom: an
            // 800 by 450 control gives diagramRect (30, 10, 740, 420).
            int scalaLeft = 30;
            int pageRight = Width - 30;
            int pageBottom = Height - 20;
            int scalaTop = 10;

            diagramRect = new Rectangle(scalaLeft, scalaTop, pageRight - scalaLeft, pageBottom - scalaTop);

            // The y-axis label takes the total value count, while bar heights use MaxFreq.
            scalaMaxFreq = Histogram.ValCount;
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
            ResumeLayout(false);
        }
    }
}
