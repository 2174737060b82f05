/*
 * A composite numeric input that wraps a NumericTextBox between a minus and a plus button,
 * forwarding its value, range, format and text properties to the inner box. Holding a button with
 * the left mouse button, or holding the Up or Down key in the box, steps once at once and then
 * starts a timer that keeps stepping at a growing rate. While a hold runs, the inner ValueChanged
 * handler is detached, so outside listeners get one ValueChanged when the hold ends instead of one
 * per step. Button enabled states follow the value against Minimum and Maximum, and button widths
 * follow the box height and the control width.
 */
using Cyotek.Windows.Forms;

using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace Tirescan.Forms;

[DefaultEvent(nameof(ValueChanged))]
public partial class UpDownNumericTextBox : UserControl, INotifyPropertyChanged {
    private int mouseDownTime = 0;
    /// <summary>
    /// Direction of the running hold, read by each timer tick.
    /// </summary>
    private UpDown upDownSetter = UpDown.Up;
    /// <summary>
    /// Value captured when a hold starts; StopUpDownTimer compares against it to decide whether to
    /// raise ValueChanged once.
    /// </summary>
    private double valueBefore = double.MinValue;

    [DefaultValue(1d)]
    public double Increase { get; set; } = 1;

    [DefaultValue(0d)]
    public double Value {
        get => numNumber.Value;
        set {
            // double.Equals treats NaN as equal to NaN, so setting NaN over NaN raises nothing,
            // where != would always report a change.
            if (!numNumber.Value.Equals(value)) {
                numNumber.Value = value;
                RaisePropertyChanged("Value");
            }
        }
    }

    [AllowNull]
    [DefaultValue("")]
    public override string Text {
        get => numNumber.Text;
        set => numNumber.Text = value;
    }


    [DefaultValue(0.0)]
    public double Minimum {
        get => numNumber.Minimum;
        // Changing a bound can enable or disable a button without any value change, so the button
        // states are refreshed here.
        set {
            numNumber.Minimum = value;
            UpdateGui();
        }
    }

    [DefaultValue(0.0)]
    public double Maximum {
        get => numNumber.Maximum;
        set {
            numNumber.Maximum = value;
            UpdateGui();
        }
    }

    [DefaultValue(double.NaN)]
    public double EmptyValue {
        get => numNumber.EmptyValue;
        set => numNumber.EmptyValue = value;
    }

    [DefaultValue(false)]
    public bool EmptyValueAllowed { get; set; } = false;

    [DefaultValue(2)]
    public int DecimalPlaces {
        get => numNumber.DecimalPlaces;
        set => numNumber.DecimalPlaces = value;
    }

    protected bool IsMouseDownTimerStarted => timerMouseDown.Enabled;

    private bool _autoSizeByTextBox = true;
    [DefaultValue(true)]
    public bool AutoSizeByTextBox {
        get => _autoSizeByTextBox;
        set {
            if (value != _autoSizeByTextBox) {
                _autoSizeByTextBox = value;
                UpdateControlSize();
            }
        }
    }

    private int _textBoxMinWidth = 20;
    [DefaultValue(20)]
    public int TextBoxMinWidth {
        get => _textBoxMinWidth;
        set {
            if (value != _textBoxMinWidth) {
                _textBoxMinWidth = value;
                UpdateControlSize();
            }
        }
    }


    public UpDownNumericTextBox() : base() {
        InitializeComponent();
        // The box's own LostFocus also ends a hold, since a hold started by the Up or Down key
        // never sees a MouseUp.
        numNumber.LostFocus += BtnUpAndDown_LostFocus;

    }

    public bool CountUp()
        => CountUp(Increase);

    /// <summary>
    /// When Minimum equals Maximum the range check is skipped and the step is unbounded. Otherwise
    /// the step is clipped to the bound: Maximum 10, value 9.5, step 1 gives 0.5; at value 10 the
    /// step becomes 0 and false is returned, which ends a hold.
    /// </summary>
    public bool CountUp(double increase) {
        if (Minimum != Maximum && numNumber.Value + increase > Maximum)
            increase = Maximum - numNumber.Value;

        if (increase == 0)
            return false;

        // An empty NaN value jumps straight to Maximum instead of adding, as NaN plus a step stays
        // NaN.
        if (double.IsNaN(numNumber.Value)) {
            numNumber.Value = Maximum;
            return true;
        }

        numNumber.Value += increase;
        return true;
    }

