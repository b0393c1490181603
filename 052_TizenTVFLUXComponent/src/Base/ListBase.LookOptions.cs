using System;
using System.Collections.Generic;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The list's look options that the channel manager's (003) markup and callers set (dividers between items and
    /// groups, the scroll bar's gap, the bounce with the focus): kept; the headless list draws none of them.
    /// </summary>
    public partial class ListBase
    {
        public bool ItemDividerEnabled { get; set; }

        public Dictionary<string, object> GroupDividerPropertyMap { get; set; }

        public int ScrollbarGap { get; set; }

        public bool BounceBackWithFocusMovementEnabled { get; set; }
    }
}
