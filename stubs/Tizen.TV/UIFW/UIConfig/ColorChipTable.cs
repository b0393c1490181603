// Stand-in for the TV's UI configuration (Tizen.TV.UIFW.UIConfig.ColorChipTable): the theme's colour chips, loaded from the colour table files the app names.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Tizen.NUI;

namespace Tizen.TV.UIFW.UIConfig
{
    /// <summary>
    /// The colour chips (a theme colour's name, "CC_...") of the tables loaded. No file of the project shows a table: the
    /// stand-in reads a JSON object of chip name to colour, "#RRGGBB" or "#RRGGBBAA"; a later table's chip replaces an
    /// earlier one's. Until a table holds it, a chip does not exist and its colour is transparent.
    /// </summary>
    public class ColorChipTable
    {
        private readonly Dictionary<string, Color> chips = new Dictionary<string, Color>();

        public static ColorChipTable Instance { get; } = new ColorChipTable();

        /// <summary>Loads the chips of a colour table file.</summary>
        public void UpdateColorChipTable(string jsonFilePath)
        {
            using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(jsonFilePath)))
            {
                foreach (JsonProperty chip in document.RootElement.EnumerateObject())
                {
                    string hex = chip.Value.GetString().TrimStart('#');
                    float Part(int i) => int.Parse(hex.Substring(i * 2, 2), global::System.Globalization.NumberStyles.HexNumber) / 255f;
                    lock (chips) chips[chip.Name] = new Color(Part(0), Part(1), Part(2), hex.Length >= 8 ? Part(3) : 1f);
                }
            }
        }

        public bool ExistColorChip(string colorChip)
        {
            lock (chips) return colorChip != null && chips.ContainsKey(colorChip);
        }

        /// <summary>The chip's colour; transparent for a chip no table holds.</summary>
        public Color GetColor(string colorChip)
        {
            lock (chips) return colorChip != null && chips.TryGetValue(colorChip, out Color color) ? new Color(color.R, color.G, color.B, color.A) : new Color(0, 0, 0, 0);
        }
    }
}