    public bool CountDown()
        => CountDown(Increase);

    /// <summary>
    /// Mirror of CountUp: value 0.3, Minimum 0, step 1 clips to 0.3; NaN jumps to Minimum.
    /// </summary>
    public bool CountDown(double decrease) {
        if (Minimum != Maximum && numNumber.Value - decrease < Minimum)
            decrease = numNumber.Value - Minimum;

        if (decrease == 0)
            return false;

        if (double.IsNaN(numNumber.Value)) {
            numNumber.Value = Minimum;
            return true;
        }

        numNumber.Value -= decrease;
        return true;
    }

    public void FocusText() {
        if (!numNumber.Focused)
            numNumber.Focus();

        numNumber.SelectAll();
    }

    private void UpdateGui() {
        if (InvokeRequired) {
            Invoke(new MethodInvoker(UpdateGui));
            return;
        }

        // A button stays enabled while the value is empty or when Minimum equals Maximum, because
        // then CountUp and CountDown apply no bound.
        btnUp.Enabled = double.IsNaN(Value) || Value < Maximum || Minimum == Maximum;
        btnDown.Enabled = double.IsNaN(Value) || Value > Minimum || Minimum == Maximum;
    }

    /// <summary>
    /// Stepping comes from MouseDown through StartUpDownTimer; the click only returns focus to the
    /// text with its content selected.
    /// </summary>
    private void btnDown_Click(object sender, EventArgs e) {
        if (double.IsNaN(numNumber.Value) || double.IsNaN(Increase))
            return;

        FocusText();
    }

    private void btnUp_Click(object sender, EventArgs e) {
        if (double.IsNaN(numNumber.Value) || double.IsNaN(Increase))
            return;

        FocusText();
    }

    private void numNumber_ValueChanged(object sender, ValueChangedEventArgs e) {
        // Without EmptyValueAllowed an empty entry is undone by restoring the previous value, and
        // neither the buttons nor listeners are updated for the rejected value.
        if (!EmptyValueAllowed && double.IsNaN(numNumber.Value)) {
            numNumber.Value = e.OldValue;
            return;
        }


        UpdateGui();

        RaiseValueChanged(e);
    }

    public event EventHandler ValueChanged;
    protected void RaiseValueChanged(EventArgs e)
        => ValueChanged?.Invoke(this, e);

    private void btnDown_MouseDown(object sender, MouseEventArgs e) {
        if (e.Button == MouseButtons.Left) {
            StartUpDownTimer(UpDown.Down);
        }
    }

    private void btnDown_MouseUp(object sender, MouseEventArgs e) {
        if (e.Button == MouseButtons.Left && IsMouseDownTimerStarted) {
            StopUpDownTimer();
        }
    }

    /// <summary>
    /// Ends a hold if a button or the text box loses focus without a MouseUp or key-up.
    /// </summary>
    private void BtnUpAndDown_LostFocus(object sender, EventArgs e) {
        if (IsMouseDownTimerStarted) {
            StopUpDownTimer();
        }
    }

    private void btnUp_MouseDown(object sender, MouseEventArgs e) {
        if (e.Button == MouseButtons.Left) {
            StartUpDownTimer(UpDown.Up);
        }
    }

    private void btnUp_MouseUp(object sender, MouseEventArgs e) {
        if (e.Button == MouseButtons.Left && IsMouseDownTimerStarted) {
            StopUpDownTimer();
        }
    }

    /// <summary>
    /// The IsMouseDownTimerStarted guard in StartUpDownTimer makes repeated KeyDown events from a
    /// held key start the hold only once.
    /// </summary>
    protected void OnKeyDown(object sender, KeyEventArgs e) {
        if (e.KeyCode == Keys.Up) {
            StartUpDownTimer(UpDown.Up);
            e.Handled = true;
        }

        if (e.KeyCode == Keys.Down) {
            StartUpDownTimer(UpDown.Down);
            e.Handled = true;
        }
    }

