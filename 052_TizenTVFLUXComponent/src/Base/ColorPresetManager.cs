using System;
using System.Collections.Generic;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The colour presets by key ("CP_Plane200", ...): one shared instance a key.
    /// </summary>
    public static class ColorPresetManager
    {
        private static readonly Dictionary<string, ColorPreset> colorPresets = new Dictionary<string, ColorPreset>();

        public static void RegisterColorPreset(string key, ColorPreset colorPreset)
        {
            colorPresets[key] = colorPreset;
        }

        /// <summary>The colour preset of the key, or null.</summary>
        public static ColorPreset GetColorPreset(string key)
        {
            return key != null && colorPresets.TryGetValue(key, out ColorPreset colorPreset) ? colorPreset : null;
        }
    }
}
