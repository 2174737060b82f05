/*
 * Runs a device page for a BSM device: it shows how the device is connected, whether the motor is
 * referenced, the home, end and current positions and the speed settings, and it passes button and
 * field events on to the device's motor, sensor and service calls. Two flags, MotorReferenced and
 * IsMotorMoving, feed UpdateMotorControls, which enables or disables the drive and service panels
 * whenever either flag changes. Most motor handlers set IsMotorMoving to true before awaiting a
 * drive and back to false in finally. SetIsReferenced ties the reference state to a one-second
 * timer that polls the position on a worker thread and stops itself once the device is gone or
 * unreferenced. Dispose stops a running motor test and waits for it before releasing components.
 */
using LANNELIO;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Tirescan.Gui
{
    public partial class DevicePageBsm : ConnectableDevicePage
    {
        /// <summary>
        /// Set to true on a worker thread only while a press-and-hold drive (GotoEndpos or
        /// GotoHomepos) is running. OnDrive_MouseUp sends StopDriving only while it is true, so
        /// releasing a button with no hold drive running sends nothing.
        /// </summary>
        private bool relDriveActive = false;
        /// <summary>
        /// Mirrors the service check box. While it is true, each drive and set-position handler
        /// sets Device.IngoreLimits to true for the length of its own call and back to false in
        /// finally.
        /// </summary>
        protected bool ignoreLimits = false;
        /// <summary>
        /// The setter calls UpdateMotorControls only when the value really changes, so setting the
        /// same value again repaints nothing.
        /// </summary>
        private bool MotorReferenced
        {
            get => _motorReferenced;
            set
            {
                if (value != MotorReferenced)
                {
                    _motorReferenced = value;
                    UpdateMotorControls();
                }
            }
        }
        /// <summary>
        /// Starts as true, so the first SetIsReferenced(false) counts as a change and locks the
        /// drive panel.
        /// </summary>
        private bool _motorReferenced = true;

        /// <summary>
        /// Holds the running back-and-forth loop from btnMotorTest_Click and is null when no test
        /// runs; Dispose uses that null check to decide whether to stop and wait.
        /// </summary>
        private Task motorTestTask;
        /// <summary>
        /// Written on the UI thread by StopMovings and read by the test loop on a worker thread;
        /// the loop checks it only before each leg.
        /// </summary>
        private bool stopMotorTestTask;

        private bool _isMotorMoving;
        /// <summary>
        /// Uses the same change-only setter as MotorReferenced. Handlers set it to true before
        /// awaiting a drive and false in finally, so the panels stay locked exactly as long as the
        /// await lasts.
        /// </summary>
        protected bool IsMotorMoving
        {
            get => _isMotorMoving;
            set
            {
                if (value != IsMotorMoving)
                {
                    _isMotorMoving = value;
                    UpdateMotorControls();
                }
            }
        }

        /// <summary>
        /// Builds the controls, hooks the base page's measurement counter box, and then moves the
        /// items of the designer's own strip onto the base page's toolStrip. The items are copied
        /// into a list first because a ToolStripItemCollection can't be changed while it is being
        /// enumerated, and adding an item to another strip changes its owner.
        /// </summary>
        protected DevicePageBsm()
        {
            this.InitializeComponent();
            this.numMeasureCounter.Validated += this.numMeasureCounter_Validated;

            var list = new System.Collections.Generic.List<ToolStripItem>();
            foreach(ToolStripItem item in this.toolStripReplace.Items)
            {
                list.Add(item);
            }
            // Mono keeps the items in their old strip too, and its Dispose would dispose them.
            this.toolStripReplace.Items.Clear();
            this.toolStrip.Items.AddRange(list.ToArray());
            // The strip is disposed only after it has been emptied, so the moved buttons live on
            // in the base toolStrip.
            this.toolStripReplace.Dispose();
        }

        /// <summary>
        /// Chains to the protected constructor so that the controls exist before the Device setter
        /// writes lblConnectionType; a null device throws here instead of failing later in a
        /// handler.
        /// </summary>
        public DevicePageBsm(LANNELIO.Devices.BaseBsmDevice device) : this()
        {
            this.Device = device ?? throw new ArgumentNullException(nameof(device));
        }

        /// <summary>
        /// Hides the base Device with the BSM type. The getter casts the stored device, so a stored
        /// device of another type throws InvalidCastException. The setter stores the device in the
        /// base first and only then fills the connection label.
        /// </summary>
        public new LANNELIO.Devices.BaseBsmDevice Device
        {
            get => (LANNELIO.Devices.BaseBsmDevice)base.Device;
            protected set
            {
                base.Device = value;

                if (value != null)
                {
                    // Ethernet shows fixed text. Wireless shows the adapter name from WifiManager
                    // when the descriptor is a WifiDeviceDescriptor and "WLAN" when it is not. Any
                    // other interface type clears the label.
                    switch (value.EthDescriptor.InterfaceType)
                    {
                        case System.Net.NetworkInformation.NetworkInterfaceType.Ethernet:
                            this.lblConnectionType.Text = "Ethernet";
                            break;
                        case System.Net.NetworkInformation.NetworkInterfaceType.Wireless80211:
                            if (value.EthDescriptor is LANNELIO.Devices.WifiDeviceDescriptor)
                            {
                                this.lblConnectionType.Text = LANNELIO.Devices.WifiManager.GetWifiInterfaceName(((LANNELIO.Devices.WifiDeviceDescriptor)value.EthDescriptor).WifiProperties.WifiAdapterGuid);
                            }
                            else
                            {
                                this.lblConnectionType.Text = "WLAN";
                            }
                            break;
                        default:
                            this.lblConnectionType.Text = "";
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Runs cmd and reports success as a bool, swallowing any exception it throws.
        /// </summary>
        private bool TryRunCommand(Action cmd)
        {
            try
            {
                cmd();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Same as the overload above, but on failure result is default(TResult), for example 0 for
        /// a float or null for a reference type.
        /// </summary>
        private bool TryRunCommand<TResult>(Func<TResult> cmd, out TResult result)
        {
            try
            {
                result = cmd();
                return true;
            }
            catch
            {
                result = default;
                return false;
            }
        }

        /// <summary>
        /// On connect the page takes the reference state from the device; on disconnect it forces
        /// false, which stops the position timer and shows "-". Errors are reported, and the steps
        /// that follow still run.
        /// </summary>
        protected override void ConnectedStateUpdated(bool isConnected)
        {
            try
            {
                if (isConnected)
                {
                    this.SetIsReferenced(this.Device.IsReferenced);
                }
                else
                {
                    this.SetIsReferenced(false);
                }
            }
            catch (Exception ve)
            {
                GuiController.HandleErrors(ve);
            }
            var redetectVer = new Version(1, 6);
            // The reset-home button is shown and enabled only when connected and FmVersion is at
            // least 1.6. For example, 1.5 hides it while 1.6 or 1.7.2 shows it.
            btnResetHomePos.Visible = btnResetHomePos.Enabled = isConnected && Device.FmVersion >= redetectVer;

            // The base update runs last, after this page's own controls have been set.
            base.ConnectedStateUpdated(isConnected);
        }

        /// <summary>
        /// While the motor moves, only Stop stays enabled among these controls. While it is idle
        /// but unreferenced, the reference button and service panel work but driving and the motor
        /// test do not. Referenced and idle enables everything except Stop.
        /// </summary>
        private void UpdateMotorControls()
        {
            var isMoving = IsMotorMoving;
            var isReferenced = MotorReferenced;

            btnStartReference.Enabled = !isMoving;
            panelDriving.Enabled = isReferenced && !isMoving;
            panelServiceMotor.Enabled = !isMoving;

            btnMotorStop.Enabled = isMoving;
            btnMotorTest.Enabled = isReferenced && !isMoving;


            if (isReferenced)
            {
                this.btnStartReference.Text = Properties.Strings.RenewReference;
            }
            else
            {
                this.btnStartReference.Text = Properties.Strings.Reference;
            }
        }

        /// <summary>
        /// Clears any existing reference on the device first. The SetIsReferenced(false) that
        /// follows stops the timer and locks the drive panel while the run lasts. The run itself
        /// blocks inside the WaitingForm action, and cancelling the dialog's token calls
        /// AbortReferenceRun.
        /// </summary>
        private async void btnStartReference_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                if (this.Device.IsReferenced)
                {
                    this.Device.ResetReference();
                }
                this.SetIsReferenced(false);

                var statusToken = new Tirescan.Forms.StatusToken()
                {
                    StatusText = Properties.Strings.ReferenceRun
                };
                await Tirescan.Forms.WaitingForm.StartShowDialog(statusToken, () =>
                {
                    var cancelRegister = statusToken.CancellationToken.Register(() =>
                    {
                        Core.Controller.Instance.AbortReferenceRun((LANNELIO.Devices.Device)this.Device);
                    });

                    try
                    {
                        Tirescan.Core.Controller.Instance.DoReferenceRun((LANNELIO.Devices.Device)this.Device);
                    }
                    finally
                    {
                        // Disposing the registration in finally means a cancel that arrives after
                        // the run has ended sends no abort.
                        cancelRegister.Dispose();
                    }
                }, GuiController.Instance.MainForm);

                // The page takes the device's own IsReferenced after the dialog ends instead of
                // assuming the run succeeded.
                this.SetIsReferenced(this.Device.IsReferenced);
            }

            catch (Exception ex)
            {
                GuiController.HandleErrors(ex.Message);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// IsMotorMoving locks the panels while the drive is awaited; finally unlocks them even
        /// when the drive throws.
        /// </summary>
        private async void btnGotoHome_Click(object sender, EventArgs e)
        {
            try
            {
                this.IsMotorMoving = true;
                await this.Device.GotoHomeposAsync();
            }

            catch (Exception ex)
            {
                GuiController.HandleErrors(ex.Message);
            }
            finally
            {
                this.IsMotorMoving = false;
            }
        }

        /// <summary>
        /// Mirrors btnGotoHome_Click, driving to the end position.
        /// </summary>
        private async void btnGotoEnd_Click(object sender, EventArgs e)
        {
            try
            {
                this.IsMotorMoving = true;
                await this.Device.GotoEndposAsync();
            }

            catch (Exception ex)
            {
                GuiController.HandleErrors(ex.Message);
            }
            finally
            {
                this.IsMotorMoving = false;
            }
        }

        /// <summary>
        /// Sends the box state to the sensor and then reads the actual state back. Without a sensor
        /// nothing happens. On an error the box is unchecked with the handler detached, so that
        /// reset sends no second SetLaser.
        /// </summary>
        private void checkLaser_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                var line = this.Device.Sensor;
                if (line == null)
                {
                    return;
                }

                line.SetLaser(checkLaser.Checked);

                ReadLaserState();
            }
            catch (Exception ex)
            {
                checkLaser.CheckedChanged -= checkLaser_CheckedChanged;
                checkLaser.Checked = false;
                checkLaser.CheckedChanged += checkLaser_CheckedChanged;

                GuiController.HandleErrors(ex.Message);
            }
        }

        /// <summary>
        /// Detaches the handler while it sets the box, so these programmatic changes don't call
        /// SetLaser. A null GetLaser result disables the box and shows the indeterminate state; a
        /// value switches it to two states, checked or unchecked.
        /// </summary>
        private void ReadLaserState()
        {
            checkLaser.CheckedChanged -= checkLaser_CheckedChanged;

            var line = this.Device.Sensor;
            if (line == null)
            {
                return;
            }
            var laserOn = line.GetLaser();
            if (laserOn.HasValue)
            {
                checkLaser.ThreeState = false;

                if (laserOn.Value)
                {
                    checkLaser.CheckState = CheckState.Checked;
                }
                else
                {
                    checkLaser.CheckState = CheckState.Unchecked;
                }
            }
            else
            {
                checkLaser.ThreeState = true;
                checkLaser.Enabled = false;
                checkLaser.CheckState = CheckState.Indeterminate;
            }
            // Reattaching here pairs with the detach at the top of the method.
            checkLaser.CheckedChanged += checkLaser_CheckedChanged;

        }

        /// <summary>
        /// Keeps the check box, MotorReferenced and the position timer in step. The timer starts
        /// only when referenced and not yet running, and it stops, with "-" shown, only when
        /// unreferenced and running, so repeated calls don't restart it.
        /// </summary>
        private void SetIsReferenced(bool isReferenced)
        {
            this.checkIsReferenced.Checked = isReferenced;
            this.MotorReferenced = isReferenced;

            if (isReferenced && !this.timerGetMotorPos.Enabled)
            {
                this.timerGetMotorPos.Start();
            }
            if (!isReferenced && this.timerGetMotorPos.Enabled)
            {
                this.lblPosCurrent.Text = "-";
                this.timerGetMotorPos.Stop();
            }
            UpdateEndPositions();

            // Called directly as well, because the MotorReferenced setter repaints only on change.
            this.UpdateMotorControls();
        }

        /// <summary>
        /// When connected and referenced, fills the home label from GetHomepos and the end label
        /// from GetEndpos, rounded and formatted "n0" (1234.6 becomes "1,235" under en-US). A
        /// float.MinValue reply leaves that label unchanged. Otherwise, or after an error, both
        /// labels show "-".
        /// </summary>
        private void UpdateEndPositions()
        {
            try
            {
                if (this.Device.IsConnected && this.Device.IsReferenced)
                {
                    var endPos = this.Device.GetHomepos();
                    if (endPos != float.MinValue)
                    {
                        this.lblPosHome.Text = Math.Round(endPos).ToString("n0");
                    }
                    var homePos = this.Device.GetEndpos();
                    if (homePos != float.MinValue)
                    {
                        this.lblPosEnd.Text = Math.Round(homePos).ToString("n0");
                    }
                    // Returning here keeps the values just written from being overwritten by the
                    // dashes below.
                    return;
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
            this.lblPosHome.Text = "-";
            this.lblPosEnd.Text = "-";
        }

        /// <summary>
        /// Sets the test loop's stop flag and stops any drive; with no device only the flag is set.
        /// </summary>
        private void StopMovings()
        {
            this.stopMotorTestTask = true;
            this.Device?.StopDriving();
        }

        /// <summary>
        /// Runs only after the user confirms with OK. The cast to IShutdownable sits inside the
        /// try, so a device without it goes to HandleErrors.
        /// </summary>
        private void btnReboot_Click(object sender, EventArgs e)
        {
            try
            {
                if (GuiController.ShowMessageBox(Properties.Strings.RebootDevice, Properties.Strings.RebootTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    Core.Controller.Instance.RebootDevice((LANNELIO.Devices.IShutdownable)this.Device);
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        /// <summary>
        /// Same confirm-then-call pattern as btnReboot_Click, calling ShutdownDevice.
        /// </summary>
        private void btnShutdown_Click(object sender, EventArgs e)
        {
            try
            {
                if (GuiController.ShowMessageBox(Properties.Strings.ShutdownDevice, Properties.Strings.ShutdownTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    Core.Controller.Instance.ShutdownDevice((LANNELIO.Devices.IShutdownable)this.Device);
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        /// <summary>
        /// An empty (NaN) box sends nothing. The limit override is switched on only around this one
        /// drive, and the target is converted to float.
        /// </summary>
        private async void btnDriveAbs_Click(object sender, EventArgs e)
        {
            if(!double.IsNaN(this.numDriveToPos.Value))
            {
                try
                {
                    IsMotorMoving = true;
                    if (this.ignoreLimits)
                    {
                        Device.IngoreLimits = true;
                    }
                    await Device.GotoAsync(Convert.ToSingle(this.numDriveToPos.Value));
                }
                catch (Exception ex)
                {
                    GuiController.HandleErrors(ex);
                }
                finally
                {
                    // A separate try lets a failure while resetting IngoreLimits, for example
                    // after a disconnect, still reach IsMotorMoving = false.
                    try
                    {
                        if (this.ignoreLimits)
                        {
                            Device.IngoreLimits = false;
                        }
                    }
                    catch
                    {

                    }
                    IsMotorMoving = false;
                }
            }
        }

        /// <summary>
        /// Without a NaN value, the distance is made negative whatever its sign: 25.0 and -25.0
        /// both become -25, so this always drives backward.
        /// </summary>
        private async void btnDriveBackRel_Click(object sender, EventArgs e)
        {
            if(!double.IsNaN(this.numDriveRelWay.Value))
            {

                IsMotorMoving = true;
                try
                {
                    if (this.ignoreLimits)
                    {
                        Device.IngoreLimits = true;
                    }
                    await this.Device.DriveRelAsync(Convert.ToSingle(Math.Abs(this.numDriveRelWay.Value) * -1.0));
                }
                catch (Exception ex)
                {
                    GuiController.HandleErrors(ex);
                }
                finally
                {
                    try
                    {
                        if (this.ignoreLimits)
                        {
                            Device.IngoreLimits = false;
                        }
                    }
                    catch
                    {

                    }
                    IsMotorMoving = false;
                }
            }
        }

        /// <summary>
        /// Math.Abs makes the distance positive, so this always drives forward whatever sign was
        /// typed.
        /// </summary>
        private async void btnDriveForRel_Click(object sender, EventArgs e)
        {
            try
            {
                IsMotorMoving = true;
                if (this.ignoreLimits)
                {
                    Device.IngoreLimits = true;
                }
                await this.Device.DriveRelAsync(Convert.ToSingle(Math.Abs(this.numDriveRelWay.Value)));
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
            finally
            {
                try
                {
                    if (this.ignoreLimits)
                    {
                        Device.IngoreLimits = false;
                    }
                }
                catch
                {

                }
                IsMotorMoving = false;
            }
        }

        /// <summary>
        /// Presets the dialog with the current position. On OK the same value becomes both the home
        /// position and the measure position. The labels are refreshed even after Cancel.
        /// </summary>
        private void btnSetHomepos_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;

                if (this.ignoreLimits)
                {
                    Device.IngoreLimits = true;
                }
                var currPosition = this.Device.GetPosition();
                using (var dlg = new SetPositionDlg())
                {
                    dlg.Value = currPosition;
                    // "Home " with its trailing space fills the placeholder in ChangePosition.
                    dlg.InfoText = string.Format(Properties.Strings.ChangePosition, "Home ");
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        var newValue = (float)dlg.Value;
                        this.Device.SetHomepos(newValue);
                        this.Device.SetMeasurePos(newValue);
                    }
                }

                UpdateEndPositions();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
                // The limit flag is reset in its own try, so an error there is reported without
                // hiding the earlier one.
                try
                {
                    if (this.ignoreLimits)
                    {
                        Device.IngoreLimits = false;
                    }
                }
                catch (Exception ex)
                {
                    GuiController.HandleErrors(ex);
                }
            }
        }

        /// <summary>
        /// Works like btnSetHomepos_Click, but OK writes only the end position and leaves the
        /// measure position unchanged.
        /// </summary>
        private void btnSetEndpos_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                if (this.ignoreLimits)
                {
                    Device.IngoreLimits = true;
                }
                var currPosition = this.Device.GetPosition();
                using (var dlg = new SetPositionDlg())
                {
                    dlg.Value = currPosition;
                    dlg.InfoText = string.Format(Properties.Strings.ChangePosition, "End ");
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        this.Device.SetEndpos((float)dlg.Value);
                    }
                }

                UpdateEndPositions();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
                try
                {
                    if (this.ignoreLimits)
                    {
                        Device.IngoreLimits = false;
                    }
                }
                catch (Exception ex)
                {
                    GuiController.HandleErrors(ex);
                }
            }
        }

        /// <summary>
        /// Drives toward the end while the button is held. The blocking GotoEndpos runs on a worker
        /// thread so the UI keeps handling MouseUp and MouseLeave, which stop it through
        /// relDriveActive. An error is captured on the worker and rethrown after the await, so
        /// HandleErrors runs on the UI thread. IsMotorMoving is not touched here.
        /// </summary>
        private async void btnDriveForward_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                Exception exception = null;
                await Task.Run(() =>
                {
                    try
                    {
                        this.relDriveActive = true;
                        this.Device.GotoEndpos();
                    }
                    catch (Exception ex)
                    {
                        exception = ex;
                    }
                    finally
                    {
                        this.relDriveActive = false;
                    }
                });

                if(exception != null)
                {
                    // Rethrowing with "throw exception" resets the stack trace to this line; the
                    // message passed on stays the same.
                    throw exception;
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        /// <summary>
        /// Mirrors btnDriveForward_MouseDown, driving toward home with GotoHomepos.
        /// </summary>
        private async void btnDriveBackward_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                Exception exception = null;
                await Task.Run(() =>
                {
                    try
                    {
                        this.relDriveActive = true;
                        this.Device.GotoHomepos();
                    }
                    catch(Exception ex)
                    {
                        exception = ex;
                    }
                    finally
                    {
                        this.relDriveActive = false;
                    }
                });
                if (exception != null)
                {
                    throw exception;
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        /// <summary>
        /// Sends StopDriving only while a hold drive is running, so releasing the button after the
        /// drive has ended on its own does nothing.
        /// </summary>
        private void OnDrive_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (this.relDriveActive)
                {
                    this.Device.StopDriving();
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        /// <summary>
        /// Leaving the button counts as releasing it, so dragging the pointer off stops the drive.
        /// The made-up mouse arguments are never read.
        /// </summary>
        private void OnDrive_MouseLeave(object sender, EventArgs e)
        {
            this.OnDrive_MouseUp(sender, new MouseEventArgs(MouseButtons.None, 1, 0, 0, 0));
        }

        private void checkAutoStopGuardEnabled_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Written straight through on every change, including changes made by code.
                this.Device.AutoStopEnabled = this.checkAutoStopGuardEnabled.Checked;
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private void numAutoStopGuardDistance_Validated(object sender, EventArgs e)
        {
            try
            {
                // The dialog validates its boxes also when it closes after a Disconnect: a
                // disconnected device is not asked, nor is the empty box (never filled from the
                // device) written.
                if (!this.Device.IsConnected || double.IsNaN(this.numAutoStopGuardDistance.Value))
                {
                    return;
                }
                // The box bounds the value to 0 through 1000 before it is cast to float.
                this.Device.AutoStopDistance = (float)this.numAutoStopGuardDistance.Value;
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        /// <summary>
        /// Rounds to a whole number before writing, so 12.6 becomes 13. It then reads the speed
        /// back so the box shows what the device holds. NaN skips the write but still reads back.
        /// </summary>
        private void numSpeed_Validated(object sender, EventArgs e)
        {
            try
            {
                if (!this.Device.IsConnected)
                {
                    return;
                }
                if (!double.IsNaN(this.numSpeed.Value))
                {
                    this.Device.SetSpeed((float)Math.Round(this.numSpeed.Value));
                }

                this.numSpeed.Value = this.Device.GetSpeed();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }
        /// <summary>
        /// Follows the numSpeed_Validated pattern, rounding and writing, then reading back, for the
        /// measure speed.
        /// </summary>
        private void numMeasureSpeed_Validated(object sender, EventArgs e)
        {
            try
            {
                if (!double.IsNaN(this.numMeasureSpeed.Value))
                {
                    this.Device.SetMeasureSpeed((float)Math.Round(this.numMeasureSpeed.Value));
                }

                this.numMeasureSpeed.Value = this.Device.GetMeasureSpeed();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }
        private void numMeasureCounter_Validated(object sender, EventArgs e)
        {
            try
            {
                // Negative values skip the write, but the counter is still read back into the box;
                // a disconnected device is left alone.
                if (!this.Device.IsConnected)
                {
                    return;
                }
                if (!double.IsNaN(this.numMeasureCounter.Value) && this.numMeasureCounter.Value >= 0)
                {
                    // The (int) cast truncates toward zero, so 12.9 is written as 12.
                    this.Device.SetMeasurementCounter((int)this.numMeasureCounter.Value);
                }

                this.numMeasureCounter.Value = this.Device.GetMeasurementCounter();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        #region Service
        /// <summary>
        /// Only stores the flag; the drive and set-position handlers apply it to the device.
        /// </summary>
        private void checkIgnoreLimits_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                this.ignoreLimits = this.checkIgnoreLimits.Checked;
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }
        #endregion
        #region Connected State Timer

        /// <summary>
        /// Keeps ticks from overlapping: a tick that arrives while the previous GetPosition is
        /// still being awaited returns at once.
        /// </summary>
        private bool timerInProgress = false;

        /// <summary>
        /// Queries the device on a worker thread. When the device is disconnected or unreferenced,
        /// the timer stops and "?" is shown. Worker errors also give "?", while errors outside the
        /// worker clear the guard and show "-".
        /// </summary>
        private async void timerGetMotorPos_Tick(object sender, EventArgs e)
        {
            try
            {
                if (timerInProgress)
                {
                    return;
                }
                this.timerInProgress = true;

                this.lblPosCurrent.Text = await Task.Run(() =>
                {
                    try
                    {
                        var connected = this.Device.IsConnected;
                        // Stays null when disconnected, so IsReferenced is never asked of a
                        // disconnected device. Disconnected gives null and only stops the timer;
                        // connected but unreferenced gives false and also posts
                        // SetIsReferenced(false).
                        bool? isReferenced = connected ? this.Device.IsReferenced : null;
                        if (!connected || isReferenced.HasValue && !isReferenced.Value)
                        {
                            if (isReferenced.HasValue && !isReferenced.Value)
                            {
                                // on device restart during get position
                                base.BeginInvoke(new MethodInvoker(() =>
                                {
                                    try
                                    {
                                        SetIsReferenced(false);
                                    }
                                    catch (Exception ex)
                                    {
                                        GuiController.Log("Error at SetIsReferenced: " + ex.Message, ELogType.Error);
                                    }
                                }));
                            }
                            this.timerGetMotorPos.Stop();
                            return "?";
                        }
                        // Rounded to whole units and formatted "n0", the same as the home and end
                        // labels.
                        return Math.Round(this.Device.GetPosition(), 0).ToString("n0");
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                        return "?";
                    }
                });
                // The guard is cleared only after the label has been written, so the next tick
                // waits for this one.
                this.timerInProgress = false;
            }
            catch
            {
                this.timerInProgress = false;
                this.lblPosCurrent.Text = "-";
            }
        }

        private void numDriveToPos_KeyPress(object sender, KeyPressEventArgs e)
        {
            // KeyChar 13 is Enter, so pressing Enter in the target box runs the absolute drive.
            if (e.KeyChar == 13)
            {
                this.btnDriveAbs.PerformClick();
            }
        }
        #endregion
        #region Reset Limits
        /// <summary>
        /// Reads the device's home limit and shows it in the confirmation. On OK it becomes both
        /// the home and the measure position, as in btnSetHomepos_Click. Cancel leaves the labels
        /// as they are.
        /// </summary>
        private void btnResetHomePos_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                var homeLimit = this.Device.GetHomeLimit();

                if (
                     GuiController.ShowMessageBox(string.Format(Properties.Strings.ResetLimitPos, "Home", homeLimit),
                     "",
                     MessageBoxButtons.OKCancel,
                     MessageBoxIcon.Question) == DialogResult.OK)
                {
                    this.Device.SetHomepos(homeLimit);
                    this.Device.SetMeasurePos(homeLimit);
                    UpdateEndPositions();
                }

            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Same as btnResetHomePos_Click for the end limit, writing only the end position.
        /// </summary>
        private void btnResetEndPos_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                var endLimit = this.Device.GetEndLimit();

                if (
                    GuiController.ShowMessageBox(string.Format(Properties.Strings.ResetLimitPos, "End", endLimit),
                    "",
                    MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Question) == DialogResult.OK)
                {
                    this.Device.SetEndpos(endLimit);

                    UpdateEndPositions();
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        #endregion


        /// <summary>
        /// Makes no device call itself. It focuses the counter box, sets it to 0 and moves focus
        /// on, so the box's Validated event reaches numMeasureCounter_Validated, which writes 0 and
        /// reads the counter back.
        /// </summary>
        private void btnResetMeasurementCounter_Click(object sender, EventArgs e)
        {
            try
            {
                if (Forms.FormMessageHandler.ShowMessageBox("Really? 🙃", "Reset measurement counter", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
                {
                    numMeasureCounter.Focus();
                    numMeasureCounter.Value = 0;
                    SelectNextControl(numMeasureCounter, true, false, true, true);
                }

            }
            catch (Exception ex)
            {
                Forms.FormMessageHandler.HandleError(ex);
            }
        }

        private void btnTestLights_Click(object sender, EventArgs e)
        {
            try
            {
                // Bound to btnTestBeep. With no device the call is skipped.
                Device?.TestLights();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private void btnMotorStop_Click(object sender, EventArgs e)
        {
            try
            {
                // Stops the test loop as well as any drive.
                this.StopMovings();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        /// <summary>
        /// Alternates GotoHomepos and GotoEndpos with a one-second pause after each, checking the
        /// stop flag before each leg until StopMovings sets it. A device error ends the task, and
        /// the faulted await goes to HandleErrors. Finally unlocks the panels and clears the task,
        /// which Dispose checks.
        /// </summary>
        private async void btnMotorTest_Click(object sender, EventArgs e)
        {
            try
            {
                IsMotorMoving = true;
                // Cleared before the loop starts, so a stop left over from an earlier test doesn't
                // end the new one at once.
                this.stopMotorTestTask = false;
                motorTestTask = Task.Run(() =>
                {
                    while (!this.stopMotorTestTask)
                    {
                        this.Device.GotoHomepos();
                        System.Threading.Thread.Sleep(1000);
                        if (this.stopMotorTestTask)
                        {
                            break;
                        }
                        this.Device.GotoEndpos();
                        System.Threading.Thread.Sleep(1000);
                    }
                });
                await motorTestTask;
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
            finally
            {
                IsMotorMoving = false;
                motorTestTask = null;
            }
        }

        /// <summary>
        /// Closes the parent form first, then hands the device to the firmware updater with an
        /// empty second argument.
        /// </summary>
        private void btnUpdateFw_Click(object sender, EventArgs e)
        {
            try
            {
                this.ParentForm?.Close();
                var bsmDevice = Device;
                GuiController.Instance.StartBsmFirmwareUpdater(bsmDevice, "");
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        /// <summary>
        /// Presets the dialog with the current maximum home offset and writes only if the value
        /// changed (50 to 50 writes nothing), then refreshes the position labels.
        /// </summary>
        private void btnSetMaxHomepos_Click(object sender, EventArgs e)
        {
            try
            {
                var device = this.Device;
                using (var dlg = new SetPositionDlg())
                {
                    var homeOffset = device.GetMaxHomeOffset();
                    dlg.Value = homeOffset;
                    dlg.InfoText = String.Format(Properties.Strings.ChangePosition, "maxium home offset ");
                    if(dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        var newValue = (float)dlg.Value;
                        if (newValue != homeOffset)
                        {
                            Device?.SetMaxHomeOffset(newValue);
                            UpdateEndPositions();
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                Forms.FormMessageHandler.HandleError(ex);
            }
        }

        /// <summary>
        /// Asks for confirmation, then for a cycle count (1 to 99999, default 1) and a delay in ms
        /// (0 to 99999, default 100); Cancel on any step ends here. The test runs inside
        /// WaitingForm with its cancellation token, the result text is shown, and then a firmware
        /// restart is requested.
        /// </summary>
        private async void btnTestIOs_Click(object sender, EventArgs e)
        {
            try
            {
                if (Forms.FormMessageHandler.ShowMessageBox(
                    Properties.Strings.TestPlugConnectedQ, 
                    string.Empty, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    var cycles = 1;
                    using (var dlg = new Forms.NumericDlg())
                    {
                        dlg.Text = btnTestIOs.Text;
                        dlg.Description = Properties.Strings.HowManyCyclesQ;
                        dlg.Value = 1;
                        dlg.Minimum = 1;
                        dlg.Maximum = 99999;
                        dlg.DecimalPlaces = 0;
                        // Also rejects a value below 1 besides relying on the dialog minimum, and
                        // (int) truncates any fraction.
                        if (dlg.ShowDialog() != DialogResult.OK || dlg.Value < 1)
                        {
                            return;
                        }
                        cycles = (int)dlg.Value;
                    }

                    var delay = 100;
                    using (var dlg = new Forms.NumericDlg())
                    {
                        dlg.Text = btnTestIOs.Text;
                        dlg.Description = Properties.Strings.Delay + ":";
                        dlg.Unit = "ms";
                        dlg.Value = delay;
                        dlg.Minimum = 0;
                        dlg.Maximum = 99999;
                        dlg.DecimalPlaces = 0;
                        if (dlg.ShowDialog() != DialogResult.OK || dlg.Value < 0)
                        {
                            return;
                        }
                        delay = (int)dlg.Value;
                    }

                    // Filled inside the dialog's lambda and read only after the awaited dialog has
                    // returned.
                    string resultText = string.Empty;
                    var status = new Forms.StatusToken(Properties.Strings.IOTestRunning);
                    await Forms.WaitingForm.StartShowDialog(status, async () =>
                    {
                        resultText = await Device.StartIOTestAsync(cycles, delay, status.CancellationToken);
                    }, this);

                    // Show result
                    ShowIOTestResult(resultText);

                    // The restart is requested whatever the result text holds. A
                    // NotImplementedException is ignored, and other errors are logged as critical
                    // rather than shown.
                    try
                    {
                        Device.RestartFirmware();
                        Forms.FormMessageHandler.ShowMessageBox(Properties.Strings.FirmwareWillRestarted, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    catch (NotImplementedException)
                    {
                        // not implemented in firmware
                    }
                    catch (Exception ex)
                    {
                        LANNELIO.Logger.Log(ex, LANNELIO.ELogType.Critical);
                    }

                }
            }
            catch (Exception ex)
            {
                Forms.FormMessageHandler.HandleError(ex);
            }
        }

        // The WPF result window in a method of its own: where WPF can't load (Mono), only this call fails,
        // not the whole handler.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ShowIOTestResult(string resultText)
        {
            var resultWindow = new Forms.TextContentWindow();
            resultWindow.Title = Device.Serialnumber + " I/O Test Result";
            // Consolas is monospaced, so fixed-width text in the result keeps its alignment.
            resultWindow.ContentFontFamily = new System.Windows.Media.FontFamily("Consolas");
            resultWindow.IsReadOnly = true;
            resultWindow.SetContentString(resultText);
            GuiController.Instance.ShowWindow(resultWindow);
            resultWindow.BringIntoView();
        }

        private void btnRestartApp_Click(object sender, EventArgs e)
        {
            try
            {
                // Bound to the moved toolbar button. It restarts the firmware at once without
                // asking, and does nothing with no device.
                Device?.RestartFirmware();
            }
            catch (Exception ex)
            {
                Forms.FormMessageHandler.HandleError(ex);
            }
        }
        /// <summary>
        /// When a motor test is still running, it is stopped and then waited on for up to 10
        /// seconds (10 * 1000 ms). A timeout, or a fault the task rethrows from Wait, is logged
        /// rather than thrown, so disposal still goes on.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            var motorTask = this.motorTestTask;
            if(motorTask != null)
            {
                this.StopMovings();
                try
                {
                    if (!motorTask.Wait(10 * 1000))
                    {
                        throw new TimeoutException("Timeout");
                    }
                }
                catch (Exception ex)
                {
                    GuiController.Log("Failed to stop motor test task: " + ex.Message, ELogType.Error);
                }
            }

            // Release managed resources
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
