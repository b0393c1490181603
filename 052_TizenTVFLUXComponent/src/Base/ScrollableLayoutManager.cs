using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>Places the items of a scrollable list and scrolls them.</summary>
    internal class ScrollableLayoutManager
    {
    }
}
