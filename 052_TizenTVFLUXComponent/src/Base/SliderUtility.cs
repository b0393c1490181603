using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The shared work of the sliders: value to position, steps, the tooltip.</summary>
    internal class SliderUtility
    {
    }
}
