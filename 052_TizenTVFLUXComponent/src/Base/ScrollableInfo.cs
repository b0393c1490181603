using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The state of a scrollable list: the focused item's index, the one to focus after a change, and
    /// which side the focus comes back to after a page move.</summary>
    internal class ScrollableInfo
    {
        internal enum SideType
        {
            NONE,
            START,
            END
        }

        internal int FocusGroupIndex { get; private set; }

        internal int FocusItemIndex { get; private set; }

        internal int PendingFocusGroupIndex { get; private set; } = ScrollableItem.NO_INDEX;

        internal int PendingFocusItemIndex { get; private set; } = ScrollableItem.NO_INDEX;

        /// <summary>The side of the shown items the focus goes to after a scroll or page move.</summary>
        internal SideType FocusHintSide { get; set; } = SideType.NONE;

        /// <summary>Whether a page move is going on.</summary>
        internal bool PageMoving { get; set; }

        internal void SetFocusedIndex(int groupIndex, int itemIndex)
        {
            FocusGroupIndex = groupIndex;
            FocusItemIndex = itemIndex;
            PendingFocusGroupIndex = ScrollableItem.NO_INDEX;
            PendingFocusItemIndex = ScrollableItem.NO_INDEX;
        }

        /// <summary>The item to focus once the list is laid out again.</summary>
        internal void SetPendingFocusIndex(int groupIndex, int itemIndex)
        {
            PendingFocusGroupIndex = groupIndex;
            PendingFocusItemIndex = itemIndex;
            FocusGroupIndex = groupIndex;
            FocusItemIndex = itemIndex;
        }
    }
}
