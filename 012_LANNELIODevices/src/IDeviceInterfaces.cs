using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using LANNELIO.Devices.Lighting;

namespace LANNELIO.Devices
{
    /// <summary>
    /// A device with a camera for tire photos. A grabbed photo is kept until it is popped.
    /// </summary>
    public interface ITireCameraDevice
    {
        bool HasTireCamera { get; }

        ICamera TireCamera { get; }

        bool CanAutoCaptureTirePhoto { get; }

        ECameraCaptureTiming PreferedTireCameraCaptureTiming { get; }

        event PhotoGrabbedEventHandler TirePhotoGrabbed;

        /// <summary>
        /// Raised when the device wants a tire photo taken now.
        /// </summary>
        event EventHandler TirePhotoTriggerRequest;

        bool GrabTirePhoto();

        Image PopLastTirePhoto();
    }

    /// <summary>
    /// A device with a camera for vehicle photos.
    /// </summary>
    public interface IVehicleCameraDevice
    {
        bool HasVehicleCamera { get; }

        ICamera VehicleCamera { get; }

        bool CanAutoCaptureVehiclePhoto { get; }

        event PhotoGrabbedEventHandler VehiclePhotoGrabbed;

        bool GrabVehiclePhoto();

        Image PopLastVehiclePhoto();
    }

    /// <summary>
    /// A tire camera device whose zoom lens follows the object position.
    /// </summary>
    public interface IZoomTireCameraDevice : ITireCameraDevice
    {
        void ZoomLens(float zoom);

        /// <summary>
        /// Zooms the lens to the object position in mm, through the zoom calibration.
        /// </summary>
        void ZoomLensToPos(float position);

        HashSet<ZoomPos> LoadZoomCalibration();

        void SaveZoomCalibration(HashSet<ZoomPos> data);
    }

    /// <summary>
    /// A device whose tire camera has its own lighting.
    /// </summary>
    public interface ITireCameraLightingDevice
    {
        bool IsTireCameraLightingEnabled { get; set; }

        ILighting TireCameraLightingSystem { get; set; }

        LightingProfile[] GetTireCameraLightingProfiles();

        LightingProfile[] GetDefaultTireCameraLightingProfiles();

        void SetTireCameraLightingProfiles(IEnumerable<LightingProfile> lightingProfiles);

        Task<bool> TryLoadLightProfileAsync(string profile);
    }

    public interface IEmergencyStopDevice
    {
        bool IsEmergencyStopPushed { get; }

        bool IsAcknowledgeableBySw { get; }

        bool IsAcknowledgeableByHw { get; }

        bool HasSafetyBarrier { get; }

        event EmergencyEventHandler EmergencyStopChanged;

        /// <summary>
        /// Acknowledges and resets a released emergency stop.
        /// </summary>
        void Acknowledge();
    }

    /// <summary>
    /// A device whose system configuration is loaded from and saved to a file.
    /// </summary>
    public interface IConfigurableDevice
    {
    }

    /// <summary>
    /// A device that stops a measurement by itself once an object of this length has passed.
    /// </summary>
    public interface IAutoStopGuard
    {
        /// <summary>
        /// Minimum object length in mm.
        /// </summary>
        float MinObjectLength { get; set; }
    }

    public interface IShutdownable
    {
        void Shutdown();

        void Reboot();
    }

    /// <summary>
    /// A device reached over Wi-Fi.
    /// </summary>
    public interface IWifiDevice
    {
        bool IsWifiUsed { get; }

        bool IsWifiConnectable { get; }

        void DisconnectWifi();
    }

    /// <summary>
    /// Device specific parameters of one measurement.
    /// </summary>
    public interface IDeviceMeasurementParams
    {
    }
}
