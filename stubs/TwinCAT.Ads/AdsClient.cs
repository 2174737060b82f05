// Stand-in for Beckhoff's TwinCAT.Ads client library (the ADS link of the TSC station to its PLC,
// through the local AMS router). No PLC and no AMS router exist here: Connect fails as it does
// when the target is not reachable, and the client stays disconnected. Only the members that
// DORVEZA.Devices.BeckhoffCommunication calls are present.
using System;
using TwinCAT.TypeSystem;

namespace TwinCAT
{
    public enum ConnectionState { None, Connected, Disconnected, Lost }

    public class ConnectionStateChangedEventArgs : EventArgs
    {
        public ConnectionState NewState { get; }
        public ConnectionState OldState { get; }

        public ConnectionStateChangedEventArgs(ConnectionState newState, ConnectionState oldState)
        {
            NewState = newState;
            OldState = oldState;
        }
    }
}

namespace TwinCAT.TypeSystem
{
    public interface ISymbol
    {
        string InstancePath { get; }
    }
}

namespace TwinCAT.Ads
{
    public enum AdsState { Invalid = 0, Idle, Reset, Init, Start, Run, Stop }

    public enum AdsErrorCode { NoError = 0, TargetPortNotFound = 6, TargetMachineNotFound = 7, ClientPortNotOpen = 0x748, ClientSyncTimeOut = 0x745 }

    public enum AdsTransMode { None = 0, Cyclic = 3, OnChange = 4 }

    public struct StateInfo
    {
        public AdsState AdsState { get; set; }
        public short DeviceState { get; set; }
    }

    public class AdsException : Exception
    {
        public AdsException(string message) : base(message) { }
    }

    public class NotificationSettings
    {
        public AdsTransMode NotificationMode { get; }
        public int CycleTime { get; }
        public int MaxDelay { get; }

        public NotificationSettings(AdsTransMode mode, int cycleTime, int maxDelay)
        {
            NotificationMode = mode;
            CycleTime = cycleTime;
            MaxDelay = maxDelay;
        }
    }

    public class AdsNotificationEventArgs : EventArgs
    {
        public uint Handle { get; }
        public ReadOnlyMemory<byte> Data { get; }

        public AdsNotificationEventArgs(uint handle, ReadOnlyMemory<byte> data)
        {
            Handle = handle;
            Data = data;
        }
    }

    public class AdsStateChangedEventArgs : EventArgs
    {
        public StateInfo State { get; }

        public AdsStateChangedEventArgs(StateInfo state) => State = state;
    }

    /// <summary>
    /// ADS client. With no AMS router and no PLC on this machine it never connects.
    /// </summary>
    public class AdsClient : IDisposable
    {
        public bool IsConnected => false;

        public event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged;
        public event EventHandler<AdsNotificationEventArgs> AdsNotification;
        public event EventHandler<AdsStateChangedEventArgs> AdsStateChanged;

        public void Connect(string netId, int port)
        {
            if (netId == null)
                throw new ArgumentNullException(nameof(netId));
            throw new AdsException($"Target {netId}:{port} is not reachable: no AMS router and no PLC present ({AdsErrorCode.TargetMachineNotFound}).");
        }

        public bool Disconnect() => false;

        public AdsErrorCode TryReadState(out StateInfo state)
        {
            state = default;
            return AdsErrorCode.ClientPortNotOpen;
        }

        public ISymbol ReadSymbol(string instancePath) => throw NotConnected();
        public void WriteValue(ISymbol symbol, object value) => throw NotConnected();
        public T ReadValue<T>(ISymbol symbol) => throw NotConnected();
        public uint AddDeviceNotification(string variableName, int dataSize, NotificationSettings settings, object userData) => throw NotConnected();
        public void DeleteDeviceNotification(uint handle) => throw NotConnected();

        public void Dispose() { }

        private static AdsException NotConnected() => new AdsException($"ADS client is not connected ({AdsErrorCode.ClientPortNotOpen}).");
    }
}
