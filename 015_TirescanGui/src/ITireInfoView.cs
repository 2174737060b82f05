using Tirescan.Data;

namespace Tirescan.Gui
{
    /// <summary>
    /// A control showing the input fields of one tire.
    /// </summary>
    public interface ITireInfoView : IView<ITireInfoView>
    {
        TireMap Tire { get; }
    }
}
