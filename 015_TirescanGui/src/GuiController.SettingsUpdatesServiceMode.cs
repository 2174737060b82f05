/*
 * Applies stored settings to the measurement controller, barcode reader, exporter and protocol,
 * and tracks which settings objects hold unsaved changes. AddSetting hooks each settings object: a
 * changing value marks it dirty, and saving it runs UpdateSettings so the live controller picks up
 * the new values. SaveAllSettings, DiscardAllSettingsChanges and ResetDefaultSettings all walk
 * SettingsList. The rest marshals delegates to the main form's thread, closes or restarts the
 * application one form at a time, checks for updates, and shows password dialogs that switch on
 * service or admin mode.
 */
using LANNELIO;
using LANNELIO.Database;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Forms;
using Tirescan.Gui.Properties;

namespace Tirescan.Gui;

public sealed partial class GuiController : INotifyPropertyChanged, IDisposable
{
	public void UpdateSettings()
	{
		// Language and debug output are applied even when no controller exists yet. Debug output
		// is forced on in service mode whatever the stored flag says.
		UpdateLanguage();
		Controller.DebugEnabled = Settings.Default.DebugOutputEnabled || ServiceMode;
		// Without a controller, everything below is skipped, including the barcode setup and the
		// SettingsChanged event.
		if (controller == null)
		{
			return;
		}
		controller.InvalidColor = Settings.Default.InvalidColor;
		controller.MinAreaCount = Settings.Default.MinAreaCount;
		controller.StepWidthEnvelopeAxialMM = MeasurementSettings.Default.StepWidthEnvelopeAxialMM;
		controller.StepWidthEnvelopeRadialMM = MeasurementSettings.Default.StepWidthEnvelopeRadialMM;
		controller.StepWidthMedianAxialMM = MeasurementSettings.Default.StepWidthMedianAxialMM;
		controller.StepWidthMedianRadialMM = MeasurementSettings.Default.StepWidthMedianRadialMM;
		controller.ShownDecimalPlaces = Settings.Default.ShownDecimalPlaces;
		controller.MinValidPointPercentage = MeasurementSettings.Default.MinValidPointPercentage;
		controller.EnableAutoCutInvalids = MeasurementSettings.Default.AutoCut;
		controller.DepthHistogramMin = MeasurementSettings.Default.HistogramThresholdMin;
		controller.DepthHistogramMax = MeasurementSettings.Default.HistogramThresholdMax;
		controller.SeparationMinTireWidth = MeasurementSettings.Default.SeparationMinTireWidth;
		controller.ZoneShoulderPercentage = MeasurementSettings.Default.ZoneShoulderPercentage;
		controller.UseExternalVehicleCamera = Camera.Default.VehicleCameraUseWebcam;
		controller.UseExternalTireCamera = Camera.Default.TireCameraUseWebcam;
		controller.MinFlankAngle = MeasurementSettings.Default.MinFlankAngle;
		controller.TreadAreaHeightPercentage = MeasurementSettings.Default.TreadAreaHeightPercentage;
		controller.TreadAreaHeightMaxMm = MeasurementSettings.Default.TreadAreaHeightMaxMm;
		controller.AllowVehicleRecommendations = Settings.Default.AllowVehicleRecommendations;
		controller.TreadRatingTakeHighestValue = MeasurementSettings.Default.TreadTakeHighestValue;
		controller.ShoulderRatingTakeHighestValue = MeasurementSettings.Default.ShoulderTakeHighestValue;
		// A fresh parameter object is built on each call. Groove analysis is always on; only the
		// shoulder and plausibility switches come from settings.
		controller.DefaultTreadDepthsAnalyseParams = new TreadDepthsAnalyseParams
		{
			EnableShoulderAnalysis = MeasurementSettings.Default.EnableShoulderAnalysis,
			EnableGrooveAnalysis = true,
			EnablePlausibilityCheckAtTread = MeasurementSettings.Default.EnablePlausibilityCheckAtTread,
			EnablePlausibilityCheckAtShoulder = MeasurementSettings.Default.EnablePlausibilityCheckAtShoulder,
			MaxTreadDelta = MeasurementSettings.Default.MaxTreadDelta,
			MaxShoulderToTreadDelta = MeasurementSettings.Default.MaxShoulderToTreadDelta
		};
		controller.DotAgeCheckEnabled = Settings.Default.DotAgeCheckEnabled;
		controller.MarginalDotYearAge = Settings.Default.MarginalDotAgeInYears;
		controller.CriticalDotYearAge = Settings.Default.CriticalDotAgeInYears;
		// Runs after the values above are pushed, so parameter sets are read with the current
		// configuration.
		controller.ReadInParametersets();
		Exporter.TriScanTireMinRadius = Settings.Default.TriScanTireMinRadius;
		Exporter.TriScanTireMinLaneDistance = Settings.Default.TriScanTireMinLaneDistance;
		UpdateProtocolSettings();
		// When the stored XML fails to deserialize, the previous field collection is kept
		// unchanged.
		if (CustomPropertyCollection.TryDeserialize(Settings.Default.CustomProjectPropertyFieldsXml, out var customProjectFields))
		{
			ProjectCustomPropertyFields.Swap(customProjectFields);
		}
		if (CustomPropertyCollection.TryDeserialize(Settings.Default.CustomTirePropertyFieldsXml, out var customTireFields))
		{
			TireCustomPropertyFields.Swap(customTireFields);
		}
		// Project fields come first, then tire fields; only the synchronized drop-down fields
		// among them load external lists.
		List<CustomPropertyBase> customPropertyList = new List<CustomPropertyBase>();
		customPropertyList.AddRange(ProjectCustomPropertyFields);
		customPropertyList.AddRange(TireCustomPropertyFields);
		// Lists load in parallel on a pool thread. Wait(10000) blocks this thread for at most 10
		// seconds. On timeout only a warning is logged and the task keeps running. A fault inside
		// the task surfaces here as an AggregateException.
		if (!Task.Run(() => Parallel.ForEach(customPropertyList.OfType<CustomSynchronizedDropDownProperty>(), delegate(CustomSynchronizedDropDownProperty customProperty)
		{
			customProperty.TryLoadExternList(false);
		})).Wait(10000))
		{
			Logger.Log("Skipp load list task, because it tooks more than 10s.", ELogType.Warning);
		}
		MeasureResultHelper.Rounding = Settings.Default.Rounding;
		// The prefix setting is a '+'-separated list of key names OR'ed into one Keys value. For
		// example "Control + F1" parses "Control" and "F1" (trimmed, case ignored) into
		// Keys.Control | Keys.F1. Unparseable parts, including an empty string, are logged and
		// skipped.
		Keys barcodeBeginPrefixNewValue = Keys.None;
		string[] array = Settings.Default.BarcodeReaderPrefix.Split('+');
		string[] array2 = array;
		foreach (string text in array2)
		{
			if (Enum.TryParse<Keys>(text.Trim(), ignoreCase: true, out var result))
			{
				barcodeBeginPrefixNewValue |= result;
			}
			else
			{
				Log("Invalid barcode prefix key: " + text, ELogType.Error);
			}
		}
		Keys shiftCtrlShiftKeys = Keys.F20;
		Keys shiftCtrltiKeys = Keys.Control | Keys.F1;
		// Unless the configured prefix already equals Control+F1, the set holds three entries: the
		// configured value, F20 and Control+F1. When they match, the set holds just that one
		// value.
		Keys[] array3 = ((barcodeBeginPrefixNewValue != shiftCtrltiKeys) ? new Keys[3] { barcodeBeginPrefixNewValue, shiftCtrlShiftKeys, shiftCtrltiKeys } : new Keys[1] { barcodeBeginPrefixNewValue });
		barcodeReader.BarcodeBeginPrefix = new HashSet<Keys>(array3);
		Keys barcodeEndSuffixNewValue = Keys.None;
		// A null suffix setting skips parsing and leaves the suffix as Keys.None, which still goes
		// into the set below.
		array = Settings.Default.BarcodeReaderSuffix?.Split('+');
		string[] array4 = array;
		if (array4 != null)
		{
			foreach (string text2 in array4)
			{
				if (Enum.TryParse<Keys>(text2.Trim(), ignoreCase: true, out var result2))
				{
					barcodeEndSuffixNewValue |= result2;
				}
				else
				{
					Log("Invalid barcode suffix key: " + text2, ELogType.Error);
				}
			}
		}
		Keys shiftCtrlAltShiftKeys = Keys.F21;
		Keys shiftctrlAltTabKeys = Keys.Shift | Keys.Control | Keys.F1;
		// Same rule as the prefix: F21 and Shift+Control+F1 are added unless the configured suffix
		// already equals Shift+Control+F1.
		Keys[] array5 = ((barcodeEndSuffixNewValue != shiftctrlAltTabKeys) ? new Keys[3] { barcodeEndSuffixNewValue, shiftCtrlAltShiftKeys, shiftctrlAltTabKeys } : new Keys[1] { barcodeEndSuffixNewValue });
		barcodeReader.BarcodeEndSuffix = new HashSet<Keys>(array5);
		// The cleanup duration is read in seconds and the interval in minutes. The stored integer
		// is cast straight to EDeleteWay.
		controller.ConfigureFileCleaner(AutoExportDefaultTempDirectory, TimeSpan.FromSeconds(Settings.Default.ExportTempDirCleanUpDurationSecs), TimeSpan.FromMinutes(Settings.Default.ExportTempDirCleanUpIntervalMinutes), (EDeleteWay)Settings.Default.ExportTempDirDeleteWay);
		SftpConnection.IgnoreDirectoryAlreadyExistsRequest = Settings.Default.SftpIgnoreDirectoryAlreadyExistsRequest;
		// The sequence is reset before the default ways are reloaded, so no stale sequence
		// survives a settings change.
		controller.ScanSequenceReset();
		LoadDefaulScanSequenceWays();
		UpdatePostProcessingAsync();
		// Raised last, so listeners see all values already applied.
		SettingsChanged?.Invoke(this, EventArgs.Empty);
	}

