using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>How a layout places its children: stacked over one another (Frame), in a row (Linear), in a wrapping row (FlexH) or column (FlexV), or where they put themselves (Absolute: only sized).</summary>
    public enum LayoutTypes
    {
        Frame,
        Linear,
        FlexH,
        FlexV,
        Absolute,
        TV
    }
}
