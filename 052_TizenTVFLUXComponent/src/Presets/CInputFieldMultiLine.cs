using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_InputFieldM_01" of an input field.</summary>
    public class CInputFieldMultiLine : PresetBase
    {
        public CInputFieldMultiLine() : base()
        {
        }
    }
}
