/*
 * Acts as the top control bar of the main window: it builds the measure-type and parameter-set
 * drop-downs, shows the device status, spreads the buttons evenly across the bar, and sends every
 * button action to GuiController or Controller. The constructor fills the drop-downs and registers
 * keyboard shortcuts. OnLoad then subscribes to the Controller and GuiController singletons, so
 * both must exist by the time the control is built and loaded outside the designer. Event handlers
 * may arrive on other threads, so each is moved to the GUI thread before it touches a control. The
 * Project field, the parameter-set item list and the two flags are shared between these handlers,
 * and Dispose detaches every subscription.
 */
using LANNELIO;
using LANNELIO.Devices;
using DORVEZA.Devices;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Xml.Linq;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Forms;
using Tirescan.Gui.Properties;

namespace Tirescan.Gui;

public partial class TscControlBar : UserControl, IControlBar, IParametersetChangeView, IView<IParametersetChangeView>
{
    #region Members

    /// <summary>
    /// Taken from LicenseManager after the designer check. When true, OnLoad skips the controller
    /// subscriptions and data bindings but still sizes the buttons.
    /// </summary>
    private bool designTime;
    /// <summary>
    /// Stays false until the end of OnLoad. Until then panelButtons_VisibleChanged ignores
    /// visibility changes, because OnLoad recomputes the sizes once itself.
    /// </summary>
    private bool isLoaded;
    /// <summary>
    /// A single item, created once and re-appended as the last entry each time the parameter-set
    /// list is rebuilt. It is selected when the project's rating parameters differ from the
    /// selected set, and clicking it opens the parameter dialog instead of selecting a set by name.
    /// </summary>
    private ToolStripMenuItem customParameterset;
    private Controller controller;
    private GuiController guiController;
    /// <summary>
    /// Mirrors btnParameterset.DropDowns, so UpdateCurrentParameterset can find an item by its
    /// text.
    /// </summary>
    private readonly List<ToolStripItem> parametersetList = new();
    /// <summary>
    /// Set after a vehicle-type click has been handled. The next SelectedItemChanged consumes it
    /// and re-syncs the button with the actual project.
    /// </summary>
    private protected bool updateVehicleTypeButtonChange;

    #endregion

    /// <summary>
    /// The device passed to the constructor. Its StatusChanged event is subscribed here and removed
    /// in Dispose. UpdateDeviceStatus reads the status from Controller.Instance.GetDevice(), not
    /// from this property.
    /// </summary>
    public TscDevice TscDevice { get; private set; }

    private TireMapProject Project { get; set; }

    /// <summary>
    /// Hands out panelButtons' own collection, so controls added through it fire ControlAdded and,
    /// once the control has loaded, trigger a resize.
    /// </summary>
    public Control.ControlCollection BarControls => panelButtons.Controls;

    public bool CanOpenParametersetList => true;

    /// <summary>
    /// A null device is allowed; in that case no status subscription is made.
    /// </summary>
    public TscControlBar(TscDevice tscDevice) : this()
    {
        TscDevice = tscDevice;
        if (tscDevice != null)
        {
            tscDevice.StatusChanged += OnTscDeviceStatusChanged;
        }
    }

