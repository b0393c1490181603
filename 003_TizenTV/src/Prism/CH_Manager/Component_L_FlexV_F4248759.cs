/*
 * Builds a vertical flex layout of fixed size that holds one fitted image box, and lets a subclass
 * swap that image. The constructor runs four steps in order. InitializeComponent creates the child
 * and registers both views by name, and SetProperties is an empty step. InitializeAppLogic is the
 * virtual hook that Component_L_FlexV_F4248759Ex overrides to replace the image URL, and
 * UpdateLayout runs last over the finished tree. Explicit disposal goes through ExitXaml, which
 * clears the public view fields, so callers must not use those fields after disposal.
 */
using global::System;
using global::System.Collections;
using global::System.Collections.Generic;
using global::System.Collections.ObjectModel;
using global::System.ComponentModel;
using global::System.Linq;
using global::System.Reflection;
using global::Tizen.TV.FLUX;
using global::Tizen.TV.FLUX.Component;
using global::System.Text.Json;
using global::System.Text.Json.Serialization;
using global::Tizen.TV.App.ChannelList;
using global::Tizen.TV.App.ChannelList.Common;
using global::Tizen.TV.Broadcast.TVService;
using global::Tizen.TV.Service.Settings;
using global::Tizen.TV.Prism.CH_Manager;
 using global::Tizen.TV.App.ChannelList.ChannelManagerTextResources;
using global::Tizen.TV.FLUX.PopupView;
using Tizen;
using Tizen.TV.Prism;
using Tizen.TV.UIFW.UIConfig;
using global::System.Threading;

namespace Tizen.TV.Prism.CH_Manager
{
    
