using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_BasicSliderV_01" of a vertical slider.</summary>
    public class CBasicSliderV01 : SliderPresetBase
    {
        public CBasicSliderV01() : base(true)
        {
        }
    }
}
