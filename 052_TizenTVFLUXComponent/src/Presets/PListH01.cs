using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "P_ListH_01" of a list.</summary>
    public class PListH01 : ListBasePresetBase
    {
        public PListH01() : base()
        {
        }
    }
}
