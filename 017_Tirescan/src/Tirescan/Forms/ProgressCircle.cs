using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Tirescan.Forms;

/// <summary>
/// Busy indicator: an arc that turns while the control is visible.
/// </summary>
public class ProgressCircle : Control
{
	private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
	private int angle;

	public ProgressCircle()
	{
		SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
		Size = new Size(48, 48);
		timer.Tick += (s, e) =>
		{
			angle = (angle + 30) % 360;
			Invalidate();
		};
	}

	[DefaultValue(typeof(Color), "SteelBlue")]
	public Color CircleColor { get; set; } = Color.SteelBlue;

	protected override void OnVisibleChanged(EventArgs e)
	{
		base.OnVisibleChanged(e);
		timer.Enabled = Visible;
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		base.OnPaint(e);
		int size = Math.Min(ClientSize.Width, ClientSize.Height) - 8;
		if (size <= 0)
			return;

		e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
		var rect = new Rectangle((ClientSize.Width - size) / 2, (ClientSize.Height - size) / 2, size, size);
		using var pen = new Pen(CircleColor, Math.Max(2, size / 10)) { StartCap = LineCap.Round, EndCap = LineCap.Round };
		e.Graphics.DrawArc(pen, rect, angle, 270);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing)
			timer.Dispose();
		base.Dispose(disposing);
	}
}
