/*
 * Adds no elements or members; the base constructor alone builds it.
 */
using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The screen template "TType1".</summary>
    public class TType1Preset : PresetBase
    {
        public TType1Preset() : base()
        {
        }
    }
}
