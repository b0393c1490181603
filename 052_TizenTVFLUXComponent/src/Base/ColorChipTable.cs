using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using Tizen.NUI;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The colours of the colour chips by name ("CC_Basic1100"), read from colour table files (the principle table,
    /// then the application's own, a later one overriding): a JSON object of chip names and colours written
    /// "#RRGGBB" or "#RRGGBBAA" (no file shows the tables' format).
    /// </summary>
    public class ColorChipTable
    {
        private static readonly ColorChipTable instance = new ColorChipTable();
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        private ColorChipTable()
        {
        }

        public static ColorChipTable Instance => instance;

        /// <summary>Reads a colour table file over the chips known (a chip named again takes the new colour).</summary>
        public void UpdateColorChipTable(string path)
        {
            try
            {
                using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(path)))
                {
                    foreach (JsonProperty chip in document.RootElement.EnumerateObject())
                    {
                        if (chip.Value.ValueKind == JsonValueKind.String && TryParseColor(chip.Value.GetString(), out Color color))
                        {
                            lock (colors)
                            {
                                colors[chip.Name] = color;
                            }
                        }
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is JsonException || e is InvalidOperationException)
            {
                FluxLogger.ErrorP("Can't read color table %s1: %s2", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, path, e.Message);
            }
        }

        /// <summary>Whether a chip has a colour.</summary>
        public bool ExistColorChip(string colorChip)
        {
            lock (colors)
            {
                return colorChip != null && colors.ContainsKey(colorChip);
            }
        }

        /// <summary>A chip's colour, if it has one.</summary>
        internal bool TryGetColor(string colorChip, out Color color)
        {
            lock (colors)
            {
                color = null;
                return colorChip != null && colors.TryGetValue(colorChip, out color);
            }
        }

        /// <summary>A chip's colour (a copy); transparent for a chip without one.</summary>
        public Color GetColor(string colorChip)
        {
            return TryGetColor(colorChip, out Color color) ? new Color(color.R, color.G, color.B, color.A) : new Color(0, 0, 0, 0);
        }

        private static bool TryParseColor(string text, out Color color)
        {
            color = null;
            if (text == null || !text.StartsWith("#", StringComparison.Ordinal) || (text.Length != 7 && text.Length != 9))
            {
                return false;
            }
            if (!uint.TryParse(text.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint value))
            {
                return false;
            }
            float alpha = 1.0f;
            if (text.Length == 9)
            {
                alpha = (value & 0xFF) / 255.0f;
                value >>= 8;
            }
            color = Utility.Hex2Color(value, alpha);
            return true;
        }
    }
}
