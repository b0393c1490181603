using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_ScrollBarTouchH_01" of a scroll bar.</summary>
    public class CScrollBarTouchH01 : PresetBase
    {
        public CScrollBarTouchH01() : base()
        {
        }
    }
}
