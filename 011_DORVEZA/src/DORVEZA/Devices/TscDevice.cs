using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using LANNELIO;
using LANNELIO.Devices;
using LANNELIO.Devices.Cameras;
using LANNELIO.Devices.Lighting;
using DORVEZA.Devices.Properties;

namespace DORVEZA.Devices
{
    /// <summary>
    /// Describes an instance of the Tire Scan Cube for LCA.
    /// </summary>
    [SupportedOSPlatform("windows7.0")]
    public class TscDevice : Device, ITireCameraDevice, ITireCameraLightingDevice, IEmergencyStopDevice, IConfigurableDevice, IShutdownable
    {
        #region Constants

        #region User input signals

        protected const int USER_INPUT_1 = 1;
        protected const int USER_INPUT_2 = 2;
        protected const int USER_INPUT_3 = 3;
        protected const int USER_INPUT_4 = 4;
        /// <summary>
        /// Shares the value 3 with USER_INPUT_3. WaitOnGripperPassedSensor reads this sensor input,
        /// and the input going low ends the profile recording for one tire.
        /// </summary>
        protected const int USER_INPUT_PROFILE_ENABLED = 3;

        #endregion

        #region Notification Cycle Time

        /// <summary>
        /// Cycle time for notification of SPS in ms.
        /// </summary>
        protected const int SPS_NOTIFICATION_CYCLE_TIME = 10;

        #endregion

        #region SPS Variable Strings

        protected const string SPS_VAR_REIFEN_FOERDERN = "MAIN.xReifenfoerdern";
        protected const string SPS_VAR_PROZESS_LAEUFT = "MAIN.xProzesslaeuft";
        protected const string SPS_VAR_PROZESS_BEENDET = "MAIN.xProzessbeendet";
        protected const string SPS_VAR_TRIGGER_KAMERA_RECHTS = "MAIN.xTriggerKameraRechts";
        protected const string SPS_VAR_TRIGGER_KAMERA_LINKS = "MAIN.xTriggerKameraLinks";
        protected const string SPS_VAR_KAMERA_BILD_FERTIG = "MAIN.xDORVEZAKameraBildfertig";
        protected const string SPS_VAR_FREIGABE_PROZESS = "MAIN.xDORVEZAFreigabeProzess";

        protected const string SPS_VAR_START_TASTER_GEDRUECKT = "MAIN.xStartTasterGn";

        protected const string SPS_VAR_TUERSCHALTER_RECHTS = "MAIN.xTuerschalterRechts";
        protected const string SPS_VAR_TUERSCHALTER_LINKS = "MAIN.xTuerschalterLinks";
        protected const string SPS_VAR_SICHERHEIT_UNTERBROCHEN = "MAIN.xSicherheitunterbrochen";

        protected const string SPS_VAR_ZAEHLERSTAND = "MAIN.zaehlerstand";
        protected const string SPS_VAR_LIFTKORREKTUR_LINKS = "MAIN.iDORVEZALiftkorrekturLinks";
        protected const string SPS_VAR_LIFTKORREKTUR_RECHTS = "MAIN.iDORVEZALiftkorrekturRechts";
        protected const string SPS_VAR_REIFENFOERDERZAEHLER = "MAIN.rReifenfoerderzaehler";
        protected const string SPS_VAR_LS_LINKS_STAPEL_LEER = "MAIN.xLsL1_StapelLeer";
        protected const string SPS_VAR_LS_LINKS_WARTEPOSITION = "MAIN.xLsL2_WartePosition";
        protected const string SPS_VAR_LS_LINKS_ABHOLPOSITION = "MAIN.xLsL3_Abholposition";
        protected const string SPS_VAR_LS_LINKS_STAPELBESTUECKT = "MAIN.xLsL4_Stapelbestueckt";
        protected const string SPS_VAR_LS_RECHTS_STAPEL_LEER = "MAIN.xLsR1_StapelLeer";
        protected const string SPS_VAR_LS_RECHTS_WARTEPOSITION = "MAIN.xLsR2_WartePosition";
        protected const string SPS_VAR_LS_RECHTS_ABHOLPOSITION = "MAIN.xLsR3_Abholposition";
        protected const string SPS_VAR_LS_RECHTS_STAPELBESTUECKT = "MAIN.xLsR4_Stapelbestueckt";
        protected const string SPS_VAR_RL_LIFT_UNTEN = "MAIN.xRL3_Liftunten";
        protected const string SPS_VAR_RL_LIFT_OBEN = "MAIN.xRL2_Liftoben";
        protected const string SPS_VAR_RR_LIFT_UNTEN = "MAIN.xRR3_Liftunten";
        protected const string SPS_VAR_RR_LIFT_OBEN = "MAIN.xRR2_Liftoben";
        protected const string SPS_VAR_AUSWERFER_LINKS = "MAIN.xAuswerferASTL";
        protected const string SPS_VAR_AUSWERFER_RECHTS = "MAIN.xAuswerferASTR";
        protected const string SPS_VAR_GREIFER_OFFEN = "MAIN.EM01_Main.s_xGreiferoffen_HW";
        protected const string SPS_VAR_GREIFER_LEER = "MAIN.EM01_Main.s_xGreiferleer_hw";
        protected const string SPS_VAR_GREIFER_OBEN = "MAIN.EM01_Main.s_xGreiferoben_hw";
        protected const string SPS_VAR_GREIFER_MOTORBREMSE_OFFEN = "MAIN.xBremseSMotor";

        protected const string SPS_START_TASTER_GEDRUECKT = "MAIN.Starttaster";
        protected const string SPS_INIT_TASTER_GEDRUECKT = "MAIN.Inittaster";
        protected const string SPS_FEHLER_QUITTIEREN_TASTER_GEDRUECKT = "MAIN.Fehlerquittieren";

        protected const string SPS_SET_HANDBETRIEB = "MAIN.xHandbetrieb";
        protected const string SPS_SET_GREIFER_ZENTRIERUNG_AUF = "MAIN.xGreiferZentrierungAuf";
        protected const string SPS_SET_GREIFER_NACH_STATION_LINKS = "MAIN.xGreiferNachStationLinks";
        protected const string SPS_SET_GREIFER_NACH_STATION_RECHTS = "MAIN.xGreiferNachStationRechts";
        protected const string SPS_SET_GREIFER_OFFSET = "MAIN.xGreiferOffset";
        protected const string SPS_SET_GREIFER_NACH_LINKS = "MAIN.xGreiferNachLinks";
        protected const string SPS_SET_GREIFER_NACH_RECHTS = "MAIN.xGreiferNachRechts";
        protected const string SPS_SET_REFERENZFAHRT = "MAIN.xReferenzfahrt";
        protected const string SPS_SET_GREIFER_ÖFFNEN = "MAIN.xGreiferOeffnen";
        protected const string SPS_SET_LIFT_LINKS_HOCH = "MAIN.xLiftLinksHoch";
        protected const string SPS_SET_LIFT_RECHTS_HOCH = "MAIN.xLiftRechtsHoch";
        protected const string SPS_SET_LIFT_LINKS_RUNTER = "MAIN.xLiftLinksRunter";
        protected const string SPS_SET_LIFT_RECHTS_RUNTER = "MAIN.xLiftRechtsRunter";
        protected const string SPS_SET_LIFT_LINKS_WARTE_POS = "MAIN.xLiftLinksWartePos";
        protected const string SPS_SET_LIFT_LINKS_ABHOL_POS = "MAIN.xLiftLinksAbholPos";
        protected const string SPS_SET_LIFT_RECHTS_WARTE_POS = "MAIN.xLiftRechtsWartePos";
        protected const string SPS_SET_LIFT_RECHTS_ABHOL_POS = "MAIN.xLiftRechtsAbholPos";

        #endregion

        #region Timeouts

        /// <summary>
        /// An operation waiting on a changed process state waits until the process state changes or the sps signals an error with an output signal.
        /// Timeout in milliseconds.
        /// </summary>
        private const int SIGNAL_TIMEOUT = 5000;

        #endregion

        #endregion

        #region Fields

        private Image? lastTirePhoto;
        private Task? sensorGrabTask;
        private Queue<GridData> measuredTires = new Queue<GridData>();
        private ManualResetEvent waitOnProcessActiveResetEvent = new ManualResetEvent(false);
        private ManualResetEvent waitOnCameraTriggeredResetEvent = new ManualResetEvent(false);
        private ManualResetEvent waitOnCarryTireResetEvent = new ManualResetEvent(false);
        private BeckhoffCommunication spsCommunication;
        private int reserveCaptures;
        private Image? photoForGripperPosition;
        private bool measurementStartedBySps;
        private bool isCameraRightTriggered;
        private Stopwatch? measurementTimer;
        private TireCameraLightingDeviceHelper tireCameraHelper;
        private LightingProfile[]? lightingProfiles;
        private static DuoLightingProfile[] defaultProfiles;

        private Task? SPSConnectionCheckTask;
        private CancellationTokenSource SPSCommunicationCheckToken = new CancellationTokenSource();
        private int spsCommunicationCheckCycleTimeMS = 3000;

        /// <summary>
        /// List with variables which gets subscribed on connection time.
        /// </summary>
        private static SpsVariableInfo[] DEFAULT_VARIABLES = new[]
        {
            #region Process

            new SpsVariableInfo(SPS_VAR_START_TASTER_GEDRUECKT, true, "Process"),
            new SpsVariableInfo(SPS_VAR_FREIGABE_PROZESS, false, "Process"),
            new SpsVariableInfo(SPS_VAR_PROZESS_LAEUFT, true, "Process"),
            new SpsVariableInfo(SPS_VAR_TRIGGER_KAMERA_RECHTS, false, "Process"),
            new SpsVariableInfo(SPS_VAR_TRIGGER_KAMERA_LINKS, false, "Process"),
            new SpsVariableInfo(SPS_VAR_KAMERA_BILD_FERTIG, false, "Process"),
            new SpsVariableInfo(SPS_VAR_REIFEN_FOERDERN, true, "Process"),
            new SpsVariableInfo(SPS_VAR_PROZESS_BEENDET, true, "Process"),
            new SpsVariableInfo(SPS_VAR_SICHERHEIT_UNTERBROCHEN, true, "Process"),

            #endregion

            #region Gripper

            new SpsVariableInfo(SPS_VAR_GREIFER_OFFEN, true, "Gripper"),
            new SpsVariableInfo(SPS_VAR_GREIFER_LEER, true, "Gripper"),
            new SpsVariableInfo(SPS_SET_GREIFER_ZENTRIERUNG_AUF, false, "Gripper"),

            #endregion

            #region General

            new SpsVariableInfo(SPS_VAR_TUERSCHALTER_LINKS, true, "General"),
            new SpsVariableInfo(SPS_VAR_TUERSCHALTER_RECHTS, true, "General"),
            new SpsVariableInfo(SPS_START_TASTER_GEDRUECKT, false, "General"),
            new SpsVariableInfo(SPS_INIT_TASTER_GEDRUECKT, false, "General"),
            new SpsVariableInfo(SPS_FEHLER_QUITTIEREN_TASTER_GEDRUECKT, false, "General"),

            #endregion

            #region Transport

            new SpsVariableInfo(SPS_VAR_LS_LINKS_ABHOLPOSITION, true, "Lift left"),
            new SpsVariableInfo(SPS_VAR_LS_LINKS_WARTEPOSITION, true, "Lift left"),
            new SpsVariableInfo(SPS_VAR_LS_LINKS_STAPEL_LEER, true, "Lift left"),
            new SpsVariableInfo(SPS_VAR_LS_LINKS_STAPELBESTUECKT, true, "Lift left"),
            new SpsVariableInfo(SPS_VAR_RL_LIFT_OBEN, true, "Lift left"),
            new SpsVariableInfo(SPS_VAR_RL_LIFT_UNTEN, true, "Lift left"),

            new SpsVariableInfo(SPS_VAR_LS_RECHTS_ABHOLPOSITION, true, "Lift right"),
            new SpsVariableInfo(SPS_VAR_LS_RECHTS_WARTEPOSITION, true, "Lift right"),
            new SpsVariableInfo(SPS_VAR_LS_RECHTS_STAPEL_LEER, true, "Lift right"),
            new SpsVariableInfo(SPS_VAR_LS_RECHTS_STAPELBESTUECKT, true, "Lift right"),
            new SpsVariableInfo(SPS_VAR_RR_LIFT_OBEN, true, "Lift right"),
            new SpsVariableInfo(SPS_VAR_RR_LIFT_UNTEN, true, "Lift right"),

            new SpsVariableInfo(SPS_VAR_GREIFER_OBEN, true, "Gripper"),
            new SpsVariableInfo(SPS_VAR_GREIFER_MOTORBREMSE_OFFEN, true, "Gripper"),

            new SpsVariableInfo(SPS_VAR_AUSWERFER_LINKS, true, "Ejectors"),
            new SpsVariableInfo(SPS_VAR_AUSWERFER_RECHTS, true, "Ejectors"),

            #endregion
        };

