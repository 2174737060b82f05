/*
 * Shows a device's type, serial number, firmware and hardware versions and measurement counter in
 * read-only fields. Assigning Device refreshes all of them at once through UpdateDeviceInfos, so
 * derived pages set it only after their own layout exists.
 */
using System;
using System.Windows.Forms;

using LANNELIO.Devices;

namespace Tirescan.Gui
{
    public partial class BasicDevicePage : UserControl
    {
        private Device _device;

        public virtual Device Device
        {
            get { return _device; }
            // Only this class and subclasses can swap the device, and each swap re-reads it into
            // the fields.
            protected set
            {
                _device = value;
                UpdateDeviceInfos();
            }
        }

        protected BasicDevicePage()
        {
            InitializeComponent();
        }

        public BasicDevicePage(Device device) : this()
        {
            Device = device ?? throw new ArgumentNullException(nameof(device));
        }

        protected void UpdateDeviceInfos()
        {
            try
            {
                txtDeviceType.Text = Device?.ProductType;
                txtSn.Text = Device?.Serialnumber;
                txtFmVersion.Text = GuiController.GetFormattedVersion(Device?.FmVersion);
                txtHwVersion.Text = GuiController.GetFormattedVersion(Device?.HwVersion);

                // Set version and label to inactive if device is not valid or the version number not available
                if (Device == null || Device.FmVersion == new Version(0, 0, 0, 0))
                {
                    txtFmVersion.Enabled = lblFmVersion.Enabled = false;
                    // Clears the text that GetFormattedVersion already wrote above, so an
                    // unavailable version shows blank.
                    txtFmVersion.Text = "";
                }

                if (Device == null || Device.HwVersion == new Version(0, 0, 0, 0))
                {
                    txtHwVersion.Enabled = lblHwVersion.Enabled = false;
                    txtHwVersion.Text = "";
                }

                // A negative counter means none is available. For example, 42 enables the box and
                // shows "42", while -1 disables it and leaves it empty.
                int measurementCounter = Device.GetMeasurementCounter();

                numMeasureCounter.Enabled = measurementCounter > -1;
                numMeasureCounter.Text = measurementCounter > -1 ? measurementCounter.ToString() : string.Empty;
            }
            catch (Exception ex)
            {
                // Errors raised while reading the device are reported here rather than thrown back
                // to the setter's caller.
                Forms.FormMessageHandler.HandleError(ex);
            }
        }
    }
}
