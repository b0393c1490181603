namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// A view event sent through <see cref="ViewEventHandler"/> to its <see cref="IViewListener"/>s (the events the view
    /// plug-in pages send).
    /// </summary>
    public enum ViewEvent
    {
        BreakNotification,
        CanAcceptFocus,
        ChangeFocusState,
        ChangingToSideBarMode,
        DemandSideBarAction,
        DestroyPopup,
        DestroySubPopup,
        EditModeOn,
        FOCUS,
        FocusChanged,
        HIDE_SYSTEMMENU,
        IsMoveMode,
        LostFocus,
        MENU_BACK,
        MENU_PARTIALUI_DESTROY,
        MENU_SYSTEM_DESTROY,
        ModeChangeByMouseOrTouch,
        OnFocusChanged,
        OnSelectCommited,
        PopFocus,
        PopupBackEvent,
        PopupFocus,
        PopupShow,
        PositionChange,
        RequestOnItemSelected,
        SetDim,
        SetFocus,
        SetLoadingIcon,
        ShowPopup,
        UI11,
        UpdateLoadingView,
        ViewShowTime,
    }
}
