using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The indicator preset "I_BarV_Recording" of a bar.</summary>
    public class BarVRecording : PresetBase
    {
        public BarVRecording() : base()
        {
        }
    }
}
