using LANNELIO.Devices;

namespace DORVEZA.Devices
{
    /// <summary>
    /// Measurement parameters of a <see cref="TscDevice"/>: the project whose uid names the stored
    /// tire photos.
    /// </summary>
    public class TscDeviceMeasurementParams : IDeviceMeasurementParams
    {
        public string ProjectUid { get; set; }
    }
}
