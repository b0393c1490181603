using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The indicator preset "I_BarV_BG" of a bar.</summary>
    public class BarVBackground : PresetBase
    {
        public BarVBackground() : base()
        {
        }
    }
}
