using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The component presets by name: a chip's <see cref="Name"/> is the key its preset is registered under ("C_" and
    /// the chip: "C_TextBoxSingleLine_01").
    /// </summary>
    public class ComponentChip
    {
        private ComponentChip(string chip)
        {
            Name = "C_" + chip;
        }

        /// <summary>The key of the chip's preset.</summary>
        public string Name { get; }

        public static readonly ComponentChip Pagination_01 = new ComponentChip("Pagination_01");
        public static readonly ComponentChip TextBoxSingleLine_01 = new ComponentChip("TextBoxSingleLine_01");
    }
}
