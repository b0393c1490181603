using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The corner radius of a component in units: each type's number is its radius in units (no file gives
    /// the sizes: one unit apart, from the smallest).</summary>
    public enum UnitCornerRadiusSizeTypes
    {
        T = 1,
        XXSmall = 2,
        SMALL_L = 3,
        Middle = 4,
        unit_corner_radius_size_focus = 5
    }
}
