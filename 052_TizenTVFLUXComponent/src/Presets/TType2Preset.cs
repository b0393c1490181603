/*
 * Same as PresetBase, under its own type for the template "TType2".
 */
using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The screen template "TType2".</summary>
    public class TType2Preset : PresetBase
    {
        public TType2Preset() : base()
        {
        }
    }
}
