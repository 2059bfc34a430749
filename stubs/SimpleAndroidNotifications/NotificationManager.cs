// Stand-in for the Simple Android Notifications plugin's NotificationManager (the phone's local
// notifications): nothing is posted; scheduled notifications are kept in Pending until cancelled.
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    /// <summary>A scheduled notification (not a plugin type).</summary>
    public class PendingNotification
    {
        public System.TimeSpan Delay;
        public string Title;
        public string Message;
        public NotificationIcon Icon;
    }

    public static class NotificationManager
    {
        /// <summary>The notifications scheduled and not cancelled, in order.</summary>
        public static List<PendingNotification> Pending = new List<PendingNotification>();

        /// <summary>Schedules a notification after delay.</summary>
        public static void Send(System.TimeSpan delay, string title, string message, NotificationIcon icon)
        {
            Pending.Add(new PendingNotification
            {
                Delay = delay,
                Title = title,
                Message = message,
                Icon = icon
            });
            Debug.Log("-> Notification in " + delay + ": " + title + " / " + message);
        }

        public static void CancelAll()
        {
            Pending.Clear();
        }
    }
}
