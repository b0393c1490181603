using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "P_ListH_03" of a list.</summary>
    public class PListH03 : ListBasePresetBase
    {
        public PListH03() : base()
        {
        }
    }
}
