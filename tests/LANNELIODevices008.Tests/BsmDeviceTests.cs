using System.Net;
using BsmDeviceStandIn;
using LANNELIO.Devices;
using LANNELIO.Devices.Bsm.Properties;
using Cmd = LANNELIO.Devices.PacketType;

namespace LANNELIODevices008.Tests
{
    /// <summary>
    /// Each test talks to its own BSM device stand-in on 127.0.0.1 (free ports).
    /// </summary>
    public class BsmDeviceTests : IDisposable
    {
        private readonly BsmDeviceServer server = new BsmDeviceServer("STP1", "SIM0001");
        private readonly Stp1Device device;

        public BsmDeviceTests()
        {
            server.Start();
            device = new Stp1Device(new EthernetDeviceDescriptor("STP1", "SIM0001", new IPEndPoint(IPAddress.Loopback, server.TcpPort)));
        }

        public void Dispose()
        {
            device.Disconnect();
            server.Stop();
        }

        private void ConnectReferenced()
        {
            device.Connect(CancellationToken.None, 5000);
            device.Reference();
        }

        /// <summary>
        /// Starts the drive to the end position and returns once the axis has left home.
        /// </summary>
        private Task StartMoveToEnd()
        {
            var moving = Task.Run(() => device.GotoEndpos());
            Assert.True(SpinWait.SpinUntil(() => device.GetPosition() > 0, 5000));
            return moving;
        }

        [Fact]
        public void DiscoveredDeviceConnectsAndReadsFirmware()
        {
            Settings.Default.BsmDiscoveryAddress = "127.0.0.1";
            Settings.Default.BsmDiscoveryPort = server.DiscoveryPort;
            server.Firmware = "1.18.0.7";
            var productListener = new StpListener();
            var bsmListener = new BsmListener();
            bsmListener.Start();
            try
            {
                var found = bsmListener.GetDevices();

                var stp = Assert.IsType<Stp1Device>(Assert.Single(found));
                Assert.Equal("SIM0001", stp.Serialnumber);
                Assert.Equal(server.TcpPort, stp.EthDescriptor.Endpoint.Port);
                // The same device object is listed again on the next discovery.
                Assert.Same(stp, Assert.Single(bsmListener.GetDevices()));

                stp.Connect(CancellationToken.None, 5000);
                Assert.True(stp.IsConnected);
                Assert.Equal(new Version(1, 18, 0, 7), stp.FmVersion);
                Assert.IsType<LLSensor>(stp.Sensor);
                stp.Disconnect();
            }
            finally
            {
                bsmListener.Stop();
            }
        }

        [Fact]
        public void ReferenceRunAndStatus()
        {
            device.Connect(CancellationToken.None, 5000);
            Assert.False(device.IsReferenced);
            Assert.False(device.IsEmergencyStopPushed);
            Assert.True(device.HasTireCamera);

            device.Reference();
            device.GotoHomepos();

            Assert.True(device.IsReferenced);
            Assert.True(device.IsAtHome);
            Assert.Equal(device.GetHomepos(), device.GetPosition());
            device.SetSpeed(150);
            Assert.Equal(150f, device.GetSpeed());
        }

        [Fact]
        public void MeasurementGivesGridData()
        {
            ConnectReferenced();
            GridData grid = null;
            device.MeasureDataAvailable += (s, e) => grid = device.PopMeasuredData();

            Assert.True(device.Measure(null, CancellationToken.None));

            Assert.NotNull(grid);
            Assert.Equal(160, grid.Width);
            Assert.Equal(120, grid.Height);
            Assert.Equal(1f, grid.X[1, 0] - grid.X[0, 0]);
            Assert.Equal(1f, grid.Y[0, 1] - grid.Y[0, 0]);
            // The top of the crowned tread, and the bottom of a groove 8 mm below the crown there (which lies 0.97 mm lower).
            Assert.Equal(0f, grid.Z[80, 10]);
            Assert.Equal(-8.968f, grid.Z[36, 10], 3);
            Assert.Equal(1, device.GetMeasurementCounter());
        }

        [Fact]
        public void CancelledMeasurementReturnsFalse()
        {
            ConnectReferenced();
            var available = false;
            device.MeasureDataAvailable += (s, e) => available = true;
            using (var cancellation = new CancellationTokenSource(BsmDeviceServer.PROGRESS_INTERVAL))
                Assert.False(device.Measure(null, cancellation.Token));
            Assert.False(available);
            Assert.False(device.IsMeasuring);
        }

