using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_Media_01" of a media component.</summary>
    public class CMedia01 : MediaPresetBase
    {
        public CMedia01() : base()
        {
        }
    }
}