    protected TscControlBar()
    {
        InitializeComponent();

        // Initialize members
        lblTscStatus.Text = string.Empty;

        // Initialize the color stripe that is painted at the bottom of the Control Bar
        panelColorStripe.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        // Together with AllPaintingInWmPaint, this paints into an off-screen buffer and skips the
        // separate background erase, so the gradient repaints without flicker.
        panelColorStripe.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

        // This is the designer. We need not more initializations.
        if (this.IsDesignMode(true))
        {
            // Returning here keeps the designer away from the Controller and GuiController
            // singletons used below.
            return;
        }

        designTime = LicenseManager.UsageMode == LicenseUsageMode.Designtime;
        btnParameterset.DropDownMenuStrip.ShowCheckMargin = true;
        btnParameterset.DropDownMenuStrip.Width = 300;
        // Uses the same font and size as the items built in UpdateParametersets, so all entries in
        // the list look alike.
        customParameterset = new ToolStripMenuItem(Strings.Custom)
        {
            Font = new Font(btnParameterset.Font.FontFamily, 11),
            AutoSize = false,
            Width = 400,
            Height = 40
        };
        btnMeasureType.DropDownMenuStrip.Font = new Font(btnMeasureType.Font.FontFamily, 14);
        btnMeasureType.BackgroundImageLayout = ImageLayout.Zoom;
        btnMeasureType.ShowImageMargin = false;
        btnMeasureType.ShowSelectedIndicator = false;
        btnMeasureType.UseVisualStyleBackColor = false;
        // Distinct removes enum aliases that share a value, so each value gets exactly one item.
        // The item's Name is the enum name, which UpdateMeasureTypeButton and
        // btnMeasureType_SelectedItemChanged match against.
        foreach (EMeasureType mode in Enum.GetValues(typeof(EMeasureType)).Cast<EMeasureType>().Distinct())
        {
            if (mode == EMeasureType.Unknown)
            {
                continue;
            }

            string text = mode.ToString();
            string name = mode.ToString();
            Image backgroundImage = null;
            // Only S1S2 depends on a setting (EnSequStack). Any mode not matched below keeps its
            // enum name as text, has no image, and stays visible and enabled.
            bool visible = true;
            bool enable = true;
            if (mode == EMeasureType.S1)
            {
                text = Strings.MeasureModeSingle;
                backgroundImage = Properties.Resources.SingleTire_64x64;
            }
            else if (mode == EMeasureType.S2)
            {
                text = Strings.MeasureModeStacked;
                backgroundImage = Properties.Resources.Tirestack_64x64;
            }
            else if (mode == EMeasureType.S1S2)
            {
                text = Strings.MeasureModeSequentialStacked;
                backgroundImage = Properties.Resources.SquentialStack_64x64;
                visible = Properties.Settings.Default.EnSequStack;
                enable = Properties.Settings.Default.EnSequStack;
            }
            else if (mode == EMeasureType.M1)
            {
                text = Strings.MeasureModeMultiTires;
                backgroundImage = Properties.Resources.Custom_Tires;
            }

            // Tag holds the enable flag as a bool. UpdateMeasureTypeButton hides items tagged
            // false even when the device supports that mode.
            ToolStripMenuItem menuItem = new ToolStripMenuItem
            {
                Name = name,
                BackgroundImage = backgroundImage,
                BackgroundImageLayout = ImageLayout.Center,
                Visible = visible,
                AutoSize = false,
                Size = new Size(180, 80),
                Margin = new Padding(3),
                Text = text,
                DisplayStyle = ToolStripItemDisplayStyle.Image,
                Tag = enable
            };

            btnMeasureType.DropDowns.Add(menuItem);
        }

        // The parameter-set items are built first, then the visibility and selection of the
        // measure-type items are set for the current device.
        UpdateParametersets();
        UpdateMeasureTypeButton();

        // Global keys: F1 measure, F5 new vehicle, F9 discard, F8 post-processing. PerformClick
        // only raises Click when the button can be selected, so a disabled or hidden button
        // ignores its shortcut.
        GuiController.Instance.MainForm.AddGlobalShortcut(Keys.F1, (sender, e) => { btnMeasure.PerformClick(); });
        GuiController.Instance.MainForm.AddGlobalShortcut(Keys.F5, (sender, e) => { btnNewVehicle.PerformClick(); });
        GuiController.Instance.MainForm.AddGlobalShortcut(Keys.F9, (sender, e) => { btnDiscard.PerformClick(); });
        GuiController.Instance.MainForm.AddGlobalShortcut(Keys.F8, (sender, e) => { btnPostProcessing.PerformClick(); });
    }

