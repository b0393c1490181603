/*
 * Builds the floating frame as a generated partial. InitializeComponent makes a Frame-type root
 * layout aligned bottom-center and adds one ListOption that fills it. The ListOption has item
 * dividers, padding of 4 on each side, a check-icon info tray and 28-point main text. Both views
 * are registered by name in a new name scope, and ExitXaml later drops those references.
 */
using Tizen.NUI;
using System;
using System.Collections.Generic;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX;
using Tizen.TV.App.ChannelList.Common;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX.Component;
using Tizen.NUI.Xaml;
using Tizen.NUI.Binding.Internals;
using System.Reflection;
using Tizen.NUI.EXaml;
using Tizen.NUI.Binding.Xaml;
using Tizen.TV.UIFW.UIConfig;

 namespace Tizen.TV.Prism.CH_Manager
{
    [global::Tizen.NUI.Xaml.XamlFilePath("XAML/floating1_L_Frame_7F443B9F.xaml")]
    [global::Tizen.NUI.Xaml.XamlCompilation(global::Tizen.NUI.Xaml.XamlCompilationOptions.Compile)]
    public partial class floating1_L_Frame_7F443B9F : global::Tizen.TV.FLUX.Component.Layout
    {
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")] public global::Tizen.TV.FLUX.Component.Layout mfloating1_L_Frame_7F443B9F;
        /// <summary>
        /// Set in InitializeComponent to the frame's only child view; ExitXaml clears it.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")] public global::Tizen.TV.FLUX.Component.ListOption _componentP_ListOption_02_8C1FD811;

        ___Type___For___RemoveEvent___ ___Info_Of_RemoveEvent___ = new ___Type___For___RemoveEvent___();