    [global::Tizen.NUI.Xaml.XamlFilePath("XAML/Component_L_FlexV_F4248759.xaml")]
    [global::Tizen.NUI.Xaml.XamlCompilation(global::Tizen.NUI.Xaml.XamlCompilationOptions.Compile)]
    public partial class Component_L_FlexV_F4248759 : global::Tizen.TV.FLUX.Component.Layout
    {
            /// <summary>
            /// Refers to this same instance after InitializeComponent runs, and is set back to null
            /// by ExitXaml.
            /// </summary>
            [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
            public global::Tizen.TV.FLUX.Component.Layout mComponent_L_FlexV_F4248759;
            [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
            public global::Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_372B05BE;
            [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private object eXamlData;

        private Type___For___RemoveEvent___ ___Info_Of_RemoveEvent___;

        
        public Component_L_FlexV_F4248759() : base(LayoutTypes.FlexV)
        {
            // This must run before InitializeAppLogic, because the Ex override writes to the image
            // box field assigned here. Reordering them would make the override hit a null field.
            InitializeComponent();
            SetProperties();
            InitializeAppLogic();
            // UpdateLayout runs last so that any change made by the app-logic hook is included.
            UpdateLayout();

        }
        
        protected virtual void InitializeAppLogic()
        {
        }

        
        private void SetProperties()
        {
        }

        protected override void Dispose(global::Tizen.NUI.DisposeTypes type)
        {
            // A repeated Dispose returns here once the object is marked disposed, so ExitXaml is
            // not run a second time.
            if (Disposed)
            {
                return;
            }

            // ExitXaml touches managed fields and views, so it runs only on the explicit path and
            // never from the finalizer.
            if (type == global::Tizen.NUI.DisposeTypes.Explicit)
            {
                //Called by User
                //Release your own managed resources here.
                //You should release all of your own disposable objects here.
                ExitXaml();
            }

            //Release your own unmanaged resources here.
            //You should not access any managed member here except static instance.
            //because the execution order of Finalizes is non-deterministic.

            base.Dispose(type);
        }
        
        /// <summary>
        /// Sets up the root as a centred FlexV with no item gap, fixed width and height, and a left
        /// padding of 9. It then adds the image box at a fixed size with Fit scaling and
        /// crop-to-mask. The URL comes from a XamlResourceUtility markup extension for an app
        /// resource file. The service provider passes that extension the target chain [image box,
        /// this layout] and ImageBox.ResourceUrlProperty, so it knows which property it is filling.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private void InitializeComponent()
        {
            ___Info_Of_RemoveEvent___ = new Type___For___RemoveEvent___();
            global::Tizen.TV.FLUX.Component.LayoutTypes __TempValue1 = global::Tizen.TV.FLUX.Component.LayoutTypes.FlexV;
            global::Tizen.TV.FLUX.Component.Padding __Padding1 = new global::Tizen.TV.FLUX.Component.Padding();
            global::Tizen.TV.FLUX.Component.RootLayoutParam __RootLayoutParam1 = new global::Tizen.TV.FLUX.Component.RootLayoutParam(__TempValue1);
            global::Tizen.TV.UIFW.UIConfig.XamlResourceUtility __XamlResourceUtility1 = new Tizen.TV.UIFW.UIConfig.XamlResourceUtility();
            global::Tizen.TV.FLUX.Component.LayoutItemParam __LayoutItemParam1 = new Tizen.TV.FLUX.Component.LayoutItemParam();
            global::Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_372B05BE;
            _componentC_ImageBox_01_372B05BE = new global::Tizen.TV.FLUX.Component.ImageBox() { IsCreateByXaml = true };
            global::Tizen.TV.FLUX.Component.Layout mComponent_L_FlexV_F4248759;
            (mComponent_L_FlexV_F4248759 = this).IsCreateByXaml = true;
            global::Tizen.NUI.Binding.Internals.NameScope __namescope = new global::Tizen.NUI.Binding.Internals.NameScope();
            global::Tizen.NUI.Binding.Internals.NameScope.SetNameScope((global::Tizen.NUI.Binding.BindableObject)mComponent_L_FlexV_F4248759, (global::Tizen.NUI.Binding.Internals.INameScope)__namescope);
            ((global::Tizen.NUI.Binding.Internals.INameScope)__namescope).RegisterName("mComponent_L_FlexV_F4248759", (object)mComponent_L_FlexV_F4248759);
            if (((global::Tizen.NUI.Binding.Element)mComponent_L_FlexV_F4248759).StyleId == null)
                        ((global::Tizen.NUI.Binding.Element)mComponent_L_FlexV_F4248759).StyleId = "mComponent_L_FlexV_F4248759";
            ((global::Tizen.NUI.Binding.Internals.INameScope)__namescope).RegisterName("_componentC_ImageBox_01_372B05BE", (object)_componentC_ImageBox_01_372B05BE);
            if (((global::Tizen.NUI.Binding.Element)_componentC_ImageBox_01_372B05BE).StyleId == null)
                        ((global::Tizen.NUI.Binding.Element)_componentC_ImageBox_01_372B05BE).StyleId = "_componentC_ImageBox_01_372B05BE";
            this.mComponent_L_FlexV_F4248759 = mComponent_L_FlexV_F4248759;
            this._componentC_ImageBox_01_372B05BE = _componentC_ImageBox_01_372B05BE;
            mComponent_L_FlexV_F4248759.Name = "Component_L_FlexV_F4248759";
            mComponent_L_FlexV_F4248759.UnitSize = (global::Tizen.TV.FLUX.UnitSize)(new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("78, 10"));
            mComponent_L_FlexV_F4248759.MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)(new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, -99999"));
            mComponent_L_FlexV_F4248759.MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)(new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, -99999"));
            mComponent_L_FlexV_F4248759.DrawMode = Tizen.NUI.DrawModeType.Overlay2D;
            __RootLayoutParam1.Align = global::Tizen.TV.FLUX.Component.Aligns.Center;
            __RootLayoutParam1.ItemGap = 0;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)__RootLayoutParam1).WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)__RootLayoutParam1).HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)__RootLayoutParam1).ExpandWidthToUIArea = 
                             
        false;
            __RootLayoutParam1.MarginAreaPolicy = global::Tizen.TV.FLUX.Component.MarginAreaPolicy.None;
            __RootLayoutParam1.Rearrange = global::Tizen.TV.FLUX.Component.RearrangeRules.Off;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)__RootLayoutParam1).Omission = global::Tizen.TV.FLUX.Component.OmissionRules.None;
            __Padding1.Top = 0;
            __Padding1.Right = 0;
            __Padding1.Bottom = 0;
            __Padding1.Left = 9;
            __RootLayoutParam1.Padding = __Padding1;
            mComponent_L_FlexV_F4248759.LayoutParam = (global::Tizen.TV.FLUX.Component.LayoutParam)__RootLayoutParam1;

            _componentC_ImageBox_01_372B05BE.Name = "_componentC_ImageBox_01_372B05BE";
            _componentC_ImageBox_01_372B05BE.UnitSize = (global::Tizen.TV.FLUX.UnitSize)(new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("6, 6"));
            _componentC_ImageBox_01_372B05BE.MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)(new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0"));
            _componentC_ImageBox_01_372B05BE.MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)(new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0"));
            __XamlResourceUtility1.FileName = "chm_icon_default_outline.svg";
            __XamlResourceUtility1.IsAppResource = true;
            global::Tizen.TV.UIFW.UIConfig.XamlResourceUtility __XamlResourceUtility2 = __XamlResourceUtility1;
            global::Tizen.NUI.Xaml.XamlServiceProvider __XamlServiceProvider1 = new global::Tizen.NUI.Xaml.XamlServiceProvider();
            global::Tizen.NUI.Xaml.XamlServiceProvider __XamlServiceProvider2 = __XamlServiceProvider1;
            global::System.Type __provideTarget = typeof(global::Tizen.NUI.Xaml.IProvideValueTarget);
            int __arrayItemIndexerTemp;
            object[] __targets = new object[(__arrayItemIndexerTemp = 0) + 2];
            global::System.Object[] __TempValue2 = __targets;
            __TempValue2[0] = _componentC_ImageBox_01_372B05BE;
            __TempValue2[1] = mComponent_L_FlexV_F4248759;
            global::Tizen.NUI.Xaml.SimpleValueTargetProvider __valueTargetProvider = new global::Tizen.NUI.Xaml.SimpleValueTargetProvider(__targets, global::Tizen.TV.FLUX.Component.ImageBox.ResourceUrlProperty);
            object reference = __valueTargetProvider;
            __XamlServiceProvider2.Add(__provideTarget, __valueTargetProvider);
            __XamlServiceProvider1.Add(typeof(global::Tizen.NUI.Xaml.IReferenceProvider), reference);
            global::Tizen.NUI.Xaml.XamlServiceProvider __XamlServiceProvider4 = __XamlServiceProvider1;
            global::System.Type __serviceType = typeof(global::Tizen.NUI.Xaml.IXamlTypeResolver);
            global::Tizen.NUI.Xaml.XmlNamespaceResolver __xamlNamespaceResolver = new global::Tizen.NUI.Xaml.XmlNamespaceResolver();
            __xamlNamespaceResolver.Add("", "http://tizen.org/Tizen.NUI/2018/XAML");
            __xamlNamespaceResolver.Add("nui", "clr-namespace:Tizen.NUI;assembly=Tizen.NUI");
            __xamlNamespaceResolver.Add("b", "clr-namespace:Tizen.NUI.BaseComponents;assembly=Tizen.NUI");
            __xamlNamespaceResolver.Add("bd", "clr-namespace:Tizen.NUI.Binding;assembly=Tizen.NUI");
            __xamlNamespaceResolver.Add("fl", "clr-namespace:Tizen.TV.FLUX;assembly=Tizen.TV.FLUX");
            __xamlNamespaceResolver.Add("flc", "clr-namespace:Tizen.TV.FLUX.Component;assembly=Tizen.TV.FLUX.Component");
            __xamlNamespaceResolver.Add("uic", "clr-namespace:Tizen.TV.UIFW.UIConfig;assembly=Tizen.TV.UIFW.UIConfig");
            __xamlNamespaceResolver.Add("l", "clr-namespace:Tizen.TV.Prism.CH_Manager");
            __xamlNamespaceResolver.Add("scg", "clr-namespace:System.Collections.Generic;assembly=mscorlib");
            __xamlNamespaceResolver.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __XamlServiceProvider4.Add(__serviceType, new global::Tizen.NUI.Xaml.XamlTypeResolver(__xamlNamespaceResolver, typeof(Component_L_FlexV_F4248759).GetTypeInfo().Assembly));
            __XamlServiceProvider1.Add(typeof(global::Tizen.NUI.Xaml.IXmlLineInfoProvider), new global::Tizen.NUI.Xaml.XmlLineInfoProvider(new global::Tizen.NUI.Xaml.XmlLineInfo(16, 161)));
            global::System.String __markupExtensionTemp = ((global::Tizen.NUI.Xaml.IMarkupExtension<global::System.String>)__XamlResourceUtility2).ProvideValue(__XamlServiceProvider1);
            _componentC_ImageBox_01_372B05BE.ResourceUrl = (global::System.String)(__markupExtensionTemp);
            _componentC_ImageBox_01_372B05BE.ScaleType = global::Tizen.TV.FLUX.Component.ImageBox.ScaleTypes.Fit;
            _componentC_ImageBox_01_372B05BE.CropToMask = 
                             
        true;
            __LayoutItemParam1.WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
            __LayoutItemParam1.HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
            _componentC_ImageBox_01_372B05BE.LayoutParam = (global::Tizen.TV.FLUX.Component.LayoutItemParam)__LayoutItemParam1;
            mComponent_L_FlexV_F4248759.Add((global::Tizen.NUI.BaseComponents.View)_componentC_ImageBox_01_372B05BE);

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

        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        internal void ExitXaml()
        {
            // Events are removed first, while the elements still exist.
            RemoveEventsInXaml();
            global::Tizen.NUI.EXaml.EXamlExtensions.DisposeXamlElements(this);
            eXamlData = null;
            // After clearing, later access fails on null instead of reaching a disposed view.
            mComponent_L_FlexV_F4248759 = null;
             _componentC_ImageBox_01_372B05BE = null;
        }

        void __InitComponentRuntime()
        {
            eXamlData = global::Tizen.NUI.EXaml.EXamlExtensions.LoadFromEXamlByRelativePath<Component_L_FlexV_F4248759>(this, GetEXamlPath());
            mComponent_L_FlexV_F4248759 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "mComponent_L_FlexV_F4248759");
 _componentC_ImageBox_01_372B05BE = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ImageBox>(this, "_componentC_ImageBox_01_372B05BE");
        }
        
        private sealed class Type___For___RemoveEvent___
        {

            public void Call()
            {
            }
        }
    }
        /// <summary>
    /// The extended component for the Component_L_FlexV_F4248759.
    /// </summary>
    public class Component_L_FlexV_F4248759Ex : Component_L_FlexV_F4248759
    {
        protected override void InitializeAppLogic()
        { 
            // Replaces the URL that InitializeComponent resolved from the XAML resource. This runs
            // inside the base constructor, before any constructor body of this subclass.
            _componentC_ImageBox_01_372B05BE.ResourceUrl = global::Tizen.TV.App.ChannelList.Common.CLResourceUtility.GetResourcePath(Tizen.TV.App.ChannelList.Common.CLResourceUtility.Resources.NUM49_CHANNEL_ICON_ANTENNA);
        }
    }
}
