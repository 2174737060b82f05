using Tirescan.Data;

namespace Tirescan.Gui
{
    /// <summary>
    /// A control showing the tread depths of one tire.
    /// </summary>
    public interface ITreadDepthView : IView<ITreadDepthView>
    {
        TireMap Tire { get; }
    }
}
