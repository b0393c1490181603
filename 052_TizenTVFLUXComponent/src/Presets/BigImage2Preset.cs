/*
 * Adds nothing to PresetBase; its constructor only calls the base.
 */
using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The screen template "BigImage2".</summary>
    public class BigImage2Preset : PresetBase
    {
        public BigImage2Preset() : base()
        {
        }
    }
}
