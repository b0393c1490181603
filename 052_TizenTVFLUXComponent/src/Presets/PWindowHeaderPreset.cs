using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "P_WindowHeader_01" of a window header.</summary>
    public class PWindowHeaderPreset : PresetBase
    {
        public PWindowHeaderPreset() : base()
        {
        }
    }
}