	/// <summary>
	/// Static, so it can run without a GuiController. It does nothing until the Controller
	/// singleton is initialized. The protocol flags are copied first, and then the controller's own
	/// UpdateProtocolSettings applies them.
	/// </summary>
	public static void UpdateProtocolSettings()
	{
		if (Controller.IsInitialized)
		{
			Controller instance = Controller.Instance;
			instance.ProtocolShowTireSeasons = Settings.Default.ProtocolShowTireSeasons;
			instance.ProtocolShowTireManufacturer = Settings.Default.ProtocolShowTireManufacturer;
			instance.ProtocolShowTireModel = Settings.Default.ProtocolShowTireModel;
			instance.ProtocolShowTireSize = Settings.Default.ProtocolShowTireSize;
			instance.ProtocolShowDot = Settings.Default.ProtocolShowDot;
			instance.ProtocolShowRimDesignation = Settings.Default.ProtocolShowRimDesignation;
			instance.ProtocolShowTireOtherMarks = Settings.Default.ProtocolShowTireOtherMarks;
			instance.ProtocolShowTireComments = Settings.Default.ProtocolShowTireComments;
			instance.PrintoutUseFullPhotoResolution = Settings.Default.UseFullPhotoResolutionOnProtocol;
			instance.ProtocolRemoveEmptyListEntries = Settings.Default.ProtocolRemoveEmptyListElement;
			instance.UpdateProtocolSettings();
		}
	}

