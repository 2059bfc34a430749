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
