/*
 * Draws a status indicator: a circle glyph coloured by state, beside a text label. Its bool state
 * can be bound in either sense through On or OnInverted. Every state or colour change runs
 * UpdateLed, which swaps the glyph and its colour. State changes also raise PropertyChanged and
 * OnChanged, so bindings and designer-wired handlers follow along.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Tirescan.Forms
{
  [DefaultEvent(nameof(OnChanged))]
  public class LedControl : UserControl, INotifyPropertyChanged
  {
    public const string CYCLE_FULL = "●";
    public const string CYCLE_EMPTY = "○";
    private bool _on;

    private IContainer? components;
    private TableLayoutPanel tableLayoutPanel = null!;
    private Label ledOn = null!;
    private Label lblText = null!;

    /// <summary>
    /// Acts only on a real change, in this order: redraw, PropertyChanged for On, PropertyChanged
    /// for OnInverted, then OnChanged. Setting the same value raises nothing.
    /// </summary>
    [DefaultValue(false)] public bool On
    {
      get => _on;
      set
      {
        if (value != _on)
        {
          _on = value;
          UpdateLed();
          RaiseOnPropertyChanged();
          RaiseOnPropertyChanged(nameof(OnInverted));
          OnOnChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Acts only when the request differs from the current inverse. For example, with On true,
    /// setting OnInverted to true gives value == On, so On becomes false and On's setter raises
    /// every notice.
    /// </summary>
    [DefaultValue(true)] public bool OnInverted
    {
      get => !_on;
      set
      {
        if (value == On)
        {
          On = !value;
          RaiseOnPropertyChanged();
        }
      }
    }

    [DefaultValue(typeof(Color), "83, 157, 21")] public Color ColorOn
    {
      get => _colorOn;
      // Colour changes redraw at once but raise no change notice.
      set { _colorOn = value; UpdateLed(); }
    }

    [DefaultValue(typeof(Color), "217, 38, 38")] public Color ColorOff
    {
      get => _colorOff;
      set { _colorOff = value; UpdateLed(); }
    }

    [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Bindable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), DefaultValue("NAME"), Localizable(true)]
    public override string Text
    {
      // Read from the label; the setter writes both base Text and the label so the two stay equal.
      get => lblText.Text;
      [param: AllowNull] set
      {
        if (value != Text)
        {
          base.Text = value;
          lblText.Text = value;
          RaiseOnPropertyChanged();
        }
      }
    }

    [DefaultValue(true)] public override bool AutoSize
    {
      get => base.AutoSize;
      set => base.AutoSize = value;
    }

    public event EventHandler? OnChanged;
    public event PropertyChangedEventHandler? PropertyChanged;

    public Color _colorOn = Color.FromArgb(83, 157, 21);
    public Color _colorOff = Color.FromArgb(217, 38, 38);


    public LedControl()
    {
      InitializeComponent();
      // Replaces the designer's placeholder glyph with the empty circle, since _on starts false.
      UpdateLed();
    }

    protected void UpdateLed()
    {
      // Moves the call to the UI thread when it comes from another thread, because the label can
      // only be changed there.
      if (InvokeRequired)
      {
        Invoke(UpdateLed);
        return;
      }

      if (On)
      {
        ledOn.Text = CYCLE_FULL;
        ledOn.ForeColor = ColorOn;
      }
      else
      {
        ledOn.Text = CYCLE_EMPTY;
        ledOn.ForeColor = ColorOff;
      }
    }

    protected void RaiseOnPropertyChanged([CallerMemberName] string propertyName = "")
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    protected virtual void OnOnChanged(EventArgs e)
    {
      OnChanged?.Invoke(this, e);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      tableLayoutPanel = new TableLayoutPanel();
      ledOn = new Label();
      lblText = new Label();
      tableLayoutPanel.SuspendLayout();
      SuspendLayout();
      // tableLayoutPanel
      tableLayoutPanel.AutoSize = true;
      tableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      tableLayoutPanel.ColumnCount = 2;
      tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
      tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
      tableLayoutPanel.Controls.Add(ledOn, 0, 0);
      tableLayoutPanel.Controls.Add(lblText, 1, 0);
      tableLayoutPanel.Font = new Font("Segoe UI Symbol", 9F);
      tableLayoutPanel.Location = new Point(0, 0);
      tableLayoutPanel.Margin = new Padding(0);
      tableLayoutPanel.Name = "tableLayoutPanel";
      tableLayoutPanel.RowCount = 1;
      tableLayoutPanel.RowStyles.Add(new RowStyle());
      tableLayoutPanel.Size = new Size(65, 20);
      tableLayoutPanel.TabIndex = 0;
      // ledOn
      ledOn.Anchor = AnchorStyles.Left;
      ledOn.AutoSize = true;
      ledOn.Font = new Font("Segoe UI Symbol", 11F);
      ledOn.ImeMode = ImeMode.NoControl;
      ledOn.Location = new Point(0, 0);
      ledOn.Margin = new Padding(0);
      ledOn.Name = "ledOn";
      ledOn.Size = new Size(24, 20);
      ledOn.TabIndex = 37;
      ledOn.Text = "🌕";
      // lblText
      lblText.Anchor = AnchorStyles.Left;
      lblText.AutoSize = true;
      lblText.Location = new Point(24, 2);
      lblText.Margin = new Padding(0);
      lblText.Name = "lblText";
      lblText.Size = new Size(41, 15);
      lblText.TabIndex = 38;
      lblText.Text = "NAME";
      // LedControl
      AutoScaleDimensions = new SizeF(7F, 15F);
      AutoScaleMode = AutoScaleMode.Font;
      AutoSize = true;
      AutoSizeMode = AutoSizeMode.GrowAndShrink;
      Controls.Add(tableLayoutPanel);
      Name = "LedControl";
      Size = new Size(65, 20);
      tableLayoutPanel.ResumeLayout(false);
      tableLayoutPanel.PerformLayout();
      ResumeLayout(false);
      PerformLayout();
    }
  }
}
