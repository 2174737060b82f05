/*
 * Adapts a BaseBsmDevice to the ILineSensor interface by turning each property read or write and
 * each action into a SendCommand with a PacketType and a small BitConverter-encoded payload. Many
 * device values are read once and cached in fields whose sentinel (null, -1 or an empty rectangle)
 * means "not yet read". Setters either clear the cache or store the written value, and
 * LoadSettings clears several caches. Many features depend on BsmDevice.FmVersion and fall back to
 * defaults or throw on older firmware. Grabbing is coordinated by two ManualResetEvents: the
 * PacketReceived handler sets them on new-image and new-laserline notifications, StartGrab,
 * ExecuteTrigger and Measure reset them, and StopGrab sets them together with stop flags so that
 * waiting calls return null.
 */
using LANNELIO.Devices.Bsm.Properties;
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace LANNELIO.Devices
{
    public class LLSensor : ILineSensor
    {
        #region fields

        /// <summary>
        /// Set by StopGrab and cleared by StartGrab and Measure. WaitForLaserline checks it after
        /// its event fires and returns null when it is set.
        /// </summary>
        private bool stopLaserGrabber = false;
        /// <summary>
        /// Plays the same role for WaitForRawImage, which also clears it itself on entry.
        /// </summary>
        private bool stopImageGrabber = false;
        /// <summary>
        /// Signalled by BsmDevice_PacketReceived on EVENT_SET_NEW_IMAGE and by StopGrab. It is
        /// reset by StartGrab, Measure and ExecuteTrigger, so a later wait sees only newer images.
        /// Because it is manual reset, it stays signalled for every waiter until the next reset.
        /// </summary>
        private ManualResetEvent imagedGrabbedWaiter;
        /// <summary>
        /// Laserline counterpart of imagedGrabbedWaiter, driven by EVENT_SET_NEW_LASERLINE.
        /// </summary>
        private ManualResetEvent laserlineGrabbedWaiter;

        /// <summary>
        /// null means not yet read. Model and Serialnumber store "" when the firmware is too old or
        /// the device returns null, so after one completed read the device is not asked again.
        /// </summary>
        private string _sensorModelName = null;
        private string _sensorSerialNumber = null;
        /// <summary>
        /// null means not yet read. It stays null after a failed Version.TryParse, so the next read
        /// asks the device again.
        /// </summary>
        private Version _hardwareVersion = null;
        private Version _firmwareVersion = null;
       
        /// <summary>
        /// -1 marks each int cache here as not yet read, so a device value of exactly -1 would be
        /// fetched again on every access.
        /// </summary>
        private int _exposureTime = -1;
        private int exposureTimeMin = -1;
        private int exposureTimeMax = -1;
        /// <summary>
        /// Rectangle.Empty marks the AOI caches as unread, so an all-zero rectangle from the device
        /// is queried again on every read.
        /// </summary>
        private Rectangle _sensorAoi = Rectangle.Empty;
        private Rectangle _sensorAoiMax = Rectangle.Empty;
        /// <summary>
        /// The cast -1 is the "not read" marker that TriggerSource compares against.
        /// </summary>
        private ETriggerSource _triggerSource = (ETriggerSource)(-1);
        private int _triggerDivider = -1;
        #endregion fields

        #region properties

        public BaseBsmDevice BsmDevice { get; }

        public string Model
        {
            get
            {
                if (_sensorModelName == null)
                {
                    if (BsmDevice.FmVersion >= new Version(1, 11, 0, 6))
                        _sensorModelName = BsmDevice.SendCommand<string>(PacketType.GET_MODEL_NAME, null, BsmDevice.PROPERTY_REQUEST_TIMEOUT) ?? "";
                    else
                        _sensorModelName = "";
                }

                return _sensorModelName;
            }
        }

        public string ModelIntern
        {
            get
            {
                return Model;
            }
        }

        public string Serialnumber
        {
            get
            {
                if (_sensorSerialNumber == null)
                {
                    if (BsmDevice.FmVersion >= new Version(1, 11, 0, 6))
                        _sensorSerialNumber = BsmDevice.SendCommand<string>(PacketType.GET_SERIAL_NUMBER, null, BsmDevice.PROPERTY_REQUEST_TIMEOUT) ?? "";
                    else
                        _sensorSerialNumber = "";
                }

                return _sensorSerialNumber;
            }
        }

        public Version HardwareVersion
        {
            get
            {
                if (_hardwareVersion == null)
                {
                    if (BsmDevice.FmVersion >= BsmDevice.version1_14)
                        Version.TryParse(BsmDevice.SendCommand<string>(PacketType.GET_HARDWARE_VERSION, null, BsmDevice.PROPERTY_REQUEST_TIMEOUT), out _hardwareVersion);
                    else
                        _hardwareVersion = new Version(0, 0, 0, 0);
                }

                return _hardwareVersion;
            }
        }

        public Version FirmwareVersion
        {
            get
            {
                if (_firmwareVersion == null)
                {
                    // Uses the same version gating and the same parse-failure behaviour as
                    // HardwareVersion, but with the sensor firmware query.
                    if (BsmDevice.FmVersion >= BsmDevice.version1_14)
                        Version.TryParse(BsmDevice.SendCommand<string>(PacketType.GET_SENSOR_FIRMWARE_VERSION, null, BsmDevice.PROPERTY_REQUEST_TIMEOUT), out _firmwareVersion);
                    else
                        _firmwareVersion = new Version(0, 0, 0, 0);
                }

                return _firmwareVersion;
            }
        }

        public bool IsConnected { get { return BsmDevice.IsConnected; } }

        /// <summary>
        /// Set by the AOI, exposure and trigger-source setters and cleared by SaveSettings and
        /// LoadSettings. It tracks only changes made through this object.
        /// </summary>
        public bool HasUnsavedChanges { get; private set; }

        public int ExposureTime
        {
            get
            {
                if (_exposureTime == -1)
                {
                    // The device reports exposure as a double, and the cast truncates toward zero,
                    // so 149.9 becomes 149.
                    _exposureTime = (int)BsmDevice.SendCommand<double>(PacketType.GET_EXPOSURE_TIME, null, BsmDevice.PROPERTY_REQUEST_TIMEOUT);
                }

                return _exposureTime;
            }
            set
            {
                // This compares with the cached value, which is -1 after a write until the next
                // read. Writing the same value twice in a row therefore sends two commands.
                if (value != _exposureTime)
                {
                    // Sent as an 8-byte double in host byte order.
                    BsmDevice.SendCommand(PacketType.SET_EXPOSURE_TIME, BitConverter.GetBytes((double)value), BsmDevice.PROPERTY_REQUEST_TIMEOUT);
                    // Clearing the cache instead of storing value makes the next read return what
                    // the device reports rather than the requested number.
                    _exposureTime = -1;
                    HasUnsavedChanges = true;
                }
            }
        }

        public int ExposureTimeMin
        {
            get
            {
                // Firmware below version1_10 has no range query, so 0 is returned and nothing is
                // cached.
                if (BsmDevice.FmVersion < BsmDevice.version1_10)
                    return 0;

                if (exposureTimeMin == -1)
                {
                    // LOCK_property serialises this query with the other locked AOI and range
                    // queries on the same device.
                    lock (BsmDevice.LOCK_property)
                    {
                        exposureTimeMin = (int)BsmDevice.SendCommand<double>(PacketType.GET_EXPOSURE_TIME_MIN, null, BsmDevice.PROPERTY_REQUEST_TIMEOUT);
                    }
                }
                return exposureTimeMin;
            }
        }

        /// <summary>
        /// Mirrors ExposureTimeMin, using the maximum query.
        /// </summary>
        public int ExposureTimeMax
        {
            get
            {
                if (BsmDevice.FmVersion < BsmDevice.version1_10)
                    return 0;

                if (exposureTimeMax == -1)
                {
                    lock (BsmDevice.LOCK_property)
                    {
                        exposureTimeMax = (int)BsmDevice.SendCommand<double>(PacketType.GET_EXPOSURE_TIME_MAX, null, BsmDevice.PROPERTY_REQUEST_TIMEOUT);
                    }
                }
                return exposureTimeMax;
            }
        }

        /// <summary>
        /// The pixel AOI can be set from version1_10; the millimetre AOI cannot be set.
        /// </summary>
        public bool CanSetAoiPixel => true;
        public bool CanSetAoiMm => false;

        public Rectangle AoiPixel
        {
            get
            {
                if (_sensorAoi.IsEmpty)
                {
                    lock (BsmDevice.LOCK_property)
                    {
                        var sensorSec = new Rectangle();

                        // From version1_10 the device returns 16 bytes: X, Y, Width and Height as
                        // Int32 in host byte order at offsets 0, 4, 8 and 12.
                        if (BsmDevice.FmVersion >= BsmDevice.version1_10)
                        {
                            var aoiData = BsmDevice.SendCommand<byte[]>(PacketType.GET_AOI, null, BsmDevice.PROPERTY_REQUEST_TIMEOUT);

                            sensorSec.X = BitConverter.ToInt32(aoiData, 0);
                            sensorSec.Y = BitConverter.ToInt32(aoiData, 4);
                            sensorSec.Width = BitConverter.ToInt32(aoiData, 8);
                            sensorSec.Height = BitConverter.ToInt32(aoiData, 12);
                        }
                        else
                        {
                            // Older firmware reports only the ROI size, so X and Y stay 0.
                            sensorSec.Width = BsmDevice.SendCommand<int>(PacketType.GET_WIDTH_ROI, null, BsmDevice.PROPERTY_REQUEST_TIMEOUT);
                            sensorSec.Height = BsmDevice.SendCommand<int>(PacketType.GET_HEIGHT_ROI, null, BsmDevice.PROPERTY_REQUEST_TIMEOUT);
                        }

                        _sensorAoi = sensorSec;
                    }
                }

                return _sensorAoi;
            }
            set
            {
                // This setter throws on old firmware, whereas TriggerSource ignores the write.
                if (BsmDevice.FmVersion < BsmDevice.version1_10)
                    throw new NotSupportedException("Camera section can only be set set from version " + BsmDevice.version1_10.ToString(3));

                // Equal rectangles skip the request. Unlike exposure, the written value itself is
                // cached, so a repeated identical write sends nothing.
                if (value != _sensorAoi)
                {
                    lock (BsmDevice.LOCK_property)
                    {
                        // Uses the same 16-byte X, Y, Width, Height layout that the getter reads.
                        var data = new byte[16];

                        Buffer.BlockCopy(BitConverter.GetBytes(value.X), 0, data, 0, 4);
                        Buffer.BlockCopy(BitConverter.GetBytes(value.Y), 0, data, 4, 4);
                        Buffer.BlockCopy(BitConverter.GetBytes(value.Width), 0, data, 8, 4);
                        Buffer.BlockCopy(BitConverter.GetBytes(value.Height), 0, data, 12, 4);

                        BsmDevice.SendCommand(PacketType.SET_AOI, data, BsmDevice.PROPERTY_REQUEST_TIMEOUT);

                        _sensorAoi = value;
                        HasUnsavedChanges = true;
                    }
                }
            }
        }

       
        /// <summary>
        /// Reads give RectangleF.Empty and writes throw.
        /// </summary>
        public RectangleF AoiMm
        {
            get
            {
                return RectangleF.Empty;
            }

            set => throw new NotSupportedException("The sensor does not support setting the AOI per millimeter");
        }

        public Rectangle AoiMaxPixel
        {
            get
            {
                if (_sensorAoiMax.IsEmpty)
                {
                    lock (BsmDevice.LOCK_property)
                    {
                        var sensorSec = new Rectangle();

                        // From version1_10 the maximum arrives as 8 bytes, Width then Height as
                        // Int32, so its X and Y stay 0.
                        if (BsmDevice.FmVersion >= BsmDevice.version1_10)
                        {
                            var d = BsmDevice.SendCommand<byte[]>(PacketType.GET_AOI_MAX, null, BsmDevice.PROPERTY_REQUEST_TIMEOUT);
                            sensorSec.Width = BitConverter.ToInt32(d, 0);
                            sensorSec.Height = BitConverter.ToInt32(d, 4);
                        }
                        else
                        {
                            // Older firmware cannot report a maximum, so the current AOI is used
                            // instead; this read also fills the AoiPixel cache.
                            sensorSec = AoiPixel;
                        }

                        _sensorAoiMax = sensorSec;
                    }
                }

                return _sensorAoiMax;
            }
        }

        public RectangleF AoiMaxMm => RectangleF.Empty;

        /// <summary>
        /// Fixed step sizes reported to callers. Nothing in this class enforces them when AoiPixel
        /// is set.
        /// </summary>
        public int XIncrement { get { return 16; } }
        public int YIncrement { get { return 1; } }
        public int WidthIncrement { get { return 16; } }
        public int HeightIncrement { get { return 1; } }

        public bool SupportsGrabRawImage => true;

        public bool IsCalibratable => true;

        public bool IsCalibFileSaveable => true;

        public ETriggerSource TriggerSource
        {
            get
            {
                // Older firmware is reported as free-running without asking the device.
                if (BsmDevice.FmVersion < BsmDevice.version1_10)
                    return ETriggerSource.Free;

                if (_triggerSource == (ETriggerSource)(-1))
                {
                    _triggerSource = (ETriggerSource)BsmDevice.SendCommand<int>(PacketType.GET_TRIGGER_SOURCE, null, BsmDevice.PROPERTY_REQUEST_TIMEOUT);
                }

                return _triggerSource;
            }
            set
            {
                // Writes on older firmware are ignored without error.
                if (BsmDevice.FmVersion < BsmDevice.version1_10)
                    return;

                if (value != _triggerSource)
                {
                    BsmDevice.SendCommand(PacketType.SET_TRIGGER_SOURCE, BitConverter.GetBytes((int)value), BsmDevice.PROPERTY_REQUEST_TIMEOUT);
                    // As with exposure, the cache is cleared so that the next read reports the
                    // device's value.
                    _triggerSource = (ETriggerSource)(-1);
                    HasUnsavedChanges = true;
                }
            }
        }

        public float TriggerWidth
        {
            // Distance per encoder impulse multiplied by the divider, so one trigger spans
            // TriggerDivider impulses of travel.
            get { return BsmDevice.WayPerRotation / BsmDevice.EncoderImpulsesPerRotation * TriggerDivider; }
        }

        public int TriggerDivider
        {
            get
            {
                // Read once and cached; LoadSettings clears it. There is no setter.
                if (_triggerDivider == -1)
                {
                    _triggerDivider = BsmDevice.SendCommand<int>(PacketType.GET_TRIGGER_DIVIDER, null, BsmDevice.PROPERTY_REQUEST_TIMEOUT);
                }

                return _triggerDivider;
            }
        }

        /// <summary>
        /// Always reports Forward and ignores writes.
        /// </summary>
        public EEncoderDir EncoderDirection
        {
            get => EEncoderDir.Forward;
            set
            {
            }
        }

        public bool IsGrabbing
        {
            get
            {
                // Reports false below version1_10. Otherwise it asks the device on every read,
                // without caching.
                if (BsmDevice.FmVersion < BsmDevice.version1_10)
                    return false;
                return BsmDevice.SendCommand<bool>(PacketType.GET_IMAGE_GRAB_ENABLED, null, BsmDevice.PROPERTY_REQUEST_TIMEOUT);
            }
        }

        /// <summary>
        /// Kept only in this object; no code here sends it to the device.
        /// </summary>
        public float EncoderStepWidth { get; set; }
        
        public bool SupportsPreviewMeasureData => false;
        public bool SupportsGrabLaserline => true;

        /// <summary>
        /// Has no setter and is not assigned in this class, so it stays false.
        /// </summary>
        public bool CanAutoStop { get; }
        public bool AutoStopEnabled
        {
            // Nothing is cached, so every read and write is a device round trip. Reads use
            // SendCommand's default timeout, while writes pass PROPERTY_REQUEST_TIMEOUT.
            get => BsmDevice.SendCommand<bool>(PacketType.GET_AUTO_STOP_ENABLED);
            set => BsmDevice.SendCommand(PacketType.SET_AUTO_STOP_ENABLED, BitConverter.GetBytes(value), BsmDevice.PROPERTY_REQUEST_TIMEOUT);
        }
        public float AutoStopDistance
        {
            get => BsmDevice.SendCommand<float>(PacketType.GET_AUTO_STOP_DISTANCE);
            // The value is sent as a 4-byte float.
            set => BsmDevice.SendCommand(PacketType.SET_AUTO_STOP_DISTANCE, BitConverter.GetBytes(value), BsmDevice.PROPERTY_REQUEST_TIMEOUT);
        }

        /// <summary>
        /// GetMeasureData uses this as GridData.InvalidValue and also writes float.MinValue into
        /// the decoded header's Invalid field.
        /// </summary>
        public float InvalidValue => float.MinValue;

        /// <summary>
        /// When this is not None, GetMeasureData flips every decoded axis with this setting.
        /// </summary>
        public MeasureDataFlipRotation MeasureDataFlipType { get; set; }

        #endregion properties

        #region events

        /// <summary>
        /// Re-raised, with this sensor as sender, whenever BsmDevice raises its own
        /// ConnectionChanged.
        /// </summary>
        public event EventHandler ConnectionChanged;

        #endregion events

        /// <summary>
        /// Both waiters start unsignalled, so a wait before any notification blocks until its
        /// timeout or until StopGrab.
        /// </summary>
        public LLSensor(BaseBsmDevice bsmDevice)
        {
            BsmDevice = bsmDevice ?? throw new ArgumentNullException(nameof(bsmDevice));
            imagedGrabbedWaiter = new ManualResetEvent(false);
            laserlineGrabbedWaiter = new ManualResetEvent(false);
            BsmDevice.PacketReceived += BsmDevice_PacketReceived;
            BsmDevice.ConnectionChanged += BsmDevice_ConnectionChanged;
        }

        #region public methods

        /// <summary>
        /// Connects only when not already connected, using a 3000 ms timeout and no cancellation.
        /// </summary>
        public void Connect()
        {
            if (!BsmDevice.IsConnected)
                BsmDevice.Connect(System.Threading.CancellationToken.None, 3000);
        }

        /// <summary>
        /// Leaves the device connection untouched.
        /// </summary>
        public void Disconnect()
        {
        }

        
        /// <summary>
        /// Sends nothing to the device. It only clears the stop flags and resets both waiters, like
        /// the first half of StartGrab, and returns true.
        /// </summary>
        public bool Measure(int reserveCaptures = 0)
        {
            stopImageGrabber = false;
            stopLaserGrabber = false;
            
            imagedGrabbedWaiter.Reset();
            laserlineGrabbedWaiter.Reset();
            
            return true;
        }

        public int GetLostCaptures()
        {
            return 0;
        }

        /// <summary>
        /// The address is built from the endpoint's IP address alone, without a port.
        /// </summary>
        public string GetWebinterfaceAddress() => "http://" + BsmDevice.EthDescriptor.Endpoint.Address;

        /// <summary>
        /// Fetches all profiles in one GET_PROFILES request with a 60 s timeout and decodes them
        /// into a GridData. A null payload gives null, and a zero width or height gives a grid
        /// without axes.
        /// </summary>
        public GridData GetMeasureData()
        {
            var packet = BsmDevice.SendCommand(PacketType.GET_PROFILES, timeoutMs: 60000);

            if (packet.ResultData == null)
                return null;

            var data = DataFormatPacket.Deserialize(packet.ResultData, 0);
            // Overwrites whatever invalid marker the header carried, so that it matches
            // InvalidValue.
            data.Header.Invalid = float.MinValue;
            var md = new GridData(data.Header.Width, data.Header.Height);
            md.InvalidValue = this.InvalidValue;

            if (md.Width == 0 || md.Height == 0)
                return md;

            // The payload holds the axes in the order X, Y, Z, and offset moves past each one:
            // Absolute takes Width*Height floats, Rastered one float and Linewise Width floats.
            // With Width 4 and Height 3, an absolute X uses bytes 0–47, a rastered Y uses bytes
            // 48–51 and an absolute Z starts at 52.
            var offset = 0;
            if (data.Header.XFormat == EDataFormat.Absolute)
            {
                var size = data.Header.Width * data.Header.Height;
                // ReadFloats throws InvalidDataException when the payload is shorter than the
                // header's counts announce.
                var values = ReadFloats(data.Data, offset, (long)data.Header.Width * data.Header.Height);
                md.X = new AbsoluteAxisData(values, md.Width, md.Height);
                offset += size * 4;
            }
            else if (data.Header.XFormat == EDataFormat.Rastered)
            {
                // A rastered axis is a single float, read directly without a length check.
                md.X = new RasteredAxisData(BitConverter.ToSingle(data.Data, offset), md.Width, md.Height);
                offset += 4;
            }
            else if (data.Header.XFormat == EDataFormat.Linewise)
            {
                // A linewise X axis carries Width floats.
                var size = data.Header.Width;
                var values = ReadFloats(data.Data, offset, size);
                md.X = new LinewiseAxisData(values, data.Header.Width, data.Header.Height);
                offset += size * 4;
            }

            if (data.Header.YFormat == EDataFormat.Absolute)
            {
                var size = data.Header.Width * data.Header.Height;
                var values = ReadFloats(data.Data, offset, (long)data.Header.Width * data.Header.Height);
                md.Y = new AbsoluteAxisData(values, md.Width, md.Height);
                offset += size * 4;
            }
            else if (data.Header.YFormat == EDataFormat.Rastered)
            {
                // Like linewise Y, the raster runs along the vertical index.
                md.Y = new RasteredAxisData(BitConverter.ToSingle(data.Data, offset), md.Width, md.Height) { IndexOrientation = EIndexOrientation.Vertical };
                offset += 4;
            }
            else if (data.Header.YFormat == EDataFormat.Linewise)
            {
                var size = data.Header.Width;
                var values = ReadFloats(data.Data, offset, size);
                // Uses the same Width-float count as linewise X, but the axis is created with
                // vertical index orientation.
                md.Y = new LinewiseAxisData(values, data.Header.Width, data.Header.Height, EIndexOrientation.Vertical);
                offset += size * 4;
            }

            if (data.Header.ZFormat == EDataFormat.Absolute)
            {
                var size = data.Header.Width * data.Header.Height;
                var values = ReadFloats(data.Data, offset, (long)data.Header.Width * data.Header.Height);
                md.Z = new AbsoluteAxisData(values, md.Width, md.Height);
                offset += size * 4;
            }
            else if (data.Header.ZFormat == EDataFormat.Rastered)
            {
                md.Z = new RasteredAxisData(BitConverter.ToSingle(data.Data, offset), md.Width, md.Height);
                offset += 4;
            }
            else if (data.Header.ZFormat == EDataFormat.Linewise)
            {
                var size = data.Header.Width;
                var values = ReadFloats(data.Data, offset, size);
                md.Z = new LinewiseAxisData(values, data.Header.Width, data.Header.Height);
                offset += size * 4;
            }

            // An axis whose format matched none of the branches stays null and is skipped by the
            // null-conditional calls.
            if (MeasureDataFlipType != MeasureDataFlipRotation.None)
            {
                md.X?.FlipDataStructure(MeasureDataFlipType);
                md.Y?.FlipDataStructure(MeasureDataFlipType);
                md.Z?.FlipDataStructure(MeasureDataFlipType);
            }

            return md;
        }

        /// <summary>
        /// Sends the same request as GetMeasureData; this class keeps no queue of its own.
        /// </summary>
        public GridData PopMeasureData()
        {
            return GetMeasureData();
        }

        public void ClearMeasureData()
        {
        }

        /// <summary>
        /// Resetting the waiters before the start command keeps notifications from an earlier run
        /// from satisfying the next WaitForRawImage or WaitForLaserline.
        /// </summary>
        public void StartGrab()
        {
            stopImageGrabber = false;
            stopLaserGrabber = false;

            imagedGrabbedWaiter.Reset();
            laserlineGrabbedWaiter.Reset();

            // Firmware from version1_10 uses START_MEASUREMENT; older firmware uses START_GRAB.
            if (BsmDevice.FmVersion >= BsmDevice.version1_10)
                BsmDevice.SendCommand(PacketType.START_MEASUREMENT, timeoutMs: BsmDevice.PROPERTY_REQUEST_TIMEOUT);
            else
                BsmDevice.SendCommand(PacketType.START_GRAB, timeoutMs: BsmDevice.PROPERTY_REQUEST_TIMEOUT);
        }

        public void StopGrab()
        {
            try
            {
                if (BsmDevice.FmVersion >= BsmDevice.version1_10)
                {
                    // Increase timeout 'cause it can take longer than usual to stop the sensor if there are several GLMs connected
                    BsmDevice.SendCommand(PacketType.STOP_MEASUREMENT, timeoutMs: Math.Max(8000, BsmDevice.PROPERTY_REQUEST_TIMEOUT));
                }
                else
                {
                    // Increase timeout 'cause it can take longer than usual to stop the sensor if there are several GLMs connected
                    BsmDevice.SendCommand(PacketType.STOP_GRAB, timeoutMs: Math.Max(8000, BsmDevice.PROPERTY_REQUEST_TIMEOUT));
                }
            }
            finally
            {
                // The finally block runs even when the stop command fails or times out. Threads
                // blocked in the wait methods are released, see the stop flags and return null.
                stopImageGrabber = true;
                stopLaserGrabber = true;

                imagedGrabbedWaiter.Set();
                laserlineGrabbedWaiter.Set();
            }
        }

        /// <summary>
        /// Resetting the waiters first makes the wait methods wait for data produced by this
        /// trigger rather than an earlier one.
        /// </summary>
        public void ExecuteTrigger()
        {
            imagedGrabbedWaiter.Reset();
            laserlineGrabbedWaiter.Reset();

            BsmDevice.SendCommand(PacketType.EXECUTE_TRIGGER, timeoutMs: BsmDevice.PROPERTY_REQUEST_TIMEOUT);
        }

        // Wait for the first image after startting the sensor
        public Image WaitForRawImage(int timeout = 10000)
        {
            // Because the flag is cleared on entry, only a StopGrab during this wait makes it
            // return null. WaitForLaserline does not clear its flag.
            stopImageGrabber = false;

            if (!imagedGrabbedWaiter.WaitOne(timeout) || stopImageGrabber)
                return null;

            // After the notification arrives, the raw image is fetched with its own 30 s timeout.
            var packet = BsmDevice.SendCommand(PacketType.GET_IMAGE_UNPROC, null, 30000);

            if (packet.ResultPacket == null)
                return null;

            var d = packet.ResultData;


            // The payload is read as one byte per pixel, row by row, for the current AoiPixel
            // size.
            var size = AoiPixel.Size;

            if (size.Width == 0 || size.Height == 0)
                return null;

            // A payload shorter than Width*Height bytes gives null; any extra bytes are ignored.
            if (d == null || size.Width < 0 || size.Height < 0 || d.Length < (long)size.Width * size.Height)
                return null;

            var buf = new int[size.Width * size.Height];

            // Each grey byte is copied into red, green and blue with full alpha, so 0x80 becomes
            // 0xFF808080.
            for (var i = 0; i < buf.Length; i++)
                buf[i] = unchecked((int)0xff000000 | d[i] << 16 | d[i] << 8 | d[i]);

            // A new Bitmap defaults to 32 bpp ARGB, so each row is exactly Width ints and the
            // buffer can be copied to Scan0 in one block.
            var bmp = new Bitmap(size.Width, size.Height);
            var bmpData = bmp.LockBits(new Rectangle(0, 0, size.Width, size.Height), ImageLockMode.ReadWrite, bmp.PixelFormat);
            var ptr = bmpData.Scan0;
            Marshal.Copy(buf, 0, ptr, buf.Length);
            bmp.UnlockBits(bmpData);

            return bmp;
        }

        // Wait for the first laserline after startting the sensor
        public PointF[] WaitForLaserline(int timeout = 2000)
        {
            // The stop flag is not cleared here, so after StopGrab this returns null until
            // StartGrab or Measure clears it.
            if (!laserlineGrabbedWaiter.WaitOne(timeout) || stopLaserGrabber)
                return null;

            var packet = BsmDevice.SendCommand(PacketType.GET_LASERLINE, null, BsmDevice.PROPERTY_REQUEST_TIMEOUT);
            if (packet.ResultPacket == null)
                return null;

            var d = packet.ResultData;
            if (d == null)
                return null;

            // Each 4-byte float becomes one point's Y, with its index as X. Trailing bytes that do
            // not make a full float are dropped, so 10 bytes give 2 points.
            var result = new PointF[d.Length /4];

            for (var i = 0; i < result.Length; i++)
                result[i] = new PointF(i, BitConverter.ToSingle(d, i * 4));

            return result;
        }

        /// <summary>
        /// Older firmware throws instead of saving.
        /// </summary>
        public void SaveSettings()
        {
            if (BsmDevice.FmVersion < BsmDevice.version1_10)
                throw new Exception("Can not save sensor settings. Firmware must be equal or higher than 1.10.0");

            BsmDevice.SendCommand(PacketType.SAVE_SETTINGS, null, BsmDevice.PROPERTY_REQUEST_TIMEOUT);
            HasUnsavedChanges = false;
        }

        /// <summary>
        /// Older firmware is skipped silently. After loading, the AOI, trigger divider and exposure
        /// caches are cleared, so their next reads query the device; the other caches keep their
        /// values.
        /// </summary>
        public void LoadSettings()
        {
            if (BsmDevice.FmVersion < BsmDevice.version1_10)
                return;

            BsmDevice.SendCommand(PacketType.LOAD_SETTINGS, null, BsmDevice.PROPERTY_REQUEST_TIMEOUT);
            _sensorAoi = Rectangle.Empty;
            _triggerDivider = -1;
            _exposureTime = -1;
            HasUnsavedChanges = false;
        }

        /// <summary>
        /// The bool result is wrapped, so this never returns null.
        /// </summary>
        public bool? GetLaser()
        {
            return BsmDevice.SendCommand<bool>(PacketType.GET_LASER_ENABLED, null, BsmDevice.PROPERTY_REQUEST_TIMEOUT);
        }

        public void SetLaser(bool state)
        {
            BsmDevice.SendCommand(PacketType.SET_LASER_ENABLED, BitConverter.GetBytes(state), BsmDevice.PROPERTY_REQUEST_TIMEOUT);
        }

        /// <summary>
        /// A null or empty file name does nothing. IsCalibFileSaveable is always true in this
        /// class, so only the firmware check can reject the upload.
        /// </summary>
        public void SendCalibrationFile(string filename)
        {
            if (!string.IsNullOrEmpty(filename))
            {
                if (!IsCalibFileSaveable)
                    throw new Exception(ErrorStrings.CALIB_FILE_NOT_SAVEABLE);

                if (BsmDevice.FmVersion < BsmDevice.version1_10)
                    throw new Exception(ErrorStrings.FIRMWARE_NOT_SUPPORT_FUNC);
                // No timeout is passed, so SendCommand's default applies.
                var file = new TransferFile(filename);                
                BsmDevice.SendCommand(PacketType.UPLOAD_CALIBRATION_DATA, file.getTransferFileBytes());                
            }
        }

        /// <summary>
        /// The device value is added as seconds to the Unix epoch in UTC and then converted to
        /// local time, so 86400 gives one day after the epoch. A value of 0, or firmware below
        /// version1_10, gives DateTime.MinValue.
        /// </summary>
        public DateTime GetCalibrationDate()
        {
            if (BsmDevice.FmVersion < BsmDevice.version1_10)
                return DateTime.MinValue;

            var ms = BsmDevice.SendCommand<Int64>(PacketType.GET_CALIBRATION_DATE, null, 1000);
            if (ms == 0) return DateTime.MinValue;
            var t = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return t.AddSeconds(ms).ToLocalTime();
        }

        #endregion public methods

        #region private methods

        private void BsmDevice_ConnectionChanged(object sender, EventArgs e)
        {
            ConnectionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Copies count floats starting at offset with Buffer.BlockCopy, in host byte order. The
        /// check allows at most (Length − offset)/4 floats, so 50 bytes from offset 8 allow 12. A
        /// larger or negative count, a bad offset or a null array throws.
        /// </summary>
        private static float[] ReadFloats(byte[] data, int offset, long count)
        {
            if (data == null || count < 0 || offset < 0 || offset > data.Length || count > (data.Length - (long)offset) / 4)
                throw new InvalidDataException("Measure data is shorter than announced by its header");

            var values = new float[count];
            Buffer.BlockCopy(data, offset, values, 0, (int)count * 4);
            return values;
        }

        /// <summary>
        /// Only the two notification types are acted on and marked Handled; every other packet is
        /// left unchanged.
        /// </summary>
        private void BsmDevice_PacketReceived(object sender, PacketEventArgs e)
        {
            switch (e.Packet.Type)
            {
                case PacketType.EVENT_SET_NEW_IMAGE:
                    imagedGrabbedWaiter.Set();
                    e.Handled = true;
                    break;

                case PacketType.EVENT_SET_NEW_LASERLINE:
                    laserlineGrabbedWaiter.Set();
                    e.Handled = true;
                    break;
            }
        }

        #endregion private methods

        //not suport for LineScanner
        public RawMeasureData GetPreviewData()
        {
            return null;
        }

        //not suport for LineScanner
        public int GetMeasureDataCount()
        {
            return 0;
        }

        //not suport for LineScanner
        public float GetObjectBegin()
        {
            return 0;
        }

        public float GetObjectEnd()
        {
            var d = BsmDevice.SendCommand<Single>(PacketType.GET_OBJECT_END, null, BsmDevice.PROPERTY_REQUEST_TIMEOUT);
            // A device value of exactly -1 is returned as NaN.
            if (d == -1.0f)
                return Single.NaN;
            return d;
        }
    }
}
