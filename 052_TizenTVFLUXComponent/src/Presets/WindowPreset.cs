/*
 * Adds no elements; everything it holds is set up by PresetBase.
 */
using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The screen template "Window".</summary>
    public class WindowPreset : PresetBase
    {
        public WindowPreset() : base()
        {
        }
    }
}
