/*
 * Plots polylines inside a bordered panel, with a vertical tick-mark axis docked left and a
 * horizontal one docked bottom. Lines are kept in a list. AddPlotLine and AddPlotLines can rescale
 * the axis bounds from the given lines, and RescaleAuto rescales from all of them. Each bound
 * property stores its value and pushes it to the matching tick mark on the UI thread. The panel's
 * Paint handler maps every point into panel pixels using those bounds, then paints each entry of
 * UserControls as a filled rectangle with its text.
 */
using ColorBarControl;

namespace Tirescan.Forms;

internal class TestForm : Form
{
    /// <summary>
    /// One polyline: consecutive Points are joined with LinePen when the panel paints.
    /// </summary>
    public class PlotLine
    {
        public PointF[] Points;
        public Pen LinePen;

        public PlotLine()
        {
        }

        public PlotLine(PointF[] points, Pen linePen)
        {
            Points = points;
            LinePen = linePen;
        }
    }

    private List<PlotLine> plotLines = new List<PlotLine>();
    /// <summary>
    /// These default bounds of 0..100 match the Minimum and Maximum that InitializeComponent gives
    /// both tick marks, so the axes and the plot agree before any rescale.
    /// </summary>
    private float _minimumX;
    private float _maximumX = 100f;
    private float _minimumY;
    private float _maximumY = 100f;

    private System.ComponentModel.IContainer components = null;
    private TickMark tickMarkHeight;
    private Panel panelContent;
    private TickMark tickMarkWidth;

    public ControlCollection UserControls { get; private set; }
    public Panel DrawSurface
    {
        get { return this.panelContent; } // return the panel control to draw on.
    }

