using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>A line drawn inside a component's edge.</summary>
    internal class InnerLine : View
    {
    }
}
