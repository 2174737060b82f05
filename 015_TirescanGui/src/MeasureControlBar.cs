/*
 * A WinForms user control that forms the measurement toolbar: a vehicle-type split button, a
 * measure-mode split button, a parameterset selector, and action buttons for measuring, repeating,
 * starting a new vehicle, post-processing and discarding. The constructor builds the measure-mode
 * and parameterset drop-downs and registers F-key shortcuts. OnLoad subscribes to Controller and
 * GuiController events; each handler moves onto the UI thread and refreshes only the part of the
 * bar it affects. The bar keeps a cached project, a parameterset item list that mirrors the
 * selector's drop-down, and a one-shot flag that resyncs the vehicle-type selection. Whenever the
 * button panel's controls, their visibility or the panel size change, the button widths are
 * recalculated, and Dispose removes the event subscriptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Text;
using System.Windows.Forms;
using LANNELIO.Devices;
using Tirescan;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Forms;
using Tirescan.Gui.Properties;

namespace Tirescan.Gui
{
    /// <summary>
    /// Serves as the host bar, through IControlBar, that other code can add buttons to, and as the
    /// view that can be asked to open the parameterset list.
    /// </summary>
    public class MeasureControlBar : UserControl, IControlBar, IParametersetChangeView, IView<IParametersetChangeView>
    {
        /// <summary>
        /// Read only by OnLoad; when true, no controller events are subscribed and no data bindings
        /// are added.
        /// </summary>
        private bool designTime;
        /// <summary>
        /// Set after a vehicle-type click has been handled, whether or not it succeeded. The next
        /// SelectedItemChanged of sbtnVehicleType consumes it once and resyncs the selection to the
        /// real project type.
        /// </summary>
        private protected bool updateVehicleTypeButtonChange;
        /// <summary>
        /// Created once in the constructor and appended as the last entry on every rebuild. It is
        /// shown as selected when the project's rating parameters do not match the selected
        /// parameterset, and clicking it opens the parameter dialog instead of selecting a set.
        /// </summary>
        private ToolStripMenuItem customParameterset;

        private IContainer components;
        private ToolTip toolTip1;
        private FlowOverlayPanel panelButtons;
        private TsButton btnMeasure;
        private TsButton btnRepeat;
        private Panel panel1;
        private TsButton btnNewVehicle;
        private TsButton btnDiscard;
        private TsButton btnPostProcessing;
        private SplitButton sbtnVehicleType;
        private SplitButton btnParameterset;
        private ToolStripMenuItem itemPkw;
        private ToolStripMenuItem itemLkw;
        private ToolStripMenuItem itemSingleTire;
        private GroupBox groupBox1;
        private BindingSource bindsrcParamsets;
        private Button btnEditParametersets;
        private SplitButton btnMeasureType;
        private Panel panelColorStripe;
        private ToolStripMenuItem itemCustomProject;

        #region Properties

        /// <summary>
        /// Holds the controller's project, cast to TireMapProject. It is null when there is no
        /// project or the project is another type, and UpdateCurrentParameterset then always shows
        /// the custom entry.
        /// </summary>
        private TireMapProject Project
        {
            get;
            set;
        }

        /// <summary>
        /// Exposes the button panel's own collection, so controls added here also raise
        /// ControlAdded and trigger the width recalculation.
        /// </summary>
        public Control.ControlCollection BarControls { get { return this.panelButtons.Controls; } }

        public bool CanOpenParametersetList { get { return true; } }

        /// <summary>
        /// Mirrors the parameterset drop-down items in the same order, with customParameterset
        /// last. UpdateCurrentParameterset searches it by item text.
        /// </summary>
        private List<ToolStripItem> parametersetList = new List<ToolStripItem>();

        #endregion

        #region Constructor

        public MeasureControlBar()
        {
            this.InitializeComponent();

            // ResizeRedraw makes the gradient stripe repaint over its full width after every
            // resize, not only in the newly exposed area.
            this.panelColorStripe.SetStyle(ControlStyles.ResizeRedraw, true);
            this.panelColorStripe.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            // In the designer, setup stops after the generated layout, so the settings, resources
            // and the GuiController singleton below are never touched.
            if (ControlExtensions.IsDesignMode(this, true))
                return;

            this.designTime = LicenseManager.UsageMode == LicenseUsageMode.Designtime;

            // The check margin lets the drop-down show a tick beside the selected parameterset.
            this.btnParameterset.DropDownMenuStrip.ShowCheckMargin = true;
            this.btnParameterset.DropDownMenuStrip.Width = 300;

            // Uses the same font and fixed size as the per-set items built in UpdateParametersets,
            // so the custom entry lines up with them.
            this.customParameterset = new ToolStripMenuItem(Strings.Custom)
            {
                Font = new Font(this.btnParameterset.Font.FontFamily, 11f),
                AutoSize = false,
                Width = 400,
                Height = 40
            };

            this.btnMeasureType.DropDownMenuStrip.Font = new Font(this.btnMeasureType.Font.FontFamily, 14f);
            this.btnMeasureType.BackgroundImageLayout = ImageLayout.Zoom;
            this.btnMeasureType.ShowImageMargin = false;
            this.btnMeasureType.ShowSelectedIndicator = false;
            this.btnMeasureType.UseVisualStyleBackColor = false;

            // Distinct stops enum members that share a value from producing two drop-down items
            // with the same Name.
            foreach (EMeasureType mode in Enum.GetValues(typeof(EMeasureType)).Cast<EMeasureType>().Distinct())
            {
                // MeasureNothing gets no item. UpdateMeasureTypeButton uses it as the fallback
                // when nothing is supported, and that leaves the selection empty.
                if (mode == EMeasureType.MeasureNothing)
                    continue;

                // The item Name must stay equal to the enum name, because UpdateMeasureTypeButton
                // finds items by it and btnMeasureType_SelectedItemChanged parses it back into the
                // mode.
                string title = mode.ToString();
                string name = mode.ToString();
                Image image = null;
                bool visible = true;
                // Stored in Tag. UpdateMeasureTypeButton hides every item whose Tag is false,
                // whatever the controller supports. Only SequentialStack can get false, when
                // EnSequStack is off; its Visible value follows the same setting.
                bool requireSettingsPw = true;
                if (mode == EMeasureType.SingleTire)
                {
                    title = Strings.MeasureModeSingle;
                    image = Resources.SingleTire_64x64;
                }
                else if (mode == EMeasureType.Stacked)
                {
                    title = Strings.MeasureModeStacked;
                    image = Resources.Tirestack_64x64;
                }
                else if (mode == EMeasureType.SequentialStack)
                {
                    title = Strings.MeasureModeSequentialStacked;
                    image = Resources.SquentialStack_64x64;
                    visible = Tirescan.Gui.Properties.Settings.Default.EnSequStack;
                    requireSettingsPw = Tirescan.Gui.Properties.Settings.Default.EnSequStack;
                }
                else if (mode == EMeasureType.Adhoc)
                {
                    title = Strings.MeasureModeMultiTires;
                    image = Resources.Custom_Tires;
                }

                // DisplayStyle Image shows only the background image. Modes without a branch above
                // keep their enum name as the title and have no image.
                var dropdown = new ToolStripMenuItem()
                {
                    Name = name,
                    BackgroundImage = image,
                    BackgroundImageLayout = ImageLayout.Center,
                    Visible = visible,
                    AutoSize = false,
                    Size = new Size(180, 80),
                    Text = title,
                    DisplayStyle = ToolStripItemDisplayStyle.Image,
                    Tag = requireSettingsPw,
                };
                this.btnMeasureType.DropDowns.Add(dropdown);
            }

            // before moving buttons around, create copy of controls in panelButtons

            var controlsCopy = this.panelButtons.Controls.OfType<Control>().ToArray();
            // Removes and re-adds the same controls in their original order. The ControlAdded
            // handler is attached only later in OnLoad, so this step does not trigger any
            // resizing.
            this.panelButtons.Controls.Clear();
            this.panelButtons.Controls.AddRange(controlsCopy);

            // Both drop-downs are filled from the controller before the bar is first shown, so the
            // initial selection already matches the current state.
            this.UpdateParametersets();
            this.UpdateMeasureTypeButton();

            // Each shortcut goes through the button's PerformClick, so it runs the same click
            // handler as a mouse click.
            GuiController.Instance.MainForm.AddGlobalShortcut(Keys.F1, (sender, e) => this.btnMeasure.PerformClick());
            GuiController.Instance.MainForm.AddGlobalShortcut(Keys.F2, (sender, e) => this.btnRepeat.PerformClick());
            GuiController.Instance.MainForm.AddGlobalShortcut(Keys.F5, (sender, e) => this.btnNewVehicle.PerformClick());
            GuiController.Instance.MainForm.AddGlobalShortcut(Keys.F9, (sender, e) => this.btnDiscard.PerformClick());
            GuiController.Instance.MainForm.AddGlobalShortcut(Keys.F8, (sender, e) => this.btnPostProcessing.PerformClick());
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Subscriptions are made here rather than in the constructor. RatingParameterChanged goes
        /// to the same handler as ParametersetsChanged, so a rating change rebuilds the whole list
        /// and recomputes whether the custom entry applies.
        /// </summary>
        private void OnLoad(object sender, EventArgs e)
        {
            if (!this.designTime)
            {
                Controller controller = Controller.Instance;

                controller.MeasurementStatusChanged += this.OnMeasurementStatusChanged;
                controller.ProjectChanged += this.OnProjectChanged;
                controller.DefaultParametersetChanged += this.OnDefaultParametersetChanged;
                controller.ParametersetsChanged += this.OnParametersetsChanged;
                controller.RatingParameterChanged += this.OnParametersetsChanged;
                controller.DeviceConnectChanged += this.OnDeviceConnectChanged;

                GuiController.Instance.LicenseChanged += this.OnLicenseChanged;
                GuiController.Instance.ServiceModeChanged += this.OnServiceModeChanged;

                this.Project = Controller.Instance.Project as TireMapProject;

                // Binds the repeat button's Enabled to the LastMeasurement object. The Format
                // handler converts that object into the bool that Enabled needs.
                Binding binding = new Binding("Enabled", GuiController.Instance, "LastMeasurement");
                binding.Format += BindingConverters.ConvertNullToFalse;
                this.btnRepeat.DataBindings.Add(binding);
                // Mono's bindings ignore PropertyChanged: the value is read again on the event of its own.
                GuiController.Instance.LastMeasurementObjectChanged += (s, a) => this.BeginInvoke(new MethodInvoker(binding.ReadValue));


                // The post-processing button is shown or hidden through the PostProcessingEnabled
                // setting instead of in code.
                this.btnPostProcessing.DataBindings.Add("Visible", Tirescan.Gui.Properties.Settings.Default, nameof(Tirescan.Gui.Properties.Settings.Default.PostProcessingEnabled));
            }

            // ControlAdded fires only for later additions, so the buttons already in the panel get
            // their VisibleChanged hook and first width calculation through this loop.
            foreach (var control in this.panelButtons.Controls)
                this.panelButtons_ControlAdded((Control)control, new ControlEventArgs((Control)control));
            this.panelButtons.ControlAdded += this.panelButtons_ControlAdded;
            this.panelButtons.ControlRemoved += this.panelButtons_ControlRemoved;

            // Selects the vehicle-type item that matches the project present at load time.
            this.UpdateVehicleType();
        }

        #endregion

        #region IControlBar Members

        /// <summary>
        /// This version does not block: when called from another thread it posts UpdateGui to the
        /// UI thread and returns at once.
        /// </summary>
        public void BeginUpdateGui()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(this.BeginUpdateGui));
                return;
            }

            this.UpdateGui();
        }

        /// <summary>
        /// Uses Invoke, so a caller on a background thread waits until the UI has been updated.
        /// </summary>
        public void UpdateGui()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.UpdateGui));
                return;
            }

            // The third item is available only with the TBR module licence or in service mode.
            // Available removes it from the drop-down layout completely.
            bool visibleLkw = GuiController.Instance.TbrModuleLicensed || GuiController.Instance.ServiceMode;

            this.itemLkw.Available = visibleLkw;

        }

        /// <summary>
        /// A connect or disconnect changes both whether the measure-mode button is enabled and
        /// which modes are supported, so the whole button is rebuilt.
        /// </summary>
        private void OnDeviceConnectChanged(object sender, DeviceEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() => this.OnDeviceConnectChanged(sender, e)));
                return;
            }

            this.UpdateMeasureTypeButton();
        }

        /// <summary>
        /// A null control is ignored. Adding a control raises ControlAdded, which divides the panel
        /// width again.
        /// </summary>
        public void AddToBar(Control control)
        {
            if (control == null)
                return;

            this.panelButtons.Controls.Add(control);
        }

        public void RemoveFromBar(Control control)
        {
            this.panelButtons.Controls.Remove(control);
        }

        /// <summary>
        /// RemoveAt throws ArgumentOutOfRangeException for an index outside the collection.
        /// </summary>
        public void RemoveAtFromBar(int index)
        {
            this.panelButtons.Controls.RemoveAt(index);
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// When the current project is complete, a new vehicle is created first, and a false result
        /// stops the measurement. The dialog is then started with tireToMeasure, which is still
        /// null at that point. Because the method is async void, every exception has to be handled
        /// inside it.
        /// </summary>
        private async void btnMeasure_Click(object sender, EventArgs e)
        {
            try
            {
                BaseTireMap tireToMeasure = null;

                if (GuiController.Instance.IsProjectCompleted)
                {
                    bool success = await GuiController.Instance.CreateNewVehicleAsync();
                    if (!success)
                        return;
                }

                await GuiController.Instance.StartMeasurementDlgAsync(tireToMeasure);
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        /// <summary>
        /// Disables the whole bar, including the parameterset group, while a measurement is
        /// running. Invoke makes a background caller wait until this is done.
        /// </summary>
        protected virtual void UpdateMeasurementControls()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.UpdateMeasurementControls));
                return;
            }

            bool isMeasuring = Controller.Instance.IsMeasurementActive;
            this.Enabled = !isMeasuring;
        }

        /// <summary>
        /// Rebuilds both the list and the drop-down from scratch, so renamed or deleted sets
        /// disappear. The custom entry is appended last, and the selection is recomputed afterwards
        /// because the old selected item is gone.
        /// </summary>
        private void UpdateParametersets()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.UpdateParametersets));
                return;
            }

            this.parametersetList.Clear();
            this.btnParameterset.DropDowns.Clear();

            var parametersets = Controller.Instance.GetAllParametersets();
            foreach (Parameterset parameterset in parametersets)
            {
                var item = new ToolStripMenuItem(parameterset.Name)
                {
                    Font = new Font(this.btnParameterset.Font.FontFamily, 11f),
                    AutoSize = false,
                    Width = 400,
                    Height = 40
                };
                this.parametersetList.Add(item);
                this.btnParameterset.DropDowns.Add(item);
            }

            this.parametersetList.Add(this.customParameterset);
            this.btnParameterset.DropDowns.Add(this.customParameterset);

            this.UpdateCurrentParameterset();
        }


        /// <summary>
        /// A named set is shown only if a project exists and the rating parameters created from the
        /// selected set equal the project's own. Otherwise the custom entry is shown; for example,
        /// with no project the result is always the custom entry. If no item text equals
        /// SelectedParametersetName, FirstOrDefault yields null and nothing is shown as selected.
        /// </summary>
        private void UpdateCurrentParameterset()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.UpdateCurrentParameterset));
                return;
            }

            TireMapProject project = this.Project;
            Parameterset parameterset = Controller.Instance.GetSelectedParameterset();

            if (project != null && parameterset.CreateTireRatingParams() == this.Project.RatingParams)
            {
                this.btnParameterset.SelectedItem = this.parametersetList.FirstOrDefault(p => p.Text == Controller.Instance.SelectedParametersetName);
            }
            else
                this.btnParameterset.SelectedItem = this.customParameterset;
        }

        /// <summary>
        /// Divides the inner panel width evenly among the visible buttons and subtracts each
        /// button's own margin. For example, a width of 700 with 20 padding and 4 visible buttons
        /// gives 680 / 4 = 170, so a button with 3 + 3 margin becomes 164 wide. Hidden buttons keep
        /// their old width, and with no visible buttons nothing is resized.
        /// </summary>
        protected virtual void UpdateButtonSizes()
        {
            int btnCount = this.panelButtons.Controls.OfType<Control>().Where(c => c.Visible).Count();
            int btnSizeNew = btnCount <= 0 ? 0 : (int)(((float)this.panelButtons.Width - this.panelButtons.Padding.Horizontal) / (float)btnCount);

            foreach (Control button in this.panelButtons.Controls)
            {
                if (!button.Visible)
                    continue;

                button.Width = btnSizeNew - button.Margin.Horizontal;
            }
        }

        /// <summary>
        /// The first type check that matches wins. A null project or a project of any other type
        /// leaves the current selection unchanged.
        /// </summary>
        public virtual void UpdateVehicleType()
        {
            IMapProject project = Controller.Instance.Project;

            if (project != null)
            {
                if (project is SingleTireProject)
                    this.sbtnVehicleType.SelectedItem = this.itemSingleTire;
                else if (project is CustomTireProject)
                    this.sbtnVehicleType.SelectedItem = this.itemCustomProject;
                else if (project is PkwProject4W)
                    this.sbtnVehicleType.SelectedItem = this.itemPkw;
                else if (project is LkwProject)
                    this.sbtnVehicleType.SelectedItem = this.itemLkw;
            }
        }

        /// <summary>
        /// Enables the button only while a device is connected and shows only the supported modes.
        /// The saved mode is reselected, or the first supported mode if the saved one is not
        /// supported. For example, with Stacked saved and [SingleTire, Adhoc] supported, SingleTire
        /// is shown. With nothing supported, MeasureNothing matches no item and the button shows a
        /// text message instead.
        /// </summary>
        private void UpdateMeasureTypeButton()
        {
            this.btnMeasureType.Enabled = Controller.Instance.IsDeviceConnected;

            EMeasureType selectedType = (EMeasureType)Tirescan.Gui.Properties.Settings.Default.CurrentMeasureType;

            EMeasureType[] measureTypes = new EMeasureType[0];
            measureTypes = Controller.Instance.GetSupportedMeasureTypes();

            // update visibility
            foreach (var dropdown in this.btnMeasureType.DropDowns.OfType<ToolStripItem>())
            {
                // An item whose Tag is false stays hidden even when the controller supports its
                // mode.
                if (dropdown.Tag is bool && !(bool)dropdown.Tag)
                    dropdown.Visible = false;
                else
                    dropdown.Visible = measureTypes.Any(t => t.ToString() == dropdown.Name);

            }

            // supported measure types contain not selected type? fall back to first
            if (!measureTypes.Any(m => m == selectedType))
                selectedType = measureTypes.Length > 0 ? measureTypes.First() : EMeasureType.MeasureNothing;

            // set button
            this.btnMeasureType.SelectedItemChanged -= this.btnMeasureType_SelectedItemChanged;
            // The handler is detached around this assignment, so this fallback is only displayed:
            // it is neither written back to GuiController.CurrentMeasureType nor saved to the
            // settings. The Find call searches only top-level items by Name and yields null when
            // none matches.
            this.btnMeasureType.SelectedItem = this.btnMeasureType.DropDowns.Find(selectedType.ToString(), false).FirstOrDefault();
            this.btnMeasureType.SelectedItemChanged += this.btnMeasureType_SelectedItemChanged;

            // With no matching item, the text tells the user whether the cause is a missing device
            // or a device that supports no modes.
            if (this.btnMeasureType.SelectedItem == null)
            {
                if (!Controller.Instance.IsDeviceConnected)
                {
                    this.btnMeasureType.Text = Strings.NoDeviceConnected;
                }
                else
                {
                    this.btnMeasureType.Text = Strings.NoSupportedMeasureTypes;
                }
            }
        }


        #region Controller events

        /// <summary>
        /// Events can arrive on other threads. The handler reposts itself to the UI thread, and
        /// errors are reported through FormMessageHandler because nothing above this handler would
        /// catch them.
        /// </summary>
        private void OnMeasurementStatusChanged(object sender, MeasurementEventArgs e)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new Action(() => this.OnMeasurementStatusChanged(sender, e)));
                    return;
                }

                this.UpdateMeasurementControls();
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        private void OnProjectChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new Action(() => this.OnProjectChanged(sender, e)));
                    return;
                }

                // The cached project must be refreshed first, because UpdateCurrentParameterset
                // compares against it.
                this.Project = Controller.Instance.Project as TireMapProject;

                this.UpdateVehicleType();
                this.UpdateMeasureTypeButton();
                this.UpdateCurrentParameterset();
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        /// <summary>
        /// Hooks VisibleChanged so that a button being hidden gives its width to the others.
        /// </summary>
        private void panelButtons_ControlAdded(object sender, ControlEventArgs e)
        {
            e.Control.VisibleChanged += this.panelButtons_VisibleChanged;
            this.UpdateButtonSizes();
        }

        private void panelButtons_ControlRemoved(object sender, ControlEventArgs e)
        {
            // Unhooks the handler so a removed button no longer triggers resizing of this bar.
            e.Control.VisibleChanged -= this.panelButtons_VisibleChanged;
            this.UpdateButtonSizes();
        }

        private void panelButtons_VisibleChanged(object sender, EventArgs e)
        {
            this.UpdateButtonSizes();
        }
        #endregion

        /// <summary>
        /// A resize of the bar changes the space available, so the widths are divided again.
        /// </summary>
        private void panelButtons_SizeChanged(object sender, EventArgs e)
        {
            this.UpdateButtonSizes();
        }

        /// <summary>
        /// Create new project / change measurement mode if user selects a new tire or layout
        /// </summary>
        private async void sbtnVehicleType_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            try
            {
                // The single-tire item and itemPkw create a project only when the current project
                // is not already of that type. itemLkw and itemCustomProject always start a fresh
                // one, and itemLkw asks for the layout again. Any other item leaves newProjectType
                // null and does nothing.
                Type newProjectType = null;
                if (e.ClickedItem == this.itemSingleTire && !(Controller.Instance.Project is SingleTireProject))
                    newProjectType = typeof(SingleTireProject);
                else if (e.ClickedItem == this.itemPkw && !(Controller.Instance.Project is PkwProject4W))
                    newProjectType = typeof(PkwProject4W);
                else if (e.ClickedItem == this.itemLkw)
                    newProjectType = typeof(LkwProject); // will be set after layout dlg is closed
                else if (e.ClickedItem == this.itemCustomProject)
                    newProjectType = typeof(CustomTireProject);

                if (newProjectType != null)
                {
                    try
                    {
                        // A false result aborts the switch. The finally block still runs on that
                        // return and resets the selection to the unchanged project.
                        bool success = await GuiController.Instance.AskForFinishProjectAsync();
                        if (!success)
                            return;

                        // ask user for Lkw layout after the new project was finished
                        if (newProjectType == typeof(LkwProject))
                        {
                            // If the layout dialog is cancelled or no layout is chosen, no project
                            // is created, but the flag and the finally block still resync the
                            // button.
                            using (var userLoked = new LkwLayoutDlg())
                                if (userLoked.ShowDialog(this) == DialogResult.OK && userLoked.SelectedLayout != null)
                                {
                                    var proj = new LkwProject(userLoked.SelectedLayout);
                                    GuiController.Instance.NewProject(proj);
                                }
                        }
                        else if (newProjectType == typeof(CustomTireProject))
                        {
                            var proj = new CustomTireProject();
                            GuiController.Instance.NewProject(proj);
                        }
                        else
                            GuiController.Instance.NewProject(newProjectType);
                        
                        // Arms the one-shot resync for the next SelectedItemChanged of the split
                        // button.
                        this.updateVehicleTypeButtonChange = true;
                    }
                    catch (Exception ex)
                    {
                        // The flag is armed on error too, so the selection does not stay on a type
                        // that was never created.
                        this.updateVehicleTypeButtonChange = true;
                        GuiController.HandleErrors(ex);
                    }
                    finally
                    {
                        this.UpdateVehicleType();
                    }
                }
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        /// <summary>
        /// The flag is cleared before UpdateVehicleType runs. If setting SelectedItem there raises
        /// this event again, the flag is already false and no loop follows.
        /// </summary>
        private void sbtnVehicleType_SelectedItemChanged(object sender, EventArgs e)
        {
            if (this.updateVehicleTypeButtonChange)
            {
                this.updateVehicleTypeButtonChange = false;
                this.UpdateVehicleType();
            }
        }

        /// <summary>
        /// The last measurement is reset and then reused as it is in a new dialog. When there is no
        /// last measurement, nothing happens.
        /// </summary>
        private async void btnRepeat_Click(object sender, EventArgs e)
        {
            try
            {
                MeasurementProcess lastMeas = GuiController.Instance.LastMeasurement;
                if (lastMeas != null)
                {
                    lastMeas.Reset();
                    await GuiController.Instance.StartMeasurementDlgAsync(lastMeas);
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private async void btnNextVehicle_Click(object sender, EventArgs e)
        {
            try
            {
                // Passes null as the first argument and, as the second, whether the project is
                // still unfinished.
                await GuiController.Instance.CreateNewVehicleAsync(null, !GuiController.Instance.IsProjectFinished);
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private void btnDiscard_Click(object sender, EventArgs e)
        {
            // The F9 shortcut can reach this handler while the bar is disabled, for example during
            // a measurement, so that case is checked here.
            if (!this.Enabled)
                return;

            try
            {
                // The bar and the button stay disabled while the discard runs. The finally block
                // re-enables both, whether the discard succeeds or throws.
                this.Enabled = false;
                btnDiscard.Enabled = false;
                GuiController.Instance.DiscardCurrentProject();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
            finally
            {
                this.Enabled = true;
                btnDiscard.Enabled = true;
            }
        }

        private async void btnPostProcessing_Click(object sender, EventArgs e)
        {
            try
            {
                // The current project is discarded only if the save dialog reports success.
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
        /// A named item closes the drop-down and selects the set by its text. The custom entry
        /// instead opens the parameter dialog. In both cases the shown selection is recomputed
        /// afterwards rather than set to the clicked item.
        /// </summary>
        private void btnParameterset_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            try
            {
                if (e.ClickedItem != this.customParameterset)
                {
                    this.btnParameterset.HideDropdown();
                    string name = e.ClickedItem.Text;
                    Controller.Instance.SetSelectedParameterset(name, false);
                }
                else
                {
                    GuiController.Instance.ShowParameterDlg();
                }
                this.UpdateCurrentParameterset();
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

        #endregion

        #region Controller event handling

        /// <summary>
        /// Runs again on the UI thread when raised elsewhere, then refreshes only which item is
        /// shown as selected.
        /// </summary>
        private void OnDefaultParametersetChanged(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() => this.OnDefaultParametersetChanged(sender, e)));
                return;
            }

            this.UpdateCurrentParameterset();
        }

        /// <summary>
        /// Rebuilds the whole list on the UI thread, because sets may have been added, removed or
        /// renamed.
        /// </summary>
        private void OnParametersetsChanged(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() => this.OnParametersetsChanged(sender, e)));
                return;
            }

            this.UpdateParametersets();
        }

        #region GUI controller events

        /// <summary>
        /// Licence and service-mode changes use the non-blocking path, so the raising thread never
        /// waits for the UI.
        /// </summary>
        private void OnLicenseChanged(object sender, EventArgs e)
        {
            this.BeginUpdateGui();
        }

        private void OnServiceModeChanged(object sender, EventArgs e)
        {
            this.BeginUpdateGui();
        }
        #endregion
        #endregion

        /// <summary>
        /// Reached only from user selections, since UpdateMeasureTypeButton detaches this handler.
        /// A Name that does not parse as a mode is ignored.
        /// </summary>
        private void btnMeasureType_SelectedItemChanged(object sender, EventArgs e)
        {
            if (this.btnMeasureType.SelectedItem != null)
            {
                if (Enum.TryParse(this.btnMeasureType.SelectedItem.Name, out EMeasureType type))
                {
                    GuiController.Instance.CurrentMeasureType = type;
                }
            }
        }

        private void panelColorStripe_Paint(object sender, PaintEventArgs e)
        {
            // The White colours passed to the constructor are replaced by InterpolationColors.
            // Angle 0 makes the gradient horizontal, with color1 at both edges and color2 in the
            // middle.
            using (LinearGradientBrush brush = new LinearGradientBrush(this.panelColorStripe.ClientRectangle, Color.White, Color.White, 0f))
            {
                Color color1 = ColorTranslator.FromHtml(Tirescan.Core.Properties.Resources.DORVEZA_BLUE);
                Color color2 = ColorTranslator.FromHtml(Tirescan.Core.Properties.Resources.DORVEZA_SIGNATURE_BLUE);

                ColorBlend blend = new ColorBlend(3);
                blend.Colors = new Color[] { color1, color2, color1 };
                blend.Positions = new float[] { 0f, 0.5f, 1f };

                brush.InterpolationColors = blend;
                e.Graphics.FillRectangle(brush, this.panelColorStripe.ClientRectangle);
            }
        }

        private void btnMeasureType_DropDownOpening(object sender, CancelEventArgs e)
        {
            try
            {
                // When the setting requires it and the password check fails, cancelling the event
                // keeps the mode drop-down closed.
                if (Tirescan.Gui.Properties.Settings.Default.ForbidMeasureModeWithoutPw
                    && !GuiController.Instance.CheckSettingsPassword())
                {
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        /// <summary>
        /// Open parameterset selection, so user can select parameterset without mouse
        /// </summary>
        public void OpenParametersetList()
        {            
            // Invoke makes a background caller wait until the drop-down has been opened.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => this.OpenParametersetList()));
                return;
            }

            this.btnParameterset.ShowDropdown();
        }


        #region IView

        public bool HighlightElement(string elementName)
        {
            // This view has no element that can be highlighted, so the result is always false.
            return false;
        }

        public bool CanOpenView<T>()
        {
            return true;
        }

        /// <summary>
        /// The type argument, the highlight flag and the element name are ignored; every call opens
        /// the parameterset list and returns true.
        /// </summary>
        public bool OpenView<T>(bool highlightElement = false, string elementName = default)
        {
            if (!this.CanOpenView<T>())
                return false;

            OpenParametersetList();
            return true;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // Unsubscribes from the singletons before disposing the base control. This runs
            // whatever the value of disposing is, so the singletons no longer call into this
            // control.
            Controller.Instance.MeasurementStatusChanged -= this.OnMeasurementStatusChanged;
            Controller.Instance.ProjectChanged -= this.OnProjectChanged;
            Controller.Instance.DefaultParametersetChanged -= this.OnDefaultParametersetChanged;
            Controller.Instance.ParametersetsChanged -= this.OnParametersetsChanged;
            Controller.Instance.RatingParameterChanged -= this.OnParametersetsChanged;
            Controller.Instance.DeviceConnectChanged -= this.OnDeviceConnectChanged;

            GuiController.Instance.LicenseChanged -= this.OnLicenseChanged;
            GuiController.Instance.ServiceModeChanged -= this.OnServiceModeChanged;

            this.Project = null;

            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// The order in which controls are added to panelButtons sets the left-to-right order of
        /// the buttons. Sizes and texts come from the resource file through ApplyResources.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MeasureControlBar));
            this.toolTip1 = new ToolTip(this.components);
            this.btnPostProcessing = new TsButton();
            this.panel1 = new Panel();
            this.panelButtons = new FlowOverlayPanel();
            this.sbtnVehicleType = new SplitButton();
            this.itemLkw = new ToolStripMenuItem();
            this.itemPkw = new ToolStripMenuItem();
            this.itemCustomProject = new ToolStripMenuItem();
            this.itemSingleTire = new ToolStripMenuItem();
            this.btnMeasureType = new SplitButton();
            this.btnMeasure = new TsButton();
            this.btnRepeat = new TsButton();
            this.btnNewVehicle = new TsButton();
            this.btnDiscard = new TsButton();
            this.groupBox1 = new GroupBox();
            this.btnEditParametersets = new Button();
            this.btnParameterset = new SplitButton();
            this.panelColorStripe = new Panel();
            this.bindsrcParamsets = new BindingSource(this.components);
            this.panel1.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((ISupportInitialize)(this.bindsrcParamsets)).BeginInit();
            this.SuspendLayout();
            // 
            // btnPostProcessing
            // 
            resources.ApplyResources(this.btnPostProcessing, "btnPostProcessing");
            this.btnPostProcessing.AutoEllipsis = true;
            this.btnPostProcessing.BackColor = Color.FromArgb(235, 235, 235);
            this.btnPostProcessing.FlatAppearance.BorderSize = 0;
            this.btnPostProcessing.Name = "btnPostProcessing";
            this.toolTip1.SetToolTip(this.btnPostProcessing, resources.GetString("btnPostProcessing.ToolTip"));
            this.btnPostProcessing.UseVisualStyleBackColor = false;
            this.btnPostProcessing.Click += new EventHandler(this.btnPostProcessing_Click);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.panelButtons);
            this.panel1.Name = "panel1";
            this.toolTip1.SetToolTip(this.panel1, resources.GetString("panel1.ToolTip"));
            // 
            // panelButtons
            // 
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Controls.Add(this.sbtnVehicleType);
            this.panelButtons.Controls.Add(this.btnMeasureType);
            this.panelButtons.Controls.Add(this.btnMeasure);
            this.panelButtons.Controls.Add(this.btnRepeat);
            this.panelButtons.Controls.Add(this.btnNewVehicle);
            this.panelButtons.Controls.Add(this.btnPostProcessing);
            this.panelButtons.Controls.Add(this.btnDiscard);
            this.panelButtons.Name = "panelButtons";
            this.toolTip1.SetToolTip(this.panelButtons, resources.GetString("panelButtons.ToolTip"));
            this.panelButtons.SizeChanged += new EventHandler(this.panelButtons_SizeChanged);
            // 
            // sbtnVehicleType
            // 
            resources.ApplyResources(this.sbtnVehicleType, "sbtnVehicleType");
            this.sbtnVehicleType.BackColor = Color.FromArgb(235, 235, 235);
            this.sbtnVehicleType.DropDownMinimumSize = new Size(210, 0);
            this.sbtnVehicleType.DropDowns.AddRange(new ToolStripItem[] {
            this.itemLkw,
            this.itemPkw,
            this.itemCustomProject,
            this.itemSingleTire});
            this.sbtnVehicleType.DropDownSize = new Size(210, 324);
            this.sbtnVehicleType.FlatAppearance.BorderSize = 0;
            this.sbtnVehicleType.Name = "sbtnVehicleType";
            this.sbtnVehicleType.SelectedItem = null;
            this.sbtnVehicleType.ShowImageMargin = false;
            this.sbtnVehicleType.ShowSelectedIndicator = false;
            this.toolTip1.SetToolTip(this.sbtnVehicleType, resources.GetString("sbtnVehicleType.ToolTip"));
            this.sbtnVehicleType.UseVisualStyleBackColor = false;
            this.sbtnVehicleType.SelectedItemChanged += new EventHandler(this.sbtnVehicleType_SelectedItemChanged);
            this.sbtnVehicleType.ItemClicked += new ToolStripItemClickedEventHandler(this.sbtnVehicleType_ItemClicked);
            // 
            // itemLkw
            // 
            resources.ApplyResources(this.itemLkw, "itemLkw");
            this.itemLkw.BackgroundImage = global::Tirescan.Gui.Properties.Resources.Lkw_SideView;
            this.itemLkw.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.itemLkw.Name = "itemLkw";
            // 
            // itemPkw
            // 
            resources.ApplyResources(this.itemPkw, "itemPkw");
            this.itemPkw.BackgroundImage = global::Tirescan.Gui.Properties.Resources.PKW_SideView;
            this.itemPkw.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.itemPkw.Name = "itemPkw";
            // 
            // itemCustomProject
            // 
            resources.ApplyResources(this.itemCustomProject, "itemCustomProject");
            this.itemCustomProject.BackgroundImage = global::Tirescan.Gui.Properties.Resources.Custom_Tires;
            this.itemCustomProject.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.itemCustomProject.Name = "itemCustomProject";
            // 
            // itemSingleTire
            // 
            resources.ApplyResources(this.itemSingleTire, "itemSingleTire");
            this.itemSingleTire.BackgroundImage = global::Tirescan.Gui.Properties.Resources.SingleTire_SideView;
            this.itemSingleTire.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.itemSingleTire.Name = "itemSingleTire";
            // 
            // btnMeasureType
            // 
            resources.ApplyResources(this.btnMeasureType, "btnMeasureType");
            this.btnMeasureType.BackColor = Color.FromArgb(235, 235, 235);
            this.btnMeasureType.DropDownMinimumSize = new Size(117, 0);
            this.btnMeasureType.DropDownSize = new Size(117, 4);
            this.btnMeasureType.FlatAppearance.BorderSize = 0;
            this.btnMeasureType.Name = "btnMeasureType";
            this.btnMeasureType.SelectedItem = null;
            this.btnMeasureType.ShowImageMargin = false;
            this.btnMeasureType.ShowSelectedIndicator = false;
            this.toolTip1.SetToolTip(this.btnMeasureType, resources.GetString("btnMeasureType.ToolTip"));
            this.btnMeasureType.UseVisualStyleBackColor = false;
            this.btnMeasureType.DropDownOpening += new CancelEventHandler(this.btnMeasureType_DropDownOpening);
            this.btnMeasureType.SelectedItemChanged += new EventHandler(this.btnMeasureType_SelectedItemChanged);
            // 
            // btnMeasure
            // 
            resources.ApplyResources(this.btnMeasure, "btnMeasure");
            this.btnMeasure.AutoEllipsis = true;
            this.btnMeasure.BackColor = Color.FromArgb(235, 235, 235);
            this.btnMeasure.FlatAppearance.BorderSize = 0;
            this.btnMeasure.Name = "btnMeasure";
            this.toolTip1.SetToolTip(this.btnMeasure, resources.GetString("btnMeasure.ToolTip"));
            this.btnMeasure.UseVisualStyleBackColor = false;
            this.btnMeasure.Click += new EventHandler(this.btnMeasure_Click);
            // 
            // btnRepeat
            // 
            resources.ApplyResources(this.btnRepeat, "btnRepeat");
            this.btnRepeat.AutoEllipsis = true;
            this.btnRepeat.BackColor = Color.FromArgb(235, 235, 235);
            this.btnRepeat.FlatAppearance.BorderSize = 0;
            this.btnRepeat.Name = "btnRepeat";
            this.toolTip1.SetToolTip(this.btnRepeat, resources.GetString("btnRepeat.ToolTip"));
            this.btnRepeat.UseVisualStyleBackColor = false;
            this.btnRepeat.Click += new EventHandler(this.btnRepeat_Click);
            // 
            // btnNewVehicle
            // 
            resources.ApplyResources(this.btnNewVehicle, "btnNewVehicle");
            this.btnNewVehicle.AutoEllipsis = true;
            this.btnNewVehicle.BackColor = Color.FromArgb(235, 235, 235);
            this.btnNewVehicle.FlatAppearance.BorderSize = 0;
            this.btnNewVehicle.Name = "btnNewVehicle";
            this.toolTip1.SetToolTip(this.btnNewVehicle, resources.GetString("btnNewVehicle.ToolTip"));
            this.btnNewVehicle.UseVisualStyleBackColor = false;
            this.btnNewVehicle.Click += new EventHandler(this.btnNextVehicle_Click);
            // 
            // btnDiscard
            // 
            resources.ApplyResources(this.btnDiscard, "btnDiscard");
            this.btnDiscard.AutoEllipsis = true;
            this.btnDiscard.BackColor = Color.FromArgb(235, 235, 235);
            this.btnDiscard.FlatAppearance.BorderSize = 0;
            this.btnDiscard.Name = "btnDiscard";
            this.toolTip1.SetToolTip(this.btnDiscard, resources.GetString("btnDiscard.ToolTip"));
            this.btnDiscard.UseVisualStyleBackColor = false;
            this.btnDiscard.Click += new EventHandler(this.btnDiscard_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.btnEditParametersets);
            this.groupBox1.Controls.Add(this.btnParameterset);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            this.toolTip1.SetToolTip(this.groupBox1, resources.GetString("groupBox1.ToolTip"));
            // 
            // btnEditParametersets
            // 
            resources.ApplyResources(this.btnEditParametersets, "btnEditParametersets");
            this.btnEditParametersets.BackColor = Color.White;
            this.btnEditParametersets.Image = global::Tirescan.Gui.Properties.Resources.Edit_grey_16x;
            this.btnEditParametersets.Name = "btnEditParametersets";
            this.toolTip1.SetToolTip(this.btnEditParametersets, resources.GetString("btnEditParametersets.ToolTip"));
            this.btnEditParametersets.UseVisualStyleBackColor = false;
            this.btnEditParametersets.Click += new EventHandler(this.btnEditParametersets_Click);
            // 
            // btnParameterset
            // 
            resources.ApplyResources(this.btnParameterset, "btnParameterset");
            this.btnParameterset.BackColor = Color.White;
            this.btnParameterset.DropDownMinimumSize = new Size(196, 0);
            this.btnParameterset.DropDownSize = new Size(196, 4);
            this.btnParameterset.FlatAppearance.BorderSize = 0;
            this.btnParameterset.Name = "btnParameterset";
            this.btnParameterset.SelectedItem = null;
            this.btnParameterset.ShowImageMargin = false;
            this.btnParameterset.ShowSelectedIndicator = false;
            this.toolTip1.SetToolTip(this.btnParameterset, resources.GetString("btnParameterset.ToolTip"));
            this.btnParameterset.UseVisualStyleBackColor = false;
            this.btnParameterset.ItemClicked += new ToolStripItemClickedEventHandler(this.btnParameterset_ItemClicked);
            // 
            // panelColorStripe
            // 
            resources.ApplyResources(this.panelColorStripe, "panelColorStripe");
            this.panelColorStripe.Name = "panelColorStripe";
            this.toolTip1.SetToolTip(this.panelColorStripe, resources.GetString("panelColorStripe.ToolTip"));
            this.panelColorStripe.Paint += new PaintEventHandler(this.panelColorStripe_Paint);
            // 
            // MeasureControlBar
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.panelColorStripe);
            this.ForeColor = Color.FromArgb(64, 64, 64);
            this.Name = "MeasureControlBar";
            this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new EventHandler(this.OnLoad);
            this.panel1.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            ((ISupportInitialize)(this.bindsrcParamsets)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
