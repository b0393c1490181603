using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_OpenView_02" of an open view.</summary>
    public class COpenView02 : OpenViewPresetBase
    {
        public COpenView02() : base()
        {
        }
    }
}
