using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

using LANNELIO.Devices.Properties;

namespace LANNELIO.Devices;

/// <summary>
/// Implementation of the communication interface for a Wenglor MLWL123 sensor.
/// </summary>
public class WSensor : ILineSensor {
    #region Constants

    /// <summary>
    /// Timeout in milliseconds for the sensor heartbeat. The heartbeat is a tcp recommendation to keep sockets alive.
    /// </summary>
    protected const int SENSOR_HEARTBEAT_TIMEOUT = 5000;

    protected const double SENSOR_INVALID_VALUE = 0.0;
    protected const int ETHERNETSCANNER_INVALIDHANDLE = -1000;
    protected const int ETHERNETSCANNER_TCPSCANNERDISCONNECTED = 0x0000; // 0000b
    protected const int ETHERNETSCANNER_TCPSCANNERCONNECTED = 0x0003; // 0011b
    protected const int ETHERNETSCANNER_PEAKSPERCMOSSCANLINEMAX = 4;
    protected const int ETHERNETSCANNER_SCANXMAX = 2048;
    protected const int ETHERNETSCANNER_BUFFERSIZEMAX = 4202500;
    protected const int ETHERNETSCANNER_GETINFOSIZEMAX = 131072;

    protected const int ETHERNETSCANNER_GETINFOINVALIDXML = -4;
    protected const int ETHERNETSCANNER_GETINFONOVALIDINFO = -3;
    protected const int ETHERNETSCANNER_GETINFOSMALLBUFFER = -2;
    protected const int ETHERNETSCANNER_ERROR = -1;

    protected const int ETHERNETSCANNER_GETXZINONEWSCAN = -1;
    protected const int ETHERNETSCANNER_GETXZIINVALIDLINDATA = -2;
    protected const int ETHERNETSCANNER_GETXZIINVALIDBUFFER = -3;

    protected const int ETHERNETSCANNER_READDATAOK = 0;
    protected const int ETHERNETSCANNER_READDATASMALLBUFFER = -1;
    protected const int ETHERNETSCANNER_READDATANOTSUPPORTEDMODE = -2;
    protected const int ETHERNETSCANNER_READDATAFEATURENOTDEFINED = -3;
    protected const int ETHERNETSCANNER_READDATANOSCAN = -4;
    protected const int ETHERNETSCANNER_READDATAFAILED = -5;
    protected const int ETHERNETSCANNER_WRITEDATAINVALIDSOCKET = -1;

    protected const int ETHERNETSCANNER_OK = 0x0000;

    /// <summary>
    /// The colors for the sensors user led.
    /// </summary>
    public enum UserLEDColor { Off = 0, Red = 1, Green = 2, Orange = 3, None = Off, On = Green, Object = Orange }

    /// <summary>
    /// How the trigger source is selected within the sensor.
    /// </summary>
    protected enum WenglorTriggerSource { Internal = 0, Hardware = 1, Encoder = 2, Software = 3 }

    #endregion Constants

    #region Fields

    private CultureInfo culture = new CultureInfo("en-us");
    private bool isInitialized = false;
    private int lostCaptures = 0;
    private ManualResetEvent laserlineGrabbedWaiter = new ManualResetEvent(false);
    private RawMeasureData measureRawData = null;
    private bool measurementStopping = false;
    private Task grabTask = null;
    private bool stopLaserGrabber = false;
    private PointF[] lastLaserline = null;
    private DateTime lastIORequest = DateTime.MinValue;
    private bool[] ioStates = new bool[4];
    private UserLEDColor lastUserLedColor = UserLEDColor.Off;

    /// <summary>
    /// Handle for the sensor.
    /// </summary>
    private nint sensorHandle = 0;

    // Class dictionary for errors
    private Dictionary<int, string> sensorGetInfoErrorTable = new Dictionary<int, string>();

    private StringBuilder sensorReadBuffer = new StringBuilder(new string(' ', ETHERNETSCANNER_GETINFOSIZEMAX));

    private int[] m_iEncoder = new int[1];
    private int[] m_iIntensity;
    private int[] m_iPeakWidth;
    private byte[] m_bUSRIO = new byte[1];
    private int[] currentPicCount = new int[1];

    private object lockSensorConnection = new object();
    private object lockSensorCmd = new object();
    private object lockGrabbing = new object();
    private object lockIO = new object();
    private object lockInit = new object();

    #region Device info

    private bool? _isGrabbing;
    private int _exposureTime = -1;
    private Rectangle _aoi = Rectangle.Empty;
    private ETriggerSource _triggerSource = ETriggerSource.Unknown;
    private int _triggerDivider = -1;
    private EEncoderDir? _encoderDirection;

    #endregion Device info

    #endregion Fields

    #region Properties

    public string Model => "LLW123";
    public string ModelIntern { get; set; }
    public string Serialnumber { get; private set; }
    public Version HardwareVersion { get; private set; } = new Version(0, 0, 0, 0);
    public Version FirmwareVersion { get; private set; } = new Version(0, 0, 0, 0);
    public string SensorIp { get; set; } = "192.168.100.1";
    public int SensorPort { get; set; } = 32001;

    /// <summary>
    /// Returns if the device is connected or not.
    /// </summary>
    public bool IsConnected {
        get {
            if (sensorHandle == 0) {
                return false;
            }

            // The status is polled at most twice with a 50 ms pause between tries, so a single
            // status miss is not reported as a lost connection.
            int counter = 0;
            bool isConnected;
            int[] connectStatus = new int[] { 0 };
            do {
                EthernetScanner_GetConnectStatus(sensorHandle, connectStatus);
                // Only the exact command-connection value 0x03 counts as connected; any other bit
                // pattern reads as disconnected.
                isConnected = connectStatus[0] == ETHERNETSCANNER_TCPSCANNERCONNECTED;
                counter++;
                if (!isConnected) {
                    Thread.Sleep(50);
                }
            } while (!isConnected && counter <= 1);
            return isConnected; // Returns true, if the last operation has been successful
        }
    }

    /// <summary>
    /// Return if the sensor is in grabbing mode at the moment.
    /// </summary>
    public bool IsGrabbing {
        get {
            if (!_isGrabbing.HasValue) {
                if (IsConnected) {
                    try {
                        // The result is cached only after a successful read; on failure or
                        // exception false is returned and nothing is cached, so the next call asks
                        // the sensor again.
                        if (SensorReadData("GetCameraRunning", out string result) > -1) {
                            _isGrabbing = int.Parse(result) > 0;
                        } else {
                            return false;
                        }
                    } catch (Exception) {
                        // This may be caused by the sensor not finishing it's startup routines.
                        // Just to make sure a possible exception will never be thrown.
                        return false;
                    }
                } else {
                    // While disconnected the cache stays empty, so the state is read fresh after a
                    // reconnect.
                    _isGrabbing = null;
                }
            }

            return _isGrabbing.GetValueOrDefault();
        }
        private set => _isGrabbing = value;
    }

    /// <summary>
    /// Returns if there are unsaved settings.
    /// </summary>
    public bool HasUnsavedChanges { get; protected set; } = false;

    public int ExposureTime {
        get {
            // -1 marks an empty cache; a failed read leaves -1 so the next access tries again.
            if (_exposureTime == -1 && !SensorReadData("GetExposureTime", out _exposureTime)) {
                _exposureTime = -1;
            }

            return _exposureTime;
        }
        set {
            if (value != ExposureTime) {
                SensorWriteData($"SetExposureTime={value}");
                // The cache is cleared, not set to value, so the next read returns what the sensor
                // really accepted.
                _exposureTime = -1;
                HasUnsavedChanges = true;
            }
        }
    }

