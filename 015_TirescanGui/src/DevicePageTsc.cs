/*
 * Provides the settings and manual-control page for one TscDevice: status LEDs and labels,
 * auto/manual switching, gripper, lift and service actions. Assigning Device wires the device's
 * StatusChanged event and hands the device to a TscIoViewModel, which OnLoad binds to the LEDs,
 * status labels and toggle states. Button and toggle handlers log the user action and call device
 * commands, usually as short set/reset pulses or as hold-to-move pairs. Enablement is recomputed
 * by UpdateManualControls whenever device status, the manual toggle or a lift position LED
 * changes. Closing the hosting form while manual mode is active asks whether to return to
 * automatic mode first.
 */
using LANNELIO;
using LANNELIO.Devices;
using DORVEZA.Devices;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Tirescan.Extension;
using Tirescan.Forms;
using Tirescan.Gui.Properties;

namespace Tirescan.Gui
{
    /// <summary>
    /// Represents a tire bead seat inspection device settings page.
    /// </summary>
    public class DevicePageTsc : BasicDevicePage
    {
        #region Fields

        /// <summary>
        /// Single view model shared by all data bindings created in OnLoad. It is created with the
        /// page, receives the device in the Device setter, and is disposed in Dispose.
        /// </summary>
        private TscIoViewModel ioViewModel = new TscIoViewModel();

        #endregion Fields

        #region Properties

        /// <summary>Gets a reference to the TscDevice</summary>
        public TscDevice TscDevice => (TscDevice)Device;

        /// <summary>Gets or sets the device.</summary>
        /// <value>The device.</value>
        public override Device Device
        {
            get => base.Device;
            // The old device is unsubscribed before the new one is stored, so only the current
            // device's StatusChanged reaches this page. Assigning null or any non-TscDevice throws
            // before anything changes.
            protected set
            {
                if (TscDevice != null)
                    TscDevice.StatusChanged -= TscDevice_StatusChanged;

                var newDevice = (value as TscDevice) ?? throw new InvalidOperationException("Wrong device type.");

                base.Device = newDevice;

                ioViewModel.TscDevice = newDevice;

                if (newDevice != null)
                    newDevice.StatusChanged += TscDevice_StatusChanged;
            }
        }

        #endregion Properties

        #region Construction

        /// <summary>
        /// Prevents a default instance of the <see cref="DevicePageTsc"/> class from being created.
        /// </summary>
        protected DevicePageTsc()
        {
            InitializeComponent();
        }

        /// <summary>Initializes a new instance of the <see cref="DevicePageTsc"/> class.</summary>
        /// <param name="device">The inspection device.</param>
        public DevicePageTsc(TscDevice device) : this()
        {
            // The device is assigned after InitializeComponent, so the setter's event wiring and
            // view model hand-off happen once the controls exist.
            Device = device;
        }

        #endregion Construction

        #region Methods

        /// <summary>
        /// Raises the <see cref="M:System.Windows.Forms.Control.Load" /> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.EventArgs" /> that contains the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Service-only features: the IO panel button is enabled and the lift move-up buttons
            // are shown only in service mode.
            btnOpenIOPanel.Enabled = GuiController.Instance.ServiceMode;
            btnLeftLiftMoveUp.Visible = btnRightLiftMoveUp.Visible = GuiController.IsInitialised && GuiController.Instance.ServiceMode;

            // The whole manual control group follows the auto/manual toggle: it is enabled only
            // while the toggle is checked.
            groupManualControl.DataBindings.Add("Enabled", toggleAutoManualMode, nameof(AWinLib.Controls.WinForms.Toggle.Checked), false, DataSourceUpdateMode.OnPropertyChanged);
            // The gripper Y-axis group is usable only while the centering toggle is checked, which
            // means centering is closed. The warning label below is its negation.
            groupGripperYAxis.DataBindings.Add("Enabled", toggleGripperCentering, nameof(AWinLib.Controls.WinForms.Toggle.Checked), false, DataSourceUpdateMode.OnPropertyChanged);
            lblGripperNotCenteredWarning.DataBindings.Add("Visible", toggleGripperCentering, nameof(AWinLib.Controls.WinForms.Toggle.Checked), false, DataSourceUpdateMode.OnPropertyChanged).Format += BindingConverters.NegateBoolConvert;
            // The centering toggle is enabled only while the view model reports no security
            // interruption. The negating converter inverts the bound value.
            toggleGripperCentering.DataBindings.Add("Enabled", ioViewModel, nameof(ioViewModel.SecurityInterrupted), false, DataSourceUpdateMode.OnPropertyChanged).Format += BindingConverters.NegateBoolConvert;

            ledGripperIsOpened.DataBindings.Add("On", ioViewModel, nameof(ioViewModel.IsGripperOpened), false, DataSourceUpdateMode.OnPropertyChanged);
            ledGripperIsClosed.DataBindings.Add("On", ioViewModel, nameof(ioViewModel.IsGripperClosed), false, DataSourceUpdateMode.OnPropertyChanged);
            ledGripperLifted.DataBindings.Add("On", ioViewModel, nameof(ioViewModel.IsGripperLifted), false, DataSourceUpdateMode.OnPropertyChanged);
            ledLeftDoorClosed.DataBindings.Add("On", ioViewModel, nameof(ioViewModel.LeftDoorClosed), false, DataSourceUpdateMode.OnPropertyChanged);
            ledRightDoorClosed.DataBindings.Add("On", ioViewModel, nameof(ioViewModel.RightDoorClosed), false, DataSourceUpdateMode.OnPropertyChanged);
            ledPalletLeftInserted.DataBindings.Add("On", ioViewModel, nameof(ioViewModel.IsLeftPalletInserted), false, DataSourceUpdateMode.OnPropertyChanged);
            ledPalletRightInserted.DataBindings.Add("On", ioViewModel, nameof(ioViewModel.IsRightPalletInserted), false, DataSourceUpdateMode.OnPropertyChanged);
            // OnInverted is bound to the pallet-empty flag, so the stocked LED is lit when the
            // pallet is not empty.
            ledPalletLeftStocked.DataBindings.Add("OnInverted", ioViewModel, nameof(ioViewModel.IsLeftPalletEmpty), false, DataSourceUpdateMode.OnPropertyChanged);
            ledPalletRightStocked.DataBindings.Add("OnInverted", ioViewModel, nameof(ioViewModel.IsRightPalletEmpty), false, DataSourceUpdateMode.OnPropertyChanged);
            ledLiftLeftIsWaitingPos.DataBindings.Add("On", ioViewModel, nameof(ioViewModel.IsLeftAtWaitingPosition), false, DataSourceUpdateMode.OnPropertyChanged);
            ledLiftRightIsWaitingPos.DataBindings.Add("On", ioViewModel, nameof(ioViewModel.IsRightAtWaitingPosition), false, DataSourceUpdateMode.OnPropertyChanged);
            ledLiftLeftIsPickupPos.DataBindings.Add("On", ioViewModel, nameof(ioViewModel.IsLeftAtPickupPosition), false, DataSourceUpdateMode.OnPropertyChanged);
            ledLiftRightIsPickupPos.DataBindings.Add("On", ioViewModel, nameof(ioViewModel.IsRightAtPickupPosition), false, DataSourceUpdateMode.OnPropertyChanged);
            ledLiftLeftAtBottom.DataBindings.Add("On", ioViewModel, nameof(ioViewModel.IsLeftLiftAtBottom), false, DataSourceUpdateMode.OnPropertyChanged);
            ledLiftRightAtBottom.DataBindings.Add("On", ioViewModel, nameof(ioViewModel.IsRightLiftAtBottom), false, DataSourceUpdateMode.OnPropertyChanged);
            ledLiftLeftAtTop.DataBindings.Add("On", ioViewModel, nameof(ioViewModel.IsLeftLiftAtTop), false, DataSourceUpdateMode.OnPropertyChanged);
            ledLiftRightAtTop.DataBindings.Add("On", ioViewModel, nameof(ioViewModel.IsRightLiftAtTop), false, DataSourceUpdateMode.OnPropertyChanged);

