using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Threading.Tasks;
using System.Threading;
using VALMETIX;
using Tirescan.Data;
using Tirescan.Core;
using Tirescan.Extension;
using Tirescan.Forms;
using Tirescan.Ocr;
using LANNELIO;
using LANNELIO.Database;
using LANNELIO.Devices;
using LANNELIO.IO;
using LANNELIO.Print;

namespace Tirescan.Gui
{
	/// <summary>
	/// Communicates between the Tirescan GUI and the Tirescan Core library
	/// </summary>
	public sealed partial class GuiController : INotifyPropertyChanged, IDisposable
	{
		#region PublicMethods

		public static void UpdateExportInfoTireExportElements(ExportInfo exportInfo, IMapProject project)
		{
			if (exportInfo == null)
				return;

			// update tire exports
			List<BaseTireMap> allMaps = new List<BaseTireMap>();
			// With a null project, allMaps stays empty, so every tire export entry is removed.
			if (project != null)
			{
				foreach (TireMap tm in project.GetAllMapsAscending().OfType<TireMap>())
					allMaps.AddRange(tm.GetAllSegmentsIncludePrimary());
			}

			// Iterates over a copy, because entries are removed from the same dictionary inside
			// the loop.
			foreach (KeyValuePair<BaseTireMap, TireExportInfo> kvp in exportInfo.TireExports.TireExportInfos.ToArray())
			{
				if (!allMaps.Contains(kvp.Key))
					exportInfo.TireExports.TireExportInfos.Remove(kvp.Key);
			}

			// Adds a default entry for each map that has none. Existing entries are kept, so their
			// settings survive the update.
			foreach (BaseTireMap map in allMaps)
			{
				if (!exportInfo.TireExports.TireExportInfos.ContainsKey(map))
				{
					TireExportInfo teI = new TireExportInfo(map.ToString(), exportInfo, map);
					exportInfo.TireExports.TireExportInfos.Add(map, teI);
				}
			}
		}

		public void ResetAutoExportStates()
		{
			if (autoExportInfo != null)
				autoExportInfo.ResetExportStates();
			autoExportInitiated = false;
		}

        public void ResetAutotExportInfo()
        {
			ExportInfo exportInfo = new ExportInfo();
			// Settings are applied before the new info is assigned, so autoExportInfo is never
			// left holding a half-filled object.
			UpdateAutoExportInfo(exportInfo);
			this.autoExportInfo = exportInfo;
			autoExportInitiated = false;
		}

		public void UpdateExportInfo(ExportInfo exportInfo) => UpdateExportInfo(exportInfo, controller.Project);
		public void UpdateExportInfo(ExportInfo exportInfo, IMapProject project)
		{
			if (exportInfo == null)
				return;

			if (HasLinkedDevice())
			{
				AutoConnectDevice dev = GetLinkedDevice();
				exportInfo.ExportDeviceModel = dev.DeviceType;
				exportInfo.ExportDeviceSerialnumber = dev.SerialNumber;
			}

			UpdateExportInfoTireExportElements(exportInfo, project);
		}

