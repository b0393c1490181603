/*
 * Adds nothing to PresetBase; the constructor only calls base.
 */
using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The screen template "StackUp3".</summary>
    public class StackUp3Preset : PresetBase
    {
        public StackUp3Preset() : base()
        {
        }
    }
}