    private void OnLoad(object sender, EventArgs e)
    {
        if (!designTime)
        {
            // Register events immediately after the load because the MainForm 
            // must initialize the Controller.Instance reference that is used below.
            controller = Controller.Instance;
            controller.MeasurementStatusChanged += OnMeasurementStatusChanged;
            controller.ProjectChanged += OnProjectChanged;
            controller.DefaultParametersetChanged += OnDefaultParametersetChanged;
            controller.ParametersetsChanged += OnParametersetsChanged;
            controller.RatingParameterChanged += OnParametersetsChanged;
            controller.DeviceConnectChanged += OnDeviceConnectChanged;

            guiController = GuiController.Instance;
            guiController.LicenseChanged += OnLicenseChanged;
            GuiController.Instance.ServiceModeChanged += OnServiceModeChanged;

            GuiController.Instance.ShowEmergencyPushedPrompt = false;

            Project = Controller.Instance.Project as TireMapProject;

            // Enables Repeat only while GuiController.LastMeasurement is set. The Format converter
            // turns a null measurement into false, because a null cannot be bound to a bool.
            var vehicleTypeBinding = new Binding("Enabled", GuiController.Instance, "LastMeasurement");
            vehicleTypeBinding.Format += BindingConverters.ConvertNullToFalse;
            btnRepeat.DataBindings.Add(vehicleTypeBinding);

            // Init post-processing button
            btnPostProcessing.DataBindings.Add("Visible", Properties.Settings.Default, "PostProcessingEnabled");
        }

        // Adjust button sizes
        foreach (Control c in panelButtons.Controls)
        {
            // ControlAdded is only subscribed below, so the existing controls are passed through
            // the handler by hand to attach their VisibleChanged handlers. Each call also
            // recomputes the sizes.
            panelButtons_ControlAdded(c, new ControlEventArgs(c));
        }

        panelButtons.ControlAdded += panelButtons_ControlAdded;
        panelButtons.ControlRemoved += panelButtons_ControlRemoved;

        // Set before the final size pass, so later visibility changes of bar buttons resize the
        // buttons too.
        isLoaded = true;
        UpdateButtonSizes();
        UpdateVehicleType();
        UpdateDeviceStatus();
    }

    /// <summary>
    /// Queues the update on the GUI thread and returns at once; callers on other threads do not
    /// wait for it.
    /// </summary>
    public void BeginUpdateGui()
    {
        if (InvokeRequired)
        {
            BeginInvoke(new MethodInvoker(() => BeginUpdateGui()));
            return;
        }

        UpdateGui();
    }

    /// <summary>
    /// Waits for the GUI thread through Invoke. The truck item is offered only when the TBR module
    /// is licensed or service mode is on. For example, unlicensed with service mode on gives
    /// isUnavailable false, so the item is available.
    /// </summary>
    public void UpdateGui()
    {
        if (InvokeRequired)
        {
            Invoke(new MethodInvoker(() => UpdateGui()));
            return;
        }

        bool isUnavailable = !GuiController.Instance.TbrModuleLicensed && !GuiController.Instance.ServiceMode;
        itemLkw.Available = !isUnavailable;
    }

    private void BeginUpdateDeviceStatus()
    {
        // A true result means the call was queued for the GUI thread, so this pass stops here.
        if (GuiController.Instance.BeginInvokeOnGuiThreadOnlyIfRequired(BeginUpdateDeviceStatus))
        {
            return;
        }

        UpdateDeviceStatus();
    }

    private void UpdateDeviceStatus()
    {
        if (GuiController.Instance.InvokeOnGuiThreadOnlyIfRequired(UpdateDeviceStatus))
        {
            return;
        }

        string statusText;
        DeviceStatus.EStatusLevel level;
        // A missing device, or one that is not a TscDevice, is shown as "no device" with Warning
        // level.
        TscDevice tsc = Controller.Instance.GetDevice() as TscDevice;
        if (tsc != null)
        {
            DeviceStatus status = tsc.GetDeviceStatus();
            statusText = status.StatusText;
            level = status.StatusLevel;
        }
        else
        {
            statusText = Strings.NoDeviceConnected;
            level = DeviceStatus.EStatusLevel.Warning;
        }

        Color color;
        Image icon;
        // Warning and any level not listed here both use the group box's text color. Any other
        // level gets the OK icon.
        switch (level)
        {
            case DeviceStatus.EStatusLevel.Info:
                color = Colors.InfoBlue;
                icon = Core.Properties.Resources.SignInfo_24x24;
                break;

            case DeviceStatus.EStatusLevel.Warning:
                color = lblTscStatus.Parent.ForeColor;
                icon = Core.Properties.Resources.SignYellow_24x24;
                break;

            case DeviceStatus.EStatusLevel.Error:
                color = Colors.BadRed;
                icon = Core.Properties.Resources.SignRed_24x24;
                break;

            default:
                color = lblTscStatus.Parent.ForeColor;
                icon = Core.Properties.Resources.SignOk_24x24;
                break;
        }

        lblTscStatus.Text = statusText;
        lblTscStatus.ForeColor = color;
        // The picture box is hidden whenever no icon image is available.
        pbStatusIcon.Visible = icon != null;
        pbStatusIcon.Image = icon;
    }

