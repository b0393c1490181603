using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The indicator preset "I_BarV_Current" of a bar.</summary>
    public class BarVCurrent : PresetBase
    {
        public BarVCurrent() : base()
        {
        }
    }
}
