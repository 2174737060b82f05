/*
 * Handles several GUI controller tasks: choosing display and output languages from settings,
 * switching full-window mode, storing a customer logo, loading the tire autocomplete list and
 * copying article data onto tires, running a local web API with firewall rules, and working with
 * Milanix orders through asaApi. UpdateTireAutocompleteList runs the download step (at most once
 * per day unless forced) and then reads the local file in a finally block, so a local copy loads
 * even when the download fails. StartMilanixApi connects on a background task and polls until
 * connected or until StopMilanixApi sets stopMilanix. The order handlers copy vehicle data from a
 * started order into the project and clear the fields that still match when the order is aborted
 * or interrupted. AsaFinishOrder maps the project rating to a result and sends a result XML and an
 * optional PDF.
 */
using Awn = CyneRa.PelleRio;
using CyneRa.PelleRio;
using CyneRa.PelleRio.Interfaces;
using CyneRa.AwnCollection;
using CyneRa.AwnClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using LANNELIO;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Forms;
using Tirescan.Gui.Properties;
using FirewallPermission;
using Tirescan.Milanix;

#pragma warning disable 1591
namespace Tirescan.Gui
{
public sealed partial class GuiController : INotifyPropertyChanged, IDisposable
{
	public static void UpdateLanguage()
	{
		// "Auto" takes the parent of the default thread UI culture (de-DE gives de). It falls back
		// to "en" when no default culture is set; any other value is looked up by name.
		CultureInfo displayCulture = Properties.Settings.Default.Language == "Auto"
			? CultureInfo.DefaultThreadCurrentUICulture?.Parent ?? new CultureInfo("en")
			: CultureInfo.GetCultureInfo(Properties.Settings.Default.Language)!;

		// The output culture follows the display culture unless the "identical" flag is off and an
		// output language is set. "Auto" then uses the parent of the default thread culture.
		CultureInfo outputCulture = !Properties.Settings.Default.OutputLanguageIdenticalWithDisplayLanguage &&
		                            !string.IsNullOrEmpty(Properties.Settings.Default.OutputLanguage)
			? Properties.Settings.Default.OutputLanguage == "Auto"
				? CultureInfo.DefaultThreadCurrentCulture?.Parent ?? new CultureInfo("en")
				: CultureInfo.GetCultureInfo(Properties.Settings.Default.OutputLanguage)!
			: displayCulture;
		// Each culture is assigned only when it differs, so repeated calls with unchanged settings
		// leave Controller untouched.
		if (displayCulture != Controller.DisplayLanguage) Controller.DisplayLanguage = displayCulture;
		if (outputCulture != Controller.OutputLanguage) Controller.OutputLanguage = outputCulture;
	}

	public void UpdateFullWindowMode(bool performLayout)
	{
		if (MainForm is { } mainForm)
		{
			bool layoutChanged = false;
			mainForm.SuspendLayout();
			// Borderless full size applies only outside viewer mode with FullSizeMode on. In every
			// other case the form returns to a sizable border.
			if (!IsViewerMode && Properties.Settings.Default.FullSizeMode)
			{
				if (MainForm.FormBorderStyle != FormBorderStyle.None)
				{
					MainForm.FormBorderStyle = FormBorderStyle.None;
					// Setting Maximized on a form that is already maximized has no effect. Going
					// through Minimized forces a fresh maximize that uses the new borderless
					// style.
					MainForm.WindowState =  FormWindowState.Minimized;
					MainForm.WindowState =  FormWindowState.Maximized;
					MainForm.Location = Point.Empty;
					layoutChanged = true;
				}
			}
			else if (MainForm.FormBorderStyle != FormBorderStyle.Sizable)
			{
				MainForm.FormBorderStyle = FormBorderStyle.Sizable;
				layoutChanged = true;
			}
			// Layout is performed only when the border style actually changed and the caller asked
			// for it.
			mainForm.ResumeLayout(layoutChanged && performLayout);
		}
	}

