using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>Which mouse arrow: the previous (left or up) or the next one.</summary>
    public enum MouseArrowItemType
    {
        ITEM_LEFT_UP,
        PREVIOUS,
        NEXT
    }
}
