/*
 * Collects the GUI controller's helpers for waiting on forms, finding focus and views, refreshing
 * the main form's layout, listing languages, querying licenses, loading plug-ins, and turning a
 * scanned code into an API command. A barcode scan arrives on the reader event and is moved to the
 * GUI thread. It is guarded by barcodeScanBusy and barcodeReaderLock, then handed to
 * ExecuteQrCodeCmdAsync. That method lets event subscribers, a loaded extension and then a loaded
 * QR converter rewrite the text, and tries to parse it as JSON. It falls back to offering a web
 * link or building an id command, adds flags from settings, and passes the JObject to
 * ExecuteApiCmdAsync. The converter and extension loaders share one pattern: keep a new loader
 * only when it reports success, otherwise dispose it.
 */
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Forms;
using System.Xml.Serialization;
using LANNELIO;
using LANNELIO.Database;
using LANNELIO.Devices;
using DORVEZA.Devices;
using Newtonsoft.Json;
using QRCoder;
using Tirescan.Barcode;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Forms;
using dv = LANNELIO.Devices;
using PaperSize = System.Drawing.Printing.PaperSize;

namespace Tirescan.Gui
{
    public sealed partial class GuiController : INotifyPropertyChanged, IDisposable
    {
        // Set while a scan's command is running on the GUI thread.
        private bool barcodeScanBusy;

        #region Form handling
        /// <summary>
        /// Waits for the FormClosed event of a form that is shown elsewhere, then returns its
        /// DialogResult; it does not show the form itself. If the token is cancelled, the handler
        /// is detached and the returned task ends as cancelled instead.
        /// </summary>
        public async Task<DialogResult> WaitOnFormClosing(Form form, CancellationToken cancellationToken = default)
        {
            if (form == null) throw new ArgumentNullException(nameof(form));
            // A disposed form has already closed and will not raise FormClosed again, so its
            // stored result is returned at once rather than waiting forever.
            if (form.IsDisposed) return form.DialogResult;

            // RunContinuationsAsynchronously keeps the awaiting code from running inline inside
            // the FormClosed handler or the cancellation callback.
            var tcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

            FormClosedEventHandler closedHandler = null;
            // Starts as an empty registration so the closed handler can dispose it even when the
            // token cannot cancel; the lambda captures the variable, so it sees the registration
            // assigned further down.
            var reg = new CancellationTokenRegistration();

            closedHandler = (s, e) =>
            {
                try
                {
                    // Removing the handler and disposing the registration stops a later
                    // cancellation from firing; TrySetResult also tolerates losing a race with the
                    // cancel callback.
                    form.FormClosed -= closedHandler;
                    reg.Dispose();
                    tcs.TrySetResult(true);
                }
                catch { /* ignore */ }
            };

            form.FormClosed += closedHandler;

            // A token that can never cancel, such as default, needs no registration.
            if (cancellationToken.CanBeCanceled)
            {
                reg = cancellationToken.Register(() =>
                {
                    // The finally block makes sure the task is cancelled even if removing the
                    // handler throws, so the awaiter is not left waiting.
                    try { form.FormClosed -= closedHandler; }
                    finally { tcs.TrySetCanceled(cancellationToken); }
                });
            }

            // When the token was cancelled this await throws, so the DialogResult below is read
            // only after a real close.
            await tcs.Task;
            return form.DialogResult;
        }

        public Control FindFocusedControl() => FindFocusedControl(MainForm);

        /// <summary>
        /// Walks down the chain of ContainerControl.ActiveControl links, for example Form to
        /// UserControl to TextBox, and returns the innermost control. A non-container argument is
        /// returned unchanged, and a container with no active control yields null.
        /// </summary>
        public static Control FindFocusedControl(Control control)
        {
            var container = control as ContainerControl;
            while (container != null)
            {
                control = container.ActiveControl;
                container = control as ContainerControl;
            }
            return control;
        }

        public bool IsAnyDialogOpen()
        {
            // The WPF window check runs only when no WinForms dialog was found, because ||
            // short-circuits.
            return(GetAllOpenDialogs().Length > 0 || IsAnyWindowOpen());
        }

        /// <summary>
        /// Reports no window when WPF types cannot be loaded, instead of letting the load error
        /// escape.
        /// </summary>
        private bool IsAnyWindowOpen()
        {
            try
            {
                return AnyWindowOpen();
            }
            catch (Exception ex) when (ex is FileNotFoundException || ex is TypeLoadException)
            {
                // No WPF (Mono): no WPF window can be open.
                return false;
            }

            // A method of its own: Mono compiles it, and fails to without WPF, when the try calls it.
            bool AnyWindowOpen() => this.GetAllOpenWindows().Length > 0;
        }

