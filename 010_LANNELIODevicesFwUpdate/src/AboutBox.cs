using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using LANNELIO.Devices.FwUpdate.Properties;

namespace LANNELIO.Devices.FwUpdate
{
    /// <summary>
    /// Name and version of the firmware update tool.
    /// </summary>
    public class AboutBox : Form
    {
        public AboutBox()
        {
            var assembly = typeof(AboutBox).Assembly.GetName();
            Text = Strings.About;
            ClientSize = new Size(320, 120);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            var ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            Controls.Add(new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Text = assembly.Name + Environment.NewLine + assembly.Version });
            Controls.Add(ok);
            AcceptButton = ok;
        }
    }
}
