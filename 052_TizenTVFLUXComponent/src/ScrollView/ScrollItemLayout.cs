namespace Tizen.TV.FLUX.Component.ScrollView
{
    /// <summary>
    /// A layout placed in a scroll view with the way it scrolls (<see cref="ScrollType"/>): on a click or on the focus,
    /// or kept at the top, at the bottom or at an offset.
    /// </summary>
    public class ScrollItemLayout : Layout
    {
        public enum ScrollTypes
        {
            CLICK,
            FOCUS,
            Top,
            Bottom,
            Offset,
        }

        public ScrollItemLayout() : base()
        {
        }

        public ScrollItemLayout(LayoutTypes layoutType) : base(layoutType)
        {
        }

        public ScrollTypes ScrollType { get; set; } = ScrollTypes.CLICK;
    }
}
