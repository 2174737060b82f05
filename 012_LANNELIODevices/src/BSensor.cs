using System;
using System.Threading;
using System.Collections.Generic;
using System.Drawing;
using Baumer.OXApi;
using Baumer.OXApi.Types;
using Baumer.OXApi.UdpStreaming;
using System.Threading.Tasks;
using LANNELIO;

namespace LANNELIO.Devices;

public class BSensor : ILineSensor {
    private float gridPrecision = 1.0f;
    private string ip = "";
    private bool grabStopping = false;
    private bool isSensorInitialized = false;
    private bool isSensorInitializing = false;
    private ResamplingInfo sensorGridInfo;
    private int maxLineLength = 0;
    private int lostCaptures = 0;
    private int port;
    private PointF[]? lastLaserline = null;
    private bool stopLaserGrabber = false;
    private Task? grabTask = null;
    private TriggerInfo? possibleTriggerConfigs = null;
    private ManualResetEvent laserlineGrabbedWaiter = new ManualResetEvent(false);
    private object sensorCmdLock = new object();
    private object grabLock = new object();

    #region General
    /// Gets the model name of that device.
    public string Model => "LLB200";
    public string ModelIntern { get; private set; }
    public string Serialnumber { get; private set; }
    public System.Version HardwareVersion { get; private set; } = new System.Version(0,0,0,0) ;
    public System.Version FirmwareVersion { get; private set; } = new System.Version(0,0,0,0) ;

    public bool HasUnsavedChanges { get; protected set; } = false;
    #endregion

    #region Sensor Control

    /// Gets if the sensor supports setting the AOI in Pixels.
    public bool CanSetAoiPixel => false;
    public bool CanSetAoiMm => true;

    private RectangleF _sensorAoi = RectangleF.Empty;


    /// Gets or sets the AOI space in Pixel.
    public Rectangle AoiPixel { get => Rectangle.Empty; set => throw new NotSupportedException("The sensor does not support setting the AOI per pixel"); }
    /// Gets or sets the AOI space in Millimeters.
    public RectangleF AoiMm {
        get {
            if (_sensorAoi.IsEmpty) {
                this.ExecuteSensorCmd(delegate(Ox sensor) {
                    sensor.GetFieldOfViewInfo();
                    FieldOfView fov = sensor.GetFieldOfView();
                    // Converts the sensor's field of view, measured from the bottom of the range,
                    // into a rectangle whose Y is measured from the top of AoiMaxMm.
                    _sensorAoi = new RectangleF((float)fov.LimitLeft, (float)(AoiMaxMm.Height-fov.Offset-fov.Height), (float)(fov.LimitRight-fov.LimitLeft), (float)fov.Height);
                }, true);
            }
            return this._sensorAoi;
        }
        set {
            if(value != AoiMm) {
                this.ExecuteSensorCmd(delegate(Ox sensor) {
                    // Converts back from top-based Y to the sensor's bottom-based offset; the
                    // cache is then cleared so the next read fetches the value the sensor actually
                    // applied.
                    sensor.ConfigureFieldOfView(value.Left, value.Right, AoiMaxMm.Height - value.Bottom, (float)value.Height);
                }, true);
                _sensorAoi = RectangleF.Empty;
                HasUnsavedChanges = true;
            }
        }
    }
    /// Gets the biggest AOI in Pixels.
    public Rectangle AoiMaxPixel => Rectangle.Empty;
    /// Gets the biggest AOI in millimeters.
    public RectangleF AoiMaxMm { get; private set; }

    /// Gets the minimum number of pixels the AOI can be incremented. 
    /// I.e: (AoiMaxPixel - AoiMinPixel) % XIncrement == 0
    public int XIncrement => 0;
    /// Gets the minimum number of pixels the AOI can be incremented. 
    /// I.e: (AoiMaxPixel - AoiMinPixel) % YIncrement == 0
    public int YIncrement => 0;
    /// Gets the minimum number of pixels the AOI can be resized. 
    /// I.e: AoiPixel.Width % XSizeIncrement == 0
    public int WidthIncrement => 0;
    /// Gets the minimum number of pixels the AOI can be resized. 
    /// I.e: AoiPixel.Height % YSizeIncrement == 0
    public int HeightIncrement => 0;

