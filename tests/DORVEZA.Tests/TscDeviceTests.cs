using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DORVEZA.Devices;
using LANNELIO.Devices;
using Xunit;
using ErrorStrings = DORVEZA.Devices.Properties.ErrorStrings;
using Strings = DORVEZA.Devices.Properties.Strings;

namespace DORVEZA.Tests
{
    public class TscDeviceTests
    {
        /// <summary>Starts a measurement the way the program does: on the machine's start button.</summary>
        private static Task<bool> MeasureOnStartButton(TscDevice device)
        {
            var result = new TaskCompletionSource<bool>();
            device.StartButtonPressed += (s, e) => Task.Run(() =>
            {
                try { result.TrySetResult(device.Measure(new TscDeviceMeasurementParams { ProjectUid = "P1" }, CancellationToken.None)); }
                catch (Exception ex) { result.TrySetException(ex); }
            });
            device.SetSpsVariable(device.Variable("MAIN.Starttaster"), true);
            return result.Task;
        }

        [Fact]
        public void ConnectsTheSimulatedStationWithCamerasAndSensor()
        {
            var device = Station.Connect();
            try
            {
                Assert.True(device.IsConnected);
                Assert.True(device.IsSpsConnected);
                Assert.True(device.TireCameraLeft.IsConnected);
                Assert.True(device.TireCameraRight.IsConnected);
                Assert.True(device.Sensor.IsConnected);
                Assert.Same(device.TireCameraLeft, device.TireCamera);
            }
            finally { device.Disconnect(); }
            Assert.False(device.IsSpsConnected);
            Assert.False(device.Sensor.IsConnected);
        }

        [Fact]
        public void DeviceStatusFollowsTheStationSignals()
        {
            var device = new TscDevice(new DeviceDescriptor("TSC", "TSC-TEST"));
            device.LoadConfig(Station.WriteConfig());
            Assert.Equal(ErrorStrings.NOT_CONNECTED, device.GetDeviceStatus().StatusText);
            device.Connect(CancellationToken.None);
            try
            {
                var status = device.GetDeviceStatus();
                Assert.Equal(Strings.Ready, status.StatusText);
                Assert.Equal(DeviceStatus.EStatusLevel.Ok, status.StatusLevel);

                device.SetManualMode(true);
                Assert.Equal(Strings.ManualModeActive, device.GetDeviceStatus().StatusText);
                device.SetManualMode(false);

                device.MoveLeftLiftPickupPosition(true);
                Assert.True(Station.Until(() => device.IsLeftAtPickupPosition));
                Assert.Equal(Strings.StackTooHigh, device.GetDeviceStatus().StatusText);

                device.ForceInput("MAIN.xTuerschalterRechts", false);
                Assert.True(Station.Until(() => device.GetDeviceStatus().StatusText == Strings.DoorRightOpened));
                Assert.Equal(DeviceStatus.EStatusLevel.Warning, device.GetDeviceStatus().StatusLevel);
            }
            finally { device.Disconnect(); }
        }

        [Fact]
        public void ReferenceIsAlwaysAvailableAndTheReferenceDriveIsResetWithManualMode()
        {
            var device = Station.Connect();
            try
            {
                device.ResetReference();
                Assert.False(device.IsReferenced);
                device.Reference();
                Assert.True(device.IsReferenced);
                Assert.True(device.IsAtHome);

                device.SetManualMode(true);
                device.ReferenceDrive(true);
                Assert.True(device.ReadSpsVariable("MAIN.xReferenzfahrt"));
                device.SetManualMode(false);
                Assert.False(device.ReadSpsVariable("MAIN.xReferenzfahrt"));
            }
            finally { device.Disconnect(); }
        }

        [Fact]
        public void GripperOpensClosesAndMoves()
        {
            var device = Station.Connect();
            try
            {
                Assert.True(device.IsGripperOpened);
                device.SetOpenGripper(false);
                Assert.True(Station.Until(() => device.IsGripperClosed && !device.IsGripperOpened));
                Assert.False(device.GetOpenGripper());
                device.SetOpenGripper(true);
                Assert.True(Station.Until(() => device.IsGripperOpened && !device.IsGripperClosed));

                device.SetManualMode(true);
                device.SetGripperOffsetLeft(12.5f);
                device.MoveGripperLeft(true);
                Assert.Equal(12.5f, device.ReadSpsVariable<float>("MAIN.iDORVEZALiftkorrekturLinks"));
                Assert.True(device.ReadSpsVariable("MAIN.xGreiferNachLinks"));
                device.SetManualMode(false);
                Assert.False(device.ReadSpsVariable("MAIN.xGreiferNachLinks"));
            }
            finally { device.Disconnect(); }
        }

        [Fact]
        public void LiftsMoveUpDownAndToTheirPositions()
        {
            var device = Station.Connect();
            try
            {
                Assert.True(device.IsLeftLiftAtBottom);
                device.MoveLeftLiftUp(true);
                Assert.True(Station.Until(() => device.IsLeftLiftAtTop && !device.IsLeftLiftAtBottom));
                device.MoveRightLiftPickupPosition(true);
                Assert.True(Station.Until(() => device.IsRightAtPickupPosition && !device.IsRightAtWaitingPosition));
                device.MoveRightLiftDown(true);
                Assert.True(Station.Until(() => device.IsRightLiftAtBottom && !device.IsRightLiftAtTop));
            }
            finally { device.Disconnect(); }
        }

