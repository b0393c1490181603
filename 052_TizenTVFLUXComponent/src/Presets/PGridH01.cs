using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "P_GridH_01" of a list.</summary>
    public class PGridH01 : ListBasePresetBase
    {
        public PGridH01() : base()
        {
        }
    }
}
