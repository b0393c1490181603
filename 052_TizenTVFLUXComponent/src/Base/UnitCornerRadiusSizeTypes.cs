using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The corner radius of a component in units.</summary>
    public enum UnitCornerRadiusSizeTypes
    {
    }
}
