using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>An item of a banner that has a button of its own.</summary>
    public interface IBannerItem
    {
        /// <summary>The item's button, or null.</summary>
        View GetButton();
    }
}
