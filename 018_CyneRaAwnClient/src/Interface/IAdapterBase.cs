using CyneRa.AwnCollection;

namespace CyneRa.AwnClient.Interface
{
    /// <summary>
    /// What a client hands to any display adapter: the list to show, the selected row and the own
    /// location.
    /// </summary>
    public interface IAdapterBase
    {
        int Index { get; set; }

        string OwnDLoc { get; set; }

        void SetList(AwnSameRefCollection list);
    }

    /// <summary>
    /// Display adapter of AwnOrderClient: also gets the vehicle list and the list of all orders.
    /// </summary>
    public interface IOrderDisplayAdapter : IAdapterBase
    {
        AwnSameRefCollection AllList { get; set; }

        bool ShowAllOrders { get; set; }

        void SetVehicleList(AwnSameRefCollection list);
    }

    /// <summary>
    /// Display adapter of AwnHistoryClient.
    /// </summary>
    public interface IHistoryDisplayAdapter : IAdapterBase
    {
    }

    /// <summary>
    /// A display adapter that shows its list in a grid.
    /// </summary>
    public interface IGridAdapter
    {
        int[] ColumnWidths { get; set; }

        void Refresh();
    }
}
