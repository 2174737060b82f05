using System;
using System.Drawing;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Cmd = LANNELIO.Devices.PacketType;

namespace LANNELIO.Devices
{
    /// <summary>
    /// A BSM measuring system: linear sensor axis with home and end position, a line sensor, a
    /// tire camera, start button and digital I/Os, all driven through BSM packets.
    /// </summary>
    public abstract class BaseBsmDevice : BsmEthernetBase, IZoomTireCameraDevice, IShutdownable, BaseBsmDevice.FWVersionInformation
    {
        /// <summary>
        /// What the firmware update looks up for a device.
        /// </summary>
        public interface FWVersionInformation
        {
            string ProductType { get; }
            string Serialnumber { get; }
            Version FmVersion { get; }
            Version HwVersion { get; }
        }

        public readonly Version version1_9_1 = new Version(1, 9, 1);
        public readonly Version version1_10 = new Version(1, 10);
        public readonly Version version1_14 = new Version(1, 14);
        public readonly Version version1_16 = new Version(1, 16);

        /// <summary>
        /// Held while a property of several requests is read or written.
        /// </summary>
        public readonly object LOCK_property = new object();

        private const int MOVE_TIMEOUT = 10000;
        private const int FILE_TIMEOUT = 60000;
        private const int REFERENCE_POLL_INTERVAL = 200;
        private const string IMAGE_USER = "bsm";

        private readonly BsmTireCamera tireCamera;
        private Image lastTirePhoto;
        private bool isMoving;
        private bool isMeasuring;
        private bool referenceAborted;

        protected BaseBsmDevice(EthernetDeviceDescriptor descriptor) : base(descriptor)
        {
            tireCamera = new BsmTireCamera(this, true);
        }

        #region properties

        public override bool IsAtHome => SendCommand<bool>(Cmd.IS_AT_HOME_POS);
        public override bool IsAtEnd => SendCommand<bool>(Cmd.IS_AT_END_POS);
        public override bool IsReferenced => SendCommand<bool>(Cmd.IS_REFERENCED);
        public override bool IsMeasuring => isMeasuring;
        public override bool IsMotorConnected => SendCommand<bool>(Cmd.IS_MOTOR_CONNECTED);
        public override bool IsMovable => SendCommand<bool>(Cmd.IS_MOTOR_INSTALLED);
        public override bool IsMeasureDataAvailable => SendCommand<bool>(Cmd.MEASURE_DATA_AVAILABLE);

        /// <summary>
        /// Follows the start button events of the device.
        /// </summary>
        public bool IsStartButtonPressed { get; private set; }

