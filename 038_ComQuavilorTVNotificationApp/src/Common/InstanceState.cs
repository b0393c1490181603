namespace Com.Quavilor.TV.NotificationApp
{
    /// <summary>The lifecycle state of a <see cref="NotificationView"/>.</summary>
    public enum InstanceState
    {
        Destroyed,
        Created,
    }
}
