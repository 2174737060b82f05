namespace DrariZo
{
    /// <summary>
    /// Where Controller.HandleErrors shows an error besides the log: as a tray notification, in a
    /// message box (only while a form is open), or both.
    /// </summary>
    [Flags]
    public enum ErrorDisplayMethod
    {
        None = 0,
        SystemTray = 1,
        MessageBox = 2,
        Both = SystemTray | MessageBox
    }
}
