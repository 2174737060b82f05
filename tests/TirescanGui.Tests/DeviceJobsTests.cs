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
/// Jobs on a device connected from the device dialog (the BSM device stand-in of
/// MeasureJobsTests): views and parameter sets of a tire measured in the session, the device page's
/// I/O test; connects with newer firmware at hand are FirmwareConnectJobsTests'.
/// </summary>
public class DeviceJobsTests
{
    internal static BsmDeviceServer Server => ((Lazy<BsmDeviceServer>)typeof(MeasureJobsTests).GetField("Server", BindingFlags.NonPublic | BindingFlags.Static)!.GetValue(null)).Value;

    /// <summary>
    /// Runs the steps in the main window. Message boxes are answered with the first button whose text
    /// <paramref name="answer"/> gives for them (null: they are collected in <paramref name="boxes"/> and cancelled).
    /// At the end the device is disconnected and unlinked.
    /// </summary>
    internal static void Run(Func<MainForm, List<string>, Task> steps, Func<BigMessageBox, string> answer = null) => RunMainWindow(async form =>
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
    public void ClosingTheDevicePageWithoutEditsLeavesTheDeviceValues() => Run(async (form, boxes) =>
    {
        var device = (BaseBsmDevice)await MeasureJobsTests.ConnectStandIn();
        var values = (device.AutoStopDistance, device.GetSpeed(), device.GetMeasurementCounter());
        await MeasureJobsTests.WithDialog<DeviceSettingsDlg, DialogResult>(Gui.ShowDeviceDlg, async dlg =>
        {
            await Task.Yield();
            dlg.Close();
        });
        Assert.Equal(values, (device.AutoStopDistance, device.GetSpeed(), device.GetMeasurementCounter()));
    });

    [Fact]
    public void DeviceListNamesTheDeviceByProductAndSerialNumber() => Run(async (form, boxes) =>
    {
        var serialnumber = Server.Serialnumber;
        if (!Gui.ServicesStarted)
            await Gui.StartServicesAsync();
        await WaitUntil(() => Controller.Instance.GetAvailableDevices().Any(d => d.Serialnumber == serialnumber));
        await MeasureJobsTests.WithDialog<SelectDeviceDlg, DialogResult>(Gui.ShowDeviceDlg, async dlg =>
        {
            await WaitUntil(() => dlg.SelectedDevice?.Serialnumber == serialnumber);
            var list = All(dlg).OfType<ListBox>().Single();
            Assert.Equal("STP1 " + serialnumber, list.GetItemText(list.SelectedItem));
            dlg.Close();
        });
    });

    [Fact]
    public void DisconnectingFromTheDevicePageShowsNoError() => Run(async (form, boxes) =>
    {
        await MeasureJobsTests.ConnectStandIn();
        boxes.Clear();
        await MeasureJobsTests.WithDialog<DeviceSettingsDlg, DialogResult>(Gui.ShowDeviceDlg, async dlg =>
        {
            All(dlg).OfType<ToolStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>()).Single(i => i.Name == "btnDisconnect").PerformClick();
            await Task.Delay(1500);
            dlg.Close();
        });
        await Task.Delay(1500);
        Assert.False(Controller.Instance.GetDevice()?.IsConnected ?? false);
        Assert.Empty(boxes);
    });
}
