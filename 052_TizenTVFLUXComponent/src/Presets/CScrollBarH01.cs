using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_ScrollBarH_01" of a scroll bar.</summary>
    public class CScrollBarH01 : PresetBase
    {
        public CScrollBarH01() : base()
        {
        }
    }
}
