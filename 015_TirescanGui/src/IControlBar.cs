namespace Tirescan.Gui
{
    /// <summary>
    /// The bar below the pages of the main window (MainForm.ControlBar).
    /// </summary>
    public interface IControlBar
    {
        void BeginUpdateGui();

        void UpdateGui();

        void AddToBar(Control control);

        void RemoveFromBar(Control control);

        void RemoveAtFromBar(int index);
    }
}