    public int ExposureTimeMin => 1;
    public int ExposureTimeMax => 1000000;

    public bool CanSetAoiPixel => true;
    public bool CanSetAoiMm => false;
    public Rectangle AoiPixel {
        get {
            if (_aoi.IsEmpty) {
                if (!SensorReadData("GetROI1OffsetX", out int xOffset) ||
                    !SensorReadData("GetROI1OffsetZ", out int yOffset) ||
                    !SensorReadData("GetROI1WidthX", out int width) ||
                    !SensorReadData("GetROI1HeightZ", out int height)) {
                    throw new Exception("Failed to get AOI of the sensor.");
                }
                Rectangle maxSize = AoiMaxPixel;
                // The sensor counts the Z offset from the other edge, so Y is mirrored against the
                // maximum height. Example: max height 1024, offset 100 and height 200 give Y =
                // 1024 - 100 - 200 = 724.
                _aoi = new Rectangle(xOffset, maxSize.Height - yOffset - height, width, height);
            }
            return _aoi;
        }
        set {
            // Reading AoiPixel here can throw if the sensor does not answer, before anything is
            // written.
            if (value != AoiPixel) {
                Rectangle maxSize = AoiMaxPixel;
                if (!SensorWriteData($"SetROI1OffsetX={value.X}") ||
                    !SensorWriteData($"SetROI1OffsetZ={maxSize.Height - (value.Y) - value.Height}") ||
                    !SensorWriteData($"SetROI1WidthX={value.Width}") ||
                    !SensorWriteData($"SetROI1HeightZ={value.Height}")) {
                    throw new Exception("Failed to set AOI of the sensor.");
                }
                _aoi = Rectangle.Empty;
                HasUnsavedChanges = true;
            }
        }
    }
    public RectangleF AoiMm {
        get => RectangleF.Empty;
        set => throw new NotSupportedException("The sensor does not support setting the AOI per millimeter");
    }
    public Rectangle AoiMaxPixel { get; private set; }
    public RectangleF AoiMaxMm { get; private set; }

    public int XIncrement => 32;
    public int YIncrement => 1;
    public int WidthIncrement => 16;
    public int HeightIncrement => 1;
    public bool SupportsGrabRawImage => false;
    public bool SupportsGrabLaserline => true;
    public bool SupportsPreviewMeasureData => true;
    public bool IsCalibratable => false;
    public bool IsCalibFileSaveable => false;

    public ETriggerSource TriggerSource {
        get {
            if (_triggerSource == ETriggerSource.Unknown) {
                if (!SensorReadData("GetTriggerSource", out int value)) {
                    throw new Exception("Failed to read sensor trigger source");
                }
                // Only Internal, Encoder and Software are mapped; a Hardware or other value leaves
                // the cache Unknown, so every access reads from the sensor again.
                switch ((WenglorTriggerSource)value) {
                    case WenglorTriggerSource.Internal:
                        _triggerSource = ETriggerSource.Freerun; break;
                    case WenglorTriggerSource.Encoder:
                        _triggerSource = ETriggerSource.Hardware; break;
                    case WenglorTriggerSource.Software:
                        _triggerSource = ETriggerSource.Software; break;
                }
            }
            return _triggerSource;
        }
        set {
            if (value != _triggerSource) {
                WenglorTriggerSource sensorValue;
                switch (value) {
                    // The public Hardware trigger is sent as the encoder trigger; the getter maps
                    // it back the same way.
                    case ETriggerSource.Hardware:
                        sensorValue = WenglorTriggerSource.Encoder;
                        break;
                    case ETriggerSource.Software:
                        sensorValue = WenglorTriggerSource.Software;
                        break;
                    default:
                        sensorValue = WenglorTriggerSource.Internal;
                        break;
                }
                SensorWriteData($"SetTriggerSource={(int)sensorValue}");
                _triggerSource = ETriggerSource.Unknown;
                HasUnsavedChanges = true;
            }
        }
    }

    /// <summary>
    /// Example: step width 0.1, multiplier 4 and divider 5 give 0.1 / 4 * 5 = 0.125 per trigger.
    /// </summary>
    public float TriggerWidth => EncoderStepWidth / EncoderImpulseMultiplier * TriggerDivider;

    public int TriggerDivider {
        get {
            if (_triggerDivider == -1) {

                if (SensorReadData("GetTriggerEncoderStep", out string value) != ETHERNETSCANNER_OK) {
                    throw new Exception("Failed to read trigger divider. Return value not valid");
                }
                // The sensor value is one less than the divider, so a sensor step of 0 means every
                // impulse triggers.
                _triggerDivider = int.Parse(value) + 1;
            }
            return _triggerDivider;
        }
        set {
            if (value != _triggerDivider) {
                // The sensor step is one less than the divider, so value - 1 is written and the
                // getter returns value after the cache is cleared.
                SensorWriteData("SetTriggerEncoderStep=" + (value - 1).ToString());
                _triggerDivider = -1;
                HasUnsavedChanges = true;
            }
        }
    }

    public EEncoderDir EncoderDirection {
        get {
            if (!_encoderDirection.HasValue) {
                if (!SensorReadData("GetEncoderCountDirection", out bool value)) {
                    // A failed read reports Positive without caching, so the next access reads
                    // again.
                    return EEncoderDir.Positive;
                }
                // A sensor value of true means negative counting, matching the 1 written for
                // Negative in the setter.
                _encoderDirection = (EEncoderDir)(value ? -1 : 1);
            }

            return _encoderDirection.Value;
        }
        set {
            if (value != EncoderDirection) {
                if (SensorWriteData($"SetEncoderCountDirection={(value == EEncoderDir.Negative ? 1 : 0)}")) {
                    _encoderDirection = value;
                } else {
                    _encoderDirection = null;
                }
            }
        }
    }

    public float EncoderStepWidth { get; set; }

    public int EncoderImpulseMultiplier => 4;

    public bool CanAutoStop { get; } = true;

    public bool AutoStopEnabled { get; set; }

    public float AutoStopDistance { get; set; }

    [DefaultValue(float.MinValue)]
    public float InvalidValue { get; set; } = float.MinValue;

    public MeasureDataFlipRotation MeasureDataFlipType { get; set; } = MeasureDataFlipRotation.None;

    public TimeSpan IoRequestIntervalMinDuration { get; set; } = TimeSpan.FromMilliseconds(100);

    #endregion Properties

    #region Events

    public event EventHandler ConnectionChanged;

    #endregion Events

    /// <summary>
    /// Constructor to instanciate a sensor instance with the default IP and port from the settings.
    /// </summary>
    public WSensor() {
        this.sensorGetInfoErrorTable[ETHERNETSCANNER_INVALIDHANDLE] = "Invalid sensor handle";
        this.sensorGetInfoErrorTable[ETHERNETSCANNER_GETINFOSMALLBUFFER] = "Sensor GetInfo buffer is too small";
        this.sensorGetInfoErrorTable[ETHERNETSCANNER_GETINFOINVALIDXML] = "Sensor GetInfo returns invalid xml";
        this.SensorIp = Settings.Default.DefaultWSensorIp;
        this.SensorPort = Settings.Default.DefaultWSensorPort;
    }

    /// <summary>
    /// Constructor to instanciate a sensor instance with a known IP of the physical sensor.
    /// </summary>
    /// <param name="sensorIp">IP address of the sensor.</param>
    /// <param name="port">Port of the sensor.</param>
    public WSensor(string sensorIp, int port) : this() {
        this.SensorIp = sensorIp;
        this.SensorPort = port;
    }

