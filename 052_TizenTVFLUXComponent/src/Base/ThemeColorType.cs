using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>What a theme colour value is: a colour chip name or a colour.</summary>
    public enum ThemeColorType
    {
    }
}