    private void OnDeviceConnectChanged(object sender, DeviceEventArgs e)
    {
        if (InvokeRequired) {
            BeginInvoke(new MethodInvoker(() => OnDeviceConnectChanged(sender, e)));
            return;
        }
        // The measure types are refreshed right away, and the status text is queued after them.
        UpdateMeasureTypeButton();
        BeginUpdateDeviceStatus();
    }

    /// <summary>
    /// A null control is ignored. Adding a control fires ControlAdded, which hooks its visibility
    /// changes and resizes the bar.
    /// </summary>
    public void AddToBar(Control control)
    {
        if (control == null)
        {
            return;
        }

        panelButtons.Controls.Add(control);
    }

    public void RemoveFromBar(Control control)
    {
        panelButtons.Controls.Remove(control);
    }
    /// <summary>
    /// The index counts every child of panelButtons, including the designer buttons and the status
    /// panel. ControlCollection throws ArgumentOutOfRangeException for an invalid index.
    /// </summary>
    public void RemoveAtFromBar(int index)
    {
        panelButtons.Controls.RemoveAt(index);
    }

    /// <summary>
    /// When the project is completed, a new vehicle is created first, and a false result stops the
    /// measurement. tireToMeasure is always null at this point.
    /// </summary>
    private async void btnMeasure_Click(object sender, EventArgs e)
    {
        try
        {
            BaseTireMap tireToMeasure = null;

            if (GuiController.Instance.IsProjectCompleted)
            {
                if (!await GuiController.Instance.CreateNewVehicleAsync(null, false))
                {
                    return;
                }
            }

            await GuiController.Instance.StartMeasurementDlgAsync(tireToMeasure);
        }
        catch (Exception ex)
        {
            GuiController.HandleErrors(ex);
        }
    }

    /// <summary>
    /// Disables the whole bar, including every shortcut target, while a measurement runs.
    /// </summary>
    protected virtual void UpdateMeasurementControls()
    {
        if (InvokeRequired)
        {
            Invoke(new MethodInvoker(() => UpdateMeasurementControls()));
            return;
        }

        bool measurementActive = Controller.Instance.IsMeasurementActive;

        Enabled = !measurementActive;
    }

    /// <summary>
    /// Rebuilds both lists from the Controller, adds the custom item at the end, and then chooses
    /// the selection.
    /// </summary>
    private void UpdateParametersets()
    {
        if (InvokeRequired)
        {
            Invoke(new MethodInvoker(() => UpdateParametersets()));
            return;
        }

        parametersetList.Clear();
        btnParameterset.DropDowns.Clear();
        foreach (Parameterset parameterset in Controller.Instance.GetAllParametersets())
        {
            ToolStripMenuItem item = new ToolStripMenuItem(parameterset.Name)
            {
                Font = new Font(btnParameterset.Font.FontFamily, 11),
                AutoSize = false,
                Width = 400,
                Height = 40
            };
            parametersetList.Add(item);
            btnParameterset.DropDowns.Add(item);
        }

        parametersetList.Add(customParameterset);
        btnParameterset.DropDowns.Add(customParameterset);

        UpdateCurrentParameterset();
    }