	/// <summary>
	/// Hooked to SettingsSaving on every registered settings object, so each Save re-applies all
	/// settings to the live controller. The save is never cancelled here.
	/// </summary>
	public static void OnSettingsSaving(object sender, CancelEventArgs e)
	{
		if (IsInitialised)
		{
			Instance.UpdateSettings();
		}
	}

	public static void CheckAllSettings()
	{
		ApplicationSettingsBase[] settingsList = SettingsList;
		foreach (ApplicationSettingsBase setting in settingsList)
		{
			CheckSetting(setting);
		}
	}

	/// <summary>
	/// Reads only the first property's value and then leaves the loop.
	/// </summary>
	public static void CheckSetting(ApplicationSettingsBase setting)
	{
		foreach (SettingsProperty property in setting.Properties)
		{
			object value = setting[property.Name];
			break;
		}
	}

	/// <summary>
	/// Removing first makes the call idempotent: handlers are never attached twice, and the dirty
	/// flag starts at false.
	/// </summary>
	public static void AddSetting(ApplicationSettingsBase setting)
	{
		RemoveSetting(setting);
		setting.SettingsSaving += OnSettingsSaving;
		setting.SettingChanging += OnSettingChanging;
		setting.PropertyChanged += OnSettingsPropertyChanged;
		settingChangedList[setting] = false;
		settingsList.Add(setting);
	}

