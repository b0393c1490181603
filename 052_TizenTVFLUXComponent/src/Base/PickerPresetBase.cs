using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset of a Picker.</summary>
    public class PickerPresetBase : PresetBase
    {
    }
}
