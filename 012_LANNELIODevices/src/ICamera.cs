using System;
using System.Collections.Generic;
using System.Drawing;

namespace LANNELIO.Devices
{
    /// <summary>
    /// A camera; BaseCamera is its common implementation.
    /// </summary>
    public interface ICamera
    {
        bool IsConnected { get; }

        bool HasContiniousMode { get; }

        bool IsGrabbing { get; }

        bool CanAutoFocus { get; }

        string Name { get; }

        string ModelName { get; }

        string Serialnumber { get; }

        EImageRotation ImageRotation { get; set; }

        event EventHandler<ImageEventArgs> NewFrame;

        event EventHandler CameraConnectionLost;

        Image GrabImage();

        void Connect();

        void Disconnect();

        void StartAutofocus();

        Rectangle GetFocusArea();

        void StartContiniousGrabbing();

        void StopContiniousGrabbing();
    }

    /// <summary>
    /// A camera built into a measuring device.
    /// </summary>
    public interface IDeviceCamera : ICamera
    {
        Device Device { get; }
    }

    /// <summary>
    /// A camera with a zoom lens; the zoom is given in percent.
    /// </summary>
    public interface IZoomCamera : ICamera
    {
        bool CanZoom { get; }

        void SetZoom(float percentage);

        float GetZoom();

        /// <summary>
        /// Zooms to the object position in mm, through the zoom calibration.
        /// </summary>
        void SetZoomToPos(float position);

        HashSet<ZoomPos> LoadZoomCalibration();

        void SaveZoomCalibration(HashSet<ZoomPos> data);
    }
}
