using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The indicator preset "I_BarH_Scroll" of a bar.</summary>
    public class BarHScroll : PresetBase
    {
        public BarHScroll() : base()
        {
        }
    }
}
