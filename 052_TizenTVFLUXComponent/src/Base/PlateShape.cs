using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>A plate (background shape) of a UI plate.</summary>
    internal class PlateShape : View
    {
    }
}
