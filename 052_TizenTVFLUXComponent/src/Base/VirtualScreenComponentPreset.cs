using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset of a VirtualScreenComponent.</summary>
    public class VirtualScreenComponentPreset : PresetBase
    {
    }
}
