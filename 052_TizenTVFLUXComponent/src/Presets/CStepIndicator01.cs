using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_StepIndicator_01" of a step indicator.</summary>
    public class CStepIndicator01 : StepIndicatorPresetBase
    {
        public CStepIndicator01() : base()
        {
        }
    }
}
