namespace Com.Quavilor.TV.NotificationApp
{
    /// <summary>The motion curves of the app's animations (see <see cref="Style.GetAlphaFunction"/>).</summary>
    public enum AnimationStyle
    {
        Basic,
        Elastic,
        Out,
    }
}
