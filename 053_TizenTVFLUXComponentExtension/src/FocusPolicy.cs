namespace Tizen.TV.FLUX.Component.Extension
{
    /// <summary>
    /// Where a scroll view puts the focused item: at a unit offset, or against one edge.
    /// </summary>
    internal enum FocusPolicy
    {
        None,
        Offset,
        FitToLeft,
        FitToRight,
        FitToTop,
        FitToBottom,
    }
}