    /// Gets a value indicating whether the sensor supports grabing a raw image.
    public bool SupportsGrabRawImage => false;
    /// Gets a value indicating whether the sensor supports grabing a laserline (only x and y).
    public bool SupportsGrabLaserline => true;
    /// Gets a value indicating whether sensor supports preview of measure data during grab or pausing Grab
    public bool SupportsPreviewMeasureData => true;

    private ETriggerSource _triggerSource = ETriggerSource.Unknown;
    #endregion

    #region Lineprofile sensor members

    #region Calibration
    /// Gets a value indicating whether the device supports its own calibration (no computational calibration).
    /// If yes, the sensor's internal calibration will be used for measurements.
    public bool IsCalibratable => false;
    public bool IsCalibFileSaveable => false;
    #endregion

    #region Grab Settings
    /// Gets or sets the trigger source to use.
    public ETriggerSource TriggerSource {
        get {
            // Unknown doubles as "not yet read"; if the sensor reports a mode outside 0 to 4 it
            // stays Unknown and is queried again on every read.
            if (this._triggerSource == ETriggerSource.Unknown) {
                this.ExecuteSensorCmd(delegate (Ox sensor) {
                    Trigger trigger = sensor.GetTrigger();
                    switch(trigger.Mode) {
                        case 0:
                        case 1:
                        case 2:
                            this._triggerSource = ETriggerSource.Freerun;
                            break;
                        case 3:
                            this._triggerSource = ETriggerSource.Software;
                            break;
                        case 4:
                            this._triggerSource = ETriggerSource.Hardware;
                            break;
                    }
                }, true);
            }
            return this._triggerSource;
        }
        set {
            if (value != this._triggerSource) {
                this.ExecuteSensorCmd(delegate (Ox sensor) {
                    Trigger trigger = sensor.GetTrigger();
                    int mode;
                    int option = trigger.Option;
                    if(value == ETriggerSource.Hardware) {
                        mode = 4;
                        option = 1; // Sure, why not?
                    } else if (value == ETriggerSource.Software) {
                        mode = 3;
                        option = 0;
                    }
                    else {
                        mode = 0;
                        option = 1;
                    }
                    sensor.ConfigureTrigger(mode, option, trigger.Time, trigger.EncodeSteps);
                }, true);
                // Resets the cache instead of storing value so the next read reflects what the
                // sensor accepted.
                this._triggerSource = ETriggerSource.Unknown;
                this.HasUnsavedChanges = true;
            }
        }
    }
    /// Gets or sets the width in millimeters how far the sensor should travel while grabbing.
    public float TriggerWidth { get => this.EncoderStepWidth * TriggerDivider; }
    /// Gets or sets the divider of the axis encoder.
    /// One trigger is sent everytime the encoder reaches this divider.
    public int TriggerDivider { get; private set; }
    /// Gets or sets the direction in which the encoder runs.
    public EEncoderDir EncoderDirection { get; set; } = EEncoderDir.Positive;
    /// Gets or sets the travel width in millimeters for each encoder tick.
    public float EncoderStepWidth { get; set; }

    private int _exposureTime = -1;
    /// Gets or sets the exposuretime in microseconds.
    public int ExposureTime {
        get {
            // -1 marks the cached value as not yet read; the setter resets it after writing so the
            // sensor's value is read back.
            if (this._exposureTime == -1) {
                this.ExecuteSensorCmd(delegate (Ox sensor) {
                    this._exposureTime = sensor.GetExposureTime();
                }, true);
            }
            return this._exposureTime;
        }
        set {
            if(this._exposureTime != value) {
                this.ExecuteSensorCmd(delegate (Ox sensor) {
                    sensor.ConfigureExposureTime(value);
                }, true);
                this._exposureTime = -1;
                this.HasUnsavedChanges = true;
            }
        }
    }
    /// Gets the minimum possible exposure time in nanoseconds.
    public int ExposureTimeMin { get; private set; }
    /// Gets the maximum possible exposure time in nanoseconds.
    public int ExposureTimeMax { get; private set; }
    
    #endregion

