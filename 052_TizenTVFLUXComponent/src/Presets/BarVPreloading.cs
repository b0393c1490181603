using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The indicator preset "I_BarV_Preloading" of a bar.</summary>
    public class BarVPreloading : PresetBase
    {
        public BarVPreloading() : base()
        {
        }
    }
}
