using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The direction a mouse arrow points.</summary>
    public enum MouseArrowItemDirection
    {
        LEFT,
        RIGHT,
        UP,
        DOWN
    }
}
