using System;
using System.Drawing;
using System.Windows.Forms;
using LANNELIO.Devices.FwUpdate.Properties;

namespace LANNELIO.Devices.FwUpdate
{
    /// <summary>
    /// Page UpdateForm shows after an update: the new firmware version of the device and an OK
    /// button that disposes the page, which takes it off the form.
    /// </summary>
    public class UpdateSuccessfulPage : UserControl
    {
        public UpdateSuccessfulPage()
        {
            var version = Controller.Instance.CurrentFwVersion;
            var label = new Label
            {
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter,
                Text = Strings.UpdateSuccessful + Environment.NewLine + (version != null ? BsmFwController.GetFormattedVersion(version) : Strings.NotAvailableShort),
            };
            var button = new Button { Text = "OK", Dock = DockStyle.Bottom, Height = 40 };
            button.Click += (o, e) => Dispose();
            BackColor = Color.White;
            Controls.Add(label);
            Controls.Add(button);
        }
    }
}