	public void SetAppCustomerLogo(string? path)
	{
		if (!string.IsNullOrEmpty(path))
		{
			// Overwrites any stored logo. A null or empty path deletes it instead, and File.Delete
			// does nothing when the file is absent. Listeners are notified in both cases.
			File.Copy(path, CustomerLogoPath, true);
		}
		else
		{
			File.Delete(CustomerLogoPath);
		}

		AppCustomerLogoChanged?.Invoke(this, EventArgs.Empty);
	}

	#pragma warning restore 1591
	public async Task<Bitmap?> GetAppCustomerLogoAsync(Size maxSize)
	{
		// Loading and scaling run on the thread pool. A missing logo file yields null without
		// starting a task.
		if (!File.Exists(CustomerLogoPath)) return null;
		return await Task.Run(() =>
		{
			using Bitmap original = new Bitmap(CustomerLogoPath);
			if (maxSize.IsEmpty)
			{
				// The bitmap loaded from the file is disposed by the using, which also releases
				// the file. Every branch therefore returns a new copy.
				return new Bitmap(original);
			}

			// Comparing the width-to-height ratios of the image and the box decides which side is
			// bound. A relatively wider image takes the box width, otherwise the box height, and
			// the other side follows from GetAspactRatio.
			return ((double)original.Width / original.Height > (double)maxSize.Width / maxSize.Height)
				? new Bitmap(original, maxSize.Width, (int)(maxSize.Width / original.GetAspactRatio()))
				: new Bitmap(original, (int)(maxSize.Height * original.GetAspactRatio()), maxSize.Height);
		});
	}

	public ArticleFileInfo? GetCurrentTireArticleFileInfo()
	{
		return autocompleteListHandler?.TireArticleFileInfo;
	}

	public bool AutoDownloadAutocompleteList(bool forceUpdate)
	{
		string autoExportDefaultDirectory = AutoExportDefaultDirectory;
		// Auto-download needs an export directory. Without one a WarningException is thrown before
		// any download is considered.
		if (string.IsNullOrEmpty(autoExportDefaultDirectory))
			throw new WarningException(Tirescan.Gui.Properties.ErrorStrings.AUTO_EXPORT_PATH_NOT_SPECIFIED);

		// A download is due when forced or when the last download date lies before today. A
		// download yesterday at 23:00 makes today's first call download again.
		bool downloadRequired = forceUpdate || DateTime.Today > Properties.Settings.Default.AutoCompleteListLastDownloadDate.Date;
		if (downloadRequired)
		{
			AutocompleteListSource source;
			EnumExtensions.TryParseIfDefined(Properties.Settings.Default.AutocompleteListSource, out source);
			if (autocompleteListHandler.AutoDownloadAutocompleteList(source, forceUpdate, autoExportDefaultDirectory))
			{
				// The date is stored only when the handler reports success, so a failed or skipped
				// download is retried on the next call.
				Properties.Settings.Default.AutoCompleteListLastDownloadDate = DateTime.Now;
				return true;
			}
		}

		return false;
	}

	public async Task<ArticleFileInfo?> UpdateTireAutocompleteListAsync(bool forceDownload, bool throwDownloadError)
	{
		return await Task.Run(() => UpdateTireAutocompleteList(forceDownload, throwDownloadError)) ;
	}

	public ArticleFileInfo? UpdateTireAutocompleteList(bool forceDownload, bool throwError)
	{
		ArticleFileInfo? fileInfo = null;
		bool fileNotFound = false;
		Exception? fileNotFoundException = null;
		try
		{
			// The download step runs only when forced or when automatic updates are enabled;
			// otherwise only the local file is read.
			if (forceDownload || Properties.Settings.Default.AllowAutomaticUpdateAutocompleteList)
			{
				AutoDownloadAutocompleteList(forceDownload);
			}
		}
		catch (FileNotFoundException ex)
		{
			// A missing file during download is remembered rather than rethrown, so the decision
			// can wait until the read below shows whether a local list exists.
			fileNotFound = true;
			fileNotFoundException = ex;
		}
		catch (Exception ex)
		{
			Log("Failed to download autocomplete list: " + ex.Message, ELogType.Warning);
			// With throwError set, the download error propagates, but the finally block still
			// reads the local list first.
			if (throwError) throw;
		}
		finally
		{
			try
			{
				Log("Reading tire autocomplete list");
				fileInfo = ReadTireAutocompleteList();
				Log("Readed " + (fileInfo?.ArticleCount.ToString() ?? "-") + " items in tire autocomplete list");
			}
			catch (FileNotFoundException)
			{
				// A missing local file is raised only when the download also reported a missing
				// file and throwError is set. The download's exception is the one rethrown.
				if ((fileInfo == null || fileInfo.ArticleCount == 0) && fileNotFound && throwError)
				{
					throw fileNotFoundException ?? new FileNotFoundException();
				}
			}
			catch (Exception ex)
			{
				if (throwError) throw;
				// Without throwError a read failure is only logged, and the method returns null.
				Log("Failed to update autocomplete list: " + ex.Message, ELogType.Warning);
			}
		}

		return fileInfo;
	}

