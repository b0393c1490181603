using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset of a slider.</summary>
    public class SliderPresetBase : PresetBase
    {
        /// <summary>Where a slider's value tooltip sits against the handle.</summary>
        public enum TooltipPositionTypes
        {
            Top,
            Bottom,
            Left,
            Right
        }
    }
}
