using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The basic image tile: a main image on a background plate ("MainImage", "Background" elements of its preset),
    /// with the image tiles' common parts.
    /// </summary>
    public class ImageTileBasic : ImageTileBase
    {
        public ImageTileBasic(string preset = "C_ImageTileBasic_01") : base(preset)
        {
        }

        /// <summary>The shape of the tile's background plate ("Rect", "Round", "RoundRect"), or null without one.</summary>
        public string BackgroundPlateType { get => (GetElement("Background") as UIPlate)?.PlateType; set { if (GetElement("Background") is UIPlate plate) plate.PlateType = value; } }

        /// <summary>The colour preset of the main image's overlay colour.</summary>
        public string MainImageThemeOverlayColorPreset
        {
            get => (GetElement("MainImage") as ImageBox)?.ThemeColor[ImageBox.OverlayThemeColor].ColorPreset;
            set
            {
                if (GetElement("MainImage") is ImageBox mainImage)
                {
                    mainImage.ThemeColor[ImageBox.OverlayThemeColor].ColorPreset = value;
                }
            }
        }
    
        /// <summary>Whether the main image takes the overlay colour of MainImageThemeOverlayColorPreset in place of its own colours.</summary>
        public bool MainImageUseOverlayColor { get; set; }

        /// <summary>The colour preset of the tile's background plate.</summary>
        public string ThemeBackgroundColorPreset
        {
            get => preset?.ThemeBackgroundColorPreset;
            set
            {
                if (preset != null)
                {
                    preset.ThemeBackgroundColorPreset = value;
                }
            }
        }
    }
}
