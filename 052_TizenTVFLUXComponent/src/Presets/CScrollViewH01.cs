using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_ScrollViewH_01" of a scroll view.</summary>
    public class CScrollViewH01 : PresetBase
    {
        public CScrollViewH01() : base()
        {
        }
    }
}
