using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_Pagination_01" of a pagination.</summary>
    public class CPagination01 : PresetBase
    {
        public CPagination01() : base()
        {
        }
    }
}
