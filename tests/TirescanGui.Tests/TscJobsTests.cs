using DORVEZA.Devices;
using LANNELIO;
using LANNELIO.Devices;
using LANNELIO.Devices.Cameras;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Gui;

namespace TirescanGui.Tests;

/// <summary>
/// The TSC station as the program's fixed device (Device.info in its program data folder), its
/// PLC simulated (simulate_sps), cameras and line sensor from the stand-ins on this machine. The station is the
/// device of the whole process, so this class runs in a process of its own (its first test opens the main window).
/// </summary>
public class TscJobsTests
{
    /// <summary>
    /// Writes the station config and the Device.info that GuiController.Init reads when the main window opens;
    /// returns the Device.info path (deleted once read: other processes on this machine must not see it).
    /// </summary>
    private static readonly Lazy<string> DeviceInfo = new(() =>
    {
        Environment.SetEnvironmentVariable(BCamera.STANDIN_SERIALS_VARIABLE, "CAM-L;CAM-R");
        // The tire center finder is started relative to the working directory: the program's folder.
        Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
        var config = Path.Combine(Path.GetTempPath(), "tsc-" + Guid.NewGuid().ToString("N") + ".xml");
        new TscConfig
        {
            SimulateSps = true,
            SensorIP = "127.0.0.1",
            TireCameraLeftSerialNumber = "CAM-L",
            TireCameraRightSerialNumber = "CAM-R",
            TireCameraLeftPixelToMM = 0.5f,
            TireCameraRightPixelToMM = 0.5f,
            GripperWayPerRotation = 400,
            GripperEncoderImpulsesPerRotation = 100,
            MeasureTravelLengthMm = 20,
            ImageDetectionScale = 400,
            MinimumTireSizePercent = 20,
            EdgeDetectionThreshold = 20,
        }.SaveConfig(config);
        var path = ApplicationPaths.GetProgramDataPath(false, true) + "Device.info";
        new LANNELIO.Devices.DeviceInfo { DeviceType = "TSC", SerialNumber = "TSC-SIM", HWVersionString = "1.0.1", ConfigPath = config }.SaveDeviceInfo(path);
        return path;
    });

    /// <summary>
    /// Runs the steps in the main window with the station connected as the program connects its fixed device. Message
    /// boxes are answered as a user would ("Understood", else Yes/OK) and their texts handed to the steps.
    /// </summary>
    private static void RunStation(Func<MainForm, TscDevice, List<string>, Task> steps)
    {
        var deviceInfo = DeviceInfo.Value;
        try
        {
            TestApp.RunMainWindow(async form =>
            {
                File.Delete(deviceInfo);
                var device = Assert.IsType<TscDevice>(GuiController.Instance.FixedDevice);
                if (!GuiController.Instance.ServicesStarted)
                    await GuiController.Instance.StartServicesAsync();
                await TestApp.WaitUntil(() => device.IsConnected && device.IsSpsConnected, 60000);
                var messages = new List<string>();
                using var answer = new System.Windows.Forms.Timer { Interval = 200 };
                answer.Tick += (s, e) =>
                {
                    foreach (var box in Application.OpenForms.OfType<Tirescan.Forms.BigMessageBox>().Where(b => b.Visible).ToList())
                    {
                        messages.Add(box.Message);
                        var understood = TestApp.All(box).OfType<Button>().FirstOrDefault(b => b.Visible && b.Text == Tirescan.Gui.Properties.Strings.Understood);
                        if (understood != null)
                            understood.PerformClick();
                        else
                            box.DialogResult = DialogResult.Yes;
                    }
                };
                answer.Start();
                try
                {
                    await steps(form, device, messages);
                }
                finally
                {
                    // No device is left connected at the end.
                    await Task.Run(Controller.Instance.DisconnectDevice);
                }
            }, 180000);
        }
        finally
        {
            File.Delete(deviceInfo);
        }
    }

    private static Control Find(Control root, string name) => TestApp.All(root).Single(c => c.Name == name);

    /// <summary>Clicks the button from the message loop, as a user's click comes, once it is enabled.</summary>
    private static async Task Click(Control root, string name)
    {
        var button = (Button)Find(root, name);
        await TestApp.WaitUntil(() => button.Enabled);
        button.BeginInvoke(new Action(button.PerformClick));
        await Task.Delay(300);
    }

    /// <summary>The measured tires of the current project.</summary>
    private static BaseTireMap[] RatedTires() => Assert.IsType<CustomTireProject>(Controller.Instance.Project).Tires.Where(t => t.IsRated).ToArray();

    /// <summary>Pushes and releases the start button on the station's panel.</summary>
    private static void PressStart(TscDevice device)
    {
        var start = device.GetAllSpsVariableStates().Keys.First(v => v.VariableName == "MAIN.Starttaster");
        device.SetSpsVariable(start, true);
        device.SetSpsVariable(start, false);
    }

