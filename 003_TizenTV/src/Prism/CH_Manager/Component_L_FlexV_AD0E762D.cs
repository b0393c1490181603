/*
 * Builds a vertical flex layout that holds one single-line text box, with every property set in
 * code while the object is constructed. The constructor first runs InitializeComponent, which
 * creates the text box, registers both views in a new name scope, sets sizes and layout
 * parameters, and adds the child. It then calls SetProperties and the InitializeAppLogic hook, and
 * finally UpdateLayout. On explicit disposal, ExitXaml tears down events and elements and drops
 * the two view references before base disposal runs.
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
    [XamlFilePath("XAML/Component_L_FlexV_AD0E762D.xaml")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class Component_L_FlexV_AD0E762D : global::Tizen.TV.FLUX.Component.Layout
    {
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.Layout mComponent_L_FlexV_AD0E762D;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.TextBox _componentC_TextBoxSingleLine_01_61E88F44;
        private ___Type___For___RemoveEvent___ ___Info_Of_RemoveEvent___;
        
        /// <summary>
        /// The order matters: the child must exist before InitializeAppLogic overrides touch it,
        /// and UpdateLayout runs last so it sees every setting.
        /// </summary>
        public Component_L_FlexV_AD0E762D() : base(global::Tizen.TV.FLUX.Component.LayoutTypes.FlexV)
        {
            InitializeComponent();
            SetProperties();

            InitializeAppLogic();
            this.UpdateLayout();
        }

        /// <summary>
        /// Subclass hook that runs after the children are built and before the first UpdateLayout.
        /// </summary>
        protected virtual void InitializeAppLogic()
        {
        }

        private void SetProperties()
        {
        }


        /// <summary>
        /// The Disposed check makes repeated calls return at once. ExitXaml runs only for explicit
        /// disposal; any other dispose type goes straight to the base.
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
        /// The root's size, minimum and maximum are all "119, 10", which pins it in unit terms. Its
        /// padding is 10 on the left only. The child is Fixed in both directions at "6, 6". StyleId
        /// is filled with the registered name only when it is still null.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private void InitializeComponent()
        {
            ___Info_Of_RemoveEvent___ = new ___Type___For___RemoveEvent___();
            var mComponent_L_FlexV_AD0E762D = this;
            var _componentC_TextBoxSingleLine_01_61E88F44 = new global::Tizen.TV.FLUX.Component.TextBox("C_TextBoxSingleLine_01");
            _componentC_TextBoxSingleLine_01_61E88F44.IsCreateByXaml = true;
            mComponent_L_FlexV_AD0E762D.IsCreateByXaml = true;
            var nameScope = new global::Tizen.NUI.Binding.Internals.NameScope();
            global::Tizen.NUI.Binding.Internals.NameScope.SetNameScope(mComponent_L_FlexV_AD0E762D, nameScope);
            ((global::Tizen.NUI.Binding.Internals.INameScope)nameScope)
                .RegisterName("mComponent_L_FlexV_AD0E762D", mComponent_L_FlexV_AD0E762D); 
            if(mComponent_L_FlexV_AD0E762D.StyleId==null) mComponent_L_FlexV_AD0E762D.StyleId="mComponent_L_FlexV_AD0E762D"; 
            ((global::Tizen.NUI.Binding.Internals.INameScope)nameScope)
                .RegisterName("_componentC_TextBoxSingleLine_01_61E88F44", _componentC_TextBoxSingleLine_01_61E88F44); 
            if(_componentC_TextBoxSingleLine_01_61E88F44.StyleId==null) _componentC_TextBoxSingleLine_01_61E88F44.StyleId="_componentC_TextBoxSingleLine_01_61E88F44"; 
            this.mComponent_L_FlexV_AD0E762D = mComponent_L_FlexV_AD0E762D;
            this._componentC_TextBoxSingleLine_01_61E88F44 = _componentC_TextBoxSingleLine_01_61E88F44;
            mComponent_L_FlexV_AD0E762D.Name = "Component_L_FlexV_AD0E762D";
            mComponent_L_FlexV_AD0E762D.UnitSize = ((global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("119, 10"));
            mComponent_L_FlexV_AD0E762D.MinimumUnitSize = ((global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("119, 10"));
            mComponent_L_FlexV_AD0E762D.MaximumUnitSize = ((global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("119, 10"));
            mComponent_L_FlexV_AD0E762D.DrawMode = global::Tizen.NUI.DrawModeType.Overlay2D;
            var Component_L_FlexV_AD0E762D_LayoutParam_RootLayoutParam_1 = new global::Tizen.TV.FLUX.Component.RootLayoutParam(global::Tizen.TV.FLUX.Component.LayoutTypes.FlexV);
            Component_L_FlexV_AD0E762D_LayoutParam_RootLayoutParam_1.Align = global::Tizen.TV.FLUX.Component.Aligns.Center;
            Component_L_FlexV_AD0E762D_LayoutParam_RootLayoutParam_1.ItemGap = 0;
            Component_L_FlexV_AD0E762D_LayoutParam_RootLayoutParam_1.WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.FillToParent;
            Component_L_FlexV_AD0E762D_LayoutParam_RootLayoutParam_1.HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.FillToParent;
            Component_L_FlexV_AD0E762D_LayoutParam_RootLayoutParam_1.ExpandWidthToUIArea = false;
            Component_L_FlexV_AD0E762D_LayoutParam_RootLayoutParam_1.MarginAreaPolicy = global::Tizen.TV.FLUX.Component.MarginAreaPolicy.VariableMarginSizeBasedOnLayoutArea;
            Component_L_FlexV_AD0E762D_LayoutParam_RootLayoutParam_1.Rearrange = global::Tizen.TV.FLUX.Component.RearrangeRules.Horizontal;
            Component_L_FlexV_AD0E762D_LayoutParam_RootLayoutParam_1.Omission = global::Tizen.TV.FLUX.Component.OmissionRules.None;
            var Component_L_FlexV_AD0E762D_LayoutParam_RootLayoutParam_2 = new global::Tizen.TV.FLUX.Component.Padding();
            Component_L_FlexV_AD0E762D_LayoutParam_RootLayoutParam_2.Top = 0;
            Component_L_FlexV_AD0E762D_LayoutParam_RootLayoutParam_2.Right = 0;
            Component_L_FlexV_AD0E762D_LayoutParam_RootLayoutParam_2.Bottom = 0;
            Component_L_FlexV_AD0E762D_LayoutParam_RootLayoutParam_2.Left = 10;
            Component_L_FlexV_AD0E762D_LayoutParam_RootLayoutParam_1.Padding = Component_L_FlexV_AD0E762D_LayoutParam_RootLayoutParam_2;
            mComponent_L_FlexV_AD0E762D.LayoutParam = Component_L_FlexV_AD0E762D_LayoutParam_RootLayoutParam_1;
            ((global::Tizen.NUI.BaseComponents.View)_componentC_TextBoxSingleLine_01_61E88F44).Name = "_componentC_TextBoxSingleLine_01_61E88F44";
            ((global::Tizen.TV.FLUX.FluxView)_componentC_TextBoxSingleLine_01_61E88F44).UnitSize = ((global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("6, 6"));
            ((global::Tizen.TV.FLUX.FluxView)_componentC_TextBoxSingleLine_01_61E88F44).MinimumUnitSize = ((global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0"));
            ((global::Tizen.TV.FLUX.FluxView)_componentC_TextBoxSingleLine_01_61E88F44).MaximumUnitSize = ((global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0"));
            _componentC_TextBoxSingleLine_01_61E88F44.Text = "8888";
            _componentC_TextBoxSingleLine_01_61E88F44.PointSize = 18;
            _componentC_TextBoxSingleLine_01_61E88F44.ThemeTextColorChip = "CC_Basic1100";
            _componentC_TextBoxSingleLine_01_61E88F44.TextWeight = "QuavilorOneUI_600";
            _componentC_TextBoxSingleLine_01_61E88F44.HorizontalAlign =global::Tizen.NUI.HorizontalAlignment.Center;
            _componentC_TextBoxSingleLine_01_61E88F44.VerticalAlign =global::Tizen.NUI.VerticalAlignment.Center;
            _componentC_TextBoxSingleLine_01_61E88F44.OverflowOption = 1;
            var _componentC_TextBoxSingleLine_01_61E88F44_LayoutParam_LayoutItemParam_2 = new global::Tizen.TV.FLUX.Component.LayoutItemParam();
            _componentC_TextBoxSingleLine_01_61E88F44_LayoutParam_LayoutItemParam_2.WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
            _componentC_TextBoxSingleLine_01_61E88F44_LayoutParam_LayoutItemParam_2.HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
            _componentC_TextBoxSingleLine_01_61E88F44_LayoutParam_LayoutItemParam_2.Omission = global::Tizen.TV.FLUX.Component.OmissionRules.None;
            ((global::Tizen.TV.FLUX.Component.ComponentBase)_componentC_TextBoxSingleLine_01_61E88F44).LayoutParam = _componentC_TextBoxSingleLine_01_61E88F44_LayoutParam_LayoutItemParam_2;
            var _componentC_TextBoxSingleLine_01_61E88F44_UnitPadding_Extents_3 = new global::Tizen.NUI.Extents();
            _componentC_TextBoxSingleLine_01_61E88F44_UnitPadding_Extents_3.Start = (ushort)0;
            _componentC_TextBoxSingleLine_01_61E88F44_UnitPadding_Extents_3.End = (ushort)0;
            _componentC_TextBoxSingleLine_01_61E88F44_UnitPadding_Extents_3.Top = (ushort)0;
            _componentC_TextBoxSingleLine_01_61E88F44_UnitPadding_Extents_3.Bottom = (ushort)0;
            _componentC_TextBoxSingleLine_01_61E88F44.UnitPadding = _componentC_TextBoxSingleLine_01_61E88F44_UnitPadding_Extents_3;
            mComponent_L_FlexV_AD0E762D.Add(_componentC_TextBoxSingleLine_01_61E88F44);
            
        }
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private string GetEXamlPath()
        {
            return  null;
        }
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private void RemoveEventsInXaml()
        {
            // The null-conditional call makes this a no-op if the holder was never created.
            ___Info_Of_RemoveEvent___?.Call();
        }
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        internal void ExitXaml()
        {
            // Events are removed first, then the elements are disposed, and then the public fields
            // are nulled so the disposed views can't be reached through them.
            RemoveEventsInXaml();
            global::Tizen.NUI.EXaml.EXamlExtensions.DisposeXamlElements(this);
            eXamlData = null;
            mComponent_L_FlexV_AD0E762D = null;
            _componentC_TextBoxSingleLine_01_61E88F44 = null;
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
            // GetEXamlPath returns null here. The FindByName strings must match the names
            // registered in InitializeComponent, or the fields end up unresolved.
            eXamlData = global::Tizen.NUI.EXaml.EXamlExtensions.LoadFromEXamlByRelativePath<Component_L_FlexV_AD0E762D>(this, GetEXamlPath());
            mComponent_L_FlexV_AD0E762D = this.FindByName<global::Tizen.TV.FLUX.Component.Layout>("mComponent_L_FlexV_AD0E762D");
            _componentC_TextBoxSingleLine_01_61E88F44 = this.FindByName<global::Tizen.TV.FLUX.Component.TextBox>("_componentC_TextBoxSingleLine_01_61E88F44");
            
        }
    }
}
