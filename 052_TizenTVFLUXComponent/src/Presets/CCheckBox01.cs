using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_CheckBox_01" of a check box.</summary>
    public class CCheckBox01 : SelectionPresetBase
    {
        public CCheckBox01() : base()
        {
        }
    }
}