        public override bool IsMoving
        {
            get => isMoving;
            protected set
            {
                if (isMoving == value)
                    return;
                isMoving = value;
                IsMovingChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Set before connecting; sent to the device on connect when true.
        /// </summary>
        public bool EncoderInverted { get; set; }

        public float WayPerRotation => SendCommand<float>(Cmd.GET_ENCODER_WAY_PER_ROTATION);
        public int EncoderImpulsesPerRotation => SendCommand<int>(Cmd.GET_ENCODER_IMPULSES_PER_ROTATION);

        public bool IngoreLimits
        {
            get => SendCommand<bool>(Cmd.GET_IGNORE_LIMITS);
            set => SendCommand(Cmd.SET_IGNORE_LIMITS, BitConverter.GetBytes(value));
        }

        public bool AutoStopEnabled
        {
            get => SendCommand<bool>(Cmd.GET_AUTO_STOP_GUARD);
            set => SendCommand(Cmd.SET_AUTO_STOP_GUARD, BitConverter.GetBytes(value));
        }

        public float AutoStopDistance
        {
            get => SendCommand<float>(Cmd.GET_AUTO_STOP_GUARD_DISTANCE);
            set => SendCommand(Cmd.SET_AUTO_STOP_GUARD_DISTANCE, BitConverter.GetBytes(value));
        }

        #endregion

        #region events

        public override event EventHandler IsMovingChanged;
        public override event DeviceNotificationEventHandler NotificationOccured;
        public override event EventHandler StartButtonPressed;
        public override event EventHandler StartButtonReleased;
        public override event EventHandler MeasureDataAvailable;

        #endregion

        #region connection and sensor

        protected override void OnConnected()
        {
            base.OnConnected();
            if (EncoderInverted)
                SendCommand(Cmd.SET_ENCODER_INVERTED, BitConverter.GetBytes(true));
            InitSensor();
        }

        /// <summary>
        /// Sets Sensor for the connected device.
        /// </summary>
        protected abstract void InitSensor();

        /// <summary>
        /// Creates the sensor the device reports; null if it reports none this class knows.
        /// </summary>
        protected ILineSensor CreateSensorAutomatically()
        {
            switch (TrySendCommand<string>(Cmd.GET_SENSOR_TYPE))
            {
                case "LL":
                    return BsmSensorFactory.CreateLLSensor(this);
                case "B":
                    return BsmSensorFactory.CreateBSensor(EthDescriptor.Endpoint.Address.ToString(), 1234);
                default:
                    return null;
            }
        }

        protected override void OnPacketReceived(PacketEventArgs packetArgs)
        {
            base.OnPacketReceived(packetArgs);
            if (packetArgs.Handled)
                return;

            // Raised off the receive thread, so handlers may send requests.
            if (packetArgs.Packet.Type == Cmd.START_BUTTON_PRESSED)
            {
                IsStartButtonPressed = true;
                Task.Run(() => StartButtonPressed?.Invoke(this, EventArgs.Empty));
            }
            else if (packetArgs.Packet.Type == Cmd.START_BUTTON_RELEASED)
            {
                IsStartButtonPressed = false;
                Task.Run(() => StartButtonReleased?.Invoke(this, EventArgs.Empty));
            }
        }

        public void Reboot() => SendCommand(Cmd.REBOOT);

        public void TestLights() => SendCommand(Cmd.TEST_LIGHTS);

        public void Shutdown() => SendCommand(Cmd.SHUTDOWN);

        /// <summary>
        /// Restarts the firmware application; NotImplementedException if the firmware lacks it.
        /// </summary>
        public void RestartFirmware()
        {
            try
            {
                SendCommand(Cmd.RESTART_APP);
            }
            catch (UnknownCmdException e)
            {
                throw new NotImplementedException(e.Message, e);
            }
        }

        public bool WasIncorrectlyClosed() => SendCommand<bool>(Cmd.APP_INCORRECTLY_CLOSED);

        public void IgnoreIncorrectlyClosed() => SendCommand(Cmd.ACKNOWLEDGE, BitConverter.GetBytes(Cmd.APP_INCORRECTLY_CLOSED));

        /// <summary>
        /// Login for the firmware image transfer to this device.
        /// </summary>
        public ImageCredentials GetImageCreditials(SecureString password)
        {
            return new ImageCredentials(EthDescriptor.Endpoint, Serialnumber, new SecureString().AppendString(IMAGE_USER), password);
        }

        /// <summary>
        /// Stores a local file on the device under targetPath.
        /// </summary>
        public void SendFile(string fileName, string targetPath)
        {
            SendCommand(Cmd.SEND_FILE, new TransferFile(fileName, targetPath).getTransferFileBytes(), FILE_TIMEOUT);
        }

        /// <summary>
        /// Sets each output on and off in turn and reads the input wired to it by the test plug.
        /// </summary>
        /// <returns>One line per pin and cycle.</returns>
        public Task<string> StartIOTestAsync(int cycles, int delay, CancellationToken cancellation)
        {
            return Task.Run(() =>
            {
                var result = new StringBuilder();
                SendCommand(Cmd.START_IO_TEST);
                try
                {
                    var pins = Math.Min(SendCommand<int>(Cmd.GET_AVAILABLE_OUTPUTS), SendCommand<int>(Cmd.GET_AVAILABLE_INPUTS));
                    for (var cycle = 1; cycle <= cycles && !cancellation.IsCancellationRequested; cycle++)
                    {
                        for (var pin = 0; pin < pins; pin++)
                        {
                            var ok = true;
                            foreach (var state in new[] { true, false })
                            {
                                SendCommand(Cmd.SET_OUTPUT_STATE, BitConverter.GetBytes(pin).Concat(BitConverter.GetBytes(state)).ToArray());
                                Thread.Sleep(delay);
                                ok &= SendCommand<bool>(Cmd.GET_INPUT_STATE, BitConverter.GetBytes(pin)) == state;
                            }
                            result.AppendLine($"Cycle {cycle}, pin {pin}: {(ok ? "OK" : "FAILED")}");
                        }
                    }
                }
                finally
                {
                    SendCommand(Cmd.STOP_IO_TEST);
                }
                return result.ToString();
            });
        }

        #endregion

        #region measurement

        /// <summary>
        /// Runs one measurement; false when cancelled. The data is fetched from the sensor after
        /// MeasureDataAvailable.
        /// </summary>
        public override bool Measure(IDeviceMeasurementParams param, CancellationToken cancellation)
        {
            if (isMeasuring)
                throw new Exception(Properties.ErrorStrings.DEVICE_ALREADY_MEASURING);
            isMeasuring = true;
            try
            {
                Sensor?.Measure();
                using (cancellation.Register(AbortMeasure))
                    SendCommand(Cmd.MEASURE);
            }
            catch (OperationCanceledException) when (cancellation.IsCancellationRequested)
            {
                return false;
            }
            finally
            {
                isMeasuring = false;
            }
            MeasureDataAvailable?.Invoke(this, EventArgs.Empty);
            return true;
        }

        public override void StopMeasure() => SendCommand(Cmd.STOP_MEASURE);

        public override void AbortMeasure() => SendCommand(Cmd.ABORT_MEASURE);

        public override GridData[] GetMeasuredData() => Sensor == null ? new GridData[0] : new[] { Sensor.GetMeasureData() };

        public override GridData PopMeasuredData() => Sensor?.PopMeasureData();

        public override void ClearMeasureData() => Sensor?.ClearMeasureData();

        public override int GetMeasurementCounter() => SendCommand<int>(Cmd.GET_MEASURE_COUNT);

        public void SetMeasurementCounter(int counter) => SendCommand(Cmd.SET_MEASURE_COUNTER, BitConverter.GetBytes(counter));

        public override int GetLostCaptures() => Sensor?.GetLostCaptures() ?? 0;

        public override float GetLastObjectPos() => SendCommand<float>(Cmd.GET_LAST_OBJ_POS);

        public override void ExecuteTrigger() => Sensor.ExecuteTrigger();

        #endregion

        #region axis

        /// <summary>
        /// Starts homing and waits until the device reports it referenced; the procedure is
        /// closed with STOP_REFERENCE in any case.
        /// </summary>
        public override void Reference()
        {
            referenceAborted = false;
            IsMoving = true;
            try
            {
                SendCommand(Cmd.START_REFERENCE);
                while (!IsReferenced)
                {
                    if (referenceAborted)
                        throw new OperationCanceledException(Cmd.START_REFERENCE + " aborted");
                    Thread.Sleep(REFERENCE_POLL_INTERVAL);
                }
            }
            finally
            {
                IsMoving = false;
                TrySendCommand<byte[]>(Cmd.STOP_REFERENCE);
            }
        }

        public override bool AbortReference()
        {
            referenceAborted = true;
            SendCommand(Cmd.STOP_REFERENCE);
            return true;
        }

        public override void ResetReference() => SendCommand(Cmd.RESET_REFERENCE);

        public override void StopDriving() => SendCommand(Cmd.STOP_MOTOR);

        public override void RotateLeft(int turns = 1, float speed = -1) => throw new NotSupportedException();

        public override void RotateRight(int turns = 1, float speed = -1) => throw new NotSupportedException();

        public override float GetPosition() => SendCommand<float>(Cmd.GET_CURRENT_POS);

        public override float GetHomepos() => SendCommand<float>(Cmd.GET_HOME_POS);

        public override void SetHomepos(float pos) => SendCommand(Cmd.SET_HOMEPOS, BitConverter.GetBytes(pos));

        public override float GetEndpos() => SendCommand<float>(Cmd.GET_END_POS);

        public override void SetEndpos(float pos) => SendCommand(Cmd.SET_ENDPOS, BitConverter.GetBytes(pos));

        public void SetMeasurePos(float pos) => SendCommand(Cmd.SET_MEASURE_POS, BitConverter.GetBytes(pos));

        /// <summary>
        /// Smallest home position the axis allows.
        /// </summary>
        public float GetHomeLimit() => SendCommand<float>(Cmd.GET_MIN_HOME_POS);

        /// <summary>
        /// Largest end position the axis allows.
        /// </summary>
        public float GetEndLimit() => SendCommand<float>(Cmd.GET_MAX_END_POS);

        public float GetMaxHomeOffset() => SendCommand<float>(Cmd.GET_MAX_HOME_OFFSET);

        public void SetMaxHomeOffset(float offset) => SendCommand(Cmd.SET_MAX_HOME_OFFSET, BitConverter.GetBytes(offset));

        public override void Goto(float position) => Move(Cmd.DRIVE_ABS, BitConverter.GetBytes(position));

        public override void GotoHomepos() => Move(Cmd.GOTO_HOME);

        public override void GotoEndpos() => Move(Cmd.GOTO_END);

        public override void DriveRel(float way) => Move(Cmd.DRIVE_REL, BitConverter.GetBytes(way));

        /// <summary>
        /// The device answers IN_PROGRESS while the axis moves and OK when it stands.
        /// </summary>
        private void Move(Cmd type, byte[] data = null)
        {
            IsMoving = true;
            try
            {
                SendCommand(type, data, MOVE_TIMEOUT);
            }
            finally
            {
                IsMoving = false;
            }
        }

        public override float GetSpeed() => SendCommand<float>(Cmd.GET_VELOCITY);

        public override void SetSpeed(float speed) => SendCommand(Cmd.SET_VELOCITY, BitConverter.GetBytes(speed));

        public override float GetMinSpeed() => SendCommand<float>(Cmd.GET_MIN_VELOCITY);

        public override float GetMaxSpeed() => SendCommand<float>(Cmd.GET_MAX_VELOCITY);

        public float GetMeasureSpeed() => SendCommand<float>(Cmd.GET_VELOCITY_MEASUREMENT);

        public void SetMeasureSpeed(float speed) => SendCommand(Cmd.SET_VELOCITY_MEASUREMENT, BitConverter.GetBytes(speed));

        #endregion

        #region sound signals

        public override void SignalOk() => SendCommand(Cmd.SIGNAL_TONE);

        public override void SignalAttention() => SendCommand(Cmd.SIGNAL_TONE);

        public override void SignalError() => SendCommand(Cmd.SIGNAL_ERROR);

        public override void SignalMeasurementBegin() => SendCommand(Cmd.SIGNAL_MODE, BitConverter.GetBytes(true));

        public override void SignalMeasurementEnd() => SendCommand(Cmd.SIGNAL_MODE, BitConverter.GetBytes(false));

        #endregion

        #region tire camera

        public bool HasTireCamera => tireCamera.HasTireCamera;
        public ICamera TireCamera => tireCamera;
        public bool CanAutoCaptureTirePhoto => false;
        public bool AutoCapureTirePhotoEnabled { get => false; set { } }
        public ECameraCaptureTiming PreferedTireCameraCaptureTiming { get; set; } = ECameraCaptureTiming.AfterMeasurement;

        public event PhotoGrabbedEventHandler TirePhotoGrabbed;
        public event EventHandler TirePhotoTriggerRequest;

        public bool GrabTirePhoto()
        {
            lastTirePhoto = tireCamera.GrabImage();
            TirePhotoGrabbed?.Invoke(this, new PhotoGrabbedEventArgs(lastTirePhoto, tireCamera));
            return lastTirePhoto != null;
        }

        public Image GetLastTirePhoto() => lastTirePhoto;

        public Image PopLastTirePhoto()
        {
            var photo = lastTirePhoto;
            lastTirePhoto = null;
            return photo;
        }

        public void TireCamSearchFocus() => SendCommand(Cmd.TIRECAM_SEARCH_AUTOFOCUS, null, MOVE_TIMEOUT);

        public void ZoomLens(float percentage) => tireCamera.SetZoom(percentage);

        public void ZoomLensToPos(float position) => tireCamera.SetZoomToPos(position);

        public HashSet<ZoomPos> LoadZoomCalibration() => tireCamera.LoadZoomCalibration();

        public void SaveZoomCalibration(HashSet<ZoomPos> data) => tireCamera.SaveZoomCalibration(data);

        #endregion
    }
}