    public float MinimumX
    {
        get
        {
            return _minimumX;
        }
        set
        {
            // The field is written first so Paint and the getter see the new bound even while the
            // tick-mark update is still being marshaled.
            _minimumX = value;
            // Invoke blocks the calling thread until the tick mark is updated on the form's UI
            // thread, so the bound can be set from a worker thread.
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(() =>
                {
                    tickMarkWidth.Minimum = value;
                }));
            }
            else
                tickMarkWidth.Minimum = value;
        }
    }
    public float MaximumX
    {
        get
        {
            return _maximumX;
        }

        set
        {
            _maximumX = value;
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(() =>
                {
                    tickMarkWidth.Maximum = value;
                }));
            }
            else
                tickMarkWidth.Maximum = value;
        }
    }
    public float MinimumY
    {
        get
        {
            return _minimumY;
        }
        set
        {
            _minimumY = value;
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(() =>
                {
                    tickMarkHeight.Minimum = value;
                }));
            }
            else
                tickMarkHeight.Minimum = value;
        }
    }
    public float MaximumY
    {
        get
        {
            return _maximumY;
        }

        set
        {
            _maximumY = value;
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(() =>
                {
                    tickMarkHeight.Maximum = value;
                }));
            }
            else
                tickMarkHeight.Maximum = value;
        }
    }

    public TestForm()
    {
        InitializeComponent();
        UserControls = new ControlCollection(this);
        ResizeRedraw = true;
    }

    public void AddPlotLine(PlotLine newLine, bool rescale)
    {
        // Rescaling here uses only the new line, so the axes become that line's extent alone, not
        // the union with earlier lines; RescaleAuto covers all stored lines.
        plotLines.Add(newLine);
        if (rescale)
        {
            ScalePictureWithPlotlines(new[] { newLine });
        }
    }

    public void AddPlotLine(PointF[] points, Pen linePen, bool rescale)
    {
        this.AddPlotLine(new PlotLine(points, linePen), rescale);
    }

    public void AddPlotLines(PlotLine[] lines, bool rescale)
    {
        foreach (var l in lines)
        {
            plotLines.Add(l);
        }
        if (rescale)
        {
            ScalePictureWithPlotlines(lines);
        }
    }

    public void AddControl(Control control)
    {
        control.Parent = panelContent;
        UserControls.Add(control);
    }

    public void AddControls(Control[] controls)
    {
        foreach (var control in controls)
        {
            this.AddControl(control);
        }
    }

    /// <summary>
    /// Sets all four bounds to the combined extent of every stored line.
    /// </summary>
    public void RescaleAuto()
    {
        ScalePictureWithPlotlines(this.plotLines.ToArray());
    }

    private void ScalePictureWithPlotlines(PlotLine[] lines)
    {
        // These start at the opposite extremes so the first non-empty line's values always replace
        // them. If every line is empty, they are written out unchanged, for example MinimumX =
        // float.MaxValue.
        float minX = float.MaxValue;
        float maxX = float.MinValue;
        float minY = float.MaxValue;
        float maxY = float.MinValue;
        foreach (var plotLine in lines)
        {
            // Enumerable.Min and Max throw on an empty sequence, so lines without points are
            // skipped.
            if (plotLine.Points.Length == 0)
                continue;
            var linesMinX = plotLine.Points.Min(v => v.X);
            if(linesMinX < minX)
            {
                minX = linesMinX;
            }
            var linesMaxX = plotLine.Points.Max(v => v.X);
            if (linesMaxX > maxX)
            {
                maxX = linesMaxX;
            }

            var linesMinY = plotLine.Points.Min(v => v.Y);
            if (linesMinY < minY)
            {
                minY = linesMinY;
            }
            var linesMaxY = plotLine.Points.Max(v => v.Y);
            if (linesMaxY > maxY)
            {
                maxY = linesMaxY;
            }
        }
        // Each setter also updates its tick mark, so the axis labels follow the new extent.
        this.MinimumX = minX;
        this.MaximumX = maxX;
        this.MinimumY = minY;
        this.MaximumY = maxY;
    }

    private void panelContent_Paint(object sender, PaintEventArgs e)
    {
        var g = e.Graphics;
        // With no lines, nothing is scaled and only the user controls are drawn.
        if(plotLines.Count > 0)
        {
            // Pixels per data unit. For example, a 500-pixel-wide panel with MinimumX 0 and
            // MaximumX 100 gives 5, so X = 20 lands at pixel 100. A 400-pixel height with Y bounds
            // 0..200 gives 2, so Y = 50 lands at 400 − 100 = 300.
            var widthScale = panelContent.ClientRectangle.Width / (this.MaximumX - this.MinimumX);
            var heightScale = panelContent.ClientRectangle.Height / (this.MaximumY - this.MinimumY);
            foreach (var plotLine in this.plotLines)
            {
                // Each pass draws the segment from point i to point i + 1, so a line with a single
                // point draws nothing.
                for (int i = 0; i < plotLine.Points.Length - 1; i++)
                {
                    // A NaN in either endpoint drops just that segment, leaving a gap in the line.
                    if (float.IsNaN(plotLine.Points[i].X) || float.IsNaN(plotLine.Points[i].Y)
                        || float.IsNaN(plotLine.Points[i + 1].X) || float.IsNaN(plotLine.Points[i + 1].Y))
                    {
                        continue;
                    }
                    // Y is flipped so larger values appear higher; the MinimumX/MinimumY offsets
                    // are subtracted before scaling.
                    g.DrawLine(plotLine.LinePen,
                        (plotLine.Points[i].X - this.MinimumX) * widthScale,
                        panelContent.ClientRectangle.Height - (plotLine.Points[i].Y - this.MinimumY) * heightScale,
                        (plotLine.Points[i + 1].X - this.MinimumX) * widthScale,
                        panelContent.ClientRectangle.Height - (plotLine.Points[i + 1].Y - this.MinimumY) * heightScale);
                }
            }
        }
        // The entries of UserControls are painted by hand onto the panel: the Bounds are filled in
        // wheat, and Text is drawn at Location in the control's font and fore color.
        foreach (Control userControl in this.UserControls)
        {
            var bmp = new Bitmap(userControl.Width, userControl.Height);
            g.FillRectangle(Brushes.Wheat, userControl.Bounds);
            g.DrawString(userControl.Text, userControl.Font, new SolidBrush(userControl.ForeColor), userControl.Location);
        }
    }

    /// <summary>
    /// Invalidating on resize repaints the plot, since both scale factors depend on the panel's
    /// size.
    /// </summary>
    private void panelContent_SizeChanged(object sender, EventArgs e)
    {
        this.panelContent.Invalidate();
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
        this.tickMarkHeight = new TickMark();
        this.panelContent = new Panel();
        this.tickMarkWidth = new TickMark();
        this.SuspendLayout();
        // 
        // tickMarkHeight
        // 
        this.tickMarkHeight.Alignment = EAlignment.Vertical;
        this.tickMarkHeight.Dock = DockStyle.Left;
        this.tickMarkHeight.Location = new Point(0, 0);
        this.tickMarkHeight.Maximum = 100D;
        this.tickMarkHeight.Minimum = 0D;
        this.tickMarkHeight.Name = "tickMarkHeight";
        this.tickMarkHeight.Padding = new Padding(0, 0, 0, 27);
        this.tickMarkHeight.RightToLeft = RightToLeft.Yes;
        this.tickMarkHeight.Size = new Size(40, 531);
        this.tickMarkHeight.TabIndex = 0;
        this.tickMarkHeight.Text = "tickMark1";
        // 
        // panelContent
        // 
        this.panelContent.BorderStyle = BorderStyle.FixedSingle;
        this.panelContent.Dock = DockStyle.Fill;
        this.panelContent.Location = new Point(40, 0);
        this.panelContent.Name = "panelContent";
        this.panelContent.Size = new Size(966, 504);
        this.panelContent.TabIndex = 1;
        this.panelContent.SizeChanged += new EventHandler(this.panelContent_SizeChanged);
        this.panelContent.Paint += new PaintEventHandler(this.panelContent_Paint);
        // 
        // tickMarkWidth
        // 
        this.tickMarkWidth.Alignment = EAlignment.Horizontal;
        this.tickMarkWidth.Dock = DockStyle.Bottom;
        this.tickMarkWidth.Location = new Point(40, 504);
        this.tickMarkWidth.Maximum = 100D;
        this.tickMarkWidth.Minimum = 0D;
        this.tickMarkWidth.Name = "tickMarkWidth";
        this.tickMarkWidth.Size = new Size(966, 27);
        this.tickMarkWidth.TabIndex = 2;
        this.tickMarkWidth.Text = "tickMark2";
        // 
        // TestForm
        // 
        this.AutoScaleDimensions = new SizeF(6F, 13F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.BackColor = Color.White;
        this.ClientSize = new Size(1006, 531);
        this.Controls.Add(this.panelContent);
        this.Controls.Add(this.tickMarkWidth);
        this.Controls.Add(this.tickMarkHeight);
        this.Name = "TestForm";
        this.Text = "TestForm";
        this.ResumeLayout(false);
    }
}
