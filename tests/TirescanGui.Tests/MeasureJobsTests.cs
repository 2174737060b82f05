using System.Net;
using BsmDeviceStandIn;
using LANNELIO.Devices;
using Tirescan.Core;
using Tirescan.Gui;
using BsmSettings = LANNELIO.Devices.Bsm.Properties.Settings;

namespace TirescanGui.Tests;

/// <summary>
/// Issue 15: measuring and device jobs, run in the main window as GuiController joins them,
/// with the BSM device stand-in on 127.0.0.1 (free ports).
/// </summary>
public class MeasureJobsTests
{
    /// <summary>One stand-in device for all tests (the program keeps found devices for its lifetime).</summary>
    private static readonly Lazy<BsmDeviceServer> Server = new(() =>
    {
        var server = new BsmDeviceServer("STP1", "SIM0015");
        server.Start();
        BsmSettings.Default.BsmDiscoveryAddress = "127.0.0.1";
        BsmSettings.Default.BsmDiscoveryPort = server.DiscoveryPort;
        return server;
    });

    /// <summary>
    /// Opens a modal dialog with <paramref name="open"/> and runs <paramref name="inDialog"/> on it once shown
    /// (in the dialog's message loop); returns what <paramref name="open"/> returned.
    /// </summary>
    internal static async Task<TResult> WithDialog<TDialog, TResult>(Func<TResult> open, Func<TDialog, Task> inDialog) where TDialog : Form
    {
        Exception failure = null;
        var timer = new System.Windows.Forms.Timer { Interval = 100 };
        var running = false;
        timer.Tick += async (s, e) =>
        {
            var dlg = Application.OpenForms.OfType<TDialog>().FirstOrDefault(f => f.Visible);
            if (dlg == null || running)
                return;
            running = true;
            timer.Stop();
            try
            {
                await inDialog(dlg);
            }
            catch (Exception ex)
            {
                failure = ex;
                dlg.Close();
            }
        };
        timer.Start();
        await Task.Yield();
        var result = open();
        timer.Dispose();
        if (failure != null)
            throw new Exception("Dialog steps failed: " + failure.Message, failure);
        return result;
    }

    /// <summary>Starts the services as MainForm.Shown does and connects the stand-in device through the device dialog.</summary>
    internal static async Task<Device> ConnectStandIn()
    {
        var server = Server.Value;
        var controller = Controller.Instance;
        var device = controller.GetDevice();
        if (device != null && device.IsConnected)
            return device;
        // A device linked by an earlier run would be connected automatically when found: the dialog is tested here.
        GuiController.Instance.UnlinkDevice();
        if (!GuiController.Instance.ServicesStarted)
            await GuiController.Instance.StartServicesAsync();
        await TestApp.WaitUntil(() => controller.GetAvailableDevices().Any(d => d.Serialnumber == server.Serialnumber));

        var result = await WithDialog<SelectDeviceDlg, DialogResult>(GuiController.Instance.ShowDeviceDlg, async dlg =>
        {
            await TestApp.WaitUntil(() => dlg.SelectedDevice?.Serialnumber == server.Serialnumber);
            dlg.ButtonOk.PerformClick();
        });
        Assert.Equal(DialogResult.OK, result);
        device = controller.GetDevice();
        Assert.NotNull(device);
        return device;
    }

    /// <summary>
    /// Runs the job in the main window. Questions of the program are answered as a user would: the reference run
    /// is started when asked, and the measured project is not saved when the window closes.
    /// </summary>
    private static void RunJob(Func<MainForm, Task> steps) => TestApp.RunMainWindow(async form =>
    {
        var answers = new Dictionary<string, string>
        {
            [Tirescan.Gui.Properties.Strings.SaveUnsavedProjectTitle] = "No",
            [Tirescan.Gui.Properties.Strings.StartReferenceQuestionTitle.Split('{')[0]] = "OK",
        };
        var answer = new System.Windows.Forms.Timer { Interval = 200 };
        answer.Tick += (s, e) =>
        {
            foreach (var box in Application.OpenForms.OfType<Tirescan.Forms.BigMessageBox>().ToList())
            {
                var text = answers.Where(a => box.Text.StartsWith(a.Key)).Select(a => a.Value).FirstOrDefault();
                if (text != null)
                    TestApp.All(box).OfType<Button>().FirstOrDefault(b => b.Visible && b.Text == text)?.PerformClick();
            }
        };
        answer.Start();
        await steps(form);
    }, 120000);

    [Fact]
    public void Job1_DeviceFoundListedAndConnected()
    {
        RunJob(async form =>
        {
            var device = await ConnectStandIn();

            Assert.IsType<Stp1Device>(device);
            Assert.True(device.IsConnected);
            Assert.Equal("SIM0015", GuiController.Instance.GetLinkedDevice()?.SerialNumber);
            Assert.True(SpinWait.SpinUntil(() => Server.Value.ConnectionCount > 0, 5000));
        });
    }

    [Fact]
    public void Job2_MeasureButtonScansAndRatesTheTire()
    {
        RunJob(async form =>
        {
            var device = await ConnectStandIn();
            // The stand-in refuses a tire photo while it measures ("Device is busy", NEEDS.md): scan only.
            var photos = Tirescan.Gui.Properties.Camera.Default.EnableTireCamera;
            Tirescan.Gui.Properties.Camera.Default.EnableTireCamera = false;
            var tire = Controller.Instance.GetCurrentFromScanSequence();

            Assert.True(await GuiController.Instance.StartMeasurementDlgAsync());

            Tirescan.Gui.Properties.Camera.Default.EnableTireCamera = photos;
            Assert.False(tire.IsEmpty);
            Assert.True(tire.IsRated);
        });
    }
}
