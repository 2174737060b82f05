namespace LANNELIO.Devices
{
    using LANNELIO;
    using System;
    using System.Runtime.CompilerServices;

    public class StsDevice : BaseBsmDevice
    {
        protected bool isSensorInitialized;

        /// <summary>
        /// The constructor of StsDevice
        /// </summary>
        /// <param name="deviceDescriptor"></param>
        public StsDevice(EthernetDeviceDescriptor deviceDescriptor) : base(deviceDescriptor)
        {
            if (FmVersion < version1_16 && HwVersion == new Version(1, 0, 0, 0)) EncoderInverted = true;
        }

        /// <summary>
        /// The product name of the device
        /// </summary>
        public override string ProductName => "Single Tire Scanner";
    /// <summary>
    /// Returns if the Measurement system is stationary or movable ( drivethrough )
    /// </summary>
    public override bool IsStationarySystem => true;

        /// <summary>
        /// The supported measure types of the device
        /// </summary>
        public override EMeasureType[] SupportedMeasureTypes
        {
            // A new array is built on each call, so callers may modify it without affecting the
            // device.
            get { return new EMeasureType[] { EMeasureType.TREAD_DEPTH }; }
        }

        /// <summary>
        /// Tread data from this scanner is treated as outside-facing for every tire position.
        /// </summary>
        public override ETireDataOrientation GetTireDataOrientation(global::LANNELIO.TirePosition tirePosition)
        {
            return ETireDataOrientation.ALWAYS_OUTSIDE;
        }

        protected override void InitSensor()
        {
            // Automatic detection may find no sensor, so a default B sensor with null and 0
            // arguments is created instead and Sensor is never left null.
            ILineSensor lineSensor = CreateSensorAutomatically();
            if (lineSensor == null)
            {
                lineSensor = BsmSensorFactory.CreateBSensor(null, 0);
            }
            Sensor = lineSensor;
        }
    }
}
