/*
 * Builds a linear FLUX layout frame in code that holds one list option, with the
 * i_icon_info_check.svg icon in its info tray and 28-point main text. The constructor runs
 * InitializeComponent to create the frame and its child, then the property and app-logic hooks,
 * then refreshes the layout. Both views are registered in a name scope owned by the frame, so
 * __InitComponentRuntime can find them again by those names. An explicit dispose goes through
 * ExitXaml, which releases events and XAML elements and clears the public fields.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;
using Tizen.NUI;
using Tizen.NUI.Xaml;
using Tizen.NUI.Binding;
using Tizen.NUI.EXaml;
using static Tizen.NUI.Xaml.MarkupExtensions;
using Tizen.TV.FLUX.Component;
using System.Text.Json;
using System.Runtime.CompilerServices;
using Tizen.NUI.Components;


namespace Tizen.TV.Prism.CH_Manager
{
    [Tizen.NUI.Xaml.XamlFilePath("XAML/floating2_L_Frame_4FA6F09C.xaml")]
    [Tizen.NUI.Xaml.XamlCompilation(Tizen.NUI.Xaml.XamlCompilationOptions.Compile)]
    public class floating2_L_Frame_4FA6F09C : Tizen.TV.FLUX.Component.Layout
    {

        /// <summary>
        /// Refers to the instance itself once InitializeComponent has run, and is null after
        /// ExitXaml.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Tizen.TV.FLUX.Component.Layout mfloating2_L_Frame_4FA6F09C;
        /// <summary>
        /// The list option added to the frame; public so other code can reach it, and null after
        /// ExitXaml.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Tizen.TV.FLUX.Component.ListOption _componentP_ListOption_02_A92F2278;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private object eXamlData;

        ///<summary>Create an CS instance.</summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public floating2_L_Frame_4FA6F09C() : base(Tizen.TV.FLUX.Component.LayoutTypes.Linear)
        {
            // Must come first, because it fills the public fields and the name scope that any
            // override of InitializeAppLogic may use.
            InitializeComponent();
            SetProperties();
            InitializeAppLogic();
            // Runs last so the layout is computed from every property set before it.
            this.UpdateLayout();
        }

        ///<summary>Initialize Application logic</summary>
        protected virtual void InitializeAppLogic()
        {
        }

        ///<summary>Set properties of this view</summary>
        private void SetProperties()
        {
        }

        ///<summary>Dispose this view</summary>
        protected override void Dispose(Tizen.NUI.DisposeTypes type)
        {
            // Stops a second dispose from running ExitXaml again on fields it has already cleared.
            if (Disposed)
                return;
            if (type == Tizen.NUI.DisposeTypes.Explicit)
            {
                // Only an explicit dispose tears down the XAML elements; other dispose types go
                // straight to the base.
                ExitXaml();
            }
            base.Dispose(type);
        }

        /// <summary>
        /// The frame's preferred height of 46 equals its maximum, and its minimum is 18. The icon
        /// URL comes from a markup extension whose service provider exposes the target chain (the
        /// resource list, then the info tray map, the list option and the frame) and a resolver for
        /// the XAML prefixes. The URL is stored under ResourceUrlList.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private void InitializeComponent()
        {
            ___Info_Of_RemoveEvent___ = new ___Type___For___RemoveEvent___();//This is one place where meta data are added into the new-ed instance
            mfloating2_L_Frame_4FA6F09C = this;
            mfloating2_L_Frame_4FA6F09C.IsCreateByXaml = true;
            Tizen.NUI.Binding.Internals.INameScope bindableObjectNameScope = new Tizen.NUI.Binding.Internals.NameScope();
            Tizen.NUI.Binding.Internals.NameScope.SetNameScope((BindableObject)mfloating2_L_Frame_4FA6F09C, bindableObjectNameScope);
            bindableObjectNameScope.RegisterName("mfloating2_L_Frame_4FA6F09C", mfloating2_L_Frame_4FA6F09C);
            if (mfloating2_L_Frame_4FA6F09C.StyleId is null)
                mfloating2_L_Frame_4FA6F09C.StyleId = "mfloating2_L_Frame_4FA6F09C";
            mfloating2_L_Frame_4FA6F09C.Name = "floating2_L_Frame_4FA6F09C";
            mfloating2_L_Frame_4FA6F09C.UnitSize = (Tizen.TV.FLUX.UnitSize)new Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("40, 46");
            mfloating2_L_Frame_4FA6F09C.MinimumUnitSize = (Tizen.TV.FLUX.UnitSize)new Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, 18");
            mfloating2_L_Frame_4FA6F09C.MaximumUnitSize = (Tizen.TV.FLUX.UnitSize)new Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, 46");
            mfloating2_L_Frame_4FA6F09C.DrawMode = Tizen.NUI.DrawModeType.Overlay2D;
            var floating2_L_Frame_4FA6F09C_LayoutParam = new Tizen.TV.FLUX.Component.RootLayoutParam(Tizen.TV.FLUX.Component.LayoutTypes.Linear);
            floating2_L_Frame_4FA6F09C_LayoutParam.Align = Tizen.TV.FLUX.Component.Aligns.LeftCenter;
            floating2_L_Frame_4FA6F09C_LayoutParam.ItemGap = 0;
            floating2_L_Frame_4FA6F09C_LayoutParam.WidthResizePolicy = Tizen.TV.FLUX.Component.ResizePolicyTypes.FillToParent;
            floating2_L_Frame_4FA6F09C_LayoutParam.HeightResizePolicy = Tizen.TV.FLUX.Component.ResizePolicyTypes.FillToParent;
            floating2_L_Frame_4FA6F09C_LayoutParam.ExpandWidthToUIArea = false;
            floating2_L_Frame_4FA6F09C_LayoutParam.MarginAreaPolicy = Tizen.TV.FLUX.Component.MarginAreaPolicy.VariableMarginSizeBasedOnLayoutArea;
            floating2_L_Frame_4FA6F09C_LayoutParam.Rearrange = Tizen.TV.FLUX.Component.RearrangeRules.Off;
            floating2_L_Frame_4FA6F09C_LayoutParam.Omission = Tizen.TV.FLUX.Component.OmissionRules.None;
            var floating2_L_Frame_4FA6F09C_LayoutParam_Padding = new Tizen.TV.FLUX.Component.Padding();
            floating2_L_Frame_4FA6F09C_LayoutParam_Padding.Top = 0;
            floating2_L_Frame_4FA6F09C_LayoutParam_Padding.Right = 0;
            floating2_L_Frame_4FA6F09C_LayoutParam_Padding.Bottom = 0;
            floating2_L_Frame_4FA6F09C_LayoutParam_Padding.Left = 0;
            floating2_L_Frame_4FA6F09C_LayoutParam.Padding = floating2_L_Frame_4FA6F09C_LayoutParam_Padding;
            mfloating2_L_Frame_4FA6F09C.LayoutParam = floating2_L_Frame_4FA6F09C_LayoutParam;
            _componentP_ListOption_02_A92F2278 = new Tizen.TV.FLUX.Component.ListOption("P_ListOption_02");
            _componentP_ListOption_02_A92F2278.IsCreateByXaml = true;
            bindableObjectNameScope.RegisterName("_componentP_ListOption_02_A92F2278", _componentP_ListOption_02_A92F2278);
            if (_componentP_ListOption_02_A92F2278.StyleId is null)
                _componentP_ListOption_02_A92F2278.StyleId = "_componentP_ListOption_02_A92F2278";
            _componentP_ListOption_02_A92F2278.Name = "_componentP_ListOption_02_A92F2278";
            _componentP_ListOption_02_A92F2278.UnitSize = (Tizen.TV.FLUX.UnitSize)new Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("40, 46");
            _componentP_ListOption_02_A92F2278.MinimumUnitSize = (Tizen.TV.FLUX.UnitSize)new Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
            _componentP_ListOption_02_A92F2278.MaximumUnitSize = (Tizen.TV.FLUX.UnitSize)new Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");

            _componentP_ListOption_02_A92F2278.ThemeBackgroundPlaneColorChip = "CC_BG14100";
            _componentP_ListOption_02_A92F2278.RowGap = 0;
            _componentP_ListOption_02_A92F2278.ItemDividerEnabled = true;
            _componentP_ListOption_02_A92F2278.ItemHeight = 10;
            var _componentP_ListOption_02_A92F2278_LayoutParam = new Tizen.TV.FLUX.Component.LayoutItemParam();
            _componentP_ListOption_02_A92F2278_LayoutParam.WidthResizePolicy = Tizen.TV.FLUX.Component.ResizePolicyTypes.FillToParent;
            _componentP_ListOption_02_A92F2278_LayoutParam.HeightResizePolicy = Tizen.TV.FLUX.Component.ResizePolicyTypes.FillToParent;
            _componentP_ListOption_02_A92F2278_LayoutParam.Weight = 0;
            _componentP_ListOption_02_A92F2278_LayoutParam.ExpandWidthToUIArea = false;
            _componentP_ListOption_02_A92F2278.LayoutParam = _componentP_ListOption_02_A92F2278_LayoutParam;
            var _componentP_ListOption_02_A92F2278_Padding = new Tizen.NUI.Extents();
            _componentP_ListOption_02_A92F2278_Padding.Top = 4;
            _componentP_ListOption_02_A92F2278_Padding.End = 4;
            _componentP_ListOption_02_A92F2278_Padding.Bottom = 4;
            _componentP_ListOption_02_A92F2278_Padding.Start = 4;
            _componentP_ListOption_02_A92F2278.Padding = _componentP_ListOption_02_A92F2278_Padding;
            var __00 = new Tizen.TV.UIFW.UIConfig.XamlResourceUtility();
            __00.FileName = "i_icon_info_check.svg";
            __00.IsAppResource = false;
            var ResourceUrlList0 = new List<string>();
            var _componentP_ListOption_02_A92F2278InfoTrayPropertyMap = new Dictionary<string, object>();
            var serviceProvider0 = new Tizen.NUI.Xaml.XamlServiceProvider();
            var valueTargetProvider0 = new Tizen.NUI.Xaml.SimpleValueTargetProvider(new object[]
                {
                    ResourceUrlList0,
                    _componentP_ListOption_02_A92F2278InfoTrayPropertyMap,
                    _componentP_ListOption_02_A92F2278,
                    mfloating2_L_Frame_4FA6F09C
                }, null);
            serviceProvider0.Add(typeof(Tizen.NUI.Xaml.IProvideValueTarget), valueTargetProvider0);
            serviceProvider0.Add(typeof(Tizen.NUI.Xaml.IReferenceProvider), valueTargetProvider0);
            var namespaceResolver0 = new Tizen.NUI.Xaml.XmlNamespaceResolver();
            namespaceResolver0.Add("", "http://tizen.org/Tizen.NUI/2018/XAML");
            namespaceResolver0.Add("nui", "clr-namespace:Tizen.NUI;assembly=Tizen.NUI");
            namespaceResolver0.Add("b", "clr-namespace:Tizen.NUI.BaseComponents;assembly=Tizen.NUI");
            namespaceResolver0.Add("bd", "clr-namespace:Tizen.NUI.Binding;assembly=Tizen.NUI");
            namespaceResolver0.Add("fl", "clr-namespace:Tizen.TV.FLUX;assembly=Tizen.TV.FLUX");
            namespaceResolver0.Add("flc", "clr-namespace:Tizen.TV.FLUX.Component;assembly=Tizen.TV.FLUX.Component");
            namespaceResolver0.Add("uic", "clr-namespace:Tizen.TV.UIFW.UIConfig;assembly=Tizen.TV.UIFW.UIConfig");
            namespaceResolver0.Add("l", "clr-namespace:Tizen.TV.Prism.CH_Manager");
            namespaceResolver0.Add("scg", "clr-namespace:System.Collections.Generic;assembly=mscorlib");
            namespaceResolver0.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            serviceProvider0.Add(typeof(Tizen.NUI.Xaml.IXamlTypeResolver), new Tizen.NUI.Xaml.XamlTypeResolver(namespaceResolver0, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(floating2_L_Frame_4FA6F09C)).Assembly));
            serviceProvider0.Add(typeof(Tizen.NUI.Xaml.IXmlLineInfoProvider), new Tizen.NUI.Xaml.XmlLineInfoProvider(new Tizen.NUI.Xaml.XmlLineInfo(29, 12)));
            var __01 = ((Tizen.NUI.Xaml.IMarkupExtension<string>)__00).ProvideValue(serviceProvider0);
            ResourceUrlList0.Add(__01);
            _componentP_ListOption_02_A92F2278InfoTrayPropertyMap.Add("ResourceUrlList", ResourceUrlList0);
            var KeyValueOfProperty0 = new Tizen.TV.FLUX.Component.KeyValueOfProperty();
            KeyValueOfProperty0.Index = 0;
            var PropertyMap0 = new Dictionary<string, object>();
            PropertyMap0.Add("UnitSizeWidth", 3);
            KeyValueOfProperty0.PropertyMap = PropertyMap0;
            var Images0 = new List<Tizen.TV.FLUX.Component.KeyValueOfProperty>();
            Images0.Add(KeyValueOfProperty0);
            _componentP_ListOption_02_A92F2278InfoTrayPropertyMap.Add("ImagePropertyMaps", Images0);
            _componentP_ListOption_02_A92F2278.InfoTrayPropertyMap = _componentP_ListOption_02_A92F2278InfoTrayPropertyMap;
            var _componentP_ListOption_02_A92F2278TextTilePropertyMap = new Dictionary<string, object>();
            var InfoAreaPadding0 = new Tizen.TV.FLUX.Component.Padding();
            InfoAreaPadding0.Right = 3;
            InfoAreaPadding0.Left = 3;
            _componentP_ListOption_02_A92F2278TextTilePropertyMap.Add("InfoAreaPadding", InfoAreaPadding0);
            var _componentP_ListOption_02_A92F2278MainTextPropertyMap = new Dictionary<string, object>();
            _componentP_ListOption_02_A92F2278MainTextPropertyMap.Add("PointSize", 28);
            _componentP_ListOption_02_A92F2278TextTilePropertyMap.Add("MainTextPropertyMap", _componentP_ListOption_02_A92F2278MainTextPropertyMap);
            _componentP_ListOption_02_A92F2278TextTilePropertyMap.Add("MainTextUnitSizeHeight", 6);
            _componentP_ListOption_02_A92F2278.TextTilePropertyMap = _componentP_ListOption_02_A92F2278TextTilePropertyMap;
            mfloating2_L_Frame_4FA6F09C.Add(_componentP_ListOption_02_A92F2278);
        }

        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private string GetEXamlPath()
        {
            return null;
        }

        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private void RemoveEventsInXaml()
        {
            // Does nothing if InitializeComponent never assigned the field.
            ___Info_Of_RemoveEvent___?.Call();//Remove events in this class.
        }

        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        internal void ExitXaml()
        {
            // Events are removed before the elements are disposed, and the fields are then nulled
            // so the disposed views can't be reached through them.
            RemoveEventsInXaml();
            this.DisposeXamlElements();
            eXamlData = null;
            mfloating2_L_Frame_4FA6F09C = null;
            _componentP_ListOption_02_A92F2278 = null;
        }

        private void __InitComponentRuntime()
        {
            eXamlData = this.LoadFromEXamlByRelativePath<floating2_L_Frame_4FA6F09C>(GetEXamlPath());
            mfloating2_L_Frame_4FA6F09C = this.FindByName<Tizen.TV.FLUX.Component.Layout>("mfloating2_L_Frame_4FA6F09C");
            _componentP_ListOption_02_A92F2278 = this.FindByName<Tizen.TV.FLUX.Component.ListOption>("_componentP_ListOption_02_A92F2278");
        }

        ///<summary> A class for DynamicRelease function of events.</summary>
        private sealed class ___Type___For___RemoveEvent___
        {
            public void Call()
            {
            }
        }
        private ___Type___For___RemoveEvent___ ___Info_Of_RemoveEvent___;//Member field for DynamicRelease.
    }
}
