using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_ButtonBasicText_02": a button with an icon and a label.</summary>
    public class CButtonBasicText02 : ButtonBasicPresetBase
    {
        public CButtonBasicText02() : base(true, true)
        {
        }
    }
}
