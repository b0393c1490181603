using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The indicator preset "I_BarHTouch_BG" of a touch bar.</summary>
    public class BarHTouchBackground : PresetBase
    {
        public BarHTouchBackground() : base()
        {
        }
    }
}
