/*
 * Connects user-facing dialogs to the project controller and exporter. It opens and saves project
 * files, runs manual and automatic exports, shows the settings, device and analysis dialogs,
 * tracks the linked device and manages a per-user autostart value in the Windows registry.
 * Long-running steps are passed as actions to WaitingForm.StartShowDialog, which is awaited while
 * the action sets a captured local that the method then returns. Methods that may run off the GUI
 * thread check InvokeRequired and re-enter themselves through InvokeOnGuiThread. Export progress
 * is reported through ExportStatusChanged and the CustomerExtension hooks.
 */
using CyneRa.PelleRio.Interfaces;
using LANNELIO;
using LANNELIO.Devices;
using LANNELIO.IO;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Extension;
using Tirescan.Forms;
using Path = System.IO.Path;

namespace Tirescan.Gui
{
	/// <summary>
	/// Provides a GUI for most functions.
	/// </summary>
	/// 
	/// <remarks>
	/// Only a few functions are not covered by this class.
	/// </remarks>
	public sealed partial class GuiController : INotifyPropertyChanged, IDisposable
	{

		#region CrateLayoutMeasurementSequences Xml

		/// <summary>
		/// Writes each layout and its sequence settings as a Sequence element under a Sequences
		/// root. A null or empty input returns "" instead of an empty root, so "" stands for no
		/// custom sequences. The start location, direction and twin priority enums are stored as
		/// integers. For example, one entry with direction value 1 and two tire positions gives one
		/// Sequence with Direction 1 and two TirePos children under CustomSequence.
		/// </summary>
		internal static string CreateLayoutMeasurementSequencesSaveString(IEnumerable<KeyValuePair<TireLayout, ScanSequenceWay>> customSequenceLayouts)
		{
			if (customSequenceLayouts != null && customSequenceLayouts.Any())
			{
				using var sb = new StringWriter();
				XmlWriterSettings settings = new XmlWriterSettings();
				settings.ConformanceLevel = ConformanceLevel.Document;
				using (XmlWriter xw = XmlWriter.Create(sb, settings))
				{
					xw.WriteStartElement("Sequences");
					foreach (var itm in customSequenceLayouts)
					{
						xw.WriteStartElement("Sequence");
						var layout = itm.Key;
						if (layout == null)
						{
							// A null key stops the whole serialization with this exception before
							// any string is returned.
							throw new InvalidOperationException("Sequence layout cannot be null");
						}
						var seq = itm.Value;
						var layoutString = layout.ToParseString();
						xw.WriteStartElement("Layout");
						// WriteRaw copies the parse string into the Layout element without
						// escaping it.
						xw.WriteRaw(layoutString);
						xw.WriteEndElement();
						xw.WriteElementString("StartLocation", ((int)seq.DefaultStartLocation).ToString());
						xw.WriteElementString("Direction", ((int)seq.Direction).ToString());
						xw.WriteElementString("TwinPriority", ((int)seq.TwinPriority).ToString());
						xw.WriteStartElement("CustomSequence");
						// A null custom sequence becomes an empty CustomSequence element, so every
						// Sequence has the same set of children.
						var seqTires = seq.CustomSequence ?? new TirePosition[0];
						foreach (var tire in seqTires)
						{
							xw.WriteElementString("TirePos", tire.ToPositionString());
						}
						xw.WriteEndElement();
						xw.WriteEndElement();
					}
					xw.WriteEndElement();
				}
				// The string is read only after the XmlWriter's using block ends, because
				// disposing the writer flushes its buffered output into the StringWriter.
				return sb.ToString();
			}
			return "";
		}

		#endregion

		#region Controller Updated

