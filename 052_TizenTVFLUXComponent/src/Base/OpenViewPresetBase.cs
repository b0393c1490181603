using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset of a OpenView.</summary>
    public class OpenViewPresetBase : PresetBase
    {
    }
}
