using LANNELIO.Devices;
using Tirescan.Data;
namespace Tirescan.Core;

/// <summary>
/// Describes an event argument with an affected <see cref="TireScanPhoto"/>
/// </summary>
public class PhotoEventArgs : EventArgs
{
   /// <summary>
   /// May be null; the constructor does not check its argument.
   /// </summary>
   public TireScanPhoto Photo { get; }
   public PhotoEventArgs(TireScanPhoto photo)
   {
      Photo = photo;
   }
}

public class DeviceMeasurementStartingEventArgs : DeviceEventArgs
{
   /// <summary>
   /// Set by a handler to stop the measurement from starting.
   /// </summary>
   public bool CancelMeasurement { get; set; }

   public DeviceMeasurementStartingEventArgs(Device device) : base(device)
   { }
}
