using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset of a Selection.</summary>
    public class SelectionPresetBase : PresetBase
    {
    }
}
