/*
 * Routes user-facing messages and errors through one pipeline. Every ShowMessageBox and
 * HandleError overload packs its arguments into a UserMessageEventArgs or ErrorMessageEventArgs
 * and ends in the overload that takes those args plus an owner form. There a Receiving event fires
 * first. Then the installed callback shows the message, or BigMessageBox does when no callback is
 * set. Last, a Received event reports the DialogResult. The two callbacks are static shared state,
 * so replacing one changes how every later message in the program is shown.
 */
using System;
using System.Windows.Forms;

namespace Tirescan.Forms;

public static class FormMessageHandler
{
  /// <summary>
  /// Null means the built-in BigMessageBox display is used; assign through MessageCallback rather
  /// than here so the change event fires.
  /// </summary>
  private static MessageFunc? _messageCallback;
  private static ErrorMessageFunc? _errorCallback;

  public static MessageFunc? MessageCallback
  {
    get => _messageCallback;
    // The change event is raised on every assignment, even when the same delegate is set again;
    // the sender is null because the class is static.
    set { _messageCallback = value; MessageCallbackChanged?.Invoke(null, EventArgs.Empty); }
  }

  public static ErrorMessageFunc? ErrorCallback
  {
    get => _errorCallback;
    set { _errorCallback = value; ErrorCallbackChanged?.Invoke(null, EventArgs.Empty); }
  }

  public static event MessageReceivingEventHandler? MessageReceiving;
  public static event MessageReceivedEventHandler? MessageReceived;
  public static event ErrorMessageReceivingEventHandler? ErrorReceiving;
  public static event ErrorMessageReceivedEventHandler? ErrorReceived;
  public static event EventHandler? MessageCallbackChanged;
  public static event EventHandler? ErrorCallbackChanged;

  #region Receiving
  public static DialogResult ShowMessageBox(string message, MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.None, ButtonTexts? buttonTexts = null)
  {
    return ShowMessageBox(message, string.Empty, buttons, icon, buttonTexts);
  }

  public static DialogResult ShowMessageBox(string message, string title, MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.None, ButtonTexts? buttonTexts = null)
  {
    return ShowMessageBox(null, message, title, buttons, icon, buttonTexts);
  }

  public static DialogResult ShowMessageBox(Form? ownerForm, string message, MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.None, ButtonTexts? buttonTexts = null)
  {
    return ShowMessageBox(ownerForm, message, string.Empty, buttons, icon, buttonTexts);
  }

  /// <summary>
  /// Wraps the loose arguments into args for the core overload; for example ShowMessageBox("Saved")
  /// arrives here with a null owner and an empty title.
  /// </summary>
  public static DialogResult ShowMessageBox(Form? ownerForm, string message, string title, MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.None, ButtonTexts? buttonTexts = null)
  {
    return ShowMessageBox(new UserMessageEventArgs(message, title, buttons, icon) { ButtonTexts = buttonTexts }, ownerForm);
  }

  public static DialogResult ShowMessageBox(UserMessageEventArgs messageEventArgs)
  {
    return ShowMessageBox(messageEventArgs, null);
  }

  /// <summary>
  /// The order is fixed: MessageReceiving runs before display and MessageReceived runs after it
  /// with the result. The callback is copied to a local first, so the null check and the call use
  /// the same delegate even if a MessageReceiving handler reassigns MessageCallback.
  /// </summary>
  public static DialogResult ShowMessageBox(UserMessageEventArgs messageEventArgs, Form? ownerForm)
  {
    MessageReceiving?.Invoke(new MessageReceivingEventArgs(messageEventArgs, ownerForm));
    DialogResult dialogResult;
    MessageFunc? messageCallback = MessageCallback;
    if (messageCallback != null)
    {
      dialogResult = messageCallback(ownerForm, messageEventArgs);
    }
    else
    {
      // A null message is shown as an empty string.
      dialogResult = BigMessageBox.Show(ownerForm, messageEventArgs.Message ?? string.Empty, messageEventArgs.Title, messageEventArgs.Buttons, messageEventArgs.Icon, messageEventArgs.ButtonTexts);
    }

    MessageReceived?.Invoke(new MessageReceivedEventArgs(messageEventArgs, ownerForm, dialogResult));
    return dialogResult;
  }
  #endregion

  #region HandleError
  public static DialogResult HandleError(Form? ownerForm, Exception exception, string title = "", MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.Error, ButtonTexts? buttonTexts = null)
  {
    return HandleError(new ErrorMessageEventArgs(exception, title, buttons, icon) { ButtonTexts = buttonTexts }, ownerForm);
  }

  public static DialogResult HandleError(Exception exception, string title = "", MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.Error, ButtonTexts? buttonTexts = null)
  {
    return HandleError(null, exception, title, buttons, icon, buttonTexts);
  }

