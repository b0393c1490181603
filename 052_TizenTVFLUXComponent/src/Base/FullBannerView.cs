using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The view of a full banner's pages.</summary>
    internal class FullBannerView : View
    {
    }
}
