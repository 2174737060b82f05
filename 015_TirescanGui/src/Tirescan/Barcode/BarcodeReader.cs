/*
 * Captures barcode scanner input typed as keystrokes into a form. BeginRead turns on the form's
 * KeyPreview and adds a hidden zero-size text box. A key listed in BarcodeBeginPrefix locks the
 * reader and moves focus to that box, KeyPress characters collect in textBuffer, and a key in
 * BarcodeEndSuffix raises Scanned with the text and returns focus. Nothing is captured unless both
 * key sets are non-empty. EndRead undoes the form changes, and Dispose calls it once.
 */
using System.Runtime.InteropServices;
using System.Text;
using Tirescan.Gui;

namespace Tirescan.Barcode;

public class BarcodeReader : IDisposable
{
    [DllImport("user32.dll")]
    private static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, UIntPtr dwExtraInfo);

    public event ScannedEventHandler Scanned;

    /// <summary>
    /// Compared with KeyEventArgs.KeyData, which includes modifier flags, so an entry such as
    /// Keys.F2 matches only F2 pressed without modifiers.
    /// </summary>
    public HashSet<Keys> BarcodeBeginPrefix { get; set; }

    public HashSet<Keys> BarcodeEndSuffix { get; set; }

    private Form mainForm;

    private bool wasKeyPreview;

    private StringBuilder textBuffer;

    private Control lastFocusedControl;

    private bool locked;

    private bool isDisposed;

    /// <summary>
    /// Holds focus during a scan so the keys do not act on other controls. Multiline and AcceptsTab
    /// keep Enter and Tab in the box instead of letting them move focus.
    /// </summary>
    private TextBox inputLockControl = new()
    {
        AcceptsTab = true,
        Multiline = true,
        Width = 0,
        Height = 0,
        Margin = Padding.Empty,
        Padding = Padding.Empty
    };

    public BarcodeReader()
    {
        textBuffer = new StringBuilder(8192);

        // While locked, focus is pulled back whenever the box loses it.
        inputLockControl.LostFocus += (sender, e) =>
        {
            if (locked)
                inputLockControl.Focus();
        };
    }

    ~BarcodeReader()
    {
        Dispose();
    }

    /// <summary>
    /// Detaches from any previous form first; a null form leaves the reader detached.
    /// </summary>
    public void BeginRead(Form mainForm)
    {
        EndRead();

        this.mainForm = mainForm;
        if (mainForm is null)
            return;

        wasKeyPreview = mainForm.KeyPreview;

        mainForm.Controls.Add(inputLockControl);
        mainForm.KeyPreview = true;
        mainForm.KeyDown += MainForm_KeyDown;
        mainForm.KeyPress += MainForm_KeyPress;
    }

    public void EndRead()
    {
        if (mainForm is Form f)
        {
            f.Controls.Remove(inputLockControl);
            f.KeyPreview = wasKeyPreview;
            f.KeyDown -= MainForm_KeyDown;
            f.KeyPress -= MainForm_KeyPress;
        }
    }

    /// <summary>
    /// While locked, each typed character goes to the buffer and is marked handled so the focused
    /// control does not receive it.
    /// </summary>
    void MainForm_KeyPress(object? sender, KeyPressEventArgs e)
    {
        if (locked)
        {
            char c = e.KeyChar;
            textBuffer.Append(c);
            e.Handled = true;
        }
    }

    private void MainForm_KeyDown(object? sender, KeyEventArgs e)
    {
        HashSet<Keys>? beginKey = BarcodeBeginPrefix;
        HashSet<Keys>? endKey = BarcodeEndSuffix;

        try
        {
            if (beginKey is not null && beginKey.Count > 0 &&
                endKey is not null && endKey.Count > 0)
            {
                Keys currentPressedKeys = e.KeyData;

                // Starts a scan only when not already locked. The prefix key is suppressed, so its
                // character never enters the buffer.
                if (!locked && beginKey.Contains(currentPressedKeys))
                {
                    locked = true;
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    inputLockControl.Clear();
                    textBuffer.Clear();

                    // KeyPress characters follow Caps Lock, so without this, letters would arrive
                    // with inverted case.
                    if (IsCapsLockActive())
                        DeactivateCapsLock();

                    lastFocusedControl = GuiController.Instance.FindFocusedControl();
                    inputLockControl.Focus();
                }
                else if (locked && endKey.Contains(currentPressedKeys))
                {
                    string scanResult = textBuffer.ToString();

                    try
                    {
                        // An empty scan raises nothing, and handler exceptions are swallowed so
                        // the reader is still unlocked below.
                        if (!string.IsNullOrEmpty(scanResult))
                        {
                            Scanned?.Invoke(this, new ScannedEventArgs(scanResult));
                        }
                    }
                    catch (Exception) { }

                    inputLockControl.Text = string.Empty;
                    locked = false;

                    e.Handled = true;
                    e.SuppressKeyPress = true;

                    // Focus goes back only to a control that still exists and is shown. Focused, not
                    // made the ActiveControl: after a message box of the scan the form holds no focus,
                    // and Mono then only records the ActiveControl, so no control would get the next keys.
                    if (!lastFocusedControl.Disposing && !lastFocusedControl.IsDisposed && lastFocusedControl.Visible)
                        lastFocusedControl.Focus();
                }
            }
        }
        catch (Exception ex)
        {
            LANNELIO.Logger.Log(ex);
        }
    }

    public static bool IsCapsLockActive()
    {
        return Control.IsKeyLocked(Keys.CapsLock);
    }

    /// <summary>
    /// Sends a press and a release of the Caps Lock virtual key through user32. This toggles the
    /// state, so it is called only after IsCapsLockActive returns true.
    /// </summary>
    public static void DeactivateCapsLock()
    {
        const byte vkCapital = 0x14;
        const uint keyEventKeyUp = 0x2;
        const uint keyEventExtendedKey = 0x1;

        keybd_event(vkCapital, 0x45, keyEventExtendedKey, UIntPtr.Zero);
        keybd_event(vkCapital, 0x45, keyEventExtendedKey | keyEventKeyUp, UIntPtr.Zero);
    }

    /// <summary>
    /// Repeated calls do nothing after the first.
    /// </summary>
    public void Dispose()
    {
        if (isDisposed) return;

        EndRead();

        isDisposed = true;
        GC.SuppressFinalize(this);
    }

    private void Form_Deactivate(object sender, EventArgs e)
    {
        if (!locked) return;
        inputLockControl.Focus();
    }
}

/// <summary>
/// Carries the scanned text, set once by the constructor.
/// </summary>
public class ScannedEventArgs : EventArgs
{
    public string ReadedText { get; private set; }

    public ScannedEventArgs(string readedText)
    {
        ReadedText = readedText;
    }
}
