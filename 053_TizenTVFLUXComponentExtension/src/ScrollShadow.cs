namespace Tizen.TV.FLUX.Component.Extension
{
    /// <summary>
    /// The shadow a list may show at a scrolled edge.
    /// </summary>
    internal class ScrollShadow : ComponentBase
    {
    }
}
