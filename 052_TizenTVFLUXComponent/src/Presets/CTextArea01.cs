using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_TextArea_01": a text area.</summary>
    public class CTextArea01 : TextBoxPreset
    {
        public CTextArea01() : base()
        {
        }
    }
}