		public void UpdateAutoExportInfo(ExportInfo exportInfo)
		{
			if (exportInfo == null)
				return;

			UpdateExportInfo(exportInfo);

			// An empty default temp directory keeps the LocalDirectory that UpdateExportInfo left.
			if (!string.IsNullOrEmpty(AutoExportDefaultTempDirectory))
				exportInfo.LocalDirectory = AutoExportDefaultTempDirectory;

			// general
			exportInfo.ProjectFile.ExportRemoteEnabled = Properties.Settings.Default.AutoExportProject;
			exportInfo.Xml.ExportRemoteEnabled = Properties.Settings.Default.AutoExportXml;
			exportInfo.VehicleImages.ExportRemoteEnabled = Properties.Settings.Default.AutoExportVehiclePhotoes;
			exportInfo.ProtocolFile.ExportRemoteEnabled = Properties.Settings.Default.AutoExportPdf;
			exportInfo.DoneFile.ExportRemoteEnabled = Properties.Settings.Default.ExportDoneFile;

			exportInfo.ProjectFile.ExportLocalEnabled = Properties.Settings.Default.AutoExportTempProject;
			exportInfo.Xml.ExportLocalEnabled = Properties.Settings.Default.AutoExportTempXml;
			exportInfo.VehicleImages.ExportLocalEnabled = Properties.Settings.Default.AutoExportTempVehiclePhotoes;
			exportInfo.ProtocolFile.ExportLocalEnabled = Properties.Settings.Default.AutoExportTempPdf;


			// print
			exportInfo.PrintProtocol.Enabled = Properties.Settings.Default.AutoPrintPrintout;

			// others
			exportInfo.MilanixExport.Enabled = Properties.MilanixSettings.Default.AsaEnabled;

			// Runs after UpdateExportInfo has created entries for every current map, so each tire
			// export gets these flags.
			foreach (TireExportInfo te in exportInfo.TireExports.TireExportInfos.Values)
			{
				te.RatingImageExport.ExportRemoteEnabled = Properties.Settings.Default.AutoExportTreadDepthRatingImg;
				te.FalseColorImageExport.ExportRemoteEnabled = Properties.Settings.Default.AutoExportFalseColorImg;
				te.TirePhotosExport.ExportRemoteEnabled = Properties.Settings.Default.AutoExportTirePhotoes;

				te.RatingImageExport.ExportLocalEnabled = Properties.Settings.Default.AutoExportTempTreadDepthRatingImg;
				te.FalseColorImageExport.ExportLocalEnabled = Properties.Settings.Default.AutoExportTempFalseColorImg;
				te.TirePhotosExport.ExportLocalEnabled = Properties.Settings.Default.AutoExportTempTirePhotoes;
			}
		}

		internal static FtpBase CreateFtpServer(string uri)
		{
			return CreateFtpServer(TsProjectExporter.CreateUri(uri));
		}

		internal static FtpBase CreateFtpServer(Uri uri)
        {
			FtpBase ftpConnection = null;
            if (uri != null && LANNELIO.IO.Path.IsAnFtpPath(uri.AbsoluteUri))
            {
				if (LANNELIO.IO.Path.IsFtpPath(uri.AbsoluteUri))
					ftpConnection = new FtpConnection(uri);
				else if (LANNELIO.IO.Path.IsSftpPath(uri.AbsoluteUri))
					ftpConnection = new SftpConnection(uri);

				// Stored credentials are used only when the URI carries no user name. A URI that
				// matches neither FTP nor SFTP gives null.
				if (ftpConnection != null && string.IsNullOrEmpty(ftpConnection.Username))
				{
					ftpConnection.Username = Properties.Authentifications.Default.ExportFtpUser;
					ftpConnection.Password = ServerEncryption.Decrypt(Properties.Authentifications.Default.ExportFtpPwEncrypted);
				}
			}
            return ftpConnection;
        }

		public void UpdateFtpExport()
		{
			try
			{
				FtpBase lastServer = this.ExportFtp;
				FtpBase newFtpServer = null;

				newFtpServer = CreateFtpServer(Properties.Settings.Default.DefaultExportPath);
				bool overwrite = false;

				// The export server is replaced when the new path gives a server, or when an old
				// one exists and the new path gives none, in which case it is set to null. If
				// there was no server before and none now, nothing changes.
				if (newFtpServer != null)		// case 1: new exportpath contains a server diretory -> try to overwrite
					overwrite = true;
				else if (lastServer != null)	// case 2: new exportpath contains no server directory but the old one had one -> delete old one
					overwrite = true;

				if (overwrite)
				{
					// The old connection is disposed before the reference to it is dropped.
					this.ExportFtp?.Dispose();
					this.ExportFtp = newFtpServer;
				}
			} catch(Exception ex)
			{
				Log(ex);
			}
        }

