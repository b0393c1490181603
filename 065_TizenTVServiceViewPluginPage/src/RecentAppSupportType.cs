namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// Whether the home is shown with the recent app (<see cref="CurrentState.ShownWithRecentApp"/>).
    /// </summary>
    public enum RecentAppSupportType
    {
        None,
        Supported,
        NotSupported,
        PortraitEnabled,
        Dim,
        FOCUSED,
        Full,
        NonRecentApp,
        NotRunning,
        Partial,
        SHOWN_WITH_RECENTAPP,
    }
}