        [Fact]
        public async Task MeasurementOnTheStartButtonReturnsTheTreadProfileAndCentersTheGripper()
        {
            var device = Station.Connect();
            try
            {
                Assert.True(await MeasureOnStartButton(device).WaitAsync(TimeSpan.FromSeconds(30)));

                Assert.NotNull(device.GetLastTirePhoto());
                // Tire 60 px right of the image centre, left camera centre at +20 px, 0.5 mm/px:
                // the gripper goes -(60 - 20) * 0.5 = -20 mm.
                Assert.Equal(-20f, device.ReadSpsVariable<float>("MAIN.iDORVEZALiftkorrekturLinks"));

                Assert.True(device.IsMeasureDataAvailable);
                var grid = device.PopMeasuredData();
                // Width counts the scan lines of the tire, Height the points of a line.
                Assert.True(grid.Width >= 100, "lines: " + grid.Width);
                // Across a line the profile steps by the 8 mm groove depth.
                var line = Enumerable.Range(0, grid.Height).Select(p => grid.Z[grid.Width / 2, p]).Where(z => z != grid.InvalidValue).ToArray();
                var steps = line.Zip(line.Skip(1), (a, b) => Math.Abs(a - b)).ToArray();
                Assert.Contains(steps, s => Math.Abs(s - 8) < 0.5);
                Assert.Equal(Strings.Ready, device.GetDeviceStatus().StatusText);
            }
            finally { device.Disconnect(); }
        }

        [Fact]
        public void AbsentPlcLeavesTheStationWithoutSps()
        {
            var device = Station.Connect(simulateSps: false);
            try
            {
                Assert.True(device.IsConnected);
                Assert.False(device.IsSpsConnected);
                var status = device.GetDeviceStatus();
                Assert.Equal(ErrorStrings.SPS_NOT_CONNECTED, status.StatusText);
                Assert.Equal(DeviceStatus.EStatusLevel.Error, status.StatusLevel);
                Assert.ThrowsAny<Exception>(() => device.SetOpenGripper(true));
            }
            finally { device.Disconnect(); }
        }

        [Fact]
        public async Task EmergencyStopCancelsTheRunningMeasurement()
        {
            var device = Station.Connect();
            try
            {
                var stops = 0;
                device.EmergencyStopChanged += (s, e) => stops++;
                var measurement = MeasureOnStartButton(device);
                Assert.True(Station.Until(() => device.ReadSpsVariable("MAIN.xReifenfoerdern"), 20000));
                device.ForceInput("MAIN.xSicherheitunterbrochen", true);

                Assert.False(await measurement.WaitAsync(TimeSpan.FromSeconds(20)));
                Assert.True(device.IsEmergencyStopPushed);
                Assert.Equal(1, stops);
                Assert.False(device.IsMeasuring);
                Assert.Equal(ErrorStrings.EMERGENCY_STOP_TRIGGERED, device.GetDeviceStatus().StatusText);
                Assert.False(device.ReadSpsVariable("MAIN.xDORVEZAFreigabeProzess"));
            }
            finally { device.Disconnect(); }
        }

        [Fact]
        public async Task MeasurementNeedsTheStartButtonAndTimesOutWhenTheMachineDoesNotRun()
        {
            var device = Station.Connect();
            try
            {
                Assert.Throws<WarningException>(() => device.Measure(new TscDeviceMeasurementParams(), CancellationToken.None));

                // In manual mode the machine does not answer the process release.
                device.SetManualMode(true);
                var error = await Assert.ThrowsAsync<TimeoutException>(() => MeasureOnStartButton(device).WaitAsync(TimeSpan.FromSeconds(30)));
                Assert.Equal(ErrorStrings.PROCESS_TIMEOUT, error.Message);
                Assert.False(device.IsMeasuring);
            }
            finally { device.Disconnect(); }
        }

        [Fact]
        public void ConfigIsSavedAndLoadedIntoTheStation()
        {
            var device = new TscDevice(new DeviceDescriptor("TSC", "TSC-TEST"));
            device.LoadConfig(Station.WriteConfig());
            device.Config.SensorIP = "127.0.0.2";
            device.Config.PhotoStoreDirectory = "photos";
            var path = Path.Combine(Path.GetTempPath(), "tsc-" + Guid.NewGuid().ToString("N"), "config.xml");
            device.SaveConfig(path);

            var loaded = new TscDevice(new DeviceDescriptor("TSC", "TSC-TEST"));
            loaded.LoadConfig(path);
            Assert.Equal("photos", loaded.Config.PhotoStoreDirectory);
            Assert.Equal(new System.Drawing.Point(20, 0), loaded.Config.TireCameraLeftCenterOffset);
            Assert.True(loaded.Config.SimulateSps);
            var sensor = (WSensor)loaded.Sensor;
            Assert.Equal("127.0.0.2", sensor.SensorIp);
            Assert.Equal(4f, sensor.EncoderStepWidth);

            Assert.Throws<FileNotFoundException>(() => loaded.LoadConfig(path + ".missing"));
            File.WriteAllText(path, "<tsc_config><sps_port>no number</sps_port>");
            Assert.Equal(0, TscConfig.LoadConfig(path).SpsPort);
        }
    }
}
