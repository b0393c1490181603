using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_SpinControlH_01" of a horizontal spin control.</summary>
    public class CSpinControlH01 : SpinControlPresetBase
    {
        public CSpinControlH01() : base(true)
        {
        }
    }
}
