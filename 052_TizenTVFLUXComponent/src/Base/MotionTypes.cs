using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The motions of the components.</summary>
    public enum MotionTypes
    {
        Undefined
    }
}