	public async Task<ArticleFileInfo?> ReadTireAutocompleteListAsync()
	{
		// When called through this wrapper, the change events in ReadTireAutocompleteList are
		// raised on a thread-pool thread.
		return await Task.Run(ReadTireAutocompleteList);
	}

	public ArticleFileInfo? ReadTireAutocompleteList()
	{
		string filePath = GetTireAutocompleteLocalFilePath();
		ArticleFileInfo? fileInfo = autocompleteListHandler.ReadTireAutocompleteList(filePath);
		// Both events fire after every read, including one that returns null.
		AutocompleteSourcesChanged?.Invoke(this, EventArgs.Empty);
		TireAutocompleteListChanged?.Invoke(this, EventArgs.Empty);
		return fileInfo;
	}

	public string GetTireAutocompleteLocalFilePath()
	{
		// The local file path depends on the configured list source, so changing the setting
		// switches which file is read.
		EnumExtensions.TryParseIfDefined(Properties.Settings.Default.AutocompleteListSource, out AutocompleteListSource source);
		return TireAutocompleteSourceHandler.GetTireAutocompleteLocalFilePath(source);
	}

	public TireAutocompleteSource? GetTireAutocompleteSource()
	{
		return autocompleteListHandler?.TireAutocompleteSource;
	}

	public void SetArticleToTire(TireArticle? article, TireMap destTire)
	{
		// A null tire is ignored. A null article only clears ArticleId and leaves the other tire
		// fields as they were.
		if (destTire is null) return;
		if (article != null)
		{
			destTire.ArticleId = article.ID;
			destTire.Manufacturer = article.Manufacturer;
			destTire.Model = article.Model;
			destTire.TireSize = article.TireSize;
			// Optional article fields are copied only when the article sets them, so missing
			// values keep the tire's current values.
			if (article.Season.HasValue)
			{
				destTire.Season = article.Season.Value;
			}

			destTire.LoadIndex = article.LoadIndex;
			destTire.SpeedIndex = article.SpeedIndex;
			if (article.OeLabels != null) destTire.OriginalEquipmentLabels = article.OeLabels ?? Array.Empty<string>();
			if (article.SealInside != null) destTire.HasSealInside = article.HasSealInside;
			if (article.RunFlat != null) destTire.HasRunFlat = article.HasRunFlat;
			if (article.HasStuds.HasValue) destTire.HasStuds = article.HasStuds.Value;
			if (article.NoiseCancelling != null) destTire.HasNoiseCancelling = article.HasNoiseCancelling;
			// Labels are joined with ", "; ["XL","M+S"] becomes "XL, M+S".
			if (article.AdditionalLabels != null) destTire.AdditionalLabels = string.Join(", ", article.AdditionalLabels ?? Array.Empty<string>());
		}
		else
		{
			destTire.ArticleId = string.Empty;
		}
	}

	public TireArticle? GetArticleById(string? id)
	{
		if (string.IsNullOrEmpty(id)) return null;
		TireAutocompleteSource? source = autocompleteListHandler.TireAutocompleteSource;
		if (source == null) return null;
		TireArticleCollection? articles = source.Articles;
		// The ID match ignores case under the current culture and returns the first hit. It
		// returns null when the ID is empty or no source or articles are loaded.
		return articles?.FirstOrDefault(article => id.Equals(article.ID, StringComparison.CurrentCultureIgnoreCase));
	}

