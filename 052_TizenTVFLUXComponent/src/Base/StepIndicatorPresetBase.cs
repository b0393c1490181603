using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset of a StepIndicator.</summary>
    public class StepIndicatorPresetBase : PresetBase
    {
    }
}
