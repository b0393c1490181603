using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The state of a scrollable list.</summary>
    internal class ScrollableInfo
    {
        internal enum SideType
        {
            START,
            END
        }
    }
}
