using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_TooltipSingleLine_02": a tooltip of one single-line label.</summary>
    public class CTooltipSingleLine02 : TooltipPreset
    {
        public CTooltipSingleLine02() : base()
        {
        }
    }
}
