namespace Tirescan.Gui
{
    /// <summary>
    /// Answer of the user to a message about missing or wrong input.
    /// </summary>
    public enum UserDialogResult
    {
        UserSelectedCancel,
        UserSelectedIgnore
    }
}
