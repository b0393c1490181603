using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset of a Media.</summary>
    public class MediaPresetBase : PresetBase
    {
    }
}
