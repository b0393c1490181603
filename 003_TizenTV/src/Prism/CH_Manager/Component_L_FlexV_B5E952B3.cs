/*
 * Builds a vertical flex layout that holds one image box showing an icon. The icon's URL is
 * resolved through a resource-utility markup extension while the object is constructed. The
 * constructor runs InitializeComponent, then SetProperties, then the InitializeAppLogic hook, and
 * finally UpdateLayout, so the layout is computed after every property is set. The root uses Fixed
 * resize policies, LeftCenter alignment and padding of 1 on top and 12 on the left. Explicit
 * disposal calls ExitXaml, which removes events, disposes the elements and nulls the view fields
 * before base disposal.
 */
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.CodeDom.Compiler;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Xaml;
using Tizen.NUI.Binding;
using Component = Tizen.TV.FLUX.Component;

namespace Tizen.TV.Prism.CH_Manager
{
    [XamlFilePath("XAML/Component_L_FlexV_B5E952B3.xaml")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class Component_L_FlexV_B5E952B3 : global::Tizen.TV.FLUX.Component.Layout
    {
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.Layout mComponent_L_FlexV_B5E952B3;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_66A15145;
        private ___Type___For___RemoveEvent___ ___Info_Of_RemoveEvent___;
        
        public Component_L_FlexV_B5E952B3() : base(global::Tizen.TV.FLUX.Component.LayoutTypes.FlexV)
        {
            InitializeComponent();
            SetProperties();

            InitializeAppLogic();
            this.UpdateLayout();
        }

        /// <summary>
        /// Subclass hook that runs after the image box exists and before UpdateLayout.
        /// </summary>
        protected virtual void InitializeAppLogic()
        {
        }

        private void SetProperties()
        {
        }


        /// <summary>
        /// A repeated call returns early. Only explicit disposal runs ExitXaml.
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            if (Disposed)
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
        /// ResourceUrl is produced by calling ProvideValue on the markup extension. The service
        /// provider passed in carries the target chain (the image box, then the layout) together
        /// with ResourceUrlProperty, a namespace-prefix resolver, a type resolver over this
        /// assembly and a line-info provider. The returned string is then assigned to ResourceUrl.
        /// The image box itself is Fixed at "3, 3" with a minimum of "3, 3".
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private void InitializeComponent()
        {
            ___Info_Of_RemoveEvent___ = new ___Type___For___RemoveEvent___();
            var mComponent_L_FlexV_B5E952B3 = this;
            var _componentC_ImageBox_01_66A15145 = new global::Tizen.TV.FLUX.Component.ImageBox();
            _componentC_ImageBox_01_66A15145.IsCreateByXaml = true;
            mComponent_L_FlexV_B5E952B3.IsCreateByXaml = true;
            var nameScope = new global::Tizen.NUI.Binding.Internals.NameScope();
            global::Tizen.NUI.Binding.Internals.NameScope.SetNameScope(mComponent_L_FlexV_B5E952B3, nameScope);
            ((global::Tizen.NUI.Binding.Internals.INameScope)nameScope)
                .RegisterName("mComponent_L_FlexV_B5E952B3", mComponent_L_FlexV_B5E952B3); 
            if(mComponent_L_FlexV_B5E952B3.StyleId==null) mComponent_L_FlexV_B5E952B3.StyleId="mComponent_L_FlexV_B5E952B3"; 
            ((global::Tizen.NUI.Binding.Internals.INameScope)nameScope)
                .RegisterName("_componentC_ImageBox_01_66A15145", _componentC_ImageBox_01_66A15145); 
            if(_componentC_ImageBox_01_66A15145.StyleId==null) _componentC_ImageBox_01_66A15145.StyleId="_componentC_ImageBox_01_66A15145"; 
            this.mComponent_L_FlexV_B5E952B3 = mComponent_L_FlexV_B5E952B3;
            this._componentC_ImageBox_01_66A15145 = _componentC_ImageBox_01_66A15145;
            mComponent_L_FlexV_B5E952B3.Name = "Component_L_FlexV_B5E952B3";
            mComponent_L_FlexV_B5E952B3.UnitSize = ((global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("67, 9"));
            mComponent_L_FlexV_B5E952B3.MinimumUnitSize = ((global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, -99999"));
            mComponent_L_FlexV_B5E952B3.MaximumUnitSize = ((global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, -99999"));
            mComponent_L_FlexV_B5E952B3.DrawMode = global::Tizen.NUI.DrawModeType.Overlay2D;
            var Component_L_FlexV_B5E952B3_LayoutParam_RootLayoutParam_1 = new global::Tizen.TV.FLUX.Component.RootLayoutParam(global::Tizen.TV.FLUX.Component.LayoutTypes.FlexV);
            Component_L_FlexV_B5E952B3_LayoutParam_RootLayoutParam_1.Align = global::Tizen.TV.FLUX.Component.Aligns.LeftCenter;
            Component_L_FlexV_B5E952B3_LayoutParam_RootLayoutParam_1.ItemGap = 0;
            Component_L_FlexV_B5E952B3_LayoutParam_RootLayoutParam_1.WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
            Component_L_FlexV_B5E952B3_LayoutParam_RootLayoutParam_1.HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
            Component_L_FlexV_B5E952B3_LayoutParam_RootLayoutParam_1.ExpandWidthToUIArea = false;
            Component_L_FlexV_B5E952B3_LayoutParam_RootLayoutParam_1.MarginAreaPolicy = global::Tizen.TV.FLUX.Component.MarginAreaPolicy.VariableMarginSizeBasedOnLayoutArea;
            Component_L_FlexV_B5E952B3_LayoutParam_RootLayoutParam_1.Rearrange = global::Tizen.TV.FLUX.Component.RearrangeRules.Horizontal;
            Component_L_FlexV_B5E952B3_LayoutParam_RootLayoutParam_1.Omission = global::Tizen.TV.FLUX.Component.OmissionRules.None;
            var Component_L_FlexV_B5E952B3_LayoutParam_RootLayoutParam_2 = new global::Tizen.TV.FLUX.Component.Padding();
            Component_L_FlexV_B5E952B3_LayoutParam_RootLayoutParam_2.Top = 1;
            Component_L_FlexV_B5E952B3_LayoutParam_RootLayoutParam_2.Right = 0;
            Component_L_FlexV_B5E952B3_LayoutParam_RootLayoutParam_2.Bottom = 0;
            Component_L_FlexV_B5E952B3_LayoutParam_RootLayoutParam_2.Left = 12;
            Component_L_FlexV_B5E952B3_LayoutParam_RootLayoutParam_1.Padding = Component_L_FlexV_B5E952B3_LayoutParam_RootLayoutParam_2;
            mComponent_L_FlexV_B5E952B3.LayoutParam = Component_L_FlexV_B5E952B3_LayoutParam_RootLayoutParam_1;
            ((global::Tizen.NUI.BaseComponents.View)_componentC_ImageBox_01_66A15145).Name = "_componentC_ImageBox_01_66A15145";
            ((global::Tizen.TV.FLUX.FluxView)_componentC_ImageBox_01_66A15145).UnitSize = ((global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("3, 3"));
            ((global::Tizen.TV.FLUX.FluxView)_componentC_ImageBox_01_66A15145).MinimumUnitSize = ((global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("3, 3"));
            ((global::Tizen.TV.FLUX.FluxView)_componentC_ImageBox_01_66A15145).MaximumUnitSize = ((global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0"));
            var __Value__ = new global::Tizen.TV.UIFW.UIConfig.XamlResourceUtility();
            __Value__.FileName = "i_icon_info_check.svg";
            __Value__.IsAppResource = (bool) false;
            var __serviceProvider = new global::Tizen.NUI.Xaml.XamlServiceProvider();
            var IProvideValueTarget = new global::Tizen.NUI.Xaml.SimpleValueTargetProvider(new object[]{_componentC_ImageBox_01_66A15145,mComponent_L_FlexV_B5E952B3,}, global::Tizen.TV.FLUX.Component.ImageBox.ResourceUrlProperty);
            __serviceProvider.Add(typeof(global::Tizen.NUI.Xaml.IProvideValueTarget), IProvideValueTarget);
            __serviceProvider.Add(typeof(global::Tizen.NUI.Xaml.IReferenceProvider), IProvideValueTarget);
            var namespaceResolver = new global::Tizen.NUI.Xaml.XmlNamespaceResolver();
            namespaceResolver.Add("", "http://tizen.org/Tizen.NUI/2018/XAML");
            namespaceResolver.Add("nui", "clr-namespace:Tizen.NUI;assembly=Tizen.NUI");
            namespaceResolver.Add("b", "clr-namespace:Tizen.NUI.BaseComponents;assembly=Tizen.NUI");
            namespaceResolver.Add("bd", "clr-namespace:Tizen.NUI.Binding;assembly=Tizen.NUI");
            namespaceResolver.Add("fl", "clr-namespace:Tizen.TV.FLUX;assembly=Tizen.TV.FLUX");
            namespaceResolver.Add("flc", "clr-namespace:Tizen.TV.FLUX.Component;assembly=Tizen.TV.FLUX.Component");
            namespaceResolver.Add("uic", "clr-namespace:Tizen.TV.UIFW.UIConfig;assembly=Tizen.TV.UIFW.UIConfig");
            namespaceResolver.Add("l", "clr-namespace:Tizen.TV.Prism.CH_Manager");
            namespaceResolver.Add("scg", "clr-namespace:System.Collections.Generic;assembly=mscorlib");
            namespaceResolver.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __serviceProvider.Add(typeof(global::Tizen.NUI.Xaml.IXamlTypeResolver), new global::Tizen.NUI.Xaml.XamlTypeResolver(namespaceResolver, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(global::Tizen.TV.Prism.CH_Manager.Component_L_FlexV_B5E952B3)).Assembly));
            __serviceProvider.Add(typeof(global::Tizen.NUI.Xaml.IXmlLineInfoProvider), new global::Tizen.NUI.Xaml.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Tizen.NUI.Xaml.XmlLineInfo(16,161)));
            var resourceUrl = ((global::Tizen.NUI.Xaml.IMarkupExtension<string>)__Value__).ProvideValue(__serviceProvider);
            _componentC_ImageBox_01_66A15145.ResourceUrl = resourceUrl;
            _componentC_ImageBox_01_66A15145.ScaleType = global::Tizen.TV.FLUX.Component.ImageBox.ScaleTypes.Fit;
            _componentC_ImageBox_01_66A15145.CropToMask = true;
            var _componentC_ImageBox_01_66A15145_LayoutParam_LayoutItemParam_2 = new global::Tizen.TV.FLUX.Component.LayoutItemParam();
            _componentC_ImageBox_01_66A15145_LayoutParam_LayoutItemParam_2.WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
            _componentC_ImageBox_01_66A15145_LayoutParam_LayoutItemParam_2.HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
            ((global::Tizen.TV.FLUX.Component.ComponentBase)_componentC_ImageBox_01_66A15145).LayoutParam = _componentC_ImageBox_01_66A15145_LayoutParam_LayoutItemParam_2;
            mComponent_L_FlexV_B5E952B3.Add(_componentC_ImageBox_01_66A15145);
            
        }
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private string GetEXamlPath()
        {
            return  null;
        }
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private void RemoveEventsInXaml()
        {
            // The null-conditional call skips this if the holder is missing; Call itself does
            // nothing.
            ___Info_Of_RemoveEvent___?.Call();
        }
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        internal void ExitXaml()
        {
            // Events are removed before the elements are disposed, and the references are dropped
            // last.
            RemoveEventsInXaml();
            global::Tizen.NUI.EXaml.EXamlExtensions.DisposeXamlElements(this);
            eXamlData = null;
            mComponent_L_FlexV_B5E952B3 = null;
            _componentC_ImageBox_01_66A15145 = null;
        }
        private sealed class ___Type___For___RemoveEvent___
        {
            public ___Type___For___RemoveEvent___() {}
            public void Call()
            {
            }
        }
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private object eXamlData;
        private void __InitComponentRuntime()
        {
            // GetEXamlPath returns null. FindByName relies on the same names that
            // InitializeComponent registered.
            eXamlData = global::Tizen.NUI.EXaml.EXamlExtensions.LoadFromEXamlByRelativePath<Component_L_FlexV_B5E952B3>(this, GetEXamlPath());
            mComponent_L_FlexV_B5E952B3 = this.FindByName<global::Tizen.TV.FLUX.Component.Layout>("mComponent_L_FlexV_B5E952B3");
            _componentC_ImageBox_01_66A15145 = this.FindByName<global::Tizen.TV.FLUX.Component.ImageBox>("_componentC_ImageBox_01_66A15145");
            
        }
    }
}
