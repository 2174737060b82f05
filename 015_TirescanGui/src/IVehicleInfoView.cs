namespace Tirescan.Gui
{
    /// <summary>
    /// A control showing the input fields of the vehicle.
    /// </summary>
    public interface IVehicleInfoView : IView<IVehicleInfoView>
    {
        void OpenVehicleInfoView();
    }
}