    private void UpdateCurrentParameterset()
    {
        if (InvokeRequired)
        {
            Invoke(new MethodInvoker(() => UpdateCurrentParameterset()));
            return;
        }

        TireMapProject proj = Project;
        Parameterset sel = Controller.Instance.GetSelectedParameterset();
        // A null project, or rating parameters that differ from the selected set, leads to the
        // custom item. If no item text equals SelectedParametersetName, FirstOrDefault yields null
        // and nothing is selected. With duplicate names, the first item wins.
        if (proj != null && sel.CreateTireRatingParams() == Project.RatingParams)
        {
            // The parameter set corresponds to the parameter set of the current project.
            btnParameterset.SelectedItem = parametersetList.FirstOrDefault((p) => p.Text == Controller.Instance.SelectedParametersetName);
        }
        else
        {
            // No collaboration between parameter set of the project and active parameter set
            btnParameterset.SelectedItem = customParameterset;
        }
    }

    /// <summary>
    /// Splits the inner width evenly among the visible children and subtracts each child's own
    /// margins. Example: width 1000, padding 10 on each side and 7 visible buttons give 980/7 =
    /// 140, and a margin of 3 on each side leaves 134. The cast truncates, so the remaining pixels
    /// stay empty. With no visible children the loop never runs.
    /// </summary>
    protected virtual void UpdateButtonSizes()
    {
        IEnumerable<Control> controls = panelButtons.Controls.OfType<Control>().Where((c) => c.Visible);
        int cntButtons = controls.Count();

        int width;
        if (cntButtons > 0)
        {
            width = (int)((panelButtons.Width - panelButtons.Padding.Horizontal) / (float)cntButtons);
        }
        else
        {
            width = 0;
        }

        SuspendLayout();
        panelButtons.SuspendLayout();

        foreach (Control control in controls)
        {
            control.Width = width - control.Margin.Horizontal;
        }

        panelButtons.ResumeLayout();
        ResumeLayout(true);
    }

    /// <summary>
    /// The checks run in order and the first matching type wins. A null or unknown project type
    /// leaves the current selection unchanged.
    /// </summary>
    public virtual void UpdateVehicleType()
    {
        IMapProject proj = Controller.Instance.Project;
        if (proj != null)
        {
            if (proj is SingleTireProject)
            {
                sbtnVehicleType.SelectedItem = itemSingleTire;
            }
            else if (proj is CustomTireProject)
            {
                sbtnVehicleType.SelectedItem = itemCustomProject;
            }
            else if (proj is PkwProject4W)
            {
                sbtnVehicleType.SelectedItem = itemPkw;
            }
            else if (proj is LkwProject)
            {
                sbtnVehicleType.SelectedItem = itemLkw;
            }
        }
    }

    /// <summary>
    /// Enabled follows the connection state. The stored measure type is kept if the device supports
    /// it; otherwise the first supported type is used, or Unknown when none is supported. Example:
    /// stored S2 with supported S1 and M1 gives S1.
    /// </summary>
    private void UpdateMeasureTypeButton()
    {
        btnMeasureType.Enabled = Controller.Instance.IsDeviceConnected;

        EMeasureType mode = (EMeasureType)Properties.Settings.Default.CurrentMeasureType;
        EMeasureType[] modes = new EMeasureType[0];

        // Retrieve all supported measure types
        modes = Controller.Instance.GetSupportedMeasureTypes();

        // Enable or disable dropdownmenus
        foreach (ToolStripItem dropdown in btnMeasureType.DropDowns.OfType<ToolStripItem>())
        {
            // An item tagged false is hidden even when the device lists its mode. Every other item
            // is shown only when its Name matches a supported mode.
            if (dropdown.Tag is bool enable && enable == false)
            {
                dropdown.Visible = false;
            }
            else
            {
                dropdown.Visible = modes.Any(t => t.ToString() == dropdown.Name);
            }
        }

        // Is current measure mode supported? If not, switch to another one.
        // If yes, leave it.
        if (!modes.Any(m => m == mode))
        {
            mode = modes.Length > 0 ? modes.First() : EMeasureType.Unknown;
        }

        // The handler is detached while the selection is set from code, so this refresh does not
        // write CurrentMeasureType back to GuiController.
        btnMeasureType.SelectedItemChanged -= btnMeasureType_SelectedItemChanged;
        // Find compares item Names at the top level only. Unknown has no item, so it yields null.
        btnMeasureType.SelectedItem = btnMeasureType.DropDowns.Find(mode.ToString(), false).FirstOrDefault();
        btnMeasureType.SelectedItemChanged += btnMeasureType_SelectedItemChanged;

        // There is no detected TSC
        if (btnMeasureType.SelectedItem == null)
        {
            if (!Controller.Instance.IsDeviceConnected)
            {
                btnMeasureType.Text = Strings.NoDeviceConnected;
            }
            else
            {
                btnMeasureType.Text = Strings.NoSupportedMeasureTypes;
            }
        }
    }
    #region Event handler