	/// <summary>
	/// Returns whether the object was in the list; removing handlers that were never attached has
	/// no effect.
	/// </summary>
	public static bool RemoveSetting(ApplicationSettingsBase setting)
	{
		setting.SettingsSaving -= OnSettingsSaving;
		setting.SettingChanging -= OnSettingChanging;
		setting.PropertyChanged -= OnSettingsPropertyChanged;
		settingChangedList.Remove(setting);
		return settingsList.Remove(setting);
	}

	/// <summary>
	/// Runs before the new value is stored, so the indexer still returns the old value. The object
	/// is flagged dirty only when the new value is non-null and not Equals to the current one.
	/// Setting a value to null never marks it dirty. An unknown setting name is only logged.
	/// </summary>
	private static void OnSettingChanging(object sender, SettingChangingEventArgs e)
	{
		try
		{
			ApplicationSettingsBase applicationSettings = sender as ApplicationSettingsBase;
			object currentValue = applicationSettings[e.SettingName];
			if (currentValue != e.NewValue && (currentValue != null || e.NewValue != null) && e.NewValue != null && !e.NewValue.Equals(currentValue))
			{
				settingChangedList[applicationSettings] = true;
			}
		}
		catch (SettingsPropertyNotFoundException ex)
		{
			Log(ex.Message, ELogType.Info);
		}
	}

	/// <summary>
	/// The saving handler is detached around each save, so saving every object does not trigger one
	/// UpdateSettings call per object. It is reattached afterwards, so a later direct Save still
	/// applies settings.
	/// </summary>
	public static void SaveAllSettings(bool onlyIfChanged = true)
	{
		ApplicationSettingsBase[] settingsList = SettingsList;
		foreach (ApplicationSettingsBase setting in settingsList)
		{
			setting.SettingsSaving -= OnSettingsSaving;
			SaveSetting(setting, onlyIfChanged);
			setting.SettingsSaving += OnSettingsSaving;
		}
	}

	public static bool SaveSetting(ApplicationSettingsBase setting, bool onlyIfChanged = true)
	{
		// Throws KeyNotFoundException for an object never passed to AddSetting. With onlyIfChanged
		// false, it saves regardless of the dirty flag.
		if (settingChangedList[setting] || !onlyIfChanged)
		{
			setting.Save();
			settingChangedList[setting] = false;
			return true;
		}
		return false;
	}

	public static void DiscardAllSettingsChanges()
	{
		ApplicationSettingsBase[] settingsList = SettingsList;
		foreach (ApplicationSettingsBase setting in settingsList)
		{
			// Reload replaces the in-memory values with the last saved ones. The dirty flags are
			// left as they are.
			setting.Reload();
		}
		if (IsInitialised)
		{
			// Visual inspections are reloaded so the GUI matches the reloaded values.
			Instance.LoadVisualInspections();
		}
	}

