/*
 * Draws a rounded, arrow-tipped marker that shows a number and can be positioned by the point of
 * its arrow. Size and Alignment feed UpdateGraphicsPath, which rebuilds one GraphicsPath and the
 * text rectangle. OnPaint fills that path and centers the text inside the body. Mouse down and up,
 * plus an application-wide message filter, set private pressed and hover flags, and each flag
 * repaints the marker in a different fill color. Setters raise PropertyChanged so bindings can
 * follow, and the message filter registered in the constructor has to be removed again in Dispose.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ColorBarControl
{
    /// <summary>
    /// A custom user Control to act as a Slider for a ColorBar
    /// </summary>
    public class Slider : Control, INotifyPropertyChanged
    {
        #region Properties
        /// <summary>
        /// Current Value of the Slider
        /// </summary>
        public double Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
                // Text overrides only the getter, so this assignment runs the inherited
                // Control.Text setter with the rounded string, and Control's text-change handling
                // sees each new value.
                Text = Text;
            }
        }
        /// <summary>
        /// The value the control will display
        /// </summary>
        public override string Text
        {
            // Math.Round rounds to even by default, so with DecimalPlaces 2 a value of 1.125 shows
            // as "1.12". ToString uses the current culture's decimal separator.
            get
            {
                // ROUND CURRENT VALUE TO AMOUNT OF DECIMALPLACES
                return Math.Round(Value, DecimalPlaces).ToString();
            }
        }
        /// <summary>
        /// Number of decimal places the the Control will display
        /// </summary>
        public int DecimalPlaces { get; set; } = 2;

        /// <summary>
        /// <see cref="GraphicsPath"/> of the Control
        /// </summary>
        public GraphicsPath GraphicsPath
        {
            // Returns the current path object. UpdateGraphicsPath replaces it with a new instance
            // on each rebuild, so a reference held from earlier keeps the earlier shape.
            get
            {
                return path;
            }
        }
        /// <summary>
        /// Size of the Control
        /// </summary>
        [SettingsBindable(true)]
        public new Size Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                base.Size = value;
                OnPropertyChanged("Size");
                // base.Size already raises SizeChanged, whose handler rebuilds the path as well.
                // This call also covers the assignment in InitializeComponent, which runs before
                // that handler is attached.
                UpdateGraphicsPath();
            }
        }
        /// <summary>
        /// The width of the Control
        /// </summary>
        public new int Width
        {
            get
            {
                return base.Width;
            }
            set
            {
                base.Width = value;
                UpdateGraphicsPath();
            }
        }
        /// <summary>
        /// The height of the Control
        /// </summary>
        public new int Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                // ENSURE VALUE IS UNEVEN
                if (value % 2 == 0) value++;
                // An odd height makes (Height - 1) / 2 a whole number, so the tip of a Left or
                // Right arrow falls on a pixel row. For example, 40 becomes 41, with the tip at
                // row 20.
                base.Height = value;
                UpdateGraphicsPath();
            }
        }
        /// <summary>
        /// Location of the upper Left corner of the <see cref="GraphicsPath"/>
        /// </summary>
        [SettingsBindable(true)]
        public new Point Location
        {
            get
            {
                return base.Location;
            }
            set
            {
                // Compared first so that PropertyChanged for Location fires only on a real move.
                // The ArrowLocation setter relies on this to announce the move.
                if(value != base.Location)
                {
                    base.Location = value;
                    OnPropertyChanged("Location");
                }
            }
        }
        /// <summary>
        /// Location of the arrow point of the <see cref="GraphicsPath"/>
        /// </summary>
        [SettingsBindable(true)]
        public PointF ArrowLocation
        {
            get
            {
                // The tip depends on Alignment. For Left it is at the left edge and the vertical middle:
                // Location (10, 50) with Height 41 gives (10, 70), which is where the arrow is drawn.
                PointF offset = GetArrowOffset();
                return new PointF(Location.X + offset.X, Location.Y + offset.Y);
            }
            set
            {
                if (value != ArrowLocation)
                {
                    PointF offset = GetArrowOffset();
                    // This is the inverse of the getter: the tip minus the alignment offset,
                    // rounded to whole pixels. With Top alignment and Width 100, setting (60, 30)
                    // gives Location (10, 30). The Location notification fires before the
                    // ArrowLocation one.
                    Location = new Point((int)Math.Round(value.X - offset.X), (int)Math.Round(value.Y - offset.Y));
                    OnPropertyChanged("ArrowLocation");
                }
            }
        }
        /// <summary>
        /// Returns the arrow tip relative to the control's top-left corner, using the same
        /// arithmetic UpdateGraphicsPath uses for the triangle, so the reported tip matches the
        /// drawn one. For Width 100 the result is 50 - round(19.8) + round(40) / 2 = 50 - 20 + 20 =
        /// 50, the horizontal middle. Bottom uses Height - 2 because the drawn tip sits one row
        /// above the last row. Any alignment not listed falls to the Left offset.
        /// </summary>
        private PointF GetArrowOffset()
        {
            float arrowX = Width / 2.0f - (int)Math.Round((Width - 1) / 5.0f) + (int)Math.Round(Width / 2.5f) / 2.0f;
            switch (Alignment)
            {
                case EAlignment.Top: return new PointF(arrowX, 0);
                case EAlignment.Right: return new PointF(Width - 1, (Height - 1) / 2.0f);
                case EAlignment.Bottom: return new PointF(arrowX, Height - 2);
                default: return new PointF(0, (Height - 1) / 2.0f);
            }
        }
        /// <summary>
        /// Alignment of the Slider
        /// Determines the shape of the <see cref="GraphicsPath"/> and the Arrow Point
        /// </summary>
        [DefaultValue(EAlignment.Left)]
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
                    _alignment = value;
                    // Rebuilds the path immediately, because both the body rectangle and the side
                    // that carries the arrow depend on alignment. No PropertyChanged is raised for
                    // this property.
                    UpdateGraphicsPath();
                    Invalidate();
                }
            }
        }

        #region UIProps
        /// <summary>
        /// BackColor of the Slider
        /// </summary>
        [DefaultValue(typeof(Color), "Transparent")]
        public override Color BackColor
        {
            // Always reports Transparent and discards any assigned color, so everything outside
            // the arrow-shaped path shows the parent. This needs the SupportsTransparentBackColor
            // style set in the constructor.
            get
            {
                return Color.Transparent;
            }
            set
            {
                base.BackColor = Color.Transparent;
            }
        }
        /// <summary>
        /// The color of the control
        /// </summary>
        [DefaultValue(typeof(Color), "10; 100; 200")]
        public Color SliderColor
        {
            get { return _sliderColor; }
            set
            {
                if (value != _sliderColor)
                {
                    _sliderColor = value;
                    OnPropertyChanged("SliderColor");
                    Invalidate();
                }
            }
        }

        private Color _sliderColor = Color.FromArgb(10, 100, 200);

        /// <summary>
        /// Color the Slider will be painted when clicked
        /// </summary>
        [DefaultValue(typeof(Color), "160; 30; 144; 255")]
        public Color ActiveColor
        {
            get { return _activeColor; }
            set
            {
                if (value != _activeColor)
                {
                    _activeColor = value;
                    OnPropertyChanged("ActiveColor");
                    Invalidate();
                }
            }
        }

        private Color _activeColor = Color.FromArgb(160, 30, 144, 255);

        /// <summary>
        /// Color the Control will be painted when the Mouse is over the Slider
        /// </summary>
        [DefaultValue(typeof(Color), "200; 30; 144; 255")]
        public Color HoverColor
        {
            get { return _hoverColor; }
            set
            {
                if (value != _hoverColor)
                {
                    _hoverColor = value;
                    OnPropertyChanged("HoverColor");
                    Invalidate();
                }
            }
        }

        private Color _hoverColor = Color.FromArgb(200, Color.DodgerBlue);

        /// <summary>
        /// Set only by the global mouse-move handler. A change raises PropertyChanged and repaints,
        /// so OnPaint can switch to HoverColor.
        /// </summary>
        private bool IsMouseHover
        {
            get { return _isMouseHover; }
            set
            {
                if (value != _isMouseHover)
                {
                    _isMouseHover = value;
                    OnPropertyChanged("IsMouseHover");
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Set by the MouseDown and MouseUp handlers and, unlike IsMouseHover, raises no
        /// PropertyChanged. While it is true, OnPaint uses ActiveColor whatever the hover state.
        /// </summary>
        private bool IsMouseDown
        {
            get { return _isMouseDown; }
            set
            {
                if (value != _isMouseDown)
                {
                    _isMouseDown = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or Sets the Suffix the Control will display.
        /// </summary>
        [DefaultValue("")]
        public string TextSuffix
        {
            get
            { 
                return _textSuffix;
            }
            set
            {
                // Repaints on every assignment, even when the suffix is unchanged. The suffix is
                // appended to Text only at paint time.
                _textSuffix = value;
                Invalidate();
            }
        }
        #endregion
        #endregion
        /// <summary>
        /// Local container for the <see cref="GraphicsPath"/> of the Control.
        /// Use the Readonly Propert<see cref="GraphicsPath"/> instead.
        /// </summary>
        private GraphicsPath path = new GraphicsPath();

        /// <summary>
        /// The body of the marker without the arrow, set by UpdateGraphicsPath. OnPaint uses it as
        /// the text layout box, so the number is centered on the body rather than on the whole
        /// control.
        /// </summary>
        private RectangleF rectSize;
        private StringFormat textFormat = new StringFormat();
        /// <summary>
        /// Registered with Application, so it sees mouse messages bound for any window of the
        /// thread. Its MouseMove event feeds OnGlobalMouseMove, which is how hover gets cleared
        /// after the pointer leaves.
        /// </summary>
        private MouseMessageFilter mouseFilter;
        private string _textSuffix = "";

        private bool _isMouseHover;
        private bool _isMouseDown;
        private double _value;
        private EAlignment _alignment;


        /// <summary>
        /// Raised through OnPropertyChanged for Size, Location, ArrowLocation, SliderColor,
        /// ActiveColor, HoverColor and IsMouseHover.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// Default Constructor for the <see cref="Slider"/>
        /// </summary>
        public Slider()
        {
            // Must come before InitializeComponent, which assigns BackColor. WinForms rejects a
            // transparent back color on a control without this style, and the overridden setter
            // always passes Transparent.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            // Sets the 100 x 41 size through this class's Size setter, which builds a first path,
            // and wires the size and mouse handlers.
            InitializeComponent();

            DoubleBuffered = true;
            ResizeRedraw = true;

            textFormat.Alignment = StringAlignment.Center;
            textFormat.LineAlignment = StringAlignment.Center;

            // Rebuilds the path for the final constructed state. The Size assignment in
            // InitializeComponent already built one.
            UpdateGraphicsPath();

            // Registered once per instance and removed in Dispose. Until then, the application's
            // filter list holds the filter, whose event holds this control.
            mouseFilter = new MouseMessageFilter();
            Application.AddMessageFilter(mouseFilter);
            mouseFilter.MouseMove += OnGlobalMouseMove;
        }

        /// <summary>
        /// Checks if the given Point is inside the <see cref="GraphicsPath"/>
        /// </summary>
        /// <param name="point">Point to test</param>
        /// <returns></returns>
        public bool IsInBounds(PointF point)
        {
            // Tests against the arrow-shaped path, which is built in client coordinates, so the
            // point must be client-relative. Points in the cut-off corners or beside the arrow
            // return false.
            return path.IsVisible(point);
        }
        /// <summary>
        /// calculates the <see cref="GraphicsPath"/> with all the Size and Alignment properties
        /// </summary>
        protected void UpdateGraphicsPath()
        {
            // A zero dimension keeps the previous path and rectSize unchanged.
            if (Size.Width == 0 || Size.Height == 0) return;
            path = new GraphicsPath();
            // Corner arcs and arrow depth both scale with the shorter side: 100 x 41 gives ceil(41
            // / 6) = 7 for each. AddArc takes this value as the size of the bounding square, so
            // each corner is a quarter circle 7 pixels across.
            int cornerRadius = (int)Math.Ceiling((Width < Height ? Width : Height) / 6.0);
            int arrowSize = (int)Math.Ceiling((Width < Height ? Width : Height) / 6.0);
            RectangleF rectArrow;
            // Each case reserves arrowSize pixels on one side for the arrow and traces the outline
            // clockwise from the top-left arc, inserting the arrow's three points between the arcs
            // of that side. GraphicsPath joins consecutive segments with straight lines, and
            // FillPath closes the figure.
            switch (Alignment)
            {
                case EAlignment.Top:

                    rectSize = new RectangleF(ClientRectangle.Left, ClientRectangle.Top + arrowSize, Width, Height - arrowSize);
                    // The arrow base is round(width / 2.5) wide and starts round((width - 1) / 5)
                    // left of center. Width 100 gives a 40-pixel base from x 30 to 70, with the
                    // tip at x 50, y 0.
                    rectArrow = new RectangleF(rectSize.Left + rectSize.Width / 2 - (int)Math.Round((rectSize.Width - 1) / 5), ClientRectangle.Top, (int)Math.Round(rectSize.Width / 2.5f), Height - rectSize.Height);

                    GraphicsPath.AddArc(rectSize.Left, rectSize.Top, cornerRadius, cornerRadius, 180, 90);
                    GraphicsPath.AddLines(new PointF[3] {
                        new PointF(rectArrow.Left, rectArrow.Bottom),
                        new PointF(rectArrow.Left + rectArrow.Width / 2, rectArrow.Top),
                        new PointF(rectArrow.Right, rectArrow.Bottom)
                    });
                    GraphicsPath.AddArc(rectSize.Right - 1 - cornerRadius, rectSize.Top, cornerRadius, cornerRadius, 270, 90);
                    GraphicsPath.AddArc(rectSize.Right - 1 - cornerRadius, rectSize.Bottom - 1 - cornerRadius, cornerRadius, cornerRadius, 0, 90);
                    GraphicsPath.AddArc(rectSize.Left, rectSize.Bottom - 1 - cornerRadius, cornerRadius, cornerRadius, 90, 90);

                    break;
                case EAlignment.Right:

                    rectSize = new RectangleF(ClientRectangle.Left, ClientRectangle.Top, Width - arrowSize, Height);
                    // The arrow box starts at rectSize.Width, the first column right of the body,
                    // and is arrowSize wide, so the tip lands on column Width - 1.
                    rectArrow = new RectangleF(rectSize.Width, rectSize.Left + rectSize.Height / 2 - (int)Math.Round((rectSize.Height - 1) / 5), Width - rectSize.Width, (int)Math.Round(rectSize.Height / 2.5f));


                    GraphicsPath.AddArc(rectSize.Left, rectSize.Top, cornerRadius, cornerRadius, 180, 90);
                    GraphicsPath.AddArc(rectSize.Right - 1 - cornerRadius, rectSize.Top, cornerRadius, cornerRadius, 270, 90);
                    GraphicsPath.AddLines(new PointF[3] {
                        new PointF(rectArrow.X, rectArrow.Y),
                        new PointF(rectArrow.X + rectArrow.Width - 1, rectArrow.Y + (rectArrow.Height - 1) / 2.0f),
                        new PointF(rectArrow.X, rectArrow.Y + rectArrow.Height - 1),
                    });
                    GraphicsPath.AddArc(rectSize.Right - 1 - cornerRadius, rectSize.Bottom - 1 - cornerRadius, cornerRadius, cornerRadius, 0, 90);
                    GraphicsPath.AddArc(rectSize.Left, rectSize.Bottom - 1 - cornerRadius, cornerRadius, cornerRadius, 90, 90);

                    break;
                case EAlignment.Bottom:

                    rectSize = new RectangleF(ClientRectangle.Left, ClientRectangle.Top, Width, Height - arrowSize);
                    // The arrow box starts on the body's last row, rectSize.Bottom - 1. The
                    // triangle therefore overlaps the body by one pixel, and its tip lands at
                    // Height - 2.
                    rectArrow = new RectangleF(rectSize.Left + rectSize.Width / 2 - (int)Math.Round((rectSize.Width - 1) / 5), rectSize.Bottom - 1, (int)Math.Round(rectSize.Width / 2.5f), Height - rectSize.Height);


                    GraphicsPath.AddArc(rectSize.Left, rectSize.Top, cornerRadius, cornerRadius, 180, 90);
                    GraphicsPath.AddArc(rectSize.Right - 1 - cornerRadius, rectSize.Top, cornerRadius, cornerRadius, 270, 90);
                    GraphicsPath.AddArc(rectSize.Right - 1 - cornerRadius, rectSize.Bottom - 1 - cornerRadius, cornerRadius, cornerRadius, 0, 90);
                    GraphicsPath.AddLines(new PointF[3] {
                    new PointF(rectArrow.Right - 1, rectArrow.Top),
                    new PointF(rectArrow.Left + rectArrow.Width / 2, rectArrow.Bottom - 1),
                    new PointF(rectArrow.Left, rectArrow.Top)
                });
                    GraphicsPath.AddArc(rectSize.Left, rectSize.Bottom - 1 - cornerRadius, cornerRadius, cornerRadius, 90, 90);

                    break;
                case EAlignment.Left:

                    rectSize = new RectangleF(ClientRectangle.Left + arrowSize, ClientRectangle.Top, Size.Width - arrowSize, Height);
                    // For 100 x 41 the body is (7, 0, 93, 41) and the arrow box is (0, 12.5, 7,
                    // 16). The triangle runs from (7, 12.5) to the tip at (0, 20) and back to (7,
                    // 27.5).
                    rectArrow = new RectangleF(ClientRectangle.Left, rectSize.Top + rectSize.Height / 2 - (int)Math.Round((rectSize.Height - 1) / 5), Width - rectSize.Width, (int)Math.Round(rectSize.Height / 2.5f));

                    GraphicsPath.AddArc(rectSize.Left, rectSize.Top, cornerRadius, cornerRadius, 180, 90);
                    GraphicsPath.AddArc(rectSize.Right - 1 - cornerRadius, rectSize.Top, cornerRadius, cornerRadius, 270, 90);
                    GraphicsPath.AddArc(rectSize.Right - 1 - cornerRadius, rectSize.Bottom - 1 - cornerRadius, cornerRadius, cornerRadius, 0, 90);
                    GraphicsPath.AddArc(rectSize.Left, rectSize.Bottom - 1 - cornerRadius, cornerRadius, cornerRadius, 90, 90);
                    GraphicsPath.AddLines(new PointF[3] {
                        new PointF(rectArrow.X + rectArrow.Width, rectArrow.Y),
                        new PointF(rectArrow.X, rectArrow.Y + (rectArrow.Height - 1) / 2.0f),
                        new PointF(rectArrow.X + rectArrow.Width, rectArrow.Y + rectArrow.Height - 1),
                    });

                    break;
                default:

                    // For an alignment outside the four cases, the new path stays empty, so
                    // FillPath draws nothing.
                    rectSize = RectangleF.Empty;

                    break;
            }
        }
        /// <summary>
        /// Paints only the path and the text; the transparent back color leaves everything else to
        /// the parent.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            //UPDATE STYLE PROPS
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            e.Graphics.InterpolationMode = InterpolationMode.HighQualityBilinear;
            e.Graphics.PixelOffsetMode = PixelOffsetMode.Half;

            // Pressed takes priority over hover, and hover over the base SliderColor.
            Color fillColor;
            // DETERMINE FILLCOLOR
            if (IsMouseDown) fillColor = ActiveColor;
            else if (IsMouseHover) fillColor = HoverColor;
            else fillColor = SliderColor;

            //DRAW SLIDER BASE AND ARROWPART
            e.Graphics.FillPath(new SolidBrush(fillColor), GraphicsPath);
            // DRAW TEXT
            e.Graphics.DrawString(Text + TextSuffix, Font, new SolidBrush(ForeColor), rectSize, textFormat);
        }

        protected void Slider_MouseDown(object sender, MouseEventArgs e)
        {
            IsMouseDown = true;
        }

        protected void Slider_MouseUp(object sender, MouseEventArgs e)
        {
            IsMouseDown = false;
        }

        /// <summary>
        /// Treats e.Location as a screen point and converts it to client coordinates. Hover uses
        /// the full client rectangle, not the path, so the transparent corners count as hover too.
        /// </summary>
        private void OnGlobalMouseMove(object sender, MouseEventArgs e)
        {
            IsMouseHover = ClientRectangle.Contains(PointToClient(e.Location));
        }

        /// <summary>
        /// Callers in this class pass the name explicitly; CallerMemberName fills it in only when
        /// the argument is omitted.
        /// </summary>
        public void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        // PRIVATE STUFF
        private void OnSizeChanged(object sender, EventArgs e)
        {
            UpdateGraphicsPath();
        }

        /// <summary>
        /// The BackColor assignment ends up Transparent through the override. SizeChanged is wired
        /// after the Size assignment, so that first resize does not reach OnSizeChanged.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Slider
            // 
            this.BackColor = System.Drawing.Color.DodgerBlue;
            this.ForeColor = System.Drawing.Color.White;
            this.Size = new System.Drawing.Size(100, 41);
            this.SizeChanged += new System.EventHandler(this.OnSizeChanged);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Slider_MouseDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Slider_MouseUp);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Unhooks the handler and removes the filter from Application before base disposal,
        /// whatever the value of disposing. Setting the field to null makes a second Dispose call
        /// skip this block.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (mouseFilter != null)
            {
                mouseFilter.MouseMove -= OnGlobalMouseMove;
                Application.RemoveMessageFilter(mouseFilter);

                mouseFilter = null;
            }

            base.Dispose(disposing);
        }
    }
}
