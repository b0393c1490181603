/*
 * Adds nothing of its own; its contents come only from PresetBase.
 */
using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The screen template "Studio".</summary>
    public class StudioPreset : PresetBase
    {
        public StudioPreset() : base()
        {
        }
    }
}