        /// <summary>
        /// Both methods return the entries of OpenForms that are of type T or derive from it, so
        /// subclasses of T match too.
        /// </summary>
        public T[] GetOpenedDialogs<T>() where T : Form
            => OpenForms.OfType<T>().ToArray();

        public T[] GetOpenedForms<T>() where T : Form
            => OpenForms.OfType<T>().ToArray();

        /// <summary>
        /// Same type filter as above, but stops at the first match instead of building an array.
        /// </summary>
        public bool IsDialogShown<T>() where T : Form
            => OpenForms.OfType<T>().Any();

        #endregion

        #region gui handling
        /// <summary>
        /// Finds all controls that implements <see cref="IView{T}"/>.
        /// To open a view you have to call <see cref="IView{T}.OpenView{TView}(bool, string)"/>.
        /// </summary>
        /// <typeparam name="T">An <see cref="IView{T}"/>.</typeparam>
        /// <returns>All controls that can open or show the given type of view.</returns>
        public T[] FindView<T>() where T : IView<T>
            => FindView<T>(MainForm, true);

        /// <summary>
        /// The controls below <paramref name="parent"/> that implement <see cref="IView{T}"/>;
        /// with <paramref name="recursive"/> their child controls too.
        /// </summary>
        public T[] FindView<T>(Control parent, bool recursive = true) where T : IView<T>
        {
            // Search is depth-first: a control is added before its descendants, so the result
            // follows the order of the control tree.
            var views = new List<T>();
            // A null parent yields an empty array rather than an exception, which also covers
            // FindView() being called while MainForm is null.
            if (parent == null)
                return [];
            foreach (Control control in parent.Controls)
            {
                if (control is T view)
                    views.Add(view);
                // Children are searched even below a control that already matched, so views nested
                // inside other views are found too.
                if (recursive)
                    views.AddRange(FindView<T>(control, true));
            }
            return views.ToArray();
        }

        /// <summary>
        /// Asks every matching view to open the named element and returns true if at least one of
        /// them did; names not listed in the switch return false without searching.
        /// </summary>
        public bool HighlightGuiElement(string viewName)
        {
            var res = false;
            switch (viewName)
            {
                case GUI_ELEMENT_TIRE_TREAD_DEPH_VIEW:
                    var tds = FindView<ITreadDepthView>();
                    foreach (var td in tds ?? Array.Empty<ITreadDepthView>())
                    {
                        // The loop does not stop at the first success, so every tread-depth view
                        // that can open the element is asked to.
                        if (td.CanOpenView<ITreadDepthView>() && td.OpenView<ITreadDepthView>(true, GUI_ELEMENT_TIRE_TREAD_DEPH_VIEW))
                            res = true;
                    }
                    break;

                // These four tire fields share one view type; the element name itself is passed to
                // OpenView, whereas the tread-depth case passes its own constant.
                case GUI_ELEMENT_TIRE_SEASON_FIELD:
                case GUI_ELEMENT_TIRE_SIZE_FIELD:
                case GUI_ELEMENT_TIRE_MODEL_FIELD:
                case GUI_ELEMENT_TIRE_MANUFACTURER_FIELD:
                    var ts = FindView<ITireInfoView>();
                    foreach (var t in ts ?? Array.Empty<ITireInfoView>())
                    {
                        if (t.CanOpenView<ITireInfoView>() && t.OpenView<ITireInfoView>(true, viewName))
                            res = true;
                    }
                    break;
            }
            return res;
        }

        #endregion

