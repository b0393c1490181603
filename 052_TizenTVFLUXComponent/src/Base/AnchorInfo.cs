using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The item a list's layout pass starts from.</summary>
    internal class AnchorInfo
    {
    }
}
