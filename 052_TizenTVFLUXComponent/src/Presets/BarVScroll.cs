using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The indicator preset "I_BarV_Scroll" of a bar.</summary>
    public class BarVScroll : PresetBase
    {
        public BarVScroll() : base()
        {
        }
    }
}
