/*
 * A form that shows lines in a LineView, with X and Y tick marks and a toolbar. Adding lines,
 * coordinate translation and the range values pass straight through to the LineView. The form
 * re-raises its painting events, and the tick marks take its minimum and maximum whenever
 * RangesChanged fires. Mouse moves over the view store a focus point and redraw it, and the view's
 * Paint handler draws gray crosshair lines through that point.
 */
using ColorBarControl;
using LANNELIO;
using System.Drawing.Drawing2D;

namespace Tirescan.Forms;

public class LineGraph : Form
{
	public PointF focusPoint;

	private System.ComponentModel.IContainer components;
	private LineView lineView;
	private TickMark tickMarkY;
	private TickMark tickMarkX;
	private ToolStrip toolStrip;
	private ToolStripButton tbtnSameScale;

	public ToolStrip ToolStrip => toolStrip;

	public Rectangle LineViewRectangle => new(lineView.Location, lineView.Size);

	public float MinX => lineView.MinX;
	public float MaxX => lineView.MaxX;
	public float MinY => lineView.MinY;
	public float MaxY => lineView.MaxY;

	public event PaintEventHandler LinesPainting;
	public event PaintEventHandler LinesPainted;

	public LineGraph()
	{
		InitializeComponent();
		lineView.LinesPainting += (sender, e) =>
		{
			LinesPainting?.Invoke(sender, e);
		};
		lineView.LinesPainted += (sender, e) =>
		{
			LinesPainted?.Invoke(sender, e);
		};
		// Called once by hand so the tick marks match the view's starting ranges before any
		// RangesChanged event.
		graphControl_RangesChanged(null, EventArgs.Empty);
	}

	public void AddLine(PointF[] points, float invalid, Pen pen, bool interpolateInvalids)
	{
		lineView.AddLine(points, invalid, pen, interpolateInvalids);
	}

	public PointF TranslateToCtlPos(PointF point)
	{
		return TranslateToCtlPos(point.X, point.Y);
	}
	public PointF TranslateToCtlPos(float x, float y)
	{
		return lineView.TranslateToCtlPos(x, y);
	}
	public RectangleF TranslateToCtlRect(RectangleF rect)
	{
		return TranslateToCtlRect(rect.X, rect.Y, rect.Width, rect.Height);
	}
	public RectangleF TranslateToCtlRect(float x, float y, float width, float height)
	{
		return lineView.TranslateToCtlRect(x, y, width, height);
	}
	public PointF TranslateToGraphPos(PointF point)
	{
		return TranslateToGraphPos(point.X, point.Y);
	}
	public PointF TranslateToGraphPos(float x, float y)
	{
		return lineView.TranslateToGraphPos(x, y);
	}

	private void UpdateFocusPoint(Point point)
	{
		// The point is in LineView client pixels, because it comes from that control's MouseMove.
		focusPoint = point;
		lineView.Invalidate();
	}

	private void graphControl_MouseMove(object sender, MouseEventArgs e)
	{
		UpdateFocusPoint(e.Location);
	}

	private void tbtnSameScale_Click(object sender, EventArgs e)
	{
		// Sets the form width so that width / height equals X range / Y range. Example: X 0..200,
		// Y 0..100 and Height 400 give Width 800.
		float aspectRatio = (lineView.MaxX - lineView.MinX) / (float)(lineView.MaxY - lineView.MinY);
		Width = (int)Math.Round(Height * aspectRatio);
	}

	private void graphControl_SizeChanged(object sender, EventArgs e)
	{
		// A resize moves the crosshair back to the top-left corner.
		UpdateFocusPoint(Point.Empty);
	}

	private void graphControl_RangesChanged(object sender, EventArgs e)
	{
		tickMarkX.Minimum = lineView.MinX;
		tickMarkX.Maximum = lineView.MaxX;
		tickMarkY.Minimum = lineView.MinY;
		tickMarkY.Maximum = lineView.MaxY;
	}