    private void OnMeasurementStatusChanged(object sender, MeasurementEventArgs e)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new MethodInvoker(() => OnMeasurementStatusChanged(sender, e)));
            return;
        }

        UpdateMeasurementControls();
    }

    /// <summary>
    /// Project is refreshed first because UpdateCurrentParameterset compares against it.
    /// </summary>
    private void OnProjectChanged(object sender, EventArgs e)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new MethodInvoker(() => OnProjectChanged(sender, e)));
            return;
        }
        Project = Controller.Instance.Project as TireMapProject;
        UpdateVehicleType();
        UpdateMeasureTypeButton();
        UpdateCurrentParameterset();
    }

    private void panelButtons_ControlAdded(object sender, ControlEventArgs e)
    {
        // Hooking VisibleChanged lets a shown or hidden button redistribute the bar width.
        e.Control.VisibleChanged += panelButtons_VisibleChanged;
        UpdateButtonSizes();
    }

    private void panelButtons_ControlRemoved(object sender, ControlEventArgs e)
    {
        e.Control.VisibleChanged -= panelButtons_VisibleChanged;
        UpdateButtonSizes();
    }

    private void panelButtons_VisibleChanged(object sender, EventArgs e)
    {
        if (isLoaded)
        {
            UpdateButtonSizes();
        }
    }

    private void panelButtons_SizeChanged(object sender, EventArgs e)
    {
        UpdateButtonSizes();
    }

    /// <summary>
    /// Single tire and car items create a project only when the current project is of another type.
    /// The truck and custom items always create a new one. A false result from the finish prompt
    /// returns early, but the finally block still re-syncs the button with the project that is
    /// actually present.
    /// </summary>
    private async void sbtnVehicleType_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
        Type newProjectType = null;
        if (e.ClickedItem == itemSingleTire && !(Controller.Instance.Project is SingleTireProject))
        {
            newProjectType = typeof(SingleTireProject);
        }
        else if (e.ClickedItem == itemPkw && !(Controller.Instance.Project is PkwProject4W))
        {
            newProjectType = typeof(PkwProject4W);
        }
        else if (e.ClickedItem == itemLkw)
        {
            newProjectType = typeof(LkwProject);
        }
        else if (e.ClickedItem == itemCustomProject)
        {
            newProjectType = typeof(CustomTireProject);
        }

        if (newProjectType != null)
        {
            try
            {
                // First find out, if we're finished. 
                if (!await GuiController.Instance.AskForFinishProjectAsync(null))
                {
                    return;
                }

                if(newProjectType == typeof(LkwProject))
                {
                    // A cancelled layout dialog, or one with no layout chosen, creates no project
                    // and leaves the current one in place.
                    using (LkwLayoutDlg dialog = new LkwLayoutDlg())
                    {
                        if (dialog.ShowDialog(this) == DialogResult.OK && dialog.SelectedLayout != null)
                        {
                            LkwProject prj = new LkwProject(dialog.SelectedLayout);
                            GuiController.Instance.NewProject(prj);
                        }
                    }
                }
                else if (newProjectType == typeof(CustomTireProject))
                {
                    CustomTireProject prj = new CustomTireProject();
                    GuiController.Instance.NewProject(prj);
                }
                else
                {
                    GuiController.Instance.NewProject(newProjectType);
                }

                // Marks that the next SelectedItemChanged should re-sync the button; the error
                // path sets it too.
                updateVehicleTypeButtonChange = true;
            }
            catch (Exception ex)
            {
                updateVehicleTypeButtonChange = true;
                GuiController.HandleErrors(ex);
            }
            finally
            {
                UpdateVehicleType();
            }
        }
    }

    private void sbtnVehicleType_SelectedItemChanged(object sender, EventArgs e)
    {
        if (updateVehicleTypeButtonChange)
        {
            // The flag is cleared before UpdateVehicleType sets SelectedItem again. If that
            // assignment raises this event, it then ends here instead of looping.
            updateVehicleTypeButtonChange = false;
            UpdateVehicleType();
        }
    }

    /// <summary>
    /// Resets the last measurement and runs the measurement dialog again with it. Nothing happens
    /// when there is none; the binding in OnLoad also keeps the button disabled in that case.
    /// </summary>
    private async void btnRepeat_Click(object sender, EventArgs e)
    {
        try
        {
            var proc = GuiController.Instance.LastMeasurement;
            if (proc != null)
            {
                proc.Reset();
                await GuiController.Instance.StartMeasurementDlgAsync(proc);
            }
        }
        catch (Exception ex)
        {
            GuiController.HandleErrors(ex);
        }
    }

    /// <summary>
    /// The second argument is whether the project is still unfinished. The result is not used.
    /// </summary>
    private async void btnNextVehicle_Click(object sender, EventArgs e)
    {
        try
        {
            await GuiController.Instance.CreateNewVehicleAsync(null, !GuiController.Instance.IsProjectFinished);
        }
        catch (Exception ex)
        {
            GuiController.HandleErrors(ex);
        }
    }

    /// <summary>
    /// Does nothing while the bar is disabled. The bar and the button stay disabled while the
    /// discard runs, and the finally block turns both back on, even after an error.
    /// </summary>
    private void btnDiscard_Click(object sender, EventArgs e)
    {
        if (!this.Enabled)
        {
            return;
        }

        try
        {
            Enabled = false;
            btnDiscard.Enabled = false;
            GuiController.Instance.DiscardCurrentProject();
        }
        catch (Exception ex)
        {
            GuiController.HandleErrors(ex);
        }
        finally
        {
            Enabled = true;
            btnDiscard.Enabled = true;
        }
    }

    private async void btnPostProcessing_Click(object sender, EventArgs e)
    {
        try
        {
            // The project is discarded only after the save dialog reports success.
            if (await GuiController.Instance.ShowSaveProjectToPostProcessDirDlgAsync())
            {
                GuiController.Instance.DiscardCurrentProject();
            }
        }
        catch (Exception ex)
        {
            GuiController.HandleErrors(ex);
        }
    }

    /// <summary>
    /// A named item closes the drop-down and selects the set by its display text. The custom item
    /// opens the parameter dialog instead. In both cases the selection is re-evaluated afterwards.
    /// </summary>
    private void btnParameterset_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
        try
        {
            if (e.ClickedItem != customParameterset)
            {
                btnParameterset.HideDropdown();
                string name = e.ClickedItem.Text;
                Controller.Instance.SetSelectedParameterset(name, false);
            }
            else
            {
                GuiController.Instance.ShowParameterDlg();
            }
            UpdateCurrentParameterset();
        }
        catch (Exception ex)
        {
            GuiController.HandleErrors(ex);
        }
    }

    private void btnEditParametersets_Click(object sender, EventArgs e)
    {
        GuiController.Instance.ShowParametersetDlg();
    }

    private void OnDefaultParametersetChanged(object sender, EventArgs e)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new MethodInvoker(() => OnDefaultParametersetChanged(sender, e)));
            return;
        }

        UpdateCurrentParameterset();
    }

    /// <summary>
    /// RatingParameterChanged is also routed here, so either event fully rebuilds the list.
    /// </summary>
    private void OnParametersetsChanged(object sender, EventArgs e)
    {
        // If this is a different thread, start this process again in the correct thread
        if (InvokeRequired)
        {
            BeginInvoke(new MethodInvoker(() => OnParametersetsChanged(sender, e)));
            return;
        }

        UpdateParametersets();
    }

    /// <summary>
    /// License and service mode both affect whether the truck item is available; the update is
    /// queued on the GUI thread.
    /// </summary>
    private void OnLicenseChanged(object sender, EventArgs e)
    {
        BeginUpdateGui();
    }

    private void OnServiceModeChanged(object sender, EventArgs e)
    {
        BeginUpdateGui();
    }

    private void btnMeasureType_SelectedItemChanged(object sender, EventArgs e)
    {
        if (btnMeasureType.SelectedItem != null)
        {
            // Item Names come from EMeasureType.ToString in the constructor, so every generated
            // item parses back to its mode.
            if (Enum.TryParse(btnMeasureType.SelectedItem.Name, out EMeasureType mode))
            {
                GuiController.Instance.CurrentMeasureType = mode;
            }
        }
    }

    private void panelColorStripe_Paint(object sender, PaintEventArgs e)
    {
        // Angle 0 gives a horizontal gradient. The two white colors are only placeholders, because
        // InterpolationColors below replaces them with a light-dark-light blend.
        using (LinearGradientBrush backgroundBrush = new LinearGradientBrush(panelColorStripe.ClientRectangle, Color.White, Color.White, 0.0f))
        {
            Color blue = ColorTranslator.FromHtml(Core.Properties.Resources.DORVEZA_BLUE);
            Color dark = ColorTranslator.FromHtml(Core.Properties.Resources.DORVEZA_SIGNATURE_BLUE);

            ColorBlend colorBlend = new ColorBlend(3);
            colorBlend.Colors = new Color[3] { blue, dark, blue };
            colorBlend.Positions = new float[] { 0f, 0.5f, 1f };
            backgroundBrush.InterpolationColors = colorBlend;

            e.Graphics.FillRectangle(backgroundBrush, panelColorStripe.ClientRectangle);
        }
    }

    private void btnMeasureType_DropDownOpening(object sender, CancelEventArgs e)
    {
        try
        {
            // When the setting requires a password, a failed password check cancels the opening of
            // the drop-down.
            if (Properties.Settings.Default.ForbidMeasureModeWithoutPw)
            {
                if (!GuiController.Instance.CheckSettingsPassword(null, null, null))
                {
                    e.Cancel = true;
                }
            }
        }
        catch (Exception ex)
        {
            GuiController.HandleErrors(ex);
        }
    }

    #endregion

    public void OpenParametersetList()
    {
        if (InvokeRequired)
        {
            // Waits for the GUI thread so the drop-down is open before the call returns.
            Invoke(new MethodInvoker(() => OpenParametersetList()));
            return;
        }

        btnParameterset.ShowDropdown();
    }

    /// <summary>
    /// No element can be highlighted; the result is always false.
    /// </summary>
    public bool HighlightElement(string elementName)
    {
        return false;
    }

    public bool CanOpenView<T>()
    {
        return true;
    }

    /// <summary>
    /// The type argument and both highlight arguments are ignored. Because CanOpenView always
    /// returns true, this always opens the parameter-set list and returns true.
    /// </summary>
    public bool OpenView<T>(bool highlightElement=false, string elementName = null)
    {
        if(!CanOpenView<T>())
        {
            return false;
        }
        OpenParametersetList();
        return true;
    }

    private void OnTscDeviceStatusChanged(object sender, EventArgs e)
    {
        BeginUpdateDeviceStatus();
    }

    /// <summary>
    /// Every handler is removed from the singletons whatever the value of disposing, so they keep
    /// no references to this control. Components are released only when disposing is true.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // Controller will exit before the GUI: Fails on offline test cases
        Controller.Instance.MeasurementStatusChanged -= OnMeasurementStatusChanged;
        Controller.Instance.ProjectChanged -= OnProjectChanged;
        Controller.Instance.DefaultParametersetChanged -= OnDefaultParametersetChanged;
        Controller.Instance.ParametersetsChanged -= OnParametersetsChanged;
        Controller.Instance.RatingParameterChanged -= OnParametersetsChanged;
        Controller.Instance.DeviceConnectChanged -= OnDeviceConnectChanged;
        GuiController.Instance.LicenseChanged -= OnLicenseChanged;
        GuiController.Instance.ServiceModeChanged -= OnServiceModeChanged;
        if (TscDevice != null)
        {
            TscDevice.StatusChanged -= OnTscDeviceStatusChanged;
        }

        Project = null;

        // Clean up any resources being used.
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
}
