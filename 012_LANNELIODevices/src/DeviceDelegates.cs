namespace LANNELIO.Devices
{
    public delegate void DeviceEventHandler(object sender, DeviceEventArgs e);

    /// <summary>
    /// A handler answers the request by setting DeviceInstance on the arguments.
    /// </summary>
    public delegate void DeviceRequestEventHandler(DeviceRequestEventArgs e);

    public delegate void DeviceNotificationEventHandler(object sender, DeviceNotificationEventArgs e);

    public delegate void EmergencyEventHandler(object sender, EmergencyEventArgs e);

    public delegate void PhotoGrabbedEventHandler(object sender, PhotoGrabbedEventArgs e);
}
