/*
 * Abstract base for grid layouts that keeps column width and row height in display units and
 * converts them to pixels each time they are read. Its current-position step animates only X, from
 * the source to the destination along the push-back curve.
 */
using Tizen.NUI;
using Tizen.TV.FLUX;

namespace Tizen.TV.FLUX.Component.Extension
{
    internal abstract class GridScrollableLayout : ScrollableLayout
    {
        public GridScrollableLayout(LayoutOrientation orientation) : base(orientation)
        {
        }

        public int ColmunUnitWidth
        {
            get;
            set;
        }

        public int RowUnitHeight
        {
            get;
            set;
        }

        /// <summary>
        /// These are computed on every access, so a change to the unit properties applies at the
        /// next layout.
        /// </summary>
        protected int ColWidth => DisplayMetrics.Instance.UnitToPixel(ColmunUnitWidth);
        protected int RowHeight => DisplayMetrics.Instance.UnitToPixel(RowUnitHeight);

        #region Override - ScrollableLayout abstract method
        /// <summary>
        /// The method for measuring current item's size
        /// </summary>
        /// <param name="item">item to measure current item rect</param>
        /// <param name="progress">progress of current index</param>
        protected override void CalculateItemCurrentPos(Item item, float progress)
        {
            item.ItemRect.curr.X = CurveFunction.CalculateCurrentFloatFixed(item.ItemRect.sour.X, item.ItemRect.dest.X, progress, pushBackMotionRatio.curveType);
        }
        #endregion
    }
}