        /// <summary>
        /// Sets the main form's header, interaction groups, settings access and control bar from
        /// viewer mode, stationary mode and the settings, and re-runs itself on the GUI thread when
        /// needed.
        /// </summary>
        void UpdateDesign(bool performLayout)
        {
            // When the call returns true, this invocation ends, and the queued lambda calls
            // UpdateDesign again to do the work.
            if (InvokeOnGuiThreadOnlyIfRequired(() => UpdateDesign(performLayout)))
                return;

            try
            {
                // Calls made before initialisation change nothing.
                if (!IsInitialised)
                    return;

                var mainForm = MainForm;
                if (mainForm != null)
                {
                    // Layout is suspended so the many property changes below cause a single layout
                    // pass at ResumeLayout.
                    mainForm.SuspendLayout();

                    // Viewer mode hides the header, all interaction groups and the control bar and
                    // disables settings, whatever the other flags say.
                    bool show_header = Tirescan.Gui.Properties.Settings.Default.ShowAppHeader && !IsViewerMode;
                    mainForm.ShowHeader = show_header;

                    bool show_win_int = IsStationarySystem && !IsViewerMode;
                    mainForm.ShowWindowsInteractions = show_win_int;

                    bool show_dev_int = !IsViewerMode;
                    mainForm.ShowDeviceInteractions = show_dev_int;

                    bool show_order_int = !IsViewerMode;
                    mainForm.ShowOrderInteractions = show_order_int;

                    bool enableSetting = !IsViewerMode;
                    mainForm.EnableSettings = enableSetting;

                    bool show_controlBar = ShowControlBar && !IsViewerMode;
                    mainForm.ShowControlBar = show_controlBar;
                    if (show_controlBar)
                    {
                        // A fixed device takes precedence over the controller's current device
                        // when choosing which control bar to show.
                        var device = FixedDevice ?? controller.GetDevice();
                        if (device is TscDevice device2)
                        {
                            // An existing bar of the right type is kept, so repeated calls do not
                            // recreate it; a TscControlBar is therefore not rebuilt when only the
                            // device instance changes.
                            if (!(mainForm.ControlBar is TscControlBar))
                                mainForm.ControlBar = new TscControlBar(device2);
                        }
                        else
                        {
                            if (!(mainForm.ControlBar is MeasureControlBar))
                                mainForm.ControlBar = new MeasureControlBar();
                        }
                    }
                    else
                    {
                        mainForm.ControlBar = null;
                    }

                    // performLayout decides whether the pending layout runs immediately on resume.
                    mainForm.ResumeLayout(performLayout);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown to the caller.
                Log($"Failed to update design. Error: {ex.Message}");
            }
        }

        public CultureInfo[] GetSupportedLanguages()
        {
            // The built-in languages are merged with those from the translation table. The HashSet
            // drops duplicates by CultureInfo equality, so a table language such as de appears
            // once. The array's order follows the set and is not guaranteed.
            var langs = new HashSet<CultureInfo>
            {
                new CultureInfo("en"),
                new CultureInfo("da"),
                new CultureInfo("de"),
                new CultureInfo("fr"),
                new CultureInfo("it"),
                new CultureInfo("lv"),
                new CultureInfo("pl"),
                new CultureInfo("ro"),
                new CultureInfo("ru"),
            };
            var transLangs = TranslationTableHandler.AllLanguages;
            if (transLangs != null && transLangs.Length > 0)
            {
                foreach (var lang in transLangs) langs.Add(lang);
            }
            return langs.ToArray();
        }

        /// <summary>
        /// Keeps the extension controller's language in step with the output language;
        /// LoadExtensions also sets it before initialising a newly loaded extension.
        /// </summary>
        void OnOutputLanguageChanged(object sender, EventArgs e)
        {
            CustomerExtensionController.Language = OutputLanguage;
        }
            internal bool ShowLicenseDlg()
        {
            // The dialog is disposed after it closes; only an OK result counts as success, and any
            // error goes to HandleErrors and is reported as false.
            try
            {
                using var dlg = licenseController.CreateLicenseDlg();
                return ShowDialog(dlg) == DialogResult.OK;
            }
            catch (Exception ex)
            {
                HandleErrors(ex);
                return false;
            }
        }

        /// <summary>
        /// This and the following members forward to licenseController without changing the result.
        /// </summary>
        internal string CreateLicenseRegistrationKeyByCurrent()
        {
            return licenseController.CreateLicenseRegistrationKeyByCurrent();
        }

        internal async Task<bool> DeactivateLicenseAsync(CancellationToken cancellation = default)
        {
            return await licenseController.DeactivateLicenseAsync(cancellation);
        }

        internal bool DeactivateLicenseOffline(string registrationKey, string deactivationKey)
        {
            return licenseController.DeactivateLicenseOffline(registrationKey, deactivationKey);
        }

        internal async Task<LicenseCheckResult> CheckLicenseAsync(CancellationToken cancellation = default, bool showAllErrors = false)
        {
            var res = await licenseController.CheckLicenseAsync(cancellation, showAllErrors);
            return res;
        }

        internal bool ShowLicenseOfflineDeactivationDlg()
        {
            return licenseController.ShowLicenseOfflineDeactivationDlg();
        }

        /// <summary>
        /// In service mode a fixed token replaces the license's OCR token; without a license the
        /// token passed on is null. Returns whatever the controller reports for setting it.
        /// </summary>
        private bool UpdateOcrToken()
        {
            string token = null;
            if (ServiceMode)
                token = "00000000-0000-0000-0000-000000000000";
            else
                token = licenseController.License?.OcrToken;
            return Controller.Instance.SetOcrTokenKey(token);
        }

        internal async Task<ClientInfo> CreateClientInfoAsync()
        {
            return await licenseController.CreateClientInfoAsync();
        }

        internal string GetLicenseKey()
        {
            // Null when no license is loaded; the same holds for GetClientId.
            return licenseController.License?.LicenseKey;
        }

        internal string GetClientId()
        {
            return licenseController.License?.ClientId;
        }

        internal UniquenessLevel GetUniquenessLevelOfUsedLicense()
        {
            return licenseController.GetUniquenessIdOfUsedLicense();
        }

        internal static UniquenessLevel GetUniquenessLevelOfLicense(ModuleLicense license)
        {
            // A null license passes a null client id on to the uniqueness check.
            return GetUniquenessLevelOfClientId(license?.ClientId);
        }

        internal static UniquenessLevel GetUniquenessLevelOfClientId(string clientId)
        {
            return LicenseController.GetUniquenessOfClientId(clientId);
        }

        /// <summary>
        /// Runs on each license change. It refreshes the OCR token first, then notifies
        /// LicenseChanged subscribers, then calls the server update. An exception in an earlier
        /// step skips the later ones and is passed to HandleErrors.
        /// </summary>
        private void OnLicenseController_LicenseChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateOcrToken(); // license has changed
                LicenseChanged?.Invoke(this, EventArgs.Empty);
                UpdateValmetixServerAsync();
            }
            catch (Exception ex)
            {
                HandleErrors(ex);
            }
        }