    #region Measuring
    /// Gets a value indicating whether this device is connected to a sensor.
    public bool IsConnected { get; private set; } = false;
    /// Gets a value indicating whether the sensor is grabing at the moment.
    public bool IsGrabbing { get; private set; } = false;
    /// Gets or sets a value indicating whether the grab will stop after a specified distance.
    public bool AutoStopEnabled { get; set; } = false;
    public bool CanAutoStop { get => true; }
    /// Gets or sets the distance in millimeters how long the sensor should grab until it stops automatically. Does nothing if AutoStopEnabled is false.
    public float AutoStopDistance { get; set; }
    
    /// Gets or sets the invalid value used in measure data to indicate invalid points.
    public float InvalidValue => float.MinValue;
    public MeasureDataFlipRotation MeasureDataFlipType { get; set; }
    #endregion
    #endregion

    #region Methods

    /// <summary>
    /// Occurs everytime the sensor's state changed in any way (Connect, Disconnect etc).<br/>
    /// </summary>
    public event EventHandler? ConnectionChanged = null;

    public BSensor(string ip, int port = 1234) {
        this.ip = ip;
        this.port = port;
    }
   
    /// Connect to device
    public void Connect() {
        if (IsConnected) return;
        if (!isSensorInitialized) {
            this.isSensorInitializing = true;
            try {
                this.InitSensorSettings();
            }finally {
                this.isSensorInitializing = false;
            }
        }
        IsConnected = true;
        ConnectionChanged?.Invoke(this, EventArgs.Empty);
    }

    /// Disconnect fromd device
    public void Disconnect() {
        IsConnected = false;
        if (this.IsGrabbing) this.StopGrab();
        ConnectionChanged?.Invoke(this, EventArgs.Empty);
    }
    
    protected delegate void SensorCommand(Ox sensor);
    protected void InitSensorSettings() {
        this.ExecuteSensorCmd(delegate(Ox sensor) {
            SensorInfo info = sensor.GetSensorInfo();
            ModelIntern = info.Type;
            this.Serialnumber = info.SerialNumber;
            if(Version.TryParse(info.AggregateVersion, out Version? parsed)) {
                // Keeps any previously parsed firmware version when the version string cannot be
                // parsed.
                this.FirmwareVersion = parsed;
            }
            sensorGridInfo = sensor.GetResamplingInfo();
            // Converts the sensor's grid precision into the divisor applied to raw packet X and Z
            // values; every division by gridPrecision in Measure and StartGrab depends on this
            // factor.
            gridPrecision = sensorGridInfo.GridPrecision * 10; // In GridData werden z.B. 111,222 mm als 1112.22 angegeben. In StudioHD ist GridPrecision aber 0.1
            Trigger trigger = sensor.GetTrigger();
            TriggerDivider = trigger.EncodeSteps;

            
            FieldOfViewLimits fovLimits = sensor.GetFieldOfViewLimits();
            AoiMaxMm = new RectangleF((float)fovLimits.MaxXMinus, 0,
                (float) (fovLimits.MaxXPlus - fovLimits.MaxXMinus), (float)fovLimits.MaxHeight
                );
            maxLineLength = sensor.GetProfileInfo().MaxLength;

            ExposureTimeLimits exposureLimits = sensor.GetExposureTimeLimits();
            this.ExposureTimeMin = (int)exposureLimits.Minimum;
            this.ExposureTimeMax = (int)exposureLimits.Maximum;

            possibleTriggerConfigs = sensor.GetTriggerInfo();
            _sensorAoi = RectangleF.Empty;
            isSensorInitialized = true;
        }, true);
    }

