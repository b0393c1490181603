using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// A line drawn inside a component's edge (the high-contrast or focus border of a tile): its width in pixels and
    /// colour (theme colour "BorderlineColor"), following its component's corner radius and state.
    /// </summary>
    internal partial class InnerLine : Component
    {
        private const string BorderlineThemeColor = ReservedThemeColorNames.BorderlineColor;
        private int lineWidthPixel = 1;
        private Color borderColor = Color.Transparent;

        internal InnerLine()
        {
            Focusable = false;
        }

        /// <summary>The line's width in units.</summary>
        internal int LineWidth
        {
            get => DisplayMetrics.Instance.PixelToUnit(lineWidthPixel);
            set => lineWidthPixel = DisplayMetrics.Instance.UnitToPixel(value);
        }

        /// <summary>The line's width in pixels.</summary>
        internal int LineWidthPixel
        {
            get => lineWidthPixel;
            set => lineWidthPixel = value;
        }

        /// <summary>The line's colour.</summary>
        internal Color BorderColor
        {
            get => borderColor;
            set => borderColor = value;
        }

        public override bool SetColorByPropertyInternal(string property, Color color)
        {
            if (property == BorderlineThemeColor)
            {
                BorderColor = color;
                return true;
            }
            return base.SetColorByPropertyInternal(property, color);
        }
    }
}
