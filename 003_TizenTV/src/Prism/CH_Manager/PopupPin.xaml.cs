/*
 * Builds the popup's view tree in code. A root holds a horizontal flex layout, and that layout
 * holds a bottom popup with a title, a message and one button. The popup's custom area is a second
 * flex layout holding a Pin1Line built with the value 4. Each element is registered by name on the
 * root, stored in a field, sized and given layout parameters. ExitXaml reverses this by removing
 * events, disposing the elements and clearing the fields.
 */
using Tizen.NUI.Xaml;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Prism.CH_Manager
{
    public partial class PopupPin
    {
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.RootLayout mPopupPin;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.Layout _componentL_FlexH_766DC519;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.PopupBottom _componentP_PopupBasicBottom_01_892BEAD3;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.Layout _customL_FlexH_2A7D1B70;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.Pin1Line _componentC_PIN1Line_01_89E44BBF;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private object eXamlData;

        /// <summary>
        /// Fields are assigned right after the elements are created and before their properties are
        /// set. The innermost view is added first, so the popup's custom content is complete before
        /// the popup joins the outer layout, and that layout joins the root last. StyleId is
        /// written only while it is still null.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        void InitializeComponent()
        {
            ___Info_Of_RemoveEvent___ = new ___Type___For___RemoveEvent___();
            var P_RootLayout_01 = this;
            P_RootLayout_01.IsCreateByXaml = true;
            global::Tizen.NUI.Binding.Internals.NameScope.SetNameScope((global::Tizen.NUI.Binding.BindableObject)P_RootLayout_01, (global::Tizen.NUI.Binding.Internals.INameScope)new global::Tizen.NUI.Binding.Internals.NameScope());

            global::Tizen.NUI.Binding.Internals.NameScope.GetNameScope((global::Tizen.NUI.Binding.BindableObject)P_RootLayout_01).RegisterName("mPopupPin", (object)P_RootLayout_01);

            if (((global::Tizen.NUI.Binding.Element)P_RootLayout_01).StyleId == null)
                ((global::Tizen.NUI.Binding.Element)P_RootLayout_01).StyleId = "mPopupPin";
            var C_Layout_01 = new Layout(LayoutTypes.FlexH) { IsCreateByXaml = true };
            global::Tizen.NUI.Binding.Internals.NameScope.GetNameScope((global::Tizen.NUI.Binding.BindableObject)P_RootLayout_01).RegisterName("_componentL_FlexH_766DC519", (object)C_Layout_01);

            if (((global::Tizen.NUI.Binding.Element)C_Layout_01).StyleId == null)
                ((global::Tizen.NUI.Binding.Element)C_Layout_01).StyleId = "_componentL_FlexH_766DC519";
            var C_Popup_01 = new PopupBottom("P_PopupBasicBottom_01") { IsCreateByXaml = true };
            global::Tizen.NUI.Binding.Internals.NameScope.GetNameScope((global::Tizen.NUI.Binding.BindableObject)P_RootLayout_01).RegisterName("_componentP_PopupBasicBottom_01_892BEAD3", (object)C_Popup_01);

            if (((global::Tizen.NUI.Binding.Element)C_Popup_01).StyleId == null)
                ((global::Tizen.NUI.Binding.Element)C_Popup_01).StyleId = "_componentP_PopupBasicBottom_01_892BEAD3";
            var C_Layout_02 = new Layout(LayoutTypes.FlexH) { IsCreateByXaml = true };
            global::Tizen.NUI.Binding.Internals.NameScope.GetNameScope((global::Tizen.NUI.Binding.BindableObject)P_RootLayout_01).RegisterName("_customL_FlexH_2A7D1B70", (object)C_Layout_02);

            if (((global::Tizen.NUI.Binding.Element)C_Layout_02).StyleId == null)
                ((global::Tizen.NUI.Binding.Element)C_Layout_02).StyleId = "_customL_FlexH_2A7D1B70";
            var C_1PIN_01 = new Pin1Line("C_PIN1Line_01", 4) { IsCreateByXaml = true };
            global::Tizen.NUI.Binding.Internals.NameScope.GetNameScope((global::Tizen.NUI.Binding.BindableObject)P_RootLayout_01).RegisterName("_componentC_PIN1Line_01_89E44BBF", (object)C_1PIN_01);

            if (((global::Tizen.NUI.Binding.Element)C_1PIN_01).StyleId == null)
                ((global::Tizen.NUI.Binding.Element)C_1PIN_01).StyleId = "_componentC_PIN1Line_01_89E44BBF";
            this.mPopupPin = P_RootLayout_01;
            this._componentL_FlexH_766DC519 = C_Layout_01;
            this._componentP_PopupBasicBottom_01_892BEAD3 = C_Popup_01;
            this._customL_FlexH_2A7D1B70 = C_Layout_02;
            this._componentC_PIN1Line_01_89E44BBF = C_1PIN_01;

            {
                // PopupPin
                P_RootLayout_01.Name = "PopupPin";
            }

            {
                // _componentL_FlexH_766DC519
                C_Layout_01.Name = "_componentL_FlexH_766DC519";
                C_Layout_01.UnitSize = (global::Tizen.TV.FLUX.UnitSize)new Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("240, 135");
                C_Layout_01.MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, 0");
                C_Layout_01.MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, 0");
                C_Layout_01.ThemeBackgroundColorChip = "CC_Dim50";
                var __2 = new RootLayoutParam(LayoutTypes.FlexH)
                {
                    Align = (global::Tizen.TV.FLUX.Component.Aligns)5,
                    ItemGap = 0,
                    WidthResizePolicy = (global::Tizen.TV.FLUX.Component.ResizePolicyTypes)4,
                    HeightResizePolicy = (global::Tizen.TV.FLUX.Component.ResizePolicyTypes)4,
                    ExpandWidthToUIArea = true,
                    MarginAreaPolicy = (global::Tizen.TV.FLUX.Component.MarginAreaPolicy)0,
                    Rearrange = (global::Tizen.TV.FLUX.Component.RearrangeRules)1,
                    Omission = (global::Tizen.TV.FLUX.Component.OmissionRules)0,
                    Padding = new Tizen.TV.FLUX.Component.Padding
                    {
                        Top = 0,
                        Right = 0,
                        Bottom = 0,
                        Left = 0,
                    }
                };

                C_Layout_01.LayoutParam = __2;
            }

            {
                // _componentP_PopupBasicBottom_01_892BEAD3
                C_Popup_01.Name = "_componentP_PopupBasicBottom_01_892BEAD3";
                C_Popup_01.UnitSize = (global::Tizen.TV.FLUX.UnitSize)new Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("121, 72");
                C_Popup_01.MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
                C_Popup_01.MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
                C_Popup_01.TitleText = "Text36";
                C_Popup_01.TitleOverflowOption = 5;
                C_Popup_01.MessageText = "Enter your pin to lock the selected item.";
                C_Popup_01.ButtonCount = 1;
                C_Popup_01.CustomHeight = 16;
                C_Popup_01.ThemeCustomAreaColorChip = "CC_Basic200";
                var __3 = new LayoutItemParam
                {
                    WidthResizePolicy = (global::Tizen.TV.FLUX.Component.ResizePolicyTypes)1,
                    HeightResizePolicy = (global::Tizen.TV.FLUX.Component.ResizePolicyTypes)5,
                    Weight = 0
                };

                C_Popup_01.LayoutParam = __3;
                var __4 = new global::System.Collections.Generic.Dictionary<string, object>
                {
                    { "PointSize", 36 },
                    {
                        "ThemeColor",
                        new ThemeColor
                        {
                            new KeyValueOfThemeColor
                            {
                                PropertyName = "TextColor",
                                ColorType = (ThemeColorType)0,
                                ColorValue = "CC_Basic1100"
                            },
                        }
                    },
                };

                C_Popup_01.TitlePropertyMap = __4;
                var __5 = new global::System.Collections.Generic.Dictionary<string, object>
                {
                    { "PointSize", 28 },
                    { "OverflowOption", 3 },
                    {
                        "ThemeColor",
                        new ThemeColor
                        {
                            new KeyValueOfThemeColor
                            {
                                PropertyName = "TextColor",
                                ColorType = (ThemeColorType)0,
                                ColorValue = "CC_Basic180"
                            },
                        }
                    },
                };

                C_Popup_01.MessagePropertyMap = __5;
                var __6 = new global::System.Collections.Generic.List<KeyValueOfProperty>
                {
                    new KeyValueOfProperty
                    {
                        Index = 0,
                        PropertyMap = new global::System.Collections.Generic.Dictionary<string, object>
                        {
                            { "Text", "Text28" },
                        }
                    },
                };

                C_Popup_01.ButtonPropertyMaps = __6;
            }

            {
                // _customL_FlexH_2A7D1B70
                C_Layout_02.Name = "_customL_FlexH_2A7D1B70";
                C_Layout_02.UnitSize = (global::Tizen.TV.FLUX.UnitSize)new Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("109, 16");
                C_Layout_02.MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, -99999");
                C_Layout_02.MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, -99999");
                var __7 = new RootLayoutParam(LayoutTypes.FlexH)
                {
                    Align = (global::Tizen.TV.FLUX.Component.Aligns)2,
                    ItemGap = 0,
                    WidthResizePolicy = (global::Tizen.TV.FLUX.Component.ResizePolicyTypes)1,
                    HeightResizePolicy = (global::Tizen.TV.FLUX.Component.ResizePolicyTypes)1,
                    Weight = 1,
                    ExpandWidthToUIArea = false,
                    MarginAreaPolicy = (global::Tizen.TV.FLUX.Component.MarginAreaPolicy)0,
                    Rearrange = (global::Tizen.TV.FLUX.Component.RearrangeRules)1,
                    Omission = (global::Tizen.TV.FLUX.Component.OmissionRules)0,
                    Padding = new Tizen.TV.FLUX.Component.Padding
                    {
                        Top = 0,
                        Right = 0,
                        Bottom = 0,
                        Left = 0,
                    }
                };

                C_Layout_02.LayoutParam = __7;
            }

            {
                // _componentC_PIN1Line_01_89E44BBF
                C_1PIN_01.Name = "_componentC_PIN1Line_01_89E44BBF";
                C_1PIN_01.UnitSize = (global::Tizen.TV.FLUX.UnitSize)new Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("31, 9");
                C_1PIN_01.MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
                C_1PIN_01.MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
                C_1PIN_01.PinFieldItemGap = 1;
                var __8 = new LayoutItemParam
                {
                    WidthResizePolicy = (global::Tizen.TV.FLUX.Component.ResizePolicyTypes)1,
                    HeightResizePolicy = (global::Tizen.TV.FLUX.Component.ResizePolicyTypes)1
                };

                C_1PIN_01.LayoutParam = __8;
                C_1PIN_01.PinFieldPadding = new Tizen.TV.FLUX.Component.Padding
                {
                    Top = 2,
                    Right = 0,
                    Bottom = 0,
                    Left = 0,
                };
            }

            C_Layout_02.Add((global::Tizen.NUI.BaseComponents.View)C_1PIN_01);

            // Custom
            C_Popup_01.CustomContent = C_Layout_02;

            C_Layout_01.Add((global::Tizen.NUI.BaseComponents.View)C_Popup_01);

            P_RootLayout_01.Add((global::Tizen.NUI.BaseComponents.View)C_Layout_01);
        }

        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private string GetEXamlPath()
        {
            return null;
        }
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        void RemoveEventsInXaml()
        {
            // The holder is null until InitializeComponent runs, so an earlier call does nothing,
            // and Call has an empty body.
            ___Info_Of_RemoveEvent___?.Call();
        }

        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        internal void ExitXaml()
        {
            // Events are removed and elements disposed before the fields are cleared; Dispose
            // reaches this only on explicit disposal.
            RemoveEventsInXaml();
            global::Tizen.NUI.EXaml.EXamlExtensions.DisposeXamlElements((object)this);

            eXamlData = null;
            this.mPopupPin = null;
            this._componentL_FlexH_766DC519 = null;
            this._componentP_PopupBasicBottom_01_892BEAD3 = null;
            this._customL_FlexH_2A7D1B70 = null;
            this._componentC_PIN1Line_01_89E44BBF = null;
        }

        /// <summary>
        /// Looks each element up by the same name InitializeComponent registers it under, so a
        /// rename must change both places.
        /// </summary>
        private void __InitComponentRuntime()
        {
            this.eXamlData = global::Tizen.NUI.EXaml.EXamlExtensions.LoadFromEXamlByRelativePath<PopupPin>(this, GetEXamlPath());
            mPopupPin = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.RootLayout>(this, "mPopupPin");
            _componentL_FlexH_766DC519 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.Layout>(this, "_componentL_FlexH_766DC519");
            _componentP_PopupBasicBottom_01_892BEAD3 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.PopupBottom>(this, "_componentP_PopupBasicBottom_01_892BEAD3");
            _customL_FlexH_2A7D1B70 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.Layout>(this, "_customL_FlexH_2A7D1B70");
            _componentC_PIN1Line_01_89E44BBF = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.Pin1Line>(this, "_componentC_PIN1Line_01_89E44BBF");
        }

        private ___Type___For___RemoveEvent___ ___Info_Of_RemoveEvent___;
        private sealed class ___Type___For___RemoveEvent___
        {
            public ___Type___For___RemoveEvent___() { }
            public void Call()
            {
            }
        }
    }
}
