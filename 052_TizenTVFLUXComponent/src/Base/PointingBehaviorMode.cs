using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>What pointing at a component does: an execute (click) also focuses it.</summary>
    public enum PointingBehaviorMode
    {
        ExecuteIsFocus,
        UserDefine,
    }
}
