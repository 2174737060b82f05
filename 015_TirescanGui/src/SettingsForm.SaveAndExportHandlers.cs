/*
 * Handles the settings dialog's lifecycle, saving, export destination and service actions. Closing
 * with OK, or pressing Accept, runs SaveSettings, which persists everything and then applies side
 * effects (lighting, file cleaner, custom fields, restart prompt); any other close discards the
 * changes. The export type is held in `exportDestType` and `exportPathPrefix` and is also inferred
 * from the scheme of the stored export path. The path text box is kept starting with that prefix.
 * The service tab is filled lazily on first selection, and the OCR use counter loads in the
 * background once the form is shown.
 */
using Cyotek.Windows.Forms;
using LANNELIO;
using LANNELIO.Database;
using LANNELIO.Devices;
using LANNELIO.Devices.Cameras;
using Microsoft.Win32;
using System.Data;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Forms;
using Tirescan.Gui.Properties;
using Tirescan.Ocr;
using FormsTimer = System.Windows.Forms.Timer;

namespace Tirescan.Gui
{
	public partial class SettingsForm : DefaultDialogForm
	{
		/// <summary>
		/// Reloads the list from the controller; failures are only logged, so the raising event is
		/// not disturbed.
		/// </summary>
		private void OnVisualInspectionListChanged(object? sender, EventArgs e)
		{
			try
			{
				visualInspectionsSettingsCtl.VisualInspections = guiController.VisualInspectionDefinitions;
			}
			catch (Exception ex)
			{
				Logger.Log(ex, "Failed to update visual inspection at settings page.", ELogType.ERROR);
			}
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			UpdateOcrUseCouterAsync();
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);

			if (IsDesignMode)
			{
				return;
			}

			// Moves focus off the control being edited so its validation and data bindings run
			// before the settings are saved or discarded; otherwise the last edit could be lost.
			SelectNextControl(ActiveControl, forward: true, tabStopOnly: true, nested: true, wrap: true);

			if (DialogResult == DialogResult.OK)
			{
				SaveSettings();
			}
			else
			{
				DiscardSettingsChanges();
			}
		}

		protected override void UpdateGui()
		{
			base.UpdateGui();

			// The FTP credential fields and the connection test button are shown only for FTP or
			// SFTP destinations.
			bool visible = false;
			if (exportDestType is EExportDestType.FTP or EExportDestType.SFTP)
			{
				visible = true;
			}

			lblExportUsername.Visible = txtExportUsername.Visible = lblExportPassword.Visible = txtExportPassword.Visible = btnTestFtpConnection.Visible = checkCloseConnectionAfterExport.Visible = visible;

			gbVisualInspections.Enabled = (guiController.ExtendedModuleLicensed || guiController.ServiceMode); // changing visual inspections requires the extended module

			btnOpenAutocompleteSourceFile.Visible = cboAutocompleteSource.SelectedIndex == 0; // only the default source has an information file and a button opening it

			btnBrowseExportPath.Visible = linkOpenExportDirectory.Visible = (exportDestType == EExportDestType.Directory);

			// Three states: unchecked when the web API is disabled, checked when it is enabled and
			// running, indeterminate when it is enabled but not running.
			checkWebApiEnabled.CheckState = Tirescan.Core.Properties.Settings.Default.UseWebApi ?
				(guiController.IsWebApiRunning ? CheckState.Checked : CheckState.Indeterminate) :
				CheckState.Unchecked;

			// For FTP/SFTP the path box must start with the scheme prefix; it is inserted at the
			// front when it is missing.
			if (!string.IsNullOrEmpty(exportPathPrefix))
			{
				if (!txtDefaultSavePath.Text.StartsWith(exportPathPrefix))
				{
					txtDefaultSavePath.Text = txtDefaultSavePath.Text.Insert(0, exportPathPrefix);
				}
			}
		}

