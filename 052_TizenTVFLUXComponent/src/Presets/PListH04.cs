using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "P_ListH_04" of a list.</summary>
    public class PListH04 : ListBasePresetBase
    {
        public PListH04() : base()
        {
        }
    }
}
