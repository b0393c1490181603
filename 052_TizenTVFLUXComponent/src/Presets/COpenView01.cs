using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_OpenView_01" of an open view.</summary>
    public class COpenView01 : OpenViewPresetBase
    {
        public COpenView01() : base()
        {
        }
    }
}
