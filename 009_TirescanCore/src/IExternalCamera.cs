using LANNELIO.Devices;

namespace Tirescan.Core
{
    /// <summary>A camera outside the TireScan device (a webcam) that takes both tire and vehicle photos.</summary>
    public interface IExternalCamera : ITireCameraDevice, IVehicleCameraDevice
    {
    }
}
