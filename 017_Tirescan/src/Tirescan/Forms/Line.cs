/*
 * Draws a horizontal one-pixel rule from a Label. The overrides pin BorderStyle to FixedSingle,
 * AutoSize to false and Text to empty, whatever value is assigned. OnSizeChanged forces the height
 * back to 1.
 */
namespace Tirescan.Forms
{
  using System;
  using System.Windows.Forms;
  using System.ComponentModel;


  public class Line : System.Windows.Forms.Label
  {
    private IContainer? components;

    [System.ComponentModel.Browsable(false)]
    public override BorderStyle BorderStyle
    {
      get { return base.BorderStyle; }
      // Do not chgange value
      set { base.BorderStyle = BorderStyle.FixedSingle; }
    }

    [System.ComponentModel.Browsable(false)]
    public override bool AutoSize
    {
      get { return base.AutoSize; }
      // Do not chgange value
      set { base.AutoSize = false; }
    }

    [System.ComponentModel.Browsable(false)]
    public override string? Text
    {
      get { return base.Text; }
      // Do not chgange value
      set { base.Text = ""; }
    }

    public Line()
    {
      InitializeComponent();
      base.AutoSize = false;
      // Resets the Text
      base.Text = "";
    }

    protected override void OnPaint(PaintEventArgs pe)
    {
      base.OnPaint(pe);
    }

    /// <summary>
    /// Only the height is clamped; the width stays free so the rule can be stretched or anchored.
    /// </summary>
    protected override void OnSizeChanged(EventArgs e)
    {
      // Set default height
      if (Height != 1)
      {
        // Assigning Height raises SizeChanged again; that second pass finds 1 and skips, so the
        // resize does not loop.
        this.Height = 1;
      }

      base.OnSizeChanged(e);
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
      SuspendLayout();
      BorderStyle = BorderStyle.FixedSingle;
      ResumeLayout(false);
    }
  }
}
