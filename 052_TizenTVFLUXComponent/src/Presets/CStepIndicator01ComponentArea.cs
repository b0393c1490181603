using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_StepIndicator_01_ComponentArea" of a step indicator's steps.</summary>
    public class CStepIndicator01ComponentArea : PresetBase
    {
        public CStepIndicator01ComponentArea() : base()
        {
        }
    }
}