	public static void ResetDefaultSettings()
	{
		// These values are captured before the reset and written back afterwards: language,
		// layout, export path, FTP credentials, camera and webcam selections, auto-connect devices
		// and the measure type survive a reset to defaults.
		bool enSequStack = Settings.Default.EnSequStack;
		bool showAppHeader = Settings.Default.ShowAppHeader;
		bool showToolMenuLeft = Settings.Default.ShowToolMenuLeft;
		string DefaultExportPathOld = Settings.Default.DefaultExportPath;
		string user = Authentifications.Default.ExportFtpUser;
		string pass = Authentifications.Default.ExportFtpPwEncrypted;
		string language = Settings.Default.Language;
		bool fullSizeMode = Settings.Default.FullSizeMode;
		bool enableVehicleCamera = Camera.Default.EnableVehicleCamera;
		bool vehicleCameraUseWebcam = Camera.Default.VehicleCameraUseWebcam;
		string vehicleWebcamName = Core.Properties.Settings.Default.VehicleWebcamName;
		Size vehicleWebcamResolution = Core.Properties.Settings.Default.VehicleWebcamResolution;
		bool enableTireCamera = Camera.Default.EnableTireCamera;
		bool tireCameraUseWebcam = Camera.Default.TireCameraUseWebcam;
		string tireWebcamName = Core.Properties.Settings.Default.TireWebcamName;
		Size tireWebcamResolution = Core.Properties.Settings.Default.TireWebcamResolution;
		StringCollection deviceAutoConnectList = Settings.Default.DeviceAutoConnectList;
		int measureType = Settings.Default.CurrentMeasureType;
		ApplicationSettingsBase[] settingsList = SettingsList;
		ApplicationSettingsBase[] array = settingsList;
		foreach (ApplicationSettingsBase applicationSettingsBase in array)
		{
			applicationSettingsBase.Reset();
		}
		// The version is restored from the running controller, and SettingsUpgradeRequired is
		// cleared so the reset values are not treated as needing an upgrade.
		Settings.Default.CurrentTireScanVersion = Controller.Instance.TireScanVersion.ToString();
		Settings.Default.EnSequStack = enSequStack;
		Settings.Default.ShowAppHeader = showAppHeader;
		Settings.Default.ShowToolMenuLeft = showToolMenuLeft;
		Settings.Default.DefaultExportPath = DefaultExportPathOld;
		Settings.Default.Language = language;
		Settings.Default.SettingsUpgradeRequired = false;
		Authentifications.Default.ExportFtpUser = user;
		Authentifications.Default.ExportFtpPwEncrypted = pass;
		Settings.Default.FullSizeMode = fullSizeMode;
		Camera.Default.EnableVehicleCamera = enableVehicleCamera;
		Camera.Default.VehicleCameraUseWebcam = vehicleCameraUseWebcam;
		Core.Properties.Settings.Default.VehicleWebcamName = vehicleWebcamName;
		Core.Properties.Settings.Default.VehicleWebcamResolution = vehicleWebcamResolution;
		Camera.Default.EnableTireCamera = enableTireCamera;
		Camera.Default.TireCameraUseWebcam = tireCameraUseWebcam;
		Core.Properties.Settings.Default.TireWebcamName = tireWebcamName;
		Core.Properties.Settings.Default.TireWebcamResolution = tireWebcamResolution;
		Settings.Default.DeviceAutoConnectList = deviceAutoConnectList;
		Settings.Default.CurrentMeasureType = measureType;
		Log("All settings resetted to default", ELogType.Warning);
	}

	/// <summary>
	/// Marshals synchronously onto the main form's thread when a cross-thread call is needed.
	/// Otherwise, including when MainForm is null, the delegate runs on the calling thread. A null
	/// method returns null in that path.
	/// </summary>
	public object InvokeOnGuiThread(Delegate method, params object[] args)
	{
		if (MainForm != null && MainForm.InvokeRequired)
		{
			return MainForm.Invoke(method, args);
		}
		return method?.DynamicInvoke(args);
	}

	/// <summary>
	/// When marshalled, this returns the IAsyncResult from BeginInvoke without waiting. Otherwise
	/// the delegate runs synchronously here and its own return value comes back, so callers cannot
	/// rely on asynchrony or on the return type.
	/// </summary>
	public object BeginInvokeOnGuiThread(Delegate method, params object[] args)
	{
		if (MainForm != null && MainForm.InvokeRequired)
		{
			return MainForm.BeginInvoke(method, args);
		}
		return method?.DynamicInvoke(args);
	}

	/// <summary>
	/// Returns false without running the method when no marshalling is needed; the caller must then
	/// run the work itself. A true result means the method already ran on the GUI thread.
	/// </summary>
	public bool InvokeOnGuiThreadOnlyIfRequired(Delegate method)
	{
		ArgumentNullException.ThrowIfNull(method, "method");
		if (!InvokeRequired)
		{
			return false;
		}
		InvokeOnGuiThread(method);
		return true;
	}

	/// <summary>
	/// Same contract as InvokeOnGuiThreadOnlyIfRequired, except that a true result only means the
	/// call was queued.
	/// </summary>
	public bool BeginInvokeOnGuiThreadOnlyIfRequired(Delegate method)
	{
		ArgumentNullException.ThrowIfNull(method, "method");
		if (!InvokeRequired)
		{
			return false;
		}
		BeginInvokeOnGuiThread(method);
		return true;
	}

