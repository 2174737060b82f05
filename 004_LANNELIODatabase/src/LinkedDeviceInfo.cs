namespace LANNELIO.Database
{
    /// <summary>
    /// The device the software was last connected to; sent with the client info to the licence
    /// server and kept as JSON in the settings.
    /// </summary>
    public record LinkedDeviceInfo(string? DeviceType, string? SerialNumber, Version? HwVersion, Version? FwVersion);
}
