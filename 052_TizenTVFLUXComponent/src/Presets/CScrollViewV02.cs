using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_ScrollViewV_02" of a scroll view.</summary>
    public class CScrollViewV02 : PresetBase
    {
        public CScrollViewV02() : base()
        {
        }
    }
}
