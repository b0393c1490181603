using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "P_TabH_01" of a tab.</summary>
    public class PTabH01 : PresetBase
    {
        public PTabH01() : base()
        {
        }
    }
}
