namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// Where the focus goes when it is set on the page: the default or main list, a tile by its ID, the direction
    /// key's neighbour, the screen savers page, the accelerator or the page's controllable list.
    /// </summary>
    public enum SetFocusToPageType
    {
        Default,
        Main,
        SFP_TILEID,
        SFP_DPADKEY,
        PAGE_SCREENSAVERS,
        Accelerator,
        ControllableList,
    }
}
