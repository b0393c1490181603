/*
 * Builds this frame's view tree in code: a horizontal flex layout holding one icon image box, all
 * registered in a name scope so they can be found by name later. InitializeComponent creates the
 * three elements, stores them in fields, sets their sizes and layout parameters, resolves the
 * image URL through a markup extension, then nests them. ExitXaml tears this down and clears the
 * fields. __InitComponentRuntime instead loads from a path and re-finds the same elements by their
 * registered names.
 */
using System.Reflection;
using Tizen.NUI.Binding;
using Tizen.NUI.Binding.Internals;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX.Component;
using Tizen.TV.App.ChannelList.ChannelManagerTextResources;

namespace Tizen.TV.Prism.CH_Manager
{
    public partial class Component_L_Frame_679650BF : Layout
    {
        /// <summary>
        /// Call has an empty body, so RemoveEventsInXaml has no handlers to detach.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private sealed class ___Type___For___RemoveEvent___
        {
            public void Call()
            {
            }
        }

        ___Type___For___RemoveEvent___ ___Info_Of_RemoveEvent___;

        #region TcXaml Initializer

        /// <summary>
        /// Each child is fully configured before the two Add calls at the end: the image goes into
        /// the flex layout, then the flex layout into this root. A StyleId is set only when it is
        /// still null, so an existing value is kept.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private void InitializeComponent()
        {
            ___Info_Of_RemoveEvent___ = new ___Type___For___RemoveEvent___();

            var component_L_Frame_679650BF = this;

            component_L_Frame_679650BF.IsCreateByXaml = true;
            var __rootInstance = component_L_Frame_679650BF;
            INameScope __rootNamescope = new NameScope();
            NameScope.SetNameScope(__rootInstance, __rootNamescope);
            __rootNamescope.RegisterName("mComponent_L_Frame_679650BF", __rootInstance);
            if (__rootInstance.StyleId == null) __rootInstance.StyleId = "mComponent_L_Frame_679650BF";
            var _componentL_FlexV_B5E952B3 = new global::Tizen.TV.FLUX.Component.Layout(LayoutTypes.FlexH) { IsCreateByXaml = true };
            __rootNamescope.RegisterName("_componentL_FlexV_B5E952B3", _componentL_FlexV_B5E952B3);
            if (_componentL_FlexV_B5E952B3.StyleId == null) _componentL_FlexV_B5E952B3.StyleId = "_componentL_FlexV_B5E952B3";
            var _componentC_ImageBox_01_66A15145 = new global::Tizen.TV.FLUX.Component.ImageBox { IsCreateByXaml = true };
            __rootNamescope.RegisterName("_componentC_ImageBox_01_66A15145", _componentC_ImageBox_01_66A15145);
            if (_componentC_ImageBox_01_66A15145.StyleId == null) _componentC_ImageBox_01_66A15145.StyleId = "_componentC_ImageBox_01_66A15145";

            this.mComponent_L_Frame_679650BF = component_L_Frame_679650BF;
            this._componentL_FlexV_B5E952B3 = _componentL_FlexV_B5E952B3;
            this._componentC_ImageBox_01_66A15145 = _componentC_ImageBox_01_66A15145;


            component_L_Frame_679650BF.Name = "Component_L_Frame_679650BF";
            component_L_Frame_679650BF.UnitSize = new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("67, 9") as global::Tizen.TV.FLUX.UnitSize;
            component_L_Frame_679650BF.MinimumUnitSize = new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, -99999") as global::Tizen.TV.FLUX.UnitSize;
            component_L_Frame_679650BF.MaximumUnitSize = new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, -99999") as global::Tizen.TV.FLUX.UnitSize;
            component_L_Frame_679650BF.DrawMode = global::Tizen.NUI.DrawModeType.Overlay2D;

            component_L_Frame_679650BF.LayoutParam = new global::Tizen.TV.FLUX.Component.RootLayoutParam(LayoutTypes.Absolute)
            {
                Align = Aligns.LeftCenter,
                ItemGap = 0,
                WidthResizePolicy = ResizePolicyTypes.Reserved,
                HeightResizePolicy = ResizePolicyTypes.Reserved,
                ExpandWidthToUIArea = false,
                MarginAreaPolicy = MarginAreaPolicy.VariableMarginSizeBasedOnLayoutArea,
                Rearrange = RearrangeRules.Off,
                Omission = OmissionRules.None,
                Padding = new Padding
                {
                    Top = 0,
                    Right = 0,
                    Bottom = 0,
                    Left = 0
                },
            };


            _componentL_FlexV_B5E952B3.Name = "_componentL_FlexV_B5E952B3";
            _componentL_FlexV_B5E952B3.UnitSize = new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("67, 9") as global::Tizen.TV.FLUX.UnitSize;
            _componentL_FlexV_B5E952B3.MinimumUnitSize = new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, -99999") as global::Tizen.TV.FLUX.UnitSize;
            _componentL_FlexV_B5E952B3.MaximumUnitSize = new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, -99999") as global::Tizen.TV.FLUX.UnitSize;

            _componentL_FlexV_B5E952B3.LayoutParam = new global::Tizen.TV.FLUX.Component.RootLayoutParam(LayoutTypes.FlexH)
            {
                Align = Aligns.TopCenter,
                ItemGap = 0,
                WidthResizePolicy = ResizePolicyTypes.Reserved,
                HeightResizePolicy = ResizePolicyTypes.Reserved,
                ExpandWidthToUIArea = false,
                MarginAreaPolicy = MarginAreaPolicy.VariableMarginSizeBasedOnLayoutArea,
                Rearrange = RearrangeRules.Off,
                Omission = OmissionRules.None,
                Padding = new Padding
                {
                    Top = 1,
                    Right = 0,
                    Bottom = 0,
                    Left = 12
                },
            };


            _componentC_ImageBox_01_66A15145.Name = "_componentC_ImageBox_01_66A15145";
            _componentC_ImageBox_01_66A15145.UnitSize = new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("3, 3") as global::Tizen.TV.FLUX.UnitSize;
            _componentC_ImageBox_01_66A15145.MinimumUnitSize = new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("3, 3") as global::Tizen.TV.FLUX.UnitSize;
            _componentC_ImageBox_01_66A15145.MaximumUnitSize = new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0") as global::Tizen.TV.FLUX.UnitSize;
            var _resourceUtility = new global::Tizen.TV.UIFW.UIConfig.XamlResourceUtility { FileName = "i_icon_info_check.svg", IsAppResource = false };
            var _serviceProvider = new global::Tizen.NUI.Xaml.XamlServiceProvider();
            var _valueTargetProvider = new global::Tizen.NUI.Xaml.SimpleValueTargetProvider(new object[] { _componentC_ImageBox_01_66A15145, _componentL_FlexV_B5E952B3, component_L_Frame_679650BF }, global::Tizen.TV.FLUX.Component.ImageBox.ResourceUrlProperty);
            _serviceProvider.Add(typeof(global::Tizen.NUI.Xaml.IProvideValueTarget), _valueTargetProvider);
            _serviceProvider.Add(typeof(global::Tizen.NUI.Xaml.IReferenceProvider), _valueTargetProvider);
            var _namespaceResolver = new global::Tizen.NUI.Xaml.XmlNamespaceResolver();
            _namespaceResolver.Add("", "http://tizen.org/Tizen.NUI/2018/XAML");
            _namespaceResolver.Add("nui", "clr-namespace:Tizen.NUI;assembly=Tizen.NUI");
            _namespaceResolver.Add("b", "clr-namespace:Tizen.NUI.BaseComponents;assembly=Tizen.NUI");
            _namespaceResolver.Add("bd", "clr-namespace:Tizen.NUI.Binding;assembly=Tizen.NUI");
            _namespaceResolver.Add("fl", "clr-namespace:Tizen.TV.FLUX;assembly=Tizen.TV.FLUX");
            _namespaceResolver.Add("flc", "clr-namespace:Tizen.TV.FLUX.Component;assembly=Tizen.TV.FLUX.Component");
            _namespaceResolver.Add("uic", "clr-namespace:Tizen.TV.UIFW.UIConfig;assembly=Tizen.TV.UIFW.UIConfig");
            _namespaceResolver.Add("l", "clr-namespace:Tizen.TV.Prism.CH_Manager");
            _namespaceResolver.Add("scg", "clr-namespace:System.Collections.Generic;assembly=mscorlib");
            _namespaceResolver.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            _serviceProvider.Add(typeof(global::Tizen.NUI.Xaml.IXamlTypeResolver), new global::Tizen.NUI.Xaml.XamlTypeResolver(_namespaceResolver, typeof(global::Tizen.TV.Prism.CH_Manager.Component_L_Frame_679650BF).GetTypeInfo().Assembly));
            _serviceProvider.Add(typeof(global::Tizen.NUI.Xaml.IXmlLineInfoProvider), new global::Tizen.NUI.Xaml.XmlLineInfoProvider(new global::Tizen.NUI.Xaml.XmlLineInfo(30, 163)));
            _componentC_ImageBox_01_66A15145.ResourceUrl = ((global::Tizen.NUI.Xaml.IMarkupExtension<string>)_resourceUtility).ProvideValue(_serviceProvider);
            _componentC_ImageBox_01_66A15145.ScaleType = global::Tizen.TV.FLUX.Component.ImageBox.ScaleTypes.Fit;
            _componentC_ImageBox_01_66A15145.CropToMask = true;
            _componentC_ImageBox_01_66A15145.LayoutParam = new global::Tizen.TV.FLUX.Component.LayoutItemParam
            {
                WidthResizePolicy = ResizePolicyTypes.Reserved,
                HeightResizePolicy = ResizePolicyTypes.Reserved,
            };
            _componentL_FlexV_B5E952B3.Add(_componentC_ImageBox_01_66A15145);
            component_L_Frame_679650BF.Add(_componentL_FlexV_B5E952B3);
        }

        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private string GetEXamlPath()
        {
            // This null is the path that __InitComponentRuntime passes to the loader.
            return null;
        }

        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private void RemoveEventsInXaml()
        {
            // The null-conditional call does nothing if InitializeComponent never created the
            // holder.
            ___Info_Of_RemoveEvent___?.Call();
        }

        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        internal void ExitXaml()
        {
            // Events are detached before the elements are disposed, and the fields are cleared
            // last so no field still points at a disposed view.
            RemoveEventsInXaml();
            global::Tizen.NUI.EXaml.EXamlExtensions.DisposeXamlElements(this);
            eXamlData = null;
            mComponent_L_Frame_679650BF = null;
            _componentL_FlexV_B5E952B3 = null;
            _componentC_ImageBox_01_66A15145 = null;
        }

        private void __InitComponentRuntime()
        {
            // The FindByName lookups below succeed only if the loaded elements carry exactly these
            // registered names.
            eXamlData = global::Tizen.NUI.EXaml.EXamlExtensions.LoadFromEXamlByRelativePath<Component_L_Frame_679650BF>(this, GetEXamlPath());
            mComponent_L_Frame_679650BF = this.FindByName<Layout>("mComponent_L_Frame_679650BF");
            _componentL_FlexV_B5E952B3 = this.FindByName<Layout>("_componentL_FlexV_B5E952B3");
            _componentC_ImageBox_01_66A15145 = this.FindByName<ImageBox>("_componentC_ImageBox_01_66A15145");
        }
        #endregion
    }
}
