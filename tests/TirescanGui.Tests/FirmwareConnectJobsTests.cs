using System.IO.Compression;
using System.Reflection;
using LANNELIO.Devices.FwUpdate;
using Tirescan.Core;
using Tirescan.Gui;
using static TirescanGui.Tests.DeviceJobsTests;
using static TirescanGui.Tests.TestApp;

namespace TirescanGui.Tests;

/// <summary>
/// Connects from the device dialog with newer firmware in the firmware folder, in a process of its own (the
/// update that one connect starts leaves the stand-in device updated and found again).
/// </summary>
public class FirmwareConnectJobsTests
{
    private static readonly FieldInfo hideUpdatePopup = typeof(GuiController).GetField("hideUpdatePopup", BindingFlags.NonPublic | BindingFlags.Instance)!;

    /// <returns>A firmware folder that holds a signed firmware newer than the device's (1.18.0.1), as in MeasureJobsTests.</returns>
    private static string NewerFirmwareFolder()
    {
        var folder = Path.Combine(Path.GetTempPath(), "DeviceJobsTests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        var update = Path.Combine(folder, "stp1.bsm");
        using (var zip = ZipFile.Open(update, ZipArchiveMode.Create))
            using (var writer = new StreamWriter(zip.CreateEntry(BsmFwController.VERSION_ENTRY).Open()))
                writer.Write("1.19.2.0");
        using (var signed = ZipFile.Open(Path.Combine(folder, "STP1_HW1_1.19.2.0.zip"), ZipArchiveMode.Create))
            signed.CreateEntryFromFile(update, "stp1.bsm");
        return folder;
    }

    /// <returns>
    /// A timer (not started) that answers the firmware question Yes where <paramref name="yes"/> says so, else No, and
    /// closes the update window once the update has ended (the window refuses to close while it runs), after
    /// <paramref name="updated"/>.
    /// </returns>
    private static System.Windows.Forms.Timer Answering(Func<bool> yes, Action updated)
    {
        var answer = new System.Windows.Forms.Timer { Interval = 100 };
        answer.Tick += (s, e) =>
        {
            foreach (var window in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.DialogResult == DialogResult.None).ToList())
            {
                if (window.Text == Tirescan.Gui.Properties.Strings.DeviceIsOutdatedTitle)
                    window.DialogResult = yes() ? DialogResult.Yes : DialogResult.No;
                else if (All(window).OfType<UpdateSuccessfulPage>().Any())
                {
                    updated();
                    window.Close();
                }
            }
        };
        return answer;
    }

    [Fact]
    public void ConnectsWithNewerFirmwareInTheFolder()
    {
        var folder = NewerFirmwareFolder();
        var settings = LANNELIO.Devices.FwUpdate.Properties.Settings.Default;
        var firmwareDirectory = settings.FirmwareDirectory;
        Run(async (form, boxes) =>
        {
            // The questions are answered No, the first Yes, which opens the update form of part 010 (the update itself
            // is MeasureJobsTests' job): it is closed once the device is updated.
            var asked = 0;
            var updated = false;
            // The device is found again with its former firmware, so that the next connect is asked about.
            using var answer = Answering(() => ++asked == 1, () => { Server.Firmware = "1.18.0.1"; updated = true; });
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
                    // Connected and linked (the update that Yes starts removes the device afterwards). A No is
                    // waited for until the program has taken it, before the next connect resets it.
                    Assert.Equal(DialogResult.OK, connected);
                    await WaitUntil(() => asked > i && updated && (i == 0 || (bool)hideUpdatePopup.GetValue(Gui)) && !Application.OpenForms.Cast<Form>().Any(f => f.Visible && f != form), 60000);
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

    [Fact]
    public void YesToTheFirmwareQuestionIsAskedOnce()
    {
        var settings = LANNELIO.Devices.FwUpdate.Properties.Settings.Default;
        var firmwareDirectory = settings.FirmwareDirectory;
        Run(async (form, boxes) =>
        {
            // The question is answered Yes (any later one No); the update window is closed once the update is done.
            var asked = 0;
            using var answer = Answering(() => ++asked == 1, () => { });
            try
            {
                settings.FirmwareDirectory = NewerFirmwareFolder();
                hideUpdatePopup.SetValue(Gui, false);
                answer.Start();
                await MeasureJobsTests.ConnectStandIn();
                // The device is found again with the new firmware and connected.
                await WaitUntil(() => Controller.Instance.GetDevice() is { IsConnected: true } device && device.FmVersion == new Version(1, 19, 2, 0), 120000);
                Assert.Equal(1, asked);
            }
            finally
            {
                Gui.UnlinkDevice();
                await Task.Run(Controller.Instance.DisconnectDevice);
                Server.Firmware = "1.18.0.1";
                settings.FirmwareDirectory = firmwareDirectory;
            }
        });
    }
}