    [Fact]
    public void ManualMovesAutoModeAndAMeasurement()
    {
        RunStation(async (form, device, messages) =>
        {
            // The fixed station brings its own control bar, which shows the station's status.
            var bar = Assert.IsType<TscControlBar>(form.ControlBar);
            await TestApp.WaitUntil(() => Find(bar, "lblTscStatus").Text == DORVEZA.Devices.Properties.Strings.Ready);

            // Device page: manual mode (its warning understood), left lift to its pickup position and back, gripper
            // closed and opened, each shown by its LED; then automatic mode again.
            // Under Mono the dialog sometimes closes at once on its first opening (not traced): it is opened again then.
            var opened = false;
            for (var attempt = 0; !opened && attempt < 3; attempt++)
                await MeasureJobsTests.WithDialog<DeviceSettingsDlg, DialogResult>(GuiController.Instance.ShowDeviceDlg, async dlg =>
                {
                    opened = true;
                    var page = TestApp.All(dlg).OfType<DevicePageTsc>().Single();
                    bool Led(string name) => ((Tirescan.Forms.LedControl)Find(page, name)).On;
                    var manual = (CheckBox)Find(page, "toggleAutoManualMode");
                    manual.Checked = true;
                    await TestApp.WaitUntil(() => device.GetManualMode() && manual.Checked && Find(page, "groupManualControl").Enabled);
                    // Each control of the manual control lies in its group, none over another.
                    var area = Find(page, "groupManualControl").RectangleToScreen(Find(page, "groupManualControl").ClientRectangle);
                    var cells = Find(page, "tableLayoutPanel1").Controls.Cast<Control>().Where(c => c.Visible).Select(c => c.RectangleToScreen(c.ClientRectangle)).ToArray();
                    Assert.All(cells, r => Assert.True(area.Contains(r), $"{r} outside the manual control {area}."));
                    Assert.DoesNotContain(cells, a => cells.Any(b => a != b && a.IntersectsWith(b)));
                    await Click(page, "btnLeftLiftGotoPickupPos");
                    await TestApp.WaitUntil(() => device.IsLeftAtPickupPosition && Led("ledLiftLeftIsPickupPos") && !Led("ledLiftLeftIsWaitingPos"));
                    await Click(page, "btnLeftLiftGotoWaitingPos");
                    await TestApp.WaitUntil(() => device.IsLeftAtWaitingPosition && Led("ledLiftLeftIsWaitingPos"));
                    await Click(page, "radioCloseGripper");
                    await TestApp.WaitUntil(() => device.IsGripperClosed && Led("ledGripperIsClosed"));
                    await Click(page, "radioOpenGripper");
                    await TestApp.WaitUntil(() => device.IsGripperOpened && Led("ledGripperIsOpened"));
                    manual.Checked = false;
                    await TestApp.WaitUntil(() => !device.GetManualMode() && !Find(page, "groupManualControl").Enabled);
                    dlg.Close();
                });
            Assert.Equal(new[] { Tirescan.Gui.Properties.Strings.ManualModeControlWarning }, messages);

            // Automatic mode: the station's start button measures a tire of the custom project: photo, scan (four 8 mm
            // grooves), rating.
            var rated = RatedTires();
            PressStart(device);
            await TestApp.WaitUntil(() => !GuiController.Instance.IsMeasuring && RatedTires().Except(rated).Any(), 90000);
            var tire = RatedTires().Except(rated).Single();
            Assert.NotEmpty(tire.Pictures);
            Assert.InRange(Controller.Instance.MeasureAllDepth(tire).Max(), 7.5f, 8.5f);

            // On the one device with tire camera lighting: photo settings -> lighting page -> the
            // station's photo light left 80 %.
            try
            {
                await MeasureJobsTests.WithDialog<SettingsForm, DialogResult>(() => GuiController.Instance.ShowSettingsDlg(ESettingsTabs.TirePhotoSettings), async settings =>
                {
                    await MeasureJobsTests.WithDialog<LightingSettingsDlg, bool>(() => { ((Button)Find(settings, "btnOpenTCLightingSettings")).PerformClick(); return true; }, async dlg =>
                    {
                        var left = (Tirescan.Forms.UpDownNumericTextBox)Find(dlg, "numTCLightLeftCaptureBrightness");
                        Assert.Equal(100, left.Value);
                        left.Value = 80;
                        dlg.ButtonOk.PerformClick();
                        await Task.Yield();
                    });
                    settings.Close();
                });
                var photo = device.GetTireCameraLightingProfiles().OfType<LANNELIO.Devices.Lighting.DuoLightingProfile>().Single(p => p.ProfileKey == "PhotoBrightness");
                Assert.Equal((0.8f, 1f), (photo.LeftBrightness, photo.RightBrightness));
                Assert.Single(messages);
            }
            finally
            {
                device.SetTireCameraLightingProfiles(device.GetDefaultTireCameraLightingProfiles());
            }
        });
    }
}
