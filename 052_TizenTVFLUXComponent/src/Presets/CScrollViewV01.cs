using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_ScrollViewV_01" of a scroll view.</summary>
    public class CScrollViewV01 : PresetBase
    {
        public CScrollViewV01() : base()
        {
        }
    }
}
