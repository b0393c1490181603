using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "P_WindowFooter_01" of a window footer.</summary>
    public class PWindowFooterPreset : PresetBase
    {
        public PWindowFooterPreset() : base()
        {
        }
    }
}
