using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "P_ListOption_02" of a list.</summary>
    public class PListOption02 : ListBasePresetBase
    {
        public PListOption02() : base()
        {
        }
    }
}
