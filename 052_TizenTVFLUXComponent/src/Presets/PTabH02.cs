using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "P_TabH_02" of a tab.</summary>
    public class PTabH02 : PresetBase
    {
        public PTabH02() : base()
        {
        }
    }
}
