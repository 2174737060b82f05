using Tirescan.Core;
using Tirescan.Forms;
using Tirescan.Gui;
using static TirescanGui.Tests.TestApp;

namespace TirescanGui.Tests;

/// <summary>
/// The program ends once its main window is closed. The window closes once per process, so this test
/// stays the class's only one.
/// </summary>
public class ConnectJobsTests
{
    [Fact]
    public void ClosingTheMainWindowStopsTheDeviceListening()
    {
        MainForm window = null;
        RunMainWindow(async form =>
        {
            window = form;
            // Started as the main window's Shown handler starts them: the devices are looked for.
            if (!Gui.ServicesStarted)
                await Gui.StartServicesAsync();
            Assert.True(Controller.Instance.IsDeviceListenerStarted);
            // Closed as its close button closes it; the question whether to save the project is answered No.
            var answerNo = new System.Windows.Forms.Timer { Interval = 100 };
            answerNo.Tick += (s, e) =>
            {
                foreach (var box in Application.OpenForms.OfType<BigMessageBox>().Where(b => b.Visible && b.DialogResult == DialogResult.None).ToList())
                    box.DialogResult = DialogResult.No;
            };
            answerNo.Start();
            form.BeginInvoke(new Action(form.Close));
        });
        Assert.True(SpinWait.SpinUntil(() => window.IsDisposed, 60000), "The main window did not close.");
        // Left listening, the device listener's finalizer kept the process of the closed program some 40 seconds.
        Assert.False(Controller.Instance.IsDeviceListenerStarted);
    }
}
