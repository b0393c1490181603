namespace Tizen.TV.FLUX.Component.Extension
{
    /// <summary>
    /// How a scroll view scrolls to show the item that takes the focus; the first two match FocusPolicy.
    /// </summary>
    public enum ScrollTypes
    {
        None,
        Offset,
        Start,
        NearEnd,
        Center,
        Intelligent,
    }
}