	public void StartWebApi()
	{
		// In viewer mode the API is never started. A second start while running throws.
		if (IsViewerMode) return;
		if (IsWebApiRunning)
		{
			throw new Exception("WebApi is already running.");
		}

		webApi = new WebApi(Tirescan.Core.Properties.Settings.Default.WebApiPort);
		webApi.RunServer();
		webApi.ApiCommandReceived += OnWebApiRequest;
	}

	public void StopWebApi()
	{
		webApi?.StopServer();
	}

	public void OnWebApiRequest(object? sender, ApiCommandEventArgs e)
	{
		try
		{
			Task<bool> task = ExecuteApiCmdAsync(e.Command, null);
			// Blocks the web API's calling thread until the command completes. A failure surfaces
			// here wrapped in an AggregateException.
			task.Wait();

			if (task.IsCompleted && task.Result == false)
			{
				// A command that returns false marks the request as aborted for the web API.
				e.IsAborted = true;
			}
		}
		catch (Exception ex)
		{
			// The error dialog is queued on the GUI thread so this thread does not wait on it. The
			// readable exception then goes back to the web API.
			BeginInvokeOnGuiThread(() => HandleErrors(ex, "WebAPI error"));
			throw MakeReadableException(ex);
		}

	}

	public void ShowWebApiHelpPage()
	{
		if (webApi == null)
		{
			throw new Exception(Tirescan.Core.Properties.ErrorStrings.WEBAPI_NOT_ACTIVE);
		}

		webApi.ShowHelpPage();
	}

	public void SetWebApiAccessibility(bool networkAccessibility)
	{
		if (networkAccessibility)
		{
			webApi?.AddFirewallEntry();
		}
		else
		{
			webApi?.RemoveFirewallEntry();
		}
	}

	public bool IsWebApiAccessable()
	{
		bool firewallIsOn = IsFirewallOn;
		// The API counts as reachable when it exists and either the firewall is off or its
		// firewall entry exists.
		return webApi != null && (!firewallIsOn || webApi.IsFirewallEntryAvailable());
	}

