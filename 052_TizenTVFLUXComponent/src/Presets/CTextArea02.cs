using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_TextArea_02": a text area.</summary>
    public class CTextArea02 : TextBoxPreset
    {
        public CTextArea02() : base()
        {
        }
    }
}
