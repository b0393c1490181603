using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The indicator preset "I_BarH_Current" of a bar.</summary>
    public class BarHCurrent : PresetBase
    {
        public BarHCurrent() : base()
        {
        }
    }
}
