/*
 * Adds nothing to PresetBase; the constructor only runs the base one.
 */
using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The screen template "Terrace".</summary>
    public class TerracePreset : PresetBase
    {
        public TerracePreset() : base()
        {
        }
    }
}
