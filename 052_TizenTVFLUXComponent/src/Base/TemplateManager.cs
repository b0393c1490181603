using System;
using System.Collections.Generic;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The screen templates by key: a registry of template preset types separate from the component presets.
    /// </summary>
    public static class TemplateManager
    {
        private static readonly Dictionary<string, Type> templates = new Dictionary<string, Type>();

        public static void RegisterPreset(string key, Type presetType)
        {
            templates[key] = presetType;
        }

        /// <summary>A new template preset of the key's type, or null.</summary>
        public static PresetBase GetPreset(string key)
        {
            return key != null && templates.TryGetValue(key, out Type type) ? Activator.CreateInstance(type, true) as PresetBase : null;
        }
    }
}
