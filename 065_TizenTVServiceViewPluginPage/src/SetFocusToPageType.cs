namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// How the focus goes to the page (the home's <c>SetFocusToPage</c>, <see cref="ViewEvent.SET_FOCUS_TO"/>,
    /// <see cref="ViewEvent.SetFocus"/>): its default place, its main tile, a tile by id, by a direction key, ...
    /// </summary>
    public enum SetFocusToPageType
    {
        Default,
        Main,
        SFP_TILEID,
        SFP_DPADKEY,
        Accelerator,
        ControllableList,
        PAGE_SCREENSAVERS,
    }
}
