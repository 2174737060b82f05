/*
 * Main window of the application: it hosts a stack of pages in the content panel, a swappable
 * control bar and a button strip whose handlers mostly forward to the GuiController and Controller
 * singletons. The constructor subscribes to singleton events and binds two buttons' visibility;
 * OnLoad registers keyboard shortcuts and opens or creates the first project; OnShown runs
 * one-time startup checks and may start a background wait for a linked device. Pages enter through
 * SetMainPage or AddSubPage and leave through PopPage, which unwinds down to the last main page.
 * Closing asks to finish the project, stores the last project type and tire layout in settings,
 * optionally shuts down or reboots the machine, and disposes the controllers. Many methods first
 * move themselves onto the UI thread because the singleton events may fire from other threads.
 */
using LANNELIO;
using LANNELIO.Devices;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Forms;
using Tirescan.Gui.Properties;
using Button = Tirescan.Forms.TsButton;

namespace Tirescan.Gui
{
    public partial class MainForm : Form, INotifyPropertyChanged
    {
        /// <summary>
        /// Application-wide GUI coordinator, taken from GuiController.Instance in the constructor;
        /// the form subscribes to several of its events there and in OnShown and removes them again
        /// in Dispose.
        /// </summary>
        private GuiController guiController;
        /// <summary>
        /// Core controller singleton holding the current project and the connected device; its
        /// ProjectChanged event drives the title and the export button.
        /// </summary>
        private Controller controller;
        /// <summary>
        /// Title from the designer resources, captured before UpdateText first runs, so each new
        /// title is built from this base and the suffixes never pile up.
        /// </summary>
        private string rawTitleBarName;

        /// <summary>
        /// Project file passed on the command line; empty means none. OnShown also uses emptiness
        /// to decide on the viewer-mode notice and on the background device wait.
        /// </summary>
        private String startupOpenFilePath = "";

        /// <summary>
        /// Set while OnFormClosing runs its finish-and-save steps, so a close request delivered
        /// during the DoEvents pumping there returns at once instead of prompting twice.
        /// </summary>
        private bool isClosing;

        /// <summary>
        /// Pages shown in panelContent, newest on top; a main page sits below the sub pages added
        /// over it, and PopPage relies on that order.
        /// </summary>
        private Stack<IPage> pageStack = new Stack<IPage>();

        private bool _showWindowsInteractions;
        private bool _showDeviceInteractions = true;
        private bool _showOrderInteractions = true;
        private bool _enableSettings = true;

        /// <summary>
        /// Win32 system-command value for maximize, compared with the WParam of WM_SYSCOMMAND in
        /// WndProc.
        /// </summary>
        private const int SC_MAXIMIZE = 0xF030;

        /// <summary>
        /// Creating the form without arguments passes null, so no startup file is taken.
        /// </summary>
        public MainForm() : this(null) { }
        public MainForm(string[] arguments)
        {
            // Only the second element is read, so the first one is passed over; with {"x.exe",
            // "D:\\p\\a"} the path "D:\\p\\a" is kept, and only if that file exists at this
            // moment.
            if(arguments != null && arguments.Length > 1)
            {
                if(File.Exists(arguments[1]))
                {
                    startupOpenFilePath = arguments[1];
                }
            }

            guiController = GuiController.Instance;
            InitializeComponent();
            this.Icon = Resources.AppIcon;

            rawTitleBarName = this.Text;
            // Both count badges start switched off; UpdatePostProcessingFileCountBadge and
            // OnOrderListChanged switch them on once their count is above zero.
            badgePostProcessingCount.SetBadgeEnabled(btnOpenPostProcessingList, false);
            badgeOrderListCount.SetBadgeEnabled(bt_orderlist, false);
            // Export stays disabled until OnProjectChanged sees a project.
            btnExport.Enabled = false;

            // These four handlers are removed again in Dispose; each one moves its work to the UI
            // thread itself, since the events may be raised from worker threads.
            guiController.ServiceModeChanged += this.OnServiceModeChanged;
            guiController.PostProcessingListChanged += this.OnPostProcessingListChanged;
            guiController.PostProcessingCurrentFileChanged += this.OnPostProcessingCurrentFileChanged;
            guiController.AppUpdateAvailableChanged += OnAppUpdateAvailableChanged;

            controller = Controller.Instance;
            // Only a non-null context is handed to the controller, so a missing one never
            // overwrites the controller's value.
            if (SynchronizationContext.Current != null){
                controller.MainSynchronizationContext = SynchronizationContext.Current;
            }
            controller.ProjectChanged += this.OnProjectChanged;

            // Data binding keeps the logout button's Visible equal to GuiController.ServiceMode
            // and the post-processing button's Visible equal to the PostProcessingEnabled setting,
            // which is why UpdateGui never sets these two.
            btnServiceLogout.DataBindings.Add("Visible", GuiController.Instance, nameof(GuiController.Instance.ServiceMode));
            btnOpenPostProcessingList.DataBindings.Add("Visible", Settings.Default, nameof(Settings.Default.PostProcessingEnabled));


            // Applies the toolbar orientation from settings once the designer layout exists.
            UpdateDesign();
        }


