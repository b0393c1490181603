/*
 * Builds a popup anchored to the right over a dimmed full-screen row, with a vertical list of
 * single-line text tiles in its custom area. The constructor first builds the view tree in code.
 * It then adjusts the list's inner root layout, runs the overridable app-logic hook, and finally
 * lays everything out. Each list row comes from a data template whose tile binds Text1, Text2,
 * IsDisabled, IsSelected and IsChecked on its item. Explicit disposal tears down the named
 * elements and clears their fields before the base dispose runs.
 */
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.NUI.Binding.Internals;
using Tizen.NUI.Xaml;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
namespace Tizen.TV.Prism.CH_Manager
{
    [XamlFilePath("XAML/PopupCopyChannels.xaml")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class PopupCopyChannels : RootLayout
    {
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public RootLayout mPopupCopyChannels;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Layout _componentL_FlexH_EB13D9AF;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public FLUX.Component.PopupRight _componentP_PopupBasicRight_01_37C2C4F3;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Layout _customL_FlexV_B83DC630;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public FLUX.Component.ListV _patternsListP_ListV_01_E238EE92;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private object eXamlData;
        private ___Type___For___RemoveEvent___ ___Info_Of_RemoveEvent___ = null;
        public PopupCopyChannels(Layer parent, LayoutTypes type, bool enableDefaultBackground) : base(parent, type, enableDefaultBackground)
        {
            // This must run first, because SetProperties reads the list field assigned here.
            InitializeComponent();
            SetProperties();
            InitializeAppLogic();
            UpdateLayout();
        }

        /// <summary>
        /// Empty hook for subclasses; it runs after the tree and list layout are set but before
        /// UpdateLayout.
        /// </summary>
        protected virtual void InitializeAppLogic()
        {
        }

        void SetProperties()
        {
            // If the list has no inner "RootLayout" element, or it is not a Layout, the cast
            // yields null and the list keeps its default alignment.
            Layout layout = _patternsListP_ListV_01_E238EE92.GetElement("RootLayout") as Layout;
            if (layout != null)
            {
                layout.LayoutParam.Align = FLUX.Component.Aligns.Center;
                layout.LayoutParam.Rearrange = RearrangeRules.Horizontal;
            }
        }

        protected override void Dispose(DisposeTypes type)
        {
            // Returning early on a second call keeps ExitXaml from running twice on the same
            // instance.
            if (Disposed)
            {
                return;
            }
            // Only explicit disposal removes events, disposes the elements and clears the fields;
            // any other dispose type goes straight to the base.
            if (type == DisposeTypes.Explicit)
            {
                ExitXaml();
            }
            base.Dispose(type);
        }

        /// <summary>
        /// Builds the tree from the outside in: dim FlexH row, popup, FlexV custom area, then list.
        /// Each element is registered under its name in a scope set on this view. The list uses
        /// this instance as its BindingContext, so its ItemsSource binding path resolves against
        /// this popup.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private void InitializeComponent()
        {
            ___Info_Of_RemoveEvent___ = new ___Type___For___RemoveEvent___();
            var __XamlResources__ = new ResourceDictionary();
            var nameScope = new NameScope();
            this.IsCreateByXaml = true;
            NameScope.SetNameScope(this, nameScope);
            this.mPopupCopyChannels = this;
            this._componentL_FlexH_EB13D9AF = new FLUX.Component.Layout(LayoutTypes.FlexH)
            {
                IsCreateByXaml = true,
                Name = "_componentL_FlexH_EB13D9AF",
                UnitSize = (FLUX.UnitSize)new UnitSizeTypeConverter().ConvertFromInvariantString("240, 135"),
                MinimumUnitSize = (FLUX.UnitSize)new UnitSizeTypeConverter().ConvertFromInvariantString("-99999, 0"),
                MaximumUnitSize = (FLUX.UnitSize)new UnitSizeTypeConverter().ConvertFromInvariantString("-99999, 0"),
                ThemeBackgroundColorChip = "CC_Dim50",
                LayoutParam = new RootLayoutParam(LayoutTypes.FlexH)
                {
                    Align = FLUX.Component.Aligns.RightCenter,
                    ItemGap = 0,
                    WidthResizePolicy = ResizePolicyTypes.FillToParent,
                    HeightResizePolicy = ResizePolicyTypes.FillToParent,
                    ExpandWidthToUIArea = true,
                    MarginAreaPolicy = MarginAreaPolicy.VariableMarginSizeBasedOnLayoutArea,
                    Rearrange = RearrangeRules.Horizontal,
                    Omission = OmissionRules.JustClipping,
                    Padding = new FLUX.Component.Padding { Top = 0, Right = 0, Bottom = 0, Left = 0 },
                },
            };
            this._componentP_PopupBasicRight_01_37C2C4F3 = new PopupRight("P_PopupBasicRight_01")
            {
                IsCreateByXaml = true,
                Name = "_componentP_PopupBasicRight_01_37C2C4F3",
                UnitSize = (FLUX.UnitSize)new UnitSizeTypeConverter().ConvertFromInvariantString("126, 91"),
                MinimumUnitSize = (FLUX.UnitSize)new UnitSizeTypeConverter().ConvertFromInvariantString("0, 0"),
                MaximumUnitSize = (FLUX.UnitSize)new UnitSizeTypeConverter().ConvertFromInvariantString("0, 0"),
                TitleText = "Text36",
                TitleOverflowOption = 5,
                MessageText = "100 Channel Name",
                ButtonCount = 1,
                ButtonLayoutAlignment = FLUX.Component.Aligns.RightCenter,
                CustomHeight = 49,
                ThemeCustomAreaColorChip = "CC_BG9100",
                LayoutParam = new LayoutItemParam
                {
                    WidthResizePolicy = ResizePolicyTypes.FillToParent,
                    HeightResizePolicy = ResizePolicyTypes.FillToParent,
                },
                TitlePropertyMap = new Dictionary<string, object> {
                    { "PointSize", 36},
                    { "ThemeColor", new ThemeColor { new KeyValueOfThemeColor { PropertyName = "TextColor", ColorType = ThemeColorType.Chip, ColorValue = "CC_Basic1100" } } },
                },
                MessagePropertyMap = new Dictionary<string, object> {
                    { "PointSize", 28},
                    { "OverflowOption", 3},
                    { "ThemeColor", new ThemeColor { new KeyValueOfThemeColor { PropertyName = "TextColor", ColorType = ThemeColorType.Chip, ColorValue = "CC_Basic180" } } },
                },
                ButtonPropertyMaps = new List<KeyValueOfProperty> { new KeyValueOfProperty { Index = 0, PropertyMap = new Dictionary<string, object> { { "Text", "Text28"}}}},
            };
            this._customL_FlexV_B83DC630 = new FLUX.Component.Layout(LayoutTypes.FlexV)
            {
                IsCreateByXaml = true,
                Name = "_customL_FlexV_B83DC630",
                UnitSize = (FLUX.UnitSize)new UnitSizeTypeConverter().ConvertFromInvariantString("69, 49"),
                MinimumUnitSize = (FLUX.UnitSize)new UnitSizeTypeConverter().ConvertFromInvariantString("-99999, -99999"),
                MaximumUnitSize = (FLUX.UnitSize)new UnitSizeTypeConverter().ConvertFromInvariantString("-99999, -99999"),
                LayoutParam = new RootLayoutParam(LayoutTypes.FlexV)
                {
                    Align = FLUX.Component.Aligns.TopCenter,
                    ItemGap = 0,
                    WidthResizePolicy = ResizePolicyTypes.FillToParent,
                    HeightResizePolicy = ResizePolicyTypes.FillToParent,
                    Weight = 0,
                    ExpandWidthToUIArea = false,
                    MarginAreaPolicy = MarginAreaPolicy.VariableMarginSizeBasedOnLayoutArea,
                    Rearrange = RearrangeRules.Horizontal,
                    Omission = OmissionRules.JustClipping,
                    Padding = new FLUX.Component.Padding { Top = 0, Right = 0, Bottom = 0, Left = 0 },
                },
            };
            this._patternsListP_ListV_01_E238EE92 = new FLUX.Component.ListV("P_ListV_01")
            {
                IsCreateByXaml = true,
                Name = "_patternsListP_ListV_01_E238EE92",
                UnitSize = (FLUX.UnitSize)new UnitSizeTypeConverter().ConvertFromInvariantString("69, 48"),
                MinimumUnitSize = (FLUX.UnitSize)new UnitSizeTypeConverter().ConvertFromInvariantString("0, 0"),
                MaximumUnitSize = (FLUX.UnitSize)new UnitSizeTypeConverter().ConvertFromInvariantString("0, 0"),
                ScrollShadowEnabled = true,
                ItemDividerEnabled = true,
                EditModeFocusedItemGap = 10,
                ScrollbarGap = 2,
                GroupGap = 0,
                RowGap = 0,
                BounceBackWithFocusMovementEnabled = true,
                BindingContext = this,
            };
            this._patternsListP_ListV_01_E238EE92.SetBinding(FLUX.Component.ListBase.ItemsSourceProperty, new Binding("_componentC_TextTileSingleLine_02_BE01AA58"));
            this._patternsListP_ListV_01_E238EE92.LayoutParam = new FLUX.Component.LayoutItemParam { WidthResizePolicy = ResizePolicyTypes.FillToParent, HeightResizePolicy = ResizePolicyTypes.FillToParent, ExpandWidthToUIArea = false, };
            this._patternsListP_ListV_01_E238EE92.UpEditArrowPropertyMap = new Dictionary<string, object> { { "UnitSizeWidth", 6}, { "UnitSizeHeight", 6}, { "ThemeColor", new ThemeColor { new KeyValueOfThemeColor { PropertyName = "OverlayColor", ColorType = ThemeColorType.Chip, ColorValue = "CC_Basic1100" } } } };
            this._patternsListP_ListV_01_E238EE92.DownEditArrowPropertyMap = new Dictionary<string, object> { { "UnitSizeWidth", 6}, { "UnitSizeHeight", 6}, { "ThemeColor", new ThemeColor { new KeyValueOfThemeColor { PropertyName = "OverlayColor", ColorType = ThemeColorType.Chip, ColorValue = "CC_Basic1100" } } } };
            this._patternsListP_ListV_01_E238EE92.GroupDividerPropertyMap = new Dictionary<string, object> { { "UnitPadding", new Extents(0, 0, 0, 0) } };
            this._patternsListP_ListV_01_E238EE92.Padding = new Extents(2, 0, 2, 0);
            this._patternsListP_ListV_01_E238EE92.ExpandingClippingArea = new FLUX.Component.ListBase.ClippingArea
            {
                ExpandingType = "Fixed",
                ClippingUnitArea = new Extents { Start = 8, End = 8, Top = 0, Bottom = 0 },
            };
            this._customL_FlexV_B83DC630.Add(this._patternsListP_ListV_01_E238EE92);
            this._componentP_PopupBasicRight_01_37C2C4F3.CustomContent = this._customL_FlexV_B83DC630;
            this._componentL_FlexH_EB13D9AF.Add(this._componentP_PopupBasicRight_01_37C2C4F3);
            this.Add(this._componentL_FlexH_EB13D9AF);
            mPopupCopyChannels.Name = "PopupCopyChannels";
            ((INameScope)nameScope).RegisterName("mPopupCopyChannels", this);
            if ((object)(this).StyleId == null)
                (this).StyleId = "mPopupCopyChannels";
            ((INameScope)nameScope).RegisterName("_componentL_FlexH_EB13D9AF", this._componentL_FlexH_EB13D9AF);
            if ((object)(this._componentL_FlexH_EB13D9AF).StyleId == null)
                (this._componentL_FlexH_EB13D9AF).StyleId = "_componentL_FlexH_EB13D9AF";
            ((INameScope)nameScope).RegisterName("_componentP_PopupBasicRight_01_37C2C4F3", this._componentP_PopupBasicRight_01_37C2C4F3);
            if ((object)(this._componentP_PopupBasicRight_01_37C2C4F3).StyleId == null)
                (this._componentP_PopupBasicRight_01_37C2C4F3).StyleId = "_componentP_PopupBasicRight_01_37C2C4F3";
            ((INameScope)nameScope).RegisterName("_customL_FlexV_B83DC630", this._customL_FlexV_B83DC630);
            if ((object)(this._customL_FlexV_B83DC630).StyleId == null)
                (this._customL_FlexV_B83DC630).StyleId = "_customL_FlexV_B83DC630";
            ((INameScope)nameScope).RegisterName("_patternsListP_ListV_01_E238EE92", this._patternsListP_ListV_01_E238EE92);
            if ((object)(this._patternsListP_ListV_01_E238EE92).StyleId == null)
                (this._patternsListP_ListV_01_E238EE92).StyleId = "_patternsListP_ListV_01_E238EE92";
            this.XamlResources = __XamlResources__;
            __XamlResources__.Add("DataTemplate_componentC_TextTileSingleLine_02_BE01AA58", new DataTemplate(((global::System.Func<object>)(() =>
            {
                var textTile = new TextTileSingleLine(true, "C_TextTileSingleLine_02", true)
                {
                    IsCreateByXaml = true,
                };
                var templateNameScope = new NameScope();
                NameScope.SetNameScope(textTile, templateNameScope);
                ((INameScope)templateNameScope).RegisterName("_componentC_TextTileSingleLine_02_BE01AA58", textTile);
                if ((object)textTile.StyleId == null)
                    textTile.StyleId = "_componentC_TextTileSingleLine_02_BE01AA58";
                textTile.Name = "_componentC_TextTileSingleLine_02_BE01AA58";
                textTile.UnitSize = (FLUX.UnitSize)new UnitSizeTypeConverter().ConvertFromInvariantString("63, 10");
                textTile.MinimumUnitSize = (FLUX.UnitSize)new UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
                textTile.MaximumUnitSize = (FLUX.UnitSize)new UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
                textTile.InfoAreaAlignment = FLUX.Component.Aligns.Center;
                textTile.InfoAreaItemGap = 1;
                textTile.MainTextWeight = 3;
                textTile.SetBinding(TextTileSingleLine.MainTextProperty, new Binding("Text1"));
                textTile.MainTextUnitSizeHeight = 6;
                textTile.SubText1Weight = 7;
                textTile.SetBinding(TextTileSingleLine.SubText1Property, new Binding("Text2"));
                textTile.SubTextUnitSizeHeight = 6;
                textTile.ImageBoxVisibility = false;
                textTile.ScrollableTextElementName = TextTileBase.ScrollableTextElementNames.MainText;
                textTile.SetBinding(TextTileSingleLine.DisabledProperty, new Binding("IsDisabled"));
                textTile.SetBinding(TextTileSingleLine.SelectedProperty, new Binding("IsSelected"));
                textTile.SetBinding(TextTileSingleLine.CheckedProperty, new Binding("IsChecked"));
                textTile.LayoutParam = new FLUX.Component.LayoutItemParam { WidthResizePolicy = ResizePolicyTypes.FillToParent, HeightResizePolicy = ResizePolicyTypes.FillToParent };
                textTile.ThemeColor.Add(new KeyValueOfThemeColor { PropertyName = "PlaneColorInternal", ColorType = ThemeColorType.Chip, ColorValue = "CP_Plane200" });
                textTile.InfoAreaPadding = new FLUX.Component.Padding { Top = 1, Right = 3, Bottom = 1, Left = 3 };
                textTile.MainTextPropertyMap = new Dictionary<string, object> {
                    { "PointSize", 28},
                    { "ThemeTextColorPreset", "CP_Info1100"},
                    { "MinimumUnitSize", new Tizen.TV.FLUX.UnitSize(0, 0)},
                    { "MaximumUnitSize", new Tizen.TV.FLUX.UnitSize(0, 0)},
                };
                textTile.SubText1PropertyMap = new Dictionary<string, object> {
                    { "PointSize", 28},
                    { "ThemeTextColorPreset", "CP_Info180" },
                    { "MinimumUnitSize", new Tizen.TV.FLUX.UnitSize(0, 0) },
                    { "MaximumUnitSize", new Tizen.TV.FLUX.UnitSize(0, 0) }
                };
                return textTile;
            }))));
            this.XamlResources = __XamlResources__;
        }

        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        string GetEXamlPath()
        {
            return null;
        }

        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        void RemoveEventsInXaml()
        {
            // The null-conditional call makes this a no-op if InitializeComponent never created
            // the remover.
            ___Info_Of_RemoveEvent___?.Call();
        }

        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        internal void ExitXaml()
        {
            // Events are removed before the elements are disposed, then the fields are nulled so
            // the popup no longer references the torn-down views.
            RemoveEventsInXaml();
            Tizen.NUI.EXaml.EXamlExtensions.DisposeXamlElements(this);
            eXamlData = null;
            mPopupCopyChannels = null;
            _componentL_FlexH_EB13D9AF = null;
            _componentP_PopupBasicRight_01_37C2C4F3 = null;
            _customL_FlexV_B83DC630 = null;
            _patternsListP_ListV_01_E238EE92 = null;
        }

        void __InitComponentRuntime()
        {
            // Loads the tree from the path GetEXamlPath returns, then rebinds each field by the
            // name it was registered under.
            eXamlData = Tizen.NUI.EXaml.EXamlExtensions.LoadFromEXamlByRelativePath<PopupCopyChannels>(this, GetEXamlPath());
            mPopupCopyChannels = (this).FindByName<RootLayout>("mPopupCopyChannels");
            _componentL_FlexH_EB13D9AF = (this).FindByName<Layout>("_componentL_FlexH_EB13D9AF");
            _componentP_PopupBasicRight_01_37C2C4F3 = (this).FindByName<FLUX.Component.PopupRight>("_componentP_PopupBasicRight_01_37C2C4F3");
            _customL_FlexV_B83DC630 = (this).FindByName<Layout>("_customL_FlexV_B83DC630");
            _patternsListP_ListV_01_E238EE92 = (this).FindByName<FLUX.Component.ListV>("_patternsListP_ListV_01_E238EE92");
        }
        private sealed class ___Type___For___RemoveEvent___
        {
            public ___Type___For___RemoveEvent___()
            {
            }

            public void Call()
            {
            }
        }
    }
}