        /// <summary>
        /// <see cref="SpsVariableInfo.VariableName"/> and variable are stored in the dictionary.
        /// </summary>
        private Dictionary<string, SpsVariableInfo> variableList = new Dictionary<string, SpsVariableInfo>();

        private object LOCK_measurement = new object();
        private object LOCK_photo = new object();

        #endregion

        #region Versioning

        /// <summary>
        /// Returns the product version from the AssemblyInformation, as defined in the GLOBAL_ASSEMBLY_INFO.cs.
        /// </summary>
        private Version FW_VERSION
        {
            get
            {
                // A missing assembly version falls back to 0.0.0.0.
                return GetType().Assembly?.GetName().Version ?? new Version(0, 0, 0, 0);
            }
        }

        #endregion

        #region Properties

        public TscConfig Config { get; private set; } = new TscConfig();

        public int PhotoStoreDirectoryCleanupHours { get; set; } = 72;

        #region Device general

        public override string ProductName => "Tire Scan Cube";

        private bool isConnected;

        /// <summary>
        /// Base station and all sub-components are connected.
        /// </summary>
        public override bool IsConnected => isConnected;

        /// <summary>
        /// Returns whether the <see cref="spsCommunication"/> is connected.
        /// </summary>
        public bool IsSpsConnected => spsCommunication?.IsConnected ?? false;

        /// <summary>
        /// The TSC is a stationary measurement system.
        /// </summary>
        public override bool IsStationarySystem => true;

        /// <summary>
        /// The TSC is a stationary measurement system.
        /// Returns always true.
        /// </summary>
        public override bool IsAtHome => true;

        /// <summary>
        /// The TSC is a stationary measurement system.
        /// Returns always false.
        /// </summary>
        public override bool IsAtEnd => false;

        private bool isReferenced = true;

        /// <summary>
        /// Tire Scan Cube is always referenced.
        /// </summary>
        public override bool IsReferenced => isReferenced;

        public override EMeasureType[] SupportedMeasureTypes
        {
            get
            {
                return new[] { EMeasureType.TireMeasurement };
            }
        }

        private bool isMeasuring;

        public override bool IsMeasuring => isMeasuring;

        /// <summary>
        /// Returns whether the SPS is still in measuring signal state.
        /// SPS Process was finished or an error occurred, returns false.
        /// </summary>
        private bool IsSpsMeasurementRunning => IsMeasuring && !SPS_IN_ProcessFinished && IsEmergencyStopPushed == false;

        /// <summary>
        /// TSC is only using leica's D Sensor via IP.
        /// </summary>
        public override bool IsMotorConnected => true;

        /// <summary>
        /// TSC is stationary.
        /// The overlaid LCM should not provide a driving UI.
        /// </summary>
        public override bool IsMovable => false;

        /// <summary>
        /// TSC is stationary.
        /// Always returns false. Event is never raised.
        /// </summary>
        public override bool IsMoving
        {
            get
            {
                return false;
            }
            protected set
            {
                // not needed
            }
        }

        private bool _isEmergencyStopPushed = false;

        /// <summary>
        /// Gets whether the machine's emergency stop is triggered.
        /// </summary>
        public bool IsEmergencyStopPushed
        {
            get { return _isEmergencyStopPushed; }
            private set
            {
                if (value != _isEmergencyStopPushed)
                {
                    _isEmergencyStopPushed = value;

                    // cancel measurement if running
                    if (value == true)
                    {
                        SetMeasurementResetEvents();
                    }

                    // raise event
                    EmergencyStopChanged?.Invoke(this, new EmergencyEventArgs(value));
                    OnStatusChanged(EventArgs.Empty);
                }
            }
        }

        private bool isLeftDoorClosed = false;

        /// <summary>
        /// Returns whether the left door is closed (signal high).
        /// </summary>
        public bool IsLeftDoorClosed
        {
            get { return isLeftDoorClosed; }
            private set
            {
                if (value != isLeftDoorClosed)
                {
                    isLeftDoorClosed = value;
                    OnStatusChanged(EventArgs.Empty);
                }
            }
        }

        private bool isRightDoorClosed = false;

        /// <summary>
        /// Returns whether the right door is closed (signal high).
        /// </summary>
        public bool IsRightDoorClosed
        {
            get { return isRightDoorClosed; }
            private set
            {
                if (value != isRightDoorClosed)
                {
                    isRightDoorClosed = value;
                    OnStatusChanged(EventArgs.Empty);
                }
            }
        }

        public bool IsAcknowledgeableBySw => false;
        public bool IsAcknowledgeableByHw => true;

        #endregion

        #region Sensor

        public bool HasSafetyBarrier => false;

        private WSensor WSensor => (WSensor)Sensor;

        #endregion

        #region Camera

        public bool HasTireCamera => true;

        public ICamera TireCamera { get; set; }

        public TscTireCamera TireCameraLeft { get; private set; }
        public TscTireCamera TireCameraRight { get; private set; }

        public ECameraCaptureTiming PreferedTireCameraCaptureTiming
        {
            get { return ECameraCaptureTiming.Required; }
        }

        public bool CanAutoCaptureTirePhoto => true;

        #endregion

        #region Data Management

        public override bool IsMeasureDataAvailable
        {
            get
            {
                return measuredTires.Count > 0;
            }
        }

        #endregion

        #region SPS I/O Variables

        #region Process

        private bool _spsCarryTire;
        protected bool SPS_IN_CarryTire
        {
            get { return _spsCarryTire; }
            set
            {
                if (value != _spsCarryTire)
                {
                    _spsCarryTire = value;
                    waitOnCarryTireResetEvent.Set();
                }
            }
        }

        private bool _spsProcessActive;
        protected bool SPS_IN_ProcessActive
        {
            get { return _spsProcessActive; }
            private set
            {
                if (value != _spsProcessActive)
                {
                    _spsProcessActive = value;
                    waitOnProcessActiveResetEvent.Set();
                }
            }
        }

        private bool _spsProcessFinished;
        /// <summary>
        /// Process finished signal.
        /// </summary>
        protected bool SPS_IN_ProcessFinished
        {
            get { return _spsProcessFinished; }
            private set
            {
                if (value != _spsProcessFinished)
                {
                    _spsProcessFinished = value;
                    // Any change of the finished signal wakes the process and carry waits.
                    SetMeasurementResetEvents();
                }
            }
        }

        private bool _sps_IN_TriggerCameraRight;
        /// <summary>
        /// Camera trigger signal from SPS for right camera.
        /// </summary>
        protected bool SPS_IN_TriggerCameraRight
        {
            get { return _sps_IN_TriggerCameraRight; }
            set
            {
                if (value != _sps_IN_TriggerCameraRight)
                {
                    _sps_IN_TriggerCameraRight = value;
                    if (value == true)
                    {
                        WriteMeasureTimeLog("Camera right triggered");
                        isCameraRightTriggered = true;
                        // The trigger chooses which camera takes the next photo and which side's
                        // gripper correction is used.
                        TireCamera = TireCameraRight;
                        waitOnCameraTriggeredResetEvent.Set();
                    }
                }
            }
        }

        private bool _sps_IN_TriggerCameraLeft;
        /// <summary>
        /// Camera trigger signal from SPS for left camera.
        /// </summary>
        protected bool SPS_IN_TriggerCameraLeft
        {
            get { return _sps_IN_TriggerCameraLeft; }
            set
            {
                if (value != _sps_IN_TriggerCameraLeft)
                {
                    _sps_IN_TriggerCameraLeft = value;
                    if (value == true)
                    {
                        WriteMeasureTimeLog("Camera left triggered");
                        isCameraRightTriggered = false;
                        TireCamera = TireCameraLeft;
                        waitOnCameraTriggeredResetEvent.Set();
                    }
                }
            }
        }

        private bool _sps_IN_StartButtonPressed;
        protected bool SPS_IN_StartButtonPressed
        {
            get { return _sps_IN_StartButtonPressed; }
            set
            {
                if (value != _sps_IN_StartButtonPressed)
                {
                    _sps_IN_StartButtonPressed = value;
                    if (value == true)
                    {
                        measurementStartedBySps = true;
                        // The timer starts only when a start-button handler exists. Without one,
                        // WriteMeasureTimeLog drops all measurement logs.
                        if (StartButtonPressed != null)
                        {
                            measurementTimer = Stopwatch.StartNew();
                            WriteMeasureTimeLog("Start button pressed");
                            StartButtonPressed?.Invoke(this, EventArgs.Empty);
                        }
                    }
                    else
                    {
                        StartButtonReleased?.Invoke(this, EventArgs.Empty);
                    }
                }
            }
        }

        #endregion

        #region Photo capturing

        private bool _sps_OUT_TirePhotoFinished;
        protected bool SPS_OUT_TirePhotoFinished
        {
            get { return _sps_OUT_TirePhotoFinished; }
            set
            {
                // The log entry comes before the check that writes to the SPS, so every change is
                // logged even when the write fails.
                if (value != _sps_OUT_TirePhotoFinished)
                {
                    WriteMeasureTimeLog("Photo finished");
                    _sps_OUT_TirePhotoFinished = value;
                    SetSpsVariable(SPS_VAR_KAMERA_BILD_FERTIG, value);
                }
            }
        }

        #endregion

        #region Measurement

        private bool _sps_OUT_ProcessRelease;
        protected bool SPS_OUT_ProcessRelease
        {
            get { return _sps_OUT_ProcessRelease; }
            set
            {
                if (value != _sps_OUT_ProcessRelease)
                {
                    _sps_OUT_ProcessRelease = value;
                    SetSpsVariable(SPS_VAR_FREIGABE_PROZESS, value);
                }
            }
        }

        #endregion

        #region Gripper

        /// <summary>
        /// Returns if "Gripper opened" signal is true from SPS.
        /// </summary>
        public bool IsGripperOpened { get; private set; }

        /// <summary>
        /// Returns if "Gripper closed and no tire" signal is true from SPS.
        /// </summary>
        public bool IsGripperClosed { get; private set; }

        /// <summary>
        /// Returns if the gripper is currently gripping the tire.
        /// </summary>
        public bool IsTireGripped
        {
            get
            {
                // Gripping is inferred when neither the opened nor the closed-and-empty signal is
                // set. This also holds before any signal has been read.
                return !IsGripperOpened && !IsGripperClosed;
            }
        }

        /// <summary>
        /// Returns if "Gripper lifted" signal is true from SPS.
        /// </summary>
        public bool IsGripperLifted { get; private set; }

        #endregion

        #region Transport

        private bool isLeftPalletInserted;
        /// <summary>
        /// Returns if "Left lift: Pallet inserted" signal is true from SPS.
        /// </summary>
        public bool IsLeftPalletInserted
        {
            get { return isLeftPalletInserted; }
            private set
            {
                if (value != isLeftPalletInserted)
                {
                    isLeftPalletInserted = value;
                    OnStatusChanged(EventArgs.Empty);
                }
            }
        }

        private bool isRightPalletInserted;
        /// <summary>
        /// Returns if "Right lift: Pallet inserted" signal is true from SPS.
        /// </summary>
        public bool IsRightPalletInserted
        {
            get { return isRightPalletInserted; }
            private set
            {
                if (value != isRightPalletInserted)
                {
                    isRightPalletInserted = value;
                    OnStatusChanged(EventArgs.Empty);
                }
            }
        }

        private bool isLeftPalletEmpty;
        /// <summary>
        /// Returns if "Left lift: Pallet is empty" signal is true from SPS.
        /// </summary>
        public bool IsLeftPalletEmpty
        {
            get { return isLeftPalletEmpty; }
            private set
            {
                if (value != isLeftPalletEmpty)
                {
                    isLeftPalletEmpty = value;
                    OnStatusChanged(EventArgs.Empty);
                }
            }
        }

