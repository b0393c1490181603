using System;
using System.Collections.Generic;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The component presets by key ("C_TextBoxSingleLine_01", ...): a key names a preset type, made anew for each
    /// component that asks for it.
    /// </summary>
    public static class PresetManager
    {
        private static readonly Dictionary<string, Type> presets = new Dictionary<string, Type>();

        /// <summary>Registers a preset type under a key (a later registration replaces the earlier one).</summary>
        public static void RegisterPreset(string key, Type presetType)
        {
            presets[key] = presetType;
        }

        /// <summary>A new preset of the key's type, or null for a key not registered.</summary>
        public static PresetBase GetPreset(string key)
        {
            if (key == null || !presets.TryGetValue(key, out Type type))
            {
                return null;
            }
            return Activator.CreateInstance(type, true) as PresetBase;
        }
    }
}
