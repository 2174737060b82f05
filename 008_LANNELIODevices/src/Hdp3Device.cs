using LANNELIO.Devices;

namespace LANNELIO.Hdp
{
    /// <summary>
    /// BSM device HDP3: HDP measuring station, third generation.
    /// </summary>
    public class Hdp3Device : Hdp2Device
    {
        public new const string PRODUCT = "HDP3";

        public Hdp3Device(EthernetDeviceDescriptor descriptor) : base(descriptor)
        {
        }

        public override string ProductName => PRODUCT;
    }
}
