using System;
using System.Collections.Generic;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The list's look options that the channel manager's (003) markup and callers set (dividers between items and
    /// groups, the scroll bar's gap, the scroll shadow, the bounce with the focus): kept; the headless list draws none
    /// of them. And the list's loaded item views.
    /// </summary>
    public partial class ListBase
    {
        public bool ItemDividerEnabled { get; set; }

        public Dictionary<string, object> GroupDividerPropertyMap { get; set; }

        public int ScrollbarGap { get; set; }

        public bool ScrollShadowEnabled { get; set; }

        public bool BounceBackWithFocusMovementEnabled { get; set; }

        /// <summary>The view of an item that the list has made (null while the item is not loaded).</summary>
        public Component GetLoadedItemView(int groupIndex, int itemIndex)
        {
            return listBasePreset?.List?.GetLayoutManager()?.GetItem(groupIndex, itemIndex)?.ItemView;
        }
    }
}
