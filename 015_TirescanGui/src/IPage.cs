namespace Tirescan.Gui
{
    /// <summary>
    /// A page shown in the content panel of the main window (see MainForm.AddPage).
    /// </summary>
    public interface IPage
    {
        bool ControlBarVisible { get; }

        bool ControlBarEnabled { get; }
    }
}
