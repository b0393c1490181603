using System;
using System.Collections.Generic;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The colour chip name a part of a component takes in each of its states (<see cref="StateUtility"/>).
    /// </summary>
    public class ColorPreset
    {
        public ColorPreset()
        {
        }

        /// <summary>Colour chip names by state.</summary>
        public Dictionary<string, string> ColorPresetSet { get; } = new Dictionary<string, string>();
    }
}
