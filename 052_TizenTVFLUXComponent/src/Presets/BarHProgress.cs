using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The indicator preset "I_BarH_Progress" of a bar.</summary>
    public class BarHProgress : PresetBase
    {
        public BarHProgress() : base()
        {
        }
    }
}
