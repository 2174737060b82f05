/*
 * Holds the state, events and properties of a single GUI-side coordinator that sits between the
 * forms and a core `controller`, a license controller, the Milanix API and the stored application
 * settings. Callers reach the one object through the lazily created `Instance`. Many properties
 * read and write `Settings.Default` directly, and others forward to `controller`,
 * `licenseController`, `asaApi` or `MandatoryFieldHandler`. Setters usually change their value
 * first and then raise a matching event, so a handler already sees the new state. Assigning
 * `MainForm` ties the form's events and the barcode reader to the current window.
 */
using FirewallPermission;
using LANNELIO;
using LANNELIO.Database;
using LANNELIO.Devices;
using LANNELIO.Print;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.Loader;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Web;
using System.Windows;
using System.Windows.Forms;
using Tirescan;
using Tirescan.Milanix;
using Tirescan.Barcode;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Extension;
using Tirescan.Forms;
using Tirescan.Gui.Properties;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;
using AsaApi = Tirescan.Milanix.MilanixApi;
using Control = System.Windows.Forms.Control;
using Window = System.Windows.Window;

namespace Tirescan.Gui
{
    public sealed partial class GuiController : INotifyPropertyChanged, IDisposable
    {
        #region Constants


        /// <summary>
        /// Numeric ids of five visual inspection kinds. Each has a string counterpart below whose
        /// name adds INTERNAL.
        /// </summary>
        private const int
            VISUAL_INSPECTION_DAMAGED_ID = 3,
            VISUAL_INSPECTION_FOREIGN_BODY_ID = 5,
            VISUAL_INSPECTION_HEEL_AND_TOE_ID = 7,
            VISUAL_INSPECTION_AGE_ID = 9,
            VISUAL_INSPECTION_RIM_DAMAGED_ID = 11;


        /// <summary>
        /// String ids that pair with the numeric ids above, matched by constant name.
        /// </summary>
        public const string
            VISUAL_INSPECTION_DAMAGED_INTERNAL_ID = "TIRE_DAMAGED",
            VISUAL_INSPECTION_FOREIGN_BODY_INTERNAL_ID = "TIRE_FOREIGN_BODY",
            VISUAL_INSPECTION_HEEL_AND_TOE_INTERNAL_ID = "TIRE_HEEL_AND_TOE",
            VISUAL_INSPECTION_AGE_INTERNAL_ID = "TIRE_AGE",
            VISUAL_INSPECTION_RIM_DAMAGED_INTERNAL_ID = "RIM_DAMAGED";

        /// <summary>
        /// The element names that TireBox.HighlightElement and TireInfoControl.HighlightElement compare with.
        /// </summary>
        public const string
           GUI_ELEMENT_TIRE_VIEW = "TireVíew",
           GUI_ELEMENT_TIRE_DATA_VIEW = "TireDataVíew",
           GUI_ELEMENT_TIRE_TREAD_DEPH_VIEW = nameof(TreadDepthView),
           GUI_ELEMENT_TIRE_SIZE_FIELD = "TireSizeField",
           GUI_ELEMENT_TIRE_MODEL_FIELD = "TireModelField",
           GUI_ELEMENT_TIRE_MANUFACTURER_FIELD = "TireManufacturerField",
           GUI_ELEMENT_TIRE_SEASON_FIELD = "TireSeasonField";
        #endregion
        #region Fields
        /// <summary>
        /// Creates the singleton on first read by calling CreateInstance. The getter then returns
        /// whatever `_instance` holds after that call.
        /// </summary>
        internal static GuiController Instance
        {
            get
            {
                if (_instance == null)
                    CreateInstance();
                return _instance;
            }
            // Private, so only this class can replace the singleton that `Instance` hands out.
            private set
            {
                _instance = value;
            }
        }

        /// <summary>
        /// Read once when the object is constructed, so it keeps the id of the process that created
        /// the controller.
        /// </summary>
        public int ProcessId { get; }  = System.Diagnostics.Process.GetCurrentProcess().Id;

        public bool ServicesStarted { get; private set; } = false;
        /// <summary>
        /// Without a main form this reports false, so callers run their work directly on the
        /// current thread.
        /// </summary>
        public bool InvokeRequired 
        { 
            get
            {
                if (MainForm == null)
                    return false;
                return MainForm.InvokeRequired;
            }
        }
        public bool ShowControlBar { get; set; } = true;
        /// <summary>
        /// One Font object is created per controller and shared by every reader of this property.
        /// </summary>
        public Font DefaultInputFieldFont { get; set; } = new Font("Segoe UI", 12);

