// Stand-in for the WinRT toast notification (Windows.UI.Notifications.ToastNotification): the settings a
// toast carries. Showing one is done by the Microsoft.Toolkit.Uwp.Notifications stand-in, which logs it.
using System;

namespace Windows.UI.Notifications
{
    public sealed class ToastNotification
    {
        public ToastNotification(string content) => Content = content;

        public string Content { get; }

        public DateTimeOffset? ExpirationTime { get; set; }

        public string? Tag { get; set; }
    }
}