    /// Execute the measure command.
    public bool Measure(int reserveCaptures = 0) {
        // Measure runs its stream loop on the calling thread and only returns once StopGrab sets
        // grabStopping from another thread.
        if(this.IsGrabbing) throw new Exception("Sensor is already grabbing.");
        
        this.grabStopping = false;
        this.measureRawData = null;
        this.lostCaptures = 0;

        float triggerWidth = this.TriggerWidth;

        if (triggerWidth <= 0) throw new Exception("Trigger width is invalid (" + triggerWidth.ToString() + "mm)");

        int encoderDir = (int)this.EncoderDirection;
        // A capture counts as lost when the encoder moves more than 1.5 trigger steps between
        // packets; with TriggerDivider 10, any delta above 15 ticks starts gap filling.
        uint encoderDeltaMax = (uint)(this.TriggerDivider * 1.5f); // Max distance the encoder can grow from one capture to another, if its 50% more than normal, then we have probably lost one or more GridData captures


        RawMeasureData measureRawData = new RawMeasureData();
        measureRawData.MaxLineLength = this.maxLineLength;
        measureRawData.X = new List<float>(reserveCaptures);
        // Capacities are a reservation only; rows are still appended one at a time, each with
        // maxLineLength values.
        measureRawData.Y = new List<float>(this.maxLineLength * reserveCaptures);
        measureRawData.Z = new List<float>(measureRawData.Y.Capacity);
        this.measureRawData = measureRawData;

        float lineWidth = AoiMaxMm.Width;
        int maxLength = this.maxLineLength;
        float gridPrecision = this.gridPrecision;
        float xPrecision = lineWidth / maxLength;
        float lineOffset = AoiMaxMm.Left;
        bool firstPacket = true;
        ushort encoderBase = 0;
        ushort lastEncoder = 0;
        float lastXValue = 0;

        using (OxStream sensorStream = this.StartSensorGrab()) {
            while (!this.grabStopping) {
                while (sensorStream.ProfileAvailable) {
                    ProfilePacket packet = sensorStream.ReadProfile();
                    if (packet.Alarm) {
                        Console.WriteLine("Encoder: ALARM");
                        continue;
                    }

                    if (firstPacket) {
                        encoderBase = packet.Encoder;
                        lastEncoder = packet.Encoder;
                    }

                    ushort encoder = packet.Encoder;
                    // The ushort cast makes encoder wraparound and the direction sign wrap into a
                    // forward distance; with base 65530, encoder 4 and Positive, (4-65530) becomes
                    // 10 ticks.
                    float xValue = (ushort)((encoder - encoderBase) * encoderDir) * this.EncoderStepWidth;

                    // Like xValue, the cast folds wraparound into a forward delta, so movement
                    // against EncoderDirection shows as a large delta rather than a negative one.
                    ushort encoderDeltaAbs = (ushort)((encoder - lastEncoder) * encoderDir);
                    // Packets that repeat the previous encoder value are dropped so each encoder
                    // position appears once in X; the first packet always passes because its delta
                    // is zero.
                    if (encoderDeltaAbs <= 0 && !firstPacket) { // If not changed 
                        continue;
                    }
                    if (firstPacket) firstPacket = false;
                    // Fills the gap with rows of InvalidValue spaced by triggerWidth so row
                    // spacing stays regular; with lastXValue 10, triggerWidth 1 and xValue 13.5,
                    // rows at 11, 12 and 13 are inserted.
                    if (encoderDeltaAbs > encoderDeltaMax) {
                        int captureSeqLostCount = 1;
                        float zeroDataTrigger = lastXValue + triggerWidth;
                        while (zeroDataTrigger < xValue) {
                            measureRawData.X.Add(zeroDataTrigger);
                            for (int i = 0; i < maxLength; i++) {
                                measureRawData.Y.Add(this.InvalidValue);
                                measureRawData.Z.Add(this.InvalidValue);
                            }
                            this.lostCaptures++;
                            zeroDataTrigger += triggerWidth;
                            captureSeqLostCount++;
                        }
                        // The count starts at 1, so the printed number is one more than the rows
                        // actually inserted.
                        Console.WriteLine("----- Lost " + captureSeqLostCount + " captures in sequence -----");
                    }
                    measureRawData.X.Add(xValue);
                    uint dataPacketLength = packet.Length;
                    int firstBaumerSubX = 0;
                    int lastBaumerSubX = (int)dataPacketLength - 1;
                    // j is shared by all columns and only decreases, so the scan relies on packet
                    // points being ordered with X falling as the index rises; each packet point is
                    // used for at most one column.
                    int j = lastBaumerSubX;
                    // Every row gets exactly maxLength Y and Z values, filled with InvalidValue
                    // where no point falls in a column; GetMeasureData relies on this fixed row
                    // width.
                    for (int i = firstBaumerSubX; i < maxLength; i++) {
                        bool nothingFound = true;
                        // Column i covers [i*xPrecision + lineOffset, that + xPrecision] over the
                        // full AoiMaxMm width, not the current AOI; with a width of 100 mm and
                        // 2000 columns, each column is 0.05 mm.
                        float lannelioSubX = i * xPrecision + lineOffset;
                        for (; j > -1; j--) {
                            float packetX = packet.X[j] / gridPrecision;
                            if (packetX < lannelioSubX) continue;
                            // A point past the current column ends the search for it and is left
                            // for the next column, since j is not decremented on break.
                            if (packetX > lannelioSubX + xPrecision) break;
                            float packetZ = packet.Z[j] / gridPrecision;
                            measureRawData.Y.Add(packetX);
                            measureRawData.Z.Add(packetZ);
                            nothingFound = false;
                            break;
                        }
                        if (nothingFound) {
                            measureRawData.Y.Add(this.InvalidValue);
                            measureRawData.Z.Add(this.InvalidValue);
                        }
                    }
                    // DataCount is set only after the whole row is written, so readers that use it
                    // as the row count never see a half-filled row.
                    measureRawData.DataCount = measureRawData.X.Count;
                    lastEncoder = encoder;
                    lastXValue = xValue;
                }
            }
        }
        Console.WriteLine("Lost captures: " + lostCaptures);
        // Returns false when the grab ended because grabStopping was set.
        return !this.grabStopping;
    }

