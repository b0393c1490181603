namespace Tizen.TV.NUI
{
    public partial class LinearView : Control
    {
        /// <summary>A range of items, from a first (group, item) to a last one.</summary>
        protected class Range
        {
            public int startGroupIndex;
            public int startItemIndex;
            public int endGroupIndex;
            public int endItemIndex;
        }
    }
}
