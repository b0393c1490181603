namespace Com.Quavilor.TV.NotificationApp.Models
{
    /// <summary>The layout of a notification's banner (see <see cref="NotificationInfo.BannerType"/>).</summary>
    public enum BannerViewType
    {
        Undefined,
        Basic,
        ImageOnly,
        Progress,
        Rich,
    }
}
