using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>Places the items of a list in a row or column.</summary>
    internal class LinearLayoutManager : ScrollableLayoutManager
    {
        /// <summary>The items a row holds across the scrolling (one in a linear list).</summary>
        public virtual int SpanCount
        {
            get => 1;
            set
            {
            }
        }

        public virtual int GetColumnCount(int groupIndex)
        {
            return 1;
        }

        protected virtual int GetColumnCount(int groupIndex, int startItemIndex, int endItemIndex)
        {
            return 1;
        }

        internal virtual float GetColumnStart(ScrollableItem item)
        {
            return 0;
        }

        internal virtual float GetColumnEnd(ScrollableItem item)
        {
            return 0;
        }

        internal virtual float GetColumnMinStart(ScrollableItem item)
        {
            return 0;
        }

        internal virtual float GetColumnMaxEnd(ScrollableItem item)
        {
            return 0;
        }

        internal virtual bool InsertItem(int groupIndex, int itemIndex, Recycler recycler)
        {
            return false;
        }

        internal virtual bool DeleteItem(ScrollableItem deleteItem, Recycler recycler)
        {
            return false;
        }

        internal virtual void ResetItems()
        {
        }

        internal virtual void UpdateFocusHandler()
        {
        }

        internal virtual void PlayBounceBackMotion(View.FocusDirection direction)
        {
        }

        internal virtual void EnsureAnchorReady(Recycler recycler, AnchorInfo anchorInfo, int itemDirection)
        {
        }

        internal virtual void LayoutChunk(Recycler recycler, LayoutState layoutState, LayoutChunkResult result)
        {
        }

        internal virtual void CalculateChildrenRect(int groupIndex, int itemIndex, ref float start)
        {
        }

        internal virtual ScrollableItem FindNextFocusableItem(ScrollableItem focusedItem, Key key)
        {
            return null;
        }

        internal virtual void MoveFocus(ScrollableItem prevFocusItem, ScrollableItem nextFocusItem, Recycler recycler)
        {
        }

        internal virtual void ConfigureFocusMoveAnimation(ScrollableItem prevFocusItem, ScrollableItem nextFocusItem,
            Recycler recycler, Dictionary<View, Rect> childInfo, int childCount)
        {
        }
    }
}