            lblDeviceStatus.DataBindings.Add("Text", ioViewModel, $"{nameof(ioViewModel.DeviceStatus)}.{nameof(ioViewModel.DeviceStatus.StatusText)}", false, DataSourceUpdateMode.OnPropertyChanged)
                .Format += (s, ea) =>
                {
                    if (ea.Value is DeviceStatus status)
                        lblDeviceStatus.Visible = lblWarnSign.Visible = status.StatusLevel != DeviceStatus.EStatusLevel.Info;
                };

            // The warning sign is visible only for Warn or Error levels. A null or
            // non-DeviceStatus value formats to false, which hides it.
            var deviceStatusWarnOrErrorVisible = new Binding("Visible", ioViewModel, nameof(ioViewModel.DeviceStatus), false, DataSourceUpdateMode.OnPropertyChanged);
            deviceStatusWarnOrErrorVisible.Format += (o, g) =>
            {
                if (g.Value is DeviceStatus status)
                    g.Value = status.StatusLevel == DeviceStatus.EStatusLevel.Warn || status.StatusLevel == DeviceStatus.EStatusLevel.Error;
                else
                    g.Value = false;
            };
            lblWarnSign.DataBindings.Add(deviceStatusWarnOrErrorVisible);

            // Mono's bindings ignore PropertyChanged: the controls bound to the model read it again on its event.
            IEnumerable<Control> all(Control c) => c.Controls.Cast<Control>().SelectMany(x => all(x).Prepend(x));
            // Recursively collects every binding on this control tree whose source is the view
            // model. The list is a snapshot, so bindings added after this line are not refreshed
            // by the handler below.
            var ioBindings = all(this).SelectMany(c => c.DataBindings.Cast<Binding>()).Where(b => b.DataSource == ioViewModel).ToList();
            // Bindings are reread only while the page is alive, so a late PropertyChanged from the
            // view model does not touch disposed controls.
            ioViewModel.PropertyChanged += (s, ea) => { if (!Disposing && !IsDisposed) ioBindings.ForEach(b => b.ReadValue()); };

            // The property pattern fails for a null device. Manual mode state is read from the
            // device only when both the device and its SPS are connected; otherwise the service
            // group stays disabled.
            if (TscDevice is { IsConnected: true, IsSpsConnected: true })
            {
                InitManualMode();
                groupService.Enabled = true;
            }
            else
            {
                groupService.Enabled = false;
            }

            // Initial sync: enablement and the view model's status are computed once here, and
            // afterwards only on events.
            UpdateManualControls();
            ioViewModel.UpdateStatus();
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.ParentChanged" /> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);

            if (Parent != null)
            {
                // The FormClosing hook goes on whatever form contains the new parent.
                var reportCreateForm = Parent.FindForm();

                if (reportCreateForm != null)
                {
                    // Removing before adding keeps exactly one subscription on that form when the
                    // parent changes more than once.
                    reportCreateForm.FormClosing -= ParentForm_FormClosing;
                    reportCreateForm.FormClosing += ParentForm_FormClosing;
                }
            }
        }

