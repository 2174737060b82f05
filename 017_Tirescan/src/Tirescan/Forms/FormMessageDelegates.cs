using System.Windows.Forms;

namespace Tirescan.Forms;

/// <summary>
/// Replaces the default message box of <see cref="FormMessageHandler"/>; returns the user's answer.
/// </summary>
public delegate DialogResult MessageFunc(Form? ownerForm, UserMessageEventArgs e);

/// <summary>
/// Replaces the default error box of <see cref="FormMessageHandler"/>; returns the user's answer.
/// </summary>
public delegate DialogResult ErrorMessageFunc(Form? ownerForm, ErrorMessageEventArgs e);

public delegate void MessageReceivingEventHandler(MessageReceivingEventArgs e);

public delegate void MessageReceivedEventHandler(MessageReceivedEventArgs e);

public delegate void ErrorMessageReceivingEventHandler(ErrorReceivingEventArgs e);

public delegate void ErrorMessageReceivedEventHandler(ErrorReceivedEventArgs e);
