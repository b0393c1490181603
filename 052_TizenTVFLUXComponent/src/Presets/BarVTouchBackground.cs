using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The indicator preset "I_BarVTouch_BG" of a touch bar.</summary>
    public class BarVTouchBackground : PresetBase
    {
        public BarVTouchBackground() : base()
        {
        }
    }
}