        /// <summary>
        /// Core controller behind IsMeasuring, IsProjectFinished, CurrentMeasureType,
        /// ExportVersion, ShownDecimalPlaces and DeviceAutoConnectList. These read it without a
        /// null check, so it must be assigned before any of them is used.
        /// </summary>
        private Controller controller;
        /// <summary>
        /// Built when the field is initialized, with a "licenses" folder under the program data
        /// path and a one-element id array. Every license property below forwards to it.
        /// </summary>
        private readonly LicenseController licenseController = new LicenseController(ApplicationPaths.GetProgramDataPath(false, true) + "licenses", new[] { 1001 });
        private bool isDisposed = false;
        private bool emergencyStopMsgOpen = false;
        private bool isBusy = false;
        private static GuiController _instance;
        private WebApi webApi;
        private AsaApi asaApi;
        /// <summary>
        /// Backing field of MainForm. Always assign it through that property so handlers and the
        /// barcode reader are rewired.
        /// </summary>
        private MainForm mainForm = null;

        /// <summary>
        /// Holds the sets of mandatory custom project and tire fields that
        /// MandatoryCustomProjectFields and MandatoryCustomTireFields expose.
        /// </summary>
        private MandatoryFieldHandler MandatoryFieldHandler { get; set; } = new MandatoryFieldHandler();

        private bool hideUpdatePopup = false;
        private bool _isViewerMode = false;
        private VisualInspectionDefinition[] _visualInspectionDefinitions;
        private Dictionary<Type, Type> devicePagesAssignment = new Dictionary<Type, Type>();
        /// <summary>
        /// Internal measuring flag. IsMeasuring ORs it with the core controller's own flag.
        /// </summary>
        private bool _isMeasuringIntern = false;
        private MeasurementProcess _lastMeasurement;
        private QrConverterDllLoader qrConverter;
        /// <summary>
        /// Cached exporter. The ExportVersion setter sets it back to null. While it exists, the
        /// ExportFtp setter also hands it the new FTP server.
        /// </summary>
        private TsProjectExporter projectExporter;

        /// <summary>
        /// Export progress that IsProjectFinished checks when auto export is enabled. While it is
        /// null, a project never counts as finished in that mode.
        /// </summary>
        private ExportInfo autoExportInfo;
        private bool autoExportInitiated;

        /// <summary>
        /// Backing field of ExportFtp. Assign it through the property so the exporter and the
        /// autocomplete handler get the same connection.
        /// </summary>
        private LANNELIO.Database.FtpBase _exportFtp;

        private PostProcessingFileManager postProcessingManager = new PostProcessingFileManager();

        private TireAutocompleteSourceHandler autocompleteListHandler = new TireAutocompleteSourceHandler();

        private CultureInfo invariantCulture = CultureInfo.InvariantCulture;

        private Task milanixConnectingTask;
        private bool stopMilanix = false;
        private bool disableMilanixOrderPrompt = false;

        private List<CyneRa.PelleRio.Interfaces.IAwnSend> milanixRequestedList = new List<CyneRa.PelleRio.Interfaces.IAwnSend>();

        private List<VALMETIX.Order> orders = new List<VALMETIX.Order>();

        private VALMETIX.TireScanMobileInterface tireScanMobileInterface;

        /// <summary>
        /// The current order. IsOrderActive is true exactly while this is non-null.
        /// </summary>
        private VALMETIX.Order activeOrder;
   
        /// <summary>
        /// Its Scanned event is subscribed in the constructor. Reading starts and ends as MainForm
        /// is assigned, with the form passed to BeginRead.
        /// </summary>
        private BarcodeReader barcodeReader = new BarcodeReader();

        /// <summary>
        /// Guards the one-time parse of the stored auto-connect list in DeviceAutoConnectList.
        /// </summary>
        private bool _autoConnectListInitialized = false;
        private bool startButtonTooEarlyReleased = false;
        private System.Timers.Timer licenseCheckTimer;
        private CancellationTokenSource licenseCheckTimerCancellation = new CancellationTokenSource();

        /// <summary>
        /// Separate lock objects, one for each area of shared state named in them, so work in one
        /// area does not block another.
        /// </summary>
        private object startButtonLock = new object();
        private object errorMsgLock = new object();
        private object apiCmdLock = new object();
        private object asaOrderRequestLock = new object();
        private object orderLock = new object();
        private object barcodeReaderLock = new object();
        private object extensionsLock = new object();
        private object handleOcrResultLock = new object();

        /// <summary>
        /// Backing field of ServiceMode. AdminMode also changes it through that property.
        /// </summary>
        bool _serviceMode = false;

        bool _adminMode = false;

        #endregion
        #region Events

