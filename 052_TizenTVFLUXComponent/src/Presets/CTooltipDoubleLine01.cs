using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_TooltipDoubleLine_01": a tooltip of a label and a sub label.</summary>
    public class CTooltipDoubleLine01 : TooltipPreset
    {
        public CTooltipDoubleLine01() : base("C_TextBoxSingleLine_01", true)
        {
        }
    }
}
