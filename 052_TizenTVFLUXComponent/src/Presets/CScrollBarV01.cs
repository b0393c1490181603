using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_ScrollBarV_01" of a scroll bar.</summary>
    public class CScrollBarV01 : PresetBase
    {
        public CScrollBarV01() : base()
        {
        }
    }
}
