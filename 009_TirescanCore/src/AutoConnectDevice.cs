/*
 * Holds a device's serial number, type and stationary flag as read-only values set once in the
 * constructor.
 */
namespace Tirescan.Core;

public class AutoConnectDevice
{
    public string SerialNumber { get; }
    
    public string DeviceType { get; }
    
    public bool IsStationaryDevice { get; }
    
    public AutoConnectDevice(string sn, string deviceType, bool isStationary)
    {
        SerialNumber = sn;
        DeviceType = deviceType;
        IsStationaryDevice = isStationary;
    }
}
