// Stand-in for the Baumer.OXApi library, the network client of Baumer OX line profile sensors.
// No such sensor is attached here: Connect fails with a timeout, as it does when no sensor answers.
// Only the members that LANNELIO.Devices.BSensor calls.
using System;
using Baumer.OXApi.Types;
using Baumer.OXApi.UdpStreaming;

namespace Baumer.OXApi
{
    public class Ox
    {
        public string Host { get; }
        public int Port { get; }

        private Ox(string host, int port)
        {
            Host = host;
            Port = port;
        }

        public static Ox Create(string host, int port) => new Ox(host, port);

        public void Connect() => throw new TimeoutException($"No OX sensor answers at {Host}:{Port}.");
        public void Login(string user, string password) => throw NotConnected();
        public void Disconnect() { }

        public SensorInfo GetSensorInfo() => throw NotConnected();
        public ResamplingInfo GetResamplingInfo() => throw NotConnected();
        public ProfileInfo GetProfileInfo() => throw NotConnected();
        public void GetFieldOfViewInfo() => throw NotConnected();
        public FieldOfView GetFieldOfView() => throw NotConnected();
        public FieldOfViewLimits GetFieldOfViewLimits() => throw NotConnected();
        public void ConfigureFieldOfView(float left, float right, float offset, float height) => throw NotConnected();
        public Trigger GetTrigger() => throw NotConnected();
        public TriggerInfo GetTriggerInfo() => throw NotConnected();
        public void ConfigureTrigger(int mode, int option, int time, int encodeSteps) => throw NotConnected();
        public void Trigger(int source) => throw NotConnected();
        public int GetExposureTime() => throw NotConnected();
        public ExposureTimeLimits GetExposureTimeLimits() => throw NotConnected();
        public void ConfigureExposureTime(int exposureTime) => throw NotConnected();
        public int GetStartupSetup() => throw NotConnected();
        public void StoreParameterSetup(int setup) => throw NotConnected();
        public void LoadParameterSetup(int setup) => throw NotConnected();
        public OxStream CreateStream() => throw NotConnected();

        private Exception NotConnected() => new InvalidOperationException($"Not connected to an OX sensor at {Host}:{Port}.");
    }
}

namespace Baumer.OXApi.Types
{
    public class SensorInfo
    {
        public string Type { get; set; }
        public string SerialNumber { get; set; }
        public string AggregateVersion { get; set; }
    }

    public class ResamplingInfo
    {
        public float GridPrecision { get; set; }
    }

    public class ProfileInfo
    {
        public int MaxLength { get; set; }
    }

    public class FieldOfView
    {
        public double LimitLeft { get; set; }
        public double LimitRight { get; set; }
        public double Offset { get; set; }
        public double Height { get; set; }
    }

    public class FieldOfViewLimits
    {
        public double MaxXMinus { get; set; }
        public double MaxXPlus { get; set; }
        public double MaxHeight { get; set; }
    }

    public class Trigger
    {
        public int Mode { get; set; }
        public int Option { get; set; }
        public int Time { get; set; }
        public int EncodeSteps { get; set; }
    }

    public class TriggerInfo
    {
    }

    public class ExposureTimeLimits
    {
        public double Minimum { get; set; }
        public double Maximum { get; set; }
    }
}

namespace Baumer.OXApi.UdpStreaming
{
    public class ProfilePacket
    {
        public bool Alarm { get; set; }
        public ushort Encoder { get; set; }
        public uint Length { get; set; }
        public int[] X { get; set; }
        public int[] Z { get; set; }
    }

    public class OxStream : IDisposable
    {
        public int ReceiveBufferSize { get; set; }
        public bool ProfileAvailable => false;

        public void Start() { }
        public ProfilePacket ReadProfile() => throw new InvalidOperationException("No profile available.");
        public void Dispose() { }
    }
}
