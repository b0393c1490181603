namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// The state of the home's sidebar (<see cref="CurrentState.SidedbarState"/>).
    /// </summary>
    public enum SidebarState
    {
        None,
        Expand,
        Hiding,
        Shown,
    }
}