        /// <summary>
        /// Runs while manual mode is active. Yes switches the toggle back to automatic, No closes
        /// with manual mode left as is, and Cancel aborts the close.
        /// </summary>
        private void ParentForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (toggleAutoManualMode.Checked)
                {
                    var result = FormMessageHandler.ShowMessageBox(Strings.ResetToAutomaticModeQ, Strings.ManualModeActive, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                    if (result == DialogResult.Yes)
                        toggleAutoManualMode.Checked = false;
                    else if (result == DialogResult.Cancel)
                        e.Cancel = true;
                }
            }
            catch (Exception ex) { FormMessageHandler.HandleError(ex); }
        }

        /// <summary>
        /// Recomputes which manual buttons are enabled from the device's emergency-stop and gripper
        /// state and from the lift LEDs. A null device disables them all. Failures are only logged
        /// at Debug level, so a refresh error never shows a dialog.
        /// </summary>
        private void UpdateManualControls()
        {
            var tscDevice = TscDevice;

            try
            {
                // Chained assignment: both hold-to-move buttons and both go-to buttons share one
                // flag, true only when a device exists and emergency stop is not pushed.
                var enableGripperMoveButtons = btnGripperMoveLeft.Enabled = btnGripperMoveRight.Enabled = tscDevice != null && !tscDevice.IsEmergencyStopPushed;
                btnGripperGotoLeft.Enabled = btnGripperGotoRight.Enabled = enableGripperMoveButtons;

                btnLeftLiftMoveUp.Enabled = tscDevice != null && !tscDevice.IsEmergencyStopPushed;
                btnRightLiftMoveUp.Enabled = tscDevice != null && !tscDevice.IsEmergencyStopPushed;

                var isGripperClosed = tscDevice?.IsGripperClosed ?? false;
                // Go-to-pickup needs an open gripper, and it is disabled once the lift is already
                // both at pickup position and at bottom. Example: pickup LED on and bottom LED on
                // gives (!true || !true) = false, so the button is disabled; with bottom off it is
                // enabled.
                btnLeftLiftGotoPickupPos.Enabled = tscDevice != null && !tscDevice.IsEmergencyStopPushed && !isGripperClosed && (!ledLiftLeftIsPickupPos.On || !ledLiftLeftAtBottom.On);
                // Go-to-waiting uses the same position condition as pickup but does not depend on
                // the gripper state.
                btnLeftLiftGotoWaitingPos.Enabled = tscDevice != null && !tscDevice.IsEmergencyStopPushed && (!ledLiftLeftIsPickupPos.On || !ledLiftLeftAtBottom.On);
                btnRightLiftGotoPickupPos.Enabled = tscDevice != null && !tscDevice.IsEmergencyStopPushed && !isGripperClosed && (!ledLiftRightIsPickupPos.On || !ledLiftRightAtBottom.On);
                btnRightLiftGotoWaitingPos.Enabled = tscDevice != null && !tscDevice.IsEmergencyStopPushed && (!ledLiftRightIsPickupPos.On || !ledLiftRightAtBottom.On);

                btnLeftLiftMoveDown.Enabled = tscDevice != null && !tscDevice.IsEmergencyStopPushed;
                btnRightLiftMoveDown.Enabled = tscDevice != null && !tscDevice.IsEmergencyStopPushed;
            }
            catch (Exception ex) { Logger.Log(ex, "Failed to update TSC manual controls.", ELogType.Debug); }
        }

        private void btnOpenIOPanel_Click(object sender, EventArgs e)
        {
            try
            {
                var tscDevice = TscDevice;

                if (tscDevice != null)
                {
                    // The IO panel runs on its own STA thread with its own message loop, so it
                    // stays responsive independently of this page's UI thread. The device
                    // reference is captured before the thread starts.
                    System.Threading.Thread t = new System.Threading.Thread(() =>
                    {
                        Application.EnableVisualStyles();
                        Application.SetCompatibleTextRenderingDefault(false);
                        Thread.CurrentThread.SetNameIfEmpty("TSC IO Panel");
                        var form = new TscIOPanel(tscDevice)
                        {
                            ShowIcon = false,
                        };

                        // When the main form is disposed, the panel is closed through Invoke on
                        // the panel's own thread, because the event fires on the main UI thread.
                        EventHandler handler = (s, d) =>
                        {
                            if (!form.IsDisposed)
                            {
                                form.Invoke((Action)form.Close);
                            }
                        };

                        try
                        {
                            GuiController.Instance.MainForm.Disposed += handler;
                            Application.Run(form);
                        }
                        finally
                        {
                            // Unsubscribing in finally runs after Application.Run returns, so a
                            // closed panel leaves no handler on the main form.
                            GuiController.Instance.MainForm.Disposed -= handler;
                        }
                    });

                    t.SetApartmentState(ApartmentState.STA);
                    t.Start();
                }
            }
            catch (Exception ex) { FormMessageHandler.HandleError(ex); }
        }

        private void InitManualMode()
        {
            // Called only after OnLoad has confirmed a connected device, so TscDevice is non-null
            // here.
            toggleAutoManualMode.Checked = TscDevice.GetManualMode();
            // Checked means centering is closed: the toggle is checked unless the device reports
            // it open. A null result also checks it.
            toggleGripperCentering.Checked = TscDevice?.GetGripperCenteringOpen() != true;
            InitGripperOpenState();
        }

        /// <summary>
        /// Aligns the device's open-gripper command with reality. In manual mode the current
        /// command is kept. In automatic mode it is derived from the sensors: closed gives false,
        /// opened gives true, and neither gives false.
        /// </summary>
        private void InitGripperOpenState()
        {
            try
            {
                var tscDevice = TscDevice;

                if (tscDevice != null)
                {
                    bool openGripper;

                    if (tscDevice.GetManualMode())
                    {
                        openGripper = tscDevice.GetOpenGripper();
                    }
                    else
                    {
                        if (tscDevice.IsGripperClosed)
                        {
                            openGripper = false;
                        }
                        else if (tscDevice.IsGripperOpened)
                        {
                            openGripper = true;
                        }
                        else
                        {
                            openGripper = false;
                        }
                    }

                    // Writes only when the derived value differs. Example: in automatic mode with
                    // the opened sensor set and the command false, SetOpenGripper(true) is sent
                    // once.
                    if (openGripper != tscDevice.GetOpenGripper())
                        tscDevice.SetOpenGripper(openGripper);
                }
            }
            catch (Exception ex) { FormMessageHandler.HandleError(ex); }
        }

        private void SetMoveGripperLeft(bool move)
        {
            try
            {
                // The left offset is reset to zero before every jog, so the jog starts without a
                // leftover offset.
                TscDevice?.SetGripperOffsetLeft(0);
                TscDevice?.MoveGripperLeft(move);
            }
            catch (Exception ex) { FormMessageHandler.HandleError(ex); }
        }

        private void SetMoveGripperRight(bool move)
        {
            try
            {
                TscDevice?.SetGripperOffsetRight(0);
                TscDevice?.MoveGripperRight(move);
            }
            catch (Exception ex) { FormMessageHandler.HandleError(ex); }
        }

        /// <summary>Moves the gripper to the middle of the left lift.</summary>
        private async Task GripperGotoLeftLift()
        {
            try
            {
                TscDevice?.SetGripperOffsetLeft(0);
                TscDevice?.MoveGripperLeftMiddleLift(true);

                await Task.Delay(100);

                TscDevice?.MoveGripperLeftMiddleLift(false);
            }
            catch (Exception ex) { FormMessageHandler.HandleError(ex); }
        }

        /// <summary>Moves the gripper to the middle of the right lift.</summary>
        private async Task GripperGotoRightLift()
        {
            try
            {
                TscDevice?.SetGripperOffsetRight(0);
                TscDevice?.MoveGripperRightMiddleLift(true);

                await Task.Delay(100);

                TscDevice?.MoveGripperRightMiddleLift(false);
            }
            catch (Exception ex) { FormMessageHandler.HandleError(ex); }
        }

        /// <summary>
        /// Device events may arrive on any thread. Off the UI thread, the handler re-posts itself
        /// with BeginInvoke and returns, so UpdateManualControls only runs on the UI thread.
        /// </summary>
        private void TscDevice_StatusChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke((Action)(() =>
                {
                    TscDevice_StatusChanged(sender, e);
                }));

                return;
            }

            UpdateManualControls();
        }

        #endregion Methods

        #region Event Handling

        /// <summary>
        /// Compares the toggle with the device's reported mode and acts only when they differ.
        /// Entering manual mode needs an explicit OK; otherwise the toggle is unchecked and the
        /// handler returns.
        /// </summary>
        private async void toggleAutoManualMode_CheckedChanged(object sender, EventArgs e)
        {
            bool isManualMode;

            try
            {
                // A missing device counts as automatic mode.
                isManualMode = TscDevice?.GetManualMode() ?? false;

                if (isManualMode != toggleAutoManualMode.Checked)
                {
                    if (toggleAutoManualMode.Checked && FormMessageHandler.ShowMessageBox(Strings.ManualModeControlWarning, Strings.ManualModeControlWarningTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Information, ButtonTexts.FromOk(Strings.Understood)) != DialogResult.OK)
                    {
                        toggleAutoManualMode.Checked = false;
                        return;
                    }

                    // The mode is written, given 200 ms, and read back on a worker thread, so the
                    // UI thread is not blocked during the wait.
                    await Task.Run(() =>
                    {
                        TscDevice?.SetManualMode(toggleAutoManualMode.Checked);
                        Thread.Sleep(200);
                        isManualMode = TscDevice?.GetManualMode() ?? false;
                    });
                }

                if (isManualMode)
                    Logger.Log("Manual Mode activated by user.", ELogType.Info);
                else
                    Logger.Log("Manual Mode deactivated by user.", ELogType.Info);

                // The toggle is set to what the device reports, not to what was requested, so a
                // switch the device rejects snaps back.
                toggleAutoManualMode.Checked = isManualMode;
            }
            catch (Exception ex) { FormMessageHandler.HandleError(ex); }
            finally
            {
                // In finally, so enablement is refreshed after success, cancel or error.
                UpdateManualControls();
            }
        }

        /// <summary>
        /// Writes the inverse of the toggle as the "centering open" state, then sets the toggle
        /// from the device's read-back, keeping Checked equal to "centering closed".
        /// </summary>
        private void toggleGripperCentering_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                TscDevice?.SetGripperCenteringOpen(!toggleGripperCentering.Checked);

                var gripperCentering = TscDevice?.GetGripperCenteringOpen() != true;
                toggleGripperCentering.Checked = gripperCentering;

                if (gripperCentering)
                    Logger.Log("Gripper centering closed by user.", ELogType.Info);
                else
                    Logger.Log("Gripper centering opened by user.", ELogType.Info);
            }
            catch (Exception ex) { FormMessageHandler.HandleError(ex); }
        }

        /// <summary>
        /// Hold-to-move: MouseDown starts the motion and the matching MouseUp stops it, so the
        /// gripper moves only while the button is held.
        /// </summary>
        private void btnGripperMoveLeft_MouseDown(object sender, MouseEventArgs e)
        {
            SetMoveGripperLeft(true);
            Logger.Log("Gripper moving left by user.", ELogType.Info);
        }

        private void btnGripperMoveLeft_MouseUp(object sender, MouseEventArgs e)
        {
            SetMoveGripperLeft(false);
            Logger.Log("Gripper stopped moving left by user.", ELogType.Info);
        }

        private void btnGripperMoveRight_MouseDown(object sender, MouseEventArgs e)
        {
            SetMoveGripperRight(true);
            Logger.Log("Gripper moving right by user.", ELogType.Info);
        }

        private void btnGripperMoveRight_MouseUp(object sender, MouseEventArgs e)
        {
            SetMoveGripperRight(false);
            Logger.Log("Gripper stopped moving right by user.", ELogType.Info);
        }

        /// <summary>
        /// Needs confirmation first. The button is disabled during the pulse and re-enabled in
        /// finally, which also runs when the dialog is cancelled.
        /// </summary>
        private async void btnGripperGotoLeft_Click(object sender, EventArgs e)
        {
            try
            {
                if (FormMessageHandler.ShowMessageBox(Strings.GripperWillMovedToLeft + Environment.NewLine + Strings.NoteProcessOnlyStoppableByEmergStop, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, ButtonTexts.FromOk(Strings.Understood)) != DialogResult.OK)
                    return;

                Logger.Log("Gripper is moving to left lift by user.", ELogType.Info);

                btnGripperGotoLeft.Enabled = false;

                await GripperGotoLeftLift();
            }
            catch (Exception ex) { FormMessageHandler.HandleError(ex); }
            finally { btnGripperGotoLeft.Enabled = true; }
        }

        private async void btnGripperGotoRight_Click(object sender, EventArgs e)
        {
            try
            {
                if (FormMessageHandler.ShowMessageBox(Strings.GripperWillMovedToRight + Environment.NewLine + Strings.NoteProcessOnlyStoppableByEmergStop, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, ButtonTexts.FromOk(Strings.Understood)) != DialogResult.OK)
                    return;

                Logger.Log("Gripper is moving to right lift by user.", ELogType.Info);

                btnGripperGotoRight.Enabled = false;

                await GripperGotoRightLift();
            }
            catch (Exception ex) { FormMessageHandler.HandleError(ex); }
            finally { btnGripperGotoRight.Enabled = true; }
        }

        /// <summary>
        /// A missing device throws here and is reported through HandleError instead of being
        /// silently ignored.
        /// </summary>
        private void RadioCloseGripper_Click(object sender, EventArgs e)
        {
            try
            {
                var tscDevice = TscDevice ?? throw new Exception("Device is not set");

                Logger.Log("Gripper closes by user.", ELogType.Info);
                tscDevice.SetOpenGripper(false);
            }
            catch (Exception ex) { FormMessageHandler.HandleError(ex); }
        }

        private void RadioOpenGripper_Click(object sender, EventArgs e)
        {
            try
            {
                var tscDevice = TscDevice ?? throw new Exception("Device is not set");

                // Confirmation is requested only when a tire is gripped; with no tire the gripper
                // opens at once.
                if (tscDevice.IsTireGripped && FormMessageHandler.ShowMessageBox(Strings.GrippedTireWillDropped, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, ButtonTexts.FromOk(Strings.Understood)) != DialogResult.OK)
                    return;

                Logger.Log("Gripper opens by user.", ELogType.Info);
                tscDevice.SetOpenGripper(true);
            }
            catch (Exception ex) { FormMessageHandler.HandleError(ex); }
        }

        /// <summary>
        /// Same 100 ms set/reset pulse pattern as the gripper go-to commands, with no confirmation
        /// dialog.
        /// </summary>
        private async void btnLeftLiftGotoPickupPos_Click(object sender, EventArgs e)
        {
            try
            {
                Logger.Log("Left lift moving to pickup pos by user.", ELogType.Info);

                TscDevice?.MoveLeftLiftPickupPosition(true);

                await Task.Delay(100);

                TscDevice?.MoveLeftLiftPickupPosition(false);
            }
            catch (Exception ex) { FormMessageHandler.HandleError(ex); }
        }

        private async void btnLeftLiftGotoWaitingPos_Click(object sender, EventArgs e)
        {
            try
            {
                Logger.Log("Left lift moving to waiting pos by user.", ELogType.Info);

                TscDevice?.MoveLeftLiftWaitingPosition(true);

                await Task.Delay(100);

                TscDevice?.MoveLeftLiftWaitingPosition(false);
            }
            catch (Exception ex) { FormMessageHandler.HandleError(ex); }
        }

        /// <summary>
        /// Hold-to-move for the lift: the down command stays set from MouseDown until MouseUp.
        /// </summary>
        private void btnLeftLiftMoveDown_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                Logger.Log("Left lift moving down by user.", ELogType.Info);
                TscDevice?.MoveLeftLiftDown(true);
            }
            catch (Exception ex) { FormMessageHandler.HandleError(ex); }
        }

        private void btnLeftLiftMoveDown_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                Logger.Log("Left lift stop moving down by user.", ELogType.Info);
                TscDevice?.MoveLeftLiftDown(false);
            }
            catch (Exception ex) { FormMessageHandler.HandleError(ex); }
        }

        private async void btnRightLiftGotoPickupPos_Click(object sender, EventArgs e)
        {
            try
            {
                Logger.Log("Right lift moving to pickup pos by user.", ELogType.Info);

                TscDevice?.MoveRightLiftPickupPosition(true);
                await Task.Delay(100);
                TscDevice?.MoveRightLiftPickupPosition(false);
            }
            catch (Exception ex) { FormMessageHandler.HandleError(ex); }
        }

        private async void btnRightLiftGotoWaitingPos_Click(object sender, EventArgs e)
        {
            try
            {
                Logger.Log("Right lift moving to waiting pos by user.", ELogType.Info);

                TscDevice?.MoveRightLiftWaitingPosition(true);
                await Task.Delay(100);
                TscDevice?.MoveRightLiftWaitingPosition(false);
            }
            catch (Exception ex) { FormMessageHandler.HandleError(ex); }
        }

        private void btnRightLiftMoveDown_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                Logger.Log("Right lift moving down by user.", ELogType.Info);
                TscDevice?.MoveRightLiftDown(true);
            }
            catch (Exception ex) { FormMessageHandler.HandleError(ex); }
        }

        private void btnRightLiftMoveDown_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                Logger.Log("Right lift stop moving down by user.", ELogType.Info);
                TscDevice?.MoveRightLiftDown(false);
            }
            catch (Exception ex) { FormMessageHandler.HandleError(ex); }
        }

        private void btnLeftLiftMoveUp_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                Logger.Log("Left lift moving up by user.", ELogType.Info);
                TscDevice?.MoveLeftLiftUp(true);
            }
            catch (Exception ex) { FormMessageHandler.HandleError(ex); }
        }

        private void btnLeftLiftMoveUp_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                Logger.Log("Left lift stop moving up by user.", ELogType.Info);
                TscDevice?.MoveLeftLiftUp(false);
            }
            catch (Exception ex) { FormMessageHandler.HandleError(ex); }
        }

        private void btnRightLiftMoveUp_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                Logger.Log("Right lift moving up by user.", ELogType.Info);
                TscDevice?.MoveRightLiftUp(true);
            }
            catch (Exception ex) { FormMessageHandler.HandleError(ex); }
        }

        private void btnRightLiftMoveUp_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                Logger.Log("Right lift stop moving up by user.", ELogType.Info);
                TscDevice?.MoveRightLiftUp(false);
            }
            catch (Exception ex) { FormMessageHandler.HandleError(ex); }
        }

        /// <summary>
        /// UpdateManualControls reads the bottom and pickup LEDs, so each change of these four LEDs
        /// recomputes the go-to button enablement.
        /// </summary>
        private void ledLiftLeftAtBottom_OnChanged(object sender, EventArgs e)
        {
            UpdateManualControls();
        }

        private void ledLiftRightAtBottom_OnChanged(object sender, EventArgs e)
        {
            UpdateManualControls();
        }

        private void ledLiftLeftIsPickupPos_OnChanged(object sender, EventArgs e)
        {
            UpdateManualControls();
        }

        private void ledLiftRightIsPickupPos_OnChanged(object sender, EventArgs e)
        {
            UpdateManualControls();
        }

        #endregion Event Handling

        /// <summary>
        /// The device handler is removed before disposal, so later device events do not reach a
        /// disposed page. The view model is disposed whatever the disposing flag.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (TscDevice != null)
                TscDevice.StatusChanged -= TscDevice_StatusChanged;

            ioViewModel.Dispose();

            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        #region Designer Code

        private IContainer components;
        private GroupBox groupService;
        private Button btnOpenIOPanel;
        private GroupBox groupLiftLeft;
        private Forms.TouchButton btnLeftLiftMoveDown;
        private Forms.TouchButton btnLeftLiftGotoPickupPos;
        private Forms.TouchButton btnLeftLiftGotoWaitingPos;
        private GroupBox groupLiftRight;
        private Forms.TouchButton btnRightLiftMoveDown;
        private Forms.TouchButton btnRightLiftGotoWaitingPos;
        private Forms.TouchButton btnRightLiftGotoPickupPos;
        private GroupBox groupManualControl;
        private Forms.TouchButton btnGripperMoveLeft;
        private Forms.TouchButton btnGripperMoveRight;
        private Forms.TouchButton btnGripperGotoRight;
        private Forms.TouchButton btnGripperGotoLeft;
        private Button radioOpenGripper;
        private Button radioCloseGripper;
        private System.Windows.Forms.GroupBox groupGripperYAxis;
        private FlowLayoutPanel flowLayoutPanel2;
        private TableLayoutPanel tableLayoutPanel1;
        private FlowLayoutPanel flowLayoutPanel3;
        /// <summary>
        /// Checked mirrors the device's manual mode after each change, and through a binding it
        /// gates groupManualControl.
        /// </summary>
        private Forms.TsToggle toggleAutoManualMode;
        private FlowLayoutPanel flowLayoutPanel4;
        private FlowLayoutPanel flowLayoutPanel5;
        private TableLayoutPanel tableLayoutPanel2;
        private TableLayoutPanel tableLayoutPanel3;
        /// <summary>
        /// Checked means gripper centering is closed. Through bindings it gates groupGripperYAxis
        /// and hides the not-centered warning.
        /// </summary>
        private Forms.TsToggle toggleGripperCentering;
        private Label lblGripperNotCenteredWarning;
        private FlowLayoutPanel panelWarning;
        private Label lblWarnSign;
        private Label lblDeviceStatus;
        private Forms.LedControl ledLiftLeftIsPickupPos;
        private Forms.LedControl ledControl3;
        private Forms.LedControl ledGripperIsOpened;
        private Forms.LedControl ledGripperIsClosed;
        private Forms.LedControl ledLeftDoorClosed;
        private Forms.LedControl ledPalletLeftInserted;
        private Forms.LedControl ledPalletLeftStocked;
        private Forms.LedControl ledLiftLeftIsWaitingPos;
        private Forms.LedControl ledPalletRightInserted;
        private Forms.LedControl ledPalletRightStocked;
        private Forms.LedControl ledLiftRightIsWaitingPos;
        private Forms.LedControl ledLiftRightIsPickupPos;
        private Forms.LedControl ledRightDoorClosed;
        private Forms.LedControl ledLiftLeftAtBottom;
        private Forms.LedControl ledLiftRightAtBottom;
        private Forms.LedControl ledLiftLeftAtTop;
        private Forms.LedControl ledLiftRightAtTop;
        private Label lblMachineStatus;
        private Forms.LedControl ledGripperLifted;
        private Panel panel1;
        private Forms.TouchButton btnLeftLiftMoveUp;
        private Forms.TouchButton btnRightLiftMoveUp;
        private Label label2;
        private Label label3;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Tirescan.Gui.DevicePageTsc));
            groupService = new System.Windows.Forms.GroupBox();
            panelWarning = new System.Windows.Forms.FlowLayoutPanel();
            lblMachineStatus = new System.Windows.Forms.Label();
            lblDeviceStatus = new System.Windows.Forms.Label();
            lblWarnSign = new System.Windows.Forms.Label();
            panel1 = new System.Windows.Forms.Panel();
            groupManualControl = new System.Windows.Forms.GroupBox();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            ledGripperLifted = new Forms.LedControl();
            ledRightDoorClosed = new Forms.LedControl();
            toggleGripperCentering = new Forms.TsToggle();
            ledLeftDoorClosed = new Forms.LedControl();
            flowLayoutPanel5 = new System.Windows.Forms.FlowLayoutPanel();
            ledGripperIsOpened = new Forms.LedControl();
            radioOpenGripper = new System.Windows.Forms.Button();
            flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            radioCloseGripper = new System.Windows.Forms.Button();
            ledGripperIsClosed = new Forms.LedControl();
            groupLiftLeft = new System.Windows.Forms.GroupBox();
            tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            btnLeftLiftMoveUp = new Forms.TouchButton();
            ledLiftLeftIsWaitingPos = new Forms.LedControl();
            btnLeftLiftGotoWaitingPos = new Forms.TouchButton();
            ledLiftLeftIsPickupPos = new Forms.LedControl();
            btnLeftLiftGotoPickupPos = new Forms.TouchButton();
            ledPalletLeftStocked = new Forms.LedControl();
            ledLiftLeftAtBottom = new Forms.LedControl();
            ledPalletLeftInserted = new Forms.LedControl();
            btnLeftLiftMoveDown = new Forms.TouchButton();
            ledLiftLeftAtTop = new Forms.LedControl();
            label2 = new System.Windows.Forms.Label();
            groupLiftRight = new System.Windows.Forms.GroupBox();
            tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            label3 = new System.Windows.Forms.Label();
            btnRightLiftMoveUp = new Forms.TouchButton();
            ledLiftRightIsPickupPos = new Forms.LedControl();
            btnRightLiftGotoPickupPos = new Forms.TouchButton();
            ledLiftRightIsWaitingPos = new Forms.LedControl();
            btnRightLiftGotoWaitingPos = new Forms.TouchButton();
            ledPalletRightStocked = new Forms.LedControl();
            ledLiftRightAtBottom = new Forms.LedControl();
            ledPalletRightInserted = new Forms.LedControl();
            btnRightLiftMoveDown = new Forms.TouchButton();
            ledLiftRightAtTop = new Forms.LedControl();
            groupGripperYAxis = new System.Windows.Forms.GroupBox();
            lblGripperNotCenteredWarning = new System.Windows.Forms.Label();
            flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            btnGripperMoveLeft = new Forms.TouchButton();
            btnGripperGotoLeft = new Forms.TouchButton();
            btnGripperGotoRight = new Forms.TouchButton();
            btnGripperMoveRight = new Forms.TouchButton();
            flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            toggleAutoManualMode = new Forms.TsToggle();
            btnOpenIOPanel = new System.Windows.Forms.Button();
            groupService.SuspendLayout();
            panelWarning.SuspendLayout();
            panel1.SuspendLayout();
            groupManualControl.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            flowLayoutPanel5.SuspendLayout();
            flowLayoutPanel4.SuspendLayout();
            groupLiftLeft.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            groupLiftRight.SuspendLayout();
            tableLayoutPanel3.SuspendLayout();
            groupGripperYAxis.SuspendLayout();
            flowLayoutPanel2.SuspendLayout();
            flowLayoutPanel3.SuspendLayout();
            SuspendLayout();
            // 
            // groupDeviceInformation
            // 
            resources.ApplyResources(groupDeviceInformation, "groupDeviceInformation");
            // 
            // groupService
            // 
            resources.ApplyResources(groupService, "groupService");
            groupService.Controls.Add(panelWarning);
            groupService.Controls.Add(panel1);
            groupService.Controls.Add(flowLayoutPanel3);
            groupService.Name = "groupService";
            groupService.TabStop = false;
            // 
            // panelWarning
            // 
            resources.ApplyResources(panelWarning, "panelWarning");
            panelWarning.Controls.Add(lblMachineStatus);
            panelWarning.Controls.Add(lblDeviceStatus);
            panelWarning.Controls.Add(lblWarnSign);
            panelWarning.Name = "panelWarning";
            // 
            // lblMachineStatus
            // 
            resources.ApplyResources(lblMachineStatus, "lblMachineStatus");
            lblMachineStatus.Name = "lblMachineStatus";
            // 
            // lblDeviceStatus
            // 
            resources.ApplyResources(lblDeviceStatus, "lblDeviceStatus");
            lblDeviceStatus.Name = "lblDeviceStatus";
            // 
            // lblWarnSign
            // 
            resources.ApplyResources(lblWarnSign, "lblWarnSign");
            lblWarnSign.ForeColor = Color.FromArgb(0xff, 0xb4, 0x0);
            lblWarnSign.Name = "lblWarnSign";
            // 
            // panel1
            // 
            resources.ApplyResources(panel1, "panel1");
            panel1.Controls.Add(groupManualControl);
            panel1.Name = "panel1";
            // 
            // groupManualControl
            // 
            resources.ApplyResources(groupManualControl, "groupManualControl");
            groupManualControl.Controls.Add(tableLayoutPanel1);
            groupManualControl.Name = "groupManualControl";
            groupManualControl.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(ledGripperLifted, 0, 3);
            tableLayoutPanel1.Controls.Add(ledRightDoorClosed, 1, 7);
            tableLayoutPanel1.Controls.Add(toggleGripperCentering, 1, 1);
            tableLayoutPanel1.Controls.Add(ledLeftDoorClosed, 0, 7);
            tableLayoutPanel1.Controls.Add(flowLayoutPanel5, 0, 2);
            tableLayoutPanel1.Controls.Add(flowLayoutPanel4, 1, 2);
            tableLayoutPanel1.Controls.Add(groupLiftLeft, 0, 6);
            tableLayoutPanel1.Controls.Add(groupLiftRight, 1, 6);
            tableLayoutPanel1.Controls.Add(groupGripperYAxis, 0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // ledGripperLifted
            // 
            resources.ApplyResources(ledGripperLifted, "ledGripperLifted");
            ledGripperLifted.ColorOff = Color.FromArgb(0x53, 0x9d, 0x15);
            ledGripperLifted.ColorOn = Color.FromArgb(0xd9, 0x26, 0x26);
            tableLayoutPanel1.SetColumnSpan(ledGripperLifted, 2);
            ledGripperLifted.Name = "ledGripperLifted";
            // 
            // ledRightDoorClosed
            // 
            resources.ApplyResources(ledRightDoorClosed, "ledRightDoorClosed");
            ledRightDoorClosed.Name = "ledRightDoorClosed";
            // 
            // toggleGripperCentering
            // 
            resources.ApplyResources(toggleGripperCentering, "toggleGripperCentering");
            toggleGripperCentering.CheckedBackColor = Color.FromArgb(0x53, 0x9d, 0x15);
            tableLayoutPanel1.SetColumnSpan(toggleGripperCentering, 2);
            toggleGripperCentering.IntermediateBackColor = Color.FromArgb(0xa9, 0xa9, 0xa9);
            toggleGripperCentering.Name = "toggleGripperCentering";
            toggleGripperCentering.UncheckedBackColor = Color.FromArgb(0xff, 0xff, 0xff);
            toggleGripperCentering.UseVisualStyleBackColor = true;
            toggleGripperCentering.CheckedChanged += toggleGripperCentering_CheckedChanged;
            // 
            // ledLeftDoorClosed
            // 
            resources.ApplyResources(ledLeftDoorClosed, "ledLeftDoorClosed");
            ledLeftDoorClosed.Name = "ledLeftDoorClosed";
            // 
            // flowLayoutPanel5
            // 
            resources.ApplyResources(flowLayoutPanel5, "flowLayoutPanel5");
            flowLayoutPanel5.Controls.Add(ledGripperIsOpened);
            flowLayoutPanel5.Controls.Add(radioOpenGripper);
            flowLayoutPanel5.Name = "flowLayoutPanel5";
            // 
            // ledGripperIsOpened
            // 
            resources.ApplyResources(ledGripperIsOpened, "ledGripperIsOpened");
            ledGripperIsOpened.ColorOff = Color.Gray;
            ledGripperIsOpened.Name = "ledGripperIsOpened";
            // 
            // radioOpenGripper
            // 
            resources.ApplyResources(radioOpenGripper, "radioOpenGripper");
            radioOpenGripper.Name = "radioOpenGripper";
            radioOpenGripper.UseVisualStyleBackColor = true;
            radioOpenGripper.Click += RadioOpenGripper_Click;
            // 
            // flowLayoutPanel4
            // 
            resources.ApplyResources(flowLayoutPanel4, "flowLayoutPanel4");
            flowLayoutPanel4.Controls.Add(radioCloseGripper);
            flowLayoutPanel4.Controls.Add(ledGripperIsClosed);
            flowLayoutPanel4.Name = "flowLayoutPanel4";
            // 
            // radioCloseGripper
            // 
            resources.ApplyResources(radioCloseGripper, "radioCloseGripper");
            radioCloseGripper.Name = "radioCloseGripper";
            radioCloseGripper.UseVisualStyleBackColor = true;
            radioCloseGripper.Click += RadioCloseGripper_Click;
            // 
            // ledGripperIsClosed
            // 
            resources.ApplyResources(ledGripperIsClosed, "ledGripperIsClosed");
            ledGripperIsClosed.ColorOff = Color.Gray;
            ledGripperIsClosed.Name = "ledGripperIsClosed";
            // 
            // groupLiftLeft
            // 
            resources.ApplyResources(groupLiftLeft, "groupLiftLeft");
            groupLiftLeft.Controls.Add(tableLayoutPanel2);
            groupLiftLeft.Name = "groupLiftLeft";
            groupLiftLeft.TabStop = false;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(tableLayoutPanel2, "tableLayoutPanel2");
            tableLayoutPanel2.Controls.Add(btnLeftLiftMoveUp, 1, 1);
            tableLayoutPanel2.Controls.Add(ledLiftLeftIsWaitingPos, 0, 3);
            tableLayoutPanel2.Controls.Add(btnLeftLiftGotoWaitingPos, 1, 3);
            tableLayoutPanel2.Controls.Add(ledLiftLeftIsPickupPos, 0, 2);
            tableLayoutPanel2.Controls.Add(btnLeftLiftGotoPickupPos, 1, 2);
            tableLayoutPanel2.Controls.Add(ledPalletLeftStocked, 0, 4);
            tableLayoutPanel2.Controls.Add(ledLiftLeftAtBottom, 0, 6);
            tableLayoutPanel2.Controls.Add(ledPalletLeftInserted, 0, 5);
            tableLayoutPanel2.Controls.Add(btnLeftLiftMoveDown, 1, 6);
            tableLayoutPanel2.Controls.Add(ledLiftLeftAtTop, 0, 1);
            tableLayoutPanel2.Controls.Add(label2, 1, 0);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // btnLeftLiftMoveUp
            // 
            resources.ApplyResources(btnLeftLiftMoveUp, "btnLeftLiftMoveUp");
            btnLeftLiftMoveUp.Name = "btnLeftLiftMoveUp";
            btnLeftLiftMoveUp.UseVisualStyleBackColor = true;
            btnLeftLiftMoveUp.MouseDown += btnLeftLiftMoveUp_MouseDown;
            btnLeftLiftMoveUp.MouseUp += btnLeftLiftMoveUp_MouseUp;
            // 
            // ledLiftLeftIsWaitingPos
            // 
            resources.ApplyResources(ledLiftLeftIsWaitingPos, "ledLiftLeftIsWaitingPos");
            ledLiftLeftIsWaitingPos.ColorOff = Color.Gray;
            ledLiftLeftIsWaitingPos.Name = "ledLiftLeftIsWaitingPos";
            // 
            // btnLeftLiftGotoWaitingPos
            // 
            resources.ApplyResources(btnLeftLiftGotoWaitingPos, "btnLeftLiftGotoWaitingPos");
            btnLeftLiftGotoWaitingPos.Name = "btnLeftLiftGotoWaitingPos";
            btnLeftLiftGotoWaitingPos.UseVisualStyleBackColor = true;
            btnLeftLiftGotoWaitingPos.Click += btnLeftLiftGotoWaitingPos_Click;
            // 
            // ledLiftLeftIsPickupPos
            // 
            resources.ApplyResources(ledLiftLeftIsPickupPos, "ledLiftLeftIsPickupPos");
            ledLiftLeftIsPickupPos.ColorOff = Color.Gray;
            ledLiftLeftIsPickupPos.Name = "ledLiftLeftIsPickupPos";
            ledLiftLeftIsPickupPos.OnChanged += ledLiftLeftIsPickupPos_OnChanged;
            // 
            // btnLeftLiftGotoPickupPos
            // 
            resources.ApplyResources(btnLeftLiftGotoPickupPos, "btnLeftLiftGotoPickupPos");
            btnLeftLiftGotoPickupPos.Name = "btnLeftLiftGotoPickupPos";
            btnLeftLiftGotoPickupPos.UseVisualStyleBackColor = true;
            btnLeftLiftGotoPickupPos.Click += btnLeftLiftGotoPickupPos_Click;
            // 
            // ledPalletLeftStocked
            // 
            resources.ApplyResources(ledPalletLeftStocked, "ledPalletLeftStocked");
            ledPalletLeftStocked.ColorOff = Color.Gray;
            ledPalletLeftStocked.Name = "ledPalletLeftStocked";
            // 
            // ledLiftLeftAtBottom
            // 
            resources.ApplyResources(ledLiftLeftAtBottom, "ledLiftLeftAtBottom");
            ledLiftLeftAtBottom.ColorOff = Color.Gray;
            ledLiftLeftAtBottom.Name = "ledLiftLeftAtBottom";
            ledLiftLeftAtBottom.OnChanged += ledLiftLeftAtBottom_OnChanged;
            // 
            // ledPalletLeftInserted
            // 
            resources.ApplyResources(ledPalletLeftInserted, "ledPalletLeftInserted");
            ledPalletLeftInserted.Name = "ledPalletLeftInserted";
            // 
            // btnLeftLiftMoveDown
            // 
            resources.ApplyResources(btnLeftLiftMoveDown, "btnLeftLiftMoveDown");
            btnLeftLiftMoveDown.Name = "btnLeftLiftMoveDown";
            btnLeftLiftMoveDown.UseVisualStyleBackColor = true;
            btnLeftLiftMoveDown.MouseDown += btnLeftLiftMoveDown_MouseDown;
            btnLeftLiftMoveDown.MouseUp += btnLeftLiftMoveDown_MouseUp;
            // 
            // ledLiftLeftAtTop
            // 
            resources.ApplyResources(ledLiftLeftAtTop, "ledLiftLeftAtTop");
            ledLiftLeftAtTop.ColorOff = Color.FromArgb(0x53, 0x9d, 0x15);
            ledLiftLeftAtTop.ColorOn = Color.FromArgb(0xd9, 0x26, 0x26);
            ledLiftLeftAtTop.Name = "ledLiftLeftAtTop";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.ForeColor = Color.Gray;
            label2.Name = "label2";
            // 
            // groupLiftRight
            // 
            resources.ApplyResources(groupLiftRight, "groupLiftRight");
            groupLiftRight.Controls.Add(tableLayoutPanel3);
            groupLiftRight.Name = "groupLiftRight";
            groupLiftRight.TabStop = false;
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(tableLayoutPanel3, "tableLayoutPanel3");
            tableLayoutPanel3.Controls.Add(label3, 1, 0);
            tableLayoutPanel3.Controls.Add(btnRightLiftMoveUp, 1, 1);
            tableLayoutPanel3.Controls.Add(ledLiftRightIsPickupPos, 0, 2);
            tableLayoutPanel3.Controls.Add(btnRightLiftGotoPickupPos, 1, 2);
            tableLayoutPanel3.Controls.Add(ledLiftRightIsWaitingPos, 0, 3);
            tableLayoutPanel3.Controls.Add(btnRightLiftGotoWaitingPos, 1, 3);
            tableLayoutPanel3.Controls.Add(ledPalletRightStocked, 0, 4);
            tableLayoutPanel3.Controls.Add(ledLiftRightAtBottom, 0, 6);
            tableLayoutPanel3.Controls.Add(ledPalletRightInserted, 0, 5);
            tableLayoutPanel3.Controls.Add(btnRightLiftMoveDown, 1, 6);
            tableLayoutPanel3.Controls.Add(ledLiftRightAtTop, 0, 1);
            tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.ForeColor = Color.Gray;
            label3.Name = "label3";
            // 
            // btnRightLiftMoveUp
            // 
            resources.ApplyResources(btnRightLiftMoveUp, "btnRightLiftMoveUp");
            btnRightLiftMoveUp.Name = "btnRightLiftMoveUp";
            btnRightLiftMoveUp.UseVisualStyleBackColor = true;
            btnRightLiftMoveUp.MouseDown += btnRightLiftMoveUp_MouseDown;
            btnRightLiftMoveUp.MouseUp += btnRightLiftMoveUp_MouseUp;
            // 
            // ledLiftRightIsPickupPos
            // 
            resources.ApplyResources(ledLiftRightIsPickupPos, "ledLiftRightIsPickupPos");
            ledLiftRightIsPickupPos.ColorOff = Color.Gray;
            ledLiftRightIsPickupPos.Name = "ledLiftRightIsPickupPos";
            ledLiftRightIsPickupPos.OnChanged += ledLiftRightIsPickupPos_OnChanged;
            // 
            // btnRightLiftGotoPickupPos
            // 
            resources.ApplyResources(btnRightLiftGotoPickupPos, "btnRightLiftGotoPickupPos");
            btnRightLiftGotoPickupPos.Name = "btnRightLiftGotoPickupPos";
            btnRightLiftGotoPickupPos.UseVisualStyleBackColor = true;
            btnRightLiftGotoPickupPos.Click += btnRightLiftGotoPickupPos_Click;
            // 
            // ledLiftRightIsWaitingPos
            // 
            resources.ApplyResources(ledLiftRightIsWaitingPos, "ledLiftRightIsWaitingPos");
            ledLiftRightIsWaitingPos.ColorOff = Color.Gray;
            ledLiftRightIsWaitingPos.Name = "ledLiftRightIsWaitingPos";
            // 
            // btnRightLiftGotoWaitingPos
            // 
            resources.ApplyResources(btnRightLiftGotoWaitingPos, "btnRightLiftGotoWaitingPos");
            btnRightLiftGotoWaitingPos.Name = "btnRightLiftGotoWaitingPos";
            btnRightLiftGotoWaitingPos.UseVisualStyleBackColor = true;
            btnRightLiftGotoWaitingPos.Click += btnRightLiftGotoWaitingPos_Click;
            // 
            // ledPalletRightStocked
            // 
            resources.ApplyResources(ledPalletRightStocked, "ledPalletRightStocked");
            ledPalletRightStocked.ColorOff = Color.Gray;
            ledPalletRightStocked.Name = "ledPalletRightStocked";
            // 
            // ledLiftRightAtBottom
            // 
            resources.ApplyResources(ledLiftRightAtBottom, "ledLiftRightAtBottom");
            ledLiftRightAtBottom.ColorOff = Color.Gray;
            ledLiftRightAtBottom.Name = "ledLiftRightAtBottom";
            ledLiftRightAtBottom.OnChanged += ledLiftRightAtBottom_OnChanged;
            // 
            // ledPalletRightInserted
            // 
            resources.ApplyResources(ledPalletRightInserted, "ledPalletRightInserted");
            ledPalletRightInserted.Name = "ledPalletRightInserted";
            // 
            // btnRightLiftMoveDown
            // 
            resources.ApplyResources(btnRightLiftMoveDown, "btnRightLiftMoveDown");
            btnRightLiftMoveDown.Name = "btnRightLiftMoveDown";
            btnRightLiftMoveDown.UseVisualStyleBackColor = true;
            btnRightLiftMoveDown.MouseDown += btnRightLiftMoveDown_MouseDown;
            btnRightLiftMoveDown.MouseUp += btnRightLiftMoveDown_MouseUp;
            // 
            // ledLiftRightAtTop
            // 
            resources.ApplyResources(ledLiftRightAtTop, "ledLiftRightAtTop");
            ledLiftRightAtTop.ColorOff = Color.FromArgb(0x53, 0x9d, 0x15);
            ledLiftRightAtTop.ColorOn = Color.FromArgb(0xd9, 0x26, 0x26);
            ledLiftRightAtTop.Name = "ledLiftRightAtTop";
            // 
            // groupGripperYAxis
            // 
            resources.ApplyResources(groupGripperYAxis, "groupGripperYAxis");
            tableLayoutPanel1.SetColumnSpan(groupGripperYAxis, 2);
            groupGripperYAxis.Controls.Add(lblGripperNotCenteredWarning);
            groupGripperYAxis.Controls.Add(flowLayoutPanel2);
            groupGripperYAxis.Name = "groupGripperYAxis";
            groupGripperYAxis.TabStop = false;
            // 
            // lblGripperNotCenteredWarning
            // 
            resources.ApplyResources(lblGripperNotCenteredWarning, "lblGripperNotCenteredWarning");
            lblGripperNotCenteredWarning.ForeColor = Color.Red;
            lblGripperNotCenteredWarning.Name = "lblGripperNotCenteredWarning";
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(flowLayoutPanel2, "flowLayoutPanel2");
            flowLayoutPanel2.Controls.Add(btnGripperMoveLeft);
            flowLayoutPanel2.Controls.Add(btnGripperGotoLeft);
            flowLayoutPanel2.Controls.Add(btnGripperGotoRight);
            flowLayoutPanel2.Controls.Add(btnGripperMoveRight);
            flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // btnGripperMoveLeft
            // 
            resources.ApplyResources(btnGripperMoveLeft, "btnGripperMoveLeft");
            btnGripperMoveLeft.Name = "btnGripperMoveLeft";
            btnGripperMoveLeft.UseVisualStyleBackColor = true;
            btnGripperMoveLeft.MouseDown += btnGripperMoveLeft_MouseDown;
            btnGripperMoveLeft.MouseUp += btnGripperMoveLeft_MouseUp;
            // 
            // btnGripperGotoLeft
            // 
            resources.ApplyResources(btnGripperGotoLeft, "btnGripperGotoLeft");
            btnGripperGotoLeft.Name = "btnGripperGotoLeft";
            btnGripperGotoLeft.UseVisualStyleBackColor = true;
            btnGripperGotoLeft.Click += btnGripperGotoLeft_Click;
            // 
            // btnGripperGotoRight
            // 
            resources.ApplyResources(btnGripperGotoRight, "btnGripperGotoRight");
            btnGripperGotoRight.Name = "btnGripperGotoRight";
            btnGripperGotoRight.UseVisualStyleBackColor = true;
            btnGripperGotoRight.Click += btnGripperGotoRight_Click;
            // 
            // btnGripperMoveRight
            // 
            resources.ApplyResources(btnGripperMoveRight, "btnGripperMoveRight");
            btnGripperMoveRight.Name = "btnGripperMoveRight";
            btnGripperMoveRight.UseVisualStyleBackColor = true;
            btnGripperMoveRight.MouseDown += btnGripperMoveRight_MouseDown;
            btnGripperMoveRight.MouseUp += btnGripperMoveRight_MouseUp;
            // 
            // flowLayoutPanel3
            // 
            resources.ApplyResources(flowLayoutPanel3, "flowLayoutPanel3");
            flowLayoutPanel3.Controls.Add(toggleAutoManualMode);
            flowLayoutPanel3.Controls.Add(btnOpenIOPanel);
            flowLayoutPanel3.Name = "flowLayoutPanel3";
            // 
            // toggleAutoManualMode
            // 
            toggleAutoManualMode.CheckedBackColor = Color.FromArgb(0xdb, 0xc1, 0x31);
            resources.ApplyResources(toggleAutoManualMode, "toggleAutoManualMode");
            toggleAutoManualMode.IntermediateBackColor = Color.FromArgb(0xa9, 0xa9, 0xa9);
            toggleAutoManualMode.Name = "toggleAutoManualMode";
            toggleAutoManualMode.UncheckedBackColor = Color.FromArgb(0xff, 0xff, 0xff);
            toggleAutoManualMode.UseVisualStyleBackColor = true;
            toggleAutoManualMode.CheckedChanged += toggleAutoManualMode_CheckedChanged;
            // 
            // btnOpenIOPanel
            // 
            resources.ApplyResources(btnOpenIOPanel, "btnOpenIOPanel");
            btnOpenIOPanel.Name = "btnOpenIOPanel";
            btnOpenIOPanel.UseVisualStyleBackColor = true;
            btnOpenIOPanel.Click += btnOpenIOPanel_Click;
            // 
            // DevicePageTsc
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(groupService);
            Name = "DevicePageTsc";
            Controls.SetChildIndex(groupDeviceInformation, 0);
            Controls.SetChildIndex(groupService, 0);
            groupService.ResumeLayout(false);
            groupService.PerformLayout();
            panelWarning.ResumeLayout(false);
            panelWarning.PerformLayout();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            groupManualControl.ResumeLayout(false);
            groupManualControl.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            flowLayoutPanel5.ResumeLayout(false);
            flowLayoutPanel5.PerformLayout();
            flowLayoutPanel4.ResumeLayout(false);
            flowLayoutPanel4.PerformLayout();
            groupLiftLeft.ResumeLayout(false);
            groupLiftLeft.PerformLayout();
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel2.PerformLayout();
            groupLiftRight.ResumeLayout(false);
            groupLiftRight.PerformLayout();
            tableLayoutPanel3.ResumeLayout(false);
            tableLayoutPanel3.PerformLayout();
            groupGripperYAxis.ResumeLayout(false);
            groupGripperYAxis.PerformLayout();
            flowLayoutPanel2.ResumeLayout(false);
            flowLayoutPanel2.PerformLayout();
            flowLayoutPanel3.ResumeLayout(false);
            flowLayoutPanel3.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Designer Code
    }
}
