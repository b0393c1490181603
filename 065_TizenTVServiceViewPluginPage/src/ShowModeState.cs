namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// The group of a <see cref="ShowMode"/>: partial, full, or neither.
    /// </summary>
    public enum ShowModeState
    {
        None,
        Partial,
        Full,
        DIM,
        Primary,
        STATE_SHOWN,
        SubPrimary,
        eHide,
    }
}
