using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using Microsoft.Win32;
using LANNELIO;
using LANNELIO.Devices;
using Tirescan.Milanix;
using Tirescan.Extension;
using VALMETIX;
using LANNELIO.Devices.Cameras;
using Tirescan.Forms;
using FirewallPermission;
using System.Threading;
using DORVEZA.Devices;
using System.Web;
using System.Windows.Interop;
using Tirescan.Ocr;
using Tirescan.Core;
using Tirescan.Barcode;
using Tirescan.Data;
using LANNELIO.Devices.Bsm;
using System.Threading.Tasks;
using System.Data.Common;
using System.Collections.Concurrent;
using LANNELIO.Hdp;
using Tirescan.Gui.Properties;
using System.Windows;
using static Tirescan.Gui.GuiController;
using LANNELIO.Database;
using Settings = Tirescan.Gui.Properties.Settings;
using System.Windows.Forms.Integration;


namespace Tirescan.Gui
{
    /// <summary>
    /// Controller that provides the functionality of tirescan gui independent from the main form.
    /// </summary>
    public sealed partial class GuiController : INotifyPropertyChanged, IDisposable
    {
        public void Dispose()
        {
            if (isDisposed)
            {
                return;
            }
            isDisposed = true;

            CloseDialogs();
            if (controller != null)
            {
                controller.StopFileCleaner();
                controller.UserDecisionNeeded -= OnUserDecisionNeeded;
                controller.ProjectIsOpening -= OnProjectIsOpening;
                controller.StartButtonPressed -= OnStartButtonPressed;
                controller.StartButtonReleased -= OnStartButtonReleased;
                controller.DeviceNotificationOccured -= OnDeviceNotificationOccured;
                controller.EmergencyStopChanged -= OnEmergencyStopChanged;
                controller.DeviceConnecting -= OnDeviceConnecting;
                controller.DeviceConnectChanged -= OnDeviceConnectedChanged;
                controller.DeviceRemoved -= OnDeviceRemoved;
                controller.ProjectChanging -= OnProjectChanging;
                controller.ProjectChanged -= OnProjectChanged;
                controller.ProjectIdChanged -= OnProjectIdChanged;
                controller.HasChangesChanged -= OnProjectHasChangesChanged;
                controller.TireRatingChanged -= OnTireRatingChanged;
                controller.ScanSequenceChanged -= OnScanSequenceChanged;
                controller.MapAdded -= OnMapAdded;
                controller.TireDataChanged -= OnTireDataChanged;
                controller.TireStatusChanged -= OnTireStatusChanged;
            }
            
            barcodeReader.Scanned -= BarcodeReader_Scanned;
            licenseController.LicenseChanged -= OnLicenseController_LicenseChanged;
            Controller.OutputLanguageChanged -= OnOutputLanguageChanged;
            UnloadExtensions();
            StopMilanixApi();
            StopWebApi();
            StopValmetixServer();
            ExportFtp?.Dispose();
            IsInitialised = false;

            _instance = null;
            GC.SuppressFinalize(this);
        }

        internal static void CreateInstance()
        {
            _instance = new GuiController();
        }

