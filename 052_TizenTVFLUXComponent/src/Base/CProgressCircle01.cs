using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset of a progress circle.</summary>
    public class CProgressCircle01 : PresetBase
    {
    }
}
