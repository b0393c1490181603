/*
 * Two nested template classes each build one list tile whose content comes from bindings to item
 * properties. The first builds a two-line text tile and places a small image box in the tile's
 * component area. The second builds a single-line text tile with no sub text and no component area
 * content. Each LoadDataTemplate call creates and fully configures new instances, then returns the
 * tile as a plain object.
 */
using System.Collections.Generic;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using FluxComponent = Tizen.TV.FLUX.Component.Component;

namespace Tizen.TV.Prism.CH_Manager
{
    public partial class MainCHManager : RootLayout
    {
        private sealed partial class _InitializeComponent_anonXamlCDataTemplate_8
        {
            /// <summary>
            /// The image box is created first but attached only at the end, after both it and the
            /// tile are configured, so every call returns a separate tile with its own separate
            /// image box.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var imageBox = new ImageBox();
                var tile = new TextTileDoubleLine("C_TextTileDoubleLine_04", true);

                tile.Name = "_componentC_TextTileDoubleLine_04_EA5969AB";
                // The tile is 42 by 11 units. Template 9's tile is 41 by 9, so the two templates
                // produce items of different heights.
                tile.UnitSize = new UnitSize(42, 11);
                tile.MinimumUnitSize = new UnitSize(0, 0);
                tile.MaximumUnitSize = new UnitSize(0, 0);
                tile.InfoAreaAlignment = Aligns.LeftCenter;
                tile.InfoAreaItemGap = 2;
                tile.ImageBoxVisibility = true;
                // The main image binds to ResourceUrl2, while the image box below binds to
                // ResourceUrl1, so items used with this template need both properties.
                tile.SetBinding(TextTileBase.MainImageResourceURLProperty, new Binding("ResourceUrl2"));
                tile.MainTextWeight = 1;
                tile.SetBinding(TextTileDoubleLine.MainTextProperty, new Binding("Text1"));
                tile.MainTextUnitSizeHeight = 5;
                tile.SubTextUnitSizeHeight = 4;
                tile.SubText1Visibility = true;
                tile.SetBinding(TextTileDoubleLine.SubText1Property, new Binding("Text2"));
                // This 5 by 5 component area matches the 5 by 5 unit size given to the image box
                // placed in it at the end of the method.
                tile.ComponentAreaUnitSize = new UnitSize(5, 5);
                tile.ScrollableTextElementName = TextTileBase.ScrollableTextElementNames.MainText;
                // The disabled, selected and checked states are read from IsDisabled, IsSelected
                // and IsChecked on whatever binding context the tile receives. Template 9 repeats
                // the same three bindings.
                tile.SetBinding(FluxComponent.DisabledProperty, new Binding("IsDisabled"));
                tile.SetBinding(FluxComponent.SelectedProperty, new Binding("IsSelected"));
                tile.SetBinding(FluxComponent.CheckedProperty, new Binding("IsChecked"));
                // Width follows the parent while height stays fixed. Template 9 fixes both.
                tile.LayoutParam = new LayoutItemParam
                {
                    WidthResizePolicy = ResizePolicyTypes.FillToParent,
                    HeightResizePolicy = ResizePolicyTypes.Fixed,
                };
                ((ThemeColor)tile.GetValue(FluxComponent.ThemeColorProperty)).Add(new KeyValueOfThemeColor
                {
                    PropertyName = "PlaneColorInternal",
                    ColorType = ThemeColorType.Preset,
                    ColorValue = "CP_Plane200",
                });
                // The info area gets 2 units of padding on the left and right and none above or
                // below.
                tile.InfoAreaPadding = new Padding
                {
                    Top = 0,
                    Right = 2,
                    Bottom = 0,
                    Left = 2,
                };
                // The main image is cropped to its mask at 6 by 6 units. It is slightly larger
                // than the 5 by 5 image box in the component area.
                tile.MainImagePropertyMap = new Dictionary<string, object>
                {
                    { "CropToMask", true },
                    { "UnitSize", new UnitSize(6, 6) },
                };
                // Main text is 24 point with the CP_Info1100 preset. The sub text map below uses
                // 20 point with CP_Info170, which sets the two lines apart.
                tile.MainTextPropertyMap = new Dictionary<string, object>
                {
                    { "PointSize", 24 },
                    { "ThemeTextColorPreset", "CP_Info1100" },
                    { "MinimumUnitSize", new UnitSize(0, 0) },
                    { "MaximumUnitSize", new UnitSize(0, 0) },
                };
                tile.SubText1PropertyMap = new Dictionary<string, object>
                {
                    { "LayoutItemParam", new LayoutItemParam { Weight = 5 } },
                    { "PointSize", 20 },
                    { "MinimumUnitSize", new UnitSize(0, 0) },
                    { "ThemeTextColorPreset", "CP_Info170" },
                    { "MaximumUnitSize", new UnitSize(0, 0) },
                };
                // The single weight of 5 here matches the Weight of 5 in the sub text's
                // LayoutItemParam above.
                tile.FirstLineSubTextWeights = new List<int> { 5 };

