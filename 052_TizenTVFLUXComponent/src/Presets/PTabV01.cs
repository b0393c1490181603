using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "P_TabV_01" of a tab.</summary>
    public class PTabV01 : PresetBase
    {
        public PTabV01() : base()
        {
        }
    }
}
