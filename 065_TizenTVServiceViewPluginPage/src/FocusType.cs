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
        Focused,
        FocusedWithinChild,
        Restore,
        LAYER,
        GROUP,
        TOP_RIGHT,
        TOP_STATUS,
        BOTTOM,
        NA,
        OnActived,
        FocusFrame,
        Middle,
        Last,
        Content_NowOn,
        EditMode,
        BUNDLE,
        TILE,
        NOT_MOVABLE_FOCUS,
        CHILD_MOVABLE_FOCUS,
        Operation,
        MenuOperation,
        SubMenuOperation,
        UIPlate,
        LayerFocusIn,
        NOTIFICATION,
        CONTENT,
        FocusGained,
        ViewPluginWrapperFocusGained,
    }
}
