using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_TooltipMultiLine_02": a tooltip of one multi-line label.</summary>
    public class CTooltipMultiLine02 : TooltipPreset
    {
        public CTooltipMultiLine02() : base("C_TextBoxMultiLine_01", false)
        {
        }
    }
}
