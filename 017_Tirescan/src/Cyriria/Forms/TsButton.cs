/*
 * Keeps the caller's full text apart from what the button actually shows. Setting Text or
 * AutoEllipsis, or resizing the button, rebuilds the shown text, shortened to fit when
 * AutoEllipsis is on and AutoSize is off.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

namespace Tirescan.Forms;

/// <summary>
/// Button that keeps its full text and, with AutoEllipsis on and AutoSize off, shows a shortened
/// copy that fits its width.
/// </summary>
public class TsButton : Button
{
    private string completeText = string.Empty;


    [AllowNull]
    [DefaultValue("")]
    public new string Text
    {
        get => completeText;
        set
        {
            // Null is stored as empty, so the getter never returns null.
            completeText = value ?? string.Empty;
            UpdateDisplayedText();
        }
    }

    [DefaultValue(false)]
    public new bool AutoEllipsis
    {
        get => base.AutoEllipsis;
        set
        {
            base.AutoEllipsis = value;
            UpdateDisplayedText();
        }
    }

    public TsButton()
    {

    }

    protected void UpdateDisplayedText()
    {
        if (this.AutoEllipsis && !this.AutoSize)
        {
            // The width passed to GetTrimmedText is the display width less 8 pixels, with "..." as
            // the ending. For example, a display width of 100 lets the text fill 92 pixels.
            base.Text = completeText?.GetTrimmedText(this.DisplayRectangle.Width - 8, Font, "...");
        }
        else
        {
            base.Text = completeText;
        }
    }

    protected override void OnSizeChanged(EventArgs e)
    {
        base.OnSizeChanged(e);

        UpdateDisplayedText();
    }

}
