namespace Tirescan.Gui
{
    /// <summary>
    /// The bottom page of the main window's page stack; popping the stack stops at it.
    /// </summary>
    public interface IMainPage : IPage
    {
    }
}
