using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset of a stacked progress bar.</summary>
    public class CProgressBarStack01 : PresetBase
    {
    }
}
