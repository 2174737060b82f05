/// <summary>
/// Signature for handlers that receive a sender and MouseMessageEventArgs.
/// </summary>
public delegate void MouseMessageEventHandler(object sender, MouseMessageEventArgs e);
