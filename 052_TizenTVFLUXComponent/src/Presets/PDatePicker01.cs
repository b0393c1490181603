using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "P_DatePicker_01" of a date picker.</summary>
    public class PDatePicker01 : PickerPresetBase
    {
        public PDatePicker01() : base()
        {
        }
    }
}