		private void OnScanSequenceChanged(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Only tire maps notify the customer extension, using their location in standardized form.
		/// Every added map, tire map or not, then gets the app's custom properties applied with
		/// false as the second argument.
		/// </summary>
		void OnMapAdded(object sender, MapEventArgs e)
		{
			var tireMap = e.Map as BaseTireMap;
			if (tireMap != null)
			{
				CustomerExtension?.OnTireAdded(LANNELIO.Translator.TranslateTirePosStandardized(tireMap.GetLocation()));
			}
			UpdateMapByAppCustomProperties(e.Map, false);
		}

		/// <summary>
		/// As an async void handler, an unhandled exception here would have no caller to catch it,
		/// so plausibility failures are logged instead. Tire status changes run the same check.
		/// </summary>
		async void OnTireDataChanged(object sender, PropertyChangedEventArgs e)
		{
			try
			{
				await UpdateInputFieldsPlausibilityAsync();
			}
			catch (Exception ex)
			{
				Logger.Log(ex, "Failed to check tire info plausibility.", ELogType.Error);
			}
		}

		async void OnTireStatusChanged(object sender, MapEventArgs e)
		{
			try
			{
				await UpdateInputFieldsPlausibilityAsync();
			}
			catch (Exception ex)
			{
				Logger.Log(ex, "Failed to check tire info plausibility.", ELogType.Error);
			}
		}

		#endregion Controller Updated

		#region Autostart


		/// <summary>
		/// Let the main application to run after the next system start.
		/// </summary>
		public static void AddAutoStartRegistry()
		{
			var appName = ApplicationPaths.ApplicationName;
			var exePath = ApplicationPaths.GetApplicationExe();
			var key = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
			// The Run value is written only when the executable path has a file extension;
			// otherwise the registry is left unchanged.
			if (Path.HasExtension(exePath))
			{
				Registry.CurrentUser.OpenSubKey(key, true).SetValue(appName, exePath);
			}
		}


		/// <summary>
		/// Checks if the main application is registered for running after the next system start.
		/// </summary>
		/// <returns>True, if the main application is registered for running after the next system start.</returns>
		public static bool IsAutoStartRegistered()
		{
			var appName = ApplicationPaths.ApplicationName;
			var exePath = ApplicationPaths.GetApplicationExe();
			var key = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
			// The value counts as registered only when its string equals the current exe path
			// exactly. A value that points to another path returns false.
			return Registry.CurrentUser.OpenSubKey(key, true).GetValue(appName) as string == exePath;
		}


		/// <summary>
		/// Removes the main application from the autostart after the next system start.
		/// </summary>
		public static void RemoveAutoStartRegistry()
		{
			var AppName = Assembly.GetEntryAssembly().GetName().Name;
			var Key = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
			// DeleteValue with only a name throws when the value does not exist, so this succeeds
			// only for an existing entry.
			Registry.CurrentUser.OpenSubKey(Key, true).DeleteValue(AppName);
		}

		#endregion Autostart



		#region File

		public DialogResult ShowUnsavedChangesDlg(bool allowCancel)
		{
			// Cancel is offered only when allowCancel is true. The caller gets the chosen
			// DialogResult unchanged.
			MessageBoxButtons buttons = allowCancel ? MessageBoxButtons.YesNoCancel : MessageBoxButtons.YesNo;
			return ShowMessageBox(Properties.Strings.SaveUnsavedProject, Properties.Strings.SaveUnsavedProjectTitle, buttons, MessageBoxIcon.Question, null);
		}

		public async Task OpenProject()
		{
			using (var openFileDialog = new TsOpenFileDialog())
			{
				openFileDialog.Title = Properties.Strings.OpenProject;
				openFileDialog.Filter = $"{Properties.Strings.GufFileFormat}|*.tisc;*.tiscz;*.hdp;*.guf|All Files|*.*";
				if (openFileDialog.ShowDialog(MainForm) == DialogResult.OK)
				{
					// The wait cursor is set only after the user confirms a file, and the finally
					// block restores it even when opening throws.
					Cursor = Cursors.WaitCursor;
					try
					{
						await OpenProject(openFileDialog.FileName);
						var frm = MainForm;
						if (frm != null)
						{
							// Activation is queued on the GUI thread, so the main form is brought
							// to the front and focused after the project has loaded.
							BeginInvokeOnGuiThread(new MethodInvoker(() =>
							{
								frm.Activate();
								frm.Focus();
							}));
						}
					}
					finally
					{
						Cursor = Cursors.Default;
					}
				}
			}
		}

		/// <summary>
		/// The file is read inside the waiting dialog's action. A null result from
		/// OpenProjectFromGuf sets abort, keeps the current project and returns false. Only a
		/// TireMapProject switches the main page to a new VehiclePage; other project types keep the
		/// page and still return true.
		/// </summary>
		public async Task<bool> OpenProject(string path)
		{
			bool abort = false;
			await WaitingForm.StartShowDialog(string.Format(Properties.Strings.OpenFile, Path.GetFileName(path)), new Action(() =>
			{
				var project = controller.OpenProjectFromGuf(path);
				if (project != null)
				{
					controller.Project = project;
				}
				else
				{
					abort = true;
				}
			}), MainForm);
			if (abort)
			{
				return false;
			}
			if (controller.Project is TireMapProject)
			{
				this.SetMainPage<VehiclePage>(new VehiclePage());
			}
			return true;
		}

		#endregion File

		#region Form open
		public static void OpenDirectory(string directory, bool allowCreate = true)
		{
			// A null or empty path does nothing. A missing directory is created only when
			// allowCreate is true and the user confirms with the Create button.
			if (string.IsNullOrEmpty(directory))
			{
				return;
			}
			if (!Directory.Exists(directory))
			{
				if (!allowCreate)
				{
					return;
				}
				if (ShowMessageBox(string.Format(Properties.Strings.Directory_X_NotExists_CreateQ, directory), "", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, ButtonTexts.FromOk(Properties.Strings.Create)) != DialogResult.OK)
				{
					return;
				}
				Directory.CreateDirectory(directory);
			}
			// UseShellExecute makes the shell open the directory instead of trying to start it as
			// a program.
			Process.Start(new ProcessStartInfo(directory) { UseShellExecute = true });
		}
		#endregion Offer Form open

		#region Linked Device

		public bool HasLinkedDevice()
		{
			return GetLinkedDevice() != null;
		}

		public AutoConnectDevice GetLinkedDevice()
		{
			// A FixedDevice takes precedence and is converted from its serial number, product type
			// and stationary flag. Otherwise the first auto-connect entry is returned, or null
			// when the list is empty.
			var dev = this.FixedDevice;
			if (dev != null)
			{
				return new AutoConnectDevice(dev.Serialnumber, dev.ProductType, dev.IsStationarySystem);
			}
			return this.DeviceAutoConnectList.FirstOrDefault();
		}

		/// <summary>
		/// Linking replaces the whole auto-connect list with a one-element array, so only one
		/// device is remembered. Null clears the list, and the design refresh is queued only when a
		/// device is set.
		/// </summary>
		public void SetLinkedDevice(AutoConnectDevice device)
		{
			if (device != null)
			{
				this.DeviceAutoConnectList = new[] { device };
				BeginInvokeOnGuiThread(() => UpdateDesign(true));
			}
			else
			{
				this.DeviceAutoConnectList = null;
			}
		}

		/// <summary>
		/// Besides linking, this overload sets the header to the device's product name, or to the
		/// application name when unlinking.
		/// </summary>
		public void SetLinkedDevice(Device device)
		{
			if (device != null)
			{
				SetLinkedDevice(new AutoConnectDevice(device.Serialnumber, device.ProductType, device.IsStationarySystem));
				SetHeaderTextAutomatic(device.ProductName);
			}
			else
			{
				UnlinkDevice();
				SetHeaderTextAutomatic(ApplicationPaths.ApplicationName);
			}
		}

		public void UnlinkDevice()
		{
			// The cast selects the AutoConnectDevice overload; a bare null would be ambiguous
			// between the two SetLinkedDevice overloads.
			SetLinkedDevice((AutoConnectDevice)null);
			SetHeaderTextAutomatic(ApplicationPaths.ApplicationName);
		}

		private void SetHeaderTextAutomatic(string headerText)
		{
			// Off the GUI thread the method calls itself through InvokeOnGuiThread, so HeaderText
			// is assigned only on the GUI thread.
			if (InvokeRequired)
			{
				InvokeOnGuiThread(() => SetHeaderTextAutomatic(headerText));
			}
			else
			{
				this.HeaderText = headerText;
			}
		}
		#endregion Linked Device

		#region Import/Export

		public DialogResult ShowTireScanFileSaveFileDlg(ref string filepath)
		{
			// A ref parameter can't be captured by a lambda. The marshalled call therefore writes
			// into the local path, which is then copied back to filepath.
			if (InvokeRequired)
			{
				string path = "";
				var invokeResult = (DialogResult)InvokeOnGuiThread(new Func<DialogResult>(() => ShowTireScanFileSaveFileDlg(ref path)));
				filepath = path;
				return invokeResult;
			}
			using (var dlg = new TsSaveFileDialog())
			{
				// Builds two filters, "(*.tisc)|*.tisc" and "(*.tiscz)|*.tiscz", each with its
				// localized label.
				dlg.Filter = string.Format(Properties.Strings.GufFileFormat + " (*{0})|*{0}|" + Properties.Strings.GufFileFormatCompressed + " (*{1})|*{1}", ".tisc", ".tiscz");
				// FilterIndex is 1-based: 2 selects the compressed .tiscz filter when CompressGuf
				// is set, and 1 selects .tisc.
				dlg.FilterIndex = Properties.Settings.Default.CompressGuf ? 2 : 1;
				dlg.Title = Properties.Strings.SaveTo;
				// The start folder is taken from the given path, otherwise from the current
				// project file if it exists. The file name is the given one or CreateDefaultName's
				// result. filepath changes only when the user confirms with OK.
				if (!string.IsNullOrEmpty(filepath))
				{
					dlg.InitialDirectory = Path.GetDirectoryName(filepath);
				}
				else if (File.Exists(controller.Project.FilePath))
				{
					dlg.InitialDirectory = Path.GetDirectoryName(controller.Project.FilePath);
				}
				if (!string.IsNullOrEmpty(filepath))
				{
					dlg.FileName = Path.GetFileName(filepath);
				}
				else
				{
					dlg.FileName = controller.CreateDefaultName();
				}
				var result = dlg.ShowDialog(MainForm);
				if (result == DialogResult.OK)
				{
					filepath = dlg.FileName;
				}
				return result;
			}
		}

		public DialogResult ShowSaveUnderProjectDlg(ref string path, bool explicitUserPath = false)
		{
			// With no project, OK is returned and path is left unchanged. Without an explicit user
			// request, an existing project path is reused and OK is returned without showing a
			// dialog.
			if (controller.Project != null)
			{
				if (!explicitUserPath && !string.IsNullOrEmpty(controller.Project.FilePath))
				{
					path = controller.Project.FilePath;
				}
				else
				{
					return ShowTireScanFileSaveFileDlg(ref path);
				}
			}
			return DialogResult.OK;
		}

		public void SaveProjectTo(string filepath, bool allowRetry = true) => SaveProjectTo(controller.Project, filepath, allowRetry);

		public void SaveProjectTo(IMapProject project, string filepath, bool allowRetry = true)
		{
			// A project with no Id takes the file name without its extension, so "Truck12.tisc"
			// gives Id "Truck12". The assignment runs through InvokeOnGuiThread before saving.
			if (string.IsNullOrWhiteSpace(project.Id))
			{
				InvokeOnGuiThread(new Action(() => { project.Id = Path.GetFileNameWithoutExtension(filepath); }));
			}
			TsProjectExporter.SaveProjectTo(project, filepath, allowRetry);
			// The event fires only after SaveProjectTo returns; if saving throws, it is not
			// raised.
			ExportStatusChanged?.Invoke(this, EventArgs.Empty);
		}

		public async Task<bool> ShowSaveProjectDlg(string filepath)
		{
			try
			{
				// An exception thrown while the save is awaited is shown through HandleErrors and
				// turns the result into false.
				await WaitingForm.StartShowDialog(string.Format(Properties.Strings.Saving, Path.GetFileName(filepath)), new Action(() => SaveProjectTo(filepath, true)), MainForm);
			}
			catch (Exception ex)
			{
				HandleErrors(ex, "", "", MessageBoxButtons.OK, MessageBoxIcon.Error, null);
				return false;
			}
			return true;
		}

		/// <summary>
		/// This overload exports using the autoExportInfo field.
		/// </summary>
		public bool ExportXml(string filepath, bool allowRetry = true) => ExportXml(filepath, autoExportInfo, allowRetry);

		public bool ExportXml(string filepath, ExportInfo exportInfo, bool allowRetry = true) => GetCurrentProjectExporter().ExportXml(filepath, exportInfo, allowRetry);

		#endregion Import/Export

		#region Settings

		public DialogResult ShowSettingsDlg(ESettingsTabs selectTab = ESettingsTabs.TabGeneral)
		{
			try
			{
				// The password check comes first. After that, the current settings are saved
				// before the form opens.
				if (!CheckSettingsPassword(null, null, null))
				{
					return DialogResult.Cancel;
				}
				SaveAllSettings(true);
				// The log names the first matching role, checked in order: admin, service,
				// operator, then plain user.
				string user = AdminMode ? "Admin user" : ServiceMode ? "Service user" : IsOperatorDefined ? "Operator user" : "user";
				Logger.Log("Open Settings page with " + user, ELogType.Info);
				using (var settingsForm = new SettingsForm(selectTab))
				{
					settingsForm.StartPosition = FormStartPosition.CenterParent;
					var result = ShowDialog(settingsForm, null);
					if (settingsForm.IsSaved)
					{
						Logger.Log("Settings changes saved.", ELogType.Info);
						// After a save, settings and design are refreshed. Custom properties are
						// reapplied only for the field lists that changed. Plausibility is checked
						// again, mandatory-input listeners are notified, and the printout is
						// cleared.
						UpdateSettings();
						UpdateDesign(true);
						if (settingsForm.CustomVehicleFieldListChanged)
						{
							UpdateProjectByAppCustomProperties(true);
						}
						if (settingsForm.CustomTireFieldListChanged)
						{
							UpdateAllMapsByAppCustomProperties(true);
						}
						UpdateInputFieldsPlausibilityAsync();
						MandatoryInputsChanged?.Invoke(this, EventArgs.Empty);
						controller.ClearPrintout();
					}
					else
					{
						Logger.Log("Settings changes aborted.", ELogType.Info);
					}
					return result;
				}
			}
			catch (Exception ex)
			{
				// Any error is shown to the user and reported to the caller as DialogResult.None.
				HandleErrors(ex, "", "", MessageBoxButtons.OK, MessageBoxIcon.Error, null);
				return DialogResult.None;
			}
		}

		public DialogResult ShowDeviceDlg()
		{
			if (InvokeRequired)
			{
				return (DialogResult)InvokeOnGuiThread(new Func<DialogResult>(ShowDeviceDlg));
			}
			try
			{
				var device = controller.GetDevice();
				// A connected device opens its settings dialog. Otherwise a device selection
				// dialog is shown, unless one is already open, in which case None is returned.
				if (device != null && device.IsConnected)
				{
					using (var deviceDlg = new DeviceSettingsDlg(device))
					{
						return ShowDialog(deviceDlg, null);
					}
				}
				if (!this.IsDialogShown<SelectDeviceDlg>())
				{
					using (var selectDlg = new SelectDeviceDlg())
					{
						return ShowDialog(selectDlg, null);
					}
				}
				return DialogResult.None;
			}
			catch (Exception ex)
			{
				HandleErrors(ex, "", "", MessageBoxButtons.OK, MessageBoxIcon.Error, null);
				return DialogResult.Abort;
			}
		}

		#endregion Settings

		#region Dialogs

		public async Task<DialogResult> ShowAnalysisPage(BaseTireMap tire)
		{
			// Without the analysis module the method returns Abort and shows nothing.
			if (!CheckForModule(ESoftwareModuleId.TS_Analyse, true))
			{
				return DialogResult.Abort;
			}
			using (Form form = new DefaultDialogForm())
			{
				bool rerateTire = false;
				// The handler only records whether this particular tire's data changed while the
				// dialog was open. The tire is compared by reference.
				MapEventHandler onMapDataChanged = (sender, e) =>
				{
					if (ReferenceEquals(e.Map, tire))
					{
						rerateTire = true;
					}
				};
				DialogResult dlgResult;
				try
				{
					controller.TeadDepthMapDataChanged += onMapDataChanged;
					form.Text = Properties.Strings.Tire + " " + tire.GetLocationString(true);
					form.ShowIcon = true;
					form.ShowInTaskbar = true;
					form.StartPosition = FormStartPosition.CenterParent;
					form.MinimumSize = new System.Drawing.Size(500, 300);
					// The size is 80% of the main form, with a minimum of 500x300. For example, a
					// 1200x800 main form gives 960x640.
					form.Width = (int)Math.Round(MainForm.Width * 0.8f);
					form.Height = (int)Math.Round(MainForm.Height * 0.8f);
					var analysisView = new AnalysisView(tire);
					analysisView.Dock = DockStyle.Fill;
					form.Controls.Add(analysisView);
					analysisView.ZoomToFit();
					dlgResult = ShowDialog(form, null);
				}
				finally
				{
					// Unsubscribing in finally removes the handler from the controller event even
					// when ShowDialog throws.
					controller.TeadDepthMapDataChanged -= onMapDataChanged;
				}
				if (rerateTire)
				{
					// Rerating runs off the GUI thread and only after a change: tread depths are
					// recalculated and the tire is rated. For a TireMap, its vehicle project is
					// rated as well.
					await Task.Run(() =>
					{
						Controller.Instance.CalculateTreadDepths(tire);
						Controller.Instance.RateTire(tire, true);
						if (tire is TireMap)
						{
							Controller.Instance.RateVehicle(tire.VehicleProject);
						}
					});
				}
				return dlgResult;
			}
		}

		public bool ShowMissingIdDlg()
		{
			var project = controller.Project;
			// With no project, no Id is needed, so the method reports success without a dialog.
			if (project == null)
			{
				return true;
			}
			if (InvokeRequired)
			{
				return (bool)InvokeOnGuiThread(new Func<bool>(ShowMissingIdDlg));
			}
			using (var missingIdDlg = new MissingIdDlg())
			{
				missingIdDlg.Id = controller.CreateExportFilename(Properties.Settings.Default.GenerateExportNameForMissingID);
				// The Id is changed only on OK with a non-empty value. Otherwise false is returned
				// and the project keeps its Id.
				if (ShowDialog(missingIdDlg, null) == DialogResult.OK && !string.IsNullOrEmpty(missingIdDlg.Id))
				{
					project.Id = missingIdDlg.Id;
					return true;
				}
				return false;
			}
		}

		internal bool AutoExport(StatusToken cancellation)
		{
			var project = controller.Project;
			var exportInfo = autoExportInfo;
			// A missing token is replaced, so the cancellation checks below always have a token to
			// test.
			if (cancellation == null)
			{
				cancellation = new StatusToken();
			}
			string exportDirectory = AutoExportDefaultDirectory;
			// && binds tighter than ||, so the export fails when the directory is empty, or when
			// it is an FTP path whose host is blank. The token is cancelled before the warning is
			// thrown.
			if (string.IsNullOrEmpty(exportDirectory) || LANNELIO.IO.Path.IsAnFtpPath(exportDirectory) && string.IsNullOrWhiteSpace(new Uri(exportDirectory).Host))
			{
				cancellation.Cancel();
				throw new WarningException(Properties.ErrorStrings.AUTO_EXPORT_PATH_NOT_SPECIFIED);
			}
			if (TsProjectExporter.CreateExportDirectoryName(project, out string directoryName) == EExportResult.Aborted)
			{
				return false;
			}
			// The parts are joined by plain concatenation, so the default directory must end with
			// a separator for the name to form a subfolder.
			string exportPath = exportDirectory + directoryName;
			UpdateAutoExportInfo(exportInfo);
			// The print and Milanix steps below are skipped once they are marked finished. A null
			// or finished exportInfo skips everything, and the result then depends only on the
			// token.
			if (exportInfo != null && !exportInfo.IsFinished())
			{
				cancellation.StatusText = Properties.Strings.Exporting;
				if (ExportFiles(exportPath, cancellation) == EExportResult.Aborted)
				{
					return false;
				}
				if (!exportInfo.PrintProtocol.IsFinished)
				{
					// Printing repeats while the user picks Retry. When printing is not supported,
					// the protocol is still marked completed.
					if (controller.IsPrintoutSupported(project))
					{
						bool retry;
						do
						{
							retry = false;
							try
							{
								cancellation.StatusText = Properties.Strings.Printing;
								if (!controller.PrintPrintout(cancellation.CancellationToken, false))
								{
									Log("Protocol printing aborted.", ELogType.Info);
									return false;
								}
								Log("Protocol printed.", ELogType.Info);
							}
							catch (Exception ex)
							{
								var errorResult = HandleErrors(ex, "", "", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Error, null);
								// Only Abort or Cancel stops the export; Ignore leaves retry false, so the
								// protocol is marked completed below despite the error.
								if (errorResult == DialogResult.Abort || errorResult == DialogResult.Cancel)
								{
									return false;
								}
								retry = errorResult == DialogResult.Retry;
							}
						}
						while (retry);
					}
					exportInfo.PrintProtocol.IsCompleted = true;
				}
				if (cancellation.IsCancellationRequested)
				{
					return false;
				}
				if (!exportInfo.MilanixExport.IsFinished)
				{
					// With no current order, the Milanix step is marked complete without
					// exporting. Otherwise completion follows AsaFinishOrder's result.
					if (MilanixCurrentOrder != null)
					{
						cancellation.StatusText = Properties.AsaStrings.ExportToMilanix;
						exportInfo.MilanixExport.IsCompleted = AsaFinishOrder();
					}
					else
					{
						exportInfo.MilanixExport.IsCompleted = true;
					}
				}
				ExportStatusChanged?.Invoke(this, EventArgs.Empty);
				CustomerExtension?.OnProjectExported(new ProjectExportedEventArgs(exportPath));
			}
			// Returns false if cancellation was requested at any point, even when every step has
			// run.
			return !cancellation.IsCancellationRequested;
		}

		public async Task<EExportResult> ShowManualExportToDlgAsync()
		{
			// Without a project the method throws before any dialog is shown.
			var project = controller.Project ?? throw new Exception("No project to save.");
			try
			{
				if (!CheckInputs(project, true))
				{
					return EExportResult.Aborted;
				}
				Cursor = Cursors.WaitCursor;
				using (var filesToSaveDlg = new ExportFilesSelectionDlg())
				{
					// The checkboxes start from the last-used choices. These are written back only
					// after a folder is picked and a directory name is created, so cancelling
					// keeps the old choices.
					filesToSaveDlg.EnableProjectFile = Properties.Settings.Default.LastExportProject;
					filesToSaveDlg.EnableXml = Properties.Settings.Default.LastExportXml;
					filesToSaveDlg.EnableProtocol = Properties.Settings.Default.LastExportPdf;
					filesToSaveDlg.EnableVehiclePhotoes = Properties.Settings.Default.LastExportVehiclePhotoes;
					filesToSaveDlg.EnableTirePhotoes = Properties.Settings.Default.LastExportTirePhotoes;
					filesToSaveDlg.EnableFalseColorImage = Properties.Settings.Default.LastExportFalseColorImg;
					filesToSaveDlg.EnableRatingImage = Properties.Settings.Default.LastExportTreadDepthImg;
					if (ShowDialog(filesToSaveDlg, null) == DialogResult.OK)
					{
						using (var fileDialog = new TsFolderBrowserDialog())
						{
							fileDialog.Description = Properties.Strings.SelectDestinationDirectory;
							fileDialog.UseDescriptionForTitle = true;
							if (fileDialog.ShowDialog(MainForm) == DialogResult.OK && TsProjectExporter.CreateExportDirectoryName(project, out string directoryName) != EExportResult.Aborted)
							{
								Properties.Settings.Default.LastExportProject = filesToSaveDlg.EnableProjectFile;
								Properties.Settings.Default.LastExportXml = filesToSaveDlg.EnableXml;
								Properties.Settings.Default.LastExportPdf = filesToSaveDlg.EnableProtocol;
								Properties.Settings.Default.LastExportVehiclePhotoes = filesToSaveDlg.EnableVehiclePhotoes;
								Properties.Settings.Default.LastExportTirePhotoes = filesToSaveDlg.EnableTirePhotoes;
								Properties.Settings.Default.LastExportFalseColorImg = filesToSaveDlg.EnableFalseColorImage;
								Properties.Settings.Default.LastExportTreadDepthImg = filesToSaveDlg.EnableRatingImage;
								var exportInfo = new ExportInfo();
								// The general export settings are applied first and the dialog's
								// selection second.
								UpdateExportInfo(exportInfo);
								filesToSaveDlg.UpdateExportInfo(exportInfo);
								var cancellation = new StatusToken();
								// result starts as Aborted, so it stays Aborted unless ExportFiles
								// runs and returns something else.
								var result = EExportResult.Aborted;
								await WaitingForm.StartShowDialog(cancellation, new Action(() =>
								{
									// The folder and directory name are joined, so the export lands
									// in a new subfolder of the chosen folder.
									result = ExportFiles(Path.Combine(fileDialog.SelectedPath, directoryName), exportInfo, cancellation);
								}), MainForm);
								return result;
							}
						}
					}
				}
				return EExportResult.Aborted;
			}
			finally
			{
				// The cursor is reset on every path, including early returns and exceptions.
				Cursor = Cursors.Default;
			}
		}


		public async Task<bool> ShowExportXmlDlgAsync()
		{
			if (!CheckInputs(true))
			{
				return false;
			}
			using (var dlg = new TsSaveFileDialog())
			{
				dlg.Title = Properties.Strings.ExportXmlTitle;
				dlg.FileName = controller.CreateDefaultName();
				dlg.Filter = "XML|*.xml";
				if (dlg.ShowDialog(MainForm) == DialogResult.OK)
				{
					bool result = false;
					await WaitingForm.StartShowDialog(Properties.Strings.Exporting + " " + Path.GetFileName(dlg.FileName), new Action(() =>
					{
						// Device type and serial number come from the linked device and are empty
						// strings when no device is linked.
						var device = GetLinkedDevice();
						string deviceType = device != null ? device.DeviceType : "";
						string serialNumber = device != null ? device.SerialNumber : "";
						result = ExportXml(dlg.FileName, new ExportInfo(deviceType, serialNumber), true);
					}), MainForm);
					return result;
				}
			}
			return false;
		}

		/// <summary>
		/// Saves the printout of the current project as PDF to a file the user picks.
		/// </summary>
		public Task<bool> ShowExportPrintoutDlgAsync()
			=> ShowExportPrintoutDlgAsync("PDF|*.pdf", path => TsProjectExporter.SavePrintoutTo(controller.Project, path, true));

		/// <summary>
		/// Saves the printout of the current project as HTML (one file per page) to a file the user picks.
		/// </summary>
		public Task<bool> ShowExportPrintoutHtmlDlgAsync()
			=> ShowExportPrintoutDlgAsync("HTML|*.html", path => { controller.SaveHtmlPrintout(path); return System.IO.File.Exists(path); });

		private async Task<bool> ShowExportPrintoutDlgAsync(string filter, Func<string, bool> save)
		{
			// With no project, or when the input check fails, false is returned and no dialog is
			// shown.
			if (controller.Project == null || !CheckInputs(true))
			{
				return false;
			}
			using (var dlg = new TsSaveFileDialog())
			{
				dlg.Title = Properties.Strings.ExportPrintoutTitle;
				dlg.FileName = controller.CreateDefaultName();
				dlg.Filter = filter;
				if (dlg.ShowDialog(MainForm) == DialogResult.OK)
				{
					bool result = false;
					// The save callback runs inside the waiting dialog, and its return value is
					// the method's result. The HTML variant reports success by whether the file
					// exists afterwards.
					await WaitingForm.StartShowDialog(Properties.Strings.CreatingPrintout, new Action(() => result = save(dlg.FileName)), MainForm);
					return result;
				}
			}
			return false;
		}

		#endregion Dialogs
	}
}
