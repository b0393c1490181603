/*
 * Builds the per-item visuals for two item templates of MainPortraitCHManager: each
 * LoadDataTemplate call creates a new FLUX text tile, gives it a name scope, fixed unit sizes,
 * padding and text property maps, binds it to item properties and returns it as the item's root
 * view. The first template makes a two-line tile whose component area holds an ImageBox bound to
 * ResourceUrl1. The second makes a one-line tile with no child. Both bind text to Text1 and the
 * tile's disabled, selected and checked state to IsDisabled, IsSelected and IsChecked. The
 * templates share no state, so every call yields independent objects. Within each call the tile is
 * constructed and registered before any property is set, and a nested image is attached only after
 * it is fully configured.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Tizen.Applications;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.NUI.Xaml;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

using Tizen.TV.App.ChannelList.Common;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.Prism.CH_Manager
{
#pragma warning disable IDE1006
    public partial class MainPortraitCHManager : RootLayout
    {
        private sealed partial class _InitializeComponent_anonXamlCDataTemplate_11
        {
            /// <summary>
            /// Returns a new TextTileDoubleLine on each call, with its own name scope and ImageBox,
            /// so items never share view objects. No field of the class is read. The caller gets
            /// the tile itself, with the image already nested as its component area.
            /// </summary>
            internal object LoadDataTemplate()
            {
            // Each of these extensions later gets one Path and becomes the binding for one tile
            // property, so their number has to match the SetBinding calls further down.
            global::Tizen.NUI.Xaml.BindingExtension __BindingExtension2 = new global::Tizen.NUI.Xaml.BindingExtension();
            global::Tizen.NUI.Xaml.BindingExtension __BindingExtension3 = new global::Tizen.NUI.Xaml.BindingExtension();
            global::Tizen.NUI.Xaml.BindingExtension __BindingExtension4 = new global::Tizen.NUI.Xaml.BindingExtension();
            global::Tizen.NUI.Xaml.BindingExtension __BindingExtension5 = new global::Tizen.NUI.Xaml.BindingExtension();
            global::Tizen.NUI.Xaml.BindingExtension __BindingExtension6 = new global::Tizen.NUI.Xaml.BindingExtension();
            // Style name passed, together with true, to the TextTileDoubleLine constructor.
            string C_TextTileDoubleLine_04_FF3D50FD = "C_TextTileDoubleLine_04";
            global::Tizen.TV.FLUX.Component.LayoutItemParam __LayoutItemParam7 = new global::Tizen.TV.FLUX.Component.LayoutItemParam();
            global::Tizen.TV.FLUX.Component.KeyValueOfThemeColor __KeyValueOfThemeColor8 = new global::Tizen.TV.FLUX.Component.KeyValueOfThemeColor();
            global::Tizen.TV.FLUX.Component.Padding __Padding9 = new global::Tizen.TV.FLUX.Component.Padding();
            // Values for the main text property map: point size 24, a text color preset and two
            // zero unit sizes for minimum and maximum. They are put into the dictionary only after
            // the tile's direct properties are set.
            global::System.Int32 __i10 = 24;
            global::System.String __s11 = "CP_Info1100";
            global::System.Int32 __i12 = 0;
            global::System.Int32 __i13 = 0;
            global::Tizen.TV.FLUX.UnitSize __UnitSize14 = new global::Tizen.TV.FLUX.UnitSize(__i12, __i13);
            global::System.Int32 __i15 = 0;
            global::System.Int32 __i16 = 0;
            global::Tizen.TV.FLUX.UnitSize __UnitSize17 = new global::Tizen.TV.FLUX.UnitSize(__i15, __i16);
            global::System.Collections.Generic.Dictionary<string, object> __Dictionary18 = new global::System.Collections.Generic.Dictionary<string, object>();
            global::Tizen.TV.FLUX.Component.LayoutItemParam __LayoutItemParam19 = new global::Tizen.TV.FLUX.Component.LayoutItemParam();
            // Values for the sub text map. It is built like the main text map but with point size
            // 20 and its own color preset, and it also carries the LayoutItemParam created just
            // above, whose weight is set to 5.
            global::System.Int32 __i20 = 20;
            global::System.Int32 __i21 = 0;
            global::System.Int32 __i22 = 0;
            global::Tizen.TV.FLUX.UnitSize __UnitSize23 = new global::Tizen.TV.FLUX.UnitSize(__i21, __i22);
            global::System.String __s24 = "CP_Info170";
            global::System.Int32 __i25 = 0;
            global::System.Int32 __i26 = 0;
            global::Tizen.TV.FLUX.UnitSize __UnitSize27 = new global::Tizen.TV.FLUX.UnitSize(__i25, __i26);
            global::System.Collections.Generic.Dictionary<string, object> __Dictionary28 = new global::System.Collections.Generic.Dictionary<string, object>();
            // A weight of 5 for FirstLineSubTextWeights. The list holds one entry, one for the
            // single sub text that is bound below.
            global::System.Int32 __i29 = 5;
            global::System.Collections.Generic.List<int> __List30 = new global::System.Collections.Generic.List<int>();
            global::Tizen.NUI.Xaml.BindingExtension __BindingExtension31 = new global::Tizen.NUI.Xaml.BindingExtension();
            global::Tizen.TV.FLUX.Component.LayoutItemParam __LayoutItemParam32 = new global::Tizen.TV.FLUX.Component.LayoutItemParam();
            global::Tizen.TV.FLUX.Component.KeyValueOfThemeColor __KeyValueOfThemeColor33 = new global::Tizen.TV.FLUX.Component.KeyValueOfThemeColor();
            // The image is created before the tile so that it can be registered in the tile's name
            // scope. Its own properties are set only after all of the tile's properties.
            global::Tizen.TV.FLUX.Component.ImageBox _imageC_ImageBox_01_B7F83FB5;
            _imageC_ImageBox_01_B7F83FB5 = new global::Tizen.TV.FLUX.Component.ImageBox();
            _imageC_ImageBox_01_B7F83FB5.IsCreateByXaml = true;
            global::Tizen.TV.FLUX.Component.TextTileDoubleLine _componentC_TextTileDoubleLine_04_FF3D50FD;
            global::Tizen.NUI.Binding.Internals.NameScope __nameScope_0;
            // The tile is built from the style name and true. IsCreateByXaml is then set on it, as
            // it is on the image.
            _componentC_TextTileDoubleLine_04_FF3D50FD = new global::Tizen.TV.FLUX.Component.TextTileDoubleLine(C_TextTileDoubleLine_04_FF3D50FD, true);
            _componentC_TextTileDoubleLine_04_FF3D50FD.IsCreateByXaml = true;
            // One name scope per call is attached to the tile, and both the tile and the image are
            // registered in it under their field names. A name lookup from inside one item
            // therefore finds that item's objects and not another item's.
            __nameScope_0 = new global::Tizen.NUI.Binding.Internals.NameScope();
            global::Tizen.NUI.Binding.Internals.NameScope.SetNameScope(_componentC_TextTileDoubleLine_04_FF3D50FD, __nameScope_0);
            ((global::Tizen.NUI.Binding.Internals.INameScope)__nameScope_0).RegisterName("_componentC_TextTileDoubleLine_04_FF3D50FD", _componentC_TextTileDoubleLine_04_FF3D50FD);
            // StyleId falls back to the registered name only while it is still null, so a value
            // that is already present is kept.
            if ((global::System.Object)_componentC_TextTileDoubleLine_04_FF3D50FD.@StyleId == null)
                _componentC_TextTileDoubleLine_04_FF3D50FD.@StyleId = "_componentC_TextTileDoubleLine_04_FF3D50FD";
            ((global::Tizen.NUI.Binding.Internals.INameScope)__nameScope_0).RegisterName("_imageC_ImageBox_01_B7F83FB5", _imageC_ImageBox_01_B7F83FB5);
            if ((global::System.Object)_imageC_ImageBox_01_B7F83FB5.@StyleId == null)
                _imageC_ImageBox_01_B7F83FB5.@StyleId = "_imageC_ImageBox_01_B7F83FB5";
            _componentC_TextTileDoubleLine_04_FF3D50FD.@Name = "_componentC_TextTileDoubleLine_04_FF3D50FD";
            // The converter parses the comma-separated pair into a UnitSize. This tile gets 28,
            // 11, and both its minimum and maximum get 0, 0.
            _componentC_TextTileDoubleLine_04_FF3D50FD.@UnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("28, 11");
            _componentC_TextTileDoubleLine_04_FF3D50FD.@MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
            _componentC_TextTileDoubleLine_04_FF3D50FD.@MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
            // Alignment is given as a raw value cast to Aligns. The single-line template uses 4
            // here.
            _componentC_TextTileDoubleLine_04_FF3D50FD.@InfoAreaAlignment = (global::Tizen.TV.FLUX.Component.Aligns)5;
            _componentC_TextTileDoubleLine_04_FF3D50FD.@InfoAreaItemGap = 2;
            _componentC_TextTileDoubleLine_04_FF3D50FD.@MainTextWeight = 1;
            // ProvideValue(null) turns the extension into a BindingBase with no explicit source,
            // so MainText follows the Text1 property of the tile's binding context. A change to
            // Text1 then updates the tile without reloading the template.
            __BindingExtension2.Path = "Text1";
            var __BindingBase35 = (((global::Tizen.NUI.Xaml.IMarkupExtension<global::Tizen.NUI.Binding.BindingBase>)__BindingExtension2).ProvideValue(null));
            _componentC_TextTileDoubleLine_04_FF3D50FD.SetBinding(global::Tizen.TV.FLUX.Component.TextTileDoubleLine.MainTextProperty, __BindingBase35);
            // Main text is 5 units high and sub text is 4.
            _componentC_TextTileDoubleLine_04_FF3D50FD.@MainTextUnitSizeHeight = 5;
            _componentC_TextTileDoubleLine_04_FF3D50FD.@SubTextUnitSizeHeight = 4;
            _componentC_TextTileDoubleLine_04_FF3D50FD.@SubText1Visibility = true;
            // SubText1 is made visible and then bound to Text2, which supplies the second line of
            // text.
            __BindingExtension3.Path = "Text2";
            var __BindingBase36 = (((global::Tizen.NUI.Xaml.IMarkupExtension<global::Tizen.NUI.Binding.BindingBase>)__BindingExtension3).ProvideValue(null));
            _componentC_TextTileDoubleLine_04_FF3D50FD.SetBinding(global::Tizen.TV.FLUX.Component.TextTileDoubleLine.SubText1Property, __BindingBase36);
            // Component area of 5, 5 units, the same UnitSize that the nested ImageBox gets
            // further down.
            _componentC_TextTileDoubleLine_04_FF3D50FD.@ComponentAreaUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("5, 5");
            // The tile's built-in image box is switched off. The image for this tile is the
            // separate ImageBox set as ComponentAreaContent at the end.
            _componentC_TextTileDoubleLine_04_FF3D50FD.@ImageBoxVisibility = false;
            // Disabled, Selected and Checked are properties of the base Component class. Binding
            // them to IsDisabled, IsSelected and IsChecked makes the tile's state follow the item
            // data.
            __BindingExtension4.Path = "IsDisabled";
            var __BindingBase37 = (((global::Tizen.NUI.Xaml.IMarkupExtension<global::Tizen.NUI.Binding.BindingBase>)__BindingExtension4).ProvideValue(null));
            _componentC_TextTileDoubleLine_04_FF3D50FD.SetBinding(global::Tizen.TV.FLUX.Component.Component.DisabledProperty, __BindingBase37);
            __BindingExtension5.Path = "IsSelected";
            var __BindingBase38 = (((global::Tizen.NUI.Xaml.IMarkupExtension<global::Tizen.NUI.Binding.BindingBase>)__BindingExtension5).ProvideValue(null));
            _componentC_TextTileDoubleLine_04_FF3D50FD.SetBinding(global::Tizen.TV.FLUX.Component.Component.SelectedProperty, __BindingBase38);
            __BindingExtension6.Path = "IsChecked";
            var __BindingBase39 = (((global::Tizen.NUI.Xaml.IMarkupExtension<global::Tizen.NUI.Binding.BindingBase>)__BindingExtension6).ProvideValue(null));
            _componentC_TextTileDoubleLine_04_FF3D50FD.SetBinding(global::Tizen.TV.FLUX.Component.Component.CheckedProperty, __BindingBase39);
            // Width policy is Reserved and height policy is Fixed. The single-line tile uses
            // Reserved for both.
            __LayoutItemParam7.@WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Reserved;
            __LayoutItemParam7.@HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
            _componentC_TextTileDoubleLine_04_FF3D50FD.@LayoutParam = __LayoutItemParam7;
            // The color entry is added to the ThemeColor the tile already holds, read through
            // GetValue, and no new collection is assigned. This relies on that property holding an
            // instance, and any entries already in it stay.
            __KeyValueOfThemeColor8.PropertyName = "PlaneColorInternal";
            __KeyValueOfThemeColor8.ColorType = global::Tizen.TV.FLUX.Component.ThemeColorType.Chip;
            __KeyValueOfThemeColor8.ColorValue = "CP_Plane200";
            ((global::Tizen.TV.FLUX.Component.ThemeColor)_componentC_TextTileDoubleLine_04_FF3D50FD.GetValue(global::Tizen.TV.FLUX.Component.Component.ThemeColorProperty)).Add(__KeyValueOfThemeColor8);
            // Info area padding of 0 top, 1 right, 0 bottom and 2 left. The single-line tile uses
            // 1, 2, 1, 2.
            __Padding9.Top = 0;
            __Padding9.Right = 1;
            __Padding9.Bottom = 0;
            __Padding9.Left = 2;
            _componentC_TextTileDoubleLine_04_FF3D50FD.@InfoAreaPadding = __Padding9;
            // Keys are strings that the tile reads from the map. Dictionary.Add throws on a
            // duplicate key, so each key may appear only once per map.
            __Dictionary18.Add("PointSize", __i10);
            __Dictionary18.Add("ThemeTextColorPreset", __s11);
            __Dictionary18.Add("MinimumUnitSize", __UnitSize14);
            __Dictionary18.Add("MaximumUnitSize", __UnitSize17);
            _componentC_TextTileDoubleLine_04_FF3D50FD.@MainTextPropertyMap = __Dictionary18;
            // Weight 5 travels inside the sub text map under the LayoutItemParam key, the same
            // value as the single entry in FirstLineSubTextWeights.
            __LayoutItemParam19.@Weight = 5;
            __Dictionary28.Add("LayoutItemParam", __LayoutItemParam19);
            __Dictionary28.Add("PointSize", __i20);
            __Dictionary28.Add("MinimumUnitSize", __UnitSize23);
            __Dictionary28.Add("ThemeTextColorPreset", __s24);
            __Dictionary28.Add("MaximumUnitSize", __UnitSize27);
            // The sub text map holds five entries: layout parameter, point size 20, minimum and
            // maximum unit sizes of 0, 0, and its color preset.
            _componentC_TextTileDoubleLine_04_FF3D50FD.@SubText1PropertyMap = __Dictionary28;
            __List30.Add(__i29);
            _componentC_TextTileDoubleLine_04_FF3D50FD.@FirstLineSubTextWeights = __List30;
            // The image is configured only now, after every tile property has been set.
            _imageC_ImageBox_01_B7F83FB5.@Name = "_imageC_ImageBox_01_B7F83FB5";
            // 5, 5 units, matching the component area it is placed into. Its minimum and maximum
            // are 0, 0, as on the tile.
            _imageC_ImageBox_01_B7F83FB5.@UnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("5, 5");
            _imageC_ImageBox_01_B7F83FB5.@MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
            _imageC_ImageBox_01_B7F83FB5.@MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
            // The image source follows the item's ResourceUrl1 through the same source-less
            // binding used for the tile's text.
            __BindingExtension31.Path = "ResourceUrl1";
            var __BindingBase40 = (((global::Tizen.NUI.Xaml.IMarkupExtension<global::Tizen.NUI.Binding.BindingBase>)__BindingExtension31).ProvideValue(null));
            _imageC_ImageBox_01_B7F83FB5.SetBinding(global::Tizen.TV.FLUX.Component.ImageBox.ResourceUrlProperty, __BindingBase40);
            // The image is scaled with Fit and cropped to its mask.
            _imageC_ImageBox_01_B7F83FB5.@ScaleType = global::Tizen.TV.FLUX.Component.ImageBox.ScaleTypes.Fit;
            _imageC_ImageBox_01_B7F83FB5.@CropToMask = true;
            // Both resize policies are Fixed, so the image keeps its set unit size.
            __LayoutItemParam32.@WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
            __LayoutItemParam32.@HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
            _imageC_ImageBox_01_B7F83FB5.@LayoutParam = __LayoutItemParam32;
            // Theme color entry for OverlayColor. Like the tile's entry, it is added to the
            // ThemeColor the image already holds.
            __KeyValueOfThemeColor33.PropertyName = "OverlayColor";
            __KeyValueOfThemeColor33.ColorType = global::Tizen.TV.FLUX.Component.ThemeColorType.Chip;
            __KeyValueOfThemeColor33.ColorValue = "CP_Info1100";
            ((global::Tizen.TV.FLUX.Component.ThemeColor)_imageC_ImageBox_01_B7F83FB5.GetValue(global::Tizen.TV.FLUX.Component.Component.ThemeColorProperty)).Add(__KeyValueOfThemeColor33);
            // The image is attached last, fully configured, as the tile's component area content.
            _componentC_TextTileDoubleLine_04_FF3D50FD.@ComponentAreaContent = _imageC_ImageBox_01_B7F83FB5;
            return _componentC_TextTileDoubleLine_04_FF3D50FD;
            }
        }

        private sealed class _InitializeComponent_anonXamlCDataTemplate_12
        {
            internal object[] parentValues;
            internal global::Tizen.TV.Prism.CH_Manager.MainPortraitCHManager root;
            public _InitializeComponent_anonXamlCDataTemplate_12()
            {
            }

            /// <summary>
            /// Returns a new TextTileSingleLine on each call: 28 by 9 units, one text line bound to
            /// Text1, and the same three state bindings as the two-line tile. There is no nested
            /// image, so its name scope holds only the tile.
            /// </summary>
            internal object LoadDataTemplate()
            {
            // Four binding extensions, one each for Text1, IsDisabled, IsSelected and IsChecked.
            global::Tizen.NUI.Xaml.BindingExtension __BindingExtension13 = new global::Tizen.NUI.Xaml.BindingExtension();
            global::Tizen.NUI.Xaml.BindingExtension __BindingExtension14 = new global::Tizen.NUI.Xaml.BindingExtension();
            global::Tizen.NUI.Xaml.BindingExtension __BindingExtension15 = new global::Tizen.NUI.Xaml.BindingExtension();
            global::Tizen.NUI.Xaml.BindingExtension __BindingExtension16 = new global::Tizen.NUI.Xaml.BindingExtension();
            // Arguments for the TextTileSingleLine constructor: this flag, the style name below,
            // then true.
            bool C_TextTileSingleLine_02_3FF2385Bb = true;
            string C_TextTileSingleLine_02_3FF2385B = "C_TextTileSingleLine_02";
            global::Tizen.TV.FLUX.Component.LayoutItemParam __LayoutItemParam17 = new global::Tizen.TV.FLUX.Component.LayoutItemParam();
            global::Tizen.TV.FLUX.Component.Padding __Padding18 = new global::Tizen.TV.FLUX.Component.Padding();
            // Main text map values, the same as the two-line tile's main text: point size 24, the
            // same color preset, and zero minimum and maximum unit sizes.
            global::System.Int32 __i19 = 24;
            global::System.String __s20 = "CP_Info1100";
            global::System.Int32 __i21 = 0;
            global::System.Int32 __i22 = 0;
            global::Tizen.TV.FLUX.UnitSize __UnitSize23 = new global::Tizen.TV.FLUX.UnitSize(__i21, __i22);
            global::System.Int32 __i24 = 0;
            global::System.Int32 __i25 = 0;
            global::Tizen.TV.FLUX.UnitSize __UnitSize26 = new global::Tizen.TV.FLUX.UnitSize(__i24, __i25);
            global::System.Collections.Generic.Dictionary<string, object> __Dictionary27 = new global::System.Collections.Generic.Dictionary<string, object>();
            global::Tizen.TV.FLUX.Component.TextTileSingleLine _componentC_TextTileSingleLine_02_3FF2385B;
            global::Tizen.NUI.Binding.Internals.NameScope __nameScope_0;
            _componentC_TextTileSingleLine_02_3FF2385B = new global::Tizen.TV.FLUX.Component.TextTileSingleLine(C_TextTileSingleLine_02_3FF2385Bb, C_TextTileSingleLine_02_3FF2385B, true);
            _componentC_TextTileSingleLine_02_3FF2385B.IsCreateByXaml = true;
            // The name scope is attached to the tile, and the tile alone is registered in it.
            __nameScope_0 = new global::Tizen.NUI.Binding.Internals.NameScope();
            global::Tizen.NUI.Binding.Internals.NameScope.SetNameScope(_componentC_TextTileSingleLine_02_3FF2385B, __nameScope_0);
            ((global::Tizen.NUI.Binding.Internals.INameScope)__nameScope_0).RegisterName("_componentC_TextTileSingleLine_02_3FF2385B", _componentC_TextTileSingleLine_02_3FF2385B);
            // As in the two-line template, StyleId falls back to the registered name only when it
            // is null.
            if ((global::System.Object)_componentC_TextTileSingleLine_02_3FF2385B.@StyleId == null)
                _componentC_TextTileSingleLine_02_3FF2385B.@StyleId = "_componentC_TextTileSingleLine_02_3FF2385B";
            _componentC_TextTileSingleLine_02_3FF2385B.@Name = "_componentC_TextTileSingleLine_02_3FF2385B";
            // 28, 9 units, two fewer in the second value than the two-line tile's 28, 11.
            _componentC_TextTileSingleLine_02_3FF2385B.@UnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("28, 9");
            _componentC_TextTileSingleLine_02_3FF2385B.@MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
            _componentC_TextTileSingleLine_02_3FF2385B.@MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
            // Alignment value 4 with an item gap of 0, against 5 and 2 in the two-line tile.
            _componentC_TextTileSingleLine_02_3FF2385B.@InfoAreaAlignment = (global::Tizen.TV.FLUX.Component.Aligns)4;
            _componentC_TextTileSingleLine_02_3FF2385B.@InfoAreaItemGap = 0;
            _componentC_TextTileSingleLine_02_3FF2385B.@MainTextWeight = 1;
            __BindingExtension13.Path = "Text1";
            var __BindingBase41 = (((global::Tizen.NUI.Xaml.IMarkupExtension<global::Tizen.NUI.Binding.BindingBase>)__BindingExtension13).ProvideValue(null));
            _componentC_TextTileSingleLine_02_3FF2385B.SetBinding(global::Tizen.TV.FLUX.Component.TextTileSingleLine.MainTextProperty, __BindingBase41);
            // Main text is 5 units high, as in the two-line tile. There is no sub text here.
            _componentC_TextTileSingleLine_02_3FF2385B.@MainTextUnitSizeHeight = 5;
            // Built-in image box turned off, and no component area content is set.
            _componentC_TextTileSingleLine_02_3FF2385B.@ImageBoxVisibility = false;
            // Same state bindings as the two-line tile, so both templates show disabled, selected
            // and checked items from the same data properties.
            __BindingExtension14.Path = "IsDisabled";
            var __BindingBase42 = (((global::Tizen.NUI.Xaml.IMarkupExtension<global::Tizen.NUI.Binding.BindingBase>)__BindingExtension14).ProvideValue(null));
            _componentC_TextTileSingleLine_02_3FF2385B.SetBinding(global::Tizen.TV.FLUX.Component.Component.DisabledProperty, __BindingBase42);
            __BindingExtension15.Path = "IsSelected";
            var __BindingBase43 = (((global::Tizen.NUI.Xaml.IMarkupExtension<global::Tizen.NUI.Binding.BindingBase>)__BindingExtension15).ProvideValue(null));
            _componentC_TextTileSingleLine_02_3FF2385B.SetBinding(global::Tizen.TV.FLUX.Component.Component.SelectedProperty, __BindingBase43);
            __BindingExtension16.Path = "IsChecked";
            var __BindingBase44 = (((global::Tizen.NUI.Xaml.IMarkupExtension<global::Tizen.NUI.Binding.BindingBase>)__BindingExtension16).ProvideValue(null));
            _componentC_TextTileSingleLine_02_3FF2385B.SetBinding(global::Tizen.TV.FLUX.Component.Component.CheckedProperty, __BindingBase44);
            // Both policies are Reserved and weight is 0, unlike the two-line tile's Fixed height.
            __LayoutItemParam17.@WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Reserved;
            __LayoutItemParam17.@HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Reserved;
            __LayoutItemParam17.@Weight = 0;
            _componentC_TextTileSingleLine_02_3FF2385B.@LayoutParam = __LayoutItemParam17;
            __Padding18.Top = 1;
            __Padding18.Right = 2;
            __Padding18.Bottom = 1;
            __Padding18.Left = 2;
            _componentC_TextTileSingleLine_02_3FF2385B.@InfoAreaPadding = __Padding18;
            // The main text map is assigned after padding and layout, with four keys, each added
            // once.
            __Dictionary27.Add("PointSize", __i19);
            __Dictionary27.Add("ThemeTextColorPreset", __s20);
            __Dictionary27.Add("MinimumUnitSize", __UnitSize23);
            __Dictionary27.Add("MaximumUnitSize", __UnitSize26);
            _componentC_TextTileSingleLine_02_3FF2385B.@MainTextPropertyMap = __Dictionary27;
            // The tile is returned with no child view attached.
            return _componentC_TextTileSingleLine_02_3FF2385B;
            }
        }
    }
#pragma warning restore IDE1006
}
