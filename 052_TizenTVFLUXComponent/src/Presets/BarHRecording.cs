using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The indicator preset "I_BarH_Recording" of a bar.</summary>
    public class BarHRecording : PresetBase
    {
        public BarHRecording() : base()
        {
        }
    }
}
