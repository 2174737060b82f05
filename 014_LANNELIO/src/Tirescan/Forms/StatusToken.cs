/*
 * Lets a running operation report status text and a progress percentage to listeners, and lets
 * them cancel it through one CancellationTokenSource. Events fire synchronously on the thread that
 * sets the property. LogChangedEventArgs and its delegate carry log text for the LogAdded event.
 */
using LANNELIO;
using System;
using System.ComponentModel;
using System.Threading;

namespace Tirescan.Forms;
public class StatusToken
{
    public event EventHandler StatusTextChanged;
    public event EventHandler ProgressChanged;
    public event LogChangedEventHandler LogAdded;

    /// <summary>
    /// Created once and never replaced, so after Cancel the token stays cancelled for this
    /// instance.
    /// </summary>
    private CancellationTokenSource cancellationSource = new();

    private string _statusText = "";

    private int _progressPercentage = -1;
    private bool _canBeCanceled = true;

    public string StatusText
    {
        get => _statusText;

        set
        {
            _statusText = value;
            // Raised on every assignment, even when the text is unchanged.
            StatusTextChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    [DefaultValue(-1)]
    public int ProgressPercentage
    {
        get => _progressPercentage;

        set
        {
            // Only a real change raises ProgressChanged; the value starts at -1.
            if (value != _progressPercentage)
            {
                _progressPercentage = value;
                ProgressChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public CancellationToken CancellationToken => cancellationSource.Token;

    public bool CanBeCanceled
    {
        // Both conditions must hold: the settable flag and the token's own CanBeCanceled.
        get => _canBeCanceled && CancellationToken.CanBeCanceled;
        set => _canBeCanceled = value;
    }

    public bool IsCancellationRequested => cancellationSource.IsCancellationRequested;

    public StatusToken()
    {

    }

    public StatusToken(string statusText) : this()
    {
        StatusText = statusText;
    }

    public void Cancel()
    {
        // Cancels the shared source, so every holder of CancellationToken sees the request.
        cancellationSource?.Cancel();
    }

    public override string ToString()
    {
        return "Status: " + StatusText;
    }

    /// <summary>
    /// Returns a fresh instance on each access, so cancelling one does not affect another.
    /// </summary>
    public static StatusToken Empty => new ();
}

/// <summary>
/// Carries the text passed with a LogAdded notification.
/// </summary>
public class LogChangedEventArgs : EventArgs
{
    public string LogText { get; set; }
    public LogChangedEventArgs(string logText)
    {
        LogText = logText;
    }
}

public delegate void LogChangedEventHandler(object sender, LogChangedEventArgs e);
