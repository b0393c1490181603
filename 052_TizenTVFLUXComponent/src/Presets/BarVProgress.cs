using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The indicator preset "I_BarV_Progress" of a bar.</summary>
    public class BarVProgress : PresetBase
    {
        public BarVProgress() : base()
        {
        }
    }
}