  /// <summary>
  /// Mirrors the message path using the error events and ErrorCallback, and returns whatever result
  /// the callback or the box gave.
  /// </summary>
  public static DialogResult HandleError(ErrorMessageEventArgs errorArgs, Form? ownerForm = null)
  {
    ErrorReceiving?.Invoke(new ErrorReceivingEventArgs(errorArgs, ownerForm));
    DialogResult dialogResult;
    ErrorMessageFunc? errorCallback = ErrorCallback;
    if (errorCallback != null)
    {
      dialogResult = errorCallback(ownerForm, errorArgs);
    }
    else
    {
      dialogResult = BigMessageBox.Show(ownerForm, errorArgs.Message ?? string.Empty, errorArgs.Title, errorArgs.Buttons, errorArgs.Icon, errorArgs.ButtonTexts);
    }

    ErrorReceived?.Invoke(new ErrorReceivedEventArgs(errorArgs, ownerForm, dialogResult));
    return dialogResult;
  }

  /// <summary>
  /// A one-argument call binds here rather than to the overload with the optional owner, and
  /// forwards a null owner.
  /// </summary>
  public static DialogResult HandleError(ErrorMessageEventArgs messageEventArgs)
  {
    return HandleError(messageEventArgs, null);
  }
  #endregion
}

/// <summary>
/// Generic base that pairs the message args with the owner form; the Received variants also carry
/// the dialog result.
/// </summary>
public class CommandReceivingEventArgs<T> : EventArgs where T : UserMessageEventArgs
{
  public Form? OwnerForm { get; set; }

  public T EventArgs { get; private set; }

  public CommandReceivingEventArgs(T eventArgs, Form? ownerForm)
  {
    EventArgs = eventArgs;
    OwnerForm = ownerForm;
  }
}

public class MessageReceivingEventArgs : CommandReceivingEventArgs<UserMessageEventArgs>
{
  public MessageReceivingEventArgs(UserMessageEventArgs eventArgs, Form? ownerForm)
    : base(eventArgs, ownerForm) { }
}

/// <summary>
/// Derives from the message variant, so ErrorReceiving handlers see the error args typed as
/// UserMessageEventArgs and must cast them to reach the exception.
/// </summary>
public class ErrorReceivingEventArgs : MessageReceivingEventArgs
{
  public ErrorReceivingEventArgs(ErrorMessageEventArgs eventArgs, Form? ownerForm)
    : base(eventArgs, ownerForm) { }
}

public class CommandReceivedEventArgs<T> : CommandReceivingEventArgs<T> where T : UserMessageEventArgs
{
  public DialogResult DialogResult { get; private set; }

  public CommandReceivedEventArgs(T eventArgs, Form? ownerForm, DialogResult dialogResult)
    : base(eventArgs, ownerForm)
  {
    DialogResult = dialogResult;
  }
}

public class MessageReceivedEventArgs : CommandReceivedEventArgs<UserMessageEventArgs>
{
  /// <summary>
  /// Read through the args, so for error args this is the exception's message.
  /// </summary>
  public string? Message => EventArgs?.Message;

  public MessageReceivedEventArgs(UserMessageEventArgs eventArgs, Form? ownerForm, DialogResult dialogResult)
    : base(eventArgs, ownerForm, dialogResult) { }
}

public class ErrorReceivedEventArgs : MessageReceivedEventArgs
{
  /// <summary>
  /// Null when the args are not error args.
  /// </summary>
  public Exception? Error => (EventArgs as ErrorMessageEventArgs)?.Exception;

  public ErrorReceivedEventArgs(ErrorMessageEventArgs eventArgs, Form? ownerForm, DialogResult dialogResult)
    : base(eventArgs, ownerForm, dialogResult) { }
}


/// <summary>
/// Title, buttons, icon and button texts stay settable, so a Receiving handler holding the same
/// args object can change them before the message is shown; Message is fixed at construction.
/// </summary>
public class UserMessageEventArgs : EventArgs
{
  public virtual string Message { get; }

  public virtual string Title { get; set; }

  public virtual MessageBoxButtons Buttons { get; set; }

  public virtual MessageBoxIcon Icon { get; set; }

  public virtual ButtonTexts? ButtonTexts { get; set; }

  public UserMessageEventArgs(string text, string title = "", MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.None)
  {
    Message = text;
    Title = title;
    Buttons = buttons;
    Icon = icon;
  }
}

public class ErrorMessageEventArgs : UserMessageEventArgs
{
  public Exception Exception { get; }

  /// <summary>
  /// Overrides the stored text, so the message shown is the exception's message; with the Exception
  /// constructor, the base text copied from ex.Message matches it.
  /// </summary>
  public override string Message => Exception?.Message;

  public ErrorMessageEventArgs(string errorMessage, string title = "", MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.None)
    : base(errorMessage, title, buttons, icon)
  {
    // A string-only error still gets an Exception, so Exception and ErrorReceivedEventArgs.Error
    // are set.
    Exception = new Exception(errorMessage);
  }

  /// <summary>
  /// Chains to the string constructor, which creates a temporary Exception, then replaces it with
  /// the given one; a null ex throws at ex.Message before that happens.
  /// </summary>
  public ErrorMessageEventArgs(Exception ex, string title = "", MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.None)
    : this(ex.Message, title, buttons, icon)
  {
    Exception = ex;
  }
}
