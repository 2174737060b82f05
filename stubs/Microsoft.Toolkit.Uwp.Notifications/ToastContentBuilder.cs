// Stand-in for Microsoft.Toolkit.Uwp.Notifications.ToastContentBuilder (Windows toast notifications).
// There is no Windows notification center here: Show builds the toast, lets the caller set it up and
// writes it to the standard output as a log line instead of showing it.
// Only the members that DrariZo (006) calls.
using System;
using System.Collections.Generic;
using Windows.UI.Notifications;

namespace Microsoft.Toolkit.Uwp.Notifications
{
    public sealed class ToastContentBuilder
    {
        private readonly List<string> texts = new List<string>();

        public ToastContentBuilder AddText(string text)
        {
            texts.Add(text);
            return this;
        }

        public void Show(Action<ToastNotification> customize)
        {
            var toast = new ToastNotification(string.Join(Environment.NewLine, texts));
            customize?.Invoke(toast);
            Console.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss} Notification{(toast.Tag is null ? "" : " [" + toast.Tag + "]")}: {toast.Content}");
        }
    }
}
