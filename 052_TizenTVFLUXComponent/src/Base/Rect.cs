using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>A rectangle in pixels: position and size.</summary>
    internal class Rect
    {
    }
}
