using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_TooltipSingleLine_01": a tooltip of one single-line label.</summary>
    public class CTooltipSingleLine01 : TooltipPreset
    {
        public CTooltipSingleLine01() : base()
        {
        }
    }
}
