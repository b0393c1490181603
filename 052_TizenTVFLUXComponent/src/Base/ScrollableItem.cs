using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>An item of a scrollable list: a view of an item, a group title or a group divider, at its group and item index.</summary>
    public class ScrollableItem
    {
        public const int NO_INDEX = -1;

        public enum Type
        {
            TYPE_ITEM_VIEW,
            TYPE_GROUP_TITLE,
            TYPE_GROUP_DIVIDER
        }

        internal Type ItemType { get; set; }

        internal int GroupIndex { get; set; } = NO_INDEX;

        internal int ItemIndex { get; set; } = NO_INDEX;
    }
}
