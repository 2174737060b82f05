using System.IO.Compression;
using System.Net;
using BsmDeviceStandIn;
using LANNELIO.Devices;
using LANNELIO.Devices.FwUpdate;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Gui;
using BsmSettings = LANNELIO.Devices.Bsm.Properties.Settings;

namespace TirescanGui.Tests;

/// <summary>
/// Measuring and device jobs, run in the main window as GuiController joins them,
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
    /// Runs the job in the main window. Questions of the program are answered as a user would (the reference run
    /// is started when asked, the emergency stop acknowledged); any other message box fails the job. At the end
    /// the device is disconnected and unlinked.
    /// </summary>
    private static void RunJob(Func<MainForm, Task> steps) => TestApp.RunMainWindow(async form =>
    {
        var answers = new Dictionary<string, string>
        {
            [Tirescan.Gui.Properties.Strings.StartReferenceQuestionTitle.Split('{')[0]] = "OK",
            [Tirescan.Gui.Properties.Strings.EmergencyStopTitle] = Tirescan.Gui.Properties.Strings.Acknowledge,
            ["Reset measurement counter"] = "OK",
        };
        using var answer = new System.Windows.Forms.Timer { Interval = 200 };
        answer.Tick += (s, e) =>
        {
            foreach (var box in Application.OpenForms.OfType<Tirescan.Forms.BigMessageBox>().Where(b => b.Visible).ToList())
            {
                var text = answers.Where(a => box.Text.StartsWith(a.Key)).Select(a => a.Value).FirstOrDefault();
                Shown.Add(box.Message);
                if (text == null)
                    Unexpected.Add(box.Text + ": " + box.Message);
                var button = TestApp.All(box).OfType<Button>().FirstOrDefault(b => b.Visible && b.Text == text);
                if (button != null)
                    button.PerformClick();
                else
                    box.DialogResult = DialogResult.Cancel;
            }
        };
        answer.Start();
        Unexpected.Clear();
        Shown.Clear();
        try
        {
            await steps(form);
        }
        finally
        {
            GuiController.Instance.UnlinkDevice();
            // Disconnecting waits for the connection to close, which the UI thread must not block.
            await Task.Run(Controller.Instance.DisconnectDevice);
        }
    }, 180000);

    private static readonly List<string> Unexpected = new();
    private static readonly List<string> Shown = new();

    /// <summary>Waits until the condition holds and no measurement runs; fails at once on an unexpected message.</summary>
    private static Task Until(Func<bool> condition) => TestApp.WaitUntil(() =>
    {
        Assert.True(Unexpected.Count == 0, string.Join("\n", Unexpected));
        return !GuiController.Instance.IsMeasuring && condition();
    }, 60000);

    /// <summary>Clicks the button in the window once the user could (it is enabled).</summary>
    private static async Task Click(Control window, string name)
    {
        var button = TestApp.All(window).OfType<Button>().Single(b => b.Name == name && b.Visible);
        await TestApp.WaitUntil(() => button.Enabled);
        // Clicked from the message loop, as a user's click comes (not from inside this step).
        button.BeginInvoke(new Action(button.PerformClick));
        await Task.Delay(500);
    }

    [Fact]
    public void DeviceFoundListedAndConnected()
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
    public void StartButtonMeasureRepeatNextVehicleAndDiscard()
    {
        var exports = Path.Combine(Path.GetTempPath(), "MeasureJobsTests", Guid.NewGuid().ToString("N"));
        RunJob(async form =>
        {
            var settings = Tirescan.Gui.Properties.Settings.Default;
            var (autoExport, exportPath, tempPath) = (settings.AutoExport, settings.DefaultExportPath, settings.AutoExportTempDirectory);
            try
            {
                await ConnectStandIn();
                settings.AutoExport = true;
                settings.DefaultExportPath = exports;
                // Files are staged in the temp directory (default %TEMP%, unset off Windows) before they are copied.
                settings.AutoExportTempDirectory = exports + "-temp";
                GuiController.Instance.UpdateSettings();
                GuiController.Instance.NewProject(new SingleTireProject { Id = "M15" });
                var tire = ((SingleTireProject)Controller.Instance.Project).Tire;
                Assert.True(Tirescan.Gui.Properties.Camera.Default.EnableTireCamera);

                // The device's start button measures the tire: scan, tire photo taken during the scan, rating.
                Server.Value.SetStartButton(true);
                Server.Value.SetStartButton(false);
                await Until(() => tire.IsRated);
                Assert.NotEmpty(tire.Pictures);
                var depth = Controller.Instance.MeasureAllDepth(tire).Max();

                // Repeat: the same tire again (the stand-in's tread is 0.5 mm less deep in each scan).
                await Click(form, "btnRepeat");
                await Until(() => tire.IsRated && Controller.Instance.MeasureAllDepth(tire).Max() < depth);

                // Next vehicle: the finished tire is exported and a new project begins, measured with the Measure button.
                await Click(form, "btnNewVehicle");
                await Until(() => Controller.Instance.Project is SingleTireProject next && next.Tire != tire);
                Assert.NotEmpty(Directory.GetFiles(exports, "M15*", SearchOption.AllDirectories));
                var second = ((SingleTireProject)Controller.Instance.Project).Tire;
                await Click(form, "btnMeasure");
                await Until(() => second.IsRated);

                // Discard: the measured project is dropped for a new one, nothing more is exported.
                var exported = Directory.GetFiles(exports, "*", SearchOption.AllDirectories).Length;
                await Click(form, "btnDiscard");
                await Until(() => ((SingleTireProject)Controller.Instance.Project).Tire is { IsEmpty: true });
                Assert.Equal(exported, Directory.GetFiles(exports, "*", SearchOption.AllDirectories).Length);
            }
            finally
            {
                (settings.AutoExport, settings.DefaultExportPath, settings.AutoExportTempDirectory) = (autoExport, exportPath, tempPath);
                GuiController.Instance.UpdateSettings();
            }
        });
    }

    [Fact]
    public void EmergencyStopDuringAScanAbortsIt()
    {
        RunJob(async form =>
        {
            await ConnectStandIn();
            GuiController.Instance.NewProject(new SingleTireProject());
            var tire = ((SingleTireProject)Controller.Instance.Project).Tire;

            await Click(form, "btnMeasure");
            await TestApp.WaitUntil(() => Controller.Instance.IsMeasurementActive);
            Server.Value.SetEmergencyStop(true);
            Server.Value.SetEmergencyStop(false);

            await Until(() => GuiController.Instance.LastMeasurement?.IsCancellationRequested == true);
            Assert.True(tire.IsEmpty);
            // The stop is acknowledged from the question, which says once how.
            await Until(() => Shown.Any(m => m.Contains(Tirescan.Gui.Properties.Strings.AcknowledgeAfter)));
            var question = Shown.First(m => m.Contains(Tirescan.Gui.Properties.Strings.AcknowledgeAfter));
            Assert.Equal(question.IndexOf(Tirescan.Gui.Properties.Strings.AcknowledgeAfter), question.LastIndexOf(Tirescan.Gui.Properties.Strings.AcknowledgeAfter));
        });
    }

    [Fact]
    public void DevicePageRunsTheAxisTestsResetsAndOpensTheFirmwareUpdate()
    {
        RunJob(async form =>
        {
            var device = (BaseBsmDevice)await ConnectStandIn();
            var server = Server.Value;
            device.SetMeasurementCounter(7);
            await WithDialog<DeviceSettingsDlg, DialogResult>(GuiController.Instance.ShowDeviceDlg, async dlg =>
            {
                var page = TestApp.All(dlg).OfType<DevicePageBsm>().Single();
                T Find<T>(string name) where T : Control => TestApp.All(page).OfType<T>().Single(c => c.Name == name);

                await Click(page, "btnStartReference");
                await Until(() => server.IsReferenced && Find<CheckBox>("checkIsReferenced").Checked);
                await Click(page, "btnGotoEnd");
                await TestApp.WaitUntil(() => server.Position == 400);
                Find<Tirescan.Forms.NumericTextBox>("numDriveToPos").Value = 120;
                await Click(page, "btnDriveAbs");
                await TestApp.WaitUntil(() => server.Position == 120);
                await Click(page, "btnGotoHome");
                await TestApp.WaitUntil(() => server.Position == 10);

                // The laser box shows what the device reports after each switch.
                var laser = Find<CheckBox>("checkLaser");
                laser.Checked = false;
                laser.Checked = true;
                Assert.True(laser.Checked);
                await Click(page, "btnTestBeep");
                await Click(page, "btnResetMeasurementCounter");
                await TestApp.WaitUntil(() => device.GetMeasurementCounter() == 0);

                // The firmware update closes the device dialog and opens the update form of part 010 in this process.
                var update = TestApp.All(page).OfType<ToolStrip>().SelectMany(t => t.Items.OfType<ToolStripItem>()).Single(i => i.Name == "tbtnUpdateFw");
                page.BeginInvoke(new Action(update.PerformClick));
                await TestApp.WaitUntil(() => Application.OpenForms.Cast<Form>().Any(f => f.Visible && f.GetType().Namespace == "LANNELIO.Devices.FwUpdate"));
                Assert.Empty(Unexpected);
                Application.OpenForms.Cast<Form>().First(f => f.GetType().Namespace == "LANNELIO.Devices.FwUpdate").Close();
            });
        });
    }

    [Fact]
    public void NewerFirmwareInTheFolderIsOfferedOnConnect()
    {
        // The firmware folder holds a signed firmware newer than the device's (1.18.0.1) for its product and hardware.
        var folder = Path.Combine(Path.GetTempPath(), "MeasureJobsTests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        var update = Path.Combine(folder, "stp1.bsm");
        using (var zip = ZipFile.Open(update, ZipArchiveMode.Create))
        {
            using (var writer = new StreamWriter(zip.CreateEntry(BsmFwController.VERSION_ENTRY).Open()))
                writer.Write("1.19.2.0");
            using (var writer = new StreamWriter(zip.CreateEntry("bin/bsm_app").Open()))
                writer.Write("application 1.19.2.0");
        }
        using (var signed = ZipFile.Open(Path.Combine(folder, "STP1_HW1_1.19.2.0.zip"), ZipArchiveMode.Create))
            signed.CreateEntryFromFile(update, "stp1.bsm");
        var settings = LANNELIO.Devices.FwUpdate.Properties.Settings.Default;
        var firmwareDirectory = settings.FirmwareDirectory;
        RunJob(async form =>
        {
            try
            {
                settings.FirmwareDirectory = folder;

                // The program asks (a message box on the GUI thread, which may come before the device dialog has
                // closed) whether to update. The update itself runs through the update form as the device page's button
                // opens it (DevicePage...): the user declines here, so that the device is left as it was (the
                // program then offers no more updates in this session).
                async Task Decline()
                {
                    Form question = null;
                    await TestApp.WaitUntil(() => (question = Application.OpenForms.Cast<Form>()
                        .FirstOrDefault(f => f.Visible && f.Text == Tirescan.Gui.Properties.Strings.DeviceIsOutdatedTitle)) != null, 60000);
                    question.BeginInvoke(new Action(() => question.DialogResult = DialogResult.No));
                    await TestApp.WaitUntil(() => !question.Visible);
                }
                var declined = Decline();
                await ConnectStandIn();
                await declined;
                await Task.Delay(1000);
                Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f.GetType().Namespace == "LANNELIO.Devices.FwUpdate" && f.Visible);
                Assert.Equal("1.18.0.1", Server.Value.Firmware);
                Assert.Empty(Unexpected);
            }
            finally
            {
                settings.FirmwareDirectory = firmwareDirectory;
            }
        });
    }
}
