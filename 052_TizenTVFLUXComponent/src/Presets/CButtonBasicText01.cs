using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_ButtonBasicText_01": a button with a label.</summary>
    public class CButtonBasicText01 : ButtonBasicPresetBase
    {
        public CButtonBasicText01() : base(false, true)
        {
        }
    }
}