    protected void ExecuteSensorCmd(SensorCommand command, bool connectSensor = true) {
        if (command == null) return;
        // Only InitSensorSettings may run commands before initialization, because Connect sets
        // isSensorInitializing around that call.
        if (!isSensorInitialized && !this.isSensorInitializing) throw new Exception("Sensor is not initialized");
        lock (this.sensorCmdLock) {
            // A new connection is created, logged in and closed for every command; sensorCmdLock
            // keeps two commands from holding connections at once.
            Ox sensor = Ox.Create(this.ip, this.port); // Baumer.OXApi.Ox just Login with "admin" and empty string, no matter if we acutally want to login
            if (connectSensor) {
                try {
                    sensor.Connect();
                    sensor.Login("admin", "");
                }
                catch (TimeoutException) {
                    throw new TimeoutException("Sensor connection timeout");
                }
            }
            try {
                command(sensor);
            }
            finally {
                // With connectSensor false the connection is left open, which StartSensorGrab
                // needs so the stream it creates stays usable after the command returns.
                if (connectSensor) {
                    sensor.Disconnect();
                }
            }
        }
    }

    #region Convert Data
    RawMeasureData? measureRawData;

    public RawMeasureData? GetPreviewData() {
        return this.measureRawData;
    }
    public GridData? GetMeasureData() {
        RawMeasureData? safeMeasureData = this.measureRawData;
        if (safeMeasureData == null) return null;
        // Row count is taken from a single snapshot, so during a grab this copies only the rows
        // that were complete when the snapshot was taken.
        int rows = safeMeasureData.DataCount; // data Count = number of grabbed lines;
        int columns = safeMeasureData.MaxLineLength;

        int totalValueCount = rows * columns;
        AbsoluteAxisData y_axis = new AbsoluteAxisData(rows, columns, EIndexOrientation.RowFirst);
        AbsoluteAxisData z_axis = new AbsoluteAxisData(rows, columns, EIndexOrientation.RowFirst);
        if (safeMeasureData != null && totalValueCount > 0) {
            int rowCount = 0;
            int valueCounter = 0;
            for (; rowCount < rows; rowCount++) {
                for (int columnCount = 0; columnCount < columns; columnCount++) {
                    // Values are read row after row at maxLineLength per row, which matches the
                    // order Measure writes them in.
                    y_axis[rowCount, columnCount] = safeMeasureData.Y[valueCounter];
                    z_axis[rowCount, columnCount] = safeMeasureData.Z[valueCounter];
                    valueCounter++;
                }
            }
        }
            
        LinewiseAxisData x_axis = new LinewiseAxisData(safeMeasureData.X.ToArray(), rows, columns, EIndexOrientation.RowFirst);
        x_axis.FlipDataStructure(this.MeasureDataFlipType);
        y_axis.FlipDataStructure(this.MeasureDataFlipType);
        z_axis.FlipDataStructure(this.MeasureDataFlipType);

        GridData gd = new GridData(rows, columns) {
            InvalidValue = this.InvalidValue,
            X = x_axis,
            Y = y_axis,
            Z = z_axis,
        };
 
        return gd;
	}

    public GridData? PopMeasureData() {
        GridData? measureData = GetMeasureData();
        ClearMeasureData();
        return measureData;
    }
    

