using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_BasicSliderH_02" of a horizontal slider.</summary>
    public class CBasicSliderH02 : SliderPresetBase
    {
        public CBasicSliderH02() : base()
        {
        }
    }
}
