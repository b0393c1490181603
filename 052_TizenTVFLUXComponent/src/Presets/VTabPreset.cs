using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The screen template "VTab".</summary>
    public class VTabPreset : PresetBase
    {
        public VTabPreset() : base()
        {
        }
    }
}
