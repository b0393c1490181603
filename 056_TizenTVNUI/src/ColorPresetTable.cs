using System.Collections.Generic;
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    /// <summary>A table of colours by preset name.</summary>
    public class ColorPresetTable : Dictionary<string, Color>
    {
        /// <summary>A copy of the table, each colour copied.</summary>
        public ColorPresetTable Clone()
        {
            ColorPresetTable table = new ColorPresetTable();
            foreach (KeyValuePair<string, Color> entry in this)
            {
                table[entry.Key] = entry.Value == null ? null : new Color(entry.Value.R, entry.Value.G, entry.Value.B, entry.Value.A);
            }
            return table;
        }
    }
}
