using System.IO.Compression;
using System.Reflection;
using BsmDeviceStandIn;
using LANNELIO.Devices;
using LANNELIO.Devices.FwUpdate;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Forms;
using Tirescan.Gui;
using static TirescanGui.Tests.TestApp;

namespace TirescanGui.Tests;

/// <summary>
/// Issues 25 and 29: jobs on a device connected from the device dialog (the BSM device stand-in of
/// MeasureJobsTests): views and parameter sets of a tire measured in the session, the device page's
/// I/O test, connects with newer firmware at hand.
/// </summary>
public class DeviceJobsTests
{
    private static BsmDeviceServer Server => ((Lazy<BsmDeviceServer>)typeof(MeasureJobsTests).GetField("Server", BindingFlags.NonPublic | BindingFlags.Static)!.GetValue(null)).Value;

    /// <summary>
    /// Runs the steps in the main window. Message boxes are answered with the first button whose text
    /// <paramref name="answer"/> gives for them (null: they are collected in <paramref name="boxes"/> and cancelled).
    /// At the end the device is disconnected and unlinked.
    /// </summary>
    private static void Run(Func<MainForm, List<string>, Task> steps, Func<BigMessageBox, string> answer = null) => RunMainWindow(async form =>
    {
        var boxes = new List<string>();
        using var timer = new System.Windows.Forms.Timer { Interval = 200 };
        timer.Tick += (s, e) =>
        {
            foreach (var box in Application.OpenForms.OfType<BigMessageBox>().Where(b => b.Visible && b.DialogResult == DialogResult.None).ToList())
            {
                var text = box.Text.StartsWith(Tirescan.Gui.Properties.Strings.StartReferenceQuestionTitle.Split('{')[0]) ? "OK" : answer?.Invoke(box);
                boxes.Add(box.Text + ": " + box.Message);
                var button = All(box).OfType<Button>().FirstOrDefault(b => b.Visible && b.Text == text);
                if (button != null)
                    button.PerformClick();
                else
                    box.DialogResult = DialogResult.Cancel;
            }
        };
        timer.Start();
        try
        {
            await steps(form, boxes);
        }
        finally
        {
            Gui.UnlinkDevice();
            await Task.Run(Controller.Instance.DisconnectDevice);
        }
    }, 240000);

    [Fact]
    public void MeasuredTireOpensItsDepthLineAndTheParameterSets() => Run(async (form, boxes) =>
    {
        await MeasureJobsTests.ConnectStandIn();
        Gui.NewProject(new SingleTireProject());
        var tire = ((SingleTireProject)Controller.Instance.Project).Tire;
        var measure = All(form).OfType<Button>().Single(b => b.Name == "btnMeasure" && b.Visible);
        await WaitUntil(() => measure.Enabled, 60000);
        measure.BeginInvoke(new Action(measure.PerformClick));
        await WaitUntil(() => !Gui.IsMeasuring && tire.IsRated, 60000);
        boxes.Clear();

        var box = All(form).OfType<TireBox>().Single(b => b.Tire == tire);
        Field<CheckBox>(box, "checkTabDepthLine").Checked = true;
        Assert.Contains(All(box), c => c is DepthLineView);
        await MeasureJobsTests.WithDialog<ParametersetDlg, bool>(() =>
        {
            Click(All(form).OfType<Control>().Single(c => c.Name == "btnEditParametersets"));
            return true;
        }, async dlg =>
        {
            dlg.Close();
            await Task.Yield();
        });
        Assert.Empty(boxes);
    });

    [Fact]
    public void DevicePageRunsTheIOTest() => Run(async (form, boxes) =>
    {
        await MeasureJobsTests.ConnectStandIn();
        var tests = Server.IOTests;
        await MeasureJobsTests.WithDialog<DeviceSettingsDlg, DialogResult>(Gui.ShowDeviceDlg, async dlg =>
        {
            var cycles = new List<double>();
            using (var numbers = new System.Windows.Forms.Timer { Interval = 100 })
            {
                // The cycle count 0 is refused (the box keeps its minimum, 1); the delay is taken as offered.
                numbers.Tick += (s, e) =>
                {
                    foreach (var number in Application.OpenForms.OfType<NumericDlg>().Where(d => d.Visible && d.DialogResult == DialogResult.None).ToList())
                    {
                        if (number.Unit != "ms")
                        {
                            number.Value = 0;
                            cycles.Add(number.Value);
                        }
                        number.ButtonOk.PerformClick();
                    }
                };
                numbers.Start();
                Click(All(dlg).OfType<Button>().Single(b => b.Name == "btnTestIOs"));
            }
            Assert.Equal(new[] { 1d }, cycles);
            dlg.Close();
            await Task.Yield();
        });
        Assert.Equal(tests + 1, Server.IOTests);
        // The question was asked; WPF's result window doesn't load under Mono, which the handler reports as an error.
        Assert.Equal(2, boxes.Count);
    }, box => box.Message == Tirescan.Gui.Properties.Strings.TestPlugConnectedQ ? "OK" : null);

