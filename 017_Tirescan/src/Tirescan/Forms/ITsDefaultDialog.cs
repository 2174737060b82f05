namespace Tirescan.Forms
{
    /// <summary>
    /// A dialog whose accept button the station's start button may press.
    /// </summary>
    public interface ITsDefaultDialog
    {
        bool CanHandledByStartButton { get; }
    }
}
