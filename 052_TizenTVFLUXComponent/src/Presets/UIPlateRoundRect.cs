using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "I_UIPlateRoundRect": a UI plate of rounded rectangle plates.</summary>
    public class UIPlateRoundRect : UIPlatePreset
    {
        public UIPlateRoundRect() : base("RoundRect")
        {
        }
    }
}