        /// <summary>
        /// Initials this instance.
        /// </summary>
        public void Init()
        {
            if (IsInitialised)
                return;

            ApplicationPaths.GetProgramDataPath(true, true);
            ApplicationPaths.GetAppDataPath(true);
            ApplicationPaths.GetLocalAppDataPath(true);

            licenseController.InitLicenses();

#            if !DEBUG
             if (!IsViewerMode || !IsLicenseAvailable)
                 this.CheckLicenseAsync();
#            endif



            if (ApplicationForceClosing)
                return;

            try
            {
                string savedPath = ApplicationPaths.GetProgramDataPath(false, true) + "TranslationTable.csv";
                if (!Path.Exists(savedPath))
                {
                    File.Copy(Path.Combine(ApplicationPaths.GetProgramPath(), "Files", "TranslationTable.csv"), savedPath);
                }

                Log("Reading translation table.");
                TranslationTableHandler.FilePath = savedPath;                
                TranslationTableHandler.ReadFile();
                Log($"Read translation table successful with {TranslationTableHandler.TranslationsCount} entries.");
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }

            InitTireScanSettings();
            CheckAllSettings();


            if (!UpgradeSettingsIfRequired(this, out Version currVersion))
            {
                if (Settings.Default.CurrentTireScanVersion != TireScanVersion.ToString())
                {
                    Settings.Default.CurrentTireScanVersion = TireScanVersion.ToString();
                }
            }
            this.VersionBeforeUpgrade = currVersion;

            controller = Controller.Instance;
            controller.TireScanVersion = TireScanVersion;
            controller.UserDecisionNeeded += OnUserDecisionNeeded;
            controller.ProjectIsOpening += OnProjectIsOpening;
            controller.StartButtonPressed += OnStartButtonPressed;
            controller.StartButtonReleased += OnStartButtonReleased;
            controller.DeviceNotificationOccured += OnDeviceNotificationOccured;
            controller.EmergencyStopChanged += OnEmergencyStopChanged;
            controller.DeviceConnecting += OnDeviceConnecting;
            controller.DeviceConnectChanged += OnDeviceConnectedChanged;
            controller.DeviceRemoved += OnDeviceRemoved;
            controller.ProjectChanging += OnProjectChanging;
            controller.ProjectChanged += OnProjectChanged;
            controller.ProjectIdChanged += OnProjectIdChanged;
            controller.HasChangesChanged += OnProjectHasChangesChanged;
            controller.TireRatingChanged += OnTireRatingChanged;
            controller.ScanSequenceChanged += OnScanSequenceChanged;
            controller.MapAdded += OnMapAdded;
            controller.TireDataChanged += OnTireDataChanged;
            controller.TireStatusChanged += OnTireStatusChanged;

            TireScanApi.GuiControllerInstance = this;
            TireScanApi.ControllerInstance = controller;

            UpdateSettings();
            if (controller.GetAllParametersets().Length == 0)
            {
                controller.ResetParametersetsToDefault();
            }

            LoadVisualInspections();

            IsInitialised = true;

            ResetAutotExportInfo();
            UpdateFtpExport();

            tireScanMobileInterface = new TireScanMobileInterface(Tirescan.Gui.Properties.VALMETIX.Default.SendIdentification, Tirescan.Gui.Properties.VALMETIX.Default.ReceiveIdentification, Tirescan.Gui.Properties.VALMETIX.Default.TCPPort, Tirescan.Gui.Properties.VALMETIX.Default.UDPPort, Tirescan.Gui.Properties.VALMETIX.Default.UDPPort);
            tireScanMobileInterface.TSMIJSONReceived += OnTSMIJSONReceived;
            tireScanMobileInterface.TSMIQRReceived += OnTSMIQRReceived;
            tireScanMobileInterface.VisualInspectionRequested += OnVALMETIXVisualInspectionRequested;
            tireScanMobileInterface.OrderAlreadyExistRequested += OnOrderAlreadyExist;
            tireScanMobileInterface.TireArticleListTimestampRequested += OnTireArticleListTimestampRequested;
            tireScanMobileInterface.CustomFieldsRequested += OnCustomFieldsRequested;
            tireScanMobileInterface.TireArticleListRequested += OnValmetixTireArticleListRequested;

            postProcessingManager.CurrentFileChanged += OnPostProcessingManager_CurrentFileChanged;
            postProcessingManager.FilesChanged += OnPostProcessingManager_FilesChanged;

            if (!IsViewerMode)
            {
                // Check for fixed device
                string deviceInfoPath = ApplicationPaths.GetProgramDataPath(false, true) + "Device.info";
                if (DeviceInfo.CheckDeviceInfoExist(deviceInfoPath))
                {
                    DeviceInfo info = DeviceInfo.LoadDeviceInfo(deviceInfoPath);
                    if (info != null)
                    {
                        Device device = null;
                        if ((info.DeviceType ?? string.Empty).Equals("TSC", StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (string.IsNullOrWhiteSpace(info.SerialNumber))
                            {
                                throw new Exception("Serial number not specified");
                            }
                            var tscDesc = new DeviceDescriptor("TSC", info.SerialNumber)
                            {
                                HwVersion = info.HWVersion
                            };

                            device = new TscDevice(tscDesc);
                            if (!string.IsNullOrWhiteSpace(info.ConfigPath))
                            {
                                ((TscDevice)device).LoadConfig(info.ConfigPath);
                            }
                            FixedProjectType = typeof(CustomTireProject);
                        }
                        FixedDevice = device;
                    }
                }

                // API
                try
                {
                    LoadExtensions();
                }
                catch (Exception ex)
                {
                    if (HandleErrors(ex, ErrorStrings.FAILED_TO_LOAD_EXTENSION, string.Empty, MessageBoxButtons.OKCancel, MessageBoxIcon.Error, ButtonTexts.FromOkCancel(Strings.Ignore, Strings.Exit)) != DialogResult.OK)
                    {
                        throw new OperationCanceledException("Failed to load Custom Extension. User closes app.");
                    }
                }

                // Load customer QR-/BarcodeReader interface
                try
                {
                    LoadCustomerQrInterface();
                }
                catch (Exception ex)
                {
                    HandleErrors(ex, "Error at customer QR-/Barcode reader interface", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }


                // Init ASA
                asaApi = new MilanixApi();
                asaApi.SynchronizationContext = SynchronizationContext.Current;
                asaApi.ConnectedChanged += OnMilanixConnectedChanged;
                asaApi.OrderStarted += OnMilanixOrderStarted;
                asaApi.OrderAborted += OnMilanixOrderAborted;
                asaApi.OrderFinished += OnMilanixOrderFinished;
                asaApi.OrderInterrupted += OnMilanixOrderInterrupted;
                asaApi.OrderChanged += OnMilanixOrderChanged;
                asaApi.OrderResumed += OnMilanixOrderResumed;
                asaApi.ClientCrashed += OnMilanixClientCrashed;
                MilanixApi.AsaMessageReceived += OnMilanixMessageReceived;

                this.UpdateMilanixWorker();
            }
        }

        /// <summary>
        /// Inits the tire scan settings.
        /// </summary>
        public static void InitTireScanSettings()
        {
            AddSetting(Settings.Default);
            AddSetting(global::Tirescan.Gui.Properties.MeasurementSettings.Default);
            AddSetting(global::Tirescan.Gui.Properties.Camera.Default);
            AddSetting(global::Tirescan.Gui.Properties.Authentifications.Default);
            AddSetting(global::Tirescan.Core.Properties.Print.Default);
            AddSetting(global::Tirescan.Core.Properties.Settings.Default);
            AddSetting(global::Tirescan.Gui.Properties.MilanixSettings.Default);
            AddSetting(Tirescan.Gui.Properties.VALMETIX.Default);
            AddSetting(Tirescan.Gui.Properties.GuiSettings.Default);

        }

        /// <summary>
        /// Gets the tire scan instances.
        /// </summary>
        /// <returns></returns>
        public static Process[] GetTireScanInstances()
        {
            return Process.GetProcessesByName(Program.AppName);
        }

        /// <summary>
        /// Upgrades the settings if required.
        /// </summary>
        /// <param name="guiController">The GUI controller.</param>
        /// <exception cref="System.OperationCanceledException">Could not update the user settings.</exception>
        public static bool UpgradeSettingsIfRequired(GuiController guiController, out Version oldVersion, bool forceUpgrade = false)
        {
            if (forceUpgrade || Upgrader.IsSettingsUpgradeRequired)
            {
                try
                {
                    // avoid SettingsSaving event while upgrading
                    foreach (ApplicationSettingsBase settings in SettingsList)
                    {
                        settings.SettingsSaving -= OnSettingsSaving;
                    }


                    Upgrader.Upgrade(SettingsList, guiController, TireScanVersion, out oldVersion);

                    // save settings to write state version info
                    SaveAllSettings(false);

                    // restore SettingsSaving event
                    foreach (ApplicationSettingsBase settings in SettingsList)
                    {
                        settings.SettingsSaving += OnSettingsSaving;
                    }
                    return true;
                }
                catch (UpgradeSettingsException)
                {
                    throw;
                }
                catch (ConfigurationErrorsException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Log(ex);
                    throw new UpgradeSettingsException(ex.Message, ex, Upgrader.OldVersion, TireScanVersion);
                }
            }

            oldVersion = null;
            return false;
        }

        /// <summary>
        /// Starts the services async.
        /// </summary>
        public async Task StartServicesAsync()
        {
            try
            {
                AllowFirewall();
            }
            catch (Exception ex)
            {
                HandleErrors(ex, "Failed to set firewall rule", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            Task mainTask = Task.Run(() =>
            {
                ServicesStarted = true;

                if (!IsViewerMode)
                {
                    try
                    {
                        // add supported BSM devices - pages are created, when devices are connected
                        AddDevicePage<DevicePageBsmStationary>(typeof(Stp1Device));
                        AddDevicePage<DevicePageBsmStationary>(typeof(Stp2Device));
                        AddDevicePage<DevicePageBsmStationary>(typeof(TssDevice));
                        AddDevicePage<DevicePageBsmStationary>(typeof(Hdp2Device));
                        AddDevicePage<DevicePageBsmStationary>(typeof(Hdp3Device));
                        AddDevicePage<DevicePageBsmStationary>(typeof(StsDevice));

                        // add supported non BSM-Devices
                        AddDevicePage<DevicePageTsc>(typeof(TscDevice));


                        if (!HasFixedDevice)
                        {
                            // add listeners
                            controller.AddDeviceListener(new StpListener());
                            controller.AddDeviceListener(new TssListener());
                            controller.AddDeviceListener(new StsListener());
                            controller.AddDeviceListener(HdpDeviceListener.Instance);
                            controller.AddDeviceListener(BsmListener.Default);

                            controller.StartDeviceListening();
                        }
                        else
                        {
                            controller.ConnectDevice(FixedDevice, default);
                        }
                    }
                    catch (Exception ex)
                    {
                        HandleErrors(ex, "", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }


                    if (Tirescan.Core.Properties.Settings.Default.UseWebApi)
                    {
                        try
                        {
                            StartWebApi();
                        }
                        catch (Exception ex)
                        {
                            HandleErrors(ex, string.Format(ErrorStrings.FAILED_TO_START_X, "WebAPI"), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    if (MilanixSettings.Default.AsaEnabled)
                    {
                        try
                        {
                            StartMilanixApi();
                        }
                        catch (Exception ex)
                        {
                            HandleErrors(ex, string.Format(ErrorStrings.FAILED_TO_START_X, "milanix"), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }

                    UpdateValmetixServerData();

                    if (Settings.Default.ExportTempDirCleanUpEnabled
                        && !controller.IsFileCleanerStarted)
                    {
                        controller.StartFileCleaner(300000);
                    }
                }
            });

            _ = UpdatePostProcessingAsync();

            await mainTask;
        }

        private async Task UpdatePostProcessingAsync()
        {
            try
            {                
                if (postProcessingManager != null)
                {
                    if (postProcessingManager.PostProcessingPath != PostProcessingPath)
                    {
                        postProcessingManager.PostProcessingPath = PostProcessingPath;
                        if (PostProcessingEnabled)
                        {
                            await postProcessingManager.UpdatePostPrecessingListAsync();
                        }
                    } 

                    postProcessingManager.FileWatcherEnabled = PostProcessingEnabled;
                }            }
            catch (Exception ex)
            {
                Log(ex);
            }
        }

        /// <summary>
        /// Updates VALMETIX Server name and description
        /// </summary>
        public void UpdateValmetixServerData()
        {
            var tsmiserver = this.tireScanMobileInterface;
            if (IsViewerMode || tsmiserver == null)
                return;

            string serverDescription;
            AutoConnectDevice device = GetLinkedDevice();
            if (device != null)
            {
                serverDescription = (device.DeviceType + " " + device.SerialNumber).Trim();
            }
            else
            {
                serverDescription = ApplicationPaths.ApplicationName;
            }

            string serverName = MachineName;
            if (Tirescan.Gui.Properties.VALMETIX.Default.UseOwnServerAlias && !string.IsNullOrWhiteSpace(Tirescan.Gui.Properties.VALMETIX.Default.OwnDeviceAlias))
            {
                serverName = Tirescan.Gui.Properties.VALMETIX.Default.OwnDeviceAlias;
            }

            bool changedServerData = serverName != tsmiserver.ServerName || serverDescription != tsmiserver.ServerDescription || TireScanVersion != tsmiserver.TireScanVersion;
            if (changedServerData)
            {
                if (IsValmetixServerRunning())
                {
                    StopValmetixServer();
                }

                tsmiserver.TcpPort = Tirescan.Gui.Properties.VALMETIX.Default.TCPPort;
                tsmiserver.TireScanVersion = TireScanVersion;

                tsmiserver.ServerName = serverName;
                tsmiserver.ServerDescription = serverDescription;
                UpdateValmetixServerAsync();
            }

        }

        private async void UpdateValmetixServerAsync()
        {
            if (!ServicesStarted)
                return;

            var valmetixServer = tireScanMobileInterface;
            if (valmetixServer != null)
            {
                await Task.Run(() =>
                {
                    try
                    {
                        lock (valmetixServer)
                        {
                            if (!IsViewerMode && CheckForModule(ESoftwareModuleId.TS_Mobile, false))
                            {
                                // Start the server if it isn't already running.

                                if (!IsValmetixServerRunning())
                                {
                                    StartValmetixServer();
                                }
                            }
                            else
                            {
                                // Stop the server if it is running.
                                if (IsValmetixServerRunning())
                                {
                                    StopValmetixServer();
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        HandleErrors(ex, "VALMETIX", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                });
            }
        }

        private void StartValmetixServer()
        {
            tireScanMobileInterface?.start();
        }

        private void StopValmetixServer()
        {
            try
            {
                tireScanMobileInterface?.stop();
            }
            catch (Exception ex)
            {
                Log(ex);
            }
        }

        /// <summary>
        /// Ask for server running
        /// </summary>
        public bool IsValmetixServerRunning()
        {
            return (tireScanMobileInterface != null && tireScanMobileInterface.IsServerRunning);
        }

        private async void OnTSMIJSONReceived(object sender, RENTELIORequestDataEventArgs e)
        {
            try
            {
                long spaceOnDrive = StorageManager.GetDriveFreeSpace(ORDER_LIST_DIR);
                if ((spaceOnDrive > -1) && (spaceOnDrive < Settings.Default.MinimumFreeSpaceBytes))
                {
                    throw new DiskSpaceException(ErrorStrings.RENTELIO_ORDER_CANT_SAVED_LOW_FREE_SPACE);
                }

                Order order = Order.CreateOrder(e.Data, ORDER_LIST_DIR);
                if (order != null)
                {
                    Log("Received order \"" + order.ID + "\" from VALMETIX device " + e.Client?.Client?.RemoteEndPoint, ELogType.Info);
                    AddOrder(order);

                    if ((Settings.Default.AutoShowUpOrderList) && !IsOrderActive && controller.IsProjectUntouched && Controller.Instance.Project is PkwProject4W)
                    {
                        BeginInvokeOnGuiThread(() => { ShowOrderListDlg(order.ID); });
                    }
                    else if (IsOrderActive && activeOrder?.ID == order.ID) // order is already executed for controller
                    {
                        try
                        {
                            Log("Content of order \"" + order.ID + "\" is executed for the current project because of same ID.", ELogType.Info);
                            await ExecuteApiCmdAsync(e.Data);
                        }
                        catch (Exception ex)
                        {
                            HandleErrors(ex.Message, ErrorStrings.ERROR_VALMETIX_CMD_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BeginInvokeOnGuiThread(() => HandleErrors(ex, ErrorStrings.ERROR_VALMETIX_CMD_TITLE, ErrorStrings.ERROR_VALMETIX_CMD_TITLE + "\n" + Strings.ErrorMessage + ":\n", MessageBoxButtons.OK, MessageBoxIcon.Error));
                throw;
            }
        }

        private void OnTSMIQRReceived(object sender, RENTELIORequestDataEventArgs e)
        {
            // It isn't possible to invoke from here because it is possibly in a loop, that don't exit until the function is
            // left - so dialog is shown but the loop cannot process network data, leading into lost connections.
            // Now this function is started from worker thread and returns immediately.
            Task.Run(async () =>
            {
                try
                {
                    Log("QR/barcode received from VALMETIX device " + e.Client?.Client?.RemoteEndPoint, ELogType.Info);
                    await ExecuteQrCodeCmdAsync(e.Data);
                }
                catch (Exception ex)
                {
                    HandleErrors(ex, ErrorStrings.BARCODE_ERROR, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            });
        }

        private void OnVALMETIXVisualInspectionRequested(object sender, RENTELIORequestEventArgs e)
        {
            try
            {
                if (e.ResponseHandled)
                {
                    return;
                }

                Log("Visual inspections requested from VALMETIX device " + e.Client?.Client?.RemoteEndPoint, ELogType.Info);

                var visualInspectionDefinitions = VisualInspectionDefinitions;
                var enabledInspectionDefinitions = new List<VisualInspectionDefinition>();
                foreach (VisualInspectionDefinition visualInspectionDefinition in visualInspectionDefinitions)
                {
                    if (visualInspectionDefinition.Enabled)
                    {
                        enabledInspectionDefinitions.Add(visualInspectionDefinition);
                    }
                }

                byte[] resultBytes = tireScanMobileInterface?.CreateVisualInspectionBytes(enabledInspectionDefinitions.ToArray());
                e.ResponseBytes = resultBytes;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "RENTELIO error requesting visual inspections from " + e.Client?.Client?.RemoteEndPoint + ".", ELogType.Error);
                throw;
            }
        }

        private void OnCustomFieldsRequested(object sender, CustomFieldsRequestArgs e)
        {
            try
            {
                if (e.ResponseHandled)
                {
                    return;
                }

                Log("Custom fields requested from VALMETIX device " + e.Client?.Client?.RemoteEndPoint);
                CustomPropertyCollection customFields = null;

                if (e.CustomPropertyType == ECustomPropertyType.Car)
                {
                    customFields = ProjectCustomPropertyFields;
                }
                else
                {
                    customFields = TireCustomPropertyFields;
                }

                byte[] resultBytes = tireScanMobileInterface?.CreateCustomInputFields(customFields);
                e.ResponseBytes = resultBytes;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "Failed to handle custom fields VALMETIX request from " + e.Client?.Client?.RemoteEndPoint + ".", ELogType.Error);
                throw;
            }
        }

        private void OnValmetixTireArticleListRequested(object sender, TireArticleListRequestArgs e)
        {
            try
            {
                if (e.ResponseHandled)
                {
                    return;
                }

                Log("Tire article list requested from VALMETIX device " + e.Client?.Client?.RemoteEndPoint);
                var tireArticleFileInfo = GetCurrentTireArticleFileInfo();
                var tireArticleListBytes = TireScanMobileInterface.CreateRentelioTireArticleListBytes(tireArticleFileInfo, e.RequestInfo?.CompatibleTireArticleListVersion);
                e.ResponseBytes = tireArticleListBytes;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "Failed to handle tire article list VALMETIX request from " + e.Client?.Client?.RemoteEndPoint + ".", ELogType.Error);
                throw;
            }
        }

        private void OnTireArticleListTimestampRequested(object sender, RENTELIORequestEventArgs e)
        {
            try
            {
                DateTime timeStamp = DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Utc);
                var file = this.autocompleteListHandler.TireArticleListFilePath;
                if (this.autocompleteListHandler.AnyTireAutocompleteSourceAvailable && File.Exists(file))
                {
                    timeStamp = File.GetLastWriteTime(file);
                }

                var responseData = new byte[0];
                var unixStamp = new DateTimeOffset(timeStamp);
                responseData = BitConverter.GetBytes(unixStamp.ToUnixTimeMilliseconds());
                e.ResponseBytes = responseData;
            }
            catch (Exception ex)
            {
                Log(ex);
                throw;
            }
        }

        private void OnOrderAlreadyExist(object sender, OrderAlreadyExistEventArgs e)
        {
            try
            {
                if (orders.Any(internorder => internorder.ID == e.RequestedOrder))
                {
                    e.ResponseBytes = new byte[] { 0x01 };
                }
                else
                {
                    e.ResponseBytes = new byte[] { 0x00 };
                }

            }
            catch (Exception ex)
            {
                Log(ex);
                throw;
            }
        }

        /// <summary>
        /// Sets the page on the main form.
        /// </summary>
        /// <typeparam name="T">Page</typeparam>
        /// <param name="page">The new main page.</param>
        public void SetMainPage<T>(T page) where T : Control, IMainPage
        {
            MainForm?.SetMainPage(page);
        }

        /// <summary>
        /// Pushes a new sub page on the main page stack.
        /// </summary>
        /// <typeparam name="T">Page</typeparam>
        /// <param name="page">The new sub page.</param>
        public void AddSubPage<T>(T page) where T : Control, ISubPage
        {
            MainForm?.AddSubPage(page);
        }


        /// <summary>
        /// Removes the current page.
        /// </summary>
        public void PopPage()
        {
            MainForm?.PopPage();
        }

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <param name="dlg">The DLG.</param>
        /// <param name="parent">The parent.</param>
        public void ShowForm(Form dlg, Form parent = null)
        {
            if (dlg == null)
                return;

            OpenForms.Add(dlg);
            dlg.Disposed += (s, e) =>
            {
                OpenForms.Remove(dlg);
            };

            if (parent == null)
                parent = MainForm;

            if (parent != null)
                dlg.Show(parent);
            else
                dlg.Show();
        }

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <param name="dlg">The DLG.</param>
        /// <param name="parent">The parent.</param>
        public DialogResult ShowDialog(Form dlg, Form parent = null)
        {
            DialogResult result = DialogResult.None;
            if (dlg == null)
                return result;

            OpenForms.Add(dlg);
            OpenDialogsChanged?.Invoke(this, EventArgs.Empty);

            try
            {
                dlg.MinimizeBox = false;
                if (parent == null)
                    parent = MainForm;

                if (parent == null)
                    dlg.StartPosition = FormStartPosition.CenterScreen;
                else
                    dlg.StartPosition = FormStartPosition.CenterParent;

                if (parent != null)
                    result = dlg.ShowDialog(parent);
                else
                    result = dlg.ShowDialog();
            }
            finally
            {
                OpenForms.Remove(dlg);
                OpenDialogsChanged?.Invoke(this, EventArgs.Empty);
            }


            return result;
        }
    }
}
