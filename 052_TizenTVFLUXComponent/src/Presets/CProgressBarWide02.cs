using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_ProgressBarWide_02" of a wide progress bar.</summary>
    public class CProgressBarWide02 : CProgressBarWide01
    {
        public CProgressBarWide02() : base()
        {
        }
    }
}
