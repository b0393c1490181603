using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_TextBoxSingleLine_01": a single-line text box.</summary>
    public class CTextBoxSingleLine01 : TextBoxPreset
    {
        public CTextBoxSingleLine01() : base()
        {
        }
    }
}
