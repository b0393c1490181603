/*
 * Adds nothing to PresetBase; the constructor only calls base.
 */
using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The screen template "StackUp2".</summary>
    public class StackUp2Preset : PresetBase
    {
        public StackUp2Preset() : base()
        {
        }
    }
}
