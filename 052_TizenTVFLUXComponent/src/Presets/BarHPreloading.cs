using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The indicator preset "I_BarH_Preloading" of a bar.</summary>
    public class BarHPreloading : PresetBase
    {
        public BarHPreloading() : base()
        {
        }
    }
}
