namespace Tirescan.Gui
{
    /// <summary>
    /// What finishing a project does when tread depths are unplausible.
    /// </summary>
    public enum EUnplausibleDepthsVerficationMode
    {
        NoNotification,
        Off = NoNotification,
        OnlyNotification,
        Verify
    }
}
