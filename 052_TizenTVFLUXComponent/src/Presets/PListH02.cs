using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "P_ListH_02" of a list.</summary>
    public class PListH02 : ListBasePresetBase
    {
        public PListH02() : base()
        {
        }
    }
}
