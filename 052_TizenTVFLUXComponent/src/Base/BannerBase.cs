using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The base of the banners.</summary>
    public class BannerBase : ContainerComponent
    {
    }
}
