/*
 * Holds the application-wide state behind the UI as one lazily created instance. That state is the
 * open project and its selected map, the known devices and running measurements, the printout and
 * protocol options, webcam choices, analysis and rating defaults, and the display and output
 * languages. Assigning Project detaches every handler from the old project and its maps, attaches
 * them to the new one, and raises ProjectChanging before and ProjectChanged after. Many options
 * pass straight through to application settings or to the print protocol object. Logging is set up
 * on first use, either by the constructor or by any static Log call. Dispose disconnects the
 * devices and stops listening for them before it releases the cameras and the tire finder.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using LANNELIO;
using LANNELIO.Algorithms;
using LANNELIO.Database;
using LANNELIO.Devices;
using LANNELIO.Print.V2;
using Microsoft.Win32;
using Tirescan.Data;
using Tirescan.Ocr;

namespace Tirescan.Core
{
	public sealed partial class Controller : IDisposable
	{
		/// <summary>
		/// File extensions of the application's file types, each including its leading dot.
		/// </summary>
		public const string GUF_EXTENSION = ".tisc";
		public const string GUF_COMPRESSED_EXTENSION = ".tiscz";
		public const string STL_EXTENSION = ".stl";
		public const string RAW_EXTENSION = ".csv";

		#region Singleton
		/// <summary>
		/// Created on the first read of Instance. The constructor is private, so Instance is the
		/// only way to get a Controller.
		/// </summary>
		private static Controller _instance = null;
		public static Controller Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new Controller();
				}
				return _instance;
			}
		}
		/// <summary>
		/// Lets callers test for an existing instance without triggering the constructor, which
		/// sets up logging, the device listener and OCR paths.
		/// </summary>
		public static bool IsInitialized { get => _instance != null; }
		#endregion

		#region Events for UI
		/// <summary>
		/// Subscribers to these instance events stay attached when the project changes. The
		/// project's own events are the ones the Project setter detaches and reattaches.
		/// </summary>
		public event ProjectChangingEventHandler ProjectChanging;
		public event ProjectChangedEventHandler ProjectChanged;
		public event ProjectOpeningEventHandler ProjectIsOpening;
		public event EventHandler ProjectIdChanged;
		public event EventHandler HasChangesChanged;
		public event SelectedMapChangingEventHandler SelectedMapChanging;
		public event SelectedMapChangedEventHandler SelectedMapChanged;
		public event DeviceEventHandler NewDeviceAvailable;
		public event DeviceEventHandler DeviceRemoved;
		public event DeviceConnectingEventHandler DeviceConnecting;
		public event DeviceEventHandler DeviceConnected;
		public event DeviceEventHandler DeviceDisconnected;
		public event DeviceEventHandler DeviceConnectChanged;
		public event EmergencyEventHandler EmergencyStopChanged;
		public event DeviceNotificationEventHandler DeviceNotificationOccured;
		public event DeviceEventHandler StartButtonPressed;
		public event DeviceEventHandler StartButtonReleased;
		public event MeasurementEventHandler MeasurementStatusChanged;
		public event MapEventHandler TireStatusChanged;
		public event MapEventHandler TireSeasonChanged;
		public event System.ComponentModel.PropertyChangedEventHandler TireDataChanged;
		public event MapEventHandler TireDataSpecifiedChanged;
		public event MapEventHandler TireRdksStatusChanged;
		public event EventHandler VehiclePhotoGrabbing;
		public event PhotoGrabbedEventHandler VehiclePhotoGrabbed;
		public event ProjectEventHandler VehicleRatingChanged;
		public event EventHandler TirePhotoGrabbing;
		public event PhotoGrabbedEventHandler TirePhotoGrabbed;
		public event EventHandler ScanSequenceChanged;
		public event ProjectEventHandler TireLayoutChanged;
		public event MapEventHandler MapAdded;
		public event MapEventHandler MapRemoved;
		public event MapEventHandler MapDataChanged;
		public event MapEventHandler TeadDepthMapDataChanged;
		public event MapEventHandler TireSegmentChanged;
		public event TireMapSegmentEventHandler TireSegmentAdded;
		public event TireMapSegmentEventHandler TireSegmentRemoved;
		public event MapEventHandler TireSectorsChanged;
		public event MapEventHandler MapSizeChanged;
		public event EventHandler MapCountChanged;
		public event MapEventHandler TireRatingChanged;
		public event NotifyCollectionChangedEventHandler MapPicturesChanged;
		public event NotifyCollectionChangedEventHandler ProjectPicturesChanged;
		public event PictureDataChangedEventHandler MapPictureDataChanged;
		public event MeasurePointEventHandler MeasurePointAdded;
		public event MeasurePointEventHandler MeasurePointRemoved;
		public event MapEventHandler MeasurePointsDataChanged;
		public event EventHandler ParametersetsChanged;
		public event EventHandler RatingParameterChanged;
		public event EventHandler DefaultParametersetChanged;
		public event EventHandler PrintoutChanged;
		public event UserDecisionEventHandler UserDecisionNeeded;
		public event CustomProjectPropertyEventHandler ProjectCustomPropertyChanged;
		public event CustomProjectPropertyEventHandler ProjectCustomPropertyAdded;
		public event CustomProjectPropertyEventHandler ProjectCustomPropertyRemoved;
		public event CustomMapPropertyEventHandler MapCustomPropertyChanged;
		public event CustomMapPropertyEventHandler MapCustomPropertyAdded;
		public event CustomMapPropertyEventHandler MapCustomPropertyRemoved;
		public event EventHandler FileCleanerStarted;
		public event EventHandler FileCleanerEnded;
		public event MapEventHandler OcrResultsChanged;

		/// <summary>
		/// Static and raised with a null sender, because the cultures they report apply to the
		/// whole thread or process rather than to one Controller.
		/// </summary>
		public static event EventHandler DisplayLanguageChanged;
		public static event EventHandler OutputLanguageChanged;
		#endregion

		/// <summary>
		/// Null means the output language follows DisplayLanguage.
		/// </summary>
		private static CultureInfo _outputLanguage;

		private IMapProject _project;
		private IBaseMap _selectMap;

		#region Devices, Connect & Measurements
		public bool AutoConnectEnabled { get; set; } = true;

		public bool IsDeviceListenerStarted { get => devListener.IsListening; }

		/// <summary>
		/// Returns a copy taken under lockActiveMeasurements, so callers can enumerate it while
		/// measurements are added or removed.
		/// </summary>
		public MeasurementProcess[] ActiveMeasurements
		{
			get
			{
				lock (lockActiveMeasurements)
					return activeMeasurements.ToArray();
			}
		}
		/// <summary>
		/// Works on that snapshot. It is true when at least one measurement is not Finished and
		/// false when the list is empty.
		/// </summary>
		public bool IsMeasurementActive { get => ActiveMeasurements.Any(m => !m.Finished); }
		public bool IsReferencing { get; private set; }

		public AutoConnectDevice[] DeviceAutoConnectList
		{
			get => _deviceAutoConnectList;
			// The setter replaces null with an empty array, so assigning null clears the list
			// rather than leaving it null.
			[param: AllowNull]
			set => _deviceAutoConnectList = value ?? new AutoConnectDevice[0];
		}
		public bool HasLinkedDevice => DeviceAutoConnectList != null && DeviceAutoConnectList.Length > 0;

		public Dictionary<TireLayout, ScanSequenceWay> DefaultLayoutScanSequenceWays { get; set; }
		#endregion

		#region Protocol
		/// <summary>
		/// These protocol switches only forward to printProtocol. Unlike ProtocolCustomerAddress,
		/// they neither clear the printout nor reset protocolSettingsInitialized.
		/// </summary>
		public bool ProtocolShowTireSeasons
		{
			get => printProtocol.ShowTireSeasons;
			set => printProtocol.ShowTireSeasons = value;
		}
		public bool ProtocolShowTireManufacturer
		{
			get => printProtocol.ShowTireManufacturer;
			set => printProtocol.ShowTireManufacturer = value;
		}
		public bool ProtocolShowTireModel
		{
			get => printProtocol.ShowTireModel;
			set => printProtocol.ShowTireModel = value;
		}
		public bool ProtocolShowTireSize
		{
			get => printProtocol.ShowTireSize;
			set => printProtocol.ShowTireSize = value;
		}
		public bool ProtocolShowDot
		{
			get => printProtocol.ShowTireDOT;
			set => printProtocol.ShowTireDOT = value;
		}
		public bool ProtocolShowRimDesignation
		{
			get => printProtocol.ShowRimDesignation;
			set => printProtocol.ShowRimDesignation = value;
		}
		public bool ProtocolShowTireOtherMarks
		{
			get => printProtocol.ShowTireOtherMarks;
			set => printProtocol.ShowTireOtherMarks = value;
		}
		public bool ProtocolShowTireComments
		{
			get => printProtocol.ShowTireComment;
			set => printProtocol.ShowTireComment = value;
		}
		public bool ProtocolRemoveEmptyListEntries
		{
			get => printProtocol.RemoveEmptyListEntries;
			set => printProtocol.RemoveEmptyListEntries = value;
		}
		private bool _printoutUseFullPhotoResolution;
		public bool PrintoutUseFullPhotoResolution
		{
			get => printProtocol.UsePhotosFullResolution;
			set => printProtocol.UsePhotosFullResolution = value;
		}
		public string PrintoutCustomerLogoPath
		{
			// Built by plain concatenation, so the app data path is expected to end with a
			// directory separator.
			get => LANNELIO.ApplicationPaths.GetAppDataPath(false) + Properties.Print.Default.CustomerLogoFilename;
		}
		public string ProtocolCustomerAddress
		{
			get => Properties.Print.Default.CustomerInfo;
			// Besides storing the text, this marks the protocol settings as not initialized and
			// clears the current printout through ClearPrintout.
			set
			{
				Properties.Print.Default.CustomerInfo = value;
				protocolSettingsInitialized = false;
				ClearPrintout();
			}
		}
		public int PrintoutMaxListEntries
		{
			get => TireReportV2.TableMaxLength;
		}
		/// <summary>
		/// Fixed temp location for a generated PDF, again joined without an added separator.
		/// </summary>
		private readonly string printoutTempFile = LANNELIO.ApplicationPaths.GetTempPath(true) + "Printout.pdf";
		private readonly object lockPrintout = new object();
		private string _printoutFile;
		public string PrintoutFile
		{
			get
			{
				// Reads go through lockPrintout so a reader on another thread sees a complete
				// reference.
				lock (lockPrintout)
				{
					return _printoutFile;
				}
			}
			set
			{
				// Deleting the previous file is best effort and any error is ignored. Assigning
				// null or an empty string therefore removes the old file and leaves no printout.
				try
				{
					if (!string.IsNullOrEmpty(_printoutFile))
						File.Delete(_printoutFile);
				}
				catch { }
				_printoutFile = value;
				// Raised on every assignment, including one that stores the same path.
				PrintoutChanged?.Invoke(this, new EventArgs());
			}
		}
		#endregion

		#region Vars acces by UI
		public bool InvokeRequired
		{
			// False while no main context has been set. Otherwise it is true on any thread whose
			// current context differs from the main one.
			get { return MainSynchronizationContext != null && MainSynchronizationContext != SynchronizationContext.Current; }
		}

		public Version ExportVersion
		{
			get
			{
				// A stored major below 1 means no explicit choice was made, so the newest exporter
				// version is used.
				if (Properties.Settings.Default.ExportVersion < 1)
					return Exporter.NewestVersion;
				// Matches by major number only. With a stored 2, the first supported version whose
				// Major is 2 is returned, and null if none has that major.
				return SupportedExportVersions.FirstOrDefault(v =>
					v.Major == Properties.Settings.Default.ExportVersion);
			}
			// Only the major number is persisted, and null is stored as -1, which the getter then
			// maps to the newest version.
			set => Properties.Settings.Default.ExportVersion =
				(value != null ? value.Major : -1);
		}

		public static Version[] SupportedExportVersions => Exporter.SupportedVersions;

		public SynchronizationContext MainSynchronizationContext { get; set; }

		/// <summary>
		/// Runs an action that draws text. Mono's GDI+ (libgdiplus) lays out the text of all threads with one
		/// Pango font map, which is not thread-safe, so there the action of another thread runs on the main (UI)
		/// thread, where the controls draw their text too; that thread must not wait for the caller meanwhile.
		/// An exception of the action reaches the caller as it was thrown.
		/// </summary>
		public T DoDrawingAction<T>(Func<T> action)
		{
			// Runs the action directly when already on the main context, when no main context is
			// set, or when not running on Mono.
			if (!InvokeRequired || Type.GetType("Mono.Runtime") == null)
				return action();
			T result = default;
			ExceptionDispatchInfo error = null;
			// Send blocks the caller until the delegate has run on the main thread. The exception
			// is caught inside so it does not surface in the UI thread's context.
			MainSynchronizationContext.Send(_ =>
			{
				try { result = action(); }
				catch (Exception ex) { error = ExceptionDispatchInfo.Capture(ex); }
			}, null);
			// Rethrows on the caller's thread and keeps the original stack trace.
			error?.Throw();
			return result;
		}

		public static bool DebugEnabled
		{
			get { return _debugEnabled; }
			set
			{
				// Also switches OCR debugging and the LANNELIO log filter: Verbose when enabled, Info
				// otherwise.
				_debugEnabled = value;
				OcrRApi.DebugEnabled = value;
				if (value)
					LANNELIO.Logger.LogTypeFilter = LANNELIO.ELogType.Verbose;
				else
					LANNELIO.Logger.LogTypeFilter = LANNELIO.ELogType.Info;
			}
		}

		public Color InvalidColor { get; set; }

		public IMapProject Project
		{
			get => _project;
			set
			{
				// Compares references, so reassigning the current project does nothing and raises
				// no events.
				if (value != _project)
				{
					var previousProject = _project;
					var newProject = value;
					// Raised while _project still holds the old project and all of its handlers
					// are still attached.
					OnProjectChanging(new ProjectChangingEventArgs(newProject, previousProject));

					// Every project and map handler is removed so that the old project, if it
					// lives on, no longer drives this controller or the UI.
					if (_project != null)
					{
						_project.IdChanged -= OnIdChanged;
						_project.MapAdded -= OnMapAdded;
						_project.MapRemoved -= OnMapRemoved;
						_project.MapDataChanged -= OnMapDataChanged;
						_project.MapCollectionChanged -= OnMapCollectionChanged;
						_project.HasChangesChanged -= OnHasChangesChanged;
						_project.PropertyChanged -= OnPropertyChanged;
						_project.MapPropertyChanged -= OnMapPropertyChanged;
						_project.PicturesChanged -= OnVehiclePicturesChanged;
						_project.CustomPropertyCollectionChanged -= OnProject_CustomPropertyCollectionChanged;
						_project.CustomPropertyAdded -= OnProjectCustomProperties_PropertyAdded;
						_project.CustomPropertyRemoved -= OnProjectCustomProperties_PropertyRemoved;

						// Only tire projects expose scan sequence, rating and layout events, so
						// these are subscribed conditionally, in the same way on the attach side
						// below.
						if (_project is TireMapProject tireProject)
						{
							tireProject.ScanSequenceChanged -= OnScanSequenceChanged;
							tireProject.RatingChanged -= OnVehicleRatingChanged;
							tireProject.RatingParamsChanged -= OnVehicleRatingParamsChanged;
							tireProject.TireLayoutChanged -= OnTireLayoutChanged;
						}

						foreach (var map in _project.GetAllMapsAscending())
							SetMapEventHandlers(map, false);
					}
					// Runs before any handler is attached to the new project, so change
					// notifications it raises here are not forwarded to the UI.
					newProject?.AcceptChanges();
					_project = value;
					if (_project != null)
					{
						_project.IdChanged += OnIdChanged;
						_project.MapAdded += OnMapAdded;
						_project.MapRemoved += OnMapRemoved;
						_project.MapDataChanged += OnMapDataChanged;
						_project.MapCollectionChanged += OnMapCollectionChanged;
						_project.HasChangesChanged += OnHasChangesChanged;
						_project.PropertyChanged += OnPropertyChanged;
						_project.MapPropertyChanged += OnMapPropertyChanged;
						_project.PicturesChanged += OnVehiclePicturesChanged;
						_project.CustomPropertyCollectionChanged += OnProject_CustomPropertyCollectionChanged;
						_project.CustomPropertyAdded += OnProjectCustomProperties_PropertyAdded;
						_project.CustomPropertyRemoved += OnProjectCustomProperties_PropertyRemoved;

						if (_project is TireMapProject tireProject)
						{
							tireProject.ScanSequenceChanged += OnScanSequenceChanged;
							tireProject.RatingChanged += OnVehicleRatingChanged;
							tireProject.RatingParamsChanged += OnVehicleRatingParamsChanged;
							tireProject.TireLayoutChanged += OnTireLayoutChanged;
						}

						// Map handlers are attached for every existing map. Maps added later are
						// presumably handled through the MapAdded subscription.
						foreach (var map in _project.GetAllMapsAscending())
							SetMapEventHandlers(map, true);
					}
					// Raised only after all subscriptions are in place, so handlers can already
					// rely on the new project's events.
					OnProjectChanged(new ProjectChangedEventArgs(previousProject, newProject));

					// Goes through the SelectedMap setter, which checks that the map belongs to
					// the new project and raises the selection events.
					SelectedMap = GetCurrentFromScanSequence();

					GC.Collect();
				}
			}
		}

		public bool IsProjectUntouched { get; private set; }

		public IBaseMap SelectedMap
		{
			get => _selectMap;
			set
			{
				// Selecting the map that is already selected is a no-op.
				if (value != SelectedMap)
				{
					// Null clears the selection. Any other map must be contained in Project, and a
					// foreign map throws without changing the selection.
					if (value == null || Project.Contains(value))
					{
						OnSelectedMapChanging(new SelectedMapChangingEventArgs(value, SelectedMap));
						_selectMap = value;
						OnSelectedMapChanged(new SelectedMapChangedEventArgs(value));
					}
					else
					{
						throw new Exception("Map is not a member of the project.");
					}
				}
			}
		}
		#endregion

		#region WebCam
		public bool UseExternalVehicleCamera { get; set; }
		public bool UseExternalTireCamera { get; set; }
		/// <summary>
		/// Webcam.<para>Name of the Webcam, which can be used to photograph the vehicle.</para>
		/// </summary>
		public string VehicleWebcamName
		{
			get => Properties.Settings.Default.VehicleWebcamName;
			set
			{
				// Only an actual change is stored and resets the webcam. The three webcam
				// properties below follow the same pattern.
				if (value != VehicleWebcamName)
				{
					Properties.Settings.Default.VehicleWebcamName = value;
					ResetVehicleWebcam();
				}
			}
		}
		/// <summary>
		/// Webcam.<para>Resolution in which webcam should be stored.<br>Size can be scaled up or down. Witdh and height will be scaled with same ratio.</br></para>
		/// </summary>
		public Size VehicleWebcamResolution
		{
			get => Properties.Settings.Default.VehicleWebcamResolution;
			set
			{
				if (value != VehicleWebcamResolution)
				{
					Properties.Settings.Default.VehicleWebcamResolution = value;
					ResetVehicleWebcam();
				}
			}
		}
		/// <summary>
		/// Webcam.<para>Name of the Webcam, which can be used to photograph the tire.</para>
		/// </summary>
		public string TireWebcamName
		{
			get => Properties.Settings.Default.TireWebcamName;
			set
			{
				if (value != TireWebcamName)
				{
					Properties.Settings.Default.TireWebcamName = value;
					ResetTireWebcam();
				}
			}
		}
		/// <summary>
		/// Webcam.<para>Resolution in which webcam should be stored.<br>Size can be scaled up or down. Witdh and height will be scaled with same ratio.</br></para>
		/// </summary>
		public Size TireWebcamResolution
		{
			get => Properties.Settings.Default.TireWebcamResolution;
			set
			{
				if (value != TireWebcamResolution)
				{
					Properties.Settings.Default.TireWebcamResolution = value;
					ResetTireWebcam();
				}
			}
		}
		#endregion

		#region Cameras
		public bool IsDeviceConnected => GetDevice() != null;

		public bool IsTireCameraAvailable
		{
			get
			{
				// The external camera setting wins without any device being connected.
				if (UseExternalTireCamera)
					return true;

				var dev = GetDevice();
				// Otherwise the first connected device must implement ITireCameraDevice and report
				// HasTireCamera. The vehicle camera check below mirrors this.
				return dev is ITireCameraDevice dev2 && dev.IsConnected && dev2.HasTireCamera;
			}
		}
		public bool IsVehicleCameraAvailable
		{
			get
			{
				if (UseExternalVehicleCamera)
					return true;

				var dev = GetDevice();
				return dev is IVehicleCameraDevice dev2 && dev.IsConnected && dev2.HasVehicleCamera;
			}
		}
		#endregion

		private readonly object lockVehicleRating = new object();
		private object lockSignals = new object();
		#region Analyse
		public float TreadAreaHeightPercentage { get; set; } = 0.8f;
		public float TreadAreaHeightMaxMm { get; set; } = 200;

		#region Groove
		/// <summary>
		/// Built once when the Controller is created. MinWidth takes the GrooveMinWidth setting at
		/// that moment, and later changes to that setting are not reflected unless the property is
		/// reassigned.
		/// </summary>
		public GrooveParams DefaultGrooveParams { get; set; } = new GrooveParams
		{
			MinDist = 10,
			MaxWidth = 15,
			MinWidth = Tirescan.Core.Properties.Settings.Default.GrooveMinWidth,
			MinDepth = 0.8f,
			MinLength = 0.85f
		};
		#endregion
		#region DepthLines
		/// <summary>
		/// The area spans the full width from 0 to 1 and, vertically, from 0.15 to 0.85 (0.15 plus
		/// a height of 0.7). The threshold range comes from the begin and end settings read at
		/// construction.
		/// </summary>
		public DepthLineParam DefaultDepthLineParam { get; set; } = new DepthLineParam
		{
			Area = new RectangleF(0, 0.15f, 1, 0.7f),
			MinDepth = 0.3f,
			LaneWidth = 1,
			DepthsThreshold = RangeF.FromBeginEnd(
				Tirescan.Core.Properties.Settings.Default.DepthLineHistogramThresholdBegin,
				Tirescan.Core.Properties.Settings.Default.DepthLineHistogramThresholdEnd)
		};
		#endregion
		#endregion

		#region Analyze

		#region OCR
		private MapAdditionCollection mapAdditions = new MapAdditionCollection();
		/// <summary>
		/// Will be used on OCR results as metadata. The data will be written as map addition with uid 'OCR_RESULT'.
		/// </summary>
		private const string ADDITION_OCR_RESULT = "OCR_RESULT";
		/// <summary>
		/// One OCR client per controller. Its static TempDir and FeedbackSaveDir are set in the
		/// constructor.
		/// </summary>
		private OcrRApi ocr = new OcrRApi();
		#endregion

		public bool DotAgeCheckEnabled { get; set; } = true;
		public int MarginalDotYearAge { get; set; } = -1;
		public int CriticalDotYearAge { get; set; } = -1;
		public int ShownDecimalPlaces { get; set; } = 1;
		public float DepthHistogramMin { get; set; } = 0.0f;
		public float DepthHistogramMax { get; set; } = 1.0f;
		#endregion

		#region Rating
		public EPressureUnits UnitPressure
		{
			get => Properties.Settings.Default.UnitPressure;
			set => Properties.Settings.Default.UnitPressure = value;
		}
		public float StepWidthEnvelopeAxialMM { get; set; }
		public float StepWidthEnvelopeRadialMM { get; set; }
		public float StepWidthMedianAxialMM { get; set; }
		public float StepWidthMedianRadialMM { get; set; }
		public int MinAreaCount { get; set; }
		public TireRatingParams DefaultTireRatingParams { get; set; }
		public bool AllowVehicleRecommendations { get; set; }
		public bool TreadRatingTakeHighestValue { get; set; }
		public bool ShoulderRatingTakeHighestValue { get; set; }
		/// <summary>in percent</summary>
		public ushort MinValidPointPercentage { get; set; }
		public bool EnableAutoCutInvalids { get; set; }
		/// <summary> edge of tire to be accepted as shoulder </summary>
		public float ZoneShoulderPercentage { get; set; }

		#region Seperation
		public int SeparationMinTireWidth { get; set; }
		public float MinFlankAngle { get; set; }
		#endregion
		#endregion

		#region Parametersets
		public string SelectedParametersetName
		{
			get => Properties.Settings.Default.CurrentParameterset;
			// Private setter. It persists the name and raises DefaultParametersetChanged only when
			// the name actually differs from the stored one.
			private set
			{
				if (value != Properties.Settings.Default.CurrentParameterset)
				{
					Properties.Settings.Default.CurrentParameterset = value;
					DefaultParametersetChanged?.Invoke(this, new EventArgs());
				}
			}
		}
		/// <summary> List of all parameterset. </summary>
		List<Parameterset> parametersets;
		bool protocolSettingsInitialized;
		#endregion

		#region Notifications
		public bool ToneAfterMeasurement { get; set; }
		#endregion

		#region FileCleaner
		FileCleaner fileCleaner = new FileCleaner();
		public bool IsFileCleanerStarted => fileCleaner.IsStarted;
		public bool IsFileCleaningProcessActive => fileCleaner.IsCleaningProcessActive;
		#endregion

		public TreadDepthsAnalyseParams DefaultTreadDepthsAnalyseParams { get; set; }
		bool ocrCleanupDone;

		#region Devices
		/// <summary>
		/// Connection tasks keyed by a string, guarded by lockConnecting together with the connect
		/// logic.
		/// </summary>
		private Dictionary<string, Task> connectingTasks = new Dictionary<string, Task>();
		/// <summary>
		/// Every known device, connected or not. GetDevice picks the first connected one in list
		/// order.
		/// </summary>
		private List<LANNELIO.Devices.Device> Devices { get; } = new List<LANNELIO.Devices.Device>();
		DeviceListener devListener;
		private List<MeasurementProcess> activeMeasurements = new List<MeasurementProcess>();
		private object lockConnecting = new object();
		private object lockActiveMeasurements = new object();
		private AutoConnectDevice[] _deviceAutoConnectList = new AutoConnectDevice[0];

		#endregion

		#region Protocol
		readonly ImageTireFinder imageTireFinder = new ImageTireFinder();
		PrintProtocol printProtocol = new PrintProtocol();

		ExternalWebCamera vehicleWebcam;
		ExternalWebCamera tireWebcam;
		#endregion

		#region Debugging & Tests
		public readonly Version BSM_MIN_VERSION = new Version(1, 6, 0);
		public Version TireScanVersion { get; set; } = new Version(1, 0, 0, 0);
		private bool isDisposed;
		#endregion

		private Controller()
		{
			// Logging is initialized first, so that the steps that follow, and any device event,
			// can already log.
			InitializeLogging();

			devListener = new DeviceListener();
			devListener.NewDeviceAvailable += OnNewDeviceAvailable;
			devListener.DeviceRemoved += OnDeviceRemoved;

			fileCleaner.CleaningStarted += OnFileCleaningStarted;
			fileCleaner.CleaningStarting += OnFileCleaningStarting;
			fileCleaner.CleaningEnded += OnFileCleaningEnded;

			// Static OCR paths, set here so they are in place before any OCR call made through
			// this controller.
			OcrRApi.TempDir = LANNELIO.ApplicationPaths.GetTempPath(false) + "OCR";
			OcrRApi.FeedbackSaveDir = LANNELIO.ApplicationPaths.GetDocumentsAppPath() + "OCR Feedback";
		}
		~Controller()
		{
			// Dispose suppresses finalization once it completes, so this runs only when Dispose
			// was never called successfully.
			Dispose();
		}
		public void Dispose()
		{
			// Repeated calls are no-ops. The flag is set only after all releases, so an exception
			// part-way leaves it false and a later call tries again.
			if (isDisposed)
				return;

			// Devices are disconnected before the cameras and the tire finder are released. The
			// device listening stops too: left running, its finalizer waits on its stopped poll
			// task when the process ends, which then stays some 40 seconds after closing.
			DisconnectAllDevices();
			devListener.Dispose();

			vehicleWebcam?.Dispose();
			tireWebcam?.Dispose();
			imageTireFinder?.Dispose();

			isDisposed = true;
			GC.SuppressFinalize(this);
		}

		#region Logging and debugging
		/// <summary>
		/// Save and log abbreviation messages
		/// </summary>
		/// <param name="msg">message</param>
		public static void Log(string msg, ELogType logType = ELogType.Info)
		{
			// All three overloads end in the last one, which lazily initializes logging before
			// passing the entry to Logger.
			Log(msg, null, logType);
		}
		/// <summary>
		/// Save and log error messages
		/// </summary>
		/// <param name="ex">occured exception</param>
		/// <param name="type">type of the error</param>
		public static void Log(Exception ex, ELogType type = ELogType.Error)
		{
			// Uses the exception's message as the text, so ex must not be null.
			Log(ex.Message, ex, type);
		}
		/// <summary>
		/// Save and log error messages manually
		/// </summary>
		/// <param name="msg">customized error message</param>
		/// <param name="ex">occured exception</param>
		/// <param name="type">type of the error</param>
		public static void Log(string msg, Exception ex, ELogType type)
		{
			// Allows static logging before Instance has ever been created.
			if (!isLoggerInitialized)
				InitializeLogging();

			Logger.Log(ex, msg, type);
		}

		static void OnNewLogMessage(LogEventArgs eventArgs)
		{
			string msg = eventArgs.Message;
			Exception exeption = eventArgs.Error;

			// Maps each ELogType to the matching logger level, with Verbose written as Debug. Any
			// other type is silently dropped.
			switch (eventArgs.LogType)
			{
				case ELogType.Info: logger.Info(msg, exeption); break;
				case ELogType.Warning: logger.Warn(msg, exeption); break;
				case ELogType.Error: logger.Error(msg, exeption); break;
				case ELogType.Fatal: logger.Fatal(msg, exeption); break;
				case ELogType.Verbose: logger.Debug(msg, exeption); break;

				default: break;
			}
		}
		#endregion

		#region API

		public async static Task<string> CreateUniqueHardwareIdAsync(
			UniquenessLevel uniqueness = UniquenessLevel.Highest)
		{
			// Runs the synchronous hardware queries on a thread-pool thread so a UI caller is not
			// blocked.
			return await Task.Run(() => { return CreateUniqueHardwareId(uniqueness); });
		}
		public static string CreateUniqueHardwareId(UniquenessLevel uniqueness = UniquenessLevel.Highest)
		{
			var id = "";
			switch (uniqueness)
			{
				// If the TPM id is empty or whitespace, the method falls back to High. A TPM id is
				// prefixed with "3#".
				case UniquenessLevel.Highest:
					string tpmId = LicenseServer.CreateTPMHardwareId(10);
					id = string.IsNullOrWhiteSpace(tpmId) ?
						CreateUniqueHardwareId(UniquenessLevel.High) : "3#" + tpmId;
					break;
				case UniquenessLevel.High:
					// Prefixed with "2#" only when non-blank; otherwise the raw result is returned
					// unprefixed.
					id = LicenseServer.CreateUniqueHardwareId(10);
					if (!string.IsNullOrWhiteSpace(id))
						id = "2#" + id;
					break;
				case UniquenessLevel.Medium:
					var cpuID = LicenseServer.GetCpuId();
					var biosId = LicenseServer.GetBiosSerialNumber();
					var cpuBiosId = cpuID + biosId;
					// A one-way hash of the CPU id and BIOS serial, prefixed with "#" and
					// uppercased. Anything longer than 10 characters is cut to the "#" plus its
					// next 9 characters.
					id = "#" + ServerEncryption.EncryptOneWay(cpuBiosId);
					id = id.ToUpper();
					if (id.Length > 10)
						id = id.Substring(0, 10);
					break;
				case UniquenessLevel.Low:
					// Low returns the raw CPU id without a prefix. An unknown level returns an
					// empty string.
					id = LicenseServer.GetCpuId();
					break;
			}
			return id;
		}
		#endregion

		#region Project

		public IMapProject CreateProject(Type projectType)
		{
			// Needs a public parameterless constructor. It returns null when the type does not
			// implement IMapProject.
			return Activator.CreateInstance(projectType) as IMapProject;
		}

		public void NewProjectByCurrent()
		{
			IMapProject currentProj = Project;
			if (currentProj == null)
				throw new Exception("NewProjectByCurrent: Current project is NULL");
			// Creates an empty project of the same runtime type. For an LkwProject, it also
			// creates tires matching the current project's layout.
			var newProj = Activator.CreateInstance(currentProj.GetType()) as IMapProject;
			if (newProj is LkwProject lkw)
				lkw.CreateTiresByLayout((currentProj as LkwProject).GetTireLayout());
			NewProject(newProj);
		}

		public void NewProject(IMapProject project)
		{
			if (project is TireMapProject)
			{
				var tire = (TireMapProject)project;
				// The parameterset is applied before assignment, so subscribers to ProjectChanged
				// already see a configured tire project.
				SetParametersetToProject(tire, false);
			}
			Project = project;
			// Null-conditional accesses let NewProject(null) clear the project and still log.
			Log($"New {project?.GetType().Name} project created (UID: {project?.Uid})");
		}

		/// <summary>
		/// Create a default name for a project or (mapName) by checking
		/// the following chain of information: (id -> fileName -> license plate -> current date)
		/// </summary>
		/// <returns>string as defaultname.</returns>
		public string CreateDefaultName()
		{
			var proj = Project;
			if (proj != null)
			{
				// The first source that is available wins: project Id, then the file name without
				// extension, then (if enabled in settings) the license plate plus an underscore
				// and a yyyy-MM-dd_HH-mm-ss timestamp.
				if (!string.IsNullOrEmpty(proj.Id))
					return proj.Id;
				if (!string.IsNullOrEmpty(proj.FilePath))
					return Path.GetFileNameWithoutExtension(proj.FilePath);
				if (Properties.Settings.Default.AddLicensePlateToDefaultName &&
					proj is TireMapProject tireProj && !string.IsNullOrEmpty(tireProj.LicensePlate))
					return tireProj.LicensePlate + "_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
			}
			// Used when there is no project or none of the above applies: the timestamp followed
			// by "_Measurement".
			return DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + "_Measurement";
		}

		/// <summary>
		/// Create a default name for a map by checking the combination of
		/// map name, tire position and project name.
		/// </summary>
		/// <returns>string as defaultname</returns>
		public string CreateDefaultName(RasteredMap map, bool includeMapName = true, bool includeTirePos = true)
		{
			string str = CreateDefaultName() + "_";
			if (includeTirePos)
			{
				var tire = map as BaseTireMap;
				// Only tire maps add a position. Spaces in the translated short position become
				// underscores, so "A B" turns into "A_B".
				if (tire != null)
					str += Data.Translator.TranslateTirePosShort(Project as TireMapProject, tire).Replace(' ', '_') + "_";
			}
			if (includeMapName && map != null)
				str += map.Name + "_";
			// Removes the trailing separator and any others at either end. With project Id "P1",
			// no tire position and map name "M", the result is "P1_M".
			str = str.Trim('_');
			return str;
		}

		public bool HasUnsavedChanges()
		{
			// False when no project is open. Otherwise it is true if either the project itself or
			// any of its maps has changes.
			return Project != null && (Project.HasChanges || Project.HasMapChanges);
		}
		#endregion

		#region Devices
		public LANNELIO.Devices.Device GetDevice()
		{
			// Returns the first connected device in list order, or null when none is connected.
			return Devices.FirstOrDefault(dev => dev.IsConnected);
		}
		#endregion

		#region Language
		public static CultureInfo DisplayLanguage
		{
			get => CultureInfo.CurrentUICulture;
			set
			{
				// Null is ignored. A value sets the UI culture and a specific formatting culture,
				// then raises DisplayLanguageChanged.
				if (value != null)
				{
					CultureInfo.CurrentUICulture = value;
					CultureInfo.CurrentCulture = CultureInfo.CreateSpecificCulture(value.Name); // de: de-DE, whose region (PDF page size) Mono finds, as Windows does for de
					DisplayLanguageChanged?.Invoke(null, EventArgs.Empty);
				}
			}
		}

		public static CultureInfo OutputLanguage
		{
			get => _outputLanguage ?? DisplayLanguage;
			// Assigning null makes the output language follow DisplayLanguage again. The event is
			// raised on every assignment, even an unchanged one.
			set { _outputLanguage = value; OutputLanguageChanged?.Invoke(null, EventArgs.Empty); }
		}
		#endregion

		#region Misc
		public int MinCoverage { get; set; }
		/// <summary>
		/// Enable/Disable the use of the map data changed notification to analyze map is changed.
		/// </summary>
		public bool DisableMapDataNotification { get; set; } = false;
		#endregion
	}
}
