using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>What placing one item used.</summary>
    internal class LayoutChunkResult
    {
    }
}
