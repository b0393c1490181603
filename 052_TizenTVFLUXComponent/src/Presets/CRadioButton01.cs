using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_RadioButton_01" of a radio button.</summary>
    public class CRadioButton01 : SelectionPresetBase
    {
        public CRadioButton01() : base()
        {
        }
    }
}