        /// <summary>
        /// Raised by the VisualInspectionDefinitions setter after the new array is stored and
        /// before it is saved.
        /// </summary>
        public event EventHandler VisualInspectionListChanged;
        public event EventHandler OrderListChanged;
        public event EventHandler PostProcessingListChanged;
        public event EventHandler PostProcessingCurrentFileChanged;
        public event MapEventHandler TireRatingChanged;
        public event EventHandler ExportStatusChanged;
        public event EventHandler PostProcessingEnabledChanged;
        public event EventHandler AppCustomerLogoChanged;
        public event EventHandler MilanixOrderChanged;
        public event EventHandler MilanixConnectionChanged;
        public event EventHandler MilanixWorkerChanged;
        public event EventHandler ServiceModeChanged;
        public event EventHandler LicenseChanged;
        public event EventHandler MainFormShown;
        public event EventHandler MainFormResizeBegin;
        public event EventHandler MainFormResizeEnd;
        public event QrCodeScannedEventHandler QrCodeScanned;
        public event EventHandler TireAutocompleteListChanged;
        public event EventHandler AutocompleteSourcesChanged;


        /// <summary>
        /// Raised through RaisePropertyChanged, for example for LastMeasurement, ServiceMode and
        /// AdminMode.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler LastMeasurementObjectChanged;
        public event EventHandler OpenDialogsChanged;
        public event EventHandler SettingsChanged;
        /// <summary>
        /// Static, so code can subscribe to settings changes without holding the controller
        /// instance.
        /// </summary>
        public static event PropertyChangedEventHandler SettingsPropertyChanged;
        public event EventHandler MandatoryInputsChanged;
        public event EventHandler AppUpdateAvailableChanged;

        public event StartButtonPressedEventHandler StartButtonPressed;
        public event StartButtonReleasedEventHandler StartButtonReleased;

        public event InputMismatchEventHandler InputFieldPlausibilityChanged;

        #endregion

        #region Properties
        /// <summary>
        /// Each read builds a new array from settingsList, so callers cannot change the underlying
        /// list through it.
        /// </summary>
        public static ApplicationSettingsBase[] SettingsList { get  { return settingsList.ToArray(); } }

        /// <summary>
        /// Assigning a form first detaches the Shown and resize handlers and ends barcode reading
        /// on the previous form. Without that step the old window would keep feeding events.
        /// Assigning the same form again therefore does not double-subscribe. UpdateDesign and
        /// UpdateFullWindowMode run on every assignment, including null.
        /// </summary>
        public MainForm MainForm
        {
            get { return mainForm; }
            set
            {
                if (mainForm != null)
                {
                    mainForm.Shown -= MainForm_Shown;
                    mainForm.ResizeBegin -= MainForm_ResizeBegin;
                    mainForm.ResizeEnd -= MainForm_ResizeEnd;

                    barcodeReader.EndRead();
                }

                mainForm = value;

                if (value != null)
                {
                    value.Shown += MainForm_Shown;
                    value.ResizeBegin += MainForm_ResizeBegin;
                    value.ResizeEnd += MainForm_ResizeEnd;

                    barcodeReader.BeginRead(value);
                }

                UpdateDesign(false);
                UpdateFullWindowMode(true);
            }
        }

        /// <summary>
        /// True only when a linked device exists, reports itself stationary, and viewer mode is
        /// off.
        /// </summary>
        public bool IsStationarySystem
        {
            get
            {
                var device = GetLinkedDevice();
                return device != null && device.IsStationaryDevice && !IsViewerMode;
            }
        }
        public List<Form> OpenForms { get; } = new List<Form>();
        // Typed object so the class loads where WPF is missing (Mono); the entries are WPF windows.
        public List<object> OpenWindows { get; } = new List<object>();

        /// <summary>
        /// UpdateDesign(true) runs only when the value actually changes. Viewer mode also turns off
        /// AutoExportEnabled and stops IsFullWindow from saving its setting.
        /// </summary>
        public bool IsViewerMode
        {
            get { return _isViewerMode; }
            set
            {
                if (value != IsViewerMode)
                {
                    _isViewerMode = value;
                    UpdateDesign(true);
                }
            }
        }

        public MenuStrip MainMenuStrip { get; set; }

        /// <summary>
        /// Without a main form, reads return the default cursor and writes are ignored.
        /// </summary>
        public Cursor Cursor
        {
            get
            {
                if (MainForm == null)
                    return Cursors.Default;
                return MainForm.Cursor;
            }
            set
            {
                if (MainForm != null)
                {
                    MainForm.Cursor = value;
                }
            }
        }

