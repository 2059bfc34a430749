// The Simple Android Notifications plugin's own NotificationIcon enum, moved unchanged from src/Assets/SimpleAndroidNotifications/.
namespace Assets.SimpleAndroidNotifications
{
    /// <summary>
    /// Values follow declaration order, so reordering shifts every later integer.
    /// </summary>
    public enum NotificationIcon
    {
        Bell,
        Clock,
        Event,
        Heart,
        Message,
        Star,
        Steam
    }
}
