using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "P_TabH_04" of a tab.</summary>
    public class PTabH04 : PresetBase
    {
        public PTabH04() : base()
        {
        }
    }
}
