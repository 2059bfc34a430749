using Assets.SimpleAndroidNotifications;
using UnityEngine;

/// <summary>
/// The reminder notification: one a day after the last start, asking the player to come back.
/// </summary>
public class LocalNotificationActivity : MonoBehaviour
{
    const int REMINDER_DELAY_HOURS = 24;

    /// <summary>
    /// Cancels the notifications left from an earlier run.
    /// </summary>
    public void Init()
    {
        NotificationManager.CancelAll();
    }

    /// <summary>
    /// Schedules the reminder with the given (localised) text, titled with the app's name.
    /// </summary>
    public void SetNotificationMessage(string message)
    {
        NotificationManager.Send(System.TimeSpan.FromHours(REMINDER_DELAY_HOURS),
            Application.productName, message, NotificationIcon.Bell);
    }
}