        public LicenseState GetLicenseState()
        {
            // Unknown when no license is loaded.
            return licenseController.License?.LicenseState ?? LicenseState.Unknown;
        }

        public bool IsModuleLicensed(ESoftwareModuleId module)
        {
            // A module counts as licensed only when the license contains it and its state is
            // Unlocked or LicenseOk; a missing license or module leaves the state Unknown and
            // yields false.
            LicenseState licenseState = LicenseState.Unknown;
            var license = licenseController.License;
            if (license != null && license.ContainsModule((int)module))
            {
                licenseState = license.LicenseState;
            }
            return licenseState == LicenseState.Unlocked || licenseState == LicenseState.LicenseOk;
        }

        /// <summary>
        /// This function will return the days to the license will expire.
        /// <para>
        /// If you call this function after midday, tomorrow is assumed to be a whole day away.
        /// </para>
        /// </summary>
        /// <returns>
        /// If the license will expire today, zero will be returned.<br/>
        /// If the license should have already been expired, <see langword="null"/> will be returned.
        /// </returns>
        public int? GetLicenseExpiryDaysIncludeToday()
        {
            return licenseController.ExpiryDaysIncludeToday;
        }

        internal void SetLicenseCheckTime(TimeSpan value, string password)
        {
            licenseController.SetCheckInterval(value, password);
            // The interval is logged as hours:minutes:seconds, for example 1:30 as 01:30:00. The
            // hh field leaves out whole days, so 1.02:00:00 is logged as 02:00:00.
            Logger.Log("Set license check time to " + value.ToString("hh\\:mm\\:ss") + ".");
        }

        internal TimeSpan GetLicenseCheckTime(string password)
            => licenseController.GetCheckInterval(password);

        public bool CheckForModule(ESoftwareModuleId requiredModule, bool showMessageIfNotLicensed)
        {
            return CheckForModule(new[] { requiredModule }, showMessageIfNotLicensed);
        }

        /// <summary>
        /// One licensed module is enough: [TS_Standard, TS_Extended] passes if either one is
        /// licensed. Service mode and a null or empty list always pass without checking.
        /// </summary>
        public bool CheckForModule(IEnumerable<ESoftwareModuleId> requiredModules, bool showMessageIfNotLicensed)
        {
            if (ServiceMode || requiredModules == null || !requiredModules.Any())
                return true;

            foreach (var license in requiredModules)
            {
                if (IsModuleLicensed(license))
                    return true;
            }

            if (showMessageIfNotLicensed)
            {
                // Only the first module is named in the warning, even when several were required.
                ShowLicenseMissingWarning(requiredModules.First());
            }

            return false;
        }