    [Fact]
    public void ConnectsWithNewerFirmwareInTheFolder()
    {
        // The firmware folder holds a signed firmware newer than the device's (1.18.0.1), as in MeasureJobsTests.
        var folder = Path.Combine(Path.GetTempPath(), "DeviceJobsTests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        var update = Path.Combine(folder, "stp1.bsm");
        using (var zip = ZipFile.Open(update, ZipArchiveMode.Create))
            using (var writer = new StreamWriter(zip.CreateEntry(BsmFwController.VERSION_ENTRY).Open()))
                writer.Write("1.19.2.0");
        using (var signed = ZipFile.Open(Path.Combine(folder, "STP1_HW1_1.19.2.0.zip"), ZipArchiveMode.Create))
            signed.CreateEntryFromFile(update, "stp1.bsm");
        var settings = LANNELIO.Devices.FwUpdate.Properties.Settings.Default;
        var firmwareDirectory = settings.FirmwareDirectory;
        var hideUpdatePopup = typeof(GuiController).GetField("hideUpdatePopup", BindingFlags.NonPublic | BindingFlags.Instance)!;
        Run(async (form, boxes) =>
        {
            // The questions are answered No, the first Yes, which opens the update form of part 010 (the update itself
            // is MeasureJobsTests' job): it is closed once the device is updated.
            var asked = 0;
            var updated = false;
            using var answer = new System.Windows.Forms.Timer { Interval = 100 };
            answer.Tick += (s, e) =>
            {
                foreach (var window in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.DialogResult == DialogResult.None).ToList())
                {
                    if (window.Text == Tirescan.Gui.Properties.Strings.DeviceIsOutdatedTitle)
                        window.DialogResult = ++asked == 1 ? DialogResult.Yes : DialogResult.No;
                    else if (window.GetType().Namespace == "LANNELIO.Devices.FwUpdate" && Server.Firmware != "1.18.0.1")
                    {
                        // The device is found again with its former firmware, so that the next connect is asked about.
                        Server.Firmware = "1.18.0.1";
                        window.Close();
                        updated = true;
                    }
                }
            };
            try
            {
                // The device is found and once connected before the firmware is at hand.
                await MeasureJobsTests.ConnectStandIn();
                Gui.UnlinkDevice();
                await Task.Run(Controller.Instance.DisconnectDevice);
                settings.FirmwareDirectory = folder;
                answer.Start();
                for (var i = 0; i < 10; i++)
                {
                    // Each connect is asked about as the first of a session (a declined update is not offered again).
                    hideUpdatePopup.SetValue(Gui, false);
                    await WaitUntil(() => Controller.Instance.GetAvailableDevices().Any(d => d.Serialnumber == Server.Serialnumber), 60000);
                    var connected = await MeasureJobsTests.WithDialog<SelectDeviceDlg, DialogResult>(Gui.ShowDeviceDlg, async dlg =>
                    {
                        await WaitUntil(() => dlg.SelectedDevice?.Serialnumber == Server.Serialnumber);
                        dlg.ButtonOk.PerformClick();
                    });
                    // Connected and linked (the update that Yes starts removes the device afterwards).
                    Assert.Equal(DialogResult.OK, connected);
                    await WaitUntil(() => asked > i && updated && !Application.OpenForms.Cast<Form>().Any(f => f.Visible && f != form), 60000);
                    Gui.UnlinkDevice();
                    await Task.Run(Controller.Instance.DisconnectDevice);
                }
            }
            finally
            {
                settings.FirmwareDirectory = firmwareDirectory;
            }
        });
    }
}
