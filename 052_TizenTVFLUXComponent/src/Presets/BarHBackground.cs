using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The indicator preset "I_BarH_BG" of a bar.</summary>
    public class BarHBackground : PresetBase
    {
        public BarHBackground() : base()
        {
        }
    }
}
