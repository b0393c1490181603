/*
 * Adds nothing to PresetBase; the constructor only calls base.
 */
using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The screen template "Details2".</summary>
    public class Details2Preset : PresetBase
    {
        public Details2Preset() : base()
        {
        }
    }
}
