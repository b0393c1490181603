using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_InputFieldW_01" of an input field.</summary>
    public class CInputFieldWide : PresetBase
    {
        public CInputFieldWide() : base()
        {
        }
    }
}
