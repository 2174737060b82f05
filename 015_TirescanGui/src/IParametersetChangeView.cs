namespace Tirescan.Gui
{
    /// <summary>
    /// A control that can open the list of rating parameter sets.
    /// </summary>
    public interface IParametersetChangeView : IView<IParametersetChangeView>
    {
        bool CanOpenParametersetList { get; }

        void OpenParametersetList();
    }
}
