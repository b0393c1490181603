using System;

namespace Tizen.TV.FLUX.Component
{
    public partial class Component
    {
        /// <summary>The colour chip of the component's background (a key of the theme's colour table).</summary>
        public string ThemeBackgroundColorChip { get; set; }

        /// <summary>The colour preset of the component's background.</summary>
        public string ThemeBackgroundColorPreset { get; set; }

        /// <summary>Whether the stroke follows the component's rounded corners.</summary>
        public bool RoundCornerStrokeEnabled { get; set; }
    }
}
