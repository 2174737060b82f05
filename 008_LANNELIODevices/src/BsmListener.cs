using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using LANNELIO.Devices.Bsm.Properties;

namespace LANNELIO.Devices
{
    /// <summary>
    /// Finds BSM devices on the network: each GetDevices sends a GET_DEVICE_TYPE packet by UDP to
    /// the discovery address and port of the settings and collects the answers
    /// "product;serial number;firmware version;hardware version;TCP port". The device objects come
    /// from DeviceFactory, which the product listeners (StpListener, TssListener, StsListener,
    /// HdpDeviceListener) answer.
    /// </summary>
    public class BsmListener : IListener
    {
        public static BsmListener Default { get; } = new BsmListener();

        private const int ANSWER_TIME = 1000;
        private readonly List<Device> devices = new List<Device>();
        private UdpClient udp;

        public event DeviceEventHandler DeviceChanged;

        public void Start()
        {
            lock (devices)
            {
                if (udp == null)
                    udp = new UdpClient(0) { EnableBroadcast = true };
            }
        }

        public void Stop()
        {
            lock (devices)
            {
                udp?.Close();
                udp = null;
            }
        }

        public Device[] GetDevices()
        {
            lock (devices)
            {
                if (udp == null)
                    return devices.ToArray();

                var found = Discover();
                // A connected device stays listed; it may be too busy to answer.
                devices.RemoveAll(d => !d.IsConnected && !found.Any(f => f.Equals(d.Descriptor)));
                foreach (var descriptor in found.Where(f => !devices.Any(d => d.Descriptor.Equals(f))))
                {
                    var device = DeviceFactory.Create(descriptor);
                    if (device != null)
                        devices.Add(device);
                }
                return devices.ToArray();
            }
        }

        private List<EthernetDeviceDescriptor> Discover()
        {
            var request = new StreamPacket(PacketType.GET_DEVICE_TYPE, EPacketStatus.OK).Serialize();
            udp.Send(request, request.Length, new IPEndPoint(IPAddress.Parse(Settings.Default.BsmDiscoveryAddress), Settings.Default.BsmDiscoveryPort));

            var found = new List<EthernetDeviceDescriptor>();
            var end = DateTime.Now.AddMilliseconds(ANSWER_TIME);
            for (var left = ANSWER_TIME; left > 0; left = (int)(end - DateTime.Now).TotalMilliseconds)
            {
                udp.Client.ReceiveTimeout = left;
                IPEndPoint sender = null;
                try
                {
                    var answer = StreamPacket.Deserialize(udp.Receive(ref sender), 0);
                    var fields = Encoding.ASCII.GetString(answer.Data).Split(';');
                    if (answer.Type != PacketType.GET_DEVICE_TYPE || fields.Length < 5)
                        continue;
                    found.Add(new EthernetDeviceDescriptor(fields[0], fields[1], new IPEndPoint(sender.Address, int.Parse(fields[4])))
                    {
                        FwVersion = Version.Parse(fields[2]),
                        HwVersion = Version.Parse(fields[3]),
                    });
                }
                catch (SocketException)
                {
                    break;
                }
                catch (Exception e) when (e is FormatException || e is InvalidCastException || e is ArgumentException)
                {
                    Logger.Log("Unreadable BSM discovery answer from " + sender + ": " + e.Message, ELogType.Warning);
                }
            }
            return found;
        }
    }
}
