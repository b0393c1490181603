using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>A shape drawn under a component.</summary>
    internal class CustomShape : View
    {
    }
}
