namespace LANNELIO.Devices
{
    /// <summary>
    /// BSM device TSS: stationary tire scanner TSS, with emergency stop.
    /// </summary>
    public class TssDevice : EmergencyStopBsmDevice
    {
        public const string PRODUCT = "TSS";

        public TssDevice(EthernetDeviceDescriptor descriptor) : base(descriptor)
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
