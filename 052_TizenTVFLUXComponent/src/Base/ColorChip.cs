/*
 * Gives each colour chip a single shared instance whose Name is the key the colour tables use. The
 * private constructor adds the "CC_" prefix, so the static fields below are the only ColorChip
 * values that can exist, and callers pick one rather than typing the key.
 */
using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The colour chips of the colour tables the components use, by name: a chip's <see cref="Name"/> is its key in
    /// the colour tables ("CC_" and the chip, as the callers set them: "CC_Basic1100").
    /// </summary>
    public class ColorChip
    {
        /// <summary>
        /// Private, so no chip can be made outside this class; the prefix is added once here, and
        /// the static fields pass the chip without it.
        /// </summary>
        private ColorChip(string chip)
        {
            Name = "CC_" + chip;
        }

        /// <summary>The chip's key in the colour tables.</summary>
        public string Name { get; }

        /// <summary>
        /// Static readonly fields are created once, when the type is initialized, so every use of
        /// BG1100 refers to the same instance and reference comparison between chips works.
        /// </summary>
        public static readonly ColorChip BG1100 = new ColorChip("BG1100");
        public static readonly ColorChip BG200 = new ColorChip("BG200");
        public static readonly ColorChip BG220 = new ColorChip("BG220");
        public static readonly ColorChip BG240 = new ColorChip("BG240");
        public static readonly ColorChip BG270 = new ColorChip("BG270");
        public static readonly ColorChip Basic1100 = new ColorChip("Basic1100");
        public static readonly ColorChip Basic120 = new ColorChip("Basic120");
        public static readonly ColorChip Basic180 = new ColorChip("Basic180");
        public static readonly ColorChip Basic200 = new ColorChip("Basic200");
        public static readonly ColorChip Basic210 = new ColorChip("Basic210");
        public static readonly ColorChip Hover300 = new ColorChip("Hover300");
        public static readonly ColorChip Point1100 = new ColorChip("Point1100");
        /// <summary>
        /// Point11100 follows the same pattern: its Name is "CC_Point11100".
        /// </summary>
        public static readonly ColorChip Point11100 = new ColorChip("Point11100");
        public static readonly ColorChip Point140 = new ColorChip("Point140");
        public static readonly ColorChip Point2100 = new ColorChip("Point2100");
        public static readonly ColorChip Point240 = new ColorChip("Point240");
        public static readonly ColorChip Point3100 = new ColorChip("Point3100");
        public static readonly ColorChip Point340 = new ColorChip("Point340");
        public static readonly ColorChip Point4100 = new ColorChip("Point4100");
        public static readonly ColorChip Point440 = new ColorChip("Point440");
        public static readonly ColorChip Point5100 = new ColorChip("Point5100");
        public static readonly ColorChip Point540 = new ColorChip("Point540");
        public static readonly ColorChip Point6100 = new ColorChip("Point6100");
        public static readonly ColorChip Point640 = new ColorChip("Point640");
        public static readonly ColorChip Pressed3100 = new ColorChip("Pressed3100");
        public static readonly ColorChip Pressed360 = new ColorChip("Pressed360");
    }
}