	private void graphControl_Paint(object sender, PaintEventArgs e)
	{
		e.Graphics.DrawLine(Pens.Gray, 0, focusPoint.Y, lineView.Width, focusPoint.Y);
		e.Graphics.DrawLine(Pens.Gray, focusPoint.X, 0, focusPoint.X, lineView.Height);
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
		System.ComponentModel.ComponentResourceManager resources = new(typeof(LineGraph));
		tickMarkY = new TickMark();
		tickMarkX = new TickMark();
		lineView = new LineView();
		toolStrip = new ToolStrip();
		tbtnSameScale = new ToolStripButton();
		toolStrip.SuspendLayout();
		SuspendLayout();
		// 
		// tickMarkY
		// 
		tickMarkY.Alignment = EAlignment.Left;
		tickMarkY.Dock = DockStyle.Left;
		tickMarkY.Location = new Point(0, 39);
		tickMarkY.Margin = new Padding(4, 4, 4, 4);
		tickMarkY.Maximum = 100D;
		tickMarkY.Minimum = 0D;
		tickMarkY.Name = "tickMarkY";
		tickMarkY.Padding = new Padding(0, 0, 0, 50);
		tickMarkY.RightToLeft = RightToLeft.Yes;
		tickMarkY.Size = new Size(78, 930);
		tickMarkY.TabIndex = 1;
		tickMarkY.Text = "tickMark1";
		// 
		// tickMarkX
		// 
		tickMarkX.Alignment = EAlignment.Bottom;
		tickMarkX.Dock = DockStyle.Bottom;
		tickMarkX.Location = new Point(78, 919);
		tickMarkX.Margin = new Padding(4, 4, 4, 4);
		tickMarkX.Maximum = 100D;
		tickMarkX.Minimum = 0D;
		tickMarkX.Name = "tickMarkX";
		tickMarkX.Size = new Size(1582, 50);
		tickMarkX.TabIndex = 2;
		tickMarkX.Text = "tickMark2";
		// 
		// lineView
		// 
		lineView.Dock = DockStyle.Fill;
		lineView.Location = new Point(78, 39);
		lineView.Margin = new Padding(4, 4, 4, 4);
		lineView.Name = "lineView";
		lineView.Size = new Size(1582, 880);
		lineView.TabIndex = 0;
		lineView.Text = "graphControl1";
		lineView.RangesChanged += graphControl_RangesChanged;
		lineView.SizeChanged += graphControl_SizeChanged;
		lineView.Paint += graphControl_Paint;
		lineView.MouseMove += graphControl_MouseMove;
		// 
		// toolStrip
		// 
		toolStrip.ImageScalingSize = new Size(32, 32);
		toolStrip.Items.AddRange(new ToolStripItem[] { tbtnSameScale });
		toolStrip.Location = new Point(0, 0);
		toolStrip.Name = "toolStrip";
		toolStrip.Padding = new Padding(0, 0, 2, 0);
		toolStrip.Size = new Size(1660, 39);
		toolStrip.TabIndex = 3;
		toolStrip.Text = "toolStrip1";
		// 
		// tbtnSameScale
		// 
		tbtnSameScale.DisplayStyle = ToolStripItemDisplayStyle.Text;
		tbtnSameScale.Image = (Image)resources.GetObject("tbtnSameScale.Image");
		tbtnSameScale.ImageTransparentColor = Color.Magenta;
		tbtnSameScale.Name = "tbtnSameScale";
		tbtnSameScale.Size = new Size(62, 36);
		tbtnSameScale.Text = "X=Y";
		tbtnSameScale.Click += tbtnSameScale_Click;
		// 
		// LineGraph
		// 
		AutoScaleDimensions = new SizeF(12F, 25F);
		AutoScaleMode = AutoScaleMode.Font;
		ClientSize = new Size(1660, 969);
		Controls.Add(lineView);
		Controls.Add(tickMarkX);
		Controls.Add(tickMarkY);
		Controls.Add(toolStrip);
		Margin = new Padding(4, 4, 4, 4);
		Name = "LineGraph";
		Text = "Graph";
		toolStrip.ResumeLayout(false);
		toolStrip.PerformLayout();
		ResumeLayout(false);
		PerformLayout();
	}
}
