using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_TooltipMultiLine_01": a tooltip of one multi-line label.</summary>
    public class CTooltipMultiLine01 : TooltipPreset
    {
        public CTooltipMultiLine01() : base("C_TextBoxMultiLine_01", false)
        {
        }
    }
}
