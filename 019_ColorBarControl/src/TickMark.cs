/*
 * Draws a numeric scale along one edge of the control: labelled main ticks, plus unlabelled half
 * and sub ticks, between Minimum and Maximum. UpdateTickMarks picks a step of 1, 2, 5 or 10 times
 * a power of ten from the range, the axis length and the font height. It stores each tick in
 * dictionaries keyed by its rounded pixel position, which OnPaint then reads. Changes to the
 * range, alignment, size, padding or right-to-left setting each rebuild those dictionaries.
 * TranslateToCoordinate and TranslateToValue share one linear scale, and PostPaint lets
 * subscribers draw over the finished scale.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace ColorBarControl
{
    public class TickMark : Control, INotifyPropertyChanged
    {
        /// <summary>
        /// Starting as NaN makes the constructor's Minimum = 0 and Maximum = 100 count as changes,
        /// because NaN compares unequal to everything. The change events and a tick rebuild
        /// therefore run.
        /// </summary>
        private double _minimum = double.NaN;
        private double _maximum = double.NaN;
        private int _decimalPlaces = 1;
        private EAlignment _alignment;

        /// <summary>
        /// Keyed by pixel position along the axis after rounding, with the tick's number as the
        /// value. Values that round to the same pixel share one key.
        /// </summary>
        protected Dictionary<int, double> mainTickmarks;
        protected Dictionary<int, double> halfTickMarks;
        protected Dictionary<int, double> subTickMarks;

        public event EventHandler RangeChanged;
        /// <summary>
        /// Raised with the new value, before RangeChanged.
        /// </summary>
        public event ValueChangedEventHandler MinimumChanged;
        public event ValueChangedEventHandler MaximumChanged;
        public event EventHandler AlignmentChanged;
        /// <summary>
        /// Raised at the end of OnPaint with the same PaintEventArgs, so handlers draw on top of
        /// the ticks and labels.
        /// </summary>
        public event PaintEventHandler PostPaint;
        public event PropertyChangedEventHandler PropertyChanged;

        [DefaultValue(0)]
        public virtual double Minimum
        {
            get
            {
                return _minimum;
            }
            set
            {
                if(value != _minimum)
                {
                    _minimum = value;
                    OnMinimumChanged(new ValueChangedEventArgs(value));
                    OnPropertyChanged("Minimum");
                }
            }
        }
        [DefaultValue(100)]
        public virtual double Maximum
        {
            get
            {
                return _maximum;
            }
            set
            {
                if (value != _maximum)
                {
                    _maximum = value;
                    OnMaximumChanged(new ValueChangedEventArgs(value));
                    OnPropertyChanged("Maximum");
                }
            }
        }

        [DefaultValue(typeof(EAlignment), "Left")]
        public EAlignment Alignment
        {
            get
            {
                return _alignment;
            }
            set
            {
                if (value != _alignment)
                {
                    // Only a switch between the horizontal pair (Top, Bottom) and the vertical
                    // pair (Left, Right) swaps Width and Height. A 40 x 150 vertical scale becomes
                    // 150 x 40, so the axis keeps its length.
                    if((_alignment == EAlignment.Top || _alignment == EAlignment.Bottom) && (value == EAlignment.Left || value == EAlignment.Right) || (_alignment == EAlignment.Left || _alignment == EAlignment.Right) && (value == EAlignment.Top || value == EAlignment.Bottom))
                    {
                        var width = Width;
                        Width = Height;
                        Height = width;
                    }
                    _alignment = value;
                    AlignmentChanged?.Invoke(this, EventArgs.Empty);
                    OnPropertyChanged("Alignment");
                    // The SizeChanged rebuild triggered by the swap ran with the old alignment;
                    // this rebuild uses the new one.
                    UpdateTickMarks();
                    Invalidate();
                }
            }
        }
        [DefaultValue(1)]
        public int DecimalPlaces
        {
            get
            {
                return _decimalPlaces;
            }
            set
            {
                // Triggers no repaint; the new count shows at the next paint.
                _decimalPlaces = value;
            }
        }

        /// <summary>
        /// The extent of the drawing area along the axis: width for Top and Bottom, height for Left
        /// and Right.
        /// </summary>
        private int Length
        {
            get
            {
                if (Alignment == EAlignment.Top || Alignment == EAlignment.Bottom) return DrawingRectangle.Width;
                else return DrawingRectangle.Height;
            }
        }
        
        /// <summary>
        /// The client area shrunk by Padding on every side. The third and fourth arguments are
        /// width and height, so a 40 x 150 client with padding 5 gives (5, 5, 30, 140).
        /// </summary>
        protected Rectangle DrawingRectangle
        {
            get
            {
                return new Rectangle(
                    ClientRectangle.Left + Padding.Left,
                    ClientRectangle.Top + Padding.Top,
                    ClientRectangle.Right - Padding.Horizontal,
                    ClientRectangle.Bottom - Padding.Vertical
                );
            }
        }

        public TickMark()
        {
            Minimum = 0;
            Maximum = 100;

            InitializeComponent();

            DoubleBuffered = true;
            ResizeRedraw = true;

            // InitializeComponent sets the size before SizeChanged is wired, so the ticks for the
            // 40 x 150 default are built here.
            UpdateTickMarks();
        }

        protected void UpdateTickMarks()
        {
            // An empty or inverted range clears all three sets, leaving no ticks to draw.
            if (Minimum >= Maximum)
            {
                subTickMarks.Clear();
                halfTickMarks.Clear();
                mainTickmarks.Clear();
                return;
            }
            // Aims for one label per 2.5 font heights on a vertical axis and one per 5 on a
            // horizontal axis, where labels are wider. The range divided by that slot count is the
            // raw step. Length 150 with Font.Height 15 gives 4 slots, so a 0 to 100 range has a
            // raw step of 25.
            double rawInterval;
            if (Alignment == EAlignment.Left || Alignment == EAlignment.Right) 
            {
                rawInterval = (Maximum - Minimum) / (Length / (Font.Height * 2.5));
            }
            else 
            {
                rawInterval = (Maximum - Minimum) / (Length / (Font.Height * 5));
            }
            // A Length below zero, when the padding exceeds the client size, would make the step
            // negative.
            if (rawInterval < 0) rawInterval *= -1;
            

            // Splits the step into a power of ten f and a mantissa rounded to an integer from 1 to
            // 10. A raw step of 25 gives f = 10 and a mantissa of (int)(2.5 + 0.5) = 3.
            var exp = Math.Floor(Math.Log10(rawInterval));
            var f = Math.Pow(10, exp);
            var spacing = (int)(rawInterval / f + 0.5);
            var spacing2 = 0.5;
            var spacing10 = 0.25;
            

            // Snaps the mantissa up to 2, 5 or 10 and picks matching half and sub steps. A
            // mantissa of 1 keeps the defaults of halves at 0.5 and quarters at 0.25. The mantissa
            // 3 becomes 5, giving main ticks every 50 and sub ticks every 10.
            if (spacing > 5)
            {
                spacing = 10;
                spacing2 = 5;
                spacing10 = 1;
            }else if(spacing > 2)
            {
                spacing = 5;
                // NaN switches half ticks off for a step of 5: the half-tick loop starts at NaN,
                // and NaN <= Maximum is false.
                spacing2 = double.NaN;
                spacing10 = 1;
            }else if(spacing > 1)
            {
                spacing = 2;
                spacing2 = 1;
                spacing10 = 0.5;
            }


            var interval = spacing * f;
            // The dictionaries are replaced only below this point, so a zero, negative or NaN step
            // leaves the previous tick sets in place.
            if (interval <= 0 || double.IsNaN(interval)) return;

            spacing2 *= f;
            spacing10 *= f;

            mainTickmarks = new Dictionary<int, double>();
            // Main ticks start at the first multiple of the step at or above Minimum; Minimum 3
            // with a step of 50 starts at 50.
            for (double pos = Math.Ceiling(Minimum / interval)* interval; pos<= Maximum; pos += interval)
            {
                var y = TranslateToCoordinate(pos);
                mainTickmarks.Add((int)Math.Round(y), pos);
            }

            halfTickMarks = new Dictionary<int, double>();
            for (double pos = Math.Ceiling(Minimum / spacing2) * spacing2; pos <= Maximum; pos += spacing2)
            {
                var y = TranslateToCoordinate(pos);
                halfTickMarks.Add((int)Math.Round(y), pos);
            }

            subTickMarks = new Dictionary<int, double>();
            var start = Math.Ceiling(Minimum / spacing10) * spacing10;
            // If Minimum is not on the sub grid it gets its own mark first, so the start of the
            // scale is marked either way.
            if (start != Minimum) subTickMarks.Add((int)Math.Round(TranslateToCoordinate(Minimum)), Minimum);
            while (start <= Maximum)
            {
                var coord = (int)Math.Round(TranslateToCoordinate(start));
                // Skips a value whose pixel is already taken and keeps the first value there, so
                // crowded sub ticks cannot collide.
                if (!subTickMarks.ContainsKey(coord)) subTickMarks.Add(coord, start);
                start += spacing10;
            }
            // Marks Maximum too when the last sub tick is not Maximum itself. If the last entry
            // already sits at Maximum's pixel, its value is replaced instead of adding a second
            // key.
            if(subTickMarks.Last().Value != Maximum)
            {
                var max = (int)Math.Round(TranslateToCoordinate(Maximum));
                if (subTickMarks.Last().Key != max) subTickMarks.Add(max, Maximum);
                else subTickMarks[max] = Maximum;
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);

            // Tick lengths and the label gap scale with the font. Font.Height 15 gives 8, 5 and 3
            // pixels for main, half and sub ticks (7.5 rounds to the even 8) and a 10-pixel gap.
            var mainLine = (int)Math.Round((Font.Height / 2f));
            var halfLine = (int)Math.Round((Font.Height / 3f));
            var subLine = (int)Math.Round((Font.Height / 5f));
            var textOffset = (float)Math.Round((Font.Height / 1.5f));

            var textFormat = new StringFormat();
            // Horizontal scales center each label on its tick's x, with the text's top at the
            // given y. Vertical scales center each label on its tick's y, starting at the given x.
            if(Alignment == EAlignment.Top || Alignment == EAlignment.Bottom)
            {
                textFormat.LineAlignment = StringAlignment.Near;
                textFormat.Alignment = StringAlignment.Center;
            }
            else
            {
                textFormat.LineAlignment = StringAlignment.Center;
                textFormat.Alignment = StringAlignment.Near;
            }


            // Only main ticks get labels. Every tick runs inward from the aligned edge, so a Left
            // scale draws rightwards from DrawingRectangle.Left.
            foreach (var kvPair in mainTickmarks)
            {
                var text = ValueToString(kvPair.Value);
                if (Alignment == EAlignment.Left)
                {
                    pe.Graphics.DrawLine(new Pen(ForeColor), DrawingRectangle.Left, kvPair.Key, DrawingRectangle.Left + mainLine, kvPair.Key);
                    pe.Graphics.DrawString(text, Font, new SolidBrush(ForeColor), DrawingRectangle.Left + textOffset, kvPair.Key, textFormat);
                }
                else if (Alignment == EAlignment.Right)
                {
                    pe.Graphics.DrawLine(new Pen(ForeColor), DrawingRectangle.Right - 1 - mainLine, kvPair.Key, DrawingRectangle.Right - 1, kvPair.Key);
                    // The label is moved left by its measured width, so it ends textOffset pixels
                    // inside the right edge, mirroring the Left layout.
                    pe.Graphics.DrawString(text, Font, new SolidBrush(ForeColor), DrawingRectangle.Right - 1-  pe.Graphics.MeasureString(text, Font).Width - textOffset, kvPair.Key, textFormat);
                }
                else if (Alignment == EAlignment.Top)
                {
                    pe.Graphics.DrawLine(new Pen(ForeColor), kvPair.Key, DrawingRectangle.Top, kvPair.Key, DrawingRectangle.Top + mainLine);
                    pe.Graphics.DrawString(text, Font, new SolidBrush(ForeColor), kvPair.Key, DrawingRectangle.Top + textOffset, textFormat);
                }
                else if (Alignment == EAlignment.Bottom)
                {
                    pe.Graphics.DrawLine(new Pen(ForeColor), kvPair.Key, DrawingRectangle.Bottom - 1 - mainLine, kvPair.Key, DrawingRectangle.Bottom - 1);
                    // Moved up by the measured text height, so the label ends textOffset above the
                    // bottom edge.
                    pe.Graphics.DrawString(text, Font, new SolidBrush(ForeColor), kvPair.Key, DrawingRectangle.Bottom - 1 - pe.Graphics.MeasureString(text, Font).Height - textOffset, textFormat);
                }
            }
            // Half and sub ticks are drawn after the main ones with shorter lines, so where they
            // share a pixel the longer main tick still shows.
            foreach (var kvPair in halfTickMarks)
            {
                if (Alignment == EAlignment.Left)
                {
                    pe.Graphics.DrawLine(new Pen(ForeColor), DrawingRectangle.Left, kvPair.Key, DrawingRectangle.Left + halfLine, kvPair.Key);
                }
                else if (Alignment == EAlignment.Right)
                {
                    pe.Graphics.DrawLine(new Pen(ForeColor), DrawingRectangle.Right - 1 - halfLine, kvPair.Key, DrawingRectangle.Right - 1, kvPair.Key);
                }
                else if (Alignment == EAlignment.Top)
                {
                    pe.Graphics.DrawLine(new Pen(ForeColor), kvPair.Key, DrawingRectangle.Top, kvPair.Key, DrawingRectangle.Top + halfLine);
                }
                else if (Alignment == EAlignment.Bottom)
                {
                    pe.Graphics.DrawLine(new Pen(ForeColor), kvPair.Key, DrawingRectangle.Bottom - 1 - halfLine, kvPair.Key, DrawingRectangle.Bottom - 1);
                }
            }
            foreach (var kvPair in subTickMarks)
            {
                if (Alignment == EAlignment.Left)
                {
                    pe.Graphics.DrawLine(new Pen(ForeColor), DrawingRectangle.Left, kvPair.Key, DrawingRectangle.Left + subLine, kvPair.Key);
                }
                else if (Alignment == EAlignment.Right)
                {
                    pe.Graphics.DrawLine(new Pen(ForeColor), DrawingRectangle.Right - 1 - subLine, kvPair.Key, DrawingRectangle.Right - 1, kvPair.Key);
                }
                else if (Alignment == EAlignment.Top)
                {
                    pe.Graphics.DrawLine(new Pen(ForeColor), kvPair.Key, DrawingRectangle.Top, kvPair.Key, DrawingRectangle.Top + subLine);
                }
                else if (Alignment == EAlignment.Bottom)
                {
                    pe.Graphics.DrawLine(new Pen(ForeColor), kvPair.Key, DrawingRectangle.Bottom - 1 - subLine, kvPair.Key, DrawingRectangle.Bottom - 1);
                }
            }
            PostPaint?.Invoke(this, pe);
        }

        /// <summary>
        /// A linear map in which Minimum lands on the first pixel of the drawing area and Maximum
        /// on the last. On a vertical axis of height 150 with range 0 to 100, the value 50 maps to
        /// 149 / 100 × 50 = 74.5 from the top. Any RightToLeft value other than No, Inherit
        /// included, measures from the far end instead.
        /// </summary>
        public double TranslateToCoordinate(double value)
        {
            // An inverted range maps every value to 0.
            if (Minimum > Maximum) return 0;
            double newVal;
            if (Alignment == EAlignment.Left || Alignment == EAlignment.Right)
            {
                newVal = ((DrawingRectangle.Height - 1) / (Maximum - Minimum)) * (value - Minimum);
                if (RightToLeft == RightToLeft.No) newVal += DrawingRectangle.Top;
                else newVal = DrawingRectangle.Bottom - newVal;
            }
            else
            {
                newVal = ((DrawingRectangle.Width - 1) / (Maximum - Minimum)) * (value - Minimum);
                if (RightToLeft == RightToLeft.No) newVal += DrawingRectangle.Left;
                else newVal = DrawingRectangle.Right - newVal;
            }
            return newVal;
        }

        /// <summary>
        /// Feeds pixels back through the same scale: 74 on the vertical 150-pixel axis above gives
        /// 74 × 100 / 149 ≈ 49.66.
        /// </summary>
        public double TranslateToValue(double coordinate)
        {
            if (Minimum > Maximum) return 0;
            double newVal;
            // Inverse of TranslateToCoordinate: the first pixel of the drawing area is Minimum, the last Maximum.
            if (Alignment == EAlignment.Left || Alignment == EAlignment.Right)
                newVal = ((coordinate - DrawingRectangle.Top) * ((Maximum - Minimum)) / (DrawingRectangle.Height - 1)) + Minimum;
            else
                newVal = ((coordinate - DrawingRectangle.Left) * ((Maximum - Minimum)) / (DrawingRectangle.Width - 1)) + Minimum;

            // Only RightToLeft.Yes mirrors the value within the range; with 0 to 100, 30 becomes
            // 70.
            if (RightToLeft == RightToLeft.Yes) newVal = Maximum + Minimum - newVal;
            // The result passes through float, so callers get single precision inside a double.
            return Convert.ToSingle(newVal);
        }

        private string ValueToString(double value)
        {
            // Rounds first, then formats with one or two decimals. 50 shows as "50.0", and with
            // DecimalPlaces 3 the format still cuts 1.234 to "1.23".
            return Math.Round(value, DecimalPlaces).ToString("0.0#");
        }

        private void OnSizeChanged(object sender, EventArgs e)
        {
            UpdateTickMarks();
        }

        /// <summary>
        /// Raises RangeChanged before rebuilding, so handlers still see the previous tick sets; the
        /// rebuild and repaint follow.
        /// </summary>
        public virtual void OnRangeChanged(EventArgs e)
        {
            RangeChanged?.Invoke(this, e);
            UpdateTickMarks();
            Invalidate();
        }

        public virtual void OnMinimumChanged(ValueChangedEventArgs e)
        {
            // For a Minimum change the order is MinimumChanged, then RangeChanged with the rebuild
            // and repaint, and finally PropertyChanged from the setter.
            MinimumChanged?.Invoke(this, e);
            OnRangeChanged(EventArgs.Empty);
        }

        public virtual void OnMaximumChanged(ValueChangedEventArgs e)
        {
            MaximumChanged?.Invoke(this, e);
            OnRangeChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Padding moves DrawingRectangle, so every pixel key has to be recomputed.
        /// </summary>
        private void TickMark_PaddingChanged(object sender, EventArgs e)
        {
            UpdateTickMarks();
            Invalidate();
        }

        /// <summary>
        /// Reversing the direction moves every tick, so the pixel keys are recomputed.
        /// </summary>
        private void TickMark_RightToLeftChanged(object sender, EventArgs e)
        {
            UpdateTickMarks();
            Invalidate();
        }

        protected void OnPropertyChanged([CallerMemberName]string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }



        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires SizeChanged, PaddingChanged and RightToLeftChanged, and each of them rebuilds the
        /// ticks.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Size = new System.Drawing.Size(40, 150);
            this.RightToLeftChanged += new System.EventHandler(this.TickMark_RightToLeftChanged);
            this.SizeChanged += new System.EventHandler(this.OnSizeChanged);
            this.PaddingChanged += new System.EventHandler(this.TickMark_PaddingChanged);
            this.ResumeLayout(false);

        }
    }
}
