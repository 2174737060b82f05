namespace Tirescan.Gui
{
    /// <summary>
    /// A page stacked above the main page of the main window.
    /// </summary>
    public interface ISubPage : IPage
    {
    }
}
