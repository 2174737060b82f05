/*
 * Carries a device message and its allowed choices to NotificationOccured subscribers. Decision is
 * the only settable property, so a handler can write a choice back into the shared instance.
 */
namespace LANNELIO.Devices
{
    public class DeviceNotificationEventArgs
    {
        public string Message { get; }
        public EDeviceDecisions PossibleDecisions { get; }
        public EUserDecision Decision { get; set; } // gesetzt wenn Nutzer-Auswahl gewünscht
        public EDeviceNotificationType NotificationType { get; }

        public DeviceNotificationEventArgs(string message, EDeviceNotificationType notificationType, EDeviceDecisions possibleDecisions = EDeviceDecisions.None)
        {
            Message = message;
            NotificationType = notificationType;
            PossibleDecisions = possibleDecisions;
        }
    }
}
