using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "P_BasicPicker_01" of a picker.</summary>
    public class PBasicPicker01 : PickerPresetBase
    {
        public PBasicPicker01() : base()
        {
        }
    }
}
