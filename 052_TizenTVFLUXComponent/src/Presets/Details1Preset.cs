/*
 * Adds nothing to PresetBase; the constructor only calls base.
 */
using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The screen template "Details1".</summary>
    public class Details1Preset : PresetBase
    {
        public Details1Preset() : base()
        {
        }
    }
}
