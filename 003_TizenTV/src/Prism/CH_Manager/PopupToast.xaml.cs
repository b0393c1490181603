/*
 * Builds a toast popup tree in code on top of RootLayout. This root is attached through the base
 * constructor to the given Layer and holds a Layout with a theme background chip. That Layout
 * holds a FLUX PopupToast component with sample message text. The constructor builds the tree,
 * runs the empty SetProperties and the virtual InitializeAppLogic hook, then lays out; the three
 * named views stay in public fields until explicit disposal runs ExitXaml, which disposes the tree
 * and clears them.
 */
using Tizen.NUI;
using Tizen.TV.FLUX.Component;
using Tizen.NUI.Xaml;
using System.Collections.Generic;
using System.ComponentModel;

namespace Tizen.TV.Prism.CH_Manager
{
    /// <summary>
    /// The class shares its name with the FLUX component it contains, so that component is always
    /// written fully qualified.
    /// </summary>
    [XamlFilePath("XAML/PopupToast.xaml")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class PopupToast : RootLayout
    {
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Tizen.TV.FLUX.Component.RootLayout mPopupToast;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Tizen.TV.FLUX.Component.Layout _componentL_FlexH_5860A377;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Tizen.TV.FLUX.Component.PopupToast _componentP_PopupToast_01_AAF97637;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private object eXamlData;

        public PopupToast(Layer parent, LayoutTypes type, bool enableDefaultBackground) : base(parent, type, enableDefaultBackground)
        {
            InitializeComponent();
            SetProperties();
            InitializeAppLogic();
            this.UpdateLayout();
        }
        
        /// <summary>
        /// Override point for subclasses; it runs after the fields are set and before UpdateLayout.
        /// </summary>
        protected virtual void InitializeAppLogic()
        {
        }
        
        private void SetProperties()
        {
        }

        protected override void Dispose(DisposeTypes type)
        {
            if (Disposed) return;
            if (type == DisposeTypes.Explicit)
            {
                ExitXaml();
            }
            base.Dispose(type);
        }

        /// <summary>
        /// Message styling goes through MessagePropertyMap, a dictionary holding PointSize 32,
        /// UnitSizeHeight 7 and a text color preset, rather than direct properties. The child is
        /// added to the layout before the layout is added to this.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        void InitializeComponent()
        {
            ___Info_Of_RemoveEvent___ = new ___Type___For___RemoveEvent___();
            global::Tizen.TV.FLUX.Component.PopupToast local4 = new global::Tizen.TV.FLUX.Component.PopupToast("P_PopupToast_01");
            local4.IsCreateByXaml = true;
            global::Tizen.TV.FLUX.Component.Layout local3 = new global::Tizen.TV.FLUX.Component.Layout((global::Tizen.TV.FLUX.Component.LayoutTypes)1);
            local3.IsCreateByXaml = true;
            PopupToast local = this;
            local.IsCreateByXaml = true;
            global::Tizen.NUI.Binding.Internals.NameScope nameScope = new global::Tizen.NUI.Binding.Internals.NameScope();
            global::Tizen.NUI.Binding.Internals.NameScope.SetNameScope(local, nameScope);
            ((global::Tizen.NUI.Binding.Internals.INameScope)nameScope).RegisterName("mPopupToast", local);
            if (local.StyleId == null) local.StyleId = "mPopupToast";
            ((global::Tizen.NUI.Binding.Internals.INameScope)nameScope).RegisterName("_componentL_FlexH_5860A377", local3);
            if (local3.StyleId == null) local3.StyleId = "_componentL_FlexH_5860A377";
            ((global::Tizen.NUI.Binding.Internals.INameScope)nameScope).RegisterName("_componentP_PopupToast_01_AAF97637", local4);
            if (local4.StyleId == null) local4.StyleId = "_componentP_PopupToast_01_AAF97637";
            mPopupToast = local;
            _componentL_FlexH_5860A377 = local3;
            _componentP_PopupToast_01_AAF97637 = local4;
            local.Name = "PopupToast";
            ((global::Tizen.NUI.BaseComponents.View)local3).Name = "_componentL_FlexH_5860A377";
            ((global::Tizen.TV.FLUX.FluxView)local3).UnitSize = (global::Tizen.TV.FLUX.UnitSize)(object)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("240, 135");
            ((global::Tizen.TV.FLUX.FluxView)local3).MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)(object)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, 0");
            ((global::Tizen.TV.FLUX.FluxView)local3).MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)(object)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, 0");
            local3.ThemeBackgroundColorChip = "CC_Basic200";
            global::Tizen.TV.FLUX.Component.RootLayoutParam local5 = new global::Tizen.TV.FLUX.Component.RootLayoutParam((global::Tizen.TV.FLUX.Component.LayoutTypes)1);
            ((global::Tizen.TV.FLUX.Component.LayoutParam)local5).Align = (global::Tizen.TV.FLUX.Component.Aligns)5;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)local5).ItemGap = 0;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)local5).WidthResizePolicy = (global::Tizen.TV.FLUX.Component.ResizePolicyTypes)4;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)local5).HeightResizePolicy = (global::Tizen.TV.FLUX.Component.ResizePolicyTypes)4;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)local5).ExpandWidthToUIArea = true;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)local5).MarginAreaPolicy = (global::Tizen.TV.FLUX.Component.MarginAreaPolicy)0;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)local5).Rearrange = (global::Tizen.TV.FLUX.Component.RearrangeRules)1;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)local5).Omission = (global::Tizen.TV.FLUX.Component.OmissionRules)0;
            global::Tizen.TV.FLUX.Component.Padding local6 = new global::Tizen.TV.FLUX.Component.Padding();
            local6.Top = 0;
            local6.Right = 0;
            local6.Bottom = 0;
            local6.Left = 0;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)local5).Padding = local6;
            local3.LayoutParam = (global::Tizen.TV.FLUX.Component.LayoutParam)local5;
            ((global::Tizen.NUI.BaseComponents.View)local4).Name = "_componentP_PopupToast_01_AAF97637";
            ((global::Tizen.TV.FLUX.FluxView)local4).UnitSize = (global::Tizen.TV.FLUX.UnitSize)(object)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("39, 11");
            ((global::Tizen.TV.FLUX.FluxView)local4).MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)(object)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
            ((global::Tizen.TV.FLUX.FluxView)local4).MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)(object)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
            local4.MessageText = "Text Text Text Text ";
            global::Tizen.TV.FLUX.Component.LayoutItemParam local7 = new global::Tizen.TV.FLUX.Component.LayoutItemParam();
            local7.WidthResizePolicy = (global::Tizen.TV.FLUX.Component.ResizePolicyTypes)1;
            local7.HeightResizePolicy = (global::Tizen.TV.FLUX.Component.ResizePolicyTypes)1;
            ((global::Tizen.TV.FLUX.Component.ComponentBase)local4).LayoutParam = local7;
            int local8 = 32;
            int local9 = 7;
            string local10 = "CP_Info1100";
            global::System.Collections.Generic.Dictionary<string, object> local11 = new global::System.Collections.Generic.Dictionary<string, object>();
            local11.Add("PointSize", local8);
            local11.Add("UnitSizeHeight", local9);
            local11.Add("ThemeTextColorPreset", local10);
            local4.MessagePropertyMap = local11;
            local3.Add((global::Tizen.NUI.BaseComponents.View)local4);
            local.Add((global::Tizen.NUI.BaseComponents.View)local3);
        }

        private sealed class ___Type___For___RemoveEvent___
        {
            public void Call()
            {
            }
        }
        ___Type___For___RemoveEvent___ ___Info_Of_RemoveEvent___ = null;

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
        /// Detaches XAML events, disposes the XAML elements, then nulls the fields so no reference
        /// to the disposed views remains.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        internal void ExitXaml()
        {
            RemoveEventsInXaml();
            global::Tizen.NUI.EXaml.EXamlExtensions.DisposeXamlElements(this);
            eXamlData = null;
            mPopupToast = null;
            _componentL_FlexH_5860A377 = null;
            _componentP_PopupToast_01_AAF97637 = null;
        }

        private void __InitComponentRuntime()
        {
            eXamlData = global::Tizen.NUI.EXaml.EXamlExtensions.LoadFromEXamlByRelativePath<PopupToast>(this, GetEXamlPath());
            mPopupToast = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.RootLayout>(this, "mPopupToast");
            _componentL_FlexH_5860A377 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "_componentL_FlexH_5860A377");
            _componentP_PopupToast_01_AAF97637 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.PopupToast>(this, "_componentP_PopupToast_01_AAF97637");
        }

    }
}
