/*
 * Adds nothing to PresetBase; its constructor only calls the base.
 */
using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The screen template "BigImage1".</summary>
    public class BigImage1Preset : PresetBase
    {
        public BigImage1Preset() : base()
        {
        }
    }
}
