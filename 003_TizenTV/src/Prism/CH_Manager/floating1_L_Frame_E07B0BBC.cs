/*
 * Builds a FlexV layout containing a single ListOption and sets all of their properties in code.
 * The frame and the list both take unit size 40, 46, and the frame's maximum unit size ends in 46.
 * The list gets an info-tray icon entry and text-tile settings, such as point size 28 and main
 * text height 6. The constructor builds the tree, runs the empty SetProperties and the virtual
 * InitializeAppLogic hook, then calls UpdateLayout. Explicit disposal ends in ExitXaml, and
 * __InitComponentRuntime rebinds the fields by name.
 */
using global::System;
using global::System.Reflection;
using global::Tizen.NUI;
using global::Tizen.NUI.Xaml;
using global::Tizen.NUI.Binding;
using global::Tizen.NUI.EXaml;
using global::Tizen.NUI.BaseComponents;

namespace Tizen.TV.Prism.CH_Manager
{
    [global::Tizen.NUI.Xaml.XamlCompilation(global::Tizen.NUI.Xaml.XamlCompilationOptions.Compile)]
    [global::Tizen.NUI.Xaml.XamlFilePath("XAML/floating1_L_Frame_E07B0BBC.xaml")]
    public class floating1_L_Frame_E07B0BBC : global::Tizen.TV.FLUX.Component.Layout 
    {
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.Layout mfloating1_L_Frame_E07B0BBC;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.ListOption _componentP_ListOption_02_3AE94D50;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private global::System.Object eXamlData;
        /// <summary>
        /// Call is empty, so the null-checked call in RemoveEventsInXaml performs no work.
        /// </summary>
        private sealed class ___Type___For___RemoveEvent___
        {
            public void Call()
            {
            }

            public ___Type___For___RemoveEvent___()
            {
            }
        }
        private ___Type___For___RemoveEvent___ ___Info_Of_RemoveEvent___;

        public floating1_L_Frame_E07B0BBC() : base(global::Tizen.TV.FLUX.Component.LayoutTypes.FlexV)
        {
            InitializeComponent();
            SetProperties();
            this.InitializeAppLogic();
            this.UpdateLayout();
        }

        protected virtual void InitializeAppLogic()
        {
        }

        private void SetProperties()
        {
        }

        /// <summary>
        /// Returns early once disposed, so ExitXaml cannot run twice. Implicit disposal skips
        /// ExitXaml and goes straight to the base class.
        /// </summary>
        protected override void Dispose(global::Tizen.NUI.DisposeTypes type)
        {
            if (this.Disposed == true)
            {
                return;
            }
            if (type == DisposeTypes.Explicit)
            {
                ExitXaml();
            }
            base.Dispose(type);
        }