		private async void tabControl_SelectedIndexChanged(object? sender, EventArgs e)
		{
			if (tabControl.SelectedTab == tabParameter)
			{
				// The warning is shown once per form instance, on the first visit to the parameter
				// tab.
				if (!parameterTabOpenNoteShown)
				{
					_ = FormMessageHandler.ShowMessageBox(Gui.Properties.Strings.SensitiveSettingsWarning, Gui.Properties.Strings.SensitiveSettingsTitle, MessageBoxButtons.OK, MessageBoxIcon.Information, Forms.ButtonTexts.FromOk(Gui.Properties.Strings.Understood));
					parameterTabOpenNoteShown = true;
				}
			}
			else if (tabControl.SelectedTab == tabService)
			{
				// Runs only on the first visit; adding the same data bindings a second time would
				// throw, so the flag is set before any await.
				if (!serviceTabInitialized)
				{
					serviceTabInitialized = true;

					// Bindings
					checkEnableSequentialStackedTires.DataBindings.Add("Checked", Settings.Default, "EnSequStack", false, DataSourceUpdateMode.OnPropertyChanged);
					checkDebugOutputEnabled.DataBindings.Add("Checked", Settings.Default, "DebugOutputEnabled", false, DataSourceUpdateMode.OnPropertyChanged);

					// Color the client ids matching to the used license
					if (GuiController.Instance.IsLicenseAvailable)
					{
						// The hardware id box matching the uniqueness level of the active license
						// is tinted green; other levels leave all boxes uncolored.
						UniquenessLevel usedULevel = guiController.GetUniquenessLevelOfUsedLicense();
						switch (usedULevel)
						{
							case UniquenessLevel.HDD:
								txtHardwareIdOldest.BackColor = Color.LightGreen;
								break;
							case UniquenessLevel.MAC:
								txtHardwareIdOlder.BackColor = Color.LightGreen;
								break;
							case UniquenessLevel.BOARD:
								txtHardwareId.BackColor = Color.LightGreen;
								break;
							case UniquenessLevel.BIOS:
								txtHardwareIdHighest.BackColor = Color.LightGreen;
								break;
						}
					}

					checkShowAppHeader.DataBindings.Add("Checked", Settings.Default, "ShowAppHeader", false, DataSourceUpdateMode.OnPropertyChanged);

					// Index 0 maps to ShowToolMenuLeft = false and index 1 to true; -1 (no
					// selection) leaves the setting unchanged.
					cboToolbarPosition.SelectedIndex = Settings.Default.ShowToolMenuLeft ? 1 : 0;
					cboToolbarPosition.SelectedIndexChanged += (s, ea) =>
					{
						if (cboToolbarPosition.SelectedIndex > -1)
						{
							if (cboToolbarPosition.SelectedIndex == 0)
							{
								Settings.Default.ShowToolMenuLeft = false;
							}
							else if (cboToolbarPosition.SelectedIndex == 1)
							{
								Settings.Default.ShowToolMenuLeft = true;
							}
						}
					};

					// LicenseKey
					txtLicenseCheckTime.Text = guiController.GetLicenseCheckTime("LICENSE_CHECK_KEY_PLACEHOLDER").ToString(@"hh\:mm\:ss");

					txtHardwareId.Text = await Controller.CreateUniqueHardwareIdAsync(UniquenessLevel.BOARD);
					txtHardwareIdOlder.Text = await Controller.CreateUniqueHardwareIdAsync(UniquenessLevel.MAC);
					txtHardwareIdOldest.Text = await Controller.CreateUniqueHardwareIdAsync(UniquenessLevel.HDD);

					// The BIOS-level id is displayed only when the controller classifies it as
					// BIOS level; otherwise that box keeps its previous text.
					string clientHardwareId = await Controller.CreateUniqueHardwareIdAsync(UniquenessLevel.BIOS);
					UniquenessLevel cLevel = GuiController.GetUniquenessLevelOfClientId(clientHardwareId);
					if (cLevel == UniquenessLevel.BIOS)
					{
						txtHardwareIdHighest.Text = clientHardwareId;
					}
				}
			}
		}

