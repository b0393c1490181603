using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "P_TabH_03" of a tab.</summary>
    public class PTabH03 : PresetBase
    {
        public PTabH03() : base()
        {
        }
    }
}
