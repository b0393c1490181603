using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_StepIndicator_02" of a step indicator.</summary>
    public class CStepIndicator02 : StepIndicatorPresetBase
    {
        public CStepIndicator02() : base()
        {
        }
    }
}
