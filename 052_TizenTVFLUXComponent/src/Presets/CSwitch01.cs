using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_Switch_01" of a switch.</summary>
    public class CSwitch01 : SelectionPresetBase
    {
        public CSwitch01() : base()
        {
        }
    }
}
