using System;
using System.Collections.Generic;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// A table of the <see cref="StateManager"/> / <see cref="string"/> key-value pairs of the Color.
    /// </summary>
    public class ColorPresetTable
    {
        /// <summary>
        /// Gets or sets the color of the ColorPresetTable.
        /// </summary>
        /// <param name="state">StateManager to get or set.</param>
        /// <returns>The color.</returns>
        /// <exception cref="ArgumentNullException">Thrown when the state is null when setting the color.</exception>
        public string this[string state]
        {
            get
            {
                // Dictionary.TryGetValue throws ArgumentNullException for a null key, so a null
                // state fails on read as well as on write.
                if (this.ColorSet.TryGetValue(state, out string outColor))
                {
                    return outColor;
                }
                // A state with no entry gives null instead of throwing, so callers must treat null
                // as "no colour for this state".
                return null;
            }
            set
            {
                // Adds the state or overwrites its colour. A stored null value reads back the same
                // as a missing entry.
                this.ColorSet[state] = value;
            }
        }

        /// <summary>
        /// Clones the ColorPresetTable.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public ColorPresetTable Clone()
        {
            ColorPresetTable clone = new ColorPresetTable();
            // Strings are immutable, so copying the references is enough: later edits to either
            // table do not affect the other.
            foreach (KeyValuePair<string, string> pair in this.ColorSet)
            {
                clone[pair.Key] = pair.Value;
            }
            return clone;
        }

        /// <summary>
        /// Keys use the default ordinal, case-sensitive string comparer, so "Normal" and "normal"
        /// would be separate states.
        /// </summary>
        private global::System.Collections.Generic.Dictionary<string, string> ColorSet = new global::System.Collections.Generic.Dictionary<string, string>();
    }
}
