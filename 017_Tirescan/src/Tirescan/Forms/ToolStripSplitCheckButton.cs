using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Tirescan.Forms;

/// <summary>
/// Split button whose button part is a check button: a click on it toggles <see cref="Checked"/>
/// before ButtonClick is raised; a checked button is drawn highlighted.
/// </summary>
public class ToolStripSplitCheckButton : ToolStripSplitButton
{
	private bool _checked;

	public event EventHandler? CheckedChanged;

	[DefaultValue(false)]
	public bool Checked
	{
		get => _checked;
		set
		{
			if (value == _checked)
				return;
			_checked = value;
			Invalidate();
			CheckedChanged?.Invoke(this, EventArgs.Empty);
		}
	}

	[DefaultValue(true)]
	public bool CheckOnClick { get; set; } = true;

	protected override void OnButtonClick(EventArgs e)
	{
		if (CheckOnClick)
			Checked = !Checked;
		base.OnButtonClick(e);
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		base.OnPaint(e);
		if (Checked)
		{
			var bounds = ButtonBounds;
			using var brush = new SolidBrush(Color.FromArgb(60, SystemColors.Highlight));
			e.Graphics.FillRectangle(brush, bounds);
			e.Graphics.DrawRectangle(SystemPens.Highlight, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
		}
	}
}
