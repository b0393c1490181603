/*
 * Builds a fixed view tree in code: a vertical flex root layout that holds a horizontal flex
 * layout, which in turn holds an ImageBox showing the `i_icon_info_check.svg` icon with Fit
 * scaling and mask cropping. The constructor creates the tree, runs two hooks and then lays it
 * out. Each child is reachable both through a public field and by name in the root's name scope.
 * On explicit disposal, ExitXaml tears the tree down and clears those fields.
 */
using System;
using System.Reflection;
using Tizen.NUI;
using Tizen.NUI.Components;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX;
using SColor = System.Drawing.Color;
using Tizen.TV.FLUX.Component; 
namespace Tizen.TV.Prism.CH_Manager{
    [global::Tizen.NUI.Xaml.XamlFilePath("XAML/Component_L_Frame_925E396E.xaml")]
    [global::Tizen.NUI.Xaml.XamlCompilation(global::Tizen.NUI.Xaml.XamlCompilationOptions.Compile)]
    public class Component_L_Frame_925E396E : Tizen.TV.FLUX.Component.Layout{
        
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.Layout mComponent_L_Frame_925E396E;
        
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.Layout _componentL_FlexV_471B91FE;
        
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_DBB4027A;
        
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private global::System.Object eXamlData;
        
        
        ___Type___For___RemoveEvent___ ___Info_Of_RemoveEvent___;
        /// <summary>
        /// Order matters: the tree must exist before the hooks run, and UpdateLayout comes last so
        /// it measures the finished tree with its final properties.
        /// </summary>
        public Component_L_Frame_925E396E() : base(global::Tizen.TV.FLUX.Component.LayoutTypes.FlexV)
        {
            InitializeComponent();
            SetProperties();
            InitializeAppLogic();
            this.UpdateLayout();
        }

        /// <summary>
        /// Empty here; an override runs after the tree is built and before the first layout pass.
        /// </summary>
        protected virtual void InitializeAppLogic()
        {
        }
        private void SetProperties()
        {
        }
        
