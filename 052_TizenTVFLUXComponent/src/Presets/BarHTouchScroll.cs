using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The indicator preset "I_BarHTouch_Scroll" of a touch bar.</summary>
    public class BarHTouchScroll : PresetBase
    {
        public BarHTouchScroll() : base()
        {
        }
    }
}
