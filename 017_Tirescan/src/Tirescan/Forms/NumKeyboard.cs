using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Tirescan.Forms;

/// <summary>
/// On-screen number pad for touch input: each key raises <see cref="NumKeyPressed"/> with its
/// character (Back for the delete key, Enter for the enter key).
/// </summary>
[DefaultEvent(nameof(NumKeyPressed))]
public class NumKeyboard : UserControl
{
	private readonly TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, RowCount = 5 };
	private readonly Button btnEnter;

	public event KeyPressEventHandler? NumKeyPressed;

	public NumKeyboard()
	{
		for (int i = 0; i < 3; i++)
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f / 3));
		for (int i = 0; i < 5; i++)
			table.RowStyles.Add(new RowStyle(SizeType.Percent, 20f));

		string separator = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
		string[] keys = { "7", "8", "9", "4", "5", "6", "1", "2", "3", separator, "0", "⌫" };
		for (int i = 0; i < keys.Length; i++)
		{
			char keyChar = keys[i] == "⌫" ? (char)Keys.Back : keys[i][0];
			table.Controls.Add(CreateKey(keys[i], keyChar), i % 3, i / 3);
		}
		btnEnter = CreateKey("↵", (char)Keys.Enter);
		table.Controls.Add(btnEnter, 0, 4);
		table.SetColumnSpan(btnEnter, 3);
		Controls.Add(table);
		Size = new Size(180, 240);
	}

	[DefaultValue(true)]
	public bool EnableEnterButton
	{
		get => _enableEnterButton;
		set => btnEnter.Visible = _enableEnterButton = value;
	}
	private bool _enableEnterButton = true;

	[DefaultValue(typeof(Color), "Control")]
	public Color KeyboardColor
	{
		get => table.BackColor;
		set => table.BackColor = value;
	}

	private Button CreateKey(string text, char keyChar)
	{
		var button = new Button { Text = text, Dock = DockStyle.Fill, Margin = new Padding(2), TabStop = false, UseVisualStyleBackColor = true };
		button.Click += (s, e) => NumKeyPressed?.Invoke(this, new KeyPressEventArgs(keyChar));
		return button;
	}
}
