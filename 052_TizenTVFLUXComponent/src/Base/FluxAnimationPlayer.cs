using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>Plays a component's motions (a motion type's duration and curve) and stops them with an end action.</summary>
    public class FluxAnimationPlayer
    {
        public enum EndActions
        {
            Cancel,
            Stop,
            StopFinal
        }
    }
}