        /// <summary>
        /// The name-scope strings must match those used by FindByName in __InitComponentRuntime.
        /// The icon path is resolved by a markup extension whose target chain lists the collections
        /// being filled. It lands in ResourceUrlList, next to ImagePropertyMaps with Index 0 and
        /// UnitSizeWidth 3.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private void InitializeComponent()
        {
            ___Info_Of_RemoveEvent___ = new ___Type___For___RemoveEvent___();
            global::Tizen.TV.FLUX.Component.LayoutTypes layoutItem1 = global::Tizen.TV.FLUX.Component.LayoutTypes.FlexV;
            var P_ListOption_02 = new global::Tizen.TV.FLUX.Component.ListOption("P_ListOption_02");
            ((global::Tizen.NUI.Binding.BindableObject)P_ListOption_02).IsCreateByXaml = true;
            var floating1_L_Frame_E07B0BBC = this;
            floating1_L_Frame_E07B0BBC.IsCreateByXaml = true;
            var nameScopeExtentions1 = new global::Tizen.NUI.Binding.Internals.NameScope();
            var xamlResourceUtility1 = new global::Tizen.TV.UIFW.UIConfig.XamlResourceUtility();
            var __ResourceUrlList = new global::System.Collections.Generic.List<global::System.String>();
            var KeyValueOfProperty1__PropertyMap__UnitSizeWidth = 3;
            var __PropertyMap = new global::System.Collections.Generic.Dictionary<global::System.String, global::System.Object>();
            var KeyValueOfProperty1 = new global::Tizen.TV.FLUX.Component.KeyValueOfProperty();
            var __ImagePropertyMaps = new global::System.Collections.Generic.List<global::Tizen.TV.FLUX.Component.KeyValueOfProperty>();
            var __InfoTrayPropertyMap = new global::System.Collections.Generic.Dictionary<global::System.String, global::System.Object>();
            var Padding1__InfoAreaPadding = new global::Tizen.TV.FLUX.Component.Padding();
            var Int32__1__MainTextPropertyMap__PointSize = 28;
            var __MainTextPropertyMap = new global::System.Collections.Generic.Dictionary<global::System.String, global::System.Object>();
            var Int32__2__MainTextUnitSizeHeight = 6;
            var __TextTilePropertyMap = new global::System.Collections.Generic.Dictionary<global::System.String, global::System.Object>();
            {
                global::Tizen.NUI.Binding.Internals.NameScope.SetNameScope(floating1_L_Frame_E07B0BBC, nameScopeExtentions1);
                ((global::Tizen.NUI.Binding.Internals.INameScope)nameScopeExtentions1).RegisterName("mfloating1_L_Frame_E07B0BBC", floating1_L_Frame_E07B0BBC);
                if (floating1_L_Frame_E07B0BBC.StyleId == null)
                    floating1_L_Frame_E07B0BBC.StyleId = "mfloating1_L_Frame_E07B0BBC";
                ((global::Tizen.NUI.Binding.Internals.INameScope)nameScopeExtentions1).RegisterName("_componentP_ListOption_02_3AE94D50", P_ListOption_02);
                if (P_ListOption_02.StyleId == null)
                    P_ListOption_02.StyleId = "_componentP_ListOption_02_3AE94D50";
                this.mfloating1_L_Frame_E07B0BBC = floating1_L_Frame_E07B0BBC;
                this._componentP_ListOption_02_3AE94D50 = P_ListOption_02;
                floating1_L_Frame_E07B0BBC.Name = "floating1_L_Frame_E07B0BBC";
                var __typeConverter23 = new global::Tizen.TV.FLUX.UnitSizeTypeConverter();
                floating1_L_Frame_E07B0BBC.UnitSize = (global::Tizen.TV.FLUX.UnitSize)__typeConverter23.ConvertFromInvariantString("40, 46");
                var __typeConverter24 = new global::Tizen.TV.FLUX.UnitSizeTypeConverter();
                floating1_L_Frame_E07B0BBC.MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)__typeConverter24.ConvertFromInvariantString("-99999, 18");
                var __typeConverter25 = new global::Tizen.TV.FLUX.UnitSizeTypeConverter();
                floating1_L_Frame_E07B0BBC.MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)__typeConverter25.ConvertFromInvariantString("-99999, 46");
                floating1_L_Frame_E07B0BBC.DrawMode = global::Tizen.NUI.DrawModeType.Overlay2D;
                floating1_L_Frame_E07B0BBC.LayoutParam = new global::Tizen.TV.FLUX.Component.RootLayoutParam(layoutItem1)
                {
                    Align = global::Tizen.TV.FLUX.Component.Aligns.Center,
                    ItemGap = 0,
                    WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.FillToParent,
                    HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.FillToParent,
                    ExpandWidthToUIArea = false,
                    MarginAreaPolicy = global::Tizen.TV.FLUX.Component.MarginAreaPolicy.NoLimited,
                    Rearrange = global::Tizen.TV.FLUX.Component.RearrangeRules.Horizontal,
                    Omission = global::Tizen.TV.FLUX.Component.OmissionRules.None,
                    Padding = new global::Tizen.TV.FLUX.Component.Padding
                    {
                        Top = 0,
                        Right = 0,
                        Bottom = 0,
                        Left = 0
                    }
                };
                P_ListOption_02.Name = "_componentP_ListOption_02_3AE94D50";
                var __typeConverter26 = new global::Tizen.TV.FLUX.UnitSizeTypeConverter();
                P_ListOption_02.UnitSize = (global::Tizen.TV.FLUX.UnitSize)__typeConverter26.ConvertFromInvariantString("40, 46");
                var __typeConverter27 = new global::Tizen.TV.FLUX.UnitSizeTypeConverter();
                P_ListOption_02.MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)__typeConverter27.ConvertFromInvariantString("0, 0");
                var __typeConverter28 = new global::Tizen.TV.FLUX.UnitSizeTypeConverter();
                P_ListOption_02.MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)__typeConverter28.ConvertFromInvariantString("0, 0");
                P_ListOption_02.ThemeBackgroundPlaneColorChip = "CC_BG14100";
                P_ListOption_02.RowGap = 0;
                P_ListOption_02.ItemDividerEnabled = true;
                P_ListOption_02.ItemHeight = 10;
                P_ListOption_02.LayoutParam = new global::Tizen.TV.FLUX.Component.LayoutItemParam()
                {
                    WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.FillToParent,
                    HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.FillToParent,
                    Weight = 0,
                    ExpandWidthToUIArea = false
                };
                P_ListOption_02.Padding = new global::Tizen.NUI.Extents(global::System.Convert.ToUInt16(4), global::System.Convert.ToUInt16(4), global::System.Convert.ToUInt16(4), global::System.Convert.ToUInt16(4));
                xamlResourceUtility1.FileName = "i_icon_info_check.svg";
                xamlResourceUtility1.IsAppResource = false;
                var xamlServiceProvider1 = new global::Tizen.NUI.Xaml.XamlServiceProvider();
                var simpleValueTargetProvider1 = new global::Tizen.NUI.Xaml.SimpleValueTargetProvider(new object[] { __ResourceUrlList, __InfoTrayPropertyMap, P_ListOption_02, floating1_L_Frame_E07B0BBC }, (object)null);
                xamlServiceProvider1.Add(typeof(global::Tizen.NUI.Xaml.IProvideValueTarget), simpleValueTargetProvider1);
                xamlServiceProvider1.Add(typeof(global::Tizen.NUI.Xaml.IReferenceProvider), simpleValueTargetProvider1);
                var xmlNamespaceResolver1 = new global::Tizen.NUI.Xaml.XmlNamespaceResolver();
                xmlNamespaceResolver1.Add("", "http://tizen.org/Tizen.NUI/2018/XAML");
                xmlNamespaceResolver1.Add("nui", "clr-namespace:Tizen.NUI;assembly=Tizen.NUI");
                xmlNamespaceResolver1.Add("b", "clr-namespace:Tizen.NUI.BaseComponents;assembly=Tizen.NUI");
                xmlNamespaceResolver1.Add("bd", "clr-namespace:Tizen.NUI.Binding;assembly=Tizen.NUI");
                xmlNamespaceResolver1.Add("fl", "clr-namespace:Tizen.TV.FLUX;assembly=Tizen.TV.FLUX");
                xmlNamespaceResolver1.Add("flc", "clr-namespace:Tizen.TV.FLUX.Component;assembly=Tizen.TV.FLUX.Component");
                xmlNamespaceResolver1.Add("uic", "clr-namespace:Tizen.TV.UIFW.UIConfig;assembly=Tizen.TV.UIFW.UIConfig");
                xmlNamespaceResolver1.Add("l", "clr-namespace:Tizen.TV.Prism.CH_Manager");
                xmlNamespaceResolver1.Add("scg", "clr-namespace:System.Collections.Generic;assembly=mscorlib");
                xmlNamespaceResolver1.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
                xamlServiceProvider1.Add(typeof(global::Tizen.NUI.Xaml.IXamlTypeResolver), new global::Tizen.NUI.Xaml.XamlTypeResolver((global::System.Xml.IXmlNamespaceResolver)xmlNamespaceResolver1, typeof(global::Tizen.TV.Prism.CH_Manager.floating1_L_Frame_E07B0BBC).GetTypeInfo().Assembly));
                xamlServiceProvider1.Add(typeof(global::Tizen.NUI.Xaml.IXmlLineInfoProvider), new global::Tizen.NUI.Xaml.XmlLineInfoProvider(new global::Tizen.NUI.Xaml.XmlLineInfo(29, 12)));
                var xamlResourceUtilityValue1 = ((global::Tizen.NUI.Xaml.IMarkupExtension<global::System.String>)xamlResourceUtility1).ProvideValue(xamlServiceProvider1);
                __ResourceUrlList.Add(xamlResourceUtilityValue1);
                __InfoTrayPropertyMap.Add("ResourceUrlList", __ResourceUrlList);
                KeyValueOfProperty1.Index = 0;
                __PropertyMap.Add("UnitSizeWidth", KeyValueOfProperty1__PropertyMap__UnitSizeWidth);
                KeyValueOfProperty1.PropertyMap = __PropertyMap;
                __ImagePropertyMaps.Add(KeyValueOfProperty1);
                __InfoTrayPropertyMap.Add("ImagePropertyMaps", __ImagePropertyMaps);
                P_ListOption_02.InfoTrayPropertyMap = __InfoTrayPropertyMap;
                Padding1__InfoAreaPadding.Right = 3;
                Padding1__InfoAreaPadding.Left = 3;
                __MainTextPropertyMap.Add("PointSize", Int32__1__MainTextPropertyMap__PointSize);
                __TextTilePropertyMap.Add("InfoAreaPadding", Padding1__InfoAreaPadding);
                __TextTilePropertyMap.Add("MainTextPropertyMap", __MainTextPropertyMap);
                __TextTilePropertyMap.Add("MainTextUnitSizeHeight", Int32__2__MainTextUnitSizeHeight);
                P_ListOption_02.TextTilePropertyMap = __TextTilePropertyMap;
                floating1_L_Frame_E07B0BBC.Add(P_ListOption_02);
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private string GetEXamlPath()
        {
			return null;
        }

        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private void RemoveEventsInXaml()
        {
            ___Info_Of_RemoveEvent___?.Call();
        }

        /// <summary>
        /// References are nulled only after event removal and DisposeXamlElements have run.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        internal void ExitXaml()
        {
            RemoveEventsInXaml();
            this.DisposeXamlElements();
            eXamlData = null;
            mfloating1_L_Frame_E07B0BBC = null;
            _componentP_ListOption_02_3AE94D50 = null;
        }

        /// <summary>
        /// Fills eXamlData from a null relative path, then looks up both elements by their
        /// registered names.
        /// </summary>
        private void __InitComponentRuntime()
        {
            eXamlData = (global::System.Object)this.LoadFromEXamlByRelativePath<floating1_L_Frame_E07B0BBC>(GetEXamlPath());
            mfloating1_L_Frame_E07B0BBC = this.FindByName<global::Tizen.TV.FLUX.Component.Layout>("mfloating1_L_Frame_E07B0BBC");
            _componentP_ListOption_02_3AE94D50 = this.FindByName<global::Tizen.TV.FLUX.Component.ListOption>("_componentP_ListOption_02_3AE94D50");
        }
    }
}
