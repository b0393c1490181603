using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>Where a list's layout pass is: the direction it fills and the next item.</summary>
    internal class LayoutState
    {
        internal const int ITEM_DIRECTION_HEAD = -1;

        internal const int ITEM_DIRECTION_TAIL = 1;

        internal const int LAYOUT_START = -1;

        internal const int LAYOUT_END = 1;

        /// <summary>Whether the next items are taken toward the tail or the head of the list.</summary>
        internal int ItemDirection { get; set; } = ITEM_DIRECTION_TAIL;

        /// <summary>Whether the placing goes toward the end or the start of the axis.</summary>
        internal int LayoutDirection { get; set; } = LAYOUT_END;

        /// <summary>Where the next item is placed along the scrolling axis, in pixels.</summary>
        internal float Offset { get; set; }

        /// <summary>The space still to fill, in pixels.</summary>
        internal float Available { get; set; }

        internal int CurrentGroupIndex { get; set; }

        internal int CurrentItemIndex { get; set; }

        /// <summary>The kind of the next item (the value of a <see cref="ScrollableItem.Type"/>).</summary>
        internal int CurrentItemType { get; set; }

        /// <summary>Whether placed items move their views at once.</summary>
        internal bool ApplyPosition { get; set; } = true;
    }
}