		/// <summary>
		/// Shows "-" when the OCR module is unlicensed or the query fails. While the count loads, a
		/// background loop animates the label through "", ".", "..", "..." at 500 ms per step.
		/// </summary>
		private async void UpdateOcrUseCouterAsync()
		{
			try
			{
				string counterText = "-";
				if (guiController.OcrModuleLicensed)
				{
					var counterTask = guiController.GetOcrUseCounterAsync();


					// Runs on a worker thread, so every label update goes through Invoke. It stops
					// when the query completes or the form is being disposed, and exceptions from
					// Invoke on a closing form are swallowed.
					Task dotWaitingTask = Task.Run(() =>
					{
						try
						{
							while (!counterTask.IsCompleted && !IsDisposed && !Disposing)
							{
								Invoke(() => lblQcrUseCounter.Text = "");

								for (int i = 1; i < 4 && !counterTask.IsCompleted; i++)
								{
									if (IsDisposed || Disposing)
									{
										return;
									}

									Invoke(() => lblQcrUseCounter.Text += ".");

									Thread.Sleep(500);
								}

							}
						}
						catch (ObjectDisposedException)
						{
						}
						catch (InvalidOperationException)
						{
						}
						catch
						{
						}
					});


					try
					{
						var ocrUses = await counterTask;
						// -1 means no value was reported. Example: UseCount 120 and RemainingUses
						// 880 give "120 (880 <Remaining>)"; a RemainingUses of -1 gives just
						// "120".
						if (ocrUses.UseCount > -1)
						{
							counterText = ocrUses.UseCount.ToString();
							Logger.Log("OCR Use Count: " + counterText);
							if (ocrUses.RemainingUses > -1)
							{
								counterText += $" ({ocrUses.RemainingUses} {Strings.Remaining})";
							}
						}
					}
					finally
					{
						// Waits for the dot animation to stop first, so it cannot overwrite the
						// final text set below.
						await dotWaitingTask;
					}
				}
				lblQcrUseCounter.Text = counterText;
			}
			catch (Exception ex)
			{
				lblQcrUseCounter.Text = "-";
				GuiController.Log(ex);
			}
		}

