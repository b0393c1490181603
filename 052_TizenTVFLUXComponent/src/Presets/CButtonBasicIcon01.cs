using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_ButtonBasicIcon_01": a button with an icon.</summary>
    public class CButtonBasicIcon01 : ButtonBasicPresetBase
    {
        public CButtonBasicIcon01() : base(true, false)
        {
        }
    }
}
