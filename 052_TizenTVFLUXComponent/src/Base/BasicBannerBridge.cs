using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>Gives a banner its pages' views.</summary>
    internal class BasicBannerBridge
    {
    }
}
