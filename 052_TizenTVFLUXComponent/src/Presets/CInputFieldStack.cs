using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_InputFieldS_01" of an input field.</summary>
    public class CInputFieldStack : PresetBase
    {
        public CInputFieldStack() : base()
        {
        }
    }
}