        /// <summary>
        /// Maps the module to its localized display name, or to a placeholder for other ids, and
        /// shows it with the sales contact text as an information message.
        /// </summary>
        public static void ShowLicenseMissingWarning(ESoftwareModuleId missingModule)
        {
            string missingModuleText = string.Empty;
            switch (missingModule)
            {
                case ESoftwareModuleId.TS_Standard:
                    missingModuleText = Tirescan.Gui.Properties.Strings.ModuleStandard;
                    break;

                case ESoftwareModuleId.TS_Extended:
                    missingModuleText = Tirescan.Gui.Properties.Strings.ModuleExtended;
                    break;

                case ESoftwareModuleId.TS_Mobile:
                    missingModuleText = Tirescan.Gui.Properties.Strings.ModuleMobile;
                    break;

                case ESoftwareModuleId.TS_Tbr:
                    missingModuleText = Tirescan.Gui.Properties.Strings.ModuleTbr;
                    break;

                case ESoftwareModuleId.TS_Analyse:
                    missingModuleText = Tirescan.Gui.Properties.Strings.ModuleAnalyseModule;
                    break;

                case ESoftwareModuleId.TS_Ocr:
                    missingModuleText = Tirescan.Gui.Properties.Strings.ModuleOcr;
                    break;

                default:
                    missingModuleText = "?-Module";
                    break;
            }
            HandleErrors(string.Format(Tirescan.Gui.Properties.Strings.FunctionNotLicensedXContactXEmailXTel,
                missingModuleText, Tirescan.Gui.Properties.Strings.SalesEmail, Tirescan.Gui.Properties.Strings.ContactTel),
                Tirescan.Gui.Properties.Strings.LicenseMissing, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Reader events can arrive off the GUI thread, so the handler re-posts itself to the GUI
        /// thread and returns.
        /// </summary>
        async void BarcodeReader_Scanned(object sender, Barcode.ScannedEventArgs e)
        {
            if (InvokeRequired)
            {
                InvokeOnGuiThread(new MethodInvoker(() => BarcodeReader_Scanned(sender, e)));
                return;
            }

            // other barcode scan are currently in process
            if (barcodeScanBusy || !Monitor.TryEnter(barcodeReaderLock))
            {
                // A scan that arrives while another is still being processed is dropped, not
                // queued.
                return;
            }
            // The flag is needed because Monitor is reentrant. The GUI thread that holds
            // barcodeReaderLock would succeed at TryEnter again while the first command is
            // awaiting, so only the flag stops a second scan on the same thread.
            barcodeScanBusy = true;

            try
            {
                // Exceptions from the command, including wrong-format warnings, are shown under
                // the barcode error title instead of escaping this async void handler.
                await ExecuteQrCodeCmdAsync(e.ReadedText);
            }
            catch (Exception ex)
            {
                HandleErrors(ex, Tirescan.Gui.Properties.ErrorStrings.BARCODE_ERROR);
            }
            finally
            {
                barcodeScanBusy = false;
                // Exit is called only when this thread holds the lock, because Monitor.Exit throws
                // on a thread that does not own it.
                if (Monitor.IsEntered(barcodeReaderLock))
                {
                    Monitor.Exit(barcodeReaderLock);
                }
            }
        }


        /// <summary>
        /// Opens a file dialog and ask the user to select a dll-file of a <code>CustomQrCodeConverter</code>.<br/>
        /// Also the converter will be copied to the default location of the converter, so the converter can
        /// be loaded by using <see cref="LoadCustomerQrInterface"/>.<br/>
        /// The user can select multiple dll files for different QR Codes.
        /// </summary>
        public void ShowImportCustomQrConverterDlg()
        {
            using TsOpenFileDialog ofd = new()
            {
                Title = Tirescan.Gui.Properties.Strings.ImportCustomQrConverter,
                Filter = $"Dynamic Link Libraries|*.dll|All Files|*.*",
                Multiselect = true
            };
            // Only an OK result copies anything; cancelling leaves the loaded converter as it was.
            if (ofd.ShowDialog(MainForm) == DialogResult.OK)
            {
                try
                {
                    // The wait cursor is reset in the finally block even when a copy or the load
                    // throws.
                    Cursor = Cursors.WaitCursor;

                    // The current converter is released before its files are overwritten. If a
                    // copy throws, no converter stays loaded until LoadCustomerQrInterface runs
                    // again.
                    UnloadCustomQrConverter();

                    // overrides the current default converter
                    foreach (var path in ofd.FileNames)
                    {
                        // The directory string is concatenated without a separator, so it has to
                        // end with one; files with the same name are overwritten.
                        File.Copy(path, CustomQrConverterDirectory + Path.GetFileName(path), true);
                    }

                    // inits a CustomQrConverter, where the input might be altered
                    LoadCustomerQrInterface();
                }
                finally
                {
                    Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Loads the converter from CustomQrConverterLocation when that file exists and otherwise
        /// leaves none loaded. Any failure unloads it and rethrows wrapped, so qrConverter ends as
        /// either a loaded converter or null.
        /// </summary>
        public void LoadCustomerQrInterface()
        {
            if (File.Exists(CustomQrConverterLocation))
            {
                Log("CustomQrCodeConverter found");
                try
                {
                    try
                    {
                        UnloadCustomQrConverter();

                        // The new loader is kept only when ConverterLoaded is true; otherwise it
                        // is disposed at once.
                        var gen = new QrConverterDllLoader();
                        gen.LoadAssembly(CustomQrConverterLocation);

                        if (gen.ConverterLoaded)
                        {
                            // set member to new variable
                            qrConverter = gen;
                            Log("CustomQrCodeConverter loaded");
                        }
                        else
                        {
                            gen.Dispose();
                            Log("CustomQrCodeConverter not loaded");
                        }
                    }
                    catch (ReflectionTypeLoadException ex)
                    {
                        // A type-load error is replaced by its first loader exception, which is
                        // more specific, before the outer catch wraps it.
                        if (ex.LoaderExceptions != null && ex.LoaderExceptions.Length > 0)
                        {
                            throw ex.LoaderExceptions[0];
                        }
                        throw ex;
                    }
                }
                catch (Exception ex)
                {
                    UnloadCustomQrConverter();
                    throw new Exception("Failed to load CustomerCodeConverter.", ex);
                }
            }
            else
            {
                UnloadCustomQrConverter();
            }
        }

        private void UnloadCustomQrConverter()
        {
            // The field is cleared before disposing, so it never refers to a loader that is being
            // or has been disposed.
            var loader = qrConverter;
            qrConverter = null;

            loader?.Dispose(); // unloads previous converters
        }

        /// <summary>
        /// Under extensionsLock, loads an extension from ExtensionsDirectory and offers it the
        /// application version and API version, each as four-part strings, as supported options. On
        /// success it sets the language, initialises the extension controller with the loader and
        /// publishes it as CustomerExtension.
        /// </summary>
        public void LoadExtensions()
        {
            lock (extensionsLock)
            {
                if (Directory.Exists(ExtensionsDirectory))
                {
                    try
                    {
                        try
                        {
                            var supportedOptions = new string[]
                            {
                                controller.TireScanVersion.ToString(4),
                                TireScanApiVersion.ToString(4),
                            };
                            var loader = new CustomerExtensionExecuter(supportedOptions);
                            loader.LoadExtension(ExtensionsDirectory);

                            if (loader.ExtensionLoaded)
                            {
                                Log($"Extension \"{loader.ExtensionName}\" v{loader.ExtensionVersion} loaded.");
                                CustomerExtensionController.Language = OutputLanguage;
                                CustomerExtensionController.InitializeCustomerExtension(loader);

                                // CustomerExtension is set only after InitializeCustomerExtension
                                // has returned without throwing.
                                CustomerExtension = loader;
                            }
                            else
                            {
                                loader.Dispose();
                                Log("No Extension loaded.");
                            }
                        }
                        catch (ReflectionTypeLoadException ex)
                        {
                            if (ex.LoaderExceptions != null && ex.LoaderExceptions.Length > 0)
                            {
                                // ?? ex keeps the original exception when the first loader entry
                                // is null, and throw; below keeps the stack trace.
                                throw ex.LoaderExceptions[0] ?? ex;
                            }
                            throw;
                        }
                    }
                    catch (Exception ex)
                    {
                        // After any failure the current extension is unloaded and the error is
                        // wrapped with a localized message.
                        UnloadExtensions();
                        throw new Exception(Tirescan.Gui.Properties.ErrorStrings.FAILED_LOAD_EXTENSIONS, ex);
                    }
                }
                else
                {
                    // No extensions directory means no extension, so any loaded one is unloaded.
                    UnloadExtensions();
                }
            }
        }

        public void InitExtensions()
        {
            // Does nothing when no extension is loaded; loading alone does not call InitExtension.
            CustomerExtension?.InitExtension();
        }

        private void UnloadExtensions()
        {
            var extension = CustomerExtension;
            if (extension != null)
            {
                // The callbacks are cleared and the property set to null before Dispose, so the
                // extension cannot reach the application through these delegates and readers see
                // no extension while it is disposed.
                extension.SetIdDelegate = null;
                extension.DeviceInfoDelegate = null;
                extension.ApiCommandDelegate = null;
                CustomerExtension = null;
                extension.Dispose();
            }
        }

        /// <summary>
        /// This function will execute an input wheter it's an URL or a Json.<br/>
        /// The programm wants to know if a URL or Json or none of it has been found.
        /// </summary>
        /// <inheritdoc cref="ExecuteApiCmdAsync(string)"/>
        public async Task ExecuteQrCodeCmdAsync(string inputString)
        {
            Log("QR-/Barcode scanned: " + inputString);

            // Subscribers can mark the scan handled, which ends processing here, or replace its
            // content, which is used from here on.
            QrCodeScannedEventArgs eventElement = new(inputString);
            QrCodeScanned?.Invoke(this, eventElement);
            if (eventElement.IsHandled)
            {
                return;
            }
            inputString = eventElement.Content;

            // Stays null until some stage produces JSON; a null value after parsing means the text
            // is treated as plain text.
            JObject jsonObject = null;

            bool isConverted = false;

            // The extension has priority, and the custom converter runs only when the extension
            // did not convert the text.
            if (IsCustomerExtensionLoaded)
            {
                isConverted = CustomerExtension.OnQrBarcodeScanned(inputString, out var converterResult);
                if (isConverted)
                {
                    inputString = converterResult;
                    Log("QR/Barcode was converted by Extension \"" + CustomerExtension.ExtensionName + "\"");
                    // Converted text is parsed here without the fallback below, so a parse error
                    // escapes to the caller.
                    jsonObject = TireScanApi.CreateJson(inputString, true);
                }
            }
            if (IsCustomQrConverterLoaded && !isConverted)
            {
                try
                {
                    isConverted = qrConverter.TranslateInput(inputString, out var converterResult);
                    if (isConverted)
                    {
                        inputString = converterResult;
                        Log("QR Code was converted by CustomQRConverter");
                        jsonObject = TireScanApi.CreateJson(inputString, true);
                    }
                }
                catch (Exception ex)
                {
                    // Errors from the converter, including parse errors of its output, are wrapped
                    // in a TitleException.
                    throw new TitleException(Tirescan.Gui.Properties.ErrorStrings.ERROR_FROM_CUSTOMER_CODE_CONVERTER_TITLE, "", ex);
                }
            }
            // Reached only for text that no stage converted.
            if (jsonObject == null)
            {
                try
                {
                    string autoConvert = inputString;
                    if (!string.IsNullOrEmpty(autoConvert))
                    {
                        // Backslashes are doubled so that they parse as literal characters rather
                        // than escapes, for example {"id":"A\B"} becomes {"id":"A\\B"}.
                        autoConvert = autoConvert.Replace("\\", "\\\\");
                    }
                    jsonObject = TireScanApi.CreateJson(autoConvert, true);
                }
                catch
                {
                    // A parse failure is rethrown only when codes must always be formatted;
                    // otherwise the text continues as plain text.
                    if (QrIsAlwaysFormatted)
                        throw;
                }
            }

            var foundJson = jsonObject != null;
            if (!foundJson)
            {
                // Plain text that is an absolute http or https URI is offered to the user for
                // opening through the shell, and processing ends whether or not they accept.
                if (Uri.TryCreate(inputString, UriKind.Absolute, out var uri)
                        && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                {
                    if (ShowMessageBox(string.Format(Tirescan.Gui.Properties.Strings.OpenUrlX, uri.AbsoluteUri),
                            Tirescan.Gui.Properties.Strings.WebUrlDetected, MessageBoxButtons.OKCancel, MessageBoxIcon.Information)
                            == DialogResult.OK)
                    {
                        Process.Start(new ProcessStartInfo(uri.AbsoluteUri) { UseShellExecute = true });
                    }
                    return;
                }
                else
                {
                    // Plain text that is not a web URL is rejected as the wrong format when codes
                    // must always be formatted.
                    if (QrIsAlwaysFormatted)
                        throw new WarningException(Tirescan.Gui.Properties.ErrorStrings.BAR_QR_CODE_WRONG_FORMAT);
                }
            }
            if (jsonObject == null)
            {
                // Plain text gets an empty command object so the setting-driven keys below can be
                // added to it.
                jsonObject = new JObject();
            }

            // Only text that did not parse becomes an id. For example, ABC123 with all four
            // addition settings on ends as
            // {"create_new_if_completed":1,"id":"ABC123","start":1,"export_if_completed":1}.
            if (Tirescan.Gui.Properties.Settings.Default.QrAdditionSetIdText
                && !foundJson)
            {
                // A too-long id is logged in full, shown trimmed to 40 characters, and the scan is
                // dropped.
                if (inputString != null && inputString.Length > Tirescan.Gui.Properties.Settings.Default.MaxIdLength)
                {
                    Log(string.Format(Tirescan.Gui.Properties.Strings.ScannedIdXTooLong, inputString), ELogType.Warning);
                    FormMessageHandler.ShowMessageBox(
                        string.Format(Tirescan.Gui.Properties.Strings.ScannedIdXTooLong, inputString.GetTrimmedText(40)),
                        Tirescan.Gui.Properties.Strings.ScannedIdTooLongTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                jsonObject.AddFirst(new JProperty("id", inputString));
            }

            // Each addition is skipped when the command already holds that key, its short form or
            // a related key, so values given in the code take precedence.
            if (Tirescan.Gui.Properties.Settings.Default.QrAdditionCreateProject
                && !jsonObject.ContainsKey("create_new_if_completed")
                    && !jsonObject.ContainsKey("create_new")
                        && !jsonObject.ContainsKey("c"))
            {
                // AddFirst puts this flag at the front of the object, ahead of any id added above.
                jsonObject.AddFirst(new JProperty("create_new_if_completed", 1));
            }
            if (Tirescan.Gui.Properties.Settings.Default.QrAdditionStartMeasurement
                && !jsonObject.ContainsKey("start")
                    && !jsonObject.ContainsKey("s"))
            {
                // should be executed after creation and ident
                jsonObject.Add(new JProperty("start", 1));
            }
            if (Tirescan.Gui.Properties.Settings.Default.QrAdditionExportProject
                && !jsonObject.ContainsKey("export_if_completed")
                    && !jsonObject.ContainsKey("export_after_all_completed")
                        && !jsonObject.ContainsKey("export")
                            && !jsonObject.ContainsKey("e"))
            {
                // should be executed as last
                jsonObject.Add(new JProperty("export_if_completed", 1));
            }

            if (jsonObject != null)
            {
                // The boolean result of the API call is not used here.
                await ExecuteApiCmdAsync(jsonObject);
            }
        }

        public async Task<bool> ExecuteApiCmdAsync(string apiJsonStr, StatusToken statusToken = null)
        {
            // The string is parsed before anything runs, so a malformed string throws before any
            // command takes effect.
            return await ExecuteApiCmdAsync(TireScanApi.CreateJson(apiJsonStr, true), statusToken);
        }

        /// <summary>
        ///  Execute a command in the context of TireScan API.<br/>
        /// You can send multiple commands on one call of this method.<br/>
        /// The state will be changed accordingly to the commands of the Json-String.
        /// <br/>
        /// Example Json-Schema
        /// <code>
        /// {
        ///     "$schema": "http://json-schema.org/draft-04/schema#",
        ///     "title": "TireScan API Schema",
        ///     "type": "object",
        ///     "properties": {
        ///         "cam_id": {
        ///             "type": "integer"
        ///         },
        ///         "exit_forms": {
        ///             "type": "boolean"
        ///         },
        ///         "new_import_data": {
        ///             "type": "integer"
        ///         },
        ///         "reset": {
        ///             "type": "boolean"
        ///         },
        ///         "exit_print_preview": {
        ///             "type": "boolean"
        ///         },
        ///         "id": {
        ///             "type": "string",
        ///             "minLength": 1
        ///         },
        ///         "create_new": {
        ///             "type": "integer"
        ///         },
        ///         "create_new_if_completed": {
        ///             "type": "integer"
        ///         },
        ///         "start": {
        ///             "type": "integer"
        ///         },
        ///         "export": {
        ///             "type": "integer"
        ///         },
        ///         "export_if_completed": {
        ///             "type": "integer"
        ///         },
        ///         "export_after_all_completed": {
        ///             "type": "integer"
        ///         },
        ///         "with_print": {
        ///             "type": "integer"
        ///         }
        ///     },
        ///     "additionalProperties": false,
        /// }
        /// </code>
        /// </summary>
        /// <param name="apiJson"></param>
        /// <exception cref="ArgumentNullException">is thrown if the argument is null.</exception>
        /// <exception cref="JsonReaderException">is thrown if the Json-String is missformatted.</exception>
        /// <exception cref="TitleException">is thrown if an error occured.</exception>
        /// <returns>Returns true, is the measure finished and automatic export action will run. Otherwise it'll return false.</returns>
        public async Task<bool> ExecuteApiCmdAsync(JObject apiJson, StatusToken statusToken = null)
        {
            // Calls from other threads are re-run on the GUI thread. The returned object is cast
            // to the inner Task<bool> and awaited, so the caller gets its actual result. With no
            // MainForm, the call runs on the current thread.
            if (MainForm != null && MainForm.InvokeRequired)
            {
                return await (Task<bool>)InvokeOnGuiThread(new Func<Task<bool>>(() => ExecuteApiCmdAsync(apiJson, statusToken)));
            }
            // The current project is passed only when it is a TireMapProject; otherwise the as
            // cast passes null.
            return await TireScanApi.ExecuteApiCmdAsync(apiJson, controller.Project as TireMapProject, statusToken);
        }
    }
}
