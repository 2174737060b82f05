using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using BsmDeviceStandIn;
using LANNELIO.Devices;
using LANNELIO.Devices.Bsm.Properties;
using Xunit;

namespace LANNELIODevices.Tests
{
    public class DeviceListenerTests
    {
        /// <summary>
        /// Reports the devices DeviceFactory makes for the descriptors it has found, as the
        /// network listener does, and keeps a device object while its descriptor stays found.
        /// </summary>
        private class FoundDevicesListener : IListener
        {
            private readonly List<Device> devices = new List<Device>();
            public List<DeviceDescriptor> Found { get; } = new List<DeviceDescriptor>();
            public bool Fail { get; set; }
            public event DeviceEventHandler DeviceChanged;

            public Device[] GetDevices()
            {
                if (Fail) throw new IOException("network down");
                devices.RemoveAll(d => !Found.Any(f => f.Equals(d.Descriptor)));
                foreach (var descriptor in Found.Where(f => !devices.Any(d => d.Descriptor.Equals(f))))
                {
                    var device = DeviceFactory.Create(descriptor);
                    if (device != null) devices.Add(device);
                }
                return devices.ToArray();
            }

            public void RaiseChanged() => DeviceChanged?.Invoke(this, null);
            public void Start() { }
            public void Stop() { }
        }

        private static EthernetDeviceDescriptor Sts(string serial) =>
            new EthernetDeviceDescriptor("STS", serial, new IPEndPoint(IPAddress.Loopback, 5000));

        [Fact]
        public void StsStationIsFoundOnTheNetworkAndConnects()
        {
            // First STS hardware with firmware before 1.16 counts its encoder the other way round.
            using var station = new BsmDeviceServer("STS", "STS0001") { Firmware = "1.15.0.0", Hardware = "1.0.0.0" };
            station.Start();
            Settings.Default.BsmDiscoveryAddress = "127.0.0.1";
            Settings.Default.BsmDiscoveryPort = station.DiscoveryPort;
            using var listener = new DeviceListener();
            var added = new ManualResetEventSlim();
            listener.NewDeviceAvailable += (s, e) => added.Set();
            listener.AddListener(new StsListener());
            listener.AddListener(new BsmListener());

            listener.StartListening();
            Assert.True(added.Wait(5000));
            var sts = Assert.IsType<StsDevice>(Assert.Single(listener.GetAvailableDevices()));
            Assert.Equal("STS0001", sts.Serialnumber);
            Assert.True(sts.EncoderInverted);

            sts.Connect(CancellationToken.None, 5000);
            try
            {
                Assert.True(sts.IsConnected);
                Assert.IsType<LLSensor>(sts.Sensor);
                Assert.True(sts.SendCommand<bool>(PacketType.GET_ENCODER_INVERTED));
            }
            finally
            {
                sts.Disconnect();
            }
        }

        [Fact]
        public void DevicesAreMergedAndRemovedWithTheirListener()
        {
            var first = new FoundDevicesListener();
            var second = new FoundDevicesListener();
            first.Found.Add(Sts("S2"));
            first.Found.Add(new EthernetDeviceDescriptor("NO_SUCH_PRODUCT", "9", new IPEndPoint(IPAddress.Loopback, 5001)));
            second.Found.Add(Sts("S2"));
            second.Found.Add(Sts("S3"));
            new StsListener();
            var added = new List<Device>();
            var removed = new List<Device>();
            using var listener = new DeviceListener();
            listener.NewDeviceAvailable += (s, e) => added.Add(e.Device);
            listener.DeviceRemoved += (s, e) => removed.Add(e.Device);
            listener.AddListener(first);
            listener.AddListener(second);

            // A listener reporting a change makes the device list update at once.
            first.RaiseChanged();
            Assert.Equal(new[] { "S2", "S3" }, listener.GetAvailableDevices().Select(d => d.Serialnumber).OrderBy(s => s));
            Assert.Equal(2, added.Count);
            Assert.All(added, d => Assert.IsType<StsDevice>(d));

            // A failing listener counts as reporting no devices.
            second.Fail = true;
            first.RaiseChanged();
            Assert.Equal("S3", removed.Single().Serialnumber);

            // A device that is removed by itself leaves the list at once.
            Device s2 = listener.GetAvailableDevices().Single();
            s2.Remove();
            Assert.Same(s2, removed.Last());
            Assert.Empty(listener.GetAvailableDevices());

            // Only network descriptors of the product are answered by the STS listener.
            Assert.Null(DeviceFactory.Create(new DeviceDescriptor("STS", "S6")));
        }
    }
}
