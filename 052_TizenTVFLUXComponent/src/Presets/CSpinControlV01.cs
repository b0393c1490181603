using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_SpinControlV_01" of a vertical spin control.</summary>
    public class CSpinControlV01 : SpinControlPresetBase
    {
        public CSpinControlV01() : base(false)
        {
        }
    }
}
