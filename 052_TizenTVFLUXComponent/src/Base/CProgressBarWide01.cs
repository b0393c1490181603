using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset of a wide progress bar.</summary>
    public class CProgressBarWide01 : PresetBase
    {
    }
}
