using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "P_TimePicker_01" of a time picker.</summary>
    public class PTimePicker01 : PickerPresetBase
    {
        public PTimePicker01() : base()
        {
        }
    }
}