	/// <summary>
	/// Creates a bitmap with a see-through logo to indicate, that a device isn't connected. Shared
	/// code for de cameras and the scanner.
	/// </summary>
	/// <param name="src">The image to be made see-through</param>
	/// <returns>A see-through Bitmap to indicate, that a specific device isn't connected</returns>
	public static Bitmap CreateOpacityImage(Image src)
	{
		// A null source returns null. The caller owns the returned bitmap and must dispose it.
		Bitmap opacityImg = null;
		if (src != null)
		{
			opacityImg = new Bitmap(src.Width, src.Height);
			try
			{
				using Graphics gfx = Graphics.FromImage(opacityImg);
				// A new ColorMatrix starts as identity. Matrix33 scales alpha, so each pixel is
				// drawn at 30 % of its original opacity; a fully opaque pixel ends with alpha 255
				// × 0.3 ≈ 76.
				ColorMatrix transparentMatrix = new ColorMatrix
				{
					Matrix33 = 0.3f
				};
				ImageAttributes attributes = new ImageAttributes();
				attributes.SetColorMatrix(transparentMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
				gfx.DrawImage(src, new Rectangle(0, 0, opacityImg.Width, opacityImg.Height), 0, 0, src.Width, src.Height, GraphicsUnit.Pixel, attributes);
			}
			catch (Exception)
			{
			}
		}
		return opacityImg;
	}

	public static Image ResizeImage(int maxWidth, int maxHeight, Image image)
	{
		return Controller.ShrinkImage(maxWidth, maxHeight, image);
	}

	public static void RestartApplication(bool forceRestart = false)
	{
		// The flag is set before closing so the shutdown path can see it. It is cleared again only
		// when CloseApplication returns false.
		Program.RestartApp = true;
		if (!CloseApplication(forceRestart))
		{
			Program.RestartApp = false;
		}
		else
		{
			Log("Restarting application programmatically.", ELogType.Info);
		}
	}

	/// <summary>
	/// Closes all open application forms and exits the application <see cref="T:System.Windows.Forms.Application" />
	/// </summary>
	/// <param name="forceClose">If <c>true</c>, all changes will be discarded</param>
	/// <returns>Returns <c>true</c> if the application is closed, otherwise <c>false</c></returns>
	public static bool CloseApplication(bool forceClose = false)
	{
		Log((forceClose ? "Force closing" : "Closing") + " application programmatically.", ELogType.Info);
		ApplicationForceClosing = forceClose;
		// The license timer is stopped during shutdown. It is restarted below only if the exit is
		// cancelled.
		Instance.licenseController.StopCheckLicenseTimer();
		CancelEventArgs ev;
		bool isFormClosed;
		FormClosedEventHandler formClosedEventHandler = delegate
		{
			isFormClosed = true;
		};
		// Each pass closes the first open form and then calls Application.Exit. With forceClose,
		// passes repeat until Exit is no longer cancelled.
		do
		{
			ev = new CancelEventArgs();
			try
			{
				if (Application.OpenForms.Count > 0)
				{
					isFormClosed = false;
					Form form = Application.OpenForms[0];
					if (form != null && !form.Disposing && !form.IsDisposed)
					{
						form.FormClosed += formClosedEventHandler;
						// A form owned by another thread is closed through BeginInvoke. This
						// thread then polls every 10 ms until the close delegate has finished,
						// even if Close threw.
						if (form.InvokeRequired)
						{
							bool closeEnded = false;
							form.BeginInvoke(new Action(delegate
							{
								try
								{
									form.Close();
								}
								finally
								{
									closeEnded = true;
								}
							}));
							while (!closeEnded)
							{
								Thread.Sleep(10);
							}
						}
						else
						{
							form.Close();
						}
						// The handler is detached before checking, so the flag reflects only this
						// form's close.
						form.FormClosed -= formClosedEventHandler;
						if (!isFormClosed && !forceClose)
						{
							break;
						}
					}
				}
				// Application.Exit raises closing on all remaining forms; any one of them may set
				// ev.Cancel.
				Application.Exit(ev);
			}
			catch (Exception exception)
			{
				HandleErrors(exception);
			}
		}
		while (forceClose && ev.Cancel);
		// On a cancelled exit, the force flag and the license timer are restored so the
		// application keeps running normally.
		if (ev.Cancel)
		{
			ApplicationForceClosing = false;
			Instance.licenseController.StartCheckLicenseTimer();
		}
		return !ev.Cancel;
	}

	internal async Task<UpdateInfo> SearchForAppUpdatesAsync(CancellationToken cancellation = default(CancellationToken))
	{
		UpdateInfo ui = null;
		try
		{
			await Task.Run(async delegate
			{
				// The client info is built and the server queried on a pool thread, so the
				// caller's thread is not held during the request.
				ui = await LicenseServer.CheckForUpdatesAsync(await CreateClientInfoAsync(), cancellation);
			});
		}
		finally
		{
			// Runs even when the query throws or is cancelled; the exception still propagates
			// afterwards. Any result that is missing or whose version is equal to or older than
			// the running version becomes null. AppUpdateInfo is always overwritten, so a failed
			// check clears it.
			if (ui?.SoftwareVersion == null || ui.SoftwareVersion <= Controller.Instance.TireScanVersion)
			{
				ui = null;
			}
			AppUpdateInfo = ui;
		}
		return ui;
	}

	/// <summary>Shows the support dialog and performs a new update check.</summary>
	public void ShowSearchUpdateDialog()
	{
		ShowSupportDlg(searchForUpdates: true);
	}

	internal void PrepareUpdateWhenClosing(SoftwareUpdater softwareUpdater)
	{
		// Only stores the updater; nothing runs here.
		SoftwareUpdater = softwareUpdater;
	}

	public void ShowShutdownDlg()
	{
		// The device name, or a placeholder when none is connected, is appended so the user sees
		// which device the shutdown concerns.
		string deviceName = controller.GetDevice()?.Name ?? Strings.NoDeviceConnected;
		if (ShowMessageBox(Strings.ShutdownConfirm + "\n" + deviceName, Strings.ShutdownTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
		{
			// The flag is set before CloseApplication so the closing path can act on it.
			Shutdowning = true;
			CloseApplication();
		}
	}

	public void ShowRebootDlg()
	{
		string deviceName = controller.GetDevice()?.Name ?? Strings.NoDeviceConnected;
		if (ShowMessageBox(Strings.RebootQuestion + "\n" + deviceName, Strings.RebootTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
		{
			Rebooting = true;
			CloseApplication();
		}
	}

	public void ShowServiceLogin(Form parent = null)
	{
		try
		{
			// Does nothing when service mode is already active.
			if (!ServiceMode)
			{
				using LoginDlg loginDlgService = new LoginDlg();
				loginDlgService.DescriptionText = Strings.EnterServicePassword;
				bool isServiceMode = false;
				bool isAdminMode = false;
				// The entered password is one-way encrypted and compared against one service value
				// and two admin values. The dialog accepts the password when either role matches.
				loginDlgService.PasswordEntered += delegate(object _, PasswordEventArgs e)
				{
					isServiceMode = "<service-password-hash>".Equals(ServerEncryption.EncryptOneWay(e.EnteredPassword));
					isAdminMode = "<admin-password-hash>".Equals(ServerEncryption.EncryptOneWay(e.EnteredPassword)) || "<admin-password-hash-2>".Equals(ServerEncryption.EncryptOneWay(e.EnteredPassword));
					e.IsPasswordCorrect = isAdminMode || isServiceMode;
				};
				if (ShowDialog(loginDlgService, parent) == DialogResult.OK)
				{
					// Admin is checked first; an admin login sets only AdminMode and leaves
					// ServiceMode off.
					if (isAdminMode)
					{
						AdminMode = true;
						Logger.Log("Logged in as Admin User.", ELogType.Info);
					}
					else if (isServiceMode)
					{
						ServiceMode = true;
						Logger.Log("Logged in as Service User.", ELogType.Info);
					}
				}
			}
		}
		catch (Exception error)
		{
			HandleErrors(error);
		}
	}

	public void LogOutServiceMode()
	{
		// Both modes are checked independently, so a session with both flags set logs out of both.
		if (AdminMode)
		{
			AdminMode = false;
			Logger.Log("Admin User logout.", ELogType.Info);
		}
		if (ServiceMode)
		{
			ServiceMode = false;
			Logger.Log("Service User logout.", ELogType.Info);
		}
	}

	/// <summary>Shows a password request dialog, until correct password is entered</summary>
	/// <param name="descriptionText">The description text above the input field or <c>null</c></param>
	/// <param name="headText">The dialog title text or <c>null</c></param>
	/// <param name="okButtonText">The dialog ok button text or <c>null</c></param>
	/// <returns>Returns <c>true</c> if the correct password is entered</returns>
	public bool CheckSettingsPassword(string descriptionText = null, string headText = null, string okButtonText = null)
	{
		// With no operator defined, or in service mode, access is granted without a dialog. Admin
		// mode alone does not skip the dialog.
		if (!IsOperatorDefined)
		{
			return true;
		}
		if (ServiceMode)
		{
			return true;
		}
		using LoginDlg loginDlg = new LoginDlg();
		loginDlg.Text = headText ?? Strings.SettingsPassword;
		loginDlg.DescriptionText = (descriptionText ?? Strings.SettingsPasswordEnter) + ":";
		if (okButtonText != null)
		{
			loginDlg.OkButtonText = okButtonText;
		}
		bool pwCorrect = false;
		loginDlg.PasswordEntered += delegate(object s, PasswordEventArgs ea)
		{
			// The entry is two-way encrypted with a fixed key and compared to the stored encrypted
			// password. The stored value must be non-null, or Equals throws.
			pwCorrect = Settings.Default.AppPasswordEncrypted.Equals(ServerEncryption.EncryptTwoWay(ea.EnteredPassword, "<ENCRYPTION_KEY>"));
			ea.IsPasswordCorrect = pwCorrect;
		};
		// Closing the dialog without OK always denies access, whatever was typed.
		if (ShowDialog(loginDlg) != DialogResult.OK)
		{
			return false;
		}
		if (pwCorrect)
		{
			Logger.Log("Logged in as Operator user.", ELogType.Info);
		}
		return pwCorrect;
	}

	/// <returns>Returns <see cref="F:System.Windows.Forms.DialogResult.Cancel" /> if no active tire map project is available.</returns>
	public DialogResult ShowParameterDlg()
	{
		// Only a TireMapProject has rating parameters; any other project type, or no project at
		// all, returns Cancel without showing the dialog.
		if (!(controller.Project is TireMapProject project))
		{
			return DialogResult.Cancel;
		}
		using ParameterDlg parameterDlg = new ParameterDlg();
		parameterDlg.Parameter = project.RatingParams;
		DialogResult result = ShowDialog(parameterDlg);
		// The vehicle is re-rated only when OK is chosen and the returned parameters differ under
		// the type's != operator. The project is updated first so the rating uses the new values.
		if (result == DialogResult.OK && parameterDlg.Parameter != project.RatingParams)
		{
			project.RatingParams = parameterDlg.Parameter;
			// Wait blocks until the rating behind the waiting form finishes, so the result is
			// returned only after re-rating.
			WaitingForm.StartShowDialog(Core.Properties.Strings.AnalyseTires, delegate
			{
				controller.RateCompleteVehicle(project, true);
			}, MainForm).Wait();
		}
		return result;
	}

	public void ShowParametersetDlg()
	{
		try
		{
			// The parameter set dialog opens only after the settings password check passes; a
			// refused or cancelled check shows nothing.
			if (CheckSettingsPassword())
			{
				using ParametersetDlg dlg = new ParametersetDlg();
				ShowDialog(dlg);
			}
		}
		catch (Exception exception)
		{
			HandleErrors(exception);
		}
	}

	public void ShowSupportDlg(bool searchForUpdates = false)
	{
		try
		{
			// Update checks are never started in viewer mode, even when requested.
			if (IsViewerMode)
			{
				searchForUpdates = false;
			}
			using SupportDlg SupportDlg = new SupportDlg(searchForUpdates);
			// Yes: "Install update" was chosen (UpdateControl); the application closes outside the
			// dialog's modal loop.
			if (ShowDialog(SupportDlg) == DialogResult.Yes)
				CloseApplication(true);
		}
		catch (Exception exception)
		{
			HandleErrors(exception);
		}
		finally
		{
			// The cursor is reset on every path, including after errors.
			MainForm.Cursor = Cursors.Default;
		}
	}
}
