/*
 * Text box whose logical text lives in its own field while the native control may show a
 * translation of it. With AutoTranslateText on and the box unfocused, the text is looked up in
 * TranslationTableHandler.Default and, when found, shown in italic with Colors.InfoBlue. Entering
 * the box shows the original text for editing, edits flow back into the logical text, and leaving
 * the box shows the translation again. Font and ForeColor keep the caller's values apart from the
 * styling applied to the base control. Enter can act as Tab or as a validation step, the mouse
 * wheel can be passed to the parent, and on Windows a colored border can be drawn.
 */
using LANNELIO;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Tirescan.Forms;

public class TsTextBox : TextBox
{
    /// <summary>
    /// Set when Enter should move focus away so validation runs, then bring it back. OnLostFocus
    /// consumes it.
    /// </summary>
    bool getBackFocus = false;
    bool isDesignTime = false;
    Color _borderColor = Color.Transparent;
    string _text = string.Empty;
    bool _autoTranslateText = false;
    bool _autoSizeByText = false;
    bool _isTranslated = false;
    /// <summary>
    /// The caller's font and color are kept separately because UpdateTranlationStyle writes italic
    /// or colored variants into the base properties.
    /// </summary>
    Font settedFont = DefaultFont;
    Color settedForeColor = SystemColors.ControlText;
    private IContainer components;
    [DefaultValue(typeof(Color), "Transparent")]
    public new Color BorderColor
    {
        get => _borderColor;
        set
        {
            _borderColor = value;
            Invalidate();
        }
    }

    public event EventHandler? EnterKeyPressed;

    [DefaultValue(false)]
    public bool PreventMouseWheel
    {
        get;
        set;
    }

    [DefaultValue(false)]
    public bool ValidateOnEnter
    {
        get;
        set;
    } = false;

    [DefaultValue(false)]
    public bool KeepFocusOnEnter
    {
        get;
        set;
    } = false;

    [DefaultValue(false)]
    public bool SelectAllOnFocus
    {
        get;
        set;
    } = false;

    [DefaultValue(false)]
    public bool AutoTranslateText
    {
        get => _autoTranslateText;
        set 
        {
            _autoTranslateText = value;
            UpdateDisplayedText();
        }
    }

    [DefaultValue(false)]
    public bool AutoSizeByText
    {
        get => _autoSizeByText;
        set 
        {
            if (value != _autoSizeByText)
            {
                _autoSizeByText = value;
                if (value)
                    AutoSizeControlByText();
            }
        }
    }

    public bool IsTranslated
    {
        get => _isTranslated;
        private set
        {
            if(value != _isTranslated)
            {
                _isTranslated = value;
                // A change in translation state restyles the text.
                UpdateTranlationStyle();
            }
        }
    }

    /// <summary>
    /// Counts the logical text, not the displayed translation.
    /// </summary>
    public override int TextLength => Text.Length;

    [AllowNull]
    [Bindable(true)]
    [DefaultValue("")]
    public new string Text
    {
        get
        {
            return _text;
        }
        set 
        { 
            // Null compares unequal to an empty _text and is stored as empty.
            if(value != _text)
            {
                _text = value ?? string.Empty;
                UpdateDisplayedText();
            }
        }
    }

