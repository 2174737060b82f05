using LANNELIO.Devices;
using Tirescan.Core;
using Tirescan.Forms;
using Tirescan.Gui.Properties;

namespace Tirescan.Gui
{
    /// <summary>
    /// Lists the devices found in the network; the chosen one is connected and linked to the
    /// program, so that it is connected again at the next start.
    /// </summary>
    public class SelectDeviceDlg : DefaultDialogButtonForm
    {
        private readonly ListBox listDevices = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false, FormattingEnabled = true };

        public SelectDeviceDlg()
        {
            Text = Strings.OpenDeviceList;
            OkButtonText = Strings.Connect;
            ClientSize = new Size(480, 320);
            Controls.Add(listDevices);
            listDevices.BringToFront();
            listDevices.Format += (s, e) => e.Value = e.ListItem is Device d ? $"{d.ProductName} {d.Serialnumber}" : e.Value;
            listDevices.DoubleClick += (s, e) => OnOkPressed();
            Controller.Instance.NewDeviceAvailable += OnDevicesChanged;
            Controller.Instance.DeviceRemoved += OnDevicesChanged;
            UpdateList();
        }

        public Device SelectedDevice => listDevices.SelectedItem as Device;

        private void OnDevicesChanged(object sender, DeviceEventArgs e)
        {
            if (IsHandleCreated)
                BeginInvoke(new Action(UpdateList));
        }

        private void UpdateList()
        {
            var selected = SelectedDevice;
            listDevices.Items.Clear();
            listDevices.Items.AddRange(Controller.Instance.GetAvailableDevices());
            if (selected != null && listDevices.Items.Contains(selected))
                listDevices.SelectedItem = selected;
            else if (listDevices.Items.Count > 0)
                listDevices.SelectedIndex = 0;
        }

        protected override async void OnOkPressed()
        {
            var device = SelectedDevice;
            if (device == null)
                return;
            try
            {
                var status = new StatusToken(Strings.ConnectingDevice);
                await WaitingForm.StartShowDialog(status, () => Controller.Instance.ConnectDevice(device, status.CancellationToken), this);
                if (!device.IsConnected)
                    return;
                GuiController.Instance.SetLinkedDevice(device);
                base.OnOkPressed();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            Controller.Instance.NewDeviceAvailable -= OnDevicesChanged;
            Controller.Instance.DeviceRemoved -= OnDevicesChanged;
            base.Dispose(disposing);
        }
    }
}