        sealed class ___Type___For___RemoveEvent___
        {
            public void Call()
			{
			}
        }
        /// <summary>
        /// The info-tray icon URL comes from a XamlResourceUtility markup extension that is given a
        /// service provider, and it is stored under ResourceUrlList. UnitSizeWidth 3 is applied to
        /// the image at index 0.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        void InitializeComponent()
        {
            //create local variables
            var ___element1 = global::Tizen.TV.FLUX.Component.LayoutTypes.Frame;
            global::Tizen.TV.FLUX.Component.Padding __rootLayoutParam_Valueis_0 = new global::Tizen.TV.FLUX.Component.Padding();
            global::Tizen.TV.FLUX.Component.RootLayoutParam __rootLayoutParam_0 = new global::Tizen.TV.FLUX.Component.RootLayoutParam(___element1);
            var ___element2 = "P_ListOption_02";
            global::Tizen.TV.FLUX.Component.LayoutItemParam __layouItemParam_2 = new global::Tizen.TV.FLUX.Component.LayoutItemParam();
            global::Tizen.NUI.Extents __listOption_Paddingis_0 = new global::Tizen.NUI.Extents();
            global::Tizen.TV.UIFW.UIConfig.XamlResourceUtility _xamlResourceUtility_0 = new global::Tizen.TV.UIFW.UIConfig.XamlResourceUtility();
            global::System.Collections.Generic.List<string> _resourceUrlList_0 = new global::System.Collections.Generic.List<string>();
            global::System.Collections.Generic.Dictionary<string, object> _propertyMaps_0 = new global::System.Collections.Generic.Dictionary<string, object>();
            global::Tizen.TV.FLUX.Component.KeyValueOfProperty __I_0_KVOProperty_0 = new global::Tizen.TV.FLUX.Component.KeyValueOfProperty();
            global::System.Collections.Generic.List<Tizen.TV.FLUX.Component.KeyValueOfProperty> _imagePropertyMaps_0 = new global::System.Collections.Generic.List<Tizen.TV.FLUX.Component.KeyValueOfProperty>();
            global::System.Collections.Generic.Dictionary<string, object> _infoTrayPropertyMap_0 = new global::System.Collections.Generic.Dictionary<string, object>();
            global::Tizen.TV.FLUX.Component.Padding __infoAreaPadding_0 = new global::Tizen.TV.FLUX.Component.Padding();
            global::System.Collections.Generic.Dictionary<string, object> _mainTextPropertyMap_0 = new global::System.Collections.Generic.Dictionary<string, object>();
            global::System.Collections.Generic.Dictionary<string, object> _textTilePropertyMap_0 = new global::System.Collections.Generic.Dictionary<string, object>();
            global::Tizen.TV.FLUX.Component.ListOption _componentP_ListOption_02_8C1FD811 = new global::Tizen.TV.FLUX.Component.ListOption(___element2);
            //set properties
            _componentP_ListOption_02_8C1FD811.IsCreateByXaml = true;
            IsCreateByXaml = true;
            var mfloating1_L_Frame_7F443B9F = this;
            global::Tizen.NUI.Binding.Internals.INameScope ___nameScope = new global::Tizen.NUI.Binding.Internals.NameScope();
            global::Tizen.NUI.Binding.Internals.NameScope.SetNameScope(this, ___nameScope);
            ___nameScope.RegisterName("mfloating1_L_Frame_7F443B9F", this);
            if (((global::Tizen.NUI.Binding.Element)mfloating1_L_Frame_7F443B9F).StyleId == null) ((global::Tizen.NUI.Binding.Element)mfloating1_L_Frame_7F443B9F).StyleId = "mfloating1_L_Frame_7F443B9F";
            ___nameScope.RegisterName("_componentP_ListOption_02_8C1FD811", _componentP_ListOption_02_8C1FD811);
            if (((global::Tizen.NUI.Binding.Element)_componentP_ListOption_02_8C1FD811).StyleId == null) ((global::Tizen.NUI.Binding.Element)_componentP_ListOption_02_8C1FD811).StyleId = "_componentP_ListOption_02_8C1FD811";
            this.mfloating1_L_Frame_7F443B9F = mfloating1_L_Frame_7F443B9F;
            this._componentP_ListOption_02_8C1FD811 = _componentP_ListOption_02_8C1FD811;
            mfloating1_L_Frame_7F443B9F.Name = "floating1_L_Frame_7F443B9F";
            mfloating1_L_Frame_7F443B9F.UnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("40, 46");
            mfloating1_L_Frame_7F443B9F.MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, 18");
            mfloating1_L_Frame_7F443B9F.MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, 46");
            mfloating1_L_Frame_7F443B9F.DrawMode = global::Tizen.NUI.DrawModeType.Overlay2D;
            __rootLayoutParam_0.Align = global::Tizen.TV.FLUX.Component.Aligns.BottomCenter;
            __rootLayoutParam_0.ItemGap = 0;
            __rootLayoutParam_0.WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.FillToParent;
            __rootLayoutParam_0.HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.FillToParent;
            __rootLayoutParam_0.ExpandWidthToUIArea = false;
            __rootLayoutParam_0.MarginAreaPolicy = global::Tizen.TV.FLUX.Component.MarginAreaPolicy.VariableMarginSizeBasedOnLayoutArea;
            __rootLayoutParam_0.Rearrange = RearrangeRules.ShownOnly;
            __rootLayoutParam_0.Omission = OmissionRules.None;
            __rootLayoutParam_Valueis_0.Top = 0;
            __rootLayoutParam_Valueis_0.Right = 0;
            __rootLayoutParam_Valueis_0.Bottom = 0;
            __rootLayoutParam_Valueis_0.Left = 0;
            __rootLayoutParam_0.Padding = __rootLayoutParam_Valueis_0;
            mfloating1_L_Frame_7F443B9F.LayoutParam = __rootLayoutParam_0;
            _componentP_ListOption_02_8C1FD811.Name = "_componentP_ListOption_02_8C1FD811";
            _componentP_ListOption_02_8C1FD811.UnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("40, 46");
            _componentP_ListOption_02_8C1FD811.MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
            _componentP_ListOption_02_8C1FD811.MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
            _componentP_ListOption_02_8C1FD811.ThemeBackgroundPlaneColorChip = "CC_BG14100";
            _componentP_ListOption_02_8C1FD811.RowGap = 0;
            _componentP_ListOption_02_8C1FD811.ItemDividerEnabled = true;
            _componentP_ListOption_02_8C1FD811.ItemHeight = 10;
            __layouItemParam_2.WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.FillToParent;
            __layouItemParam_2.HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.FillToParent;
            __layouItemParam_2.Weight = 0;
            __layouItemParam_2.ExpandWidthToUIArea = false;
            _componentP_ListOption_02_8C1FD811.LayoutParam = __layouItemParam_2;
            __listOption_Paddingis_0.Top = 4;
            __listOption_Paddingis_0.End = 4;
            __listOption_Paddingis_0.Bottom = 4;
            __listOption_Paddingis_0.Start = 4;
            _componentP_ListOption_02_8C1FD811.Padding = __listOption_Paddingis_0;
            _xamlResourceUtility_0.FileName = "i_icon_info_check.svg";
            _xamlResourceUtility_0.IsAppResource = false;
            global::Tizen.NUI.Xaml.XamlServiceProvider __serviceProvider_0 = new global::Tizen.NUI.Xaml.XamlServiceProvider();
            global::Tizen.NUI.Xaml.SimpleValueTargetProvider __valueTargetProvider_0 = new global::Tizen.NUI.Xaml.SimpleValueTargetProvider(new object[] { _resourceUrlList_0, _infoTrayPropertyMap_0, _componentP_ListOption_02_8C1FD811, mfloating1_L_Frame_7F443B9F }, null);
            __serviceProvider_0.Add(typeof(global::Tizen.NUI.Xaml.IProvideValueTarget), __valueTargetProvider_0);
            __serviceProvider_0.Add(typeof(global::Tizen.NUI.Xaml.IReferenceProvider), __valueTargetProvider_0);
            global::Tizen.NUI.Xaml.XmlNamespaceResolver __namespaceResolver_0 = new global::Tizen.NUI.Xaml.XmlNamespaceResolver();
            __namespaceResolver_0.Add("", "http://tizen.org/Tizen.NUI/2018/XAML");
            __namespaceResolver_0.Add("nui", "clr-namespace:Tizen.NUI;assembly=Tizen.NUI");
            __namespaceResolver_0.Add("b", "clr-namespace:Tizen.NUI.BaseComponents;assembly=Tizen.NUI");
            __namespaceResolver_0.Add("bd", "clr-namespace:Tizen.NUI.Binding;assembly=Tizen.NUI");
            __namespaceResolver_0.Add("fl", "clr-namespace:Tizen.TV.FLUX;assembly=Tizen.TV.FLUX");
            __namespaceResolver_0.Add("flc", "clr-namespace:Tizen.TV.FLUX.Component;assembly=Tizen.TV.FLUX.Component");
            __namespaceResolver_0.Add("uic", "clr-namespace:Tizen.TV.UIFW.UIConfig;assembly=Tizen.TV.UIFW.UIConfig");
            __namespaceResolver_0.Add("l", "clr-namespace:Tizen.TV.Prism.CH_Manager");
            __namespaceResolver_0.Add("scg", "clr-namespace:System.Collections.Generic;assembly=mscorlib");
            __namespaceResolver_0.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __serviceProvider_0.Add(typeof(global::Tizen.NUI.Xaml.IXamlTypeResolver), new global::Tizen.NUI.Xaml.XamlTypeResolver(__namespaceResolver_0, typeof(floating1_L_Frame_7F443B9F).GetTypeInfo().Assembly));
            __serviceProvider_0.Add(typeof(global::Tizen.NUI.Xaml.IXmlLineInfoProvider), new global::Tizen.NUI.Xaml.XmlLineInfoProvider(new global::Tizen.NUI.Xaml.XmlLineInfo(29, 12)));
            string __Markup0 = ((global::Tizen.NUI.Xaml.IMarkupExtension<string>)_xamlResourceUtility_0).ProvideValue(__serviceProvider_0);
            _resourceUrlList_0.Add(__Markup0);
            _infoTrayPropertyMap_0.Add("ResourceUrlList", _resourceUrlList_0);
            __I_0_KVOProperty_0.Index = 0;
            _propertyMaps_0.Add("UnitSizeWidth", 3);
            __I_0_KVOProperty_0.PropertyMap = _propertyMaps_0;
            _imagePropertyMaps_0.Add(__I_0_KVOProperty_0);
            _infoTrayPropertyMap_0.Add("ImagePropertyMaps", _imagePropertyMaps_0);
            _componentP_ListOption_02_8C1FD811.InfoTrayPropertyMap = _infoTrayPropertyMap_0;
            __infoAreaPadding_0.Right = 3;
            __infoAreaPadding_0.Left = 3;
            _textTilePropertyMap_0.Add("InfoAreaPadding", __infoAreaPadding_0);
            _mainTextPropertyMap_0.Add("PointSize", 28);
            _textTilePropertyMap_0.Add("MainTextPropertyMap", _mainTextPropertyMap_0);
            _textTilePropertyMap_0.Add("MainTextUnitSizeHeight", 6);
            _componentP_ListOption_02_8C1FD811.TextTilePropertyMap = _textTilePropertyMap_0;
            mfloating1_L_Frame_7F443B9F.Add(_componentP_ListOption_02_8C1FD811);
        }
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        string GetEXamlPath()
        {
            return null;
        }
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        void RemoveEventsInXaml()
        {
            ___Info_Of_RemoveEvent___?.Call();
        }
        /// <summary>
        /// Events are unhooked and the XAML elements disposed while the fields still point at them;
        /// only then are both fields nulled.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        internal void ExitXaml()
        {
            RemoveEventsInXaml();
            this.DisposeXamlElements();
            eXamlData = null;
            mfloating1_L_Frame_7F443B9F = null;
            _componentP_ListOption_02_8C1FD811 = null;
        }
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private object eXamlData;
        /// <summary>
        /// Alternative loader that reads from the path GetEXamlPath gives, then looks up both
        /// fields again by the names InitializeComponent registers.
        /// </summary>
        private void __InitComponentRuntime()
        {
            eXamlData = this.LoadFromEXamlByRelativePath(GetEXamlPath());
            mfloating1_L_Frame_7F443B9F = this.FindByName<global::Tizen.TV.FLUX.Component.Layout>("mfloating1_L_Frame_7F443B9F");
            _componentP_ListOption_02_8C1FD811 = this.FindByName<Tizen.TV.FLUX.Component.ListOption>("_componentP_ListOption_02_8C1FD811");
        }
    }
}