    [AllowNull]
    [Bindable(true)]
    [Browsable(true)]
    [Category("Appearance")]
    [Description("The font of the text in the control")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    public override Font Font 
    {
        get => settedFont;
        set 
        {
            settedFont = value ?? DefaultFont;
            UpdateTranlationStyle();
        } 
    }



    [DefaultValue(typeof(Color), "ControlText")]
    public override Color ForeColor 
    {
        get => settedForeColor;
        set 
        {
            settedForeColor = value;
            UpdateTranlationStyle();
        }
    }




    public TsTextBox()
    {
        InitializeComponent();
        // Starts from the base font so settedFont matches what the control already shows.
        settedFont = base.Font;

        isDesignTime = this.IsDesignMode(true);

    }

    protected override void OnCreateControl()
    {
        base.OnCreateControl();

        this.SetStyle(ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
    }

    protected override void OnEnter(EventArgs e)
    {
        base.OnEnter(e);

        if (AutoTranslateText)
        {
            UpdateDisplayedText();
        }

        if (SelectAllOnFocus)
        {

            // Posted through BeginInvoke so the selection happens after the current focus handling
            // has finished.
            BeginInvoke(new MethodInvoker(SelectAll));
        }

    }

    protected void UpdateDisplayedText()
    {
        var translated = false;
        // The translation is shown only while the box is unfocused and outside design mode, so the
        // user always edits the original text.
        if (AutoTranslateText && !Focused && !isDesignTime)
        {
            if (TranslationTableHandler.Default.TryTranslate(Text, out var tempText))
                translated = true;

            // base.Text takes tempText whether or not the lookup succeeded; only a success marks
            // the box as translated.
            base.Text = tempText;
        }
        else
        {
            base.Text = Text;
        }

        IsTranslated = translated;
    }

    protected void UpdateTranlationStyle()
    {
        if (IsTranslated)
        {
            // A new italic copy of the caller's font is built each time the translated style is
            // applied.
            base.Font = new Font(Font, FontStyle.Italic);
            base.ForeColor = Colors.InfoBlue;
        }
        else
        {
            base.Font = Font;
            base.ForeColor = ForeColor;
        }
    }


    /// <summary>
    /// The user32 calls below exist only on Windows; elsewhere (Mono on X11) the messages take
    /// their default path.
    /// </summary>
    private static readonly bool isWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;

    [DllImport("user32.dll")]
    private static extern IntPtr GetWindowDC(IntPtr hWnd);
    [DllImport("user32.dll")]
    private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
    [DllImport("user32.dll")]
    private static extern bool RedrawWindow(IntPtr hWnd, IntPtr lprc, IntPtr hrgn, uint flags);
    [DllImport("user32.dll")]
    private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wp, IntPtr lp);

    public void Clear()
    {
        Text = string.Empty;
    }


    protected override void OnTextChanged(EventArgs e)
    {
        // While the user types, the edited native text is copied back into the logical text.
        if(Focused)
            Text = base.Text;

        if (AutoSizeByText)
        {
            AutoSizeControlByText(); 
        }

        base.OnTextChanged(e);
    }

    public void AutoSizeControlByText()
    {
        // Measures with the caller's font, not the italic display font. Example: text 40 pixels
        // wide in a box with a border gives a width of 40+10+3 = 53.
        var strSize = TextRenderer.MeasureText(Text, this.Font);
        var test = strSize.Width;
        test += 10;

        if (BorderStyle != BorderStyle.None)
        {
            test += 3;
        }

        Width = test;

        // The text is centered so the added margin splits evenly on both sides.
        TextAlign = HorizontalAlignment.Center;
    }

    protected override void WndProc(ref Message m)
    {
        // Message 512 arriving while the box is unfocused is answered with a zero result and never
        // reaches the base handler.
        if(m.Msg == 512 && !Focused)
        {
           m.Result = IntPtr.Zero;
        }
        else if(isWindows && m.Msg == 133 && BorderColor != Color.Transparent && BorderStyle == BorderStyle.Fixed3D)
        {
            // Message 133 on Windows, with a Fixed3D border and a non-transparent BorderColor,
            // goes to the base handler first. A one-pixel rectangle is then drawn over the whole
            // window, in the highlight color while focused and in BorderColor otherwise.
            base.WndProc(ref m);
            IntPtr hdc = GetWindowDC(this.Handle);
            using (Graphics g = Graphics.FromHdcInternal(hdc))
            {
                using (Pen p = new Pen(Focused? SystemColors.Highlight: BorderColor))
                {
                    g.DrawRectangle(p, new Rectangle(0, 0, this.Width - 1, this.Height - 1));
                }
            }
            // The window DC from GetWindowDC is released after the Graphics object is disposed.
            ReleaseDC(this.Handle, hdc);
        }
        else
        {
            if (isWindows && PreventMouseWheel && m.Msg == 522 && Parent != null)// Capture mouse wheel
            {
                // The parent receives the wheel message as well, and base processing still
                // follows.
                SendMessage(Parent.Handle, m.Msg, m.WParam, m.LParam);
            }

            base.WndProc(ref m);
        }

    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Enter && ValidateOnEnter)
        {
            // Suppressing the key press keeps Enter from reaching the text box as input while
            // validation on Enter is on.
            e.SuppressKeyPress = true;
        }

        base.OnKeyDown(e);
    }

    protected override void OnLostFocus(EventArgs e)
    {
        base.OnLostFocus(e);
        // getBackFocus is a one-shot flag, cleared before refocusing so the next loss of focus
        // behaves normally.
        if(getBackFocus)
        {
            getBackFocus = false;
            this.Focus();
            this.SelectAll();
        }
        else if (AutoTranslateText)
        {
            // Leaving the box switches the display back to the translation.
            UpdateDisplayedText();
        }
    }


    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
        if (keyData == Keys.Enter)
        {
            // With ValidateOnEnter, subscribers are notified, a Tab is sent to move focus on, and
            // the key is consumed. KeepFocusOnEnter then makes OnLostFocus bring focus back and
            // select all.
            if (ValidateOnEnter)
            {
                if (KeepFocusOnEnter)
                {
                    getBackFocus = true;
                }

                EnterKeyPressed?.Invoke(this, EventArgs.Empty);

                SendKeys.Send("{TAB}");


                return true;
            }
            else if(!KeepFocusOnEnter && !KeepFocusOnEnter)
            {
                // Without KeepFocusOnEnter, Enter acts as Tab unless the form has an AcceptButton;
                // in that case the key goes to base processing.
                var test = FindForm();
                if (test == null || test.AcceptButton == null)
                {
                    SendKeys.Send("{TAB}");
                    return true;
                }
            }
        }

        return base.ProcessCmdKey(ref msg, keyData);
    }


    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();      

    }
}