        /// <summary>
        /// Builds a text for the client settings which specifies dialog which characters are allowed in the device or car id
        /// </summary>
        public static char[] GetInvalidIdChars()
		{
			List<char> trimChars = new List<char>();
			// Control and whitespace characters are removed, so the list only holds printable
			// characters that can be shown in the settings dialog.
			trimChars.AddRange(System.IO.Path.GetInvalidFileNameChars().Where(c => !char.IsControl(c) && !char.IsWhiteSpace(c)));
			return trimChars.ToArray();
		}

		public static string GetInvalidIdCharsFormatted()
		{
			return string.Join(" ", GetInvalidIdChars());
		}

		public void SendDirectoryToRecycleBin(string directoryPath)
		{
			// With AllDialogs, the user may cancel the deletion, and the library raises an
			// exception when that happens.
			Microsoft.VisualBasic.FileIO.FileSystem.DeleteDirectory(directoryPath, Microsoft.VisualBasic.FileIO.UIOption.AllDialogs, Microsoft.VisualBasic.FileIO.RecycleOption.SendToRecycleBin);
		}

		/// <summary>
		/// Opens an dialog where the user can open a printer dialog for printing the project print-out. After
		/// submitting, the print of the project print-out is executed.
		/// </summary>
		public async Task<bool> ShowPrintPrintoutDlg(StatusToken token = null)
		{
			StatusToken cancellation = token ?? new StatusToken();
			cancellation.StatusText = Properties.Strings.Printing;
			Logger.Log("Starting printing dialog...");
			bool result = true;
			// result is set inside the callback. If that callback never runs, true is returned.
			await WaitingForm.StartShowDialog(cancellation, () =>
			{
				
				result = controller.PrintPrintout(cancellation.CancellationToken);
				if (result)
				{
					Logger.Log("Printing dialog sucessful.");
					// The print is marked complete only when it succeeded, so a failed or
					// cancelled print remains pending.
					if (this.autoExportInfo != null)
						this.autoExportInfo.PrintProtocol.IsCompleted = true;
				}
				else
					Logger.Log("Printing aborted.");
			}, this.MainForm);

			return result;
		}

		/// <summary>
		/// Sets a printer as standard, for the programm and as default in windows
		/// </summary>
		/// <param name="printerName">the printer to set as standard</param>
		/// <returns>true, if setting the printer as standard was successful, false otherwise</returns>
		public static bool SetDefaultPrinter(string printerName)
		{
			return PrintController.SetDefaultPrinter(printerName);
		}

		/// <summary>
		/// Returns the name of the standard printer (windows)
		/// </summary>
		public string GetDefaultPrinter()
		{
			return PrintController.GetDefaultPrinter();
		}

		#endregion

		#region Event-Handling

		/// <summary>
		/// This event is raised when the core does not know, how it should react on a situation. The gui will show a message to the user,
		/// where he can decide, how to react on this situation, and the core will react correspondingly.
		/// </summary>
		private void OnUserDecisionNeeded(object sender, UserDecisionEventArgs e)
		{
			if (e == null)
				return;

			DialogResult btnRes = DialogResult.Retry;
			MessageBoxButtons btns;
			switch (e.AllowedDecisions)
			{
				case EAllDecisions.OkNo:
					btns = MessageBoxButtons.OKCancel;
					break;
				case EAllDecisions.OkNoYesAll:
					btns = MessageBoxButtons.YesNo;
					break;
				case EAllDecisions.NoAndYesAll:
					btns = MessageBoxButtons.YesNoCancel;
					break;
				case EAllDecisions.NoAll:
					btns = MessageBoxButtons.RetryCancel;
					break;
				case EAllDecisions.YesAll:
					btns = MessageBoxButtons.AbortRetryIgnore;
					break;
				default:
					btns = MessageBoxButtons.OK;
					break;
			}

			// do the user decision
			btnRes = ShowMessageBox(e.Message, "", btns, MessageBoxIcon.Exclamation);

			// Maps the returned button back to a decision. The button layouts chosen above do not
			// match their enum names, so this table must change together with the switch. A result
			// not listed here leaves e.Decision as it was.
			if (btnRes == DialogResult.Abort)
				e.Decision = EDecisions.Cancel;
			else if (btnRes == DialogResult.Retry)
				e.Decision = EDecisions.YesAll;
			else if (btnRes == DialogResult.OK)
				e.Decision = EDecisions.Ok;
			else if (btnRes == DialogResult.Yes)
				e.Decision = EDecisions.Yes;
			else if (btnRes == DialogResult.No)
				e.Decision = EDecisions.No;
			else if (btnRes == DialogResult.Ignore)
				e.Decision = EDecisions.All;
			else if (btnRes == DialogResult.Cancel)
				e.Decision = EDecisions.Cancel;
		}



