using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset of a SpinControl.</summary>
    public class SpinControlPresetBase : PresetBase
    {
    }
}