        [Fact]
        public void TireCameraGrabsSquarePhoto()
        {
            device.Connect(CancellationToken.None, 5000);

            Assert.True(device.GrabTirePhoto());

            using (var photo = device.PopLastTirePhoto())
            {
                Assert.Equal(480, photo.Width);
                Assert.Equal(480, photo.Height);
            }
            Assert.Null(device.PopLastTirePhoto());
            Assert.IsType<BsmTireCamera>(device.TireCamera);
        }

        [Fact]
        public void ZoomCalibrationRoundTrip()
        {
            device.Connect(CancellationToken.None, 5000);
            var calibration = new HashSet<ZoomPos> { new ZoomPos(120f, 10f), new ZoomPos(380f, 90f) };

            device.SaveZoomCalibration(calibration);
            device.ZoomLens(42.4f);

            Assert.Equal(calibration, device.LoadZoomCalibration());
            Assert.Equal(42f, ((BsmTireCamera)device.TireCamera).GetZoom());
        }

        [Fact]
        public void EmergencyStopIsReportedAndStopsTheAxis()
        {
            ConnectReferenced();
            var changed = new ManualResetEventSlim();
            device.EmergencyStopChanged += (s, e) => changed.Set();
            var moving = StartMoveToEnd();

            server.SetEmergencyStop(true);

            Assert.True(changed.Wait(2000));
            Assert.True(device.IsEmergencyStopPushed);
            Assert.Throws<OperationCanceledException>(() => moving.GetAwaiter().GetResult());
            Assert.Equal("Emergency stop is pushed", Assert.Throws<Exception>(() => device.GotoHomepos()).Message);
        }

        [Fact]
        public void ErrorReplyCarriesDeviceText()
        {
            device.Connect(CancellationToken.None, 5000);

            Assert.Equal("Velocity out of range", Assert.Throws<Exception>(() => device.SetSpeed(1000)).Message);
            Assert.Equal("Axis is not referenced", Assert.Throws<Exception>(() => device.GotoEndpos()).Message);
            Assert.Throws<UnknownCmdException>(() => device.SendCommand(999));
        }

        [Fact]
        public void TimeoutWhenNoReplyInTime()
        {
            ConnectReferenced();

            var request = Assert.Throws<RequestTimeoutException>(() => device.SendCommand(Cmd.GOTO_END, timeoutMs: BsmDeviceServer.PROGRESS_INTERVAL / 4));
            Assert.Contains("GOTO_END", request.Message);
            // The connection stays usable after a timeout.
            Assert.True(device.IsReferenced);
        }

        [Fact]
        public void InProgressRepliesRestartTheTimeout()
        {
            ConnectReferenced();

            // 150 mm at 100 mm/s take 1.5 s, the timeout is 0.75 s.
            device.SendCommand(Cmd.DRIVE_ABS, BitConverter.GetBytes(150f), 3 * BsmDeviceServer.PROGRESS_INTERVAL);

            Assert.Equal(150f, device.GetPosition());
        }

        [Fact]
        public void StopDrivingAbortsTheMove()
        {
            ConnectReferenced();
            var moving = StartMoveToEnd();

            device.StopDriving();

            Assert.Throws<OperationCanceledException>(() => moving.GetAwaiter().GetResult());
            Assert.False(device.IsMoving);
            Assert.InRange(device.GetPosition(), 1f, device.GetEndpos() - 1f);
        }

        [Fact]
        public void LostConnectionFailsPendingRequest()
        {
            ConnectReferenced();
            var disconnected = new ManualResetEventSlim();
            device.ConnectionChanged += (s, e) => { if (!device.IsConnected) disconnected.Set(); };
            var moving = StartMoveToEnd();

            server.DropConnections();

            Assert.True(disconnected.Wait(2000));
            Assert.Equal(LANNELIO.Devices.Properties.ErrorStrings.CONNECTION_LOST, Assert.Throws<Exception>(() => moving.GetAwaiter().GetResult()).Message);
            Assert.Equal(LANNELIO.Devices.Properties.ErrorStrings.DEVICE_NOT_CONNECTED, Assert.Throws<Exception>(() => device.GetPosition()).Message);
        }
    }
}