		/// <summary>
		/// General maps to the view tab. The setting entries find the tab that holds a specific
		/// control, switch to it and highlight that control.
		/// </summary>
		public void OpenTab(ESettingsTabs selectTab)
		{
			switch (selectTab)
			{
				case ESettingsTabs.TabGeneral:
					tabControl.SelectedTab = tabView;
					break;
				case ESettingsTabs.TabService:
					tabControl.SelectedTab = tabService;
					break;
				case ESettingsTabs.TabQrCode:
					tabControl.SelectedTab = tabQrCode;
					break;
				case ESettingsTabs.TabOcr:
					tabControl.SelectedTab = tabOcr;
					break;
				case ESettingsTabs.TabExtensions:
					tabControl.SelectedTab = tabPageInterface;
					break;
				case ESettingsTabs.SettCustomerLogo:
					GotoAndHighlightControl(groupCustomerLogo);
					break;
				case ESettingsTabs.SettMilanix:
					GotoAndHighlightControl(checkMilanixEnabled);
					break;
				case ESettingsTabs.SettVisualInspections:
					GotoAndHighlightControl(visualInspectionsSettingsCtl);
					break;
				case ESettingsTabs.CustomVehicleInfoList:
					GotoAndHighlightControl(groupCustomPropertiesProject);
					break;
				case ESettingsTabs.TirePhotoSettings:
					GotoAndHighlightControl(groupTirePhotoes);
					break;
				case ESettingsTabs.ExtensionsGroup:
					GotoAndHighlightControl(groupExtensions);
					break;
				case ESettingsTabs.ExtensionsSettingsButton:
					GotoAndHighlightControl(btnExtensionOpenSettingsPage);
					break;
			}
		}
		private void SaveSettings()
		{
			// Marked as saved before anything else, so the flag is set even if a later step
			// throws.
			IsSaved = true;

			if (protocolSettingsControl.IsProtocolListEntriesChanged)
			{
				controller.SetPrintoutListKeys(protocolSettingsControl.ProtocolListEntries);
			}

			// A null inspection list is passed on as null rather than as an empty array.
			guiController.VisualInspectionDefinitions = visualInspectionsSettingsCtl.VisualInspections?.ToArray();

			GuiController.SaveAllSettings();

			// Apply settings after saving them
			guiController.UpdateFullWindowMode(true);

			if (CustomVehicleFieldListChanged)
			{
				CustomPropertyCollection newCustomFields = new();

				// Clears the controller's current field collection and stores the edited fields as
				// serialized XML. Mandatory fields are collected by name, and a null name becomes
				// an empty string.
				guiController.ProjectCustomPropertyFields.Clear();
				newCustomFields.AddRange(vehicleCustomFields.Select(p => p.CustomProperty).ToArray());
				Settings.Default.CustomProjectPropertyFieldsXml = newCustomFields.Serialize();


				guiController.MandatoryCustomProjectFields = vehicleCustomFields.Where((field) => field.IsMandatoryField).Select((field) => field.PropertyName ?? string.Empty).ToHashSet();
			}

			if (CustomTireFieldListChanged)
			{
				CustomPropertyCollection newCustomTireFields = new();

				guiController.TireCustomPropertyFields.Clear();
				newCustomTireFields.AddRange(tireCustomFields.Select(p => p.CustomProperty).ToArray());
				Settings.Default.CustomTirePropertyFieldsXml = newCustomTireFields.Serialize();

				guiController.MandatoryCustomTireFields = tireCustomFields.Where((field) => field.IsMandatoryField).Select((field) => field.PropertyName ?? string.Empty).ToHashSet();
			}


			// Brings the lighting connection in line with the enabled flag: opens it when enabled
			// and closed, closes it when disabled and open. A failure is logged and saving
			// continues.
			if (controller.GetDevice() is ITireCameraLightingDevice dev && dev.TireCameraLightingSystem != null)
			{
				try
				{
					if (dev.IsTireCameraLightingEnabled)
					{
						if (!dev.TireCameraLightingSystem.IsOpen)
						{
							dev.TireCameraLightingSystem?.Open();
						}
					}
					else
					{
						if (dev.TireCameraLightingSystem.IsOpen)
						{
							dev.TireCameraLightingSystem?.Close();
						}
					}
				}
				catch (Exception ex)
				{
					Logger.Log(ex, "Failed to set lighting", ELogType.ERROR);
				}
			}

			guiController.UpdateFtpExport();

			if (autocompleteListChanged)
			{
				// Reloads the autocomplete list through the reload button's own click handler.
				btnReloadTireAutocomplete.PerformClick();
			}

			// Starts or stops the temp-directory cleaner so its running state matches the setting;
			// nothing happens when it already matches.
			if (Settings.Default.ExportTempDirCleanUpEnabled && !controller.IsFileCleanerStarted)
			{
				controller.StartFileCleaner(10000);
			}
			else if (!Settings.Default.ExportTempDirCleanUpEnabled && controller.IsFileCleanerStarted)
			{
				controller.StopFileCleaner();
			}

			GuiController.Instance.UpdateValmetixServerData();

			if (restartRequired)
			{
				// Cleared before prompting, so a later Accept or OK does not ask again for the
				// same change.
				restartRequired = false;

				// Ask user to restart application
				if (GuiController.ShowMessageBox(Properties.Strings.RestartRequiredSettings, Properties.Strings.RestartRequiredSettingsTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
				{
					GuiController.RestartApplication();
				}
			}
		}

		private void DiscardSettingsChanges()
		{
			// Discard all setting changes
			GuiController.DiscardAllSettingsChanges();
			// No extra actions when discarding
		}

		/// <summary>
		/// Walks up the parent chain and returns the nearest TabPage ancestor, or null when the
		/// control is null or sits on no tab page.
		/// </summary>
		private TabPage? FindTabOfCtl(Control? ctl)
		{
			Control? parent = ctl;
			while (parent != null)
			{
				if (parent is TabPage tabPageParent)
				{
					return tabPageParent;
				}

				parent = parent.Parent;
			}
			return null;
		}

		private void GotoAndHighlightControl(Control ctl, bool focusCtl = true)
		{
			// When no tab page is found, the control is still highlighted but not focused and the
			// tab is not switched.
			var tab = FindTabOfCtl(ctl);
			if (tab != null)
			{
				tabControl.SelectedTab = tab;

				if (focusCtl)
				{
					ctl.Focus();
				}
			}

			ControlHighlighter.Highlight(ctl);
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			try
			{
				// Setting DialogResult closes a modal form, and OnFormClosing then saves because
				// the result is OK.
				DialogResult = DialogResult.OK;
			}
			catch (Exception ex)
			{
				GuiController.HandleErrors(ex.Message);
			}
		}

		private void btnAccept_Click(object sender, EventArgs e)
		{
			// Saves without closing the dialog; pressing OK later saves again.
			SaveSettings();
		}   

		private void btnBrowseExportPath_Click(object sender, EventArgs e)
		{
			try
			{
				using var dlg = new FolderBrowserDialog();

				// The dialog opens at the current path only when that path exists.
				if (Path.Exists(txtDefaultSavePath.Text))
				{
					dlg.InitialDirectory = txtDefaultSavePath.Text;
				}

				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					txtDefaultSavePath.Text = dlg.SelectedPath;
				}
			}
			catch (Exception ex)
			{
				GuiController.HandleErrors(ex.Message);
			}
		}

		private void btnBrowseTempExportPath_Click(object sender, EventArgs e)
		{
			try
			{
				using var dlg = new FolderBrowserDialog();

				if (Path.Exists(txtExportTempDirectory.Text))
				{
					dlg.InitialDirectory = txtExportTempDirectory.Text;
				}

				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					txtExportTempDirectory.Text = dlg.SelectedPath;
				}
			}
			catch (Exception ex)
			{
				GuiController.HandleErrors(ex.Message);
			}
		}

