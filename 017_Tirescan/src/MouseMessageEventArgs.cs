using System;
using System.Windows.Forms;

/// <summary>
/// A mouse message caught by a <see cref="Tirescan.Forms.MouseMessageFilter"/> before it is dispatched.
/// </summary>
public class MouseMessageEventArgs : EventArgs
{
    public Message Message { get; }

    public MouseMessageEventArgs(Message message)
    {
        Message = message;
    }
}