        /// <summary>
        /// Wird eine neue Liste gesetzt, wird der entsprechender Event gesendet
        /// </summary>
        public VisualInspectionDefinition[] VisualInspectionDefinitions
        {
            get
            {
                return _visualInspectionDefinitions;
            }
            set
            {
                // There is no equality check. Every assignment, even of the same array or of null,
                // raises the event and saves the definitions.
                _visualInspectionDefinitions = value;

                VisualInspectionListChanged?.Invoke(this, EventArgs.Empty);
                SaveVisualInspections();
            }
        }

        public bool IsMeasuring => controller.IsMeasurementActive || _isMeasuringIntern;

        /// <summary>
        /// With auto export on, a project is finished only when export info exists and reports
        /// finished. With it off, a project is finished when the controller has no unsaved changes.
        /// For example, auto export on with autoExportInfo still null gives false.
        /// </summary>
        public bool IsProjectFinished =>
            (AutoExportEnabled && autoExportInfo != null && autoExportInfo.IsFinished())
            ||
            (!AutoExportEnabled && !controller.HasUnsavedChanges());

        /// <summary>
        /// A project that is untouched counts as done, unless it was loaded from post processing.
        /// Such a project must still reach IsProjectFinished.
        /// </summary>
        public bool IsProjectFinishedOrUntouched => (controller.IsProjectUntouched && !IsProjectFromPostProcessing) || IsProjectFinished;

        public bool IsProjectCompleted => controller.IsProjectCompleted();

        /// <summary>
        /// True while a post-processing file is current, as returned by
        /// GetCurrentPostProcessingFile.
        /// </summary>
        public bool IsProjectFromPostProcessing => GetCurrentPostProcessingFile() != null;

