using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_ButtonBasicIcon_02": a button with an icon.</summary>
    public class CButtonBasicIcon02 : ButtonBasicPresetBase
    {
        public CButtonBasicIcon02() : base(true, false)
        {
        }
    }
}
