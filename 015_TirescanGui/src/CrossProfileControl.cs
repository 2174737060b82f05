/*
 * Draws a cross-section profile as a line chart on a double-buffered panel: a measured polyline
 * from Points and a dashed envelope from EnvelopePoints, both in real value units. Setting Points
 * can reset the X and Y ranges automatically. Every range setter and every resize calls
 * UpdateValues, which turns the ranges and the client size into pixels-per-unit factors. OnPaint
 * then maps each value through TranslateToCoordinate with those factors, drawing the envelope
 * first and the measured line over it. Property changes are reported through
 * INotifyPropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace Tirescan.Gui
{
    public partial class CrossProfileControl : Panel, INotifyPropertyChanged
    {
        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region fields

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Pixels per value unit along X, kept by UpdateValues; 0 when the X range has no width.
        /// </summary>
        private float stepCooX;
        private float stepCooY;
        private float rangeValueX;
        private float rangeValueY;
        private PointF[] _points;
        private PointF[] _envelopPoints;
        [DefaultValue(0)] private float _minimumX;
        [DefaultValue(0)] private float _maximumX;
        [DefaultValue(0)] private float _minimumY;
        [DefaultValue(0)] private float _maximumY;

        #endregion

        public PointF[] Points
        {
            get { return _points; }
            set
            {
                _points = value;
                if (_points != null)
                {
                    try
                    {
                        // Max and Min throw on an empty sequence, for example when every X is NaN.
                        // The empty catch then keeps the previous range, and because both passes
                        // share one try, the Y pass is skipped as well.
                        if (AutoUpdateXRange)
                        {
                            float max = _points.Where(point => !float.IsNaN(point.X)).Select(point => point.X).Max();
                            float min = _points.Where(point => !float.IsNaN(point.X)).Select(point => point.X).Min();
                            if (max < min)
                            {
                                MinimumX = min;
                                MaximumX = max;
                            }
                            else
                            {
                                // Each bound setter moves the opposite bound along when they would
                                // cross, so the range ends as [min, max] in either order. For
                                // example, an old range of 0..10 and a new one of 20..30 sets max
                                // 30, then min 20, with no clamping.
                                MaximumX = max;
                                MinimumX = min;
                            }
                        }
                        if (AutoUpdateYRange)
                        {
                            float max = _points.Where(point => !float.IsNaN(point.Y)).Select(point => point.Y).Max();
                            float min = _points.Where(point => !float.IsNaN(point.Y)).Select(point => point.Y).Min();                            
                            if (max < min)
                            {
                                MinimumY = min;
                                MaximumY = max;
                            }
                            else
                            {
                                MaximumY = max;
                                MinimumY = min;
                            }
                        }
                    }
                    catch { }
                }
                // Raised even when the array is null, and after any range updates.
                OnPropertyChanged("Points");
            }
        }

        /// <summary>
        /// Umhüllende, reale unskalierte Werte
        /// </summary>
        public PointF[] EnvelopePoints
        {
            get { return _envelopPoints; }
            set
            {
                _envelopPoints = value;
                // Unlike Points, the envelope never changes the ranges and does not invalidate the
                // control by itself; it shows on the next paint.
                OnPropertyChanged("EnvelopePoints");
            }
        }
        [DefaultValue(true)] 
        public bool AutoUpdateXRange { get; set; } = true;
        [DefaultValue(true)]
        public bool AutoUpdateYRange { get; set; } = true;
        public float MinimumX
        {
            get { return _minimumX; }
            set
            {
                // Raising the maximum to match keeps MaximumX >= MinimumX, so UpdateValues never
                // sees a negative span from this setter.
                if (value > _maximumX)
                {
                    _maximumX = value;
                }
                this._minimumX = value;
                UpdateValues();
                OnPropertyChanged("Minimum");
            }
        }
        public float MaximumX
        {
            get { return _maximumX; }
            set
            {
                // Lowering the minimum keeps the pair ordered when a maximum below the current
                // minimum is set.
                if (value < _minimumX)
                {
                    _minimumX = value;
                }
                this._maximumX = value;
                UpdateValues();
                OnPropertyChanged("Maximum");
            }
        }
        public float MinimumY
        {
            get { return _minimumY; }
            set
            {
                if (value > _maximumY)
                {
                    _maximumY = value;
                }
                this._minimumY = value;                
                UpdateValues();
                OnPropertyChanged("Minimum");
            }
        }
        public float MaximumY
        {
            get { return _maximumY; }
            set
            {
                if (value < _minimumY)
                {
                    _minimumY = value;
                }
                this._maximumY = value;
                UpdateValues();
                OnPropertyChanged("Maximum");
            }
        }

        public Pen MeasurelinePen { get; set; } = new Pen(Color.Black);
        /// <summary>
        /// GDI+ reads dash pattern entries as multiples of the pen width, so this is 3 widths on
        /// and 1 off at width 1.5.
        /// </summary>
        public Pen EnvelopPen { get; set; } = new Pen(Color.FromArgb(0, 255, 0), 1.5f) { DashStyle = DashStyle.Dash, DashPattern = new float[] { 3f, 1f } };        
        public Pen InvalidValuePen { get; set; } = new Pen(Color.Red);
        public Pen ScalaPen { get; set; } = new Pen(Color.FromArgb(128, Color.Black));
        public Font ScalaFont { get; set; } = new Font("Arial" , 8.25f);
        public CrossProfileControl()
        {
            InitializeComponent();
            // Painting goes through an off-screen buffer, which avoids flicker when the chart is
            // redrawn on every resize.
            DoubleBuffered = true;
        }
        /// <summary>
        /// The scale factors follow from the client size: with Width 200 and X from 0 to 50,
        /// stepCooX is 200 / 50 = 4 pixels per unit. A range with no width gives 0, which collapses
        /// every point onto the left or bottom edge.
        /// </summary>
        private void UpdateValues()
        {
            this.stepCooX = MaximumX > MinimumX ? (this.ClientRectangle.Width) / (MaximumX - MinimumX) : 0;
            this.stepCooY = MaximumY > MinimumY ? (this.ClientRectangle.Height) / (MaximumY - MinimumY) : 0;
            this.rangeValueX = this.MaximumX - this.MinimumX;
            this.rangeValueY = this.MaximumY - this.MinimumY;

        }
        /// <summary>
        /// Walks neighbouring pairs and draws current-to-next with MeasurelinePen when the current
        /// point lies inside both ranges and the next point's Y is in range. When the next Y is out
        /// of range, the current position is held in pointmissing, and the next in-range point is
        /// joined to it with InvalidValuePen. PointF.Empty stands for no pending point.
        /// </summary>
        protected void DrawLines(Graphics g)
        {
            if (Points != null)
            {
                PointF pointmissing = new PointF();

                int dim = Points.Length;
                // The loop stops one short of the end because each step also reads i + 1.
                for (int i = 0; i < dim - 1; i++)
                {
                    if (Points[i].X >= MinimumX && Points[i].Y >= MinimumY
                        && Points[i].X <= MaximumX && Points[i].Y <= MaximumY)
                    {
                        PointF current = TranslateToCoordinate(Points[i]);
                        if (!pointmissing.IsEmpty)
                        {
                            g.DrawLine(InvalidValuePen, pointmissing, current);
                            pointmissing = PointF.Empty;
                        }
                        if (Points[i + 1].Y >= MinimumY && Points[i + 1].Y <= MaximumY)
                        {
                            PointF next = TranslateToCoordinate(Points[i + 1]);
                            g.DrawLine(MeasurelinePen, current, next);
                            pointmissing = PointF.Empty;
                        }
                        else
                        {
                            pointmissing = current;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Splits the envelope at NaN entries into runs of connected points and draws each run as
        /// its own dashed polyline.
        /// </summary>
        protected void DrawEnvelopeLines(Graphics g)
        {
            if (EnvelopePoints != null)
            {
                var batch = new List<PointF>(0);
                foreach (PointF point in EnvelopePoints)
                {
                    // missing value, draw old batch and start a new
                    if (float.IsNaN(point.X) || float.IsNaN(point.Y))
                    {
                        // A single point cannot form a line, so runs of one point are dropped.
                        if (batch.Count > 1)
                        {
                            g.DrawLines(EnvelopPen, batch.ToArray());
                        }
                        batch.Clear();
                    }
                    else
                    {
                        batch.Add(TranslateToCoordinate(point));
                    }
                }
                // draw the last batch if necessary
                if (batch.Count > 1)
                {
                    g.DrawLines(EnvelopPen, batch.ToArray());
                }
            }
        }
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);           

            pe.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            pe.Graphics.CompositingQuality = CompositingQuality.HighQuality;
            pe.Graphics.InterpolationMode = InterpolationMode.Bilinear;
            // A NaN bound would turn every translated coordinate into NaN, so nothing is drawn
            // until all four bounds are numbers.
            if (float.IsNaN(MinimumX) || float.IsNaN(MaximumX) || float.IsNaN(MinimumY) || float.IsNaN(MaximumY))
                return;

            // The envelope is drawn first so the measured line is painted on top of it.
            DrawEnvelopeLines(pe.Graphics);
            DrawLines(pe.Graphics);
        }
        /// <summary>
        /// Translates a value point into client coordinates
        /// </summary>
        protected PointF TranslateToCoordinate(PointF point)
        {
            // Y is flipped because screen Y grows downward: with Height 100 and a Y range of 0..20
            // (stepCooY 5), the value 4 lands at 100 - 20 = 80 pixels.
            return new PointF((point.X - MinimumX) * stepCooX, (this.ClientRectangle.Height) - ((point.Y - MinimumY) * stepCooY));
        }
        protected PointF TranslateToValue(PointF point)
        {
            // This is the inverse of TranslateToCoordinate: pixel 80 in the example above gives
            // (100 - 80) / 5 + 0 = 4.
            return new PointF(point.X / stepCooX + MinimumX, ((this.ClientRectangle.Height) - point.Y) / stepCooY + MinimumY);
        }        
        protected override void OnSizeChanged(EventArgs e)
        {
            // base.OnSizeChanged raises SizeChanged, and its handler wired in InitializeComponent
            // recomputes the scale before this repaint request.
            base.OnSizeChanged(e);
            Invalidate();
        }

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void CrossProfileControl_SizeChanged(object sender, EventArgs e)
        {
            // The scale must be recomputed before repainting, or the chart would keep the old
            // pixels-per-unit after a resize.
            UpdateValues();            
            Invalidate();
        }
    }
}
