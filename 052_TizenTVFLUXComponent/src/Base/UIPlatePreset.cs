using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset of a UIPlate.</summary>
    public class UIPlatePreset : PresetBase
    {
    }
}
