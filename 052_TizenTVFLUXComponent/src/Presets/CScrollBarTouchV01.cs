using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_ScrollBarTouchV_01" of a scroll bar.</summary>
    public class CScrollBarTouchV01 : PresetBase
    {
        public CScrollBarTouchV01() : base()
        {
        }
    }
}
