namespace Tizen.TV.NUI
{
    /// <summary>A grid of items.</summary>
    public class GridView : LinearView
    {
        public GridView() : base()
        {
        }

        /// <summary>The grid's attributes: how much a focused item grows and its focus-in and focus-out motions.</summary>
        public new class Attributes : LinearView.Attributes
        {
            public float? FocusInScaleFactor;
            public AnimationAttributes FocusInScaleAnimationAttrs;
            public AnimationAttributes FocusOutScaleAnimationAttrs;

            public Attributes() : base()
            {
            }
        }

        /// <summary>Moves the focus to an item of the grid.</summary>
        public void SetFoucsItemIndex(int groupIndex, int itemIndex)
        {
            SetFocusTo(groupIndex, itemIndex, true);
        }
    }
}
