/*
 * Exposes the tire camera of a BSM device as a camera, with most properties and operations sent as
 * command packets through the BaseBsmDevice given to the constructor. GrabImageInternal asks the
 * device to capture, downloads the last image, crops it to a centered square and records
 * ImageSize. GetFocusArea later uses ImageSize to map the device's focus rectangle into the
 * rotated view. The zoom and zoom calibration methods choose between an older and a newer protocol
 * by firmware version, and the older protocol inverts percentages as 100 minus the value.
 * Existence and model name are cached after the first answer, while readiness is queried on every
 * read. Continuous grabbing, Connect and Disconnect do nothing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using LANNELIO.Devices.Bsm.Properties;
using System.Text;

namespace LANNELIO.Devices
{
    /// <summary>
    /// Tire Camera for BSM
    /// </summary>
    public class BsmTireCamera : BaseCamera, IDeviceCamera, IZoomCamera
    {
        /// <summary>
        /// Hardware device
        /// </summary>
        public BaseBsmDevice BsmDevice
        {
            get
            {
                // The constructor only accepts a non-null BaseBsmDevice, so this cast does not
                // yield null for instances built through it.
                return Device as BaseBsmDevice;
            }
        }

        /// <summary>
        /// Hardware device
        /// </summary>
        public Device Device { get; }

        /// <summary>
        /// Stays null until the device answers, so the existence query is sent at most once after a
        /// successful reply.
        /// </summary>
        private bool? _hasTireCamera;

        /// <summary>
        /// True if camera is connected
        /// </summary>
        public bool HasTireCamera
        {
            get
            {
                try
                {
                    // If the value is not cached, request it from device
                    if (!this._hasTireCamera.HasValue)
                        _hasTireCamera = BsmDevice.SendCommand<bool>(PacketType.TIRE_CAMERA_REQUEST_EXISTENCE);

                    return _hasTireCamera.Value;
                }
                catch (UnknownCmdException)
                {
                    // A device that does not know the command counts as having no camera; the
                    // cache stays unset, so the next read asks again.
                    return false;
                }
            }
        }

        /// <summary>
        /// Checks if the camera is ready
        /// </summary>
        public bool TireCameraReady
        {
            get
            {
                try
                {
                    // Not cached: every read sends a status request and waits for the answer.
                    return BsmDevice.SendCommand<bool>(PacketType.TIRE_CAMERA_REQUEST_STATUS);
                }
                catch (UnknownCmdException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// True if exists
        /// </summary>
        public override bool IsConnected
        {
            get
            {
                // The camera has no connection of its own; it reports the state of the hosting
                // device.
                return BsmDevice.IsConnected;
            }
        }

        /// <summary>
        /// Size of image
        /// </summary>
        public Size ImageSize { get; private set; }

        /// <summary>
        /// Gets if continous mode is supported
        /// </summary>
        public override bool HasContiniousMode { get { return false; } }

        /// <summary>
        /// Gets or sets if the camera is in continuous mode
        /// </summary>
        public override bool IsGrabbing { get { return false; } }

        /// <summary>
        /// True if AutoFocus is supported
        /// </summary>
        public override bool CanAutoFocus { get; }

        /// <summary>
        /// Can or can't Zoom
        /// </summary>
        public bool CanZoom { get; set; }

        #region IDevice

        /// <summary>
        /// The name of this device
        /// </summary>
        public override string Name
        {
            get { return Strings.BsmTireCamera; }
        }

        private string _modelName;

        /// <summary>
        /// Gets the model name
        /// </summary>
        public override string ModelName
        {
            get
            {
                if (_modelName == null && BsmDevice.FmVersion >= new Version(1, 18, 0, 1))
                {
                    _modelName = BsmDevice.TrySendCommand<string>(PacketType.REQ_TIRE_CAMERA_MODEL_NAME) ?? string.Empty;
                }

                return _modelName ?? string.Empty;
            }
        }

        /// <summary>
        /// Serial number
        /// </summary>
        public override string Serialnumber
        {
            get
            {
                return "";
            }
        }
        #endregion

        /// <summary>
        /// Tire camera of BSM
        /// </summary>
        /// <param name="bsmDevice"></param>
        /// <param name="canAutoFocus"></param>
        public BsmTireCamera(BaseBsmDevice bsmDevice, bool canAutoFocus)
        {
            Device = bsmDevice ?? throw new ArgumentNullException(nameof(bsmDevice));
            CanAutoFocus = canAutoFocus;
        }

        /// <summary>
        /// Occurs when the image is ready
        /// </summary>
        public override event EventHandler<ImageEventArgs> NewFrame;

        /// <summary>
        /// Occures if the device was disconnected.
        /// </summary>
        public override event EventHandler CameraConnectionLost;

        /// <summary>
        /// Gets an image.
        /// </summary>
        /// <returns>Image</returns>
        protected override Image GrabImageInternal()
        {
            var bsmDevice = BsmDevice;
            // The existence check here uses the device's own HasTireCamera, not the cached
            // property of this class.
            var tireCamDevice = bsmDevice as ITireCameraDevice ?? throw new Exception("The device is not a ITireCameraDevice");
            if (!tireCamDevice.HasTireCamera)
                throw new Exception(ErrorStrings.NO_CAMERA_INSTALLED);

            // For LLSensor devices, capture waits for any running measurement to end, polling
            // every 100 ms with no time limit, so the caller can block indefinitely.
            if (bsmDevice.Sensor is LLSensor)
            {
                while (bsmDevice.IsMeasuring)
                    System.Threading.Thread.Sleep(100);
            }

            // Request a new image
            try
            {
                // Capture may take a while, hence the 60 s timeout; the image itself is fetched by
                // a separate command below.
                bsmDevice.SendCommand(PacketType.TIRE_CAMERA_REQUEST_IMG, null, 60000);

            }
            catch (Exception e)
            {
                // Only this exact message is turned into the localized capture error; any other
                // exception is rethrown unchanged with its stack.
                if (e.Message == "Failed to capture image.")
                {
                    throw new Exception(ErrorStrings.FAILED_CAPTURE_IMAGE);
                }
                else
                {
                    throw;
                }
            }

            // Get requested image
            var request = bsmDevice.SendCommand(PacketType.TIRE_CAMERA_GET_LAST_IMG, null, 15000);

            // A missing reply packet or an empty payload is reported as no image data rather than
            // passed to the image decoder.
            if (request.ResultPacket == null || request.ResultPacket.DataSize == 0)
                throw new Exception(ErrorStrings.NO_IMAGE_DATA_RECV);

            // Save image
            var mstream = new MemoryStream(request.ResultPacket.Data);
            // An image from Image.FromStream needs its stream while in use, so the stream is only
            // disposed after the pixels have been copied into a new bitmap.
            var img = Image.FromStream(mstream);

            // Crop image to square
            if (img != null && img.Width > 0 && img.Height > 0)
            {
                if (img.Width != img.Height)
                {
                    Bitmap bmp;
                    // The square side is the shorter edge and the source rectangle is centered.
                    // For 640x480 the bitmap is 480x480 and the source starts at x = (640-480)/2 =
                    // 80, y = 0, cutting 80 columns on each side.
                    if (img.Width > img.Height)
                    {
                        bmp = new Bitmap(img.Height, img.Height);
                    }
                    else
                    {
                        bmp = new Bitmap(img.Width, img.Width);
                    }
                    // Draw cropped image
                    using (Graphics graph = Graphics.FromImage(bmp))
                    {
                        graph.DrawImage(img,
                            new Rectangle(0, 0, bmp.Width, bmp.Height),
                            new Rectangle((int)((img.Width - bmp.Width) / 2.0f), (int)((img.Height - bmp.Height) / 2.0f), bmp.Width, bmp.Height),
                            GraphicsUnit.Pixel);
                    }
                    // The decoded image and its stream can be released here because bmp now holds
                    // its own copy of the pixels.
                    img.Dispose();
                    mstream.Dispose();
                    img = bmp;
                }

                // Adjust size, if image is shown rotated
                if (ImageRotation == EImageRotation._90 || ImageRotation == EImageRotation._270)
                {
                    // ImageSize is stored in displayed orientation, with width and height swapped
                    // for 90 and 270 degrees; GetFocusArea relies on this value from the most
                    // recent grab.
                    ImageSize = new Size(img.Height, img.Width);
                }
                else
                {
                    ImageSize = img.Size;
                }
            }

            return img;
        }

        /// <summary>
        /// Zoom to percentage
        /// </summary>
        /// <param name="percentage"></param>
        /// <returns></returns>
        public void SetZoom(float percentage)
        {
            var bsmDevice = BsmDevice;
            ITireCameraDevice device = bsmDevice as ITireCameraDevice;
            if (!(bsmDevice is ITireCameraDevice))
                throw new Exception("The device is not a ITireCameraDevice");

            // Input is clamped to the range 0 to 100 before sending.
            if (percentage < 0.0f)
                percentage = 0.0f;

            if (percentage > 100.0f)
                percentage = 100.0f;

            if (!device.HasTireCamera)
                throw new Exception(ErrorStrings.NO_CAMERA_INSTALLED);

            if (bsmDevice.FmVersion >= new Version(1, 16, 0, 1))
            {
                bsmDevice.SendCommand(PacketType.SET_TIRE_CAMERA_ZOOM, BitConverter.GetBytes(percentage), bsmDevice.PROPERTY_REQUEST_TIMEOUT);
            }
            else
            {
                // Older firmware counts zoom the other way round, so 30 % is sent as 70.
                percentage = 100.0f - percentage;

                bsmDevice.SendCommand(PacketType.TIRE_CAMERA_ZOOM, BitConverter.GetBytes(percentage), bsmDevice.PROPERTY_REQUEST_TIMEOUT);
            }

        }

        /// <summary>
        /// Return zoom percentage of camera
        /// </summary>
        /// <returns></returns>
        public float GetZoom()
        {
            var dev = BsmDevice ?? throw new Exception("No device available");

            if (dev.FmVersion < new Version(1, 16, 0, 1))
                return 0f;

            // The device answers with an integer, so the returned float never has a fractional
            // part.
            return dev.SendCommand<int>(PacketType.REQ_TIRE_CAMERA_ZOOM, null, dev.PROPERTY_REQUEST_TIMEOUT);
        }

        /// <summary>
        /// Zoom to a specific position
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public void SetZoomToPos(float position)
        {
            var bsmDevice = BsmDevice;
            if (!(bsmDevice is ITireCameraDevice device))
                throw new Exception("The device is not a ITireCameraDevice");

            if (!device.HasTireCamera)
                throw new Exception(ErrorStrings.NO_CAMERA_INSTALLED);

            if (bsmDevice.FmVersion < new Version(1, 7, 2, 3))
                throw new NotImplementedException("Function only available from BSM v1.7.3");

            // NaN is silently ignored, but only after the device and firmware checks have passed.
            if (float.IsNaN(position))
                return;

            // Sent as a 4-byte float with a fixed 10 s timeout, longer than for other zoom
            // commands.
            bsmDevice.SendCommand(PacketType.TIRE_CAMERA_ZOOM_TO_POSITION, BitConverter.GetBytes(position), 10000);
        }

        /// <summary>
        /// Loads the Zoom calibration of the device
        /// </summary>
        /// <returns>Zoom Calibration</returns>
        public HashSet<ZoomPos> LoadZoomCalibration()
        {
            var bsmDevice = BsmDevice;
            if (!(bsmDevice is ITireCameraDevice))
                throw new Exception("The device is not a ITireCameraDevice");

            var zoomPositions = new HashSet<ZoomPos>();
            if (bsmDevice.FmVersion >= new Version(1, 12, 0, 13))
            {
                var str = bsmDevice.SendCommand<string>(PacketType.REQ_TIRE_CAM_ZOOM_CAL, null, bsmDevice.PROPERTY_REQUEST_TIMEOUT);
                if (string.IsNullOrEmpty(str))
                    return zoomPositions;

                // Lines are split on '\n' only. A trailing '\r' still passes, because the header
                // is matched with Contains and NumberStyles.Float allows trailing whitespace;
                // empty lines are skipped by the field count check.
                var zoomString = str.Split('\n').ToList();
                if (zoomString == null || zoomString.Count <= 0)
                    return zoomPositions;

                var first = zoomString.First();
                // Version 2 lines pass the first field and the second field to ZoomPos in that
                // order. Lines with fewer than two colon-separated fields or an unparsable number
                // are skipped.
                if (first.Contains("VERSION 2."))
                {
                    zoomString.RemoveAt(0);

                    foreach (var z in zoomString)
                    {
                        var zoomEntry = z.Split(':');

                        if (zoomEntry == null || zoomEntry.Length < 2)
                            continue;

                        if (!float.TryParse(zoomEntry[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var percentage))
                            continue;
                        if (!float.TryParse(zoomEntry[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var posInMM))
                            continue;

                        zoomPositions.Add(new ZoomPos(percentage, posInMM));
                    }
                }
                else if (first.Contains("VERSION 1."))
                {
                    zoomString.RemoveAt(0);

                    foreach (var z in zoomString)
                    {
                        var zoomEntry = z.Split(':');

                        if (zoomEntry == null || zoomEntry.Length < 2)
                            continue;

                        if (!float.TryParse(zoomEntry[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var percentage))
                            continue;

                        if (!float.TryParse(zoomEntry[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var posInMM))
                            continue;

                        zoomPositions.Add(new ZoomPos(percentage, 100.0f - posInMM));
                    }
                }
                else
                {
                    // Any other header line makes the stored calibration unusable, so the method
                    // throws instead of returning a partial set.
                    throw new NotImplementedException("Incompatible version of calibration");
                }
            }

            return zoomPositions;
        }

        /// <summary>
        /// Sends zoom calibration to the device
        /// </summary>
        /// <param name="data">Zoom Calibration</param>
        /// <returns>Sending success</returns>
        public void SaveZoomCalibration(HashSet<ZoomPos> data)
        {
            var bsmDevice = BsmDevice;
            if (!(bsmDevice is ITireCameraDevice))
                throw new Exception("The device is not a ITireCameraDevice");

            // Entries are written in ascending Position order; a null set throws when OrderBy is
            // called.
            var positions = (from i in data orderby i.Position select i);

            var calString = "";

            if (bsmDevice.FmVersion >= new Version(1, 16))
            {
                calString += "VERSION 2.0" + Environment.NewLine;
                foreach (var pos in positions)
                {
                    float posInMM = pos.Position;
                    float percentage = pos.Zoom;

                    // Invariant culture keeps '.' as the decimal separator; each line ends with
                    // Environment.NewLine.
                    calString += posInMM.ToString(CultureInfo.InvariantCulture) + ":" + percentage.ToString(CultureInfo.InvariantCulture) + Environment.NewLine;
                }
            }
            else
            {
                calString += "VERSION 1.0" + Environment.NewLine;

                foreach (var pos in positions)
                {
                    //The new protocol is reversed
                    float percentage = 100.0f - pos.Zoom;
                    // Version 1 example: Zoom 30 at Position 5 is written as "70:5".
                    float posInMM = pos.Position;

                    calString += percentage.ToString(CultureInfo.InvariantCulture) + ":" + posInMM.ToString(CultureInfo.InvariantCulture) + Environment.NewLine;
                }
            }

            // The whole calibration is sent as a single ASCII-encoded text payload.
            bsmDevice.SendCommand(PacketType.TIRE_CAMERA_ZOOM_CAL, Encoding.ASCII.GetBytes(calString), bsmDevice.PROPERTY_REQUEST_TIMEOUT);
        }

        /// <summary>
        /// Gets the rectangle that is marked as area for focus detection
        /// </summary>
        /// <returns>Rectangle area</returns>
        public override Rectangle GetFocusArea()
        {
            if (BsmDevice.FmVersion < new Version(1, 18, 0, 1))
                return Rectangle.Empty;

            var str = BsmDevice.SendCommand<string>(PacketType.TIRE_CAMERA_GET_FOCUSAREA, null, BsmDevice.PROPERTY_REQUEST_TIMEOUT);

            if (string.IsNullOrEmpty(str))
                return Rectangle.Empty;

            var splitted = str.Split(',');

            if (splitted.Length < 4)
                return Rectangle.Empty;

            // The reply is "x,y,width,height"; a field that does not parse with the current
            // culture becomes 0 without an error.
            int.TryParse(splitted[0], out var x);
            int.TryParse(splitted[1], out var y);
            int.TryParse(splitted[2], out var width);
            int.TryParse(splitted[3], out var height);

            var roi = new Rectangle(x, y, width, height);
            // Maps the rectangle into the rotated view using ImageSize from the last grab, which
            // is 0x0 before the first grab. For 90 degrees with 480x480 and roi (10,20,100,50),
            // the result is (480-20-50=410, 10, 50, 100).
            switch (ImageRotation)
            {
                case EImageRotation._90:
                    return new Rectangle(ImageSize.Height - roi.Y - roi.Height, roi.X, roi.Height, roi.Width);
                case EImageRotation._180:
                    return new Rectangle(ImageSize.Width - roi.X - roi.Width, ImageSize.Height - roi.Y - roi.Height, roi.Width, roi.Height);
                case EImageRotation._270:
                    return new Rectangle(roi.Y, ImageSize.Width - roi.X - roi.Width, roi.Height, roi.Width);
                default:
                    return roi;
            }
        }

        /// <summary>
        /// Start grabbing.
        /// </summary>
        public override void StartContiniousGrabbing()
        {
        }

        /// <summary>
        /// Stop grabbing.
        /// </summary>
        public override void StopContiniousGrabbing()
        {
        }

        /// <summary>
        /// Connect this device and open all underlying connections.
        /// </summary>
        public override void Connect()
        {
        }

        /// <summary>
        /// Disconnect this device and close all underlying connections.
        /// </summary>
        public override void Disconnect()
        {
        }

        /// <summary>
        /// Start automatic focusing.
        /// </summary>
        public override void StartAutofocus()
        {
            // Autofocus is run entirely by the device; this method returns without waiting for a
            // result.
            BsmDevice.TireCamSearchFocus();
        }

        /// <summary>
        /// Start automatic focusing with phase detection.
        /// </summary>
        public void StartAutofocusWithPhaseDetection()
        {
            if (BsmDevice.FmVersion >= new Version(1, 18, 0, 1))
                BsmDevice.SendCommand(PacketType.TIRE_CAMERA_SEARCH_FOCUS_PHASE);
            else
                StartAutofocus();
        }
    }
}