    public void ClearMeasureData() {
        this.measureRawData = null;
    }

    public int GetMeasureDataCount() {
        RawMeasureData? data = this.measureRawData;
        return data == null ? 0 : data.DataCount;
    }

    #endregion
    
    public int GetLostCaptures() {
        return this.lostCaptures;
    }

    public Image? WaitForRawImage(int timeout = 10000) {
        throw new NotSupportedException("The sensor does not support grabbing raw images");
    }

    public PointF[]? WaitForLaserline(int timeout = 10000) {
        // Returns null on timeout or once laser grabbing has been stopped; Reset makes the next
        // call wait for a new line.
        if (!this.laserlineGrabbedWaiter.WaitOne(timeout) || this.stopLaserGrabber) {
            return null;
        }
        this.laserlineGrabbedWaiter.Reset();
        return this.lastLaserline;
    }

    /// Execute trigger command (only if mode = ETriggerSource.Software)
    public void ExecuteTrigger() {
        this.ExecuteSensorCmd(delegate(Ox sensor) {
            sensor.Trigger(2);
        });
    }

    public bool? GetLaser() {
        return null;
    }

    public void SetLaser(bool state) {
         
    }

    /// Save current settings to sensor so it will be used after restart
    public void SaveSettings() {
        this.ExecuteSensorCmd(delegate(Ox sensor) {
            // Stores the current parameters into the setup used at startup, so they persist across
            // restarts.
            int current = sensor.GetStartupSetup();
            sensor.StoreParameterSetup(current);
            this.HasUnsavedChanges = false;
        });
    }

    public void LoadSettings() {
        this.ExecuteSensorCmd(delegate(Ox sensor) {
            int current = sensor.GetStartupSetup();
            sensor.LoadParameterSetup(current);
            this.HasUnsavedChanges = false;
        });
        // Re-reads limits, trigger and grid information because the loaded setup may change them.
        this.InitSensorSettings();
    }

    public DateTime GetCalibrationDate() => DateTime.MinValue;

    // Load and send compressed calibration
    public void SendCalibrationFile(string filename) {
        throw new InvalidOperationException("The sensor does not support this function.");
    }

    public void StartGrab() {
        if(this.IsGrabbing) {
            throw new Exception("Device is already grabbing");
        }
        this.grabStopping = false;
        this.grabTask = Task.Run(delegate() {
            using (OxStream sensorStream = this.StartSensorGrab()) {
                try {
                    using (sensorStream) {
                        RectangleF aoiMaxSize = this.AoiMaxMm;

                        while (!this.grabStopping) {
                            while (sensorStream.ProfileAvailable) {
                                ProfilePacket packet = sensorStream.ReadProfile();
                                // The array is always maxLineLength long; entries past
                                // packet.Length stay at (0,0).
                                PointF[] fullLine = new PointF[this.maxLineLength];
                                // Walks the packet backwards to reverse point order, and flips Z
                                // against AoiMaxMm.Height so height is measured from the top.
                                for (int i = 0, j = (int)packet.Length-1; i < packet.Length; i++, j--) {
                                    fullLine[i] = new PointF(packet.X[j]/this.gridPrecision, aoiMaxSize.Height - packet.Z[j]/this.gridPrecision);
                                }
                                this.lastLaserline = fullLine;
                                this.laserlineGrabbedWaiter.Set();
                            }
                        }
                    }
                }finally {
                    this.grabTask = null;
                }
            }
        });
    }

    public void StopGrab() {
        lock(this.grabLock) {
            this.grabStopping = true;
            // Waits at most ten seconds; IsGrabbing is cleared even if the task has not finished
            // by then.
            this.grabTask?.Wait(10000);
            this.IsGrabbing = false;
        }
    }

    private OxStream StartSensorGrab() {
        lock (this.grabLock) {
            OxStream? stream = null;
            this.ExecuteSensorCmd(delegate (Ox sensor) {
                stream = sensor.CreateStream();
            }, false);
            // A 1 MiB receive buffer reduces the chance of profile packets being dropped between
            // reads.
            stream.ReceiveBufferSize = 1024*1024;
            
            stream.Start();
            if (!this.grabStopping) this.IsGrabbing = true;
            return stream;   
        }
    }

    public string GetWebinterfaceAddress() => "http://" + ip;
    #endregion
} // eof