                // The image box shows the item's ResourceUrl1, scaled to fit and cropped to its
                // mask. An overlay colour is taken from the CP_Info1100 preset, the same preset as
                // the main text.
                imageBox.Name = "_imageC_ImageBox_01_61EFD12B";
                imageBox.UnitSize = new UnitSize(5, 5);
                imageBox.MinimumUnitSize = new UnitSize(0, 0);
                imageBox.MaximumUnitSize = new UnitSize(0, 0);
                imageBox.SetBinding(ImageBox.ResourceUrlProperty, new Binding("ResourceUrl1"));
                imageBox.ScaleType = ImageBox.ScaleTypes.Fit;
                imageBox.CropToMask = true;
                imageBox.LayoutParam = new LayoutItemParam
                {
                    WidthResizePolicy = ResizePolicyTypes.Fixed,
                    HeightResizePolicy = ResizePolicyTypes.Fixed,
                };
                ((ThemeColor)imageBox.GetValue(FluxComponent.ThemeColorProperty)).Add(new KeyValueOfThemeColor
                {
                    PropertyName = "OverlayColor",
                    ColorType = ThemeColorType.Preset,
                    ColorValue = "CP_Info1100",
                });

                // This assignment attaches the finished image box to the tile, so only the tile is
                // returned.
                tile.ComponentAreaContent = imageBox;
                return tile;
            }
        }

        /// <summary>
        /// Builds the single-line variant. It sets no sub text, no component area content and no
        /// theme colour entries.
        /// </summary>
        private sealed class _InitializeComponent_anonXamlCDataTemplate_9
        {
            internal object[] parentValues;
            internal MainCHManager root;

            internal object LoadDataTemplate()
            {
                // The constructor takes an extra leading boolean compared with the two-line tile
                // in template 8.
                var tile = new TextTileSingleLine(true, "C_TextTileSingleLine_02", true);

                tile.Name = "_componentC_TextTileSingleLine_02_1C60552A";
                tile.UnitSize = new UnitSize(41, 9);
                tile.MinimumUnitSize = new UnitSize(0, 0);
                tile.MaximumUnitSize = new UnitSize(0, 0);
                tile.InfoAreaAlignment = Aligns.LeftCenter;
                tile.InfoAreaItemGap = 2;
                tile.ImageBoxVisibility = true;
                // Unlike template 8, the main image binds to ResourceUrl1.
                tile.SetBinding(TextTileBase.MainImageResourceURLProperty, new Binding("ResourceUrl1"));
                tile.MainTextWeight = 1;
                tile.SetBinding(TextTileSingleLine.MainTextProperty, new Binding("Text1"));
                tile.MainTextUnitSizeHeight = 5;
                tile.SetBinding(FluxComponent.DisabledProperty, new Binding("IsDisabled"));
                tile.SetBinding(FluxComponent.SelectedProperty, new Binding("IsSelected"));
                tile.SetBinding(FluxComponent.CheckedProperty, new Binding("IsChecked"));
                // Both resize policies are fixed and Weight is 0, so the tile keeps its 41 by 9
                // unit size.
                tile.LayoutParam = new LayoutItemParam
                {
                    WidthResizePolicy = ResizePolicyTypes.Fixed,
                    HeightResizePolicy = ResizePolicyTypes.Fixed,
                    Weight = 0,
                };
                // Only the left side is padded, by 2 units. Template 8 also pads the right side.
                tile.InfoAreaPadding = new Padding
                {
                    Top = 0,
                    Right = 0,
                    Bottom = 0,
                    Left = 2,
                };
                tile.MainImagePropertyMap = new Dictionary<string, object>
                {
                    { "CropToMask", true },
                    { "UnitSize", new UnitSize(6, 6) },
                };
                // The main text map is the same as template 8's: 24 point, CP_Info1100, with
                // minimum and maximum unit sizes of 0 by 0.
                tile.MainTextPropertyMap = new Dictionary<string, object>
                {
                    { "PointSize", 24 },
                    { "ThemeTextColorPreset", "CP_Info1100" },
                    { "MinimumUnitSize", new UnitSize(0, 0) },
                    { "MaximumUnitSize", new UnitSize(0, 0) },
                };
                return tile;
            }
        }
    }
}
