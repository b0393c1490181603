using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "P_GridV_01" of a list.</summary>
    public class PGridV01 : ListBasePresetBase
    {
        public PGridV01() : base()
        {
        }
    }
}
