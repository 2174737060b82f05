namespace LANNELIO.Devices
{
    /// <summary>
    /// Status text of a device with the level it is shown at.
    /// </summary>
    public class DeviceStatus
    {
        public enum EStatusLevel
        {
            Info,
            Ok = Info,
            InAction,
            Warning,
            Warn = Warning,
            Error,
        }

        public string StatusText { get; }
        public EStatusLevel StatusLevel { get; }

        public DeviceStatus(string statusText, EStatusLevel statusLevel)
        {
            StatusText = statusText;
            StatusLevel = statusLevel;
        }
    }
}
