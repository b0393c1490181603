using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset of a Tooltip.</summary>
    public class TooltipPreset : PresetBase
    {
    }
}
