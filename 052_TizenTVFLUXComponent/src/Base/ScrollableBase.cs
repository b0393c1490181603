using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The base of the scrollable lists: items placed by a layout manager, scrolled to keep the focused one shown.</summary>
    public class ScrollableBase : Component
    {
    }
}