	public bool AllowFirewall()
	{
		// Once rules were found or added, the cached flag skips all firewall queries on later
		// calls.
		if (firewallRuleAvailable) return true;
		// With the firewall off on all profiles no rule is needed. The result is not cached, so
		// the check repeats on each call.
		if (!FirewallPermission.Firewall.IsFirewallOn(FirewallPermission.EFirewallProfiles.All))
		{
			return true;
		}

		string fullName = ApplicationPaths.GetApplicationExe();
		Rule[] rules = FirewallPermission.Firewall.GetRules(false, fullName, null, null, FirewallPermission.FWProtocol.UDP);
		bool tcpRuleAvailable = FirewallPermission.Firewall.GetRules(false, fullName, null, null, FirewallPermission.FWProtocol.TCP).Any();
		bool udpRuleAvailable = rules.Any();
		// Rules for both TCP and UDP must exist for this executable; if only one exists, the user
		// is asked and only the missing one is added.
		if (tcpRuleAvailable && udpRuleAvailable)
		{
			firewallRuleAvailable = true;
			return true;
		}
		if (ShowMessageBox(Tirescan.Gui.Properties.Strings.FirewallPermission, Tirescan.Gui.Properties.Strings.FirewallPermissionTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
		{
			string appName = ApplicationPaths.ApplicationName!;
			if (!tcpRuleAvailable)
			{
				FirewallPermission.Firewall.AddRule(new Rule
				{
					Enabled = true,
					RuleName = appName,
					Application = fullName,
					Profiles = FirewallPermission.EFirewallProfiles.All,
					Description = "The rule ensures that devices can be found in the network.",
					Protocol = FirewallPermission.FWProtocol.TCP
				});
			}

			if (!udpRuleAvailable)
			{
				FirewallPermission.Firewall.AddRule(new Rule
				{
					Enabled = true,
					RuleName = appName,
					Application = fullName,
					Profiles = FirewallPermission.EFirewallProfiles.All,
					Description = "The rule ensures that devices can be found in the network.",
					Protocol = FirewallPermission.FWProtocol.UDP
				});
			}

			firewallRuleAvailable = true;
			return true;
		}

		// Cancel leaves the flag unset, so the user is asked again on the next call.
		return false;
	}

	#region Milanix
	public void StartMilanixApi()
	{
		// A connecting task that has not finished makes this call a no-op. This keeps reconnect
		// requests from OnMilanixConnectedChanged from starting parallel attempts.
		if (IsViewerMode || milanixConnectingTask is { IsCompleted: false }) return; //Already running or not available
		// Reset before the task starts; otherwise a stop flag left from StopMilanixApi would end
		// the polling loop at once.
		stopMilanix = false;
		milanixConnectingTask = Task.Run(() =>
		{
			Thread.CurrentThread.SetNameIfEmpty("AsaConnThrd");
			try
			{
				IsMilanixApiConnecting = true;
				asaApi.DLoc = Properties.MilanixSettings.Default.AsaDLoc;
				MilanixConnectionChanged?.Invoke(this, EventArgs.Empty);
				Log($"Start connecting milanix. (Worker: {asaApi.Worker}, DLoc: {asaApi.DLoc})");
				asaApi.Connect();
				// Polls every 200 ms until connected or until StopMilanixApi sets the stop
				// flag. This is the only way to end the wait other than connecting.
				while (asaApi.IsConnected == false && stopMilanix == false)
				{
					Thread.Sleep(200);
				}

				if (asaApi.IsConnected)
				{
					Log("Connected to milanix");
				}
			}
			catch (Exception ex)
			{
				HandleErrors(ex, "milanix connection error");
			}
			finally
			{
				// Cleared in finally so that a later connection loss can trigger a reconnect in
				// OnMilanixConnectedChanged.
				IsMilanixApiConnecting = false;
			}

			// Removing before adding keeps exactly one subscription across repeated starts. This
			// runs after the try, so it also happens when connecting failed.
			asaApi.OrderListChanged -= OnMilanixOrderListChanged;
			asaApi.OrderListChanged += OnMilanixOrderListChanged;
		});
	}

	public void StopMilanixApi()
	{
		// Set first, so the polling loop ends and a disconnect does not trigger an automatic
		// reconnect.
		stopMilanix = true;
		if (asaApi == null) return;
		try
		{
			if (MilanixCurrentOrder is not null)
			{
				MilanixAbortOrder(EAsaAbortReason.ByProgram);
			}

			asaApi.OrderListChanged -= OnMilanixOrderListChanged;
			// Waits at most five seconds for the connect task. Disconnect runs afterwards even if
			// the wait or the abort threw, because those errors are only logged.
			milanixConnectingTask?.Wait(5000);
		}
		catch (Exception ex)
		{
			Log(ex);
		}

		asaApi.Disconnect();
	}

	public string GetMilanixDLoc()
	{
		// Before asaApi exists, the library's default DLoc is reported.
		return asaApi == null ? MilanixApi.GetDefaultDloc() : asaApi.DLoc;
	}

	public AwnSameRefCollection MilanixGetOrderList()
	{
		return asaApi.OrderList;
	}

	public void MilanixRefreshOrderList(bool fullRefresh)
	{
		asaApi.RefreshOrders(fullRefresh);
	}

	public bool MilanixStartOrder(int index)
	{
		return asaApi.StartOrder(index);
	}

	public bool MilanixStartOrder(IAwnSend order)
	{
		// Resolves the order to its list index and starts it by index.
		var iOrder = asaApi.GetOrderIndex(order);
		return MilanixStartOrder(iOrder);
	}

	public void MilanixInterruptOrder()
	{
		asaApi.InterruptOrder();
	}

	public void MilanixAbortOrder(EAsaAbortReason reason)
	{
		asaApi.AbortOrder(reason);
	}

	public async Task<bool> ShowMilanixFinishOrderDlg()
	{
		// Stays true unless AsaFinishOrder, which runs inside the waiting dialog, reports an
		// abort.
		bool result = true;
		await WaitingForm.StartShowDialog(AsaStrings.ExportToMilanix, () =>
		{
			result = AsaFinishOrder();
		}, MainForm);
		return result;
	}

	public bool AsaFinishOrder()
	{
		TireMapProject? project = controller.Project as TireMapProject;
		IAwnSend? asaOrder = MilanixCurrentOrder;
		// Without a TireMapProject, a rating or a current order there is nothing to send, and true
		// lets the caller continue.
		if (project is null || project.Rating is null || asaOrder is null)
		{
			return true;
		}

		// Repeats until the order is finished or the user picks Abort (returns false) or Ignore
		// (returns true); Retry loops again.
		while (true)
		{
			try
			{
				if (asaOrder.Data is AwnOrder order)
				{
					// Project vehicle data is written back to the order when any part differs.
					// Mileage is compared only when the order's value parses as an integer.
					if (project.LicensePlate != order.VehicleLicensePlate ||
					    project.VIN != order.VehicleIdentificationNumber ||
					    int.TryParse(order.VehicleMileage, out int orderMileage) && project.Mileage != orderMileage)
					{
						order.VehicleLicensePlate = project.LicensePlate;
						order.VehicleIdentificationNumber = project.VIN;
						// -1 marks an unset mileage, so the order keeps its own value in that
						// case.
						if (project.Mileage > -1)
						{
							order.VehicleMileage = project.Mileage.ToString();
						}
					}
				}
				ERatingLevel ratingLevel = project.Rating.RatingLevel;
				AwnResult awnResult;
				string resultMessage;
				// Perfect and Good map to Ok, OkMarginAbove to Marginal, CriticalMarginAbove to
				// Critical, and every other level to NotOk with the no-result message.
				switch (ratingLevel)
				{
					case ERatingLevel.Perfect:
					case ERatingLevel.Good:
						awnResult = AwnResult.Ok;
						resultMessage = AsaStrings.AsaVehicleRatingOk;
						break;
					case ERatingLevel.OkMarginAbove:
						awnResult = AwnResult.Marginal;
						resultMessage = AsaStrings.AsaVehicleRatingMarginal;
						break;
					case ERatingLevel.CriticalMarginAbove:
						awnResult = AwnResult.Critical;
						resultMessage = AsaStrings.AsaVehicleRatingCritical;
						break;
					default:
						awnResult = AwnResult.NotOk;
						resultMessage = AsaStrings.AsaNoResult;
						break;
				}

				//fill
				if (ratingLevel != ERatingLevel.None)
				{
					var linkedDevice = GetLinkedDevice();
					string? usedDevice = null, serialNumber = null;
					if (linkedDevice != null)
					{
						usedDevice = linkedDevice.DeviceType;
						serialNumber = linkedDevice.SerialNumber;
					}

					string resultPath = ApplicationPaths.GetTempPath(true) + "asaresult.xml";
					asaApi.CreateResultXml(project, resultMessage, resultPath, Properties.MilanixSettings.Default.AsaExportRimImageToXml, Properties.MilanixSettings.Default.AsaExportVehicleImageToXml, TireScanVersion, usedDevice, serialNumber, (uint)ShownDecimalPlaces, MilanixApi.GetXmlResultLanguage(DisplayLanguage));
					string resultFilePath = "";
					// The XML path is passed on only when the file was actually created; otherwise
					// an empty string is sent.
					if (File.Exists(resultPath))
					{
						resultFilePath = resultPath;
					}

					string? resultProtocolFile = null;
					if (Properties.MilanixSettings.Default.AsaExportPdf)
					{
						// A protocol that auto-export already placed remotely is reused. Otherwise
						// the printout is rendered into a new temp file.
						if (!string.IsNullOrEmpty(autoExportInfo.ProtocolFile.ExportedRemoteFilePath))
						{
							resultProtocolFile = autoExportInfo.ProtocolFile.ExportedRemoteFilePath;
						}
						else
						{
							resultProtocolFile = ApplicationPaths.CreateTempfilepath();
							TsProjectExporter.SavePrintoutTo(project, resultProtocolFile, true);
						}
					}

					asaApi.FinishOrder(awnResult, resultMessage, resultFilePath, resultProtocolFile);
				}
				else
				{
					// With no rating the order is closed as NotOk without a result file.
					asaApi.FinishOrder(AwnResult.NotOk, resultMessage, "");
				}
				// Reached only after FinishOrder succeeded; any exception above goes to the dialog
				// instead.
				break;
			}
			catch (Exception ex)
			{
				DialogResult result = HandleErrors(ex, "",
					"", MessageBoxButtons.AbortRetryIgnore);
				switch (result)
				{
					case DialogResult.Abort:
						return false;
					case DialogResult.Ignore:
						return true;
				}
			}
		}

		return true;
	}

	public Task<AsaVehSendFile[]?> GetAsaVehicleFilesAsync(IAwnSend? order)
	{
		return Task.Run(() => GetAsaVehicleFiles(order));
	}

	public AsaVehSendFile[]? GetAsaVehicleFiles(IAwnSend? order)
	{
		if (order == null) return null;
		List<AsaVehSendFile> files = new List<AsaVehSendFile>();
		// The order's own payload is included as an .awn file only when it is an AwnFile with
		// data.
		if (order.Data is AwnFile && order.DataLength > 0)
		{//Add order xml.
			files.Add(new AsaVehSendFile(order.Data!.Data, AsaStrings.AsaFileXml + ".awn", EAsaFileType.ResultXml, order.Reference.Reference, (int)order.Reference.Id));
		}

		if (order.Reference != null)
		{
			// Further files are looked up by the order's reference, header time and position.
			AsaVehSendFile[]? additionalFiles = asaApi.GetAdditionalFiles(order.Reference, order.Header.Time, order.Pos);
			files.AddRange(additionalFiles);
		}

		return files.ToArray();
	}
	#pragma warning disable 1591
	public void ShowMilanixHistoryDlg()
	{
		if (InvokeRequired)
		{
			// Calls from other threads are re-posted to the GUI thread and wait there, so the
			// dialog is always created on the GUI thread.
			InvokeOnGuiThread(new MethodInvoker(ShowMilanixHistoryDlg));
			return;
		}

		try
		{
			using MilanixHistoryDlg dlg = new MilanixHistoryDlg();
			ShowDialog(dlg);
		}
		catch (Exception ex)
		{
			HandleErrors(ex);
		}
	}

	public string GetMilanixWorker()
	{
		return asaApi == null ? "" : asaApi.Worker;
	}

	public void SetMilanixWorker(string worker)
	{
		Properties.MilanixSettings.Default.AsaWorker = worker;
		// The setting is saved before it is applied, so the worker name survives a restart.
		SaveSetting(Properties.MilanixSettings.Default);
		UpdateMilanixWorker();
		MilanixWorkerChanged?.Invoke(this, EventArgs.Empty);
	}

	public void UpdateMilanixWorker()
	{
		if (asaApi == null) return;
		// A configured worker name wins. Otherwise a linked device's type and serial are
		// concatenated ("TS" and "1234" give "TS1234"). With neither, the name is "TireScan".
		if (!string.IsNullOrEmpty(Properties.MilanixSettings.Default.AsaWorker))
		{
			asaApi.Worker = Properties.MilanixSettings.Default.AsaWorker;
		}
		else
		{
			if (HasLinkedDevice())
			{
				var linkedDevice = GetLinkedDevice();
				asaApi.Worker = linkedDevice.DeviceType + linkedDevice.SerialNumber;
			}
			else
			{
				asaApi.Worker = "TireScan";
			}
		}
	}

	public void MilanixRegisterOrderGrid(AwnOrderDisplayAdapter2 displayAdapter)
	{
		asaApi.RegisterGridToDisplay(displayAdapter);
	}

	#region milanix EventHandler
	private void OnMilanixConnectedChanged(object? sender, EventArgs e)
	{
		// Reconnects only on a lost connection that no connect attempt is handling and that
		// StopMilanixApi did not request. Listeners are notified in every case.
		if (!asaApi.IsConnected && !IsMilanixApiConnecting && !stopMilanix)
		{ //connection lost
			StartMilanixApi();
		}

		MilanixConnectionChanged?.Invoke(sender, e);
	}

	private void OnMilanixOrderStarted(object? sender, EventArgs e)
	{
		// Re-posted without waiting, so the project is changed only on the GUI thread.
		if (InvokeRequired)
		{
			BeginInvokeOnGuiThread(new MethodInvoker(() => OnMilanixOrderStarted(sender, e)));
			return;
		}

		IAwnSend? asaOrder = MilanixCurrentOrder;
		TireMapProject? project = controller.Project as TireMapProject;
		if (asaOrder is not null && project is not null)
		{
			IAwnReference reference = asaOrder.Reference;
			Log($"Milanix order \"{reference}\" started");
			
			if (project != null)
			{
				// The order reference becomes the project ID only when accepting it is enabled and
				// the project has no ID yet.
				if (Properties.MilanixSettings.Default.AcceptAsaId && string.IsNullOrEmpty(project.Id))
				{
					project.Id = reference.Reference;
				}

				if (asaOrder.Data is AwnOrder order)
				{
					project.LicensePlate = order.VehicleLicensePlate;
					project.VIN = order.VehicleIdentificationNumber;
					project.VehicleManufacturer = order.VehicleManufacturer;
					project.VehicleModel = order.VehicleModel;
					// An order mileage that does not parse as an integer leaves the project
					// mileage unchanged.
					if (int.TryParse(order.VehicleMileage, out int orderMileage))
					{
						project.Mileage = orderMileage;
					}
				}
			}
		}
	}

	private void OnMilanixOrderAbortedOrInterrupted(IAwnSend? order)
	{
		// Undoes what OnMilanixOrderStarted copied. Each field is cleared only while it still
		// equals the order's value, so later user edits are kept.
		if (order is null) return;
		TireMapProject? project = controller.Project as TireMapProject;
		if (project != null)
		{
			if (project.Id == order.Reference.Reference)
			{
				project.Id = "";
			}

			if (order.Data is AwnOrder orderData)
			{
				if (project.LicensePlate == orderData.VehicleLicensePlate)
				{
					project.LicensePlate = "";
				}
				if (project.VIN == orderData.VehicleIdentificationNumber)
				{
					project.VIN = "";
				}
				if (project.VehicleManufacturer == orderData.VehicleManufacturer)
				{
					project.VehicleManufacturer = "";
				}
				if (project.VehicleModel == orderData.VehicleModel)
				{
					project.VehicleModel = "";
				}
				if (int.TryParse(orderData.VehicleMileage, out int orderMileage) && project.Mileage == orderMileage)
				{
					// Reset to -1, the value that marks mileage as unset.
					project.Mileage = -1;
				}
			}
		}
	}

	private void OnMilanixOrderInterrupted(object? sender, AwnClientUpdateEventArgs e)
	{
		// Re-posted to the GUI thread because the shared cleanup changes the project.
		if (InvokeRequired)
		{
			BeginInvokeOnGuiThread(new MethodInvoker(() => OnMilanixOrderInterrupted(sender, e)));
			return;
		}

		IAwnSend? order = e.Send;
		if (order is not null)
		{
			Log($"Milanix order \"{order.Reference}\" interrupted");
		}

		OnMilanixOrderAbortedOrInterrupted(order);
	}

	private void OnMilanixOrderAborted(object? sender, AwnClientUpdateEventArgs e)
	{
		// Same marshalling as the interrupt handler; only the log text differs.
		if (InvokeRequired)
		{
			BeginInvokeOnGuiThread(new MethodInvoker(() => OnMilanixOrderAborted(sender, e)));
			return;
		}

		IAwnSend? order = e.Send;
		if (order is not null)
		{
			Log($"Milanix order \"{order.Reference}\" aborted");
		}

		OnMilanixOrderAbortedOrInterrupted(order);
	}

	/// <summary>
	/// Only logs, so it runs on whatever thread raises the event without marshalling.
	/// </summary>
	private void OnMilanixOrderFinished(object sender, AwnClientUpdateEventArgs e)
	{
		IAwnSend? order = e.Send;
		if (order is not null)
		{
			Log($"Milanix order \"{order.Reference}\" finished");
		}
	}

	private void OnMilanixOrderChanged(object? sender, EventArgs e)
	{
		MilanixOrderChanged?.Invoke(sender, e);
	}
	#endregion
	#endregion
	#pragma warning restore 1591
}
}
