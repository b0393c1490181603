/*
 * Builds a fixed view tree in code: this linear Layout holds an inner Layout with a theme
 * background chip, which holds a centered multi-line TextBox with sample text. The constructor
 * builds the tree, runs the empty SetProperties and the virtual InitializeAppLogic hook, and lays
 * out last. The three named elements are registered in a NameScope and kept in public fields;
 * explicit disposal runs ExitXaml, which tears the tree down and clears those fields.
 */
using Tizen.NUI;
using Tizen.TV.FLUX.Component;
using Tizen.NUI.Xaml;
using System.ComponentModel;

namespace Tizen.TV.Prism.CH_Manager
{
    [XamlFilePath("XAML/Text_Guide_L_FlexV_B1CA3F69.xaml")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class Text_Guide_L_FlexV_B1CA3F69 : Layout
    {
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Tizen.TV.FLUX.Component.Layout mText_Guide_L_FlexV_B1CA3F69;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Tizen.TV.FLUX.Component.Layout _text_Guide1L_FlexV_174D92F9;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Tizen.TV.FLUX.Component.TextBox _componentC_TextBoxMultiLine_01_1BFD3849;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private object eXamlData;

        /// <summary>
        /// Order matters: the fields must be filled before the hook can use them, and UpdateLayout
        /// runs last so it sees every property set before it.
        /// </summary>
        public Text_Guide_L_FlexV_B1CA3F69() : base(LayoutTypes.Linear)
        {
            InitializeComponent();
            SetProperties();
            InitializeAppLogic();
            this.UpdateLayout();
        }

        protected virtual void InitializeAppLogic()
        {
        }

        private void SetProperties()
        {
        }

        protected override void Dispose(DisposeTypes type)
        {
            // The Disposed check makes repeat calls no-ops; XAML teardown happens only on explicit
            // disposal, before the base class disposes the view.
            if (Disposed) return;
            if (type == DisposeTypes.Explicit)
            {
                ExitXaml();
            }
            base.Dispose(type);
        }

        /// <summary>
        /// Creates all views first, registers their names (setting StyleId only if unset), sets
        /// sizes and layout parameters, then attaches the text box to the inner layout and that
        /// layout to this.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        void InitializeComponent()
        {
            ___Info_Of_RemoveEvent___ = new ___Type___For___RemoveEvent___();
            global::Tizen.TV.FLUX.Component.TextBox local6 = new global::Tizen.TV.FLUX.Component.TextBox("C_TextBoxMultiLine_01");
            local6.IsCreateByXaml = true;
            global::Tizen.TV.FLUX.Component.Layout local5 = new global::Tizen.TV.FLUX.Component.Layout((global::Tizen.TV.FLUX.Component.LayoutTypes)0);
            local5.IsCreateByXaml = true;
            Text_Guide_L_FlexV_B1CA3F69 local = this;
            local.IsCreateByXaml = true;
            global::Tizen.NUI.Binding.Internals.NameScope nameScope = new global::Tizen.NUI.Binding.Internals.NameScope();
            global::Tizen.NUI.Binding.Internals.NameScope.SetNameScope(local, nameScope);
            ((global::Tizen.NUI.Binding.Internals.INameScope)nameScope).RegisterName("mText_Guide_L_FlexV_B1CA3F69", local);
            if (local.StyleId == null) local.StyleId = "mText_Guide_L_FlexV_B1CA3F69";
            ((global::Tizen.NUI.Binding.Internals.INameScope)nameScope).RegisterName("_text_Guide1L_FlexV_174D92F9", local5);
            if (local5.StyleId == null) local5.StyleId = "_text_Guide1L_FlexV_174D92F9";
            ((global::Tizen.NUI.Binding.Internals.INameScope)nameScope).RegisterName("_componentC_TextBoxMultiLine_01_1BFD3849", local6);
            if (local6.StyleId == null) local6.StyleId = "_componentC_TextBoxMultiLine_01_1BFD3849";
            mText_Guide_L_FlexV_B1CA3F69 = local;
            _text_Guide1L_FlexV_174D92F9 = local5;
            _componentC_TextBoxMultiLine_01_1BFD3849 = local6;
            local.Name = "Text_Guide_L_FlexV_B1CA3F69";
            local.UnitSize = (global::Tizen.TV.FLUX.UnitSize)(object)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("131, 91");
            local.MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)(object)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("131, -99999");
            local.MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)(object)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("131, -99999");
            global::Tizen.TV.FLUX.Component.RootLayoutParam local3 = new global::Tizen.TV.FLUX.Component.RootLayoutParam((global::Tizen.TV.FLUX.Component.LayoutTypes)0);
            ((global::Tizen.TV.FLUX.Component.LayoutParam)local3).Align = (global::Tizen.TV.FLUX.Component.Aligns)5;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)local3).ItemGap = 0;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)local3).WidthResizePolicy = (global::Tizen.TV.FLUX.Component.ResizePolicyTypes)2;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)local3).HeightResizePolicy = (global::Tizen.TV.FLUX.Component.ResizePolicyTypes)1;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)local3).ExpandWidthToUIArea = false;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)local3).MarginAreaPolicy = (global::Tizen.TV.FLUX.Component.MarginAreaPolicy)0;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)local3).Rearrange = (global::Tizen.TV.FLUX.Component.RearrangeRules)1;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)local3).Omission = (global::Tizen.TV.FLUX.Component.OmissionRules)0;
            global::Tizen.TV.FLUX.Component.Padding local4 = new global::Tizen.TV.FLUX.Component.Padding();
            local4.Top = 0;
            local4.Right = 0;
            local4.Bottom = 0;
            local4.Left = 0;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)local3).Padding = local4;
            local.LayoutParam = (global::Tizen.TV.FLUX.Component.LayoutParam)local3;
            ((global::Tizen.NUI.BaseComponents.View)local5).Name = "_text_Guide1L_FlexV_174D92F9";
            ((global::Tizen.TV.FLUX.FluxView)local5).UnitSize = (global::Tizen.TV.FLUX.UnitSize)(object)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("131, 59");
            ((global::Tizen.TV.FLUX.FluxView)local5).MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)(object)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("69, -99999");
            ((global::Tizen.TV.FLUX.FluxView)local5).MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)(object)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("131, -99999");
            local5.ThemeBackgroundColorChip = "CC_BG200";
            global::Tizen.TV.FLUX.Component.RootLayoutParam local7 = new global::Tizen.TV.FLUX.Component.RootLayoutParam((global::Tizen.TV.FLUX.Component.LayoutTypes)0);
            ((global::Tizen.TV.FLUX.Component.LayoutParam)local7).Align = (global::Tizen.TV.FLUX.Component.Aligns)5;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)local7).ItemGap = 0;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)local7).WidthResizePolicy = (global::Tizen.TV.FLUX.Component.ResizePolicyTypes)2;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)local7).HeightResizePolicy = (global::Tizen.TV.FLUX.Component.ResizePolicyTypes)1;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)local7).Weight = 1;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)local7).ExpandWidthToUIArea = false;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)local7).MarginAreaPolicy = (global::Tizen.TV.FLUX.Component.MarginAreaPolicy)0;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)local7).Rearrange = (global::Tizen.TV.FLUX.Component.RearrangeRules)1;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)local7).Omission = (global::Tizen.TV.FLUX.Component.OmissionRules)0;
            global::Tizen.TV.FLUX.Component.Padding local8 = new global::Tizen.TV.FLUX.Component.Padding();
            local8.Top = 3;
            local8.Right = 0;
            local8.Bottom = 0;
            local8.Left = 0;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)local7).Padding = local8;
            local5.LayoutParam = (global::Tizen.TV.FLUX.Component.LayoutParam)local7;
            ((global::Tizen.NUI.BaseComponents.View)local6).Name = "_componentC_TextBoxMultiLine_01_1BFD3849";
            ((global::Tizen.TV.FLUX.FluxView)local6).UnitSize = (global::Tizen.TV.FLUX.UnitSize)(object)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("100, 24");
            ((global::Tizen.TV.FLUX.FluxView)local6).MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)(object)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
            ((global::Tizen.TV.FLUX.FluxView)local6).MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)(object)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 43");
            local6.PointSize = 28;
            local6.ThemeTextColorChip = "CC_Basic180";
            local6.TextWeight = "QuavilorOneUI_400";
            local6.HorizontalAlign = global::Tizen.NUI.HorizontalAlignment.Center;
            local6.VerticalAlign = global::Tizen.NUI.VerticalAlignment.Center;
            local6.OverflowOption = 3;
            local6.Text = "Text32 Text32 Text32 Text32\nText32 Text32 Text32 Text32\nText32 Text32 Text32 Text32\nText32 Text32 Text32 Text32";
            global::Tizen.TV.FLUX.Component.LayoutItemParam local9 = new global::Tizen.TV.FLUX.Component.LayoutItemParam();
            local9.WidthResizePolicy = (global::Tizen.TV.FLUX.Component.ResizePolicyTypes)2;
            local9.HeightResizePolicy = (global::Tizen.TV.FLUX.Component.ResizePolicyTypes)2;
            local9.Weight = 1;
            local9.Omission = (global::Tizen.TV.FLUX.Component.OmissionRules)0;
            ((global::Tizen.TV.FLUX.Component.ComponentBase)local6).LayoutParam = local9;
            global::Tizen.NUI.Extents local10 = new global::Tizen.NUI.Extents();
            local10.Start = (ushort)0;
            local10.End = (ushort)0;
            local10.Top = (ushort)0;
            local10.Bottom = (ushort)0;
            local6.UnitPadding = local10;
            local5.Add((global::Tizen.NUI.BaseComponents.View)local6);
            local.Add((global::Tizen.NUI.BaseComponents.View)local5);
        }

        /// <summary>
        /// Call has no body, so RemoveEventsInXaml detaches no handlers here.
        /// </summary>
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

        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        internal void ExitXaml()
        {
            RemoveEventsInXaml();
            global::Tizen.NUI.EXaml.EXamlExtensions.DisposeXamlElements(this);
            eXamlData = null;
            mText_Guide_L_FlexV_B1CA3F69 = null;
            _text_Guide1L_FlexV_174D92F9 = null;
            _componentC_TextBoxMultiLine_01_1BFD3849 = null;
        }

        /// <summary>
        /// Loads the tree from EXaml at GetEXamlPath instead of building it, then refills the
        /// fields by name lookup, so these strings must match the registered names.
        /// </summary>
        private void __InitComponentRuntime()
        {
            eXamlData = global::Tizen.NUI.EXaml.EXamlExtensions.LoadFromEXamlByRelativePath<Text_Guide_L_FlexV_B1CA3F69>(this, GetEXamlPath());
            mText_Guide_L_FlexV_B1CA3F69 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "mText_Guide_L_FlexV_B1CA3F69");
            _text_Guide1L_FlexV_174D92F9 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "_text_Guide1L_FlexV_174D92F9");
            _componentC_TextBoxMultiLine_01_1BFD3849 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.TextBox>(this, "_componentC_TextBoxMultiLine_01_1BFD3849");
        }

    }
}
