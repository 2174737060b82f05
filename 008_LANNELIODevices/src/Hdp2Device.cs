using LANNELIO.Devices;

namespace LANNELIO.Hdp
{
    /// <summary>
    /// BSM device HDP2: HDP measuring station, second generation, with emergency stop.
    /// </summary>
    public class Hdp2Device : EmergencyStopBsmDevice
    {
        public const string PRODUCT = "HDP2";

        public Hdp2Device(EthernetDeviceDescriptor descriptor) : base(descriptor)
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
