/*
 * Shared enums and one listener interface for view plugin pages: page commands, scroll view
 * events, focus targets, request modes and system layer kinds. Every enum member has an explicit
 * number.
 */
namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// The numbers run from 0 to 24 with no gaps, so a new command appended at the end would take
    /// 25.
    /// </summary>
    public enum Command
    {
        UnSubscribeKeyEvent = 0,
        OnShow = 1,
        OnHide = 2,
        OnRelayout = 3,
        OnReloadLayer = 4,
        OnHideAfterAnimation = 5,
        OnEnlargeChanged = 6,
        OnHighContrastChanged = 7,
        CheckVisibility = 8,
        Destroy = 9,
        PaddingChanged = 10,
        CancelMoveMode = 11,
        SetDim = 12,
        NeedUpdateLayout = 13,
        Stop = 14,
        Start = 15,
        ScrollStarted = 16,
        ScrollFinished = 17,
        UnbindingInvisibleLayer = 18,
        Reset = 19,
        ShowInformation = 20,
        HideInformation = 21,
        OnFocusTransition = 22,
        RequestTabChange = 23,
        UpdateDummyResource = 24,
    }

    /// <summary>
    /// Receives a ScrollViewEvent together with its ScrollViewEventArgs and returns a bool.
    /// </summary>
    public interface IScrollViewEventListener
    {
        bool OnScrollViewEvent(ScrollViewEvent e, ScrollViewEventArgs param);
    }

    /// <summary>
    /// None is 0, so default(LastItemBindRequestedMode) is None.
    /// </summary>
    public enum LastItemBindRequestedMode
    {
        None = 0,
        Request = 1,
    }

    /// <summary>
    /// None is 2, not 0, so default(RequestMode) is MoveMode, not None.
    /// </summary>
    public enum RequestMode
    {
        MoveMode = 0,
        MenuMode = 1,
        None = 2,
    }

    public enum ScrollViewEvent
    {
        UpdateLayout = 0,
        ReturnFocus = 1,
        UpdateFocus = 2,
        TabFocusChanged = 3,
        SetToTabFocus = 4,
        DPI06Finished = 5,
        PlayMorphing = 6,
        PlayUnMorphing = 7,
        RequestMenu = 8,
        TrySetFocusDirect = 9,
    }

    /// <summary>
    /// default(SetFocusType) is InitFocus, value 0.
    /// </summary>
    public enum SetFocusType
    {
        InitFocus = 0,
        FirstItem = 1,
        LastItem = 2,
        AutoFocus = 3,
    }

    public enum SystemLayerType
    {
        /// <summary>
        /// Member names are lower case, so ToString on tab returns "tab", and Enum.Parse matches
        /// these names by case unless told to ignore it.
        /// </summary>
        topmenu = 0,
        preview = 1,
        tab = 2,
        none = 3,
    }
}