        /// <summary>
        /// Builds the window title from the raw title, then the project file name or the
        /// new-project text, an asterisk while the project is neither finished nor untouched, and a
        /// viewer-mode suffix. Example: raw title "T", project path "D:\\p\\a.tsp" with pending
        /// work and no viewer mode gives "T - a.tsp*". Off the UI thread it reposts itself with
        /// BeginInvoke and returns without waiting.
        /// </summary>
        protected void UpdateText()
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)UpdateText);
                return;
            }

            string newTitle = rawTitleBarName;
            if (controller != null && controller.Project != null)
            {
                // The separator is added as soon as a project exists; a null or empty FilePath
                // counts as a project not yet saved.
                newTitle += " - ";
                if (controller.Project.FilePath != null && controller.Project.FilePath.Length > 0)
                {
                    newTitle += System.IO.Path.GetFileName(controller.Project.FilePath);
                }
                else
                {
                    newTitle += Strings.NewProject;
                }

                if(!this.guiController.IsProjectFinishedOrUntouched) {
                    newTitle += "*";
                }
            }

            if (guiController.IsViewerMode)
            {
                newTitle += " ( " + Strings.ViewerMode + " )";
            }

            // Text is assigned only when the result differs, so repeated events do not redraw the
            // caption.
            if (newTitle != Text)
            {
                Text = newTitle;
            }
        }
        /// <summary>
        /// Top of the page stack. Stack.Peek throws InvalidOperationException on an empty stack, so
        /// at least one page must have been added before this is read.
        /// </summary>
        public IPage CurrentPage
        {
            get
            {
                return pageStack.Peek();
            }
        }
        /// <summary>
        /// Type of the top page, or null when that entry is null; it reads CurrentPage, so the
        /// empty-stack rule above applies here too.
        /// </summary>
        public Type CurrentPageType
        {
            get
            {
                if(CurrentPage != null)
                {
                    return CurrentPage.GetType();
                }
                return null;
            }
        }
        public ToolStripPanel MainToolStripPanel { get; private set; }


        /// <summary>
        /// The getter returns the first IControlBar hosted in panelControlBar, or null. The setter
        /// disposes the current bar, clears the panel and, for a value that is a Control, docks it
        /// and sizes both panels to its height; a null value, or one that is not a Control, leaves
        /// the panel empty.
        /// </summary>
        public IControlBar ControlBar
        {
            get
            {
                return panelControlBar.Controls.OfType<IControlBar>().FirstOrDefault() as IControlBar;
            }
            set
            {
                (ControlBar as Control)?.Dispose();
                panelControlBar.Controls.Clear();

                Control controlBar = value as Control;
                if (controlBar != null)
                {
                    controlBar.SuspendLayout();
                    controlBar.Width = panelControlBar.Width;
                    controlBar.Dock = DockStyle.Fill;
                    controlBar.ResumeLayout(true);

                    panelControlBar.Height = controlBar.Height;
                    // The holder must also fit the shadow drawn under the bar plus one pixel: a
                    // 60-pixel bar with the designer's shadow width of 10 makes the holder 71
                    // pixels high.
                    panelControlBarHolder.Height = controlBar.Height + panelControlBarHolder.GetShadowWidth(panelControlBar) + 1;
                    // The bar is added only after both panels have their final height, so it docks
                    // once into the right size.
                    panelControlBar.Controls.Add(controlBar);
                }
            }
        }
        /// <summary>
        /// Whether connecting an outdated BSM device offers its firmware update (GuiController.CheckForDeviceUpdate).
        /// </summary>
        public bool UseFWDownloader { get; set; } = true;

        /// <summary>
        /// Changing header visibility re-runs UpdateDesign so the toolbar layout is recomputed
        /// against the new space.
        /// </summary>
        public bool ShowHeader
        {
            get { return panelHeader.Visible; }
            set
            {
                panelHeader.Visible = value;
                UpdateDesign();
            }
        }
        /// <summary>
        /// The getter reports the holder only; the setter switches the holder and the bottom shadow
        /// strip together. AddPage also reads this to decide whether a page's control bar may show.
        /// </summary>
        public bool ShowControlBar
        {
            get { return panelControlBarHolder.Visible; }
            set { panelControlBarHolder.Visible = panelControlBarShadow.Visible = value; }
        }

        /// <summary>
        /// Drives the shutdown and reboot buttons; reboot also needs service mode.
        /// </summary>
        public bool ShowWindowsInteractions
        {
            get => _showWindowsInteractions;
            set
            {
                _showWindowsInteractions = value;
                UpdateGui();
            }
        }
        /// <summary>
        /// Enables or disables the devices button through UpdateGui.
        /// </summary>
        public bool ShowDeviceInteractions
        {
            get => _showDeviceInteractions;
            set
            {
                _showDeviceInteractions = value;
                UpdateGui();
            }
        }
        /// <summary>
        /// Enables or disables the order list button through UpdateGui.
        /// </summary>
        public bool ShowOrderInteractions
        {
            get => _showOrderInteractions;
            set
            {
                _showOrderInteractions = value;
                UpdateGui();
            }
        }

        /// <summary>
        /// Enables or disables the settings button through UpdateGui.
        /// </summary>
        public bool EnableSettings
        {
            get => _enableSettings;
            set
            {
                _enableSettings = value;
                UpdateGui();
            }
        }
        /// <summary>
        /// Part of INotifyPropertyChanged; raised through OnPropertyChanged.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Runs once when the form loads: hooks the export status event, registers keyboard
        /// shortcuts, sets the title and the post-processing badge, logs the version, then opens
        /// the startup project or creates a default one. Being async void, nothing awaits it, so
        /// both parts catch and report their own errors.
        /// </summary>
        protected override async void OnLoad(EventArgs es)
        {
            try
            {
                base.OnLoad(es);
                // ExportStatusChanged may fire off the UI thread, so the title refresh is posted
                // with BeginInvoke.
                guiController.ExportStatusChanged += (s, e) => { BeginInvoke((MethodInvoker)UpdateText); };

                // These set the keys displayed beside the menu items. The items live in context
                // menus, which only react to keys while open, so the hidden copies registered
                // below make the same keys work at any time.
                btnSaveProject.ShortcutKeys = Keys.Control | Keys.S;
                btnSaveProjectTo.ShortcutKeys = Keys.Control | Keys.Shift | Keys.S;
                ctxNextPostProcessing.ShortcutKeys = Keys.F7;
                cbtnAutoExport.ShortcutKeys = Keys.Control | Keys.E;
                cbtnCustomExport.ShortcutKeys = Keys.Control | Keys.Shift | Keys.E;
                btnCloseApp.ShortcutKeys = Keys.Alt | Keys.F4;


                AddGlobalShortcut(Keys.Control | Keys.O, btnOpen_Click);
                AddGlobalShortcut(Keys.Control | Keys.P, btnPrint_Click);

                AddGlobalShortcut(Keys.Control | Keys.OemQuestion, BtnSupport_Click);

                // This overload copies ShortcutKeys from the menu item, so it must run after the
                // assignments above; the hidden copies follow the save items' Enabled state and
                // are disposed together with them.
                AddGlobalShortcut(btnSaveProject, btnSaveProject_Click, syncEnabled: true, syncDisposed: true);
                AddGlobalShortcut(btnSaveProjectTo, btnSaveProjectTo_Click, syncEnabled: true, syncDisposed: true);
                // Enabled is not mirrored here: ctxNextPostProcessing_Click checks the
                // post-processing setting itself, and the menu item's Enabled only changes when
                // the extended menu opens.
                AddGlobalShortcut(ctxNextPostProcessing, ctxNextPostProcessing_Click, syncEnabled: false, syncDisposed: true);
                AddGlobalShortcut(Keys.Control | Keys.E, cbtnAutoExport_Click);
                AddGlobalShortcut(Keys.Control | Keys.Shift | Keys.E, btnCustomExport_Click);

                // F11 flips the full-window state held by GuiController.
                AddGlobalShortcut(Keys.F11, new EventHandler((object sender, EventArgs e) =>
                {
                    guiController.IsFullWindow = !guiController.IsFullWindow;
                }));
                // Ctrl+Shift+Alt+G opens the service login; no visible button leads there.
                AddGlobalShortcut(Keys.Control | Keys.Shift | Keys.Alt | Keys.G, new EventHandler((object sender, EventArgs e) =>
                {
                    guiController.ShowServiceLogin();
                }));

                UpdateText();

                UpdatePostProcessingFileCountBadge();

                // The log line uses the informational version when it is set, otherwise the plain
                // version, and adds the process bitness.
                string architecture = Environment.Is64BitProcess ? "64bit" : "32bit";
                string version = GuiController.TireScanInformationalVersion;
                if (!string.IsNullOrEmpty(version))
                {
                    GuiController.Log("TireScan started v" + version + " " + architecture);
                }
                else
                {
                    GuiController.Log($"TireScan started v{GuiController.TireScanVersion} {architecture}");
                }
            }
            catch(Exception ex)
            {
                FormMessageHandler.HandleError(ex, "MainForm OnLoad");
            }
            // A separate try, so a failure in the setup above still lets the startup project open,
            // and a failure while opening is reported with its own text.
            try
            {
                await OpenProjectAtStartup();
            }catch(Exception ex)
            {
                FormMessageHandler.HandleError(ex, "Failed to open project");
            }
        }


        /// <summary>
        /// One-time startup work after the form first appears, in this order: viewer-mode notice,
        /// boot-time log, update-success notice, forced license wait, tire autocomplete refresh,
        /// order badge and subscription, the new-feature question, background update search,
        /// extensions, and the optional device wait. Each group has its own try so one failure does
        /// not stop the later ones; reading all orders is started last without awaiting.
        /// </summary>
        protected override async void OnShown(EventArgs e)
        {
            base.OnShown(e);

            bool noStartupFileToOpen = string.IsNullOrEmpty(startupOpenFilePath);
          
            // The notice appears only when the app is in viewer mode and was started with a file.
            if(guiController.IsViewerMode && !noStartupFileToOpen)
            {
                GuiController.ShowMessageBox(Strings.AppStartsInViewerMode, Strings.AppStartsInViewerModeTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
            }

            try
            {
                if (guiController.IsStationarySystem)
                {
                    try
                    {
                        // The first NextValue only primes the counter; the second returns seconds
                        // since boot, which are subtracted from now to log the boot time. A
                        // failure only logs a warning.
                        using (System.Diagnostics.PerformanceCounter uptime = new System.Diagnostics.PerformanceCounter("System", "System Up Time"))
                        {
                            uptime.NextValue();
                            GuiController.Log(String.Format($"Last system start: {DateTime.Now - TimeSpan.FromSeconds(uptime.NextValue())}"));
                        }
                    }
                    catch (Exception ex)
                    {
                        GuiController.Log(new WarningException("Failed to log last system start: " + ex.Message));
                    }
                }

                if (Upgrader.IsUpgradedSucessfully)
                {
                    FormMessageHandler.ShowMessageBox(string.Format(Strings.UpdateSuccessfulFromVX0ToVX1, Upgrader.OldVersion, GuiController.TireScanVersion), Strings.UpdateSucessful, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                }

                // When the license fail check is exceeded, the user waits in a cancellable dialog
                // until the license check ends; cancelling closes the application and skips the
                // rest of startup.
                if (guiController.IsFailCheckExceeded)
                {
                    StatusToken statusToken = new StatusToken(Strings.LicenseCheckNeededBecauseCheckExceeded);
                    bool closeApp = false;
                    await WaitingForm.StartShowDialog(statusToken, () => {
                        // Polls every 50 ms and pumps messages between polls; a cancel request
                        // sets closeApp and leaves the loop at once.
                        while (guiController.IsLicenseChecking)
                        {
                            if (statusToken.IsCancellationRequested)
                            {
                                closeApp = true;
                                return;
                            }
                            Application.DoEvents();
                            Thread.Sleep(50);
                        }
                    }, this);
                    if (closeApp)
                    {
                        GuiController.CloseApplication(true);
                        return;
                    }
                }

                // Started without await, so startup goes on while the list refreshes.
                guiController.UpdateTireAutocompleteListAsync(false, false);

                // Called once by hand before subscribing, so the badge shows the current count
                // even if no change event ever arrives.
                OnOrderListChanged(this, EventArgs.Empty);
                guiController.OrderListChanged += this.OnOrderListChanged;

                // Asked until the user answers: Yes opens the photo settings and clears the flag,
                // No only clears it, and Cancel (shown as remind me later) keeps it so the
                // question returns next start. If cropping or blurring is already on, the flag is
                // cleared without asking; viewer mode never asks.
                if (Tirescan.Gui.Properties.GuiSettings.Default.ShowNewFeaturePhotoTireFindingQuestion && !guiController.IsViewerMode)
                {
                    if (!Tirescan.Gui.Properties.Settings.Default.CropWheelInImage && !Tirescan.Gui.Properties.Settings.Default.BlurWheelBackgroundInImage)
                    {
                        ButtonTexts buttonTexts = ButtonTexts.FromYesNoCancel(Strings.OpenSettings, null, Strings.RemindMeLater);
                        DialogResult dlgResult = FormMessageHandler.ShowMessageBox(Strings.NewFeaturePhotoTireDetection, Strings.NewFeatureTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Information, buttonTexts);
                        if (dlgResult == DialogResult.Yes)
                        {
                            this.guiController.ShowSettingsDlg(ESettingsTabs.TirePhotoSettings);
                            Tirescan.Gui.Properties.GuiSettings.Default.ShowNewFeaturePhotoTireFindingQuestion = false;
                        }
                        else if(dlgResult == DialogResult.No)
                        {
                            Tirescan.Gui.Properties.GuiSettings.Default.ShowNewFeaturePhotoTireFindingQuestion = false;
                        }
                    }
                    else
                    {                      
                        Tirescan.Gui.Properties.GuiSettings.Default.ShowNewFeaturePhotoTireFindingQuestion = false;
                    }
                }


                // Fire-and-forget; SearchForAppUpdatesInBackgroundAsync logs its own failures.
                if(Tirescan.Gui.Properties.Settings.Default.AutoUpdateSearchEnabled && !guiController.IsViewerMode)
                {
                    SearchForAppUpdatesInBackgroundAsync();
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }

            try {
                // Extension errors are reported under the customer-extension error text, separate
                // from the startup errors above.
                guiController.InitExtensions();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex.Message, ErrorStrings.ERROR_FROM_CUSTOMER_EXTENSION);
            }

            try
            {
                // The device wait only starts on a stationary system with a linked but unconnected
                // device and no startup file.
                if (!controller.IsDeviceConnected && guiController.HasLinkedDevice() && guiController.IsStationarySystem && string.IsNullOrEmpty(startupOpenFilePath))
                {
                    Task.Run(() => {
                        // Waits for a moment with no dialogs open: after 1 s it checks; while
                        // dialogs are open it polls each second, then waits 2 s more and checks
                        // again. Example: a dialog closing at 5.5 s is noticed at the 6 s poll,
                        // the recheck comes at 8 s and, if nothing new opened, the wait dialog
                        // starts.
                        Thread.Sleep(1000);
                        while (true)
                        {
                            if(guiController.GetAllOpenDialogs().Length == 0)
                            {
                                // no dialogs open
                                break;
                            }
                            do
                            {
                                Thread.Sleep(1000);
                            } while (guiController.GetAllOpenDialogs().Length != 0);
                            Thread.Sleep(2000);
                        }
                        // Blocks this worker thread until the wait dialog has ended.
                        ShowWaitForDeviceConnectedAsync().Wait();
                    });
                }
            }
            catch(Exception ex)
            {
                GuiController.HandleErrors(ex, "", "");
            }

            // Not awaited, so orders load while the form is already usable.
            guiController.ReadAllOrdersAsync();
        }
        /// <summary>
        /// Opens the command-line project if the file still exists. If no project exists
        /// afterwards, it creates one of the fixed project type, else of the type stored at the
        /// last close, else PkwProject4W, rebuilds a truck project's last tire layout, and hands
        /// the project to GuiController.NewProject.
        /// </summary>
        private async Task OpenProjectAtStartup()
        {
            try
            {
                if (!String.IsNullOrEmpty(startupOpenFilePath) && File.Exists(startupOpenFilePath))
                {
                    try
                    {
                        await guiController.OpenProject(startupOpenFilePath);
                    }
                    catch(Exception ex)
                    {
                        GuiController.HandleErrors(ex, ErrorStrings.FAILED_OPEN_FILE);
                    }
                    
                }
            }
            catch(Exception ex)
            {
                GuiController.HandleErrors(ex, "Failed to open project");
            }
            
            if (controller.Project == null)
            {
                Type projectType = null;
                if(guiController.FixedProjectType != null)
                {
                    projectType = guiController.FixedProjectType;
                }
                else if(!String.IsNullOrEmpty(Settings.Default.LastProjectType))
                {
                    try
                    {
                        // Builds an assembly-qualified name from the saved short class name:
                        // "LkwProject" becomes "Tirescan.Data.LkwProject, " plus the assembly of
                        // IMapProject. Type.GetType returns null for an unknown name, which falls
                        // back to PkwProject4W below.
                        projectType = Type.GetType(nameof(Tirescan) +"."+nameof(Data)+"."+ Settings.Default.LastProjectType + ", " + typeof(IMapProject).Assembly?.ToString());
                    }
                    catch(Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                    
                }

                IMapProject project = controller.CreateProject(projectType ?? typeof(PkwProject4W));
                // The template string is written by TireLayout.ToParseString in OnFormClosing; an
                // empty or unparsable string leaves the project as CreateProject made it.
                if(project is LkwProject lkw && !string.IsNullOrEmpty(Settings.Default.LastProjectTemplate) && TireLayout.TryParse(Settings.Default.LastProjectTemplate, out TireLayout last))
                {
                    lkw.CreateTiresByLayout(last);
                }

                guiController.NewProject(project);
            }
        }

        /// <summary>
        /// Posts UpdateGui to the UI thread without waiting, so the thread raising the service-mode
        /// or app-update event is not blocked.
        /// </summary>
        private void BeginUpdateGui()
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)BeginUpdateGui);
                return;
            }

            UpdateGui();
            
        }
        private void UpdateGui()
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)UpdateGui);
                return;
            }

            btnShutdown.Visible = ShowWindowsInteractions;
            btnReboot.Visible = ShowWindowsInteractions && guiController.ServiceMode;

            // The HTML printout export item is visible only in admin mode.
            cbtnExportPrintoutHtml.Visible = guiController.AdminMode;
            btnDevices.Enabled = ShowDeviceInteractions;
            bt_orderlist.Enabled = ShowOrderInteractions;

            btnSettings.Enabled = EnableSettings;

            tbtnUpdateAvailable.Visible = guiController.IsAppUpdateAvailable;
        }
        /// <summary>
        /// Replaces the current main page and the sub pages above it with the given page; the pop
        /// must come first, or the old pages would stay under the new one.
        /// </summary>
        public void SetMainPage<T>(T page) where T : Control, IMainPage
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)(() => {
                    SetMainPage(page);
                }));
                return;
            }

            PopPage();
            AddPage<T>(page);
        }
        /// <summary>
        /// Pushes a sub page over the current page without removing anything.
        /// </summary>
        public void AddSubPage<T>(T page) where T : Control, ISubPage
        {
            AddPage(page);
        }
        /// <summary>
        /// Docks the page into panelContent, pushes it, focuses it, and shows and enables the
        /// control bar according to the page's flags. A null page only hides the control bar and
        /// leaves the stack as it is.
        /// </summary>
        protected void AddPage<T>(T page) where T : Control, IPage
        {
            if (InvokeRequired)
            {
                Invoke(new Action(() => {
                    AddPage(page);
                }));
                return;
            }

            // Page
            if (page != null)
            {
                page.SuspendLayout();
                // Size is set before docking inside a suspended layout, so the page lays out once
                // at the content size.
                page.Size = panelContent.Size;
                page.Dock = DockStyle.Fill;
                page.ResumeLayout(true);

                panelContent.Controls.Add(page);
                pageStack.Push(page);
                ActiveControl = page;
                page.Focus();


                // A page can show the bar only if ShowControlBar is on as well.
                panelControlBar.Visible = ShowControlBar && page.ControlBarVisible;
                panelControlBar.Enabled = page.ControlBarEnabled;
            }
            else
            {
                panelControlBar.Visible = false;
            }
        }
        /// <summary>
        /// Pops pages until the first main page has been popped, so the sub pages above it and that
        /// main page go while pages below it stay. Example: stack Main1, Main2, Sub, Sub (top)
        /// loses both subs and Main2, leaving Main1. Entries that are not Controls are popped and
        /// skipped.
        /// </summary>
        public void PopPage()
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)PopPage);
                return;
            }

            Control controlPage = null;
            while (pageStack.Count > 0)
            {
                controlPage = pageStack.Pop() as Control;
                if (controlPage != null)
                {

                    // A page without a window handle is not disposed here;
                    // OnPageHandleCreatedDelayed disposes it once its handle appears.
                    if (controlPage.IsHandleCreated)
                    {
                        controlPage.Dispose();
                    }
                    else
                    {
                        controlPage.HandleCreated += OnPageHandleCreatedDelayed;
                    }

                    if (panelContent.Controls.Contains(controlPage))
                    {
                        panelContent.Controls.Remove(controlPage);
                    }


                    if (controlPage is IMainPage)
                    { // remove all sub pages
                        break;
                    }

                }
            }
        }

        /// <summary>
        /// Deferred disposal for popped pages: the handler unhooks itself first, so it runs once
        /// per page, then disposes the page.
        /// </summary>
        private void OnPageHandleCreatedDelayed(object sender, EventArgs e)
        {
            Control page = sender as Control;
            if (page != null)
            {
                page.HandleCreated -= OnPageHandleCreatedDelayed;
                page.Dispose();
            }
        }
        /// <summary>
        /// Registers a hidden, text-less item in shortcutMenuStrip, the form's main menu, carrying
        /// the given item's keys and the handler, so the key works while the item's own context
        /// menu is closed. Nothing happens if either argument is null. syncEnabled mirrors the
        /// item's Enabled onto the hidden one; syncDisposed disposes the hidden one together with
        /// the item.
        /// </summary>
        public void AddGlobalShortcut(System.Windows.Forms.ToolStripMenuItem button, System.EventHandler handler, bool syncEnabled, bool syncDisposed)
        {
            if (button == null || handler == null)
            {
                return;
            }
            ToolStripMenuItem hiddenBtn = new ToolStripMenuItem();
            hiddenBtn.ShortcutKeys = button.ShortcutKeys;
            hiddenBtn.Click += handler;
            if (syncEnabled)
            {
                button.EnabledChanged += (s, e) => { hiddenBtn.Enabled = button.Enabled; };
            }
            if (syncDisposed)
            {
                button.Disposed += (s, e) => { hiddenBtn.Dispose(); };
            }
            shortcutMenuStrip.Items.Add(hiddenBtn);
        }
        /// <summary>
        /// Same as above with explicit keys; a null control means no mirroring at all, and only a
        /// null handler skips registration.
        /// </summary>
        public void AddGlobalShortcut(Control control, Keys keys, EventHandler handler, bool syncEnabled, bool syncDisposed)
        {
            if (handler == null)
            {
                return;
            }
            ToolStripMenuItem hiddenBtn = new ToolStripMenuItem();
            hiddenBtn.ShortcutKeys = keys;
            hiddenBtn.Click += handler;
            if (control != null)
            {
                if (syncEnabled)
                {
                    control.EnabledChanged += (s, e) => { hiddenBtn.Enabled = control.Enabled; };
                }
                if (syncDisposed)
                {
                    control.Disposed += (s, e) => { hiddenBtn.Dispose(); };
                }
            }
            shortcutMenuStrip.Items.Add(hiddenBtn);
        }
        /// <summary>
        /// A plain key binding that follows no control.
        /// </summary>
        public void AddGlobalShortcut(Keys keys, EventHandler handler)
        {
            AddGlobalShortcut(null, keys, handler, syncEnabled: false, syncDisposed: false);
        }


        /// <summary>
        /// Switches the main button strip between a vertical bar docked left and a horizontal bar
        /// docked top, following the ShowToolMenuLeft setting, and points both drop-down menus away
        /// from the bar.
        /// </summary>
        private void UpdateDesign()
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)UpdateDesign);
                return;
            }

            panelMainButtons.SuspendLayout();
            shadowpanelControlBtns.SuspendLayout();

            if (Settings.Default.ShowToolMenuLeft)
            {
                panelMainButtons.FlowDirection = FlowDirection.TopDown;
                shadowpanelControlBtns.Dock = panelMainButtons.Dock = DockStyle.Left;

                // Only the vertical layout shows the extra shadow strips below the buttons and
                // beside the header.
                shadowpanelControlBtnsBottom.Visible = true;
                shadowHeaderOnToolbarLeft.Visible = true;

                panelMainButtons.BackColor = System.Drawing.SystemColors.ControlLight;

                btnExpand.DropDownOpenDirection = ToolStripDropDownDirection.Right;
                btnExport.DropDownOpenDirection = ToolStripDropDownDirection.Right;
            }
            else
            {
                panelMainButtons.FlowDirection = FlowDirection.LeftToRight;
                shadowpanelControlBtns.Dock = panelMainButtons.Dock = DockStyle.Top;
                // The horizontal strip is one button high plus the shadow below it: a 64-pixel
                // button with a shadow width of 8 makes the outer panel 72 pixels.
                panelMainButtons.Height = btnOpen.Height;
                shadowpanelControlBtns.Height = panelMainButtons.Height + shadowpanelControlBtns.GetShadowWidth(panelMainButtons);

                shadowpanelControlBtnsBottom.Visible = false;
                shadowHeaderOnToolbarLeft.Visible = false;

                panelMainButtons.BackColor = System.Drawing.Color.White;

                btnExpand.DropDownOpenDirection = ToolStripDropDownDirection.BelowRight;
                btnExport.DropDownOpenDirection = ToolStripDropDownDirection.BelowRight;
            }
            // The inner panel resumes without layout and the outer one with layout, so both settle
            // in a single pass.
            panelMainButtons.ResumeLayout(false);
            shadowpanelControlBtns.ResumeLayout(true);


        }

        public void UpdateFilehistoryListCtl()
        {
        }

        protected override void OnResizeBegin(EventArgs e)
        {
            base.OnResizeBegin(e);
        }
        protected override void OnResizeEnd(EventArgs e)
        {
            base.OnResizeEnd(e);

        }

        /// <summary>
        /// Handles two messages before passing every message on to the default processing:
        /// WM_COPYDATA carrying a file path, and the maximize system command.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case Win32.WM_COPYDATA:
                    {
                        // The sender's data is read as a null-terminated UTF-16 string at lpData;
                        // an empty string is ignored.
                        Win32.CopyDataStruct cds = (Win32.CopyDataStruct)Marshal.PtrToStructure(m.LParam, typeof(Win32.CopyDataStruct));
                        string filePath = Marshal.PtrToStringUni(cds.lpData);
                        if (!string.IsNullOrEmpty(filePath))
                        {
                            this.Activate();
                            // Prompting and opening run on a worker thread, so WndProc returns at
                            // once; a declined finish keeps the current project.
                            Task.Run(() => {
                                try
                                {
                                    Task<bool> task = guiController.AskForFinishProjectAsync();
                                    task.Wait();
                                    if (!task.Result)
                                    {
                                        return;
                                    }
                                    guiController.OpenProject(filePath).Wait();
                                }
                                catch (Exception ex)
                                {
                                    GuiController.HandleErrors(ex);
                                }
                            });
                        }
                        break;
                    }
                case Win32.WM_SYSCOMMAND:
                    {
                        if(m.WParam.ToInt32() == SC_MAXIMIZE)
                        {
                            // Maximizing does not end a drag resize, so OnResizeEnd is raised here
                            // to give resize-end logic the same call.
                            this.OnResizeEnd(EventArgs.Empty);
                        }
                        break;
                    }
            }

            base.WndProc(ref m);
        }


        /// <summary>
        /// Resets the auto-export states, then finishes the project with the auto-export flag set,
        /// so the export runs from a fresh state.
        /// </summary>
        private async void cbtnAutoExport_Click(object sender, EventArgs e)
        {
            try
            {
                guiController.ResetAutoExportStates();
                await guiController.FinishProject(null, true);
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex, ErrorStrings.SAVE_EXPORT_ERROR);
            }
        }

        private async void btnCustomExport_Click(object sender, EventArgs e)
        {
            try
            {
                await guiController.ShowManualExportToDlgAsync();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }

        }

        
        private async void cbtnExportXml_Click(object sender, EventArgs e)
        {
            try
            {
                await guiController.ShowExportXmlDlgAsync();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private async void cbtnExportPrintout_Click(object sender, EventArgs e)
        {
            try
            {
                await guiController.ShowExportPrintoutDlgAsync();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private async void cbtnExportPrintoutHtml_Click(object sender, EventArgs e)
        {
            try
            {
                await guiController.ShowExportPrintoutHtmlDlgAsync();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        /// <summary>
        /// Another project is opened only after the current one was finished or the user agreed to
        /// leave it.
        /// </summary>
        private async void btnOpen_Click(object sender, EventArgs e)
        {
            try
            {
                if (!await guiController.AskForFinishProjectAsync())
                {
                    return;
                }
                await GuiController.Instance.OpenProject();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }
        /// <summary>
        /// Opens the auto-export folder in the shell, creating it first when it is local and
        /// missing; FTP paths are opened as they are. An empty setting does nothing.
        /// </summary>
        private void btnOpenExportFolder_Click(object sender, EventArgs e)
        {
            string folder = guiController.AutoExportDefaultDirectory;

            if (!string.IsNullOrEmpty(folder))
            {
                try
                {
                    if (!LANNELIO.IO.Path.IsAnFtpPath(folder) && !Directory.Exists(folder))
                    {
                        Directory.CreateDirectory(folder);
                    }
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(folder)
                    {
                        UseShellExecute = true
                    });
                }
                catch(Exception ex)
                {
                    GuiController.HandleErrors(ex);
                }
                
            }
        }

        /// <summary>
        /// Same as the export folder, for the temporary local export directory.
        /// </summary>
        private void btnOpenLocalExportFolder_Click(object sender, EventArgs e)
        {
            string folder = guiController.AutoExportDefaultTempDirectory;

            if (!string.IsNullOrEmpty(folder))
            {
                try
                {
                    if (!LANNELIO.IO.Path.IsAnFtpPath(folder) && !Directory.Exists(folder))
                    {
                        Directory.CreateDirectory(folder);
                    }
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(folder)
                    {
                        UseShellExecute = true
                    });
                }
                catch (Exception ex)
                {
                    GuiController.HandleErrors(ex);
                }

            }
        }

        /// <summary>
        /// Same as the export folder, for the post-processing directory.
        /// </summary>
        private void btnOpenPostProcessFolder_Click(object sender, EventArgs e)
        {
            string folder = guiController.PostProcessingPath;

            if (!string.IsNullOrEmpty(folder))
            {
                try
                {
                    if (!LANNELIO.IO.Path.IsAnFtpPath(folder) && !Directory.Exists(folder))
                    {
                        Directory.CreateDirectory(folder);
                    }
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(folder)
                    {
                        UseShellExecute = true
                    });
                }
                catch (Exception ex)
                {
                    GuiController.HandleErrors(ex);
                }

            }
        }


        /// <summary>
        /// When a linked device is not connected, shows a cancellable wait dialog that polls every
        /// 100 ms until the device connects, the link is removed, the user cancels or the form is
        /// disposed.
        /// </summary>
        public async Task ShowWaitForDeviceConnectedAsync()
        {
            if (!controller.IsDeviceConnected && guiController.HasLinkedDevice())
            {
                StatusToken statusToken = new StatusToken();
                statusToken.StatusText = Strings.WaitingForDevice;
                await WaitingForm.StartShowDialog(statusToken, () => {
                    while (!controller.IsDeviceConnected && guiController.HasLinkedDevice() && !statusToken.IsCancellationRequested && !this.IsDisposed)
                    {
                        Thread.Sleep(100);
                    }
                }, this);
            }
        }
        
        /// <summary>
        /// When no printout exists yet, the protocol is generated behind a wait dialog first, then
        /// the print dialog opens.
        /// </summary>
        private async void btnPrint_Click(object sender, EventArgs e)
        {
            try
            {
                if(controller.PrintoutFile == null || controller.PrintoutFile.Length == 0)
                {
                    await Tirescan.Forms.WaitingForm.StartShowDialog(Strings.CreateReport, controller.UpdateProtocol, this);
                }

                await guiController.ShowPrintPrintoutDlg();
            }
            catch(Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
            
           
        }
        private void btnSettings_Click(object sender, EventArgs e)
        {
            try
            {
                guiController.ShowSettingsDlg(ESettingsTabs.TabGeneral);
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        /// <summary>
        /// Runs the closing sequence once per close request. Because an override cannot await, the
        /// finish prompt is waited on by polling and pumping messages. Declining it, or aborting a
        /// device shutdown or reboot, cancels the close; otherwise the last project type and layout
        /// are saved, the device counter logged, settings saved, the temp path deleted, the machine
        /// shut down or rebooted if requested, and the controller disposed.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {

            // A close that is already cancelled on arrival is left alone: no prompt and no saving.
            if (e.Cancel)
            {
                return;
            }

            try
            {
                // A nested close raised during the DoEvents loop below stops here.
                if (isClosing)
                {
                    return;
                }                
                isClosing = true;

                Task<bool> task = guiController.AskForFinishProjectAsync();               
                while(!task.IsCompleted)
                {
                    Thread.Sleep(50);
                    Application.DoEvents();
                }

                if (!task.Result)
                {
                    e.Cancel = true;
                    return;
                }


                // Project / Template
                string projectType = "", templateStr = "";
                var proj = controller.Project;
                if (proj != null)
                {
                    // Only the class name is stored; OpenProjectAtStartup rebuilds the full type
                    // name from it. Without a project both strings stay empty, which
                    // OpenProjectAtStartup treats as nothing saved.
                    projectType = proj.GetType()?.Name;
                    if (proj is LkwProject lkwProject)
                    {
                        TireLayout template = lkwProject.GetTireLayout();
                        if (template != null)
                        {
                            templateStr = template.ToParseString();
                        }
                    }

                }

                // The settings are assigned only when the value differs.
                if (Settings.Default.LastProjectType != projectType)
                {
                    Settings.Default.LastProjectType = projectType;
                }
                if (Settings.Default.LastProjectTemplate != templateStr)
                {
                    Settings.Default.LastProjectTemplate = templateStr;
                }


                // A failure reading the measurement counter is logged and does not stop closing.
                try
                {
                    Device device = controller.GetDevice();
                    if(device != null)
                    {
                        GuiController.Log($"Measurement counter of {device.Serialnumber}: {device.GetMeasurementCounter()}");
                    }
                }
                catch(Exception ex)
                {
                    GuiController.Log("Failed to get device measurement counter: " + ex.Message);
                }
               


                // Settings are saved after LastProjectType and LastProjectTemplate were assigned,
                // so both are persisted with the rest.
                GuiController.SaveAllSettings();
                ApplicationPaths.TryDeleteTempPath();

                // At most one of shutdown and reboot runs, with shutdown checked first.
                if (guiController.Shutdowning)
                {
                    Task<bool> ret = ShutdownSystemAsync();
                    ret.Wait();
                    if (!ret.Result)
                    {
                        e.Cancel = true;
                        return;
                    }
                }
                else if (guiController.Rebooting)
                {
                    Task<bool> ret = RebootSystemAsync();
                    ret.Wait();
                    if (!ret.Result)
                    {
                        e.Cancel = true;
                        return;
                    }
                }

            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex, "Error while closing application");
            }
            finally
            {
                // Clears the flag on every path out of the try block.
                isClosing = false;
            }


            // Holds the form 4 seconds behind a wait dialog while an update is being prepared,
            // before the controllers are torn down.
            if (GuiController.IsSoftwareUpdateInPreparing)
            {
                WaitingForm.StartShowDialog(Strings.PreparingAndStartingUpdate, new Action(() => {
                    Thread.Sleep(4000);
                }), this).Wait();
            }

            GuiController.Log("TireScan closing");
            // Also reached after an error in the try block; only the cancel paths above return
            // before this.
            controller.DisconnectAllDevices();
            controller.Dispose();

            base.OnFormClosing(e);
        }
        /// <summary>
        /// The GUI controller is disposed only after the form has closed, following the core
        /// controller disposed in OnFormClosing.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            guiController.Dispose();

            base.OnFormClosed(e);

        }
        /// <summary>
        /// Stops device listening, asks a shutdownable device to shut down, then starts a forced
        /// Windows shutdown after 4 seconds (/s /f /t 4). It returns false only on Abort, leaving
        /// the machine running. A device that is not IShutdownable skips the wait dialog.
        /// </summary>
        protected async Task<bool> ShutdownSystemAsync()
        {
            controller.StopDeviceListening();
            bool abort = false;
            Device device = controller.GetDevice();
            IShutdownable shutdownable = device as IShutdownable;
            if (shutdownable != null)
            {
                await WaitingForm.StartShowDialog(Strings.Shutdown, new Action(() =>
                {
                    while (true)
                    {
                        try
                        {
                            controller.ShutdownDevice(shutdownable);
                            break;
                        }
                        catch (Exception ex)
                        {

                            // Abort stops and cancels the close, Ignore goes on with the system
                            // shutdown, Retry tries the device again.
                            DialogResult ret = GuiController.ShowMessageBox("Device " + (device as Device)?.Name +" cannot be shut down: " + ex.Message + "\n\nRetry?", "", MessageBoxButtons.AbortRetryIgnore, System.Windows.Forms.MessageBoxIcon.Error);
                            if (ret == DialogResult.Abort)
                            {
                                abort = true;
                                break;
                            }
                            else if (ret == DialogResult.Ignore)
                            {
                                break;
                            }
                            else
                            {
                                continue;
                            }

                        }
                    }

                }), this);

            }
            if (abort)
            {
                return false;
            }
            GuiController.Log("System shutdown");
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("shutdown", "/s /f /t 4")
            {
                CreateNoWindow = true,
                UseShellExecute = false
            });

            return true;
        }
        /// <summary>
        /// Same pattern as ShutdownSystemAsync for a restart (/r), but here the wait dialog always
        /// appears and the device check happens inside it.
        /// </summary>
        protected async Task<bool> RebootSystemAsync()
        {
            controller.StopDeviceListening();
            bool abort = false;
            await WaitingForm.StartShowDialog(Strings.Restart, new Action(() =>
            {
                IShutdownable device = controller.GetDevice() as IShutdownable;
                if (device != null)
                {
                    while (true)
                    {
                        try
                        {                    
                            controller.RebootDevice(device);
                            break;
                        }
                        catch (Exception ex)
                        {
                            DialogResult ret = GuiController.ShowMessageBox("Device " + (device as Device)?.Name + " cannot be restarted: " + ex.Message + "\n\nRetry?", "", MessageBoxButtons.AbortRetryIgnore, System.Windows.Forms.MessageBoxIcon.Error);
                            if (ret == DialogResult.Abort)
                            {
                                abort = true;
                                break;
                            }
                            else if (ret == DialogResult.Ignore)
                            {
                                break;
                            }
                            else
                            {
                                continue;
                            }
                        }
                    }
                }

            }), this);

            if (abort)
            {
                return false;
            }
            GuiController.Log("System reboot");
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("shutdown", "/r /f /t 4")
            {
                CreateNoWindow = true,
                UseShellExecute = false
            });

            return true;
        }
        

        /// <summary>
        /// Moves to the UI thread, enables export only while a project exists, and refreshes the
        /// title.
        /// </summary>
        private void OnProjectChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)(() =>
                {
                    OnProjectChanged(sender, e);
                }));
                return;
            }

            bool projectAvaliable = (controller.Project != null);
            btnExport.Enabled = projectAvaliable;

            UpdateText();
            
        }
        private void tbtnOpenDevicePage_Click(object sender, EventArgs e)
        {
            guiController.ShowDeviceDlg();
        }

        private void BtnSupport_Click(object sender, EventArgs e)
        {
            try
            {
                GuiController.Instance.ShowSupportDlg();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }
        /// <summary>
        /// Goes through Close, so the prompts in OnFormClosing still run; the menu item also
        /// carries Alt+F4.
        /// </summary>
        private void btnCloseApp_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        private void btnMinimize_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }


        private void OnShutdownSystem_Click(object sender, EventArgs e)
        {
            try
            {
                GuiController.Instance.ShowShutdownDlg();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }
        private void OnRestartSystem_Click(object sender, EventArgs e)
        {
            try
            {
                GuiController.Instance.ShowRebootDlg();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }


        private async void btnSaveProject_Click(object sender, EventArgs e)
        {
            try
            {
                string path = null;
                if (guiController.ShowSaveUnderProjectDlg(ref path) == DialogResult.OK && !string.IsNullOrEmpty(path))
                {
                    await guiController.ShowSaveProjectDlg(path);
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }
        private async void btnSaveProjectTo_Click(object sender, EventArgs e)
        {
            try
            {
                string path = null;
                if (guiController.ShowSaveUnderProjectDlg(ref path, explicitUserPath: true) == DialogResult.OK && !string.IsNullOrEmpty(path))
                {
                    await guiController.ShowSaveProjectDlg(path);
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private void btnServiceLogout_Click(object sender, EventArgs e)
        {
            GuiController.Instance.LogOutServiceMode();
        }

        /// <summary>
        /// Posted without waiting; reboot visibility depends on service mode.
        /// </summary>
        private void OnServiceModeChanged(object sender, EventArgs e)
        {
            BeginUpdateGui();
        }

        /// <summary>
        /// Item states are recomputed each time the extended menu opens, so they follow the current
        /// settings without needing change events.
        /// </summary>
        private void contextExtended_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            cbtnExportToMilanix.Enabled = guiController.MilanixCurrentOrder != null;
            cbtnAutoExport.Enabled = guiController.AutoExportEnabled;
            // The local export item takes its final state from the next line, which looks only at
            // the temp directory.
            btnOpenExportFolder.Enabled = btnOpenLocalExportFolder.Enabled = Settings.Default.AutoExport && !string.IsNullOrWhiteSpace(guiController.AutoExportDefaultDirectory);
            btnOpenLocalExportFolder.Enabled = !string.IsNullOrWhiteSpace(guiController.AutoExportDefaultTempDirectory);
            btnOpenPostProcessFolder.Enabled = Settings.Default.PostProcessingEnabled && !string.IsNullOrWhiteSpace(guiController.PostProcessingPath);
            ctxNextPostProcessing.Enabled = Settings.Default.PostProcessingEnabled;

            cbtnSearchForUpdates.Enabled = !GuiController.Instance.IsViewerMode;
        }

        private async void cbtnExportToMilanix_Click(object sender, EventArgs e)
        {
            try
            {
                await guiController.ShowMilanixFinishOrderDlg();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        /// <summary>
        /// CallerMemberName fills in the calling member's name when none is passed.
        /// </summary>
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Shows the order count on the order list button badge, hidden at zero, green while an
        /// order is active and white otherwise. It moves itself onto the UI thread first.
        /// </summary>
        private void OnOrderListChanged(object sender, EventArgs e)
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new Action(() =>
                    {
                        OnOrderListChanged(sender, e);
                    }));
                    return;
                }
                bt_orderlist.Invalidate();
                int count = guiController.GetOrderCount();
                string text = count.ToString();
                badgeOrderListCount.SetBadgeEnabled(bt_orderlist, count > 0);
                badgeOrderListCount.SetBadgeText(bt_orderlist, text);

                badgeOrderListCount.BackColor = guiController.IsOrderActive ? System.Drawing.ColorTranslator.FromHtml(Tirescan.Core.Properties.Resources.ACTIVE_GREEN) : System.Drawing.Color.White;
                // The text color is derived from the new background, so it must be set after
                // BackColor.
                badgeOrderListCount.ForeColor = LANNELIO.Colors.GetContrastColor(badgeOrderListCount.BackColor, bt_orderlist.ForeColor, System.Drawing.Color.White);
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }


        private void bt_orderlist_Click(object sender, EventArgs e)
        {
            try
            {
                guiController.ShowOrderListDlg("");
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private void OnPostProcessingListChanged(object sender, EventArgs e)
        {
            UpdatePostProcessingFileCountBadge();
        }
        private void OnPostProcessingCurrentFileChanged(object sender, EventArgs e)
        {
            UpdatePostProcessingFileCountBadge();
        }
        /// <summary>
        /// Same badge logic for post-processing files; green marks that the current project came
        /// from post-processing. Called at load and on both post-processing events.
        /// </summary>
        private void UpdatePostProcessingFileCountBadge()
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)UpdatePostProcessingFileCountBadge);
                return;
            }

            int count = guiController.GetPostProcessingFilesCount();
            badgePostProcessingCount.SetBadgeEnabled(btnOpenPostProcessingList, count > 0);
            badgePostProcessingCount.SetBadgeText(btnOpenPostProcessingList, count.ToString());

            badgePostProcessingCount.BackColor = guiController.IsProjectFromPostProcessing ? System.Drawing.ColorTranslator.FromHtml(Tirescan.Core.Properties.Resources.ACTIVE_GREEN) : System.Drawing.Color.White;
            badgePostProcessingCount.ForeColor = LANNELIO.Colors.GetContrastColor(badgePostProcessingCount.BackColor, btnOpenPostProcessingList.ForeColor, System.Drawing.Color.White);

        }

        private void btnPostProcessing_Click(object sender, EventArgs e)
        {
            try
            {
                guiController.ShowPostProcessingListDlg();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        /// <summary>
        /// Finishes the current project first and moves to the next post-processing file only if
        /// that succeeded. It returns early when post-processing is off, which also covers the F7
        /// shortcut whose hidden item is never disabled.
        /// </summary>
        private async void ctxNextPostProcessing_Click(object sender, EventArgs e)
        {
            if (!Settings.Default.PostProcessingEnabled)
            {
                return;
            }
            try
            {
                bool success = await guiController.FinishProject();
                if (!success)
                {
                    return;
                }

                await guiController.SelectNextPostProcessingFileAsync();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }


        /// <summary>
        /// Counterpart of the next-file handler for the previous file, without the setting check.
        /// </summary>
        private async void ctxPreviousPostProcessing_Click(object sender, EventArgs e)
        {
            try
            {
                bool success = await guiController.FinishProject();
                if (!success)
                {
                    return;
                }

                await guiController.SelectPreviousPostProcessingFileAsync();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private void cbtnSearchForUpdates_Click(object sender, EventArgs e)
        {
            try
            {
                GuiController.Instance.ShowSearchUpdateDialog();
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        /// <summary>
        /// Async void, so the caller goes on at once; cancellations are not logged, other errors
        /// are logged as errors and never shown.
        /// </summary>
        private async void SearchForAppUpdatesInBackgroundAsync()
        {
            try
            {
                await guiController.SearchForAppUpdatesAsync();
            }
            catch (Exception ex)
            {
                if (!ex.IsOperationCanceledException())
                {
                    Logger.Log(ex, "Failed to get automatic app update.", ELogType.eError);
                }
            }
        }

        /// <summary>
        /// Posts UpdateGui so the update button shows or hides with the app-update state.
        /// </summary>
        private void OnAppUpdateAvailableChanged(object sender, EventArgs e)
        {
            BeginUpdateGui();
        }

        private void tbtnUpdateAvailable_Click(object sender, EventArgs e)
        {
            try
            {
                GuiController.Instance.ShowSearchUpdateDialog();
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        /// <summary>
        /// Copies a user-chosen file to the connected device under "/BSM/Share/" with the same file
        /// name; nothing is sent unless the device is a BaseBsmDevice.
        /// </summary>
        private void btnDebugSendFile_Click(object sender, EventArgs e)
        {
            try
            {
                using (OpenFileDialog dlg = new OpenFileDialog())
                {
                    if(dlg.ShowDialog(this) == DialogResult.OK)
                    { 
                        BaseBsmDevice device = controller?.GetDevice() as BaseBsmDevice;
                        if(device != null)
                        {
                            device.SendFile(dlg.FileName, "/BSM/Share/" + Path.GetFileName(dlg.FileName));
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private async void cbtnStartMultiProjectExport_Click(object sender, EventArgs e)
        {
            try
            {
                await guiController.StartMultipleFileExportAssistant();
            }
            catch(Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        /// <summary>
        /// Unsubscribes from the singleton controllers, which outlive the form, so they stop
        /// holding and calling into it, then disposes the designer components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(controller != null)
            {
                this.controller.ProjectChanged -= this.OnProjectChanged;
            }
            
            if (guiController != null)
            {
                guiController.ServiceModeChanged -= this.OnServiceModeChanged;
                guiController.OrderListChanged -= this.OnOrderListChanged;
                guiController.PostProcessingListChanged -= this.OnPostProcessingListChanged;
                guiController.PostProcessingCurrentFileChanged -= this.OnPostProcessingCurrentFileChanged;
                guiController.AppUpdateAvailableChanged -= OnAppUpdateAvailableChanged;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
