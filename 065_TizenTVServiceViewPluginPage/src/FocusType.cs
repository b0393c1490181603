namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// Which part of the home holds the focus (<see cref="FocusState.Type"/>); a menu returns to its page
    /// (<see cref="MenuState"/>).
    /// </summary>
    public enum FocusType
    {
        None,
        Page,
        SystemPage,
        PartialPage,
        ExternalPage,
        SideBar,
        LauncherMenu,
        SystemMenu,
        PartialMenu,
        Popup,
        APPLICATION_PAGE,
        EASY_TUNE,
        FloatingPage,
        FullScreen,
        HIDDEN_AND_REINIT,
        IMMERSIVE_BANNER,
        LastTile,
        MENU_VIEW,
        Menu,
        ONBOARDSERVICE_PAGE,
        PLUGIN,
        RestoreToSource,
        SMART_REGULAR_PAGE,
        SystemBar,
        TOASTPOPUP,
        TOOLMENU,
        TOOLTIP,
    }
}
