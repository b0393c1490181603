namespace Tizen.TV.Service.ViewPlugin.Common
{
    /// <summary>
    /// The events the view plug-ins send to a business provider app; a command crosses IPC by its name.
    /// </summary>
    public enum IPCEvent
    {
        SHOW,
        HIDE,
        FOCUSED,
        UNFOCUSED,
        FOCUS_IN,
        FOCUS_OUT,
        LAYER_INDEX_CHANGED,
        ITEM_INDEX_CHANGED,
        OnSelected,
        OnMenuSelected,
        OnMove,
        OnBPIEvent
    }
}
