using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The indicator preset "I_BarVTouch_Scroll" of a touch bar.</summary>
    public class BarVTouchScroll : PresetBase
    {
        public BarVTouchScroll() : base()
        {
        }
    }
}