        public MeasurementProcess LastMeasurement
        {
            get { return _lastMeasurement; }
            // Raises PropertyChanged and then LastMeasurementObjectChanged on every assignment,
            // including null.
            private set
            {
                _lastMeasurement = value;
                RaisePropertyChanged(nameof(LastMeasurement));
                LastMeasurementObjectChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public EMeasureType CurrentMeasureType
        {
            get
            {
                // The stored setting is an int cast to the enum. If the controller does not
                // support that type, the first supported type is returned instead. With no
                // supported types, FirstOrDefault yields the enum's zero value.
                var measureType = (EMeasureType)Settings.Default.CurrentMeasureType;
                if (!controller.GetSupportedMeasureTypes().Contains(measureType))
                    measureType = controller.GetSupportedMeasureTypes().FirstOrDefault();
                return measureType;
            }
            set
            {
                // The comparison is against the raw stored int, not the getter's fallback. So
                // setting the fallback type while an unsupported value is stored still counts as a
                // change. On a change, LastMeasurement is cleared, which raises its notifications.
                if ((int)value != Settings.Default.CurrentMeasureType)
                {
                    Settings.Default.CurrentMeasureType = (int)value;
                    LastMeasurement = null;
                }
            }
        }

        public StartButtonBehavior StartButtonBehavior
        {
            get
            {
                // A stored number that is not a defined member, such as an old or hand-edited
                // value, reads as None. The setter stores any value unchecked.
                if (!Enum.IsDefined(typeof(StartButtonBehavior), Settings.Default.StartButtonBehaviorType))
                    return StartButtonBehavior.None;
                return (StartButtonBehavior)Settings.Default.StartButtonBehaviorType;
            }
            set
            {
                Settings.Default.StartButtonBehaviorType = (int)value;
            }
        }

        /// <summary>
        /// Viewer mode always disables auto export, whatever the setting says.
        /// </summary>
        public bool AutoExportEnabled => Settings.Default.AutoExport && !IsViewerMode;
        public bool ExportAfterAllMeasured { get; set; }
        public Version ExportVersion 
        { 
            get
            {
                return controller.ExportVersion;
            }
            set
            {
                // Drops the cached exporter after changing the controller's export version.
                controller.ExportVersion = value;
                projectExporter = null;
            }
        }

        public bool PostProcessingEnabled => Settings.Default.PostProcessingEnabled;

        /// <summary>
        /// Environment variables in the configured path are expanded, and the result goes through
        /// ApplicationPaths.AddDirSlash so file names can be appended directly. The two properties
        /// below do the same.
        /// </summary>
        public string AutoExportDefaultDirectory => ApplicationPaths.AddDirSlash(Environment.ExpandEnvironmentVariables(Settings.Default.DefaultExportPath));

        public string AutoExportDefaultTempDirectory => ApplicationPaths.AddDirSlash(Environment.ExpandEnvironmentVariables(Settings.Default.AutoExportTempDirectory));

        public string PostProcessingPath => ApplicationPaths.AddDirSlash(Environment.ExpandEnvironmentVariables(Settings.Default.PostProcessingPath));

        LANNELIO.Database.FtpBase ExportFtp { 
            get 
            { 
                return _exportFtp;
            }
            // The autocomplete handler always gets the new connection. The exporter gets it only
            // if one is cached right now.
            set 
            {
                _exportFtp = value;
                if (projectExporter != null)
                    projectExporter.FtpServer = value;

                autocompleteListHandler.FtpConnection = value;
            }
        }

        /// <summary>
        /// The attribute tells the compiler that FixedDevice is non-null whenever this returns
        /// true.
        /// </summary>
        [MemberNotNullWhen(true, nameof(FixedDevice))]
        public bool HasFixedDevice => FixedDevice != null;
        public Device FixedDevice { get; private set; } = null;
        public Type FixedProjectType { get; private set; } = null;

        public AutoConnectDevice[] DeviceAutoConnectList
        {
            get
            {
                // The stored list is parsed on the first read only. Later reads return the
                // controller's list directly.
                if (!_autoConnectListInitialized)
                {
                    var upgradeNecessary = false;
                    var list = new List<AutoConnectDevice>();

                    var settings = Settings.Default.DeviceAutoConnectList?.Cast<String>().ToArray();

                    if (settings != null)
                    {
                        foreach (var s in settings)
                        {
                            // The current stored format is "serial;isStationary;deviceType".
                            // Entries with at least three fields are read directly. bool.Parse
                            // accepts "True"/"False" as written by the setter, and any other text
                            // throws.
                            var vals = s.Split(';');

                            if (vals.Length >= 3)
                            {
                                list.Add(new AutoConnectDevice(vals[0], vals[2], bool.Parse(vals[1])));
                            }
                            else
                            {
                                // Entries with fewer fields use an older format and mark the list
                                // for rewriting. The device type is inferred from the third
                                // character of the lowercased serial, and only when the serial is
                                // longer than three characters. For example, "ABx123;False" gives
                                // type STP and stationary false. "ABq123" gives a null type and
                                // stationary true.
                                if (vals.Length != 0)
                                {
                                    upgradeNecessary = true;
                                    string? deviceType = null;
                                    var deviceName = vals[0];
                                    if (!string.IsNullOrEmpty(deviceName) && deviceName.Length > 3)
                                    {
                                        switch (deviceName.ToLower()[2])
                                        {
                                            case 'x': deviceType = "STP"; break;
                                            case 'y': deviceType = "TSS"; break;
                                            case 'h': deviceType = "HDP"; break;
                                        }
                                    }

                                    if (vals.Length == 2)
                                        list.Add(new AutoConnectDevice(vals[0], deviceType, bool.Parse(vals[1])));
                                    else if (vals.Length == 1)
                                        list.Add(new AutoConnectDevice(vals[0], deviceType, true));
                                }
                            }
                        }
                    }

                    // If any old-format entry was found, the private setter writes the whole list
                    // back in the three-field format and saves it before handing it to the
                    // controller. If parsing throws, the flag stays false and the next read tries
                    // again.
                    if (upgradeNecessary)
                    {
                        DeviceAutoConnectList = list.ToArray();
                    }
                    else
                    {
                        controller.DeviceAutoConnectList = list.ToArray();
                    }
                    _autoConnectListInitialized = true;
                }

                return controller.DeviceAutoConnectList;
            }
            [param: AllowNull]
            private set
            {
                // A null value stores an empty collection but passes null to the controller. Each
                // entry is written as serial, stationary flag, and type separated by ';', which
                // the getter reads back.
                var list = new System.Collections.Specialized.StringCollection();
                if (value != null)
                {
                    foreach (var device in value)
                        list.Add($"{device.SerialNumber};{device.IsStationaryDevice};{device.DeviceType}");
                }
                Settings.Default.DeviceAutoConnectList = list;
                SaveSetting(Settings.Default, true);
                controller.DeviceAutoConnectList = value;
            }
        }
        /// <summary>
        /// Stored as a JSON string. An empty setting gives null. A value that fails to deserialize
        /// is logged and also gives null rather than throwing. Assigning null clears the setting.
        /// </summary>
        public LinkedDeviceInfo? LastConnectedDeviceInfo
        {
            get
            {
                try
                {
                    if (string.IsNullOrEmpty(Settings.Default.LastDeviceInfo))
                        return null;

                    return System.Text.Json.JsonSerializer.Deserialize<LinkedDeviceInfo>(Settings.Default.LastDeviceInfo);
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, "Failed to deserialize LastConnectedDevice");
                    return null;
                }
            }
            set
            {
                if(value == null)
                    Settings.Default.LastDeviceInfo = null;
                else
                    Settings.Default.LastDeviceInfo = System.Text.Json.JsonSerializer.Serialize(value);
            }
        }

        /// <summary>
        /// Both connection checks return false while the API object has not been created.
        /// </summary>
        public bool IsWebApiRunning => webApi != null && webApi.IsRunning;

        public bool IsMilanixApiConnected => asaApi != null && asaApi.IsConnected;

        public bool IsMilanixApiConnecting { get; private set; } = false;

        /// <summary>
        /// Null unless the Milanix API exists and reports an active order.
        /// </summary>
        public CyneRa.PelleRio.Interfaces.IAwnSend MilanixCurrentOrder => asaApi != null && asaApi.OrderActive ? asaApi.SelectedOrder : null;

        /// <summary>
        /// Both accessors use asaApi directly, so they need the Milanix API to have been
        /// created.
        /// </summary>
        public bool MilanixShowAllOrders
        {
            get
            {
                return asaApi.ShowAllOrders;
            }
            set
            {
                asaApi.ShowAllOrders = value;
            }
        }

        public bool IsOrderActive => activeOrder != null;

        public bool ServiceMode
        {
            get
            {
                return _serviceMode;
            }
            private set
            {
                // On an actual change, debug output becomes enabled if either the debug setting or
                // service mode is on. Then the Valmetix server and OCR token are refreshed, and
                // ServiceModeChanged and PropertyChanged are raised, in that order.
                if(value != _serviceMode)
                {
                    _serviceMode = value;
                    Controller.DebugEnabled = Properties.Settings.Default.DebugOutputEnabled || ServiceMode;
                    UpdateValmetixServerAsync();
                    UpdateOcrToken();
                    ServiceModeChanged?.Invoke(this, EventArgs.Empty);
                    RaisePropertyChanged("ServiceMode");
                }
            }
        }

        public bool AdminMode 
        { 
            get 
            { 
                return _adminMode; 
            }
            private set
            {
                // The admin flag is stored before ServiceMode is set, so service-mode handlers
                // already see the new AdminMode. Turning admin mode off also turns service mode
                // off.
                if(value != AdminMode)
                {
                    _adminMode = value;
                    ServiceMode = value;
                    RaisePropertyChanged("AdminMode");
                }
            }
        }

        /// <summary>
        /// An operator counts as defined when an encrypted password is stored.
        /// </summary>
        public bool IsOperatorDefined => !string.IsNullOrEmpty(Settings.Default.AppPasswordEncrypted);

        public bool IsLicenseValid => licenseController.IsLicenseValid;

        public bool IsLicenseValidOrUnchecked => licenseController.IsLicenseValidOrUnchecked;

        public bool IsLicenseAvailable => licenseController.IsLicenseAvailable;

        public bool IsLicenseChecking => licenseController.IsLicenseChecking;

        public bool IsFailCheckExceeded => licenseController.IsFailCheckExceeded;

        /// <summary>
        /// Each module flag asks IsModuleLicensed for its own module id.
        /// </summary>
        public bool StandardModuleLicensed => IsModuleLicensed(ESoftwareModuleId.TS_Standard);

        public bool ExtendedModuleLicensed => IsModuleLicensed(ESoftwareModuleId.TS_Extended);

        public bool MobileModuleLicensed => IsModuleLicensed(ESoftwareModuleId.TS_Mobile);

        public bool TbrModuleLicensed => IsModuleLicensed(ESoftwareModuleId.TS_Tbr);

        public bool OcrModuleLicensed => IsModuleLicensed(ESoftwareModuleId.TS_Ocr);

        public bool AnalyseModuleLicensed => IsModuleLicensed(ESoftwareModuleId.TS_Analyse);

        internal bool UseTestLicenseDb
        {
            get { return licenseController.UseTestDb; }
            set
            {
                // Switching to the test license database needs AdminMode and throws otherwise.
                // Switching back is always allowed.
                if (value && !AdminMode)
                {
                    throw new InvalidOperationException("Switch to Test DB not permitted.");
                }
                licenseController.UseTestDb = value;
            }
        }

        public int ShownDecimalPlaces
        {
            get
            {
                return controller.ShownDecimalPlaces;
            }
            set
            {
                controller.ShownDecimalPlaces = value;
            }
        }

        public string HeaderText
        {
            get { return Settings.Default.ApplicationTitle; }
            set
            {
                // A null title is stored as an empty string. The setting is written only when the
                // value differs from the current one.
                if (value != HeaderText)
                {
                    var settings = Properties.Settings.Default;
                    settings.ApplicationTitle = value == null ? "" : value;
                }
            }
        }

        public static string CustomerLogoPath => ApplicationPaths.GetAppDataPath(false) + "AppCustomerLogo";

        public bool QrIsAlwaysFormatted
        {
            // Only QrCodeUseType 1 reads as true, and any other stored number reads as false. The
            // setter writes 1 or 0.
            get { return Settings.Default.QrCodeUseType == 1; }
            set { Settings.Default.QrCodeUseType = value ? 1 : 0; }
        }

        public bool IsCustomQrConverterLoaded => qrConverter != null;

        /// <summary>
        /// "QR-Code" folder under the program path, ending with a directory separator so the DLL
        /// name can be appended.
        /// </summary>
        public static string CustomQrConverterDirectory => Path.Combine(ApplicationPaths.GetProgramPath(), "QR-Code") + Path.DirectorySeparatorChar;

        public static string CustomQrConverterLocation => CustomQrConverterDirectory + "CustomQrCodeConverter.dll";

        internal CustomerExtensionExecuter CustomerExtension { get; private set; }

        public bool IsCustomerExtensionLoaded => CustomerExtension != null;

        public static string ExtensionsDirectory => Path.Combine(ApplicationPaths.GetProgramPath(), "Extensions") + Path.DirectorySeparatorChar;

        public static Version TireScanVersion { get => typeof(GuiController).Assembly.GetName().Version; }
        public static string TireScanInformationalVersion { 
            get 
            {
                // Null when the assembly carries no informational version attribute.
                var infoVerAttribute = typeof(GuiController).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>();
                return infoVerAttribute?.InformationalVersion;
            } 
        }

        public static Version TireScanApiVersion { get => TireScanApi.TireScanApiVersion; }

        /// <summary>
        /// True once VersionBeforeUpgrade has been set to a version.
        /// </summary>
        public bool VersionUpgraded => VersionBeforeUpgrade != null;
        /// <summary>
        /// Returns the TireScan version that was used before the upgrade.
        /// Is null, if no upgrade.
        /// </summary>
        [MemberNotNullWhen(true, nameof(VersionUpgraded))]
        public Version VersionBeforeUpgrade { [MemberNotNullWhen(true, nameof(VersionUpgraded))] get; [MemberNotNullWhen(true, nameof(VersionUpgraded))] set; } = null ;

        public HashSet<string> MandatoryCustomProjectFields { get => MandatoryFieldHandler.MandatoryCustomProjectFields;
            set
            {
                // Only replacing the whole set raises MandatoryInputsChanged. Adding to or
                // removing from the returned set in place does not. The same holds for the tire
                // fields below.
                MandatoryFieldHandler.MandatoryCustomProjectFields = value;
                MandatoryInputsChanged?.Invoke(this, EventArgs.Empty);
            } 
        }

        public HashSet<string> MandatoryCustomTireFields { get => MandatoryFieldHandler.MandatoryCustomTireFields;
            set
            {
                MandatoryFieldHandler.MandatoryCustomTireFields = value;
                MandatoryInputsChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private InputPlausibilityResult inputFieldsPlausibility = null;
        public InputPlausibilityResult InputFieldsPlausibility 
        { 
            get => inputFieldsPlausibility; 
            set 
            {
                // Every assignment, including null or an unchanged result, raises
                // InputFieldPlausibilityChanged with the value.
                inputFieldsPlausibility = value;
                InputFieldPlausibilityChanged?.Invoke(this, new InputPlausibilityEventArgs(value));
            }
        }

        /// <summary>
        /// Null results count as plausible. Only a result whose HasMismatches is true makes this
        /// false.
        /// </summary>
        public bool IsInputFieldsPlausible => InputFieldsPlausibility?.HasMismatches != true;

        /// <summary>
        /// Returns 0 while mixed-setup info is disabled. Otherwise each enabled criterion adds its
        /// flag. For example, tire sizes and seasons enabled give ByTireSize | BySeason.
        /// </summary>
        public Tirescan.Data.EMixedTireSetupDetermination MixedTireSetupDetermination =>
            (Settings.Default.EnableMixedTireSetupInfo?
                ((Settings.Default.MixedTireSetupByTireSizes ? Tirescan.Data.EMixedTireSetupDetermination.ByTireSize : 0)
                | (Settings.Default.MixedTireSetupByTreadWidth ? Tirescan.Data.EMixedTireSetupDetermination.ByTreadWidth : 0)
                | (Settings.Default.MixedTireSetupBySeasons ? Tirescan.Data.EMixedTireSetupDetermination.BySeason : 0)
                | (Settings.Default.MixedTireSetupByTireModels ? Tirescan.Data.EMixedTireSetupDetermination.ByTireModel : 0))
                : 0);

        public float MixedTireSetupTreadWidthDeviation => Settings.Default.MixedTireSetupTreadWidthDeviation;

        public bool IsFirewallOn => Firewall.IsFirewallOn();

        public CultureInfo DisplayLanguage => Controller.DisplayLanguage;

        public CultureInfo OutputLanguage => Controller.OutputLanguage;

        public bool IsFullWindow
        {
            get { return Settings.Default.FullSizeMode; }
            set
            {
                // In viewer mode the setting is left unchanged, but UpdateFullWindowMode still
                // runs.
                if (!IsViewerMode)
                {
                    Settings.Default.FullSizeMode = value;
                }
                UpdateFullWindowMode(true);
            }
        }

        public LANNELIO.TranslationTableHandler TranslationTableHandler { get; } = LANNELIO.TranslationTableHandler.Default;

        public CustomPropertyCollection ProjectCustomPropertyFields { get; } = new CustomPropertyCollection();
        public CustomPropertyCollection TireCustomPropertyFields { get; } = new CustomPropertyCollection();

        public bool Shutdowning { get; set; } = false;
        public bool Rebooting { get; set; } = false;
        public bool ShowEmergencyPushedPrompt { get; set; }  = true;
        public bool AnyTireAutocompleteSourceAvailable => autocompleteListHandler.AnyTireAutocompleteSourceAvailable;

        public int OcrMinPlausibility => Settings.Default.OcrMinPlausibility;

        /// <summary>
        /// Auto OCR needs both the setting and an OCR module license.
        /// </summary>
        public bool AutoOcrEnabled => Settings.Default.EnableAutoOcr && OcrModuleLicensed;

        public AutoOcrCaptureMode AutoOcrMode
        {
            get 
            {
                // The result of TryParseIfDefined is ignored. The getter returns whatever that
                // call leaves in its out value, including when the stored number is not a defined
                // member.
                EnumExtensions.TryParseIfDefined<AutoOcrCaptureMode>(Settings.Default.AutoOcrCaptureMode, out var mode);
                return mode;
            }
            set
            {
                Settings.Default.AutoOcrCaptureMode = (int)value;
            }
        }

        public VerificationUserLevel OcrVerificationUserLevel 
        { 
            get
            { 
                // The stored int is cast directly, without checking that it is a defined level.
                return (VerificationUserLevel)Settings.Default.OcrVerificationLevel; 
            }
        }

        public string MachineName => Environment.MachineName;

        /// <summary>
        /// Static, so IsSoftwareUpdateInPreparing is true whenever any updater has been assigned.
        /// </summary>
        internal static LANNELIO.SoftwareUpdater SoftwareUpdater { get; private set; } = null;
        internal LANNELIO.Database.UpdateInfo AppUpdateInfo 
        { 
            get => appUpdateInfo; 
            // Raises AppUpdateAvailableChanged on every assignment. A null value makes
            // IsAppUpdateAvailable false.
            private set 
            { 
                appUpdateInfo = value;
                AppUpdateAvailableChanged?.Invoke(this, EventArgs.Empty);
            } 
        }
        internal bool IsAppUpdateAvailable => AppUpdateInfo != null;

        private LANNELIO.Database.UpdateInfo appUpdateInfo;
        private bool firewallRuleAvailable = false;

        public static bool IsSoftwareUpdateInPreparing => SoftwareUpdater != null;
        public static string SoftwareUpdateDirectory => Path.Combine(ApplicationPaths.GetProgramDataPath(false, true), "UpdateTemp");

        /// <summary>
        /// Joins the program path and the configured remote tool path with a backslash.
        /// </summary>
        public static string TeamViewerPath => ApplicationPaths.GetProgramPath() + "\\" + Settings.Default.RemoteToolPath;

        public bool AutoCropWheelInTireImage => Settings.Default.CropWheelInImage;

        public bool AutoBlurWheelBackgroundInImage => Settings.Default.BlurWheelBackgroundInImage;
        #endregion

        #region Methods

        /// <summary>
        /// Private, so the only instance comes from CreateInstance.
        /// Controller.OutputLanguageChanged is a static event, so it keeps a reference to this
        /// instance until the handler is removed.
        /// </summary>
        private GuiController()
        {
            barcodeReader.Scanned += BarcodeReader_Scanned;
            licenseController.LicenseChanged += OnLicenseController_LicenseChanged;
            Controller.OutputLanguageChanged += OnOutputLanguageChanged;
        }

        /// <summary>
        /// The finalizer calls the same Dispose used for explicit disposal.
        /// </summary>
        ~GuiController()
        {
            Dispose();
        }

        #endregion
    }
}
