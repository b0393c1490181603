using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The motions of the components: duration, delay and curve by motion type.</summary>
    internal class MotionSpec
    {
    }
}
