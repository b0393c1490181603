namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// A scrolling layout component made from a preset (e.g. "C_ScrollViewV_02"); its content is added as children.
    /// </summary>
    public class ScrollView : Component
    {
        public ScrollView(string presetName) : base(presetName)
        {
        }

        /// <summary>Whether a held key scrolls faster.</summary>
        public bool FastScrollEnabled { get; set; }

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

            /// <summary>Where the layout is kept in the scroll view (in units) when it scrolls at an offset.</summary>
            public Tizen.NUI.Vector2 UnitOffset { get; set; } = null;
        }
    }
}
