using LANNELIO.Devices;

namespace Tirescan.Gui
{
    /// <summary>
    /// Shows the page of the connected device (reference run, positions, tests, ...).
    /// </summary>
    public class DeviceSettingsDlg : DefaultDialogForm
    {
        public DeviceSettingsDlg(Device device)
        {
            Text = device.ProductName + " " + device.Serialnumber;
            ClientSize = new Size(900, 650);
            var page = GuiController.Instance.CreateDevicePage(device) ?? new DevicePageUnknown();
            page.Dock = DockStyle.Fill;
            Controls.Add(page);
        }
    }
}
