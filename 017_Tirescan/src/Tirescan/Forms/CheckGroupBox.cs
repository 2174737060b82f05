using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Tirescan.Forms;

/// <summary>
/// Group box whose caption is a check box; while it is unchecked the group's other controls are
/// disabled.
/// </summary>
[DefaultBindingProperty(nameof(Checked))]
public class CheckGroupBox : GroupBox
{
	private readonly CheckBox checkBox = new CheckBox { AutoSize = true, Location = new Point(8, 0), Checked = true, UseMnemonic = false };

	public event EventHandler? CheckedChanged;

	public CheckGroupBox()
	{
		checkBox.CheckedChanged += (s, e) =>
		{
			UpdateChildrenEnabled();
			CheckedChanged?.Invoke(this, EventArgs.Empty);
		};
		Controls.Add(checkBox);
	}

	[DefaultValue(true)]
	[Bindable(true)]
	public bool Checked
	{
		get => checkBox.Checked;
		set => checkBox.Checked = value;
	}

	[Browsable(true)]
	public override string Text
	{
		get => checkBox.Text;
		set => checkBox.Text = value;
	}

	protected override void OnFontChanged(EventArgs e)
	{
		base.OnFontChanged(e);
		checkBox.Font = Font;
	}

	protected override void OnControlAdded(ControlEventArgs e)
	{
		base.OnControlAdded(e);
		if (e.Control != checkBox)
			e.Control.Enabled = Checked;
	}

	private void UpdateChildrenEnabled()
	{
		foreach (Control control in Controls)
		{
			if (control != checkBox)
				control.Enabled = Checked;
		}
	}
}
