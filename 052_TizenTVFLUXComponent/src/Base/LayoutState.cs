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
    }
}
