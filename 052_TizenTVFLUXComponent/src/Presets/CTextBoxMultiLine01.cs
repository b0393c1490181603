using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_TextBoxMultiLine_01": a multi-line text box.</summary>
    public class CTextBoxMultiLine01 : TextBoxPreset
    {
        public CTextBoxMultiLine01() : base()
        {
        }
    }
}