		public async Task StartOrderIfIdMatch(string id)
		{
			if (!string.IsNullOrEmpty(id) && !IsOrderActive)
			{
				// Orders are matched by ID, ignoring case under the current culture, and only when
				// no order is active. If several orders match, the first one is used.
				var order = orders.FirstOrDefault(order => id.Equals(order.ID, StringComparison.CurrentCultureIgnoreCase));
				if (order != null)
				{
					var result = ShowMessageBox(string.Format(Properties.Strings.ApplyExistingOrderById, id), Properties.Strings.OrderAvailable, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, new ButtonTexts { OkText = Properties.Strings.ApplyOrder, CancelText = Properties.Strings.Ignore });
					if (result == DialogResult.OK)
					{
						await ApplyOrder(order);
					}
				}
			}
		}

		/// <summary>
		/// Do some checks, before a project is going to be opened
		/// </summary>
		private void OnProjectIsOpening(object sender, ProjectOpeningEventArgs e)
		{
			if (e.OpeningProject is LkwProject)
            {
				// someone loaded a .TireLyzer file -> check if this software version is allowed to load it	
				if (!CheckForModule(ESoftwareModuleId.TS_Tbr, true))
					e.Abort = true;
			}
		}

		private async void OnStartButtonPressed(object sender, DeviceEventArgs e)
		{
			Log("Start button pressed.");
			try
			{
				StsDevice stsDevice = e.Device as StsDevice;
				if (stsDevice != null)
				{
					/* For sts devices we handle the start button press and release
					 * event separate, because they may be different devices.
					 */
					HandleStsStartButtonPressed(stsDevice);
				}
				else
				{
					// TryEnter does not block. A second press that arrives while a press is still
					// being handled is dropped.
					if (Monitor.TryEnter(startButtonLock))
					{
						try
						{
							if (StartButtonPressed != null)
							{
								StartButtonPressedEventArgs startButtonPressedEventArgs = new StartButtonPressedEventArgs();
								StartButtonPressed(this, startButtonPressedEventArgs);
								if (startButtonPressedEventArgs.Handled)
								{
									return;
								}
							}
							Form topDlg = null;
							bool measurementsRunning = IsMeasuring;
							var allOpenMsg = GetAllOpenDialogs();
							topDlg = allOpenMsg.FirstOrDefault();
							if (topDlg != null)
							{
								//init of Workingset triggers Measurement, so that OkButton will be clicked.
								if ((topDlg is ITsDefaultDialog tsDefaultDialog && tsDefaultDialog.CanHandledByStartButton) ||
									(topDlg is BigMessageBox messageBox && topDlg.Modal && topDlg.AcceptButton != null))
								{
									InvokeOnGuiThread(new MethodInvoker(() => { topDlg.AcceptButton?.PerformClick(); }));

									// some dialogs are not closed directly, the accepted handler may decide, that the user did something wrong, so he cann't close it
									// so if the topDlg is still open after OK button pressed, don't do something else, like going on measurement
									if (allOpenMsg.Length > 1 || !((topDlg is BigMessageBox bb) && bb.Buttons == MessageBoxButtons.OK))
									{
										return;
									}
								}
								else
								{
									if (!measurementsRunning)
										controller.SignalAttention(e.Device);
									else
									{
										// abort all measurements of this device (maybe a second measurement on another device is running, we don't cancel it in this case)
										foreach (MeasurementProcess m in controller.ActiveMeasurements.Where(m => m.MeasurementDevice == e.Device))
										{
											if (m.CanBeCancelledByUser)
											{
												AbortMeasurement(m);
											}
										}
									}
									return;
								}
							}
						}
						finally
						{
							// The lock is released before the finish, create and measure steps are
							// awaited, so those dialogs do not hold it while they wait for the
							// user.
							Monitor.Exit(startButtonLock);
						}
						var finishcreate = false;
						var createNewProject = false;
						bool startMeasurement = true;

						// A completed project is finished, and optionally replaced and measured,
						// according to StartButtonBehavior. For any other behavior value, nothing
						// happens and startMeasurement stays false.
						if (IsProjectCompleted && !(e.Device is DORVEZA.Devices.TscDevice)) //TSC requests a new project by default in any case
						{
							// we don't want to create a new measurement in the workingset form, but create a new project
							startMeasurement = false;

							if (StartButtonBehavior == StartButtonBehavior.FinishProject)
							{
								finishcreate = true;
							}
							else if (StartButtonBehavior == StartButtonBehavior.FinishCreateProject)
							{
								finishcreate = true;
								createNewProject = true;
							}
							else if (StartButtonBehavior == StartButtonBehavior.FinishCreateProjectMeasure)
							{
								finishcreate = true;
								createNewProject = true;
								// This is the only behavior that measures again after finishing a
								// completed project.
								startMeasurement = true;
							}
						}
						if (finishcreate)
						{
							var succ = await FinishProject();
							if (!succ)
							{
								return;
							}
						}

						if (createNewProject)
						{
							var succ = await CreateNewVehicleAsync();
							if (!succ)
							{
								return;
							}
						}

						/* If no measurement is in progress and the button is pressed, a dialog with the workingset will be opened */
						if (startMeasurement)
						{
							var succ = await StartMeasurementDlgAsync();
							if (!succ)
							{
								return;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				HandleErrors(ex);
			}
		}

		private void OnStartButtonReleased(object sender, DeviceEventArgs e)
		{
			Log("Start button released.");
			StsDevice stsDevice = e.Device as StsDevice;
			if (stsDevice != null)
			{
				/* For sts devices we handle the start button press and release
				 * event seperate, because they may be different devices.
				 */
				HandleStsStartButtonReleased(stsDevice);
			}

			if (StartButtonReleased != null)
			{
				StartButtonReleasedEventArgs startButtonPressedEventArgs = new StartButtonReleasedEventArgs();
				StartButtonReleased(this, startButtonPressedEventArgs);
				if (startButtonPressedEventArgs.Handled)
				{
					return;
				}
			}
		}

		/// <summary>
		/// When the start button has been pressed on an STS device the measurement on it has to start, but only if
		/// the center of tire is above the tire, so the event only triggers, when the camera detects objects.
		/// </summary>
		private async void HandleStsStartButtonPressed(StsDevice device)
		{
			try
			{
				if (Monitor.TryEnter(startButtonLock))
				{
					Task taskResult = null;
					try
					{
						var allOpenMsg = GetAllOpenDialogs();
						var activeFrm = allOpenMsg.FirstOrDefault();
						bool measurementsRunning = IsMeasuring;
						//init of Workingset triggers Measurement, so that OkButton will be clicked.
						if (activeFrm != null)
						{
							if (activeFrm.Modal && activeFrm.AcceptButton != null && (activeFrm is BigMessageBox || (activeFrm is ITsDefaultDialog tsDefaultDialog && tsDefaultDialog.CanHandledByStartButton)))
							{
								InvokeOnGuiThread(new MethodInvoker(() => { activeFrm.AcceptButton?.PerformClick(); }));
								bool disposed = false;
								// Polls the dialog up to 20 times at 50 ms, so it is given about
								// one second to close after its accept button is clicked. If it is
								// still open, the click was rejected and nothing else is started.
								for (int i = 0; i < 20 && !disposed; i++)
								{
									disposed = activeFrm.IsDisposed;
									System.Threading.Thread.Sleep(50);
								}

								// some dialogs are not closed directly, the accepted handler may decide, that the user did something wrong, so he cann't close it
								if (!disposed)
									return;
							}
							else if (measurementsRunning)
							{
								AbortMeasurements();
								return;
							}
							else
							{
								controller.SignalAttention(device);
								return;
							}
						}

						if (measurementsRunning)
						{
							AbortMeasurements();
							return;
						}
						else if (!device.IsStartButtonPressed)
						{
							return;
						}

						if (IsProjectCompleted)
						{
							if (WhatPreventsToFinishProject() != EFinishingPrevents.None)
							{	// no vehicle? driver?... -> ask user if he wants to create a new vehicle, else/no: trigger user prompt for new vehicle without id
								controller.SignalAttention(device);
							}

							/* create project dlg will be opened, we don't want the measurement to be started now */
							var createProjResult = CreateNewVehicleAsync();
							// Blocks this thread until the vehicle dialog returns. The later check
							// that the STS button is still pressed depends on that result, and the
							// check is repeated because the wait can be long.
							createProjResult.Wait();
							if (!createProjResult.Result)
							{
								return;
							}
							//check if sts is still triggered, the create vehicle looses some time
							if (!device.IsStartButtonPressed)
							{
								return;
							}
						}

						/* If no measurement is in progress and the button is pressed and the wheel is centered, a dialog with the workingset will be opened */
						taskResult = StartMeasurementDlgAsync();
						int ticks = 0;
						// Waits while no measurement is active and the task is still running, up
						// to 20 polls of 100 ms each (ticks reaches 2000 after about 2 seconds).
						// This holds startButtonLock, so a release event on the same device blocks
						// until the dialog has started the measurement or the wait times out.
						while (!controller.IsMeasurementActive && !taskResult.Wait(100) && ticks < 2000)
						{
							ticks += 100;
							//wait for thread to open form and start measurement
						}
					}
					finally
					{
						Monitor.Exit(startButtonLock);
					}
					// The task is awaited only after the lock is released, so a measurement that
					// runs for a long time does not keep other start or release events locked out.
					if (taskResult != null)
						await taskResult;
				}
				else
				{
					/* this case should not occur at all, but if it really occurs
					 * we should make sure that the error is reported anyways.
					 */
					controller.SignalAttention(device);
				}
			}
			catch (Exception ex)
			{
				HandleErrors(ex);
			}
		}

		/// <summary>
		/// When the start button has been released on an STS device all measurements has to be closed,
		/// before the center of the tire is not above the corresponding tire.
		/// </summary>
		private void HandleStsStartButtonReleased(StsDevice stsDevice)
		{
			try
			{
				lock (startButtonLock)
				{
					Log("Start button released.");
					MeasurementProcess[] activeMeasurements = controller.GetActiveMeasurementByDevice(stsDevice).ToArray();
					foreach (MeasurementProcess activeProcess in activeMeasurements)
					{
						// Only measurements in states up to and including Wait are aborted. A
						// measurement that has gone past that state is left alone when the button
						// is released.
						if (activeProcess.MeasureStatus <= EMeasureStatus.Wait)
						{
							// Closing the measurement dlg or aborting it will result in
							// moving all measurements to state WaitForFinishAction. If
							// that's done while they are ongoing, the tireregisterlist
							// will not be the empty list later. One solution is to
							// prevent closing/aborting via the TryClosingHandlers of the
							// measurement dlg (and the new measurement dlg will do it
							// that way), another one models the user behavior to press
							// the stop-button twice.
							startButtonTooEarlyReleased = true;
							AbortMeasurement(activeProcess);
						}
					}
				}
			}
			catch (Exception ex)
			{
				HandleErrors(ex);
			}
		}

		private void OnDeviceNotificationOccured(object sender, DeviceNotificationEventArgs e)
		{
			Device device = sender as Device;

			/* Handle special devicenotification events such as start-button-press.
			 * They are not handled as usual messageboxes.
			 */
			MessageBoxButtons buttons;
			ButtonTexts texts = new ButtonTexts();
			Dictionary<DialogResult, EUserDecision> resultToDecision = new Dictionary<DialogResult, EUserDecision>();
			switch (e.PossibleDecisions)
			{
				case EDeviceDecisions.YesNo:
					buttons = MessageBoxButtons.YesNo;
					resultToDecision[DialogResult.Yes] = EUserDecision.Yes;
					resultToDecision[DialogResult.No] = EUserDecision.No;
					break;
				case EDeviceDecisions.RepeatOrCancel:
					texts.OkText = Properties.Strings.Retry;
					buttons = MessageBoxButtons.OK;
					resultToDecision[DialogResult.OK] = EUserDecision.Retry;
					break;
				case EDeviceDecisions.StatusMessage:
					texts.OkText = Properties.Strings.Ignore;
					buttons = MessageBoxButtons.OK;
					resultToDecision[DialogResult.OK] = EUserDecision.Ignore;
					break;
				case EDeviceDecisions.MeasurementDecision:
					texts.CancelText = Properties.Strings.Ignore;
					buttons = MessageBoxButtons.RetryCancel;
					resultToDecision[DialogResult.Retry] = EUserDecision.Retry;
					resultToDecision[DialogResult.Cancel] = EUserDecision.Ignore;
					break;
				case EDeviceDecisions.RetryAbortIgnore:
					buttons = MessageBoxButtons.AbortRetryIgnore;
					resultToDecision[DialogResult.Abort] = EUserDecision.Abort;
					resultToDecision[DialogResult.Retry] = EUserDecision.Retry;
					resultToDecision[DialogResult.Ignore] = EUserDecision.Ignore;
					break;
				default:
					buttons = MessageBoxButtons.OK;
					resultToDecision[DialogResult.OK] = EUserDecision.Ok;
					break;
			}

			DialogResult result;
			if (e.NotificationType == EDeviceNotificationType.Error)
			{
				result = HandleErrors(e.Message, Properties.ErrorStrings.ERROR_FROM_DEVICE + " " + device?.Name, buttons, MessageBoxIcon.Error, texts);
			}
			else if (e.NotificationType == EDeviceNotificationType.Warning)
			{
				result = HandleErrors(e.Message, Properties.ErrorStrings.ERROR_FROM_DEVICE + " " + device?.Name, buttons, MessageBoxIcon.Warning, texts);
			}
			else if (e.NotificationType == EDeviceNotificationType.NotificationAboutTyre)
			{
				result = HandleErrors(e.Message, Properties.Strings.NotificationFromDevice + " " + device?.Name, buttons, MessageBoxIcon.Question, texts);
			}
			else
			{
				result = HandleErrors(e.Message, Properties.Strings.NotificationFromDevice + " " + device?.Name, buttons, MessageBoxIcon.Information, texts);
			}

			// A dialog result with no entry in the table, for example from closing the box, is
			// reported to the device as Ok.
			if (resultToDecision.TryGetValue(result, out var useDecision))
			{
				e.Decision = useDecision;
			}
			else
			{
				e.Decision = EUserDecision.Ok;
			}
		}

		public void ShowEmergencyStopDlg(IEmergencyStopDevice device)
		{
			lock (errorMsgLock)
			{
				// The check and the flag update are done together under errorMsgLock, so only one
				// emergency-stop dialog is shown at a time. Later calls return at once while one
				// is open.
				if (emergencyStopMsgOpen)
					return;
				else
					emergencyStopMsgOpen = true;
			}

			try
			{
				string msg;
				// The loop repeats while the stop is still pushed after a software acknowledgment.
				// It leaves with an information-only message when there is no device, or when the
				// device cannot be acknowledged by software.
				while (true)
				{
					msg = Properties.Strings.EmergencyStopTriggered;
					if (device == null)
						break;

					if (device.HasSafetyBarrier)
						msg = Properties.Strings.EmergencyStopTriggeredWithBarrier;

					if (!device.IsAcknowledgeableBySw && !device.IsAcknowledgeableByHw)
						break;

					msg = msg + " " + Properties.Strings.AcknowledgeAfter;
					if (!device.IsAcknowledgeableBySw)
						break;

					// If the user ignores the dialog, the method returns without showing the final
					// OK message.
					if (ShowMessageBox(msg, Properties.Strings.EmergencyStopTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, new ButtonTexts { YesText = Properties.Strings.Acknowledge, NoText = Properties.Strings.Ignore }) != DialogResult.Yes)
						return;

					device.Acknowledge();
					if (!device.IsEmergencyStopPushed)
						return;
				}

				ShowMessageBox(msg, Properties.Strings.EmergencyStopTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			catch (Exception ex)
			{
				HandleErrors(ex);
			}
			finally
			{
				// The flag is cleared outside the lock, and always, so a later emergency stop can
				// show the dialog again even after an exception.
				emergencyStopMsgOpen = false;
			}
		}
		
		public void CloseEmergencyStopDlg()
		{
			lock (errorMsgLock)
			{
				// Closes by title, so any other dialog with the same title would be closed as
				// well.
				if (emergencyStopMsgOpen)
					CloseDialogs(Properties.Strings.EmergencyStopTitle);
			}
		}

		public Form[] GetAllOpenDialogs()
		{
			var others = System.Windows.Forms.Application.OpenForms.OfType<Form>().ToArray();
			// Modal WinForms dialogs other than the main form come first, newest first, because
			// OpenForms lists forms in the order they were opened. Forms tracked in OpenForms are
			// appended after them without duplicates. FirstOrDefault therefore gives the topmost
			// modal dialog.
			List<Form> allOpenMsg = others.Where(f => f.Modal && f != MainForm).Reverse().ToList();
			foreach (var obj in OpenForms)
			{
				if (!allOpenMsg.Contains(obj))
					allOpenMsg.Add(obj);
			}
			return allOpenMsg.ToArray();
		}

		public void CloseDialogs(string filterByTitle = null)
		{
			/* When a message box should be closed from an outside source close it in a special way.
			 * First hide it then close it and forward the cancel button result.
			 */

			if (InvokeRequired)
			{
				InvokeOnGuiThread(() => { CloseDialogs(filterByTitle); });
				return;
			}

			foreach (var allLowerDlgs in GetAllOpenDialogs())
			{
				if (allLowerDlgs != null)
				{
					if (filterByTitle == null || filterByTitle == allLowerDlgs.Text)
					{
						try
						{
							// The dialog is hidden before it is closed, so it disappears at once
							// even if a closing handler delays or cancels the close.
							allLowerDlgs.Hide();
							allLowerDlgs.Close();
						}
					catch (Exception ex)
						{
							Log(ex);
						}
					}
				}
			}

			try
			{
				CloseWindows(filterByTitle);
			}
			catch (FileNotFoundException)
			{
				// No WPF (Mono): there are no WPF windows to close.
			}
		}

		private void CloseWindows(string filterByTitle)
		{
			foreach (var allLowerWindows in this.GetAllOpenWindows())
			{
				// An empty title matches every WPF window here, but it matches no WinForms dialog
				// above unless the dialog's text is empty.
				if (string.IsNullOrEmpty(filterByTitle) || filterByTitle == allLowerWindows.Title)
				{
					try
					{
						allLowerWindows.Close();
					}
					catch (Exception ex)
					{
						Log(ex);
					}
				}
			}
		}

		#endregion
	}
}