        private bool isRightPalletEmpty;
        /// <summary>
        /// Returns if "Right lift: Pallet is empty" signal is true from SPS.
        /// </summary>
        public bool IsRightPalletEmpty
        {
            get { return isRightPalletEmpty; }
            private set
            {
                if (value != isRightPalletEmpty)
                {
                    isRightPalletEmpty = value;
                    OnStatusChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Returns if the left lift is at its waiting position.
        /// </summary>
        public bool IsLeftAtWaitingPosition { get; private set; }

        /// <summary>
        /// Returns if the right lift is at its waiting position.
        /// </summary>
        public bool IsRightAtWaitingPosition { get; private set; }

        private bool isLeftAtPickupPosition;
        /// <summary>
        /// Returns if the left lift is at its pickup position.
        /// </summary>
        public bool IsLeftAtPickupPosition
        {
            get { return isLeftAtPickupPosition; }
            private set
            {
                if (value != isLeftAtPickupPosition)
                {
                    isLeftAtPickupPosition = value;
                    OnStatusChanged(EventArgs.Empty);
                }
            }
        }

        private bool isRightAtPickupPosition;
        /// <summary>
        /// Returns if the right lift is at its pickup position.
        /// </summary>
        public bool IsRightAtPickupPosition
        {
            get { return isRightAtPickupPosition; }
            private set
            {
                if (value != isRightAtPickupPosition)
                {
                    isRightAtPickupPosition = value;
                    OnStatusChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Returns if the left lift is at its lowest position.
        /// </summary>
        public bool IsLeftLiftAtBottom { get; private set; }

        /// <summary>
        /// Returns if the left lift is at its highest position.
        /// </summary>
        public bool IsLeftLiftAtTop { get; private set; }

        /// <summary>
        /// Returns if the right lift is at its lowest position.
        /// </summary>
        public bool IsRightLiftAtBottom { get; private set; }

        /// <summary>
        /// Returns if the right lift is at its highest position.
        /// </summary>
        public bool IsRightLiftAtTop { get; private set; }

        #endregion

        #region Beckhoff SPS simulation

        private bool _spsSimulationEnabled = false;
        public bool SpsSimulationEnabled
        {
            get { return _spsSimulationEnabled; }
            private set
            {
                if (value != _spsSimulationEnabled)
                {
                    // disconnect notification listening
                    spsCommunication.NotificationsEvent -= OnSpsNotification;

                    // change communication type
                    _spsSimulationEnabled = value;
                    if (value == true)
                    {
                        spsCommunication = new BeckhoffSimulationCommunication();
                    }
                    else
                    {
                        spsCommunication = new BeckhoffCommunication(Config.SpsNetId ?? string.Empty, Config.SpsPort);
                    }

                    // reconnect notification listening
                    spsCommunication.NotificationsEvent += OnSpsNotification;
                }
            }
        }

        #endregion

        #endregion

        #region Lighting

        public bool IsTireCameraLightingEnabled { get; set; }

        public string[] SupportedTireCameraLightingProfiles
        {
            get
            {
                return new string[]
                {
                    "DefaultBrightness",
                    "PhotoBrightness",
                    "MeasurementBrightness"
                };
            }
        }

        public ILighting TireCameraLightingSystem { get; set; }

        #endregion

        #endregion

        #region Events

        public event EmergencyEventHandler EmergencyStopChanged;
        public event PhotoGrabbedEventHandler TirePhotoGrabbed;
        public override event EventHandler ConnectionChanged;
        public override event EventHandler IsMovingChanged;
        public override event DeviceNotificationEventHandler NotificationOccured;
        public override event EventHandler StartButtonPressed;
        public override event EventHandler StartButtonReleased;
        public override event EventHandler MeasureDataAvailable;
        public event EventHandler TirePhotoTriggerRequest;
        public event SpsVariableChangedEventHandler SpsVariableChanged;
        public event EventHandler StatusChanged;

        #endregion

        #region Constructor/Destructor/Static Constructor

        static TscDevice()
        {
            defaultProfiles = new DuoLightingProfile[]
            {
                new DuoLightingProfile("DefaultBrightness", 0.25f, 0.25f),
                new DuoLightingProfile("PhotoBrightness", 1f, 1f),
                new DuoLightingProfile("MeasurementBrightness", 0.1f, 0.1f),
            };
            SettingsHelper.UpgradeSettingsIfRequired(Settings.Default, nameof(Settings.Default.UpgradeRequired), true);
        }

        public TscDevice(DeviceDescriptor descriptor) : base(descriptor)
        {
            descriptor.FwVersion = FW_VERSION;
            tireCameraHelper = new TireCameraLightingDeviceHelper(this, Settings.Default);
            spsCommunication = new BeckhoffCommunication();
            spsCommunication.NotificationsEvent += OnSpsNotification;
            Sensor = new WSensor
            {
                SensorIp = Config.SensorIP,
                SensorPort = Config.SensorPort,
                MeasureDataFlipType = MeasureDataFlipRotation.ReverseY | MeasureDataFlipRotation.ReverseX,
            };
        }

        ~TscDevice()
        {
            spsCommunication.NotificationsEvent -= OnSpsNotification;
            Disconnect();
        }

        #endregion

        #region Methods

        public void Acknowledge()
        {
            throw new NotImplementedException(MethodBase.GetCurrentMethod()?.Name + " is not implemented yet.");
        }

        #region Connection

        public override void Connect(CancellationToken cancellation, int timeout = 0)
        {
            if (IsConnected)
            {
                return;
            }
            try
            {
                try
                {
                    ConnectSps();
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, $"Failed to connect SPS.", ELogType.Error);
                }

                // connect tire cameras
                try
                {
                    ConnectCameraLeft();
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, $"Failed to connect camera left.", ELogType.Error);
                }
                try
                {
                    ConnectCameraRight();
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, $"Failed to connect camera right.", ELogType.Error);
                }
                try
                {
                    ConnectSensor();
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, $"Failed to connect sensor.", ELogType.Error);
                }

                // The left camera is preferred as the default. The trigger handlers switch the
                // camera per tire.
                TireCamera = TireCameraLeft ?? TireCameraRight;
                // The device counts as connected even if some parts failed. Those failures are
                // only logged.
                isConnected = true;
            }
            finally
            {
                ConnectionChanged?.Invoke(this, EventArgs.Empty);
                OnStatusChanged(EventArgs.Empty);
            }
        }

        public override void Disconnect()
        {
            try
            {
                isConnected = false;

                try
                {
                    DisconnectSps();
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, $"Failed to disconnect SPS.", ELogType.Error);
                }

                // disconnect tire cameras
                try
                {
                    DisconnectCamera(TireCameraLeft);
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, $"Failed to disconnect camera left.", ELogType.Error);
                }
                try
                {
                    DisconnectCamera(TireCameraRight);
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, $"Failed to disconnect camera right.", ELogType.Error);
                }
                try
                {
                    DisconnectSensor();
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, $"Failed to disconnect sensor.", ELogType.Error);
                }
            }
            finally
            {
                ConnectionChanged?.Invoke(this, EventArgs.Empty);
                OnStatusChanged(EventArgs.Empty);
            }
        }

        public void ConnectSensor()
        {
            Sensor?.Connect();
        }

        private void DisconnectSensor()
        {
            Sensor?.Disconnect();
        }

        private void ConnectSps()
        {
            spsCommunication.NetAddress = Config.SpsNetId;
            spsCommunication.Port = Config.SpsPort;
            spsCommunication.Connect();

            AddDefaultSPSNotifications();

            // The connection check is started only once. Reconnects from the check task then do
            // not start a second loop.
            if (SPSConnectionCheckTask?.Status != TaskStatus.Running)
            {
                StartSPSConnectionCheckTask();
            }
        }

        private void DisconnectSps()
        {
            spsCommunication.Disconnect();

            StopSPSConnectionCheckTask();
        }

        /// <summary>
        /// Connects the camera for the left side.
        /// If camera connected to right side, same camera instance gets resused.
        /// </summary>
        private void ConnectCameraLeft()
        {
            if (TireCameraLeft == null)
            {
                var serialNumber = Config.TireCameraLeftSerialNumber;
                if (string.IsNullOrWhiteSpace(serialNumber))
                {
                    throw new Exception(ErrorStrings.CAMERA_LEFT_NOT_SPECIFIED);
                }

                // If both sides use the same serial number, one camera instance is shared, so it
                // is connected and disconnected through both sides.
                if (TireCameraRight?.Serialnumber != serialNumber)
                {
                    TireCameraLeft = new TscTireCamera(this, new BCamera(serialNumber));
                }
                else
                {
                    TireCameraLeft = TireCameraRight;
                }
            }
            ConnectCamera(TireCameraLeft);
        }

        private void ConnectCameraRight()
        {
            if (TireCameraRight == null)
            {
                var serialNumber = Config.TireCameraRightSerialNumber;
                if (string.IsNullOrWhiteSpace(serialNumber))
                {
                    throw new Exception(ErrorStrings.CAMERA_RIGHT_NOT_SPECIFIED);
                }
                // If both sides use the same serial number, the right side reuses the left camera
                // instance.
                if (TireCameraLeft?.Serialnumber != serialNumber)
                {
                    TireCameraRight = new TscTireCamera(this, new BCamera(serialNumber));
                }
                else
                {
                    TireCameraRight = TireCameraLeft;
                }
            }
            ConnectCamera(TireCameraRight);
        }

        private void ConnectCamera(ICamera camera)
        {
            if (camera is not null)
            {
                if (!camera.IsConnected)
                {
                    camera.Connect();
                }
            }
        }

        private void DisconnectCamera(ICamera camera)
        {
            if (camera is not null)
            {
                camera.Disconnect();
            }
        }

        private void OnSpsConnectionLost(object sender, EventArgs e)
        {

        }

        #endregion

        /// <summary>
        /// Add notifications for needed variables.
        /// </summary>
        private void AddDefaultSPSNotifications()
        {
            foreach (var variable in DEFAULT_VARIABLES)
            {
                var variableName = variable.VariableName;
                try
                {
                    switch (variableName)
                    {
                        case SPS_VAR_REIFEN_FOERDERN:
                            // The backing fields are set directly here, so no reset events,
                            // trigger handling or emergency events fire for the initial state.
                            _spsCarryTire = ReadSpsVariable(variableName);
                            break;
                        case SPS_VAR_PROZESS_LAEUFT:
                            _spsProcessActive = ReadSpsVariable(variableName);
                            break;
                        case SPS_VAR_PROZESS_BEENDET:
                            _spsProcessFinished = ReadSpsVariable(variableName);
                            break;
                        case SPS_VAR_TRIGGER_KAMERA_RECHTS:
                            _sps_IN_TriggerCameraRight = ReadSpsVariable(variableName);
                            break;
                        case SPS_VAR_TRIGGER_KAMERA_LINKS:
                            _sps_IN_TriggerCameraLeft = ReadSpsVariable(variableName);
                            break;
                        case SPS_VAR_START_TASTER_GEDRUECKT:
                            _sps_IN_StartButtonPressed = ReadSpsVariable(variableName);
                            break;
                        case SPS_VAR_KAMERA_BILD_FERTIG:
                            _sps_OUT_TirePhotoFinished = ReadSpsVariable(variableName);
                            break;
                        case SPS_VAR_FREIGABE_PROZESS:
                            _sps_OUT_ProcessRelease = ReadSpsVariable(variableName);
                            break;
                        case SPS_VAR_SICHERHEIT_UNTERBROCHEN:
                            _isEmergencyStopPushed = ReadSpsVariable(variableName);
                            break;
                        case SPS_VAR_TUERSCHALTER_RECHTS:
                            // These use the property setters, so a change from the stored value
                            // raises StatusChanged.
                            IsRightDoorClosed = ReadSpsVariable(variableName);
                            break;
                        case SPS_VAR_TUERSCHALTER_LINKS:
                            IsLeftDoorClosed = ReadSpsVariable(variableName);
                            break;
                        case SPS_VAR_GREIFER_LEER:
                            IsGripperClosed = ReadSpsVariable(variableName);
                            break;
                        case SPS_VAR_GREIFER_OFFEN:
                            IsGripperOpened = ReadSpsVariable(variableName);
                            break;
                        case SPS_VAR_GREIFER_OBEN:
                            IsGripperLifted = ReadSpsVariable(variableName);
                            break;
                        case SPS_VAR_LS_LINKS_STAPELBESTUECKT:
                            IsLeftPalletInserted = ReadSpsVariable(variableName);
                            break;
                        case SPS_VAR_LS_RECHTS_STAPELBESTUECKT:
                            IsRightPalletInserted = ReadSpsVariable(variableName);
                            break;
                        case SPS_VAR_LS_LINKS_STAPEL_LEER:
                            IsLeftPalletEmpty = ReadSpsVariable(variableName);
                            break;
                        case SPS_VAR_LS_RECHTS_STAPEL_LEER:
                            IsRightPalletEmpty = ReadSpsVariable(variableName);
                            break;
                        case SPS_VAR_LS_LINKS_WARTEPOSITION:
                            IsLeftAtWaitingPosition = ReadSpsVariable(variableName);
                            break;
                        case SPS_VAR_LS_RECHTS_WARTEPOSITION:
                            IsRightAtWaitingPosition = ReadSpsVariable(variableName);
                            break;
                        case SPS_VAR_LS_LINKS_ABHOLPOSITION:
                            IsLeftAtPickupPosition = ReadSpsVariable(variableName);
                            break;
                        case SPS_VAR_LS_RECHTS_ABHOLPOSITION:
                            IsRightAtPickupPosition = ReadSpsVariable(variableName);
                            break;
                        case SPS_VAR_RL_LIFT_UNTEN:
                            IsLeftLiftAtBottom = ReadSpsVariable(variableName);
                            break;
                        case SPS_VAR_RL_LIFT_OBEN:
                            IsLeftLiftAtTop = ReadSpsVariable(variableName);
                            break;
                        case SPS_VAR_RR_LIFT_UNTEN:
                            IsRightLiftAtBottom = ReadSpsVariable(variableName);
                            break;
                        case SPS_VAR_RR_LIFT_OBEN:
                            IsRightLiftAtTop = ReadSpsVariable(variableName);
                            break;
                        default:
                            // not handled/initialized here 
                            break;
                    }
                    // The subscription is made only after the initial read succeeded. A failed
                    // read skips the subscription and raises an error notification.
                    AddSPSVariableToNotifications(variable, SPS_NOTIFICATION_CYCLE_TIME, 1);
                }
                catch (Exception ex)
                {
                    var message = "SPS variable \"" + variableName + "\" cannot be bound.";
                    Logger.Log(ex, message, ELogType.Error);
                    RaiseNotificationOccured(message, EDeviceNotificationType.Error);
                }
            }
        }

        /// <summary>
        /// Retreives and returns the status of the device.
        /// </summary>
        /// <returns>Status of the device.</returns>
        public DeviceStatus GetDeviceStatus()
        {
            // The checks run in priority order, and only the first match is reported. Connection
            // errors come before doors, emergency stop, a running measurement, manual mode and
            // pallet state.
            if (IsConnected == false)
            {
                return new DeviceStatus(ErrorStrings.NOT_CONNECTED, DeviceStatus.EStatusLevel.Error);
            }
            else if (IsSpsConnected == false)
            {
                return new DeviceStatus(ErrorStrings.SPS_NOT_CONNECTED, DeviceStatus.EStatusLevel.Error);
            }
            else if (IsLeftDoorClosed == false && IsRightDoorClosed == false)
            {
                return new DeviceStatus(Strings.DoorsBothOpened, DeviceStatus.EStatusLevel.Warning);
            }
            else if (IsLeftDoorClosed == false)
            {
                return new DeviceStatus(Strings.DoorLeftOpened, DeviceStatus.EStatusLevel.Warning);
            }
            else if (IsRightDoorClosed == false)
            {
                return new DeviceStatus(Strings.DoorRightOpened, DeviceStatus.EStatusLevel.Warning);
            }
            else if (IsEmergencyStopPushed)
            {
                return new DeviceStatus(ErrorStrings.EMERGENCY_STOP_TRIGGERED, DeviceStatus.EStatusLevel.Warning);
            }
            else if (IsMeasuring == true)
            {
                return new DeviceStatus(Strings.MeasurementRunning, DeviceStatus.EStatusLevel.InAction);
            }
            else if (GetManualMode() == true)
            {
                return new DeviceStatus(Strings.ManualModeActive, DeviceStatus.EStatusLevel.Warning);
            }
            else if (IsLeftPalletInserted == false && IsRightPalletInserted == false)
            {
                return new DeviceStatus(Strings.NoPalletInserted, DeviceStatus.EStatusLevel.Warning);
            }
            else if (IsLeftPalletInserted == false)
            {
                return new DeviceStatus(Strings.PalletLeftMissing, DeviceStatus.EStatusLevel.Warning);
            }
            else if (IsRightPalletInserted == false)
            {
                return new DeviceStatus(Strings.PalletRightMissing, DeviceStatus.EStatusLevel.Warning);
            }
            else if (IsLeftPalletEmpty == false && IsRightPalletEmpty == false)
            {
                return new DeviceStatus(Strings.StoragePalletNotFree, DeviceStatus.EStatusLevel.Warning);
            }
            else if (IsLeftAtPickupPosition == true && IsLeftPalletEmpty == false)
            {
                return new DeviceStatus(Strings.StackTooHigh, DeviceStatus.EStatusLevel.Warning);
            }
            else if (IsRightAtPickupPosition == true && IsRightPalletEmpty == false)
            {
                return new DeviceStatus(Strings.StackTooHigh, DeviceStatus.EStatusLevel.Warning);
            }

            return new DeviceStatus(Strings.Ready, DeviceStatus.EStatusLevel.Ok);
        }

        /// <summary>
        /// Registers a new SPS I/O variable for notifications.
        /// </summary>
        /// <param name="spsVariable">SPS variable which has to be registered.</param>
        /// <param name="cycleTimeMs">Cycle time in milliseconds for cyclic sps notifications via TwinCat Ads.</param>
        /// <param name="dataSize">Size of data send from SPS state chnaged.</param>
        protected bool AddSPSVariableToNotifications(SpsVariableInfo spsVariable, int cycleTimeMs, int dataSize)
        {
            try
            {
                spsCommunication.AddSPSVariableToNotifications(spsVariable.VariableName, cycleTimeMs, dataSize);
                variableList[spsVariable.VariableName] = spsVariable;
                return true;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, $"Failed to add notification for \"{spsVariable}\"", ELogType.Error);
                return false;
            }
        }

        /// <summary>
        /// Removes an SPS I/O variable from notification list.
        /// </summary>
        /// <param name="spsVariable">SPS variable information which has to be deregistered.</param>
        protected bool RemoveSPSVariableToNotifications(SpsVariableInfo spsVariable)
        {
            return RemoveSPSVariableToNotifications(spsVariable.VariableName);
        }

        /// <summary>
        /// Removes an SPS I/O variable from notification list.
        /// </summary>
        /// <param name="spsVariableName">Name of SPS variable which has to be deregistered.</param>
        protected bool RemoveSPSVariableToNotifications(string spsVariableName)
        {
            spsCommunication.RemoveSPSVariableFromNotifications(spsVariableName);
            return variableList.Remove(spsVariableName);
        }

        protected void RemoveAllSPSNotifications()
        {
            foreach (var variable in DEFAULT_VARIABLES)
            {
                RemoveSPSVariableToNotifications(variable.VariableName);
            }
        }

        /// <summary>
        /// Starts a Measuring process with an overlaid LCM system.
        /// The TSC changes its measuring behavior.
        /// </summary>
        /// <param name="param">Not used.</param>
        /// <param name="cancellation">Cancellation token to cancel the measurement.</param>
        /// <exception cref="Exception">Exception is thrown when the device is already measuring.</exception>
        /// <exception cref="ArgumentNullException">Exception is throw when the sensor instance is null.</exception>
        /// <exception cref="OperationCanceledException">Exception is thrown when the given cancellationtoken got cancelled.</exception>
        public override bool Measure(IDeviceMeasurementParams param, CancellationToken cancellation)
        {
            lock (LOCK_measurement)
            {
                // A measurement is accepted only after the machine's start button has been
                // pressed. The flag is consumed here, so each press allows exactly one call.
                if (measurementStartedBySps == false)
                {
                    throw new WarningException(ErrorStrings.MEASUREMENT_NOT_STARTED_BY_MACHINE);
                }
                measurementStartedBySps = false;

                if (IsMeasuring)
                {
                    throw new Exception(LANNELIO.Devices.Properties.ErrorStrings.DEVICE_ALREADY_MEASURING);
                }
                isMeasuring = true;
            }
            WriteMeasureTimeLog("Device measurement starting");

            var deviceParam = param as TscDeviceMeasurementParams;
            // The events are reset before the process is released. Otherwise a signal change left
            // over from an earlier run would satisfy the first waits at once.
            waitOnCarryTireResetEvent.Reset();
            waitOnProcessActiveResetEvent.Reset();
            waitOnCameraTriggeredResetEvent.Reset();

            measuredTires.Clear();

            var tireCount = 0;
            var measuredTireCount = 0;
            // WSensor is a cast of Sensor, so a sensor of another type throws an
            // InvalidCastException here rather than reaching the message.
            var sensor = WSensor ?? throw new Exception("No or not supported sensor specified.");

            try
            {
                OnStatusChanged(EventArgs.Empty);
                if (sensor.IsConnected == false)
                {
                    ConnectSensor();
                }
                var sensorCaptureWidthMm = sensor.TriggerWidth;
                if (sensorCaptureWidthMm <= 0)
                {
                    throw new Exception($"Trigger width is invalid ({sensorCaptureWidthMm}mm)");
                }

                ConnectCameraLeft();
                ConnectCameraRight();

                var saveTasks = new List<Task>();

                try
                {
                    if (sensor.IsGrabbing)
                    {
                        sensor.StopGrab();
                    }
                    SetProcessSpsRelease(true);
                    WriteMeasureTimeLog("Measurement process started");

                    if (SPS_OUT_TirePhotoFinished == true)
                    {
                        SPS_OUT_TirePhotoFinished = false;
                    }

                    // This reserves ten times the number of lines the travel length needs. For
                    // example, a travel of 600 mm with a 0.5 mm trigger width gives 600 / 0.5 * 10
                    // = 12000 captures, rounded up.
                    reserveCaptures = (int)Math.Ceiling(Config.MeasureTravelLengthMm / sensorCaptureWidthMm * 10d);

                    // start the process
                    ClearPhotoForGripperPosition();
                    if (!WaitOnProcessActive(true))
                    {
                        return false;
                    }

                    // reset signal from machine
                    SetSpsVariable(SPS_VAR_PROZESS_LAEUFT, false);

                    while (IsSpsMeasurementRunning)
                    {
                        tireCount++;
                        WriteMeasureTimeLog($"Measurement for tire {tireCount} begins.");

                        if (IsTireCameraLightingEnabled)
                        {
                            TryLoadLightProfile("PhotoBrightness");
                        }
                        WriteMeasureTimeLog($"Wait on process finish or...");
                        // A false return means the measurement stopped waiting for a trigger. A
                        // process-finished signal counts as a normal end; any other stop returns
                        // false.
                        if (!WaitOnCameraTriggerSignal())
                        {
                            // process finished by SPS?
                            if (SPS_IN_ProcessFinished)
                            {
                                // The cached flag is cleared so the next measurement does not end
                                // immediately on the old value.
                                SPS_IN_ProcessFinished = false;
                                WriteMeasureTimeLog("Measurement ended by SPS");
                                // The loop counter was already incremented for a tire that never
                                // arrived, so the finished count is one less.
                                WriteMeasureTimeLog($"{tireCount - 1} tires measured.");
                                return true;
                            }

                            return false;
                        }

                        // The photo must be taken before the machine is told the photo is done.
                        // The machine moves the tire on once that flag is set.
                        RequestTirePhoto(tireCount);
                        // This blocks until a gripper photo exists or the measurement stops. If
                        // the user cancels the retry prompt, the result can be null, and
                        // DriveGripperToTireCenterPoint then sends a zero offset.
                        var imageForGripper = GetOrCreatePhotoForGripperPosition();
                        SPS_OUT_TirePhotoFinished = true;

                        // throw OperationCanceledException if cancellation was requested
                        cancellation.ThrowIfCancellationRequested();

                        // get tire center and drive to center offset position
                        DriveGripperToTireCenterPoint(imageForGripper, deviceParam);

                        // The sensor is started only after the machine begins carrying the tire.
                        // The grab window then matches the tire's pass.
                        WaitOnCarryTire(true);

                        if (IsTireCameraLightingEnabled)
                        {
                            TryLoadLightProfile("MeasurementBrightness");
                        }

                        // The sensor task is started with the reserve computed before the loop,
                        // not the parameter of the same name.
                        StartSensorMeasureTask(this.reserveCaptures);

                        // wait on measuring item has reached the laser
                        WaitOnGripperReachedSensor(sensor);

                        // wait on measuring item has left the laser
                        WaitOnGripperPassedSensor(sensor);

                        // The grab is stopped as soon as the profile input drops, so only the
                        // lines of this tire are popped below.
                        StopSensorMeasureTask(-1);

                        if (IsTireCameraLightingEnabled)
                        {
                            // The light is reset without waiting, so the next tire's handshake is
                            // not delayed by the lighting call.
                            _ = TryLoadLightProfileAsync("DefaultBrightness");
                        }

                        // get and process measured data
                        var measuredData = sensor.PopMeasureData();
                        if (measuredData != null)
                        {
                            measuredTireCount++;
                            measuredTires.Enqueue(measuredData);

                            if (MeasureDataAvailable != null)
                            {
                                // Use a task so the MeasureForm can pop the measurement data.
                                // Otherwise it would be much more complicated in MeasureForm.
                                saveTasks.Add(Task.Run(() =>
                                {
                                    MeasureDataAvailable?.Invoke(this, EventArgs.Empty);
                                }));
                            }
                        }
                        // The loop waits until the machine has finished carrying this tire.
                        // Otherwise the next iteration could take the same carry phase for a new
                        // tire.
                        WaitOnCarryTire(false);
                    }
                }
                finally
                {
                    // Release is withdrawn on every exit path, including exceptions and
                    // cancellation, so the machine never keeps a stale release.
                    SPS_OUT_ProcessRelease = false;

                    // Cancel measurement if still in progress
                    if (StopSensorMeasureTask(30000) == false)
                    {
                        Logger.Log("Failed to cancel sensor grab.", ELogType.Warning);
                    }

                    if (IsTireCameraLightingEnabled)
                    {
                        _ = TryLoadLightProfileAsync("DefaultBrightness");
                    }

                    sensor.SetUserLED(WSensor.UserLEDColor.None);
                    // The measurement waits here until all MeasureDataAvailable handlers have run.
                    // isMeasuring therefore stays true while they pop the data.
                    Task.WaitAll(saveTasks.ToArray());
                }

                return true;
            }
            catch (Exception ex) when (ex.IsOperationCanceledException())
            {
                // current measurement canceled
                // just return false. Handled/caught by measure form.
                return false;
            }
            finally
            {
                // This finally block also runs on cancellation and on the early false returns, so
                // the device never stays marked as measuring.
                isMeasuring = false;
                if (measurementTimer != null)
                {
                    measurementTimer.Stop();
                    WriteMeasureTimeLog("Measurement finished.");
                }
                OnStatusChanged(EventArgs.Empty);
            }
        }

        private void SetProcessSpsRelease(bool release)
        {
            SPS_OUT_ProcessRelease = release;
            if (release)
            {
                WriteMeasureTimeLog("Process released");
            }
            else
            {
                WriteMeasureTimeLog("Process release reset");
            }
        }

        /// <summary>
        /// Waits on change of SPS state.
        /// </summary>
        /// <param name="value">Process active state to wait for.</param>
        private bool WaitOnProcessActive(bool value)
        {
            WriteMeasureTimeLog("Wait on process active signal");

            if (SPS_IN_ProcessActive != value)
            {
                // A timeout throws and is not returned as false. The measure loop is then left
                // through the outer exception path, which still resets release and the sensor.
                if (!waitOnProcessActiveResetEvent.WaitOne(SIGNAL_TIMEOUT))
                {
                    throw new TimeoutException(ErrorStrings.PROCESS_TIMEOUT);
                }
            }

            var isProcessActive = SPS_IN_ProcessActive;
            if (isProcessActive)
            {
                WriteMeasureTimeLog("Process active.");
            }
            else
            {
                WriteMeasureTimeLog("Process no more active.");
            }

            // True only if the awaited state arrived and no emergency stop or process end happened
            // during the wait.
            return isProcessActive == value && IsSpsMeasurementRunning;
        }

        /// <summary>
        /// Waits on the SPS signal that the tire is the right position.
        /// </summary>
        private bool WaitOnCameraTriggerSignal()
        {
            WriteMeasureTimeLog("Wait on camera trigger input");

            // The event is polled every 20 ms so the wait can end as soon as the machine stops the
            // process or the emergency stop trips.
            while (!waitOnCameraTriggeredResetEvent.WaitOne(20))
            {
                if (IsSpsMeasurementRunning == false)
                {
                    return false;
                }
            }
            // The event is reset after it is consumed, so each tire needs its own trigger edge.
            waitOnCameraTriggeredResetEvent.Reset();

            return true;
        }

        private void DelayForCamera(int tireNumber)
        {
            #region Wait on machine reaction time

            // wait a little bit - time for the tire to be in the correct position
            int additionWaitMs = Config.CameraTriggerDelayMs;

            // On hardware older than 1.0.1 the first tires get a longer delay. With a delay of 200
            // ms, tire 1 (and 0) waits 400, tire 2 300, tire 3 240, and later tires 200.
            if (HwVersion.CompareTo(new Version(1, 0, 1)) < 0)
            {
                //for tires 1 to 3 for early HW versions of hardware
                if (tireNumber <= 1)
                {
                    additionWaitMs = additionWaitMs * 2;
                }
                else if (tireNumber == 2)
                {
                    additionWaitMs = (int)(additionWaitMs * 1.5);
                }
                else if (tireNumber == 3)
                {
                    additionWaitMs = (int)(additionWaitMs * 1.2);
                }
            }

            // A delay of zero or less skips the sleep completely.
            if (additionWaitMs > 0)
            {
                WriteMeasureTimeLog($"Camera acquisition delayed for {additionWaitMs}ms");
                Thread.Sleep(additionWaitMs);
            }

            #endregion
        }

        private void RequestTirePhoto(int tireNumber)
        {
            // wait for machine delay
            DelayForCamera(tireNumber);

            WriteMeasureTimeLog("Requesting tire photo");
            TirePhotoTriggerRequest?.Invoke(this, EventArgs.Empty);
        }

        private void ClearPhotoForGripperPosition()
        {
            photoForGripperPosition = null;
        }

        /// <summary>
        /// Searches for the tire center of the tire with the sensors in the system to drive the gripper to the center of the tire.
        /// </summary>
        private void DriveGripperToTireCenterPoint(Image tirePhoto, TscDeviceMeasurementParams? param)
        {
            var correctionValue = 0;
            // Without a photo, no centre search runs and no photo is stored. The offset then stays
            // 0 but is still sent, so the gripper goes back to no correction.
            if (tirePhoto is not null)
            {
                WriteMeasureTimeLog("Searching center of tire");

                // center point of camera
                var centerOffset = Point.Empty;

                // mm per pixel (only used for one axis -> only one has to be the real deal)
                float mmPerPixel;

                // find center of tire
                var result = TireCenterFinder.FindTireCenter(tirePhoto, Config.EdgeDetectionThreshold, Config.ImageDetectionScale, Config.MinimumTireSizePercent);
                if (result is not null)
                {
                    // calculate result
                    correctionValue = CalculateTireCenterOffset(result, out centerOffset, out mmPerPixel);

                    WriteMeasureTimeLog("Center of tire: " + correctionValue + "mm");
                }
                else
                {
                    WriteMeasureTimeLog("Center of tire not found.");
                }


                // Without a project id, the current local time string is used as the file name
                // stem.
                var filename = param?.ProjectUid ?? DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
                StorePhotoAsync(tirePhoto, filename, result, centerOffset, correctionValue);
            }

            // apply value
            if (Math.Abs(correctionValue) < Config.CorrectionValueThreshold)
            {
                correctionValue = 0;
            }

            // install tire sensor on the correct side
            if (TireCamera == TireCameraLeft && (TireCameraLeft != TireCameraRight || !isCameraRightTriggered))
            {
                SetGripperOffsetLeft(correctionValue);
                WriteMeasureTimeLog($"Drive gripper to {correctionValue}mm center offset on the left side.");
            }
            else if (TireCamera == TireCameraRight)
            {
                SetGripperOffsetRight(correctionValue);
                WriteMeasureTimeLog($"Drive gripper to {correctionValue}mm center offset on the right side.");
            }
            else // should not happen
            {
                Logger.Log("No camera selected for gripper correction!", ELogType.Error);
            }

            // The photo is cleared so the next tire cannot reuse this tire's image for centring.
            ClearPhotoForGripperPosition();
        }

        /// <summary>
        /// Calculates the tire center offset from the tire center finder result.
        /// </summary>
        /// <param name="result">Result from the tire center finder.</param>
        /// <param name="centerOffset">Detected center offset of the camera</param>
        /// <param name="mmPerPixel">The pixel to mm value to use.</param>
        /// <returns>Returns the calculated tire center offset.</returns>
        public int CalculateTireCenterOffset(TireCenterResult result, out Point centerOffset, out float mmPerPixel)
        {
            if (result is not null)
            {
                float correctionValue = 0;
                if (TireCamera == TireCameraRight && (TireCameraLeft != TireCameraRight || isCameraRightTriggered))
                {
                    centerOffset = Config.TireCameraRightCenterOffset;
                    mmPerPixel = Config.TireCameraRightPixelToMM;
                    // The sign is inverted so the gripper moves against the detected offset. For
                    // example, a tire at X = 40 px, a camera centre of 10 px and 0.5 mm/px give
                    // -(30 * 0.5) = -15 mm.
                    correctionValue = -((result.TireCenterOffset.X - centerOffset.X) * mmPerPixel);
                }
                else if (TireCamera == TireCameraLeft)
                {
                    centerOffset = Config.TireCameraLeftCenterOffset;
                    mmPerPixel = Config.TireCameraLeftPixelToMM;
                    correctionValue = -((result.TireCenterOffset.X - centerOffset.X) * mmPerPixel);
                }
                else // should not happen
                {
                    // No matching camera leaves the correction at 0, so the returned offset is 0.
                    centerOffset = Point.Empty;
                    mmPerPixel = 0;
                }

                // The value is rounded to whole millimetres. For example, -14.6 becomes -15.
                return (int)Math.Round(correctionValue);
            }
            else
            {
                centerOffset = Point.Empty;
                mmPerPixel = 0;
                return 0;
            }
        }

        /// <summary>
        /// Draw the result of the tire center search into an image.
        /// </summary>
        /// <param name="image">Base image.</param>
        /// <param name="result">Result of the tire center search.</param>
        /// <param name="centerOffset">Optical center offset of the camera.</param>
        /// <param name="centerCorrectionValue">Complete correction value (including all offsets).</param>
        public void DrawTireCenterResultToImage(Image image, TireCenterResult result, Point centerOffset, int centerCorrectionValue)
        {
            if (result is not null && image is not null)
            {
                // create object which can draw onto the image object
                using (var imgObject = Graphics.FromImage(image))
                {
                    // offset to real position within image
                    var xPosition = (int)Math.Round(image.Width / 2.0) + result.TireCenterOffset.X;
                    var yPosition = (int)Math.Round(image.Height / 2.0) + result.TireCenterOffset.Y;

                    // calculate center offset only for drawing
                    var drawCenterOffset = new Point(image.Width / 2 + centerOffset.X, image.Height / 2 + centerOffset.Y);

                    // draw offset
                    var pen = new Pen(Color.FromArgb(180, Color.IndianRed), (int)Math.Round(Math.Max(image.Width * 0.002, 1)))
                    {
                        DashStyle = DashStyle.Dash,
                    };
                    using (pen)
                    {
                        // The cross is drawn at twice the image size so its lines span the whole
                        // image from any centre.
                        imgObject.DrawCross(pen, drawCenterOffset, image.Width * 2, image.Height * 2);
                    }

                    // draw tire detection
                    using (var penYellow = new Pen(Color.Red, (int)Math.Round(Math.Max(image.Width * 0.002, 1))))
                    {
                        // The crosshair reaches 10 % beyond the detected diameter.
                        var crosshairSize = (int)(result.Radius * 2 * 1.1f);
                        imgObject.DrawCross(penYellow, xPosition, yPosition, crosshairSize, crosshairSize);
                        imgObject.DrawEllipse(penYellow, result.Area);
                    }

                    // draw offset info text
                    using (var font = new Font(FontFamily.GenericMonospace, (int)Math.Round(Math.Max(image.Height * 0.02f, 6f))))
                    {
                        // The plus sign is added only for zero or positive values; negative values
                        // already carry their minus.
                        var offsetText = $"Correction: {(centerCorrectionValue < 0 ? "" : "+")} {centerCorrectionValue}mm ({result.TireCenterOffset.X}px)";
                        var textPosition = new Point(xPosition + 15, yPosition - font.Height - 15);
                        // A white copy offset by 1 px is drawn first as a shadow, so the red text
                        // stays readable on any background.
                        imgObject.DrawString(offsetText, font, Brushes.White, textPosition.X + 1, textPosition.Y + 1);
                        imgObject.DrawString(offsetText, font, Brushes.Red, textPosition);
                    }
                }
            }
        }

        public void SetGripperOffsetRight(float offset)
        {
            SetSpsVariable(SPS_VAR_LIFTKORREKTUR_RECHTS, offset);
        }

        public void SetGripperOffsetLeft(float offset)
        {
            SetSpsVariable(SPS_VAR_LIFTKORREKTUR_LINKS, offset);
        }

        /// <summary>
        /// Returns the tire photo for the tire center search or creates and returns a new photo.
        /// </summary>
        /// <returns></returns>
        private Image GetOrCreatePhotoForGripperPosition()
        {
            var tries = 0;
            // GrabTirePhoto fills photoForGripperPosition only while IsMeasuring is true. The loop
            // repeats until a photo exists, the measurement stops, or the user declines a retry.
            while (photoForGripperPosition == null)
            {
                if (IsSpsMeasurementRunning == false)
                {
                    // A stopped machine process ends the whole measurement through the
                    // cancellation path in Measure.
                    throw new OperationCanceledException();
                }

                tries++;
                if (tries > 1)
                {
                    WriteMeasureTimeLog($"{tries} tries for image capture.");
                }

                // grab new tire photo
                try
                {
                    GrabTirePhoto();
                }
                catch (Exception ex)
                {
                    WriteMeasureTimeLog(ex);
                    var msg = Strings.PhotoGrabNotSuccessfullyForGripper + Environment.NewLine + string.Format(Strings.ErrorMessage_x, ex.Message);
                    var desision = RaiseNotificationOccured(msg, EDeviceNotificationType.Warning, EDeviceDecisions.RetryCancel);
                    if (desision != EUserDecision.Retry)
                    {
                        break;
                    }
                }
            }

            return photoForGripperPosition!;
        }

        /// <summary>
        /// Waits for the SPS to signal that the tire is carried forward, or that the tire carry process can stop.
        /// </summary>
        /// <param name="value">Value that the wait method waits for.</param>
        private void WaitOnCarryTire(bool value)
        {
            if (value)
            {
                WriteMeasureTimeLog("Wait on carry tire starts.");
            }
            else
            {
                WriteMeasureTimeLog("Wait on carry tire ends.");
            }

            // The event is set on any change of the carry signal, so the value itself is checked
            // again. The 20 ms timeout also lets an emergency stop end the wait.
            while (SPS_IN_CarryTire != value)
            {
                if (!IsSpsMeasurementRunning)
                {
                    throw new OperationCanceledException();
                }
                waitOnCarryTireResetEvent.WaitOne(20);
                waitOnCarryTireResetEvent.Reset();
            }
        }

        /// <summary>
        /// Wait for the gripper to reach the sensor. 
        /// The sensor should be in grabbing state before and after this function is called.
        /// </summary>
        /// <param name="sensor">Sensor instance.</param>
        /// <exception cref="ArgumentNullException">Exception is thrown if <paramref name="sensor"/> is null.</exception>
        /// <exception cref="OperationCanceledException">Exception is thrown if measurement was stopped.</exception>
        private bool WaitOnGripperReachedSensor(ILineSensor sensor)
        {
            ArgumentNullException.ThrowIfNull(sensor, nameof(sensor));

            WriteMeasureTimeLog("Wait on gripper reaches the sensor");

            while (true)
            {
                if (!IsSpsMeasurementRunning)
                {
                    throw new OperationCanceledException();
                }
                if (sensor.GetMeasureDataCount() > 0)
                {
                    return true;
                }
                // The carry phase ended before the sensor saw any data, so this tire has no
                // profile. The notification runs on another task so this loop is not blocked by a
                // user prompt.
                if (SPS_IN_CarryTire == false)
                {
                    _ = RaiseNotificationOccuredAsync(ErrorStrings.SENSOR_WAS_NOT_ENABLED, EDeviceNotificationType.Warning, EDeviceDecisions.RetryCancel);
                    return false;
                }

                // use sleep to prioritize this op at the expense of the sps notify handling
                Thread.Sleep(1);
            }
        }

        /// <summary>
        /// Wait for the gripper to passer the laser. 
        /// The sensor should be grabbing/measuring before this function is being called.
        /// </summary>
        /// <param name="sensor">Sensor instance.</param>
        /// <exception cref="ArgumentNullException">Exception is thrown if <paramref name="sensor"/> is null.</exception>
        /// <exception cref="OperationCanceledException">Exception is thrown if measurement was stopped.</exception>
        private bool WaitOnGripperPassedSensor(WSensor sensor)
        {
            ArgumentNullException.ThrowIfNull(sensor, nameof(sensor));

            WriteMeasureTimeLog("Wait on gripper passed the sensor.");

            while (true)
            {
                if (!IsSpsMeasurementRunning)
                {
                    throw new OperationCanceledException();
                }
                // A low profile-enabled input means the gripper has left the laser.
                if (sensor.GetUserInputState(USER_INPUT_PROFILE_ENABLED) == false)
                {
                    return true;
                }
                // The end of the carry phase also ends the wait, so a profile input stuck high
                // cannot hold the loop.
                if (SPS_IN_CarryTire == false)
                {
                    WriteMeasureTimeLog("Signal for Sensor Profile Enabled was active longer than \"Reifen fördern\"", ELogType.Warning);
                    return true;
                }

                // use sleep to prioritize this op at the expense of the sps notify handling
                Thread.Sleep(1);
            }
        }

        /// <summary>
        /// Writes a log entry with an exception and the elapsed time of the current measurement.
        /// </summary>
        /// <param name="ex">Exception to be logged.</param>
        /// <param name="logType">Log type to be used.</param>
        private void WriteMeasureTimeLog(Exception ex, ELogType logType = ELogType.Error)
        {
            // Logging happens only while a measurement timer runs, so messages outside a timed
            // measurement are dropped.
            if (measurementTimer != null && measurementTimer.IsRunning)
            {
                Logger.Log(ex, GetElapsedMTime() ?? string.Empty, logType);
            }
        }

        /// <summary>
        /// Writes a status log entry with the elapsed time of the current measurement.
        /// </summary>
        /// <param name="status">Status to be logged.</param>
        /// <param name="logType">Log type to be used.</param>
        private void WriteMeasureTimeLog(string status, ELogType logType = ELogType.Info)
        {
            if (measurementTimer != null && measurementTimer.IsRunning)
            {
                Logger.Log(GetElapsedMTime() + ": " + status + ".", logType);
            }
        }

        private string? GetElapsedMTime()
        {
            return measurementTimer?.Elapsed.ToString(@"mm\:ss\.fff");
        }

        /// <summary>
        /// Raises a notification asynchronously to request a decision from the user or logs the message.
        /// </summary>
        /// <param name="message">Message to the user to describe the situation.</param>
        /// <param name="notificationType">Type of notification.</param>
        /// <param name="possibleDecisions">Decisions a user must or can decide (optional).</param>
        private Task<EUserDecision> RaiseNotificationOccuredAsync(string message, EDeviceNotificationType notificationType, EDeviceDecisions possibleDecisions = EDeviceDecisions.None)
        {
            return Task.Run(() => RaiseNotificationOccured(message, notificationType, possibleDecisions));
        }

        /// <summary>
        /// Raises a notification to request a decision from the user or logs the message.
        /// </summary>
        /// <param name="message">Message to the user to describe the situation.</param>
        /// <param name="notificationType">Type of notification.</param>
        /// <param name="possibleDecisions">Decisions a user must or can decide (optional).</param>
        private EUserDecision RaiseNotificationOccured(string message, EDeviceNotificationType notificationType, EDeviceDecisions possibleDecisions = EDeviceDecisions.None)
        {
            // Handlers set Decision on the event arguments. Without a subscriber, the message is
            // only logged and no decision is made.
            if (NotificationOccured != null)
            {
                var eventArgs = new DeviceNotificationEventArgs(message, notificationType, possibleDecisions);
                NotificationOccured(this, eventArgs);
                return eventArgs.Decision;
            }
            else
            {
                Logger.Log(message, ELogType.Info);
                return EUserDecision.None;
            }
        }

        /// <summary>
        /// Stores <paramref name="photo"/> in the directory which was given with the <see cref="Config"/>.
        /// If the directory does not exist, it will be created.
        /// If the file already exist, this function will append a number to the filename.
        /// Errors are logged and not thrown.
        /// </summary>
        /// <param name="photo">Photo to store.</param>
        /// <param name="filename">Filename only without directory and extension.</param>
        private async void StorePhotoAsync(Image photo, string filename, TireCenterResult? tireCenter, Point centerOffset, int centerCorrectionValue)
        {
            try
            {
                // check parameters
                ArgumentNullException.ThrowIfNull(photo, nameof(photo));
                ArgumentException.ThrowIfNullOrEmpty(filename, nameof(filename));

                // check if image will be stored
                var photoStoreDirectory = Config.PhotoStoreDirectory;
                if (!string.IsNullOrWhiteSpace(photoStoreDirectory))
                {
                    // A clone is saved because the caller clears its reference right after this
                    // call. The annotations are drawn on the copy only.
                    var photoCopy = (Image)photo.Clone();

                    await Task.Run(() =>
                    {
                        // check if directory exits
                        photoStoreDirectory = Environment.ExpandEnvironmentVariables(photoStoreDirectory);
                        if (!Directory.Exists(photoStoreDirectory))
                        {
                            Directory.CreateDirectory(photoStoreDirectory);
                        }

                        // delete old images (if enabled)
                        if (PhotoStoreDirectoryCleanupHours > 0)
                        {
                            try
                            {
                                DateTime olderThan = DateTime.Now.AddHours(PhotoStoreDirectoryCleanupHours * -1);
                                StorageManager.DeleteAllFilesOlderThan(photoStoreDirectory, olderThan, "*.jpg", SearchOption.TopDirectoryOnly);
                            }
                            catch (Exception ex)
                            {
                                Logger.Log(ex, "Failed to cleanup photo store.", ELogType.Error);
                            }
                        }

                        // find non existing filename
                        int i = 1;
                        // The counter starts at 1, so files are named "name (1).jpg", "name
                        // (2).jpg", and so on, and an existing file is never overwritten.
                        while (true)
                        {
                            var tempFilename = string.Concat(photoStoreDirectory, "\\", filename, " (", i, ").jpg");
                            if (!File.Exists(tempFilename))
                            {
                                // store image
                                DrawTireCenterResultToImage(photoCopy, tireCenter, centerOffset, centerCorrectionValue);
                                photoCopy.Save(tempFilename, ImageFormat.Jpeg, 30);
                                break;
                            }
                            i++;
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "Failed to store photo.", ELogType.Error);
            }
        }

        public override GridData[] GetMeasuredData()
        {
            return measuredTires.ToArray();
        }

        /// <summary>
        /// Dequeue throws on an empty queue, so callers check IsMeasureDataAvailable first.
        /// </summary>
        public override GridData PopMeasuredData()
        {
            return measuredTires.Dequeue();
        }

        public override void ClearMeasureData()
        {
            measuredTires.Clear();
        }

        public override float GetLastObjectPos()
        {
            return 0;
        }

        /// <summary>
        /// Starts the sensor measurement in a task and stores it in <see cref="sensorGrabTask"/>.
        /// </summary>
        /// <param name="reserveCaptures">Number of captures to reserve for the measurement.</param>
        private void StartSensorMeasureTask(int reserveCaptures)
        {
            var sensor = Sensor;
            if (this.sensorGrabTask != null)
            {
                StopSensorMeasureTask();
            }
            // This local variable shadows the field. The field is assigned only after grabbing has
            // started, so StopSensorMeasureTask cannot wait on a task that has not started yet.
            var sensorGrabTask = Task.Run(() =>
            {
                Thread.CurrentThread.SetNameIfEmpty("Sensor_Measurement");
                var result = sensor.Measure(reserveCaptures);
                this.WriteMeasureTimeLog($"{sensor.GetMeasureDataCount()} lines captured.");
                return result;
            });
            // The wait polls until the sensor reports grabbing or the task has already ended, for
            // example through an exception.
            while (!sensor.IsGrabbing)
            {
                if (sensorGrabTask.Wait(20))
                {
                    break;
                }
            }
            WSensor?.SetUserLED(WSensor.UserLEDColor.Object);
            this.sensorGrabTask = sensorGrabTask;

        }

        /// <summary>
        /// Stops sensor grab and wait for task completion.
        /// </summary>
        /// <param name="timeoutMs">Time to wait for the task to complete.</param>
        private bool StopSensorMeasureTask(int timeoutMs = -1)
        {
            var sensor = WSensor;
            if (sensor is null)
            {
                return true;
            }

            sensor.StopGrab();
            // A missing task counts as stopped. A timeout of -1 waits indefinitely.
            var result = sensorGrabTask?.Wait(timeoutMs) ?? true;
            sensorGrabTask = null;
            sensor.SetUserLED(WSensor.UserLEDColor.On);

            return result;
        }

        /// <summary>
        /// The measurement cannot be stopped by software; a warning is logged while measuring.
        /// </summary>
        public override void StopMeasure()
        {
            if (IsMeasuring)
            {
                Logger.Log(ErrorStrings.CANNOT_STOP_MESUREMENT_BY_SOFTWARE, ELogType.Warning);
            }
        }

        /// <summary>
        /// The measurement cannot be aborted by software; a warning is logged while measuring.
        /// </summary>
        public override void AbortMeasure()
        {
            if (IsMeasuring)
            {
                Logger.Log(ErrorStrings.CANNOT_STOP_MESUREMENT_BY_SOFTWARE, ELogType.Warning);
            }
        }

        /// <summary>
        /// Sets the reset events to true. Blocking calls waiting on the <see cref="WaitOnProcessActive(bool)"/>
        /// or <see cref="WaitOnCarryTire(bool)"/> function are set to continue.
        /// </summary>
        private void SetMeasurementResetEvents()
        {
            waitOnProcessActiveResetEvent.Set();
            waitOnCarryTireResetEvent.Set();
        }

        /// <summary>
        /// Returns the orientation of the tire in the latest captured data.
        /// </summary>
        /// <param name="tirePosition">Not used.</param>
        public override ETireDataOrientation GetTireDataOrientation(TirePosition tirePosition)
        {
            return ETireDataOrientation.Reversed;
        }

        public override int GetLostCaptures()
        {
            return Sensor is null ? 0 : Sensor.GetLostCaptures();
        }

        /// <summary>
        /// Request a measurement.
        /// </summary>
        public override void ExecuteTrigger()
        {
            throw new NotImplementedException(MethodBase.GetCurrentMethod()?.Name + " is not implemented yet.");
        }

        /// <summary>
        /// Returns the tire number read from the SPS variable <see cref="SPS_VAR_ZAEHLERSTAND"/>.
        /// </summary>
        /// <returns>Detected tire number.</returns>
        public override int GetMeasurementCounter()
        {
            try
            {
                // The counter is read as uint and cast, so values above int.MaxValue become
                // negative.
                return (int)ReadSpsVariable<uint>(SPS_VAR_ZAEHLERSTAND);
            }
            catch
            {
                Logger.Log("Failed to read measurement counter", ELogType.Warning);
                return 0;
            }
        }

        /// <summary>
        /// Triggers and activates the tire camera and stores the image inside <see cref="lastTirePhoto"/> and caches it for grabbing position detection.
        /// </summary>
        public bool GrabTirePhoto()
        {
            var camera = this.TireCamera;
            if (camera is null)
            {
                return false;
            }
            Image? photo = null;
            lock (LOCK_photo)
            {
                // The grab is retried only while a measurement is running and the user chose
                // Retry. Outside a measurement an error ends after one try with a false result.
                do
                {
                    try
                    {
                        if (!camera.IsConnected)
                        {
                            camera.Connect();
                        }
                        WriteMeasureTimeLog("Grabbing tire photo");

                        if (IsTireCameraLightingEnabled)
                        {
                            TryLoadLightProfile("PhotoBrightness");
                        }

                        // The previous photo is dropped first, so a failed grab never leaves an
                        // old image as the last photo.
                        lastTirePhoto = null;
                        try
                        {
                            // grab photo
                            photo = camera.GrabImage();
                            lastTirePhoto = photo;
                        }
                        finally
                        {
                            // not in other measurement?
                            if (!IsMeasuring)
                            {
                                // cleanup
                                if (IsTireCameraLightingEnabled)
                                {
                                    _ = TryLoadLightProfileAsync("DefaultBrightness");
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The retry prompt is shown only during a running measurement. Outside
                        // one, a failed grab is swallowed and the method returns false.
                        if (isMeasuring && IsSpsMeasurementRunning)
                        {
                            // allow measurement end on error in case user wants to end it.
                            var msg = Strings.PhotoGrabNotSuccessfullyForGripper + Environment.NewLine + string.Format(Strings.ErrorMessage_x, ex.Message);
                            var desision = RaiseNotificationOccured(msg, EDeviceNotificationType.Warning, EDeviceDecisions.RetryCancel);
                            if (desision != EUserDecision.Retry)
                            {
                                break;
                            }
                        }
                    }
                }
                while (photo is null && isMeasuring && IsSpsMeasurementRunning);

                // Only the first photo of a measurement is kept for centring. It is cleared per
                // tire by DriveGripperToTireCenterPoint.
                if (IsMeasuring && photoForGripperPosition == null)
                {
                    // save clone of photo for left or right gripper depending on the used lens and camera
                    photoForGripperPosition = (Image?)photo?.Clone();
                }
            }

            // TirePhotoGrabbed is raised outside the lock, so handlers cannot block other grabs.
            if (photo is null)
            {
                return false;
            }
            WriteMeasureTimeLog("Tire photo grabbed");
            TirePhotoGrabbed?.Invoke(this, new PhotoGrabbedEventArgs(photo, camera));
            return true;
        }

        /// <summary>
        /// Returns the last captured tire photo.
        /// </summary>
        /// <returns>Image of last tire camera capture.</returns>
        public Image? GetLastTirePhoto()
        {
            return lastTirePhoto;
        }

        /// <summary>
        /// Gets the last tire photo and clear the reference to it.
        /// </summary>
        /// <returns></returns>
        public Image? PopLastTirePhoto()
        {
            var image = lastTirePhoto;
            lastTirePhoto = null;
            return image;
        }

        /// <summary>
        /// Clears tire photo.
        /// </summary>
        public void ClearTirePhotoes()
        {
            lastTirePhoto = null;
        }

        /// <summary>
        /// Always returns 0.
        /// </summary>
        public override float GetEndpos()
        {
            return 0;
        }

        /// <summary>
        /// Always returns 0.
        /// </summary>
        public override float GetHomepos()
        {
            return 0;
        }

        /// <summary>
        /// Always returns 0.
        /// </summary>
        public override float GetMaxSpeed()
        {
            return 0;
        }

        /// <summary>
        /// Always returns 0.
        /// </summary>
        public override float GetMinSpeed()
        {
            return 0;
        }

        /// <summary>
        /// Always returns 0.
        /// </summary>
        public override float GetPosition()
        {
            return 0;
        }

        /// <summary>
        /// Always returns 0.
        /// </summary>
        public override float GetSpeed()
        {
            return 0;
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        public override void Goto(float position)
        {

        }

        /// <summary>
        /// Not supported.
        /// </summary>
        public override void GotoEndpos()
        {

        }

        /// <summary>
        /// Not supported.
        /// </summary>
        public override void GotoHomepos()
        {

        }

        /// <summary>
        /// Not supported.
        /// </summary>
        public override void StopDriving()
        {

        }

        /// <summary>
        /// Performs a referencing, resulting <see cref="IsReferenced"/> to be set to true.
        /// For the Tire Scan Cube a reference always exists, hence no action is performed.
        /// </summary>
        public override void Reference()
        {
            // the Tire Scan Cube is always referenced
            isReferenced = true;
        }

        /// <summary>
        /// Cancels an active referencing. Always returns true if no referencing is active.
        /// </summary>
        /// <returns>Returns false when there is IsReferencing is true and the referencing was cancelled.</returns>
        public override bool AbortReference()
        {
            return true;
        }

        /// <summary>
        /// Resets an existing reference.
        /// For the TSC no referencing exists, hence the <see cref="IsReferenced"/> value is set to false.
        /// </summary>
        public override void ResetReference()
        {
            isReferenced = false;
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        /// <param name="way" />
        /// <exception cref="NotImplementedException">Always thrown.</exception>
        public override void DriveRel(float way)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        /// <param name="turns" />
        /// <param name="speed"></param>
        /// <exception cref="NotImplementedException">Always thrown.</exception>
        public override void RotateLeft(int turns = 1, float speed = -1)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        /// <param name="turns" />
        /// <param name="speed"></param>
        /// <exception cref="NotImplementedException">Always thrown.</exception>
        public override void RotateRight(int turns = 1, float speed = -1)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        /// <param name="pos" />
        /// <exception cref="NotImplementedException">Always thrown.</exception>
        public override void SetEndpos(float pos)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        /// <param name="pos" />
        /// <exception cref="NotImplementedException">Always thrown.</exception>
        public override void SetHomepos(float pos)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        /// <param name="speed" />
        /// <exception cref="NotImplementedException">Always thrown.</exception>
        public override void SetSpeed(float speed)
        {
            throw new NotImplementedException();
        }

        public override void SignalOk()
        {
            // not implemented in beckhoff
        }

        public override void SignalAttention()
        {
            // not implemented in beckhoff
        }

        public override void SignalError()
        {
            // not implemented in beckhoff
        }

        public override void SignalMeasurementBegin()
        {
            // not implemented in beckhoff
        }

        public override void SignalMeasurementEnd()
        {
            // not implemented in beckhoff
        }

        /// <summary>
        /// Returns a new <see cref="Dictionary{TKey, TValue}"/> which basically contains all 
        /// needed information from SPS variables.
        /// </summary>
        /// <returns>All needed data from SPS.</returns>
        public Dictionary<SpsVariableInfo, bool?> GetAllSpsVariableStates()
        {
            var result = new Dictionary<SpsVariableInfo, bool?>();

            foreach (var variable in variableList)
            {
                bool? value;
                try
                {
                    value = ReadSpsVariable(variable.Key);
                }
                catch
                {
                    value = null;
                }
                result.Add(variable.Value, value);
            }

            return result;
        }

        /// <summary>
        /// Sets a value to an SPS variable.
        /// </summary>
        /// <param name="spsVariable">Specification of the SPS variable which has to be set.</param>
        /// <param name="value">Value to be set.</param>
        public void SetSpsVariable(SpsVariableInfo spsVariable, bool value)
        {
            // Only the SpsVariableInfo overloads check ReadOnly. The private name-based overloads
            // write without this check.
            if (spsVariable.ReadOnly)
            {
                throw new InvalidOperationException("\"" + spsVariable.VariableName + "\" can not be set. Variable is read only.");
            }
            SetSpsVariable(spsVariable.VariableName, value);
        }

        private void SetSpsVariable(string spsVariableName, bool value)
        {
            spsCommunication.SetVariable(spsVariableName, value);
            WriteMeasureTimeLog($"SPS I/O \"{spsVariableName}\" set to: {Convert.ToInt16(value)}", ELogType.Debug);
        }

        /// <summary>
        /// Sets a value to an SPS variable.
        /// </summary>
        /// <param name="spsVariable">Specification of the SPS variable which has to be set.</param>
        /// <param name="value">Value to be set.</param>
        public void SetSpsVariable(SpsVariableInfo spsVariable, float value)
        {
            if (spsVariable.ReadOnly)
            {
                throw new InvalidOperationException("\"" + spsVariable.VariableName + "\" can not be set. Variable is read only.");
            }
            SetSpsVariable(spsVariable.VariableName, value);
        }

        private void SetSpsVariable(string spsVariableName, float value)
        {
            spsCommunication.SetVariable(spsVariableName, value);
            WriteMeasureTimeLog($"SPS I/O \"{spsVariableName}\" set to: {value}", ELogType.Debug);
        }

        /// <summary>
        /// Returns the value of an specific SPS bool variable.
        /// </summary>
        /// <param name="spsVariable">Variable which has to be red.</param>
        /// <returns></returns>
        public bool ReadSpsVariable(SpsVariableInfo spsVariable)
        {
            return ReadSpsVariable(spsVariable.VariableName);
        }

        /// <summary>
        /// Returns the value of an specific SPS bool variable.
        /// </summary>
        /// <param name="variableName">Name of variable which has to be red.</param>
        /// <returns></returns>
        public bool ReadSpsVariable(string variableName)
        {
            return spsCommunication.ReadVariable<bool>(variableName);
        }

        /// <summary>
        /// Reads and returns a value of <typeparamref name="T"/> from the SPS.
        /// </summary>
        /// <typeparam name="T">Type of value to read.</typeparam>
        /// <param name="spsVariable">SPS variable info.</param>
        /// <returns>Value from the SPS.</returns>
        public T ReadSpsVariable<T>(SpsVariableInfo spsVariable)
        {
            return spsCommunication.ReadVariable<T>(spsVariable.VariableName);
        }

        /// <summary>
        /// Reads and returns a value of <typeparamref name="T"/> from the SPS.
        /// </summary>
        /// <typeparam name="T">Type of value to read.</typeparam>
        /// <param name="variableName">Name of the SPS variable.</param>
        /// <returns>Value from the SPS.</returns>
        public T ReadSpsVariable<T>(string variableName)
        {
            return spsCommunication.ReadVariable<T>(variableName);
        }

        /// <summary>
        /// Handles changes of the subscribed SPS signals and resets the <see cref="SPS_VAR_TRIGGER_KAMERA_RECHTS"/> or <see cref="SPS_VAR_TRIGGER_KAMERA_LINKS"/> signals.
        /// </summary>
        /// <param name="sender">Sender of the notification.</param>
        /// <param name="e">Changed SPS variable and its new value.</param>
        private void OnSpsNotification(object sender, SPSNotificationEventArgs e)
        {
            // Each notification is handled on its own task, so handlers for different variables
            // can run concurrently and in any order.
            Task.Run(() =>
            {
                Thread.CurrentThread.SetNameIfEmpty("SpsNotify_" + e.SPSVariable);

                try
                {
                    WriteMeasureTimeLog($"SPS I/O \"{e.SPSVariable}\" changed: {Convert.ToInt16(e.ConvertValueToBool())}", ELogType.Debug);

                    // where handling can't happen direclty store only cache
                    // otherwise TwinCat deadlocks itself
                    switch (e.SPSVariable)
                    {
                        case SPS_VAR_REIFEN_FOERDERN:
                            SPS_IN_CarryTire = e.ConvertValueToBool();
                            break;

                        case SPS_VAR_PROZESS_LAEUFT:
                            SPS_IN_ProcessActive = e.ConvertValueToBool();
                            break;

                        case SPS_VAR_PROZESS_BEENDET:
                            SPS_IN_ProcessFinished = e.ConvertValueToBool();
                            break;

                        case SPS_VAR_TRIGGER_KAMERA_RECHTS:
                            var triggerValueRight = e.ConvertValueToBool();
                            SPS_IN_TriggerCameraRight = triggerValueRight;
                            // Reset signal
                            if (triggerValueRight)
                            {
                                // The trigger is written back to false after it is consumed. The
                                // machine can then raise a new edge for the next tire.
                                SetSpsVariable(e.SPSVariable, false);
                            }
                            break;

                        case SPS_VAR_TRIGGER_KAMERA_LINKS:
                            var triggerValueLeft = e.ConvertValueToBool();
                            SPS_IN_TriggerCameraLeft = triggerValueLeft;
                            // Reset signal
                            if (triggerValueLeft)
                            {
                                SetSpsVariable(e.SPSVariable, false);
                            }
                            break;

                        case SPS_VAR_START_TASTER_GEDRUECKT:
                            SPS_IN_StartButtonPressed = e.ConvertValueToBool();
                            break;

                        case SPS_VAR_KAMERA_BILD_FERTIG:
                            // The backing fields are set directly, so a notification for an output
                            // does not write the same value back to the SPS.
                            _sps_OUT_TirePhotoFinished = e.ConvertValueToBool();
                            break;

                        case SPS_VAR_FREIGABE_PROZESS:
                            _sps_OUT_ProcessRelease = e.ConvertValueToBool();
                            break;

                        case SPS_VAR_SICHERHEIT_UNTERBROCHEN:
                            // Setting this to true wakes any process or carry waits through
                            // SetMeasurementResetEvents.
                            IsEmergencyStopPushed = e.ConvertValueToBool();
                            break;

                        case SPS_VAR_TUERSCHALTER_RECHTS:
                            IsRightDoorClosed = e.ConvertValueToBool();
                            break;

                        case SPS_VAR_TUERSCHALTER_LINKS:
                            IsLeftDoorClosed = e.ConvertValueToBool();
                            break;

                        case SPS_VAR_GREIFER_LEER:
                            IsGripperClosed = e.ConvertValueToBool();
                            break;

                        case SPS_VAR_GREIFER_OFFEN:
                            IsGripperOpened = e.ConvertValueToBool();
                            break;

                        case SPS_VAR_GREIFER_OBEN:
                            IsGripperLifted = e.ConvertValueToBool();
                            break;


                        case SPS_VAR_LS_LINKS_STAPELBESTUECKT:
                            IsLeftPalletInserted = e.ConvertValueToBool();
                            break;

                        case SPS_VAR_LS_RECHTS_STAPELBESTUECKT:
                            IsRightPalletInserted = e.ConvertValueToBool();
                            break;

                        case SPS_VAR_LS_LINKS_STAPEL_LEER:
                            IsLeftPalletEmpty = e.ConvertValueToBool();
                            break;

                        case SPS_VAR_LS_RECHTS_STAPEL_LEER:
                            IsRightPalletEmpty = e.ConvertValueToBool();
                            break;

                        case SPS_VAR_LS_LINKS_WARTEPOSITION:
                            IsLeftAtWaitingPosition = e.ConvertValueToBool();
                            break;

                        case SPS_VAR_LS_RECHTS_WARTEPOSITION:
                            IsRightAtWaitingPosition = e.ConvertValueToBool();
                            break;

                        case SPS_VAR_LS_LINKS_ABHOLPOSITION:
                            IsLeftAtPickupPosition = e.ConvertValueToBool();
                            break;

                        case SPS_VAR_LS_RECHTS_ABHOLPOSITION:
                            IsRightAtPickupPosition = e.ConvertValueToBool();
                            break;

                        case SPS_VAR_RL_LIFT_UNTEN:
                            IsLeftLiftAtBottom = e.ConvertValueToBool();
                            break;

                        case SPS_VAR_RL_LIFT_OBEN:
                            IsLeftLiftAtTop = e.ConvertValueToBool();
                            break;

                        case SPS_VAR_RR_LIFT_UNTEN:
                            IsRightLiftAtBottom = e.ConvertValueToBool();
                            break;

                        case SPS_VAR_RR_LIFT_OBEN:
                            IsRightLiftAtTop = e.ConvertValueToBool();
                            break;

                        // Unknown variables raise no SpsVariableChanged event.
                        default:
                            // return here because no OnSpsVariabelChanged invocation should happen
                            return;
                    };

                    // invoke that variable changed event
                    SpsVariableChanged?.Invoke(this, new SpsVariableChangedEventArgs(e.SPSVariable, e.ConvertValueToBool()));
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, ELogType.Error);
                    RaiseNotificationOccured(ex.Message, EDeviceNotificationType.Error);
                }
            });
        }

        /// <summary>
        /// Start async check task which get executed until connection gets closed.
        /// </summary>
        private void StartSPSConnectionCheckTask()
        {
            SPSCommunicationCheckToken = new CancellationTokenSource();
            SPSConnectionCheckTask = Task.Run(() =>
            {
                // get init state so it won't cause an event when the state hadn't changed
                ESPSConnectionState connectionState = ESPSConnectionState.NotConnected;
                try
                {
                    connectionState = ReadSPSConnectionState();
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, ELogType.Error);
                }

                try
                {
                    while (!SPSCommunicationCheckToken.IsCancellationRequested)
                    {
                        // The wait is on the token's handle, so Cancel wakes the loop at once
                        // instead of after the full 3 s cycle.
                        SPSCommunicationCheckToken.Token.WaitHandle.WaitOne(spsCommunicationCheckCycleTimeMS);

                        try
                        {
                            ESPSConnectionState changedConnectionState = ReadSPSConnectionState();
                            // communicate only changes to only new state
                            if (changedConnectionState != connectionState)
                            {
                                connectionState = changedConnectionState;
                                OnStatusChanged(EventArgs.Empty);
                            }

                            // connection lost? try to reconnect
                            if (changedConnectionState == ESPSConnectionState.ConnectionLost)
                            {
                                // A reconnect runs ConnectSps again, which subscribes all default
                                // variables once more and rereads their states.
                                TryReconnectSPS();
                            }
                        }
                        catch (Exception ex)
                        {
                            if (!SPSCommunicationCheckToken.IsCancellationRequested)
                            {
                                Logger.Log(ex, ELogType.Error);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, ELogType.Error);
                }
            });
        }

        private void TryReconnectSPS()
        {
            if (spsCommunication != null)
            {
                ConnectSps();
            }
        }

        /// <summary>
        /// Cancel the <see cref="SPSConnectionCheckTask"/> with <see cref="SPSCommunicationCheckToken"/>.
        /// </summary>
        private void StopSPSConnectionCheckTask()
        {
            SPSCommunicationCheckToken.Cancel();
            // The wait allows one cycle plus 1 s for the check loop to notice the cancellation.
            SPSConnectionCheckTask?.Wait(spsCommunicationCheckCycleTimeMS + 1000);
        }

        /// <summary>
        /// Gets the SPS state.
        /// </summary>
        /// <returns></returns>
        private ESPSConnectionState ReadSPSConnectionState()
        {
            return spsCommunication.ReadSPSConnectionState();
        }

        #endregion

        #region System configuration settings

        /// <summary>
        /// Loads the Configuration from the given file. When an error occurs during loading
        /// the default configuration is used.
        /// </summary>
        /// <param name="configPath">Path to Config file. If null, "Config.xml" is used.</param>
        public void LoadConfig(string configPath)
        {
            var newConfig = TscConfig.LoadConfig(configPath);
            if (newConfig != null)
            {
                Config = newConfig;

                // Switching the simulation replaces the communication object. Notifications are
                // moved to the new object, but it is not connected here.
                SpsSimulationEnabled = newConfig.SimulateSps;

                // Gripper way per encoder impulse. For example, 100 mm per rotation and 1000
                // impulses per rotation give 0.1 mm per step.
                WSensor.EncoderStepWidth = (float)(Config.GripperWayPerRotation / Config.GripperEncoderImpulsesPerRotation);
                WSensor.SensorIp = Config.SensorIP;
                WSensor.SensorPort = Config.SensorPort;
            }
        }

        /// <summary>
        /// Saves the current Configuration to the given file.
        /// </summary>
        /// <param name="configPath">Path to Config file. If null the <see cref="TscConfig.CONFIG_PATH"/> is used.</param>
        public void SaveConfig(string configPath)
        {
            Config?.SaveConfig(configPath);
        }

        #endregion

        public void SetManualMode(bool manualModeOn)
        {
            SetSpsVariable(SPS_SET_HANDBETRIEB, manualModeOn);
            // Leaving manual mode clears every manual motion command. Otherwise the machine could
            // resume a movement left set by hand.
            if (manualModeOn == false)
            {
                MoveGripperLeft(false);
                MoveGripperLeftMiddleLift(false);
                MoveGripperRight(false);
                MoveGripperRightMiddleLift(false);
                MoveLeftLiftUp(false);
                MoveLeftLiftWaitingPosition(false);
                MoveLeftLiftPickupPosition(false);
                MoveLeftLiftDown(false);
                MoveRightLiftUp(false);
                MoveRightLiftWaitingPosition(false);
                MoveRightLiftPickupPosition(false);
                MoveRightLiftDown(false);
                ReferenceDrive(false);
            }

            OnStatusChanged(EventArgs.Empty);
        }

        public bool GetManualMode()
        {
            return ReadSpsVariable(SPS_SET_HANDBETRIEB);
        }

        public void SetGripperCenteringOpen(bool value)
        {
            SetSpsVariable(SPS_SET_GREIFER_ZENTRIERUNG_AUF, value);
        }

        public bool GetGripperCenteringOpen()
        {
            return ReadSpsVariable(SPS_SET_GREIFER_ZENTRIERUNG_AUF);
        }

        public void SetOpenGripper(bool open)
        {
            SetSpsVariable(SPS_SET_GREIFER_ÖFFNEN, open);
        }

        public bool GetOpenGripper()
        {
            return ReadSpsVariable(SPS_SET_GREIFER_ÖFFNEN);
        }

        public void MoveGripperLeft(bool value)
        {
            SetSpsVariable(SPS_SET_GREIFER_NACH_LINKS, value);
        }

        public void MoveGripperLeftMiddleLift(bool value)
        {
            SetSpsVariable(SPS_SET_GREIFER_NACH_STATION_LINKS, value);
        }

        public void MoveGripperRight(bool value)
        {
            SetSpsVariable(SPS_SET_GREIFER_NACH_RECHTS, value);
        }

        public void MoveGripperRightMiddleLift(bool value)
        {
            SetSpsVariable(SPS_SET_GREIFER_NACH_STATION_RECHTS, value);
        }

        public void ReferenceDrive(bool value)
        {
            SetSpsVariable(SPS_SET_REFERENZFAHRT, value);
        }

        public void MoveLeftLiftUp(bool value)
        {
            SetSpsVariable(SPS_SET_LIFT_LINKS_HOCH, value);
        }

        public void MoveLeftLiftWaitingPosition(bool value)
        {
            SetSpsVariable(SPS_SET_LIFT_LINKS_WARTE_POS, value);
        }

        public void MoveLeftLiftPickupPosition(bool value)
        {
            SetSpsVariable(SPS_SET_LIFT_LINKS_ABHOL_POS, value);
        }

        public void MoveLeftLiftDown(bool value)
        {
            SetSpsVariable(SPS_SET_LIFT_LINKS_RUNTER, value);
        }

        public void MoveRightLiftUp(bool value)
        {
            SetSpsVariable(SPS_SET_LIFT_RECHTS_HOCH, value);
        }

        public void MoveRightLiftWaitingPosition(bool value)
        {
            SetSpsVariable(SPS_SET_LIFT_RECHTS_WARTE_POS, value);
        }

        public void MoveRightLiftPickupPosition(bool value)
        {
            SetSpsVariable(SPS_SET_LIFT_RECHTS_ABHOL_POS, value);
        }

        public void MoveRightLiftDown(bool value)
        {
            SetSpsVariable(SPS_SET_LIFT_RECHTS_RUNTER, value);
        }

        public void Shutdown()
        {
            // nothing to do
        }

        public void Reboot()
        {
            WSensor?.Reboot();
        }

        protected virtual void OnStatusChanged(EventArgs e)
        {
            StatusChanged?.Invoke(this, e);
        }

        #region Lighting

        public LightingProfile[] GetTireCameraLightingProfiles()
        {
            // Profiles are loaded once and then cached. A null result is cached as an empty array,
            // so loading is not tried again.
            return lightingProfiles ??= tireCameraHelper.LoadLightingProfiles() ?? Array.Empty<LightingProfile>();
        }

        public LightingProfile[] GetDefaultTireCameraLightingProfiles()
        {
            return defaultProfiles;
        }

        public void SetTireCameraLightingProfiles(IEnumerable<LightingProfile> lightingProfiles)
        {
            tireCameraHelper.SetLightingProfiles(lightingProfiles);
        }

        public async Task<bool> TryLoadLightProfileAsync(string profile)
        {
            return await Task.Run(() => TryLoadLightProfile(profile));
        }

        public bool TryLoadLightProfile(string profile)
        {
            return TireCameraLightingDeviceHelper.TryLoadLightProfile(this, profile);
        }
        #endregion
    }
}
