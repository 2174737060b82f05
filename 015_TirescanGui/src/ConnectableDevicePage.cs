/*
 * Extends the device page with a disconnect button and a content panel that is shown only while
 * the device is connected. The constructor subscribes to the core controller's connect and
 * disconnect events, and Dispose in the designer part unsubscribes from them. The handlers ignore
 * other devices, move onto the UI thread and pass the device's current state to
 * ConnectedStateUpdated, as OnLoad does when the page first appears.
 */
using System;
using System.Windows.Forms;

using LANNELIO.Devices;

using Tirescan.Forms;

namespace Tirescan.Gui
{
    public partial class ConnectableDevicePage : BasicDevicePage
    {
        protected ConnectableDevicePage()
        {
            InitializeComponent();
        }

        public ConnectableDevicePage(Device device) : this()
        {
            Device = device ?? throw new ArgumentNullException(nameof(device));

            //Gui und Core unabhängig halten
            Core.Controller.Instance.DeviceConnected += OnDeviceConnected;
            Core.Controller.Instance.DeviceDisconnected += OnDeviceDisconnected;
        }

        protected void OnLoad(object sender, EventArgs e)
        {
            // A page built through the protected constructor has no device and stays disabled.
            if (Device == null)
            {
                Enabled = false;
                return;
            }

            ConnectedStateUpdated(Device.IsConnected);
        }

        /// <summary>
        /// This is an overridable hook, and the base version only toggles the connected-content
        /// panel.
        /// </summary>
        protected virtual void ConnectedStateUpdated(bool isConnected)
        {
            try
            {
                panelConnectedContent.Visible = isConnected;
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex.Message);
            }
        }

        private void btnDisconnect_Click(object sender, EventArgs e)
        {
            try
            {
                // The device is held in a local so that the same device is still disconnected
                // after the GUI link is cleared.
                var device = Device;

                GuiController.Instance.SetLinkedDevice((Device)null);
                Core.Controller.Instance.DisconnectDevice(device);

                // After the core disconnect, Wi-Fi devices also have their wireless link closed.
                if (device is IWifiDevice)
                    (device as IWifiDevice).DisconnectWifi();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex.Message);
            }
            finally
            {
                Cursor = Cursors.Default;
            }

        }

        private void OnDeviceConnected(object sender, DeviceEventArgs e)
        {
            if (e.Device != Device)
                return;

            // Events can arrive on another thread, so BeginInvoke queues this same handler on the
            // control's thread without blocking the sender.
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)delegate { OnDeviceConnected(sender, e); });
                return;
            }

            // IsConnected is read again rather than inferred from which event fired.
            ConnectedStateUpdated(Device.IsConnected);
        }

        private void OnDeviceDisconnected(object sender, DeviceEventArgs e)
        {
            if (e.Device != Device)
                return;

            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)delegate { OnDeviceDisconnected(sender, e); });
                return;
            }

            ConnectedStateUpdated(Device.IsConnected);
        }

        private void btnAcceptFixedAxis_Click(object sender, EventArgs e)
        {

        }

        private void FixedAxisPos_CheckedChanged(object sender, EventArgs e)
        {

        }
    }
}