		private void cboExportDestType_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The old type and path are read from the stored setting before SetExportDestType
			// resets it. When switching between FTP and SFTP, the host and path after the old
			// scheme are kept: an SFTP-scheme path "host/dir" becomes the FTP prefix plus
			// "host/dir".
			EExportDestType oldType = GetExportDestType();
			string oldPath = Settings.Default.DefaultExportPath;
			switch (cboExportDestType.SelectedIndex)
			{
				case 0:
					SetExportDestType(EExportDestType.Directory);
					break;
				case 1:
					SetExportDestType(EExportDestType.FTP);
					if (oldType == EExportDestType.SFTP && oldPath.StartsWith(SCHEME_SFTP, StringComparison.InvariantCultureIgnoreCase))
					{
						txtDefaultSavePath.Text += oldPath[SCHEME_SFTP.Length..];
					}
					break;
				case 2:
					SetExportDestType(EExportDestType.SFTP);
					if (oldType == EExportDestType.FTP && oldPath.StartsWith(SCHEME_FTP, StringComparison.InvariantCultureIgnoreCase))
					{
						txtDefaultSavePath.Text += oldPath[SCHEME_FTP.Length..];
					}
					break;
			}

			UpdateGui();
		}

		/// <summary>
		/// Detaches the combo box handler while setting its index, so this method is not
		/// re-entered. When the type changes, the stored export path is reset to the new prefix
		/// (empty for Directory) and the caret is placed at the end of the path box.
		/// </summary>
		private void SetExportDestType(EExportDestType type)
		{
			EExportDestType oldType = GetExportDestType();
			cboExportDestType.SelectedIndexChanged -= cboExportDestType_SelectedIndexChanged;
			switch (type)
			{
				case EExportDestType.FTP:
					exportDestType = EExportDestType.FTP;
					exportPathPrefix = SCHEME_FTP;
					cboExportDestType.SelectedIndex = 1;
					break;
				case EExportDestType.SFTP:
					exportDestType = EExportDestType.SFTP;
					exportPathPrefix = SCHEME_SFTP;
					cboExportDestType.SelectedIndex = 2;
					break;
				default:
					exportDestType = EExportDestType.Directory;
					exportPathPrefix = "";
					cboExportDestType.SelectedIndex = 0;
					break;
			}
			cboExportDestType.SelectedIndexChanged += cboExportDestType_SelectedIndexChanged;

			if (oldType != type)
			{
				Settings.Default.DefaultExportPath = this.exportPathPrefix;
				txtDefaultSavePath.SelectionStart = txtDefaultSavePath.Text.Length;
				txtDefaultSavePath.Focus();
			}
		}

		private EExportDestType GetExportDestType()
		{
			// SFTP is tested first, so a path matching both prefixes counts as SFTP. Matching
			// ignores case, and a path with neither prefix is a local directory.
			if (Settings.Default.DefaultExportPath.StartsWith(SCHEME_SFTP, StringComparison.InvariantCultureIgnoreCase))
			{
				return EExportDestType.SFTP;
			}
			else if (Settings.Default.DefaultExportPath.StartsWith(SCHEME_FTP, StringComparison.InvariantCultureIgnoreCase))
			{
				return EExportDestType.FTP;
			}
			return EExportDestType.Directory;
		}

		private void txtDefaultSavePath_TextChanged(object sender, EventArgs e)
		{
			// Keeps the scheme prefix in front. Text shorter than the prefix, such as a partly
			// deleted prefix, is replaced by the prefix alone; longer text gets the prefix
			// prepended. Setting Text raises this event again, but the text then starts with the
			// prefix, so the second call changes nothing.
			if (!string.IsNullOrEmpty(exportPathPrefix) && !txtDefaultSavePath.Text.StartsWith(exportPathPrefix, StringComparison.InvariantCultureIgnoreCase))
			{
				if (txtDefaultSavePath.TextLength < exportPathPrefix.Length)
				{
					txtDefaultSavePath.Text = exportPathPrefix;
				}
				else
				{
					txtDefaultSavePath.Text = exportPathPrefix + txtDefaultSavePath.Text;
				}
				txtDefaultSavePath.SelectionStart = txtDefaultSavePath.Text.Length;
			}
		}

		private async void btnTestFtpConnection_Click(object sender, EventArgs e)
		{
			try
			{
				var exportType = GetExportDestType();
				var uri = TsProjectExporter.CreateUri(Settings.Default.DefaultExportPath);

				FtpBase? ftp = null;

				if (exportDestType == EExportDestType.FTP)
				{
					ftp = new FtpConnection(uri);
				}
				else if (exportDestType == EExportDestType.SFTP)
				{
					ftp = new SftpConnection(uri);
				}

				if (ftp != null)
				{
					// Credentials from the text boxes are used only when the URI supplies none.
					if (string.IsNullOrEmpty(ftp.Username))
					{
						ftp.Username = txtExportUsername.Text;
					}

					if (!ftp.IsPasswordDefined)
					{
						ftp.Password = txtExportPassword.Text;
					}

					var statusToken = new StatusToken();
					statusToken.StatusText = Strings.ConnectionTest;

					try
					{
						bool testSuccessful = false;
						await WaitingForm.StartShowDialog(statusToken,
							() => // call async
							{
								var task = Task.Run(() =>
								{
									// The test creates a timestamped directory under the export
									// URI and then deletes it. A failed delete is only logged and
									// still counts as success.
									var newDirUri = new Uri(uri.OriginalString + "/" + "Test_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
									testSuccessful = ftp.CreateDirectory(newDirUri);
									if (testSuccessful)
									{
										try
										{
											ftp.DeleteDirectory(newDirUri);
										}
										catch (Exception ex)
										{
											GuiController.Log(ex);
										}
									}
									ftp.Disconnect();
								});

								// Polls the worker every 500 ms so a cancellation request can end
								// the wait; the worker itself keeps running.
								while (!statusToken.IsCancellationRequested)
								{
									if (task.Wait(500))
									{
										break;
									}
								}
							}, btnTestFtpConnection);

						// After a cancellation neither success nor errors are reported.
						if (!statusToken.IsCancellationRequested)
						{
							if (testSuccessful)
							{
								GuiController.ShowMessageBox(Strings.TestSuccessful);
							}
							else
							{
								// A failed directory creation is raised as an exception so it goes
								// through the same error display as other failures.
								throw new Exception(ErrorStrings.TEST_FAILED_DIR_NOT_CREATED);
							}
						}
					}
					catch (Exception ex)
					{
						if (!statusToken.IsCancellationRequested)
						{
							GuiController.HandleErrors(ex);
						}
					}
				}
			}
			catch (Exception ex)
			{
				GuiController.HandleErrors(ex);
			}
		}

		private void linkOpenExportDirectory_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				GuiController.OpenDirectory(txtDefaultSavePath.Text, true);
			}
			catch (Exception ex)
			{
				GuiController.HandleErrors(ex);
			}
		}

		private void linkOpenExportTempDirectory_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				GuiController.OpenDirectory(txtExportTempDirectory.Text, true);
			}
			catch (Exception ex)
			{
				GuiController.HandleErrors(ex);
			}
		}

		private async void btnTempDirCleanUp_Click(object sender, EventArgs e)
		{
			try
			{
				using var dlg = new NumericDlg();
				dlg.Text = Strings.DeleteDatasetsOlderThanTitle;
				dlg.Description = Strings.DeleteDatasetsOlderThan;
				dlg.Unit = Strings.Days;
				dlg.Value = (double)numTempDirCleanUpDuration.Value;

				dlg.Minimum = 1;
				dlg.Maximum = 99999;
				dlg.DecimalPlaces = 0;

				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					double days = dlg.Value;
					// Files older than the start of the day (days - 1) days ago are deleted.
					// Example: 1 keeps only today, 7 keeps today and the six days before. The
					// minimum of 1 keeps the offset from going negative.
					DateTime deleteTime = DateTime.Today - TimeSpan.FromDays(days - 1);
					var statusToken = new StatusToken();
					statusToken.StatusText = Strings.FilesAreDeleted;

					await WaitingForm.StartShowDialog(statusToken,
						() => // call async
						{
#pragma warning disable CS0612 // Typ oder Element ist veraltet
							// Blocks inside the waiting dialog's callback until the clean finishes
							// or the token is cancelled.
							Controller.Instance.StartManualClean(deleteTime, (EDeleteWay)Settings.Default.ExportTempDirDeleteWay, statusToken.CancellationToken).Wait();
#pragma warning restore CS0612 // Typ oder Element ist veraltet
						}, this);
				}
			}
			catch (Exception ex)
			{
				GuiController.HandleErrors(ex);
			}
		}

		private void btnChangeVehicleCam_Click(object sender, EventArgs e)
		{
			try
			{
				// The webcam is reset before the configuration dialog opens; the chosen name and
				// resolution are stored only when the dialog returns OK.
				controller.ResetVehicleWebcam();

				using (var dlg = new WebcamConfigurationPage())
				{
					dlg.SelectedCameraName = controller.VehicleWebcamName;
					dlg.Resolution = controller.VehicleWebcamResolution;
					if (dlg.ShowDialog(GuiController.Instance?.MainForm) == DialogResult.OK)
					{
						controller.VehicleWebcamName = dlg.SelectedCameraName;
						controller.VehicleWebcamResolution = dlg.Resolution;
					}
				}
			}
			catch (Exception ex)
			{
				GuiController.HandleErrors(ex);
			}
		}
	}
}