    #region Methods

    /// <summary>Attemps to connect to the sensor.</summary>
    /// <exception cref="Exception">If failed to connect</exception>
    public void Connect() {
        // lockSensorCmd is taken first, in the same order as the read and write paths that reconnect.
        lock (this.lockSensorCmd)
        lock (this.lockSensorConnection) {
            // Reconnecting always drops any existing handle first so only one SDK connection is
            // open per instance.
            if (this.sensorHandle != 0) {
                this.Disconnect();
            }

            this.sensorHandle = EthernetScanner_Connect(this.SensorIp, this.SensorPort.ToString(), 0);
            Thread.Sleep(50);
            DateTime start = DateTime.Now;

            TimeSpan duration = default;
            // Waits at most about 2 s for the command connection before giving up and releasing
            // the handle.
            while (!this.IsConnected) {
                duration = DateTime.Now - start;
                if (duration.TotalMilliseconds > 2000) {
                    this.Disconnect();
                    throw new Exception(ErrorStrings.SENSOR_FAILED_TO_CONNECT);
                }

                Thread.Sleep(100);
            }

            // Settings are only sent after a fixed 2 s pause following connection.
            Thread.Sleep(2000);
            // Sets the heartbeat to the 5000 ms timeout of the constant above.
            this.SensorWriteData("SetHeartBeat=" + SENSOR_HEARTBEAT_TIMEOUT);
            this.InitSensorInfo();
            this.ResetEncoder();
            EventHandler h = this.ConnectionChanged;
            if (h != null) {
                h(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>Disconnect from the sensor</summary>
    public void Disconnect() {
        if (this.sensorHandle != 0) {
            // Grabbing is stopped while the handle is still valid, because StopGrab sends a
            // command to the sensor.
            if (this.IsGrabbing) {
                this.StopGrab();
            }
            this.isInitialized = false;
            this._isGrabbing = null;
            // The returned value is stored as the new handle, and IsConnected treats a zero handle
            // as disconnected.
            this.sensorHandle = EthernetScanner_Disconnect(this.sensorHandle);
            EventHandler h = this.ConnectionChanged;
            if (h != null)
                h(this, EventArgs.Empty);
        }
    }

    /// <summary>Save the current sensor settings.</summary>
    /// <exception cref="Exception">If failed</exception>
    public void SaveSettings() {
        if (!this.SensorWriteData("SetSettingsSave=0")) {
            throw new Exception("Sensor settings could not be saved.");
        }
        this.HasUnsavedChanges = false;
    }

    /// <summary>Loads the sensor settings from script/flash.</summary>
    /// <exception cref="Exception">If failed</exception>
    public void LoadSettings() {
        this.StopGrab();
        // The direction is read before loading, since the loaded configuration may change it.
        EEncoderDir oldDir = this.EncoderDirection;
        bool ok = this.SensorWriteData("SetSettingsLoad=0");
        // Loading replaces the sensor settings, so all cached values are cleared even when loading
        // fails.
        this._triggerSource = ETriggerSource.Unknown;
        this._aoi = Rectangle.Empty;
        this._exposureTime = -1;
        this._triggerDivider = -1;

        if (!ok) {
            throw new Exception("Sensor settings could not be loaded.");
        }
        // It takes some time until first encoder impulse is received
        Thread.Sleep(1500);
        // Updates the encoder direction, which has to be done again after loading a new sensor configuration
        this._encoderDirection = null;
        // Writes the previous direction back; with the cache cleared, the getter first reads the
        // loaded value to decide whether a write is needed.
        this.EncoderDirection = oldDir;
        this.HasUnsavedChanges = false;
    }

    /// <summary>Executes a software trigger for the line scanner.</summary>
    public void ExecuteTrigger() {
        this.SensorWriteData("SetTriggerSoftware");
    }

    /// <summary>Reads the calibration date of the sensor.</summary>
    public DateTime GetCalibrationDate() => DateTime.MinValue;

    /// <summary>Gets the state of the lasers of the sensor, if supported. Otherwise null is returned.</summary>
    /// <exception cref="Exception">If the call to the sensor failed.</exception>
    public bool? GetLaser() => null;

    /// <summary>Turns on or off the lasers the sensor.</summary>
    /// <param name="state">New state of the lasers the sensor.</param>
    /// <exception cref="Exception">If the call to the sensor failed.</exception>
    public void SetLaser(bool state) { }

    #region Measuring

    public int GetLostCaptures() => this.lostCaptures;

    /// <summary>Get the GridData of the last measurement..</summary>
    public GridData GetMeasureData() {
        RawMeasureData data = this.measureRawData;
        if (data == null) {
            return null;
        }

        int lineCount = data.DataCount;
        int lineLength = data.MaxLineLength;
        // A zero line count or line length skips the copy and yields empty grids.
        int vectorCount = lineCount * lineLength;
        float invalidValue = this.InvalidValue;
        AbsoluteAxisData gridY = new AbsoluteAxisData(lineCount, lineLength, EIndexOrientation.RowFirst);
        AbsoluteAxisData gridZ = new AbsoluteAxisData(lineCount, lineLength, EIndexOrientation.RowFirst);
        if (vectorCount > 0) {
            int lineY = 0;
            int vectorY = 0;
            for (; lineY < lineCount; lineY++) {
                for (int pixelX = 0; pixelX < lineLength; pixelX++) {
                    // Y and Z hold MaxLineLength values per line in row order, so entry line *
                    // lineLength + pixel belongs to [line, pixel].
                    gridY[lineY, pixelX] = data.Y[vectorY];
                    gridZ[lineY, pixelX] = data.Z[vectorY];
                    vectorY++;
                }
            }
        }

        gridY.FlipDataStructure(this.MeasureDataFlipType);
        gridZ.FlipDataStructure(this.MeasureDataFlipType);

        return new GridData(lineCount, lineLength) {
            InvalidValue = invalidValue,
            X = new LinewiseAxisData(data.X.ToArray(), lineCount, lineLength, EIndexOrientation.RowFirst),
            Y = gridY,
            Z = gridZ
        };
    }

    public GridData PopMeasureData() {
        GridData data = this.GetMeasureData();
        this.ClearMeasureData();
        return data;
    }

    public void ClearMeasureData() => this.measureRawData = null;
    public RawMeasureData GetPreviewData() => this.measureRawData;
    public int GetMeasureDataCount() => this.measureRawData?.DataCount ?? 0;

    /// <summary>Takes a photograph with all parameters set by the SetParameterXYZ methods.</summary>
    /// <exception cref="Exception">If failed to proceed old images or took no photos.</exception>
    /// <returns>Returns true when the measurement has finished.</returns>
    /// <param name="reserveCaptures">If set to a value greater than 0 then the measurement data list will be filled up to the specified number with invalid entries.</param>
    public bool Measure(int reserveCaptures = 0) {
        if (this.IsGrabbing) {
            throw new Exception("Sensor is already grabbing.");
        }

        this.measurementStopping = false;
        // Clearing the previous data first means GetPreviewData returns null until the new buffer
        // is published.
        this.measureRawData = null;
        this.lostCaptures = 0;
        this.lostCaptures = 0;

        try {
            // The buffer width follows the current AOI width, so the AOI must not change while a
            // measurement is running.
            int bufferSize = this.AoiPixel.Width;
            double[] xValues = new double[bufferSize];
            double[] zValues = new double[bufferSize];
            int lastPicCount = 0;

            // Values
            float roiMaxZ = this.AoiMaxMm.Top;
            float roiMinZ = this.AoiMaxMm.Bottom;
            float encoderDistance = this.EncoderStepWidth / this.EncoderImpulseMultiplier; // Should not be zero otherwise the direction detection will always be zero

            // Prepare data
            RawMeasureData rawData = new RawMeasureData() {
                MaxLineLength = bufferSize,
                X = new List<float>(reserveCaptures),
                Y = new List<float>(bufferSize * reserveCaptures),
                Z = new List<float>(bufferSize * reserveCaptures)
            };
            // The buffer is published before grabbing starts so GetPreviewData and
            // GetMeasureDataCount can see lines while they arrive.
            this.measureRawData = rawData;

            // Grab
            this.StartSensorGrab();

            int firstEncoderPos = int.MinValue;
            int dataCount = 0;
            // The loop keeps polling after StopGrab sets measurementStopping and only ends once a
            // read reports no new scan, so lines still buffered in the SDK after the stop are
            // collected too.
            while (!this.measurementStopping || dataCount != ETHERNETSCANNER_GETXZINONEWSCAN) {
                dataCount = this.WaitForImage(bufferSize, ref xValues, ref zValues, 100);
                if (dataCount > 0) {
                    // Every line must have exactly AoiPixel.Width points; the row-first grid built
                    // later depends on that fixed line length.
                    if (dataCount != bufferSize) {
                        throw new Exception("The number of sensor data received does not match the expected number.");
                    }
                    // check if real timing is continuous and thereby dela between EncoderPositions is roughly constant
                    if (this.currentPicCount[0] - lastPicCount != 1 && this.currentPicCount[0] != 0 && lastPicCount != 0) {
                        // Example: last counter 10 and current counter 13 give 13 - 10 - 1 = 2
                        // lost frames.
                        int lostImages = this.currentPicCount[0] - lastPicCount - 1;
                        this.lostCaptures += lostImages;
                        // store empty values for images that are missing
                        for (int i = 0; i < lostImages; i++) {
                            // Each lost frame gets one X entry and a full line of InvalidValue for
                            // Y and Z, so Y and Z stay exactly MaxLineLength entries per X entry
                            // and GetMeasureData can index them row by row.
                            rawData.X.Add(lastPicCount + (this.EncoderStepWidth * (i + 1)));
                            for (int k = 0; k < bufferSize; k++) {
                                rawData.Y.Add(this.InvalidValue);
                                rawData.Z.Add(this.InvalidValue);
                            }
                        }
                    }
                    // save current image count
                    lastPicCount = this.currentPicCount[0];

                    // The first received line fixes the encoder origin, so X of the first line is
                    // always 0 and later lines are measured relative to it.
                    if (firstEncoderPos == int.MinValue) {
                        firstEncoderPos = this.m_iEncoder[0];
                    }

                    // Fill new measurement
                    float apply = (this.m_iEncoder[0] - firstEncoderPos) * encoderDistance;
                    rawData.X.Add(apply);
                    for (int i = 0; i < dataCount; i++) {
                        // A Z of exactly 0 is treated as no measured point, and both Y and Z of
                        // that pixel become InvalidValue.
                        if (zValues[i] != 0) {
                            // Z is mirrored around the bottom of the maximum measuring range, so
                            // larger sensor distances give smaller values.
                            rawData.Z.Add((float)((-(zValues[i] - roiMinZ)))); // invert from windows to sensor coords as the sensor measures in upside down direction
                            rawData.Y.Add((float)xValues[i]);
                        } else {
                            rawData.Z.Add(this.InvalidValue);
                            rawData.Y.Add(this.InvalidValue);
                        }
                    }

                    // DataCount counts X entries, which includes the padding lines for lost
                    // frames.
                    rawData.DataCount = rawData.X.Count;
                }
            }

            if (reserveCaptures > 0 && rawData.DataCount > reserveCaptures) {
                Logger.Log($"The number of measured data {rawData.DataCount} exceeded the number of reserved data of the buffer {reserveCaptures}. The buffer should be increased.", ELogType.Error);
            }

            Logger.Log($"Sensor measured data: [Lines: {rawData.DataCount}] [Pixel per Line: {rawData.MaxLineLength}] [Total size: {rawData.DataCount * rawData.MaxLineLength}]", ELogType.Info);
        } finally {
            // StopGrab errors are swallowed here so they cannot replace an exception already
            // thrown by the measuring loop.
            try {
                if (this.IsGrabbing) {
                    this.StopGrab();
                }
            } catch {
                // catch this exception in this case since it may not be possible to spot the source of the exception
            }
        }

        return true;
    }


    /// <summary>
    /// Unused for this sensor.
    /// </summary>
    /// <param name="filename"></param>
    /// <exception cref="InvalidOperationException"></exception>
    public void SendCalibrationFile(string filename) => throw new InvalidOperationException("The sensor does not support this function.");

    #endregion Measuring

    #region Grabbing

    public void StartGrab() {
        lock (this.lockGrabbing) {
            if (this.IsGrabbing)
                throw new Exception("Device is already grabbing");

            this.StartSensorGrab();

            this.grabTask = Task.Run(() => {
                try {
                    int bufferSize = this.AoiPixel.Width;
                    double[] x = new double[bufferSize];
                    double[] z = new double[bufferSize];

                    // The loop ends when StopGrab sets IsGrabbing to false; a line still being
                    // converted is published after that.
                    while (this.IsGrabbing) {
                        // Only positive results are lines; no-scan timeouts just loop again and
                        // errors throw out of the task.
                        if (WaitForImage(bufferSize, ref x, ref z, 200) > ETHERNETSCANNER_OK) {
                            PointF[] line = new PointF[bufferSize];
                            for (int i = 0; i < line.Length; i++) {
                                // Pixels with Z of 0 stay at the default point (0, 0) so the line
                                // length always matches the AOI width.
                                if (z[i] != 0) {
                                    line[i] = new PointF((float)x[i], (float)z[i]);
                                }
                            }
                            this.lastLaserline = line;
                            // The event stays set until WaitForLaserline resets it, so a reader
                            // gets at most one signal per wait even if several lines arrived.
                            this.laserlineGrabbedWaiter.Set();
                        }
                    }
                } finally {
                    // Clearing the task reference lets StopGrab skip the wait when no grab task is
                    // running.
                    this.grabTask = null;
                }
            });
        }
    }

    public void StopGrab() {
        lock (this.lockGrabbing) {
            this.SensorWriteData("SetAcquisitionStop");
            // Setting measurementStopping releases a running Measure loop once the SDK buffer is
            // empty.
            this.measurementStopping = true;
            this.IsGrabbing = false;

            if (this.IsConnected) {
                // Waits up to 10 s for the grab task; it is skipped when disconnected because the
                // task may then only end through an exception.
                this.grabTask?.Wait(10000);
            }
        }
    }

    /// <summary>Clears the sensor image buffer</summary>
    protected void ClearSensorBuffer() {
        if (IsConnected) {
            int bufferSize = AoiMaxPixel.Width;
            double[] x, z;
            do {
                x = null;
                z = null;
            } while (WaitForImage(bufferSize, ref z, ref x, 100) != ETHERNETSCANNER_GETXZINONEWSCAN);
        }
    }

    public Image WaitForRawImage(int timeout = 10000) => throw new NotSupportedException("The sensor does not support grabbing raw images.");

    public PointF[] WaitForLaserline(int timeout = 10000) {
        // Returns null on timeout; the last line is returned only once per signal.
        if (this.laserlineGrabbedWaiter.WaitOne(timeout) && !this.stopLaserGrabber) {
            this.laserlineGrabbedWaiter.Reset();
            return this.lastLaserline;
        }
        return null;
    }

    #endregion Grabbing

    #region Encoder

    public void ResetEncoder() {
        if (this.IsConnected) {
            // Written directly rather than through SensorWriteData, so there is no retry or
            // reconnect and the result is ignored.
            byte[] request = Encoding.ASCII.GetBytes("SetResetEncoder\r");
            EthernetScanner_WriteData(
                this.sensorHandle,
                request,
                request.Length
            );
        }
    }

    #endregion Encoder

    #region Misc

    public void Reboot() {
        if (IsConnected) {
            this.SensorWriteData("SetReboot");
        }
    }

    public string GetWebinterfaceAddress() => "http://" + this.SensorIp;

    #endregion Misc

    #region Helper

    /// <summary>Initializes the sensor</summary>
    protected void InitSensorInfo() {
        lock (this.lockInit) {
            // Runs only once per connection; Disconnect clears the flag so the next Connect reads
            // the info again.
            if (this.isInitialized)
                return;

            try {
                // Grabbing is stopped first so the info read is not mixed with a running
                // acquisition.
                this.StopGrab();
                string sensorInfo = this.ReadSensorSettingsXml();

                XmlDocument doc = new XmlDocument();
                doc.LoadXml(sensorInfo.ToString());

                int maxX = 0, maxZ = 0;
                if (doc.DocumentElement == null) {
                    throw new Exception("Sensor XML is empty.");
                }

                // Construct AOIMax in pixel.
                XmlNode node = doc.DocumentElement.SelectSingleNode("/device/general/pixel_x_max");
                if (node != null) {
                    // Missing nodes leave the value at 0, so AoiMaxPixel can be empty if the XML
                    // has no pixel limits.
                    maxX = int.Parse(node.InnerText);
                }
                node = doc.DocumentElement.SelectSingleNode("/device/general/pixel_z_max");
                if (node != null) {
                    maxZ = int.Parse(node.InnerText);
                }
                this.AoiMaxPixel = new Rectangle(0, 0, maxX, maxZ);

                // Construct AOIMax in mm.
                float zStart = 0;
                float xWidth = 0;
                float zLength = 0;
                node = doc.DocumentElement.SelectSingleNode("/device/general/workingrange_z_start");
                if (node != null) {
                    zStart = float.Parse(node.InnerText, culture);
                }
                node = doc.DocumentElement.SelectSingleNode("/device/general/fieldwidth_x_end");
                if (node != null) {
                    xWidth = float.Parse(node.InnerText, culture);
                }
                node = doc.DocumentElement.SelectSingleNode("/device/general/measuringrange_z");
                if (node != null) {
                    zLength = float.Parse(node.InnerText, culture);
                }
                // The X range is centred on 0. Example: a field width of 100 mm gives X from -50
                // to 50.
                this.AoiMaxMm = new RectangleF(xWidth / -2, zStart, xWidth, zLength);

                // Read current aoi for debug purposes
                Rectangle actualAoi = this.AoiPixel;

                // Info about device and version
                node = doc.DocumentElement.SelectSingleNode("/device/general/ordernumber");
                if (node != null) {
                    this.ModelIntern = node.InnerText;
                }
                node = doc.DocumentElement.SelectSingleNode("/device/general/serialnumber");
                if (node != null) {
                    this.Serialnumber = node.InnerText;
                }
                node = doc.DocumentElement.SelectSingleNode("/device/general/hardwareversion/general");
                if (node != null && Version.TryParse(node.InnerText, out Version hardwareVersion)) {
                    this.HardwareVersion = hardwareVersion;
                }
                node = doc.DocumentElement.SelectSingleNode("/device/general/firmwareversion/general");
                if (node != null && Version.TryParse(node.InnerText, out Version firmwareVersion)) {
                    this.FirmwareVersion = firmwareVersion;
                }

                this.isInitialized = true;
            } catch (Exception exc) {
                // Only the message is kept; the original exception type and stack are dropped.
                throw new Exception("Failed to read sensor info: " + exc.Message);
            }
        }
    }

    protected void StartSensorGrab() {
        // The picture counter is reset before starting so Measure's gap check starts from 0 and
        // does not count a jump across runs.
        if (!this.SensorWriteData("SetResetPictureCounter")) {
            throw new Exception("Failed to reset picture counter");
        }
        this.ClearSensorBuffer();
        if (!this.SensorWriteData("SetAcquisitionStart")) {
            throw new Exception("Failed to start acquisition");
        }
        // Setting the flag here lets the grab task loop and the Measure loop start without reading
        // the sensor.
        this.IsGrabbing = true;
    }

    /// <summary>Reads all the settings of the senor in XML format.</summary>
    /// <returns>String with sensor settings.</returns>
    /// <exception cref="Exception">If failed to read sensor settings xml.</exception>
    protected string ReadSensorSettingsXml() {
        StringBuilder infoString = new StringBuilder(new string(' ', ETHERNETSCANNER_GETINFOSIZEMAX));
        int result = EthernetScanner_GetInfo(this.sensorHandle, infoString, ETHERNETSCANNER_GETINFOSIZEMAX, "xml");
        if (result < ETHERNETSCANNER_OK) {
            throw new Exception(this.GetSensorError(result));
        }

        return infoString.ToString();
    }

    /// <summary>Waits for one image with buffer size bufferSize</summary>
    /// <param name="bufferSize">Buffer size in pixel.</param>
    /// <param name="x">Adress to x array.</param>
    /// <param name="z">Address to z array.</param>
    /// <param name="timeout">Timeout in ms.</param>
    /// <returns>Returns the count of scanlines if successful or error.</returns>
    private int WaitForImage(int bufferSize, ref double[] x, ref double[] z, int timeout) {
        // Buffers that are null are created with bufferSize entries.
        if (x == null) {
            x = new double[bufferSize];
        }
        if (z == null) {
            z = new double[bufferSize];
        }

        int result = EthernetScanner_GetXZIExtended(
            this.sensorHandle,
            x,
            z,
            this.m_iIntensity,
            this.m_iPeakWidth,
            bufferSize,
            this.m_iEncoder,
            this.m_bUSRIO,
            timeout,
            null,
            0,
            this.currentPicCount
        );

        if (result == ETHERNETSCANNER_GETXZIINVALIDBUFFER) {
            throw new Exception("Invalid buffer size for sensor data.");
        } else if (result == ETHERNETSCANNER_GETXZIINVALIDLINDATA) {
            throw new Exception("Sensor DLL is not initialized.");
        } else if (result == ETHERNETSCANNER_INVALIDHANDLE) {
            throw new Exception("Invalid sensor handle");
        } else if (result < ETHERNETSCANNER_GETXZINONEWSCAN) {
            throw new Exception($"Unknown sensor error ({result}).");
        } else if (result != ETHERNETSCANNER_GETXZINONEWSCAN) {
            // Each received line carries the input bits, so the IO cache is updated here and
            // GetUserInputStates can skip polling within the interval.
            lock (this.lockIO) {
                this.lastIORequest = DateTime.Now;
                for (int i = 0; i < this.ioStates.Length; i++) {
                    // Bit i holds input i + 1; only bits 0 to 3 are read.
                    if (Convert.ToBoolean(this.m_bUSRIO[0] & (1 << i)) != this.ioStates[i]) {
                        this.ioStates[i] = !this.ioStates[i];
                    }
                }
            }
        }

        // Returns count of scanlines if successful else it returns a negative value depending on the type of the error (documented in the SDK pdf)
        return result;
    }

    /// <summary>Translates a sensor error in a readable text string.</summary>
    /// <param name="returnValue">Return value of sensor call function.</param>
    /// <returns>Error string</returns>
    protected string GetSensorError(int returnValue) {
        if (!this.sensorGetInfoErrorTable.TryGetValue(returnValue, out string result)) {
            result = $"Unknown sensor error ({returnValue})";
        }
        return result;
    }

    /// <summary>Returns the current scanner state.</summary>
    /// <returns>Current state - 0: off, 1: measurement is running, 2..5: warning, 6..7: caution, 8: selection of live image, 9: teach mode, 10: baselocation</returns>
    public int GetSensorState() {
        int state = -1;
        if (this.SensorReadData("GetScannerState", out string value) > -1) {
            state = int.Parse(value);
        }
        return state;
    }

    /// <summary>Gets the state of the given user input.</summary>
    /// <param name="userInputNumber">Number of the user input (1-4)</param>
    /// <returns>State of the user input</returns>
    /// <exception cref="InvalidOperationException">Is thrown if <paramref name="userInputNumber"/> does not exist in the sensor.</exception>
    public bool? GetUserInputState(int userInputNumber) {
        if (userInputNumber < 1 || userInputNumber > this.ioStates.Length) {
            throw new InvalidOperationException($"User input number \"{userInputNumber}\" is invalid.");
        }
        return this.GetUserInputStates()[userInputNumber - 1];
    }

    /// <summary>
    /// Returns the states of the user inputs. The sensor is polled at most once per <see cref="IoRequestIntervalMinDuration"/>.
    /// </summary>
    public bool[] GetUserInputStates() {
        lock (this.lockIO) {
            DateTime now = DateTime.Now;
            // The sensor is polled at most once per interval; in between the cached states are
            // returned.
            if ((now - this.lastIORequest) > this.IoRequestIntervalMinDuration) {
                this.lastIORequest = now;
                if (this.SensorReadData("GetIOState",
                        out string value, (int)this.IoRequestIntervalMinDuration.TotalMilliseconds) == ETHERNETSCANNER_OK &&
                    int.TryParse(value, out int state)) {
                    for (int i = 0; i < this.ioStates.Length; i++) {
                        if (Convert.ToBoolean(state & (1 << i)) != this.ioStates[i]) {
                            this.ioStates[i] = !this.ioStates[i];
                        }
                    }
                }
            }
        }
        // Returns the shared array itself, so callers see later updates and must not change it.
        return this.ioStates;
    }

    /// <summary>Sets the user output state for the given user output.</summary>
    /// <param name="userOutNumber">Number of the user output (1-4)</param>
    /// <param name="value">New value for the user output</param>
    public bool SetUserOutput(int userOutNumber, bool value) {
        // Output numbers are limited to 1 to 4 here, while inputs check against the length of
        // ioStates.
        if (userOutNumber < 1 || userOutNumber > 4) {
            throw new InvalidOperationException($"User output number \"{userOutNumber}\" is invalid.");
        }
        string command = $"SetEA{userOutNumber}OutputFunction={(value ? 1 : 0)}";
        return this.SensorWriteData(command);
    }

    /// <summary>Sets the color of the user LED.</summary>
    /// <param name="color">New color of the user LED.</param>
    public void SetUserLED(UserLEDColor color) {
        // The LED command is only sent when the color changes; the cached color is updated before
        // the write, so a failed write is not retried for the same color.
        if (color != this.lastUserLedColor) {
            this.lastUserLedColor = color;
            this.SensorWriteData($"SetUserLED={(int)color}");
        }
    }

    protected int SensorReadData(string command, out string data, int cacheTime = 100) {
        lock (this.lockSensorCmd) {
            int result;
            int LockTryCounter = 0;
            // Up to four reads in total; from the second try on, a lost connection triggers a
            // reconnect.
            do {
                if (LockTryCounter > 0) {
                    if (!this.IsConnected) {
                        Thread.Sleep(300);
                        // Connect takes lockSensorConnection and sends commands through
                        // SensorWriteData; lockSensorCmd is re-entrant on the same thread, so this
                        // does not block itself.
                        this.Connect();
                    }
                }
                result = EthernetScanner_ReadData(this.sensorHandle, command, this.sensorReadBuffer, this.sensorReadBuffer.Capacity, cacheTime);
                LockTryCounter++;
            } while (result != ETHERNETSCANNER_READDATAOK && LockTryCounter <= 3);

            switch (result) {
                case ETHERNETSCANNER_READDATASMALLBUFFER:
                    throw new Exception("Sensor error: The return buffer is shorter than the length of the data available to be written in the buffer.");
                case ETHERNETSCANNER_READDATANOTSUPPORTEDMODE:
                    throw new Exception("Sensor error: The given property is not supported in the current read mode.");
                case ETHERNETSCANNER_READDATAFEATURENOTDEFINED:
                    throw new Exception("Sensor error: The property name is not supported.");
                case ETHERNETSCANNER_READDATANOSCAN:
                    throw new Exception("Sensor error: Function is called in scan mode and no scan is yet polled.");
                case ETHERNETSCANNER_READDATAFAILED:
                    throw new Exception("Sensor error: The function failed to read data from XML data or from scan data");
                default:
                    // Non-error results that are not OK, such as unlisted negative codes, return
                    // an empty string along with the code.
                    data = result == ETHERNETSCANNER_READDATAOK ? sensorReadBuffer.ToString() : "";
                    return result;
            }
        }
    }

    protected bool SensorReadData<T>(string command, out T data, int cacheTime = 100) {
        int result = this.SensorReadData(command, out string frmtData, cacheTime);
        // Non-negative results count as success, so the string is converted and can throw a format
        // exception.
        if (result > -1) {
            if (typeof(T) == typeof(bool)) {
                // first convert to int bcause Convert.ToBoolean(string) does not work for some reasons
                data = (T)Convert.ChangeType(Convert.ToBoolean(int.Parse(frmtData)), typeof(T));
            } else {
                data = (T)Convert.ChangeType(frmtData, typeof(T));
            }
        } else {
            data = default;
        }
        return result > -1;
    }

    protected bool SensorWriteData(string command) {
        lock (this.lockSensorCmd) {
            byte[] request;

            int LockTryCounter = 0;
            // Up to three tries; a write counts as done only when every byte of the command was
            // sent.
            do {
                if (LockTryCounter > 0) {
                    if (!this.IsConnected) {
                        Thread.Sleep(300);
                        this.Connect();
                    }
                    if (!this.IsConnected) {
                        // Throws instead of returning false when a reconnect does not bring the
                        // connection back.
                        throw new Exception(ErrorStrings.SENSOR_NOT_CONNECTED);
                    }
                }
                // Every command ends with a carriage return, which the sensor uses as the end of
                // the command.
                request = Encoding.ASCII.GetBytes(command + "\r");
                if (EthernetScanner_WriteData(this.sensorHandle, request, request.Length) == request.Length) {
                    return true;
                }
                LockTryCounter++;
            } while (LockTryCounter <= 2);
            return false;
        }
    }

    #region External DLL Methods

    protected static int EthernetScanner_ReadData(nint sensorHandle, string strPropertyName, StringBuilder RetBuf, int iRetBuf, int iCashTime) {
        // The SDK comes as a 32- and a 64-bit DLL; the process bitness picks which one is loaded.
        return Environment.Is64BitProcess
            ? EthernetScanner_ReadData_x64(sensorHandle, strPropertyName, RetBuf, iRetBuf, iCashTime)
            : EthernetScanner_ReadData_x86(sensorHandle, strPropertyName, RetBuf, iRetBuf, iCashTime);
    }

    private static int EthernetScanner_WriteData(nint hScanner, byte[] chWriteBuffer, int uiWriteBufferLength) {
        return Environment.Is64BitProcess
            ? EthernetScanner_WriteData_x64(hScanner, chWriteBuffer, uiWriteBufferLength)
            : EthernetScanner_WriteData_x86(hScanner, chWriteBuffer, uiWriteBufferLength);
    }

    /// <param name="encoder">encoder[0] receives the value of the line encoder at the trigger signal.</param>
    /// <param name="pucUSRIO">Intensity pucUSRIO[0] of digital input signals EA1, EA2, EA3 ,EA4  i.e. bit 0..3 and state of encoder signals: bit 4..7: A, B, index, trigger</param>
    /// <param name="timeOut">Timeout, in msec</param>
    /// <param name="ucBufferRaw">Array in which the raw image shall be stored. Set to NULL, if no raw image is to be stored.</param>
    /// <param name="iBufferRaw">Length of the buffer for raw image data in bytes</param>
    /// <param name="picCount">Receives the picture counter of the scan.</param>
    /// <returns>Number of values of the scanline, or a negative error code.</returns>
    public static int EthernetScanner_GetXZIExtended(nint sensorHandle, double[] x, double[] z, int[] intensity, int[] peakWidth, int buffer, int[] encoder, byte[] pucUSRIO, int timeOut, byte[] ucBufferRaw, int iBufferRaw, int[] picCount) {
        return Environment.Is64BitProcess
            ? EthernetScanner_GetXZIExtended_x64(sensorHandle, x, z, intensity, peakWidth, buffer, encoder, pucUSRIO, timeOut, ucBufferRaw, iBufferRaw, picCount)
            : EthernetScanner_GetXZIExtended_x86(sensorHandle, x, z, intensity, peakWidth, buffer, encoder, pucUSRIO, timeOut, ucBufferRaw, iBufferRaw, picCount);
    }

    public static int EthernetScanner_GetInfo(nint sensorHandle, StringBuilder info, int buffer, string mode) {
        return Environment.Is64BitProcess
            ? EthernetScanner_GetInfo_x64(sensorHandle, info, buffer, mode)
            : EthernetScanner_GetInfo_x86(sensorHandle, info, buffer, mode);
    }

    public static nint EthernetScanner_Connect(string ipAddress, string port, int nonBlockingTimeOut) {
        return Environment.Is64BitProcess
            ? EthernetScanner_Connect_x64(ipAddress, port, nonBlockingTimeOut)
            : EthernetScanner_Connect_x86(ipAddress, port, nonBlockingTimeOut);
    }

    public static nint EthernetScanner_Disconnect(nint hScanner) {
        return Environment.Is64BitProcess
            ? EthernetScanner_Disconnect_x64(hScanner)
            : EthernetScanner_Disconnect_x86(hScanner);
    }

    public static void EthernetScanner_GetConnectStatus(nint hScanner, int[] uiConnectStatus) {
        if (Environment.Is64BitProcess) {
            EthernetScanner_GetConnectStatus_x64(hScanner, uiConnectStatus);
        } else {
            EthernetScanner_GetConnectStatus_x86(hScanner, uiConnectStatus);
        }
    }

    #region x86 Extern DLL

    private const string DLL_X86_NAME = "EthernetScanner_x86.dll";
    /// <summary>
    /// Opens a connection to a scanner.
    /// </summary>
    /// <param name="ipAddress">Host IP address in the form xxx.xxx.xxx.xxx as string</param>
    /// <param name="port">Port number in the form xxxx as string</param>
    /// <param name="nonBlockingTimeOut">Time period in msec the system shall wait for establishing connection
    ///			If nonBlockingTimeOut = 0, the function blocks the calling thread until connection is established,
    ///			otherwise the connection is established non blocking </param>
    /// <returns>Scanner handle</returns>
    [DllImport(DLL_X86_NAME, EntryPoint = "EthernetScanner_Connect", CallingConvention = CallingConvention.StdCall)]
    public static extern IntPtr EthernetScanner_Connect_x86(string ipAddress, string port, int nonBlockingTimeOut);

    /// <summary>
    /// Closes a connection to a scanner and releases allocated resources of this connection.
    /// </summary>
    /// <param name="hScanner">Scanner handle, which was returned by EthernetScanner_Connect()</param>
    [DllImport(DLL_X86_NAME, EntryPoint = "EthernetScanner_Disconnect", CallingConvention = CallingConvention.StdCall)]
    public static extern IntPtr EthernetScanner_Disconnect_x86(IntPtr hScanner);

    /// <summary>
    /// Checks if a connection to a scanner is established.
    /// </summary>
    /// <param name="hScanner">Scanner handle, which was returned by EthernetScanner_Connect()</param>
    /// <param name="uiConnectStatus">Status of TCP connection. 0x03 => command connection is established,
    ///			0x0C => image data connection is established</param>
    [DllImport(DLL_X86_NAME, EntryPoint = "EthernetScanner_GetConnectStatus", CallingConvention = CallingConvention.StdCall)]
    public static extern void EthernetScanner_GetConnectStatus_x86(IntPtr hScanner, int[] uiConnectStatus);

    /// <summary>
    /// Transmits a command to a scanner.
    /// </summary>
    /// <param name="hScanner">Scanner hanlde, which was returned by EthernetScanner_Connect()</param>
    /// <param name="chWriteBuffer">Buffer, which contains a valid NET! IfD command</param>
    /// <param name="uiWriteBufferLength">Length of valid net! ifD command in the buffer</param>
    /// <returns>Number of transmitted bytes. −1 indicates, that no valid socket is established.</returns>
    [DllImport(DLL_X86_NAME, EntryPoint = "EthernetScanner_WriteData", CallingConvention = CallingConvention.StdCall)]
    public static extern int EthernetScanner_WriteData_x86(IntPtr hScanner, byte[] chWriteBuffer, int uiWriteBufferLength);

    /// <summary>
    /// Get version information of dll and firmware.
    /// </summary>
    /// <param name="ucBuffer">Buffer to retrieve version information.</param>
    /// <param name="uiBuffer">Size of buffer in byte.</param>
    /// <returns>Length of ucBuffer.</returns>
    [DllImport(DLL_X86_NAME, EntryPoint = "EthernetScanner_GetVersion", CallingConvention = CallingConvention.StdCall)]
    public static extern int EthernetScanner_GetVersion_x86(StringBuilder ucBuffer, int uiBuffer);

    /// <summary>
    /// Reads 2D-Data from TCP/IP Buffer. This function copies the x, z values from the dll field buffer. The dll field buffer is filled with
    /// the receive thread.
    /// </summary>
    /// <param name="sensorHandle">Scanner handle, which was returned by EthernetScanner_Connect()</param>
    /// <param name="x">Address to the buffer in which 2D x values in mm shall be stored. Must be of type double[iBuffer]</param>
    /// <param name="z">Address to the buffer in which 2D Z values in mm shall be stored</param>
    /// <param name="intensity">Address to the buffer in which intensity values for each pixel are stored. Set to NULL, if intensity shall not be delivered independently from pixel indicator values</param>
    /// <param name="peakWidth">Address to the buffer in which peakWidth values for each pixel are stored. Set to NULL, if widths shall not be delivered.</param>
    /// <param name="buffer">Length of buffer of arrays x, z and intensity</param>
    /// <param name="encoder">encoder[0] receives the value of the line encoder at the trigger signal.</param>
    /// <param name="pucUSRIO">Intensity pucUSRIO[0] of digital input signals EA1, EA2, EA3 ,EA4  i.e. bit 0..3 and state of encoder signals: bit 4..7: A, B, index, trigger</param>
    /// <param name="timeOut">Timeout, in msec</param>
    /// <param name="ucBufferRaw">Array in which the raw image shall be stored. Set to NULL, if no raw image is to be stored.</param>
    /// <param name="iBufferRaw">Length of the buffer for raw image data in bytes</param>
    /// <param name="picCount">Receives the picture counter of the scan.</param>
    /// <returns>Number of values of the scanline, or a negative error code.</returns>
    [DllImport(DLL_X86_NAME, EntryPoint = "EthernetScanner_GetXZIExtended", CallingConvention = CallingConvention.StdCall)]
    public static extern int EthernetScanner_GetXZIExtended_x86(IntPtr sensorHandle, double[] x, double[] z, int[] intensity, int[] peakWidth, int buffer, int[] encoder, byte[] pucUSRIO, int timeOut, byte[] ucBufferRaw, int iBufferRaw, int[] picCount);

    /// <summary>
    /// Reads a single value from the buffered xml register values.
    /// </summary>
    /// <param name="sensorHandle">Scanner handle, which was returned by EthernetScanner_Connect()</param>
    /// <param name="strPropertyName">Feature name of device property.</param>
    /// <param name="RetBuf">Buffer for result read.</param>
    /// <param name="iRetBuf">Buffer size for protection.</param>
    /// <param name="iCashTime">0 = No cache, else timeout in ms.</param>
    /// <returns>Negative values = errors (for exact values see function code). Nonnegative values = number of characters copied to RetBuf.</returns>
    [DllImport(DLL_X86_NAME, EntryPoint = "EthernetScanner_ReadData", CallingConvention = CallingConvention.StdCall)]
    public static extern int EthernetScanner_ReadData_x86(IntPtr sensorHandle, string strPropertyName, StringBuilder RetBuf, int iRetBuf, int iCashTime);

    /// <summary>
    /// Returns information about the measurement profile.
    /// </summary>
    /// <param name="sensorHandle">Scanner handle, which was returned by EthernetScanner_Connect(</param>
    /// <param name="info">Array in which the measurement profile definition is stored. The array must be allocated by caller.</param>
    /// <param name="buffer">Length of the array <paramref name="info"/></param>
    /// <param name="mode">Information format of the data in the parameter. Valid values: "ini", "xml", "json"</param>
    /// <returns>Value greater than 0 gives the length of the stored information. If value is less or equal than 0, the call of function was not successful.</returns>
    [DllImport(DLL_X86_NAME, EntryPoint = "EthernetScanner_GetInfo", CallingConvention = CallingConvention.StdCall)]
    public static extern int EthernetScanner_GetInfo_x86(IntPtr sensorHandle, StringBuilder info, int buffer, string mode);

    /// <summary>
    /// Resets the Fifo in the DLL.
    /// </summary>
    /// <param name="sensorHandle">Scanner handle, which was returned by EthernetScanner_Connect()</param>
    /// <returns>SENSOR_TCP_IMAGE_INITIALIZED if sensor is set up to receive scans from the TCP image port, SENSOR_TCP_IMAGE_NOT_INITIALIZED otherwise.</returns>
    [DllImport(DLL_X86_NAME, EntryPoint = "EthernetScanner_ResetDllFiFo", CallingConvention = CallingConvention.StdCall)]
    public static extern int EthernetScanner_ResetDllFiFo_x86(IntPtr sensorHandle);

    /// <summary>
    /// Determines, if the fifo is filled to more than 85% of the max value.
    /// </summary>
    /// <param name="sensorHandle">Scanner handle, which was returned by EthernetScanner_Connect()</param>
    /// <returns>Nonzero state numbers show fifo states, which could be critical for regular operation.</returns>
    [DllImport(DLL_X86_NAME, EntryPoint = "EthernetScanner_GetDllFiFoState", CallingConvention = CallingConvention.StdCall)]
    public static extern int EthernetScanner_GetDllFiFoState_x86(IntPtr sensorHandle);
    #endregion x86 extern DLL

    #region x64 Extern DLL

    private const string DLL_X64_NAME = "EthernetScanner_x64.dll";

    [DllImport(DLL_X64_NAME, EntryPoint = "EthernetScanner_Connect", CallingConvention = CallingConvention.StdCall)]
    public static extern IntPtr EthernetScanner_Connect_x64(string ipAddress, string port, int nonBlockingTimeOut);

    [DllImport(DLL_X64_NAME, EntryPoint = "EthernetScanner_Disconnect", CallingConvention = CallingConvention.StdCall)]
    public static extern IntPtr EthernetScanner_Disconnect_x64(IntPtr hScanner);

    [DllImport(DLL_X64_NAME, EntryPoint = "EthernetScanner_GetConnectStatus", CallingConvention = CallingConvention.StdCall)]
    public static extern void EthernetScanner_GetConnectStatus_x64(IntPtr hScanner, int[] uiConnectStatus);

    [DllImport(DLL_X64_NAME, EntryPoint = "EthernetScanner_WriteData", CallingConvention = CallingConvention.StdCall)]
    public static extern int EthernetScanner_WriteData_x64(IntPtr hScanner, byte[] chWriteBuffer, int uiWriteBufferLength);

    [DllImport(DLL_X64_NAME, EntryPoint = "EthernetScanner_GetVersion", CallingConvention = CallingConvention.StdCall)]
    public static extern int EthernetScanner_GetVersion_x64(StringBuilder ucBuffer, int uiBuffer);

    [DllImport(DLL_X64_NAME, EntryPoint = "EthernetScanner_GetXZIExtended", CallingConvention = CallingConvention.StdCall)]
    public static extern int EthernetScanner_GetXZIExtended_x64(IntPtr sensorHandle, double[] x, double[] z, int[] intensity, int[] peakWidth, int buffer, int[] encoder, byte[] pucUSRIO, int timeOut, byte[] ucBufferRaw, int iBufferRaw, int[] picCount);

    [DllImport(DLL_X64_NAME, EntryPoint = "EthernetScanner_ReadData", CallingConvention = CallingConvention.StdCall)]
    public static extern int EthernetScanner_ReadData_x64(IntPtr sensorHandle, string strPropertyName, StringBuilder RetBuf, int iRetBuf, int iCashTime);

    [DllImport(DLL_X64_NAME, EntryPoint = "EthernetScanner_GetInfo", CallingConvention = CallingConvention.StdCall)]
    public static extern int EthernetScanner_GetInfo_x64(IntPtr sensorHandle, StringBuilder info, int buffer, string mode);

    [DllImport(DLL_X64_NAME, EntryPoint = "EthernetScanner_ResetDllFiFo", CallingConvention = CallingConvention.StdCall)]
    public static extern int EthernetScanner_ResetDllFiFo_x64(IntPtr sensorHandle);

    [DllImport(DLL_X64_NAME, EntryPoint = "EthernetScanner_GetDllFiFoState", CallingConvention = CallingConvention.StdCall)]
    public static extern int EthernetScanner_GetDllFiFoState_x64(IntPtr sensorHandle);

    #endregion x64 Extern DLL

    #endregion External DLL Methods

    #endregion Helper

    #endregion Methods
}
