using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The child views of a scrollable list, as its items.</summary>
    internal class ChildHelper
    {
    }
}
