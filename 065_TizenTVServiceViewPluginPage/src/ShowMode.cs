namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// How the home is shown (<see cref="CurrentState.CurrentMode"/>); <see cref="CurrentState.GetShowModeState"/>
    /// sorts the modes into partial and full.
    /// </summary>
    public enum ShowMode
    {
        None,
        Home,
        System,
        SystemLauncher,
        PartialUI,
        PartialUIWithHome,
        Dim,
        ShowMenuMode,
        ShowLauncherMode,
        RevisitToPreviewMode,
        FullMode,
        TransitToPreviewMode,
        INTERACTIVE,
        LITE,
        AllUnitMode,
        FULLSCREEN_MENU,
        Hidden,
        MODE_APP,
        MODE_IMMERSIVEBANNER,
        MULTI_SCREEN,
        Multiview,
        PARTIAL_MENU_LAUNCH_FULLSCREEN_MENU,
        PARTIAL_MENU_LAUNCH_SYSTEM_MENU,
        SourceBar,
    }
}
