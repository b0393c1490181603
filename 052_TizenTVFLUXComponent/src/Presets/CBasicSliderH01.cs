using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_BasicSliderH_01" of a horizontal slider.</summary>
    public class CBasicSliderH01 : SliderPresetBase
    {
        public CBasicSliderH01() : base()
        {
        }
    }
}
