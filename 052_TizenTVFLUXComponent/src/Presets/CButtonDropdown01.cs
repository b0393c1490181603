using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_ButtonDropdown_01": a button with a label and the drop-down icon.</summary>
    public class CButtonDropdown01 : ButtonBasicPresetBase
    {
        public CButtonDropdown01() : base(true, true)
        {
        }
    }
}
