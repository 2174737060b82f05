namespace DORVEZA.Devices
{
    /// <summary>
    /// State of the link to the SPS (PLC) and of its runtime.
    /// </summary>
    public enum ESPSConnectionState
    {
        NotConnected,
        Run,
        Stop,
        ConnectionLost,
    }
}
