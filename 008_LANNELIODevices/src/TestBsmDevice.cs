/*
 * A minimal BaseBsmDevice for tests that reports the single measure type SENSOR1, has no line
 * sensor and does no sensor initialisation. Signalling measurement begin or end and clearing
 * measure data throw NotImplementedException.
 */
using LANNELIO;
using System;

namespace LANNELIO.Devices
{
    public class TestBsmDevice : BaseBsmDevice
    {
        public override EMeasureType[] SupportedMeasureTypes => new[] { EMeasureType.SENSOR1 };

        public override String ProductName => "BSM Test Device";
        public override bool IsStationarySystem => false;

        /// <summary>
        /// Always returns null, and any assignment is discarded.
        /// </summary>
        public override ILineSensor Sensor { get => null; protected set { } }

        public TestBsmDevice(EthernetDeviceDescriptor descriptor) : base(descriptor)
        {
        }

        public override ETireDataOrientation GetTireDataOrientation(TirePosition tirePosition)
        {
            return ETireDataOrientation.None;
        }

        protected override void InitSensor()
        {
        }

        public override void SignalMeasurementBegin()
        {
            throw new NotImplementedException();
        }
        public override void SignalMeasurementEnd()
        {
            throw new NotImplementedException();
        }



        public override void ClearMeasureData()
        {
            throw new NotImplementedException();
        }
    }
}
