using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>What a theme colour value is: a colour chip name ("CC_..."), a colour preset name ("CP_...") or a colour code.</summary>
    public enum ThemeColorType
    {
        Chip,
        Preset,
        ColorCode
    }
}
