/*
 * Adds nothing to PresetBase; the constructor only calls base.
 */
using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The screen template "StackUp1".</summary>
    public class StackUp1Preset : PresetBase
    {
        public StackUp1Preset() : base()
        {
        }
    }
}