    protected void OnKeyUp(object sender, KeyEventArgs e) {
        if (IsMouseDownTimerStarted) {
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down) {
                StopUpDownTimer();
                e.Handled = true;
            }
        }
    }

    protected void OnKeyPress(object sender, KeyPressEventArgs e) {
        bool supr = true;

        // These two characters are marked handled so they never reach the text box.
        if (e.KeyChar == '&' || e.KeyChar == '(') {
            e.Handled |= supr;
        }
    }

    protected void StartUpDownTimer(UpDown upOrDown) {
        if (!IsMouseDownTimerStarted) {
            // Detaching the handler means steps during the hold skip the empty-value check and
            // per-step ValueChanged; the tick calls UpdateGui itself instead.
            valueBefore = Value;
            numNumber.ValueChanged -= this.numNumber_ValueChanged;

            if (upOrDown == UpDown.Up) {
                CountUp();
            }
            else if (upOrDown == UpDown.Down) {
                CountDown();
            }

            mouseDownTime = 0;
            upDownSetter = upOrDown;
            timerMouseDown.Start();
        }
    }

    /// <summary>
    /// Removing before adding keeps exactly one subscription, since removing an absent handler does
    /// nothing. Listeners then get a single ValueChanged carrying EventArgs.Empty, and only if the
    /// value differs from the start of the hold.
    /// </summary>
    protected void StopUpDownTimer() {
        if (IsMouseDownTimerStarted) {
            timerMouseDown.Stop();
            numNumber.ValueChanged -= this.numNumber_ValueChanged;
            numNumber.ValueChanged += this.numNumber_ValueChanged;

            if (Value != valueBefore)
                RaiseValueChanged(EventArgs.Empty);
        }
    }

    protected enum UpDown {
        Up,
        Down
    }

    private void timerMouseDown_Tick(object sender, EventArgs e) {
        // Hold time is summed from the nominal interval, not measured clock time.
        mouseDownTime += timerMouseDown.Interval;

        // No step is taken for the first 800 ms; after that the step is Increase, then double past
        // 2500 ms, five times past 4500 ms and ten times past 6500 ms. With a 25 ms interval the
        // first timed step comes at the tick reaching 825 ms. A count of zero or less takes no
        // step.
        double count = 0;
        if (mouseDownTime > 6500) {
            count = Increase * 10;
        }
        else if (mouseDownTime > 4500) {
            count = Increase * 5;
        }
        else if (mouseDownTime > 2500) {
            count = Increase * 2;
        }
        else if (mouseDownTime > 800) {
            count = Increase;
        }

        if (count > 0) {
            if (upDownSetter == UpDown.Up) {
                // A false return means the bound was reached, so the hold ends there.
                if (!CountUp(count)) {
                    StopUpDownTimer();
                }
            }
            else if (upDownSetter == UpDown.Down && !CountDown(count)) {
                StopUpDownTimer();
            }
        }

        UpdateGui();
    }

    private void numNumber_Enter(object sender, EventArgs e) {
        // FocusText is queued to run after the current Enter handling instead of inside it.
        this.BeginInvoke(new MethodInvoker(this.FocusText));
    }

    protected override void OnEnabledChanged(EventArgs e) {
        base.OnEnabledChanged(e);
        // A hold cannot outlive the control being disabled.
        StopUpDownTimer();
    }

    private void UpdateControlSize() {
        if (AutoSizeByTextBox) {
            Height = numNumber.Height;
        }

        // Buttons are square at the box height unless that leaves the box narrower than
        // TextBoxMinWidth. Then the spare width is split: Width 60, height 25 gives 60 - 50 = 10 <
        // 20, so each button is (60 - 20) / 2 = 20; at Width 50 the result 15 is under 16 and the
        // buttons get width 0.
        var btnWidth = numNumber.Height;
        if (Width - btnWidth * 2 < TextBoxMinWidth) {
            btnWidth = (int)Math.Round((Width - TextBoxMinWidth) / 2f);

            if (btnWidth < 16)
                btnWidth = 0;
        }
        btnUp.Size = btnDown.Size = new(btnWidth, numNumber.Height);

    }

    protected override void OnSizeChanged(EventArgs e) {
        base.OnSizeChanged(e);

        UpdateControlSize();
    }

    private void numNumber_SizeChanged(object? sender, EventArgs e) {
        UpdateControlSize();
    }

    #region INotifyPropertyChanged implementation

    public event PropertyChangedEventHandler? PropertyChanged;
    protected void RaisePropertyChanged([CallerMemberName] string? propertyName = null)
        => PropertyChanged?.Invoke(this, new(propertyName));
    #endregion
}
