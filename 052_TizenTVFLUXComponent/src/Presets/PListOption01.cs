using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "P_ListOption_01" of a list.</summary>
    public class PListOption01 : ListBasePresetBase
    {
        public PListOption01() : base()
        {
        }
    }
}
