namespace LANNELIO.Devices
{
    /// <summary>
    /// BSM device STP1: first generation of the stationary tread scanner, with emergency stop.
    /// </summary>
    public class Stp1Device : EmergencyStopBsmDevice
    {
        public const string PRODUCT = "STP1";

        public Stp1Device(EthernetDeviceDescriptor descriptor) : base(descriptor)
        {
        }

        public override string ProductName => PRODUCT;
        public override bool IsStationarySystem => true;
        public override EMeasureType[] SupportedMeasureTypes => new[] { EMeasureType.TREAD_DEPTH };
        public override bool IsAcknowledgeableByHw => false;
        public override bool HasSafetyBarrier => false;

        public override ETireDataOrientation GetTireDataOrientation(TirePosition tirePosition) => ETireDataOrientation.ALWAYS_OUTSIDE;

        protected override void InitSensor() => Sensor = CreateSensorAutomatically();
    }
}
