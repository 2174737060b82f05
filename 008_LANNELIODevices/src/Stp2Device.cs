namespace LANNELIO.Devices
{
    /// <summary>
    /// BSM device STP2: second generation of the stationary tread scanner.
    /// </summary>
    public class Stp2Device : Stp1Device
    {
        public new const string PRODUCT = "STP2";

        public Stp2Device(EthernetDeviceDescriptor descriptor) : base(descriptor)
        {
        }

        public override string ProductName => PRODUCT;
    }
}
