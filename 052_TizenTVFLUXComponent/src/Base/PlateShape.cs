using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// A plate of a UI plate (its main plate or one of its shadows): a shape ("Rect", "Round" or "RoundRect") of the
    /// plate's size plus its own pixel offsets, filled with the plane colour (or an image), with a stroke that can be
    /// turned on; under high contrast the stroke is always drawn.
    /// </summary>
    internal class PlateShape : View
    {
        private string plateType = "Rect";
        private uint unitRadius;
        private Color planeColor = Color.Transparent;

        /// <summary>The shape: "Rect" (square corners), "Round" (ends fully round) or "RoundRect" (corners of <see cref="UnitRadius"/>).</summary>
        internal string PlateType
        {
            get => plateType;
            set => plateType = value ?? "Rect";
        }

        /// <summary>The corner radius in units (for a RoundRect plate).</summary>
        internal uint UnitRadius
        {
            get => unitRadius;
            set => unitRadius = value;
        }

        /// <summary>The corner radius in pixels the shape has now: none for Rect, half the height for Round.</summary>
        internal float PixelRadius
        {
            get
            {
                switch (plateType)
                {
                    case "Rect":
                        return 0;
                    case "Round":
                        return Math.Min(SizeWidth, SizeHeight) / 2;
                    default:
                        return DisplayMetrics.Instance.UnitToPixel((int)unitRadius);
                }
            }
        }

        /// <summary>The plate's fill colour.</summary>
        internal Color PlaneColor
        {
            get => planeColor;
            set
            {
                planeColor = value;
                BackgroundColor = value;
            }
        }

        /// <summary>An image drawn as the plate instead of the colour (null: the colour).</summary>
        internal string BackgroundResourceURL { get; set; }

        /// <summary>Whether the stroke is drawn.</summary>
        internal bool StrokeOn { get; set; }

        /// <summary>The stroke's width in pixels.</summary>
        internal float NormalStrokeWidth { get; set; }

        internal Color StrokeColor { get; set; } = Color.Transparent;

        /// <summary>Whether high contrast is on (the stroke is then drawn whatever <see cref="StrokeOn"/> says).</summary>
        internal bool IsHighContrast { get; set; }

        /// <summary>Whether the stroke shows now.</summary>
        internal bool IsStrokeVisible => StrokeOn || IsHighContrast;

        /// <summary>The plate's position against its UI plate, in pixels.</summary>
        internal Vector2 PixelPositionOffset { get; } = new Vector2(0, 0);

        /// <summary>What the plate adds to its UI plate's size, in pixels.</summary>
        internal Vector2 PixelSizeOffset { get; } = new Vector2(0, 0);
    }
}