        protected override void Dispose(DisposeTypes type)
        {
            // Returns early on a second Dispose, so ExitXaml cannot run twice.
            if (Disposed)
            {
                return;
            }
            // Only explicit disposal calls ExitXaml; other dispose types go straight to the base.
            if (type == DisposeTypes.Explicit)
            {
                ExitXaml();
            }

            base.Dispose(type);
        }
        /// <summary>
        /// Builds the three views, registers each name in a new name scope, and sets StyleId to
        /// that name only when StyleId is still null. It then applies the unit sizes and layout
        /// parameters, with the inner layout padded 1 at the top and 5 on the left. The icon URL
        /// comes from a markup extension whose target chain runs ImageBox → inner layout → root.
        /// Children are added only after all their properties are set.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private void InitializeComponent()
        {
            this.___Info_Of_RemoveEvent___ = new ___Type___For___RemoveEvent___();
            var iB_Icon_001_check__PathValue = new global::Tizen.TV.UIFW.UIConfig.XamlResourceUtility{FileName = "i_icon_info_check.svg",IsAppResource = false};
            var ImageBox_IntanceValue = new global::Tizen.TV.FLUX.Component.ImageBox();
            ImageBox_IntanceValue.IsCreateByXaml = true;
            var l_Frame_IntanceValue = new global::Tizen.TV.FLUX.Component.Layout(global::Tizen.TV.FLUX.Component.LayoutTypes.FlexH);
            l_Frame_IntanceValue.IsCreateByXaml = true;
            var Component_L_Frame_925E396E = this;
            this.IsCreateByXaml = true;
            var nameScope = new Tizen.NUI.Binding.Internals.NameScope();
            global::Tizen.NUI.Binding.Internals.NameScope.SetNameScope(Component_L_Frame_925E396E, nameScope);
            ((Tizen.NUI.Binding.Internals.INameScope)nameScope).RegisterName("mComponent_L_Frame_925E396E", Component_L_Frame_925E396E);
            if (Component_L_Frame_925E396E.StyleId == null) Component_L_Frame_925E396E.StyleId = "mComponent_L_Frame_925E396E";
            ((Tizen.NUI.Binding.Internals.INameScope)nameScope).RegisterName("_componentL_FlexV_471B91FE", l_Frame_IntanceValue);
            if (l_Frame_IntanceValue.StyleId == null) l_Frame_IntanceValue.StyleId = "_componentL_FlexV_471B91FE";
            ((Tizen.NUI.Binding.Internals.INameScope)nameScope).RegisterName("_componentC_ImageBox_01_DBB4027A", ImageBox_IntanceValue);
            if (ImageBox_IntanceValue.StyleId == null) ImageBox_IntanceValue.StyleId = "_componentC_ImageBox_01_DBB4027A";
            this.mComponent_L_Frame_925E396E = Component_L_Frame_925E396E;
            this._componentL_FlexV_471B91FE = l_Frame_IntanceValue;
            this._componentC_ImageBox_01_DBB4027A = ImageBox_IntanceValue;
            Component_L_Frame_925E396E.Name = "Component_L_Frame_925E396E";
            Component_L_Frame_925E396E.UnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("42, 9");
            Component_L_Frame_925E396E.MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, -99999");
            Component_L_Frame_925E396E.MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, -99999");
            Component_L_Frame_925E396E.DrawMode = global::Tizen.NUI.DrawModeType.Overlay2D;
            Component_L_Frame_925E396E.LayoutParam = new global::Tizen.TV.FLUX.Component.RootLayoutParam(Tizen.TV.FLUX.Component.LayoutTypes.FlexV){ Align = global::Tizen.TV.FLUX.Component.Aligns.Center, ItemGap = 0, WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Reserved, HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Reserved, ExpandWidthToUIArea = false, MarginAreaPolicy = global::Tizen.TV.FLUX.Component.MarginAreaPolicy.NoLimited, Rearrange = global::Tizen.TV.FLUX.Component.RearrangeRules.Off, Omission = global::Tizen.TV.FLUX.Component.OmissionRules.Accurately, Padding = new global::Tizen.TV.FLUX.Component.Padding{Top = 0, Right = 0, Bottom = 0, Left = 0}};
            l_Frame_IntanceValue.Name = "_componentL_FlexV_471B91FE";
            l_Frame_IntanceValue.UnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("42, 9");
            l_Frame_IntanceValue.MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, -99999");
            l_Frame_IntanceValue.MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, -99999");
            l_Frame_IntanceValue.LayoutParam = new global::Tizen.TV.FLUX.Component.RootLayoutParam(Tizen.TV.FLUX.Component.LayoutTypes.FlexH){ Align = global::Tizen.TV.FLUX.Component.Aligns.Center, ItemGap = 0, WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Reserved, HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Reserved, ExpandWidthToUIArea = false, MarginAreaPolicy = global::Tizen.TV.FLUX.Component.MarginAreaPolicy.NoLimited, Rearrange = global::Tizen.TV.FLUX.Component.RearrangeRules.Off, Omission = global::Tizen.TV.FLUX.Component.OmissionRules.Accurately, Padding = new global::Tizen.TV.FLUX.Component.Padding{Top = 1, Right = 0, Bottom = 0, Left = 5}};
            ImageBox_IntanceValue.Name = "_componentC_ImageBox_01_DBB4027A";
            ImageBox_IntanceValue.UnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("3, 3");
            ImageBox_IntanceValue.MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("3, 3");
            ImageBox_IntanceValue.MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
            var serviceProvider = new global::Tizen.NUI.Xaml.XamlServiceProvider();
            var valueTargetProvider = new Tizen.NUI.Xaml.SimpleValueTargetProvider(new object[] {ImageBox_IntanceValue, l_Frame_IntanceValue, Component_L_Frame_925E396E}, Tizen.TV.FLUX.Component.ImageBox.ResourceUrlProperty);
            serviceProvider.Add(typeof (global::Tizen.NUI.Xaml.IProvideValueTarget), valueTargetProvider);
            serviceProvider.Add(typeof (global::Tizen.NUI.Xaml.IReferenceProvider), valueTargetProvider);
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
            serviceProvider.Add(typeof (global::Tizen.NUI.Xaml.IXamlTypeResolver), new Tizen.NUI.Xaml.XamlTypeResolver(namespaceResolver, typeof (global::Tizen.TV.Prism.CH_Manager.Component_L_Frame_925E396E).GetTypeInfo().Assembly));
            serviceProvider.Add(typeof (global::Tizen.NUI.Xaml.IXmlLineInfoProvider), new Tizen.NUI.Xaml.XmlLineInfoProvider(new global::Tizen.NUI.Xaml.XmlLineInfo(30, 163)));
            ImageBox_IntanceValue.ResourceUrl = ((global::Tizen.NUI.Xaml.IMarkupExtension<string>)iB_Icon_001_check__PathValue).ProvideValue(serviceProvider);
            ImageBox_IntanceValue.ScaleType = global::Tizen.TV.FLUX.Component.ImageBox.ScaleTypes.Fit;
            ImageBox_IntanceValue.CropToMask = true;
            ImageBox_IntanceValue.LayoutParam = new global::Tizen.TV.FLUX.Component.LayoutItemParam{WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Reserved, HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Reserved};
            l_Frame_IntanceValue.Add(ImageBox_IntanceValue);
            Component_L_Frame_925E396E.Add(l_Frame_IntanceValue);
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
        /// Clears the three view fields after disposing the XAML elements, so they read null once
        /// the view has been torn down explicitly.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        internal void ExitXaml()
        {
            RemoveEventsInXaml();
            global::Tizen.NUI.EXaml.EXamlExtensions.DisposeXamlElements(this);
            eXamlData = null;
            mComponent_L_Frame_925E396E = null;
            _componentL_FlexV_471B91FE = null;
            _componentC_ImageBox_01_DBB4027A = null;
        }
        /// <summary>
        /// Reloads from EXaml using GetEXamlPath and rebinds each field by the name it was
        /// registered under.
        /// </summary>
        private void __InitComponentRuntime()
        {
            this.eXamlData = global::Tizen.NUI.EXaml.EXamlExtensions.LoadFromEXamlByRelativePath<Component_L_Frame_925E396E>(this, GetEXamlPath());
            this.mComponent_L_Frame_925E396E = this.FindByName<global::Tizen.TV.FLUX.Component.Layout>("mComponent_L_Frame_925E396E");
            this._componentL_FlexV_471B91FE = this.FindByName<global::Tizen.TV.FLUX.Component.Layout>("_componentL_FlexV_471B91FE");
            this._componentC_ImageBox_01_DBB4027A = this.FindByName<global::Tizen.TV.FLUX.Component.ImageBox>("_componentC_ImageBox_01_DBB4027A");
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
