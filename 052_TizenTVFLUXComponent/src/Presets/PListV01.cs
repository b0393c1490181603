using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "P_ListV_01" of a list.</summary>
    public class PListV01 : ListBasePresetBase
    {
        public PListV01() : base()
        {
        }
    }
}
