namespace LANNELIO.Devices
{
    /// <summary>
    /// Creates the line sensors a BSM device can carry.
    /// </summary>
    public static class BsmSensorFactory
    {
        /// <summary>
        /// Sensor built into the BSM device and driven through its packets.
        /// </summary>
        public static ILineSensor CreateLLSensor(BaseBsmDevice device) => new LLSensor(device);

        /// <summary>
        /// Separate B sensor on the network.
        /// </summary>
        public static ILineSensor CreateBSensor(string ip, int port) => new BSensor(ip, port);
    }
}
