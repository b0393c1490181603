/*
 * Builds a popup's view tree in code: a root holding a horizontal flex layout, which holds a
 * bottom popup whose custom content is a frame layout wrapping a vertical list. The constructor
 * calls InitializeComponent to create, name, configure and nest every element and register the
 * list's row template. It then calls SetProperties to adjust the list's inner layout, then the
 * overridable InitializeAppLogic hook, then UpdateLayout. The list's BindingContext is this popup,
 * and each row is produced on demand by LoadDataTemplate as a text tile bound to the row item's
 * properties. Explicit disposal goes through ExitXaml, which tears the tree down and clears the
 * element fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using Tizen.NUI.Binding;
using Tizen.NUI.Binding.Internals;
using Tizen.NUI.Xaml;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Prism.CH_Manager
{
    /// <summary>
    /// The whole element tree is built in InitializeComponent, and the public fields below give
    /// callers and derived classes direct access to the named elements once construction finishes.
    /// </summary>
    [global::Tizen.NUI.Xaml.XamlFilePath("XAML/PopupSearch.xaml")]
    [global::Tizen.NUI.Xaml.XamlCompilation(global::Tizen.NUI.Xaml.XamlCompilationOptions.Compile)]
    public class PopupSearch : RootLayout
    {
        /// <summary>
        /// Holds this same instance, because InitializeComponent registers the root under this name
        /// and assigns it here.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.RootLayout mPopupSearch;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.Layout _componentL_FlexH_D8E256A6;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.PopupBottom _componentP_PopupBasicBottom_01_51BD946F;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.Layout _customL_FlexV_3CF1957E;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.ListV _patternsListP_ListV_01_EF3C411B;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private object eXamlData;
        /// <summary>
        /// Created at the start of InitializeComponent; RemoveEventsInXaml calls it during explicit
        /// disposal.
        /// </summary>
        private ___Type___For___RemoveEvent___ ___Info_Of_RemoveEvent___;

        public PopupSearch(Tizen.NUI.Layer parent, LayoutTypes type, bool enableDefaultBackground) : base(parent, type, enableDefaultBackground)
        {
            // Must run first, since every later step reads the element fields it assigns.
            this.InitializeComponent();
            // Runs after the tree exists so the list's inner RootLayout can be found, and before
            // the hook so overrides see the adjusted list.
            this.SetProperties();
            // This virtual call runs inside the base constructor chain, so a derived override
            // executes before the derived constructor body.
            this.InitializeAppLogic();

            //Update LayoutParam that have been set after the UpdateLayout was triggered(Size, etc.)
            this.UpdateLayout();
        }

        /// <summary>
        /// Empty by default. Derived classes put their logic here, but their own constructor bodies
        /// have not run yet when it is called.
        /// </summary>
        protected virtual void InitializeAppLogic() { }

        /// <summary>
        /// Set properties after component creation complete
        /// </summary>
        private void SetProperties()
        {
            // The "as" cast yields null when the element is missing or is not a Layout, and then
            // the adjustment below is skipped silently.
            Layout rootLayout = ((Tizen.TV.FLUX.Component.Component)_patternsListP_ListV_01_EF3C411B).GetElement("RootLayout") as Layout;
            if (rootLayout != null)
            {
                // These settings override what the list component set up for its inner layout,
                // left-centring its content and rearranging it horizontally.
                rootLayout.LayoutParam.Align = Aligns.LeftCenter;
                rootLayout.LayoutParam.Rearrange = RearrangeRules.Horizontal;
            }
        }

        /// <summary>
        /// Only an explicit dispose releases the element tree; the implicit path goes straight to
        /// the base class.
        /// </summary>
        protected override void Dispose(global::Tizen.NUI.DisposeTypes type)
        {
            // Returning early keeps a second dispose call from running ExitXaml again on fields
            // that are already cleared.
            if (Disposed)
            {
                return;
            }

            if (type == global::Tizen.NUI.DisposeTypes.Explicit)
            {
                //Called by User
                //Release your own managed resources here.
                //You should release all of your own disposable objects here.
                ExitXaml();
            }
            // The base dispose runs last, after this class has released its own elements.
            base.Dispose(type);
        }

        /// <summary>
        /// Creates the elements innermost-first (list, frame layout, popup, flex layout) and
        /// registers each name in one NameScope attached to this, setting StyleId only where it is
        /// still null. It then assigns the fields, stores the row DataTemplate in XamlResources,
        /// and sets sizes, theme chips and layout parameters. The list's BindingContext is this
        /// popup, obtained through a ReferenceExtension to "mPopupSearch", and its ItemsSource
        /// binds by path to a member of this popup. The tree is nested bottom-up only at the end:
        /// the list goes into the frame layout, which becomes the popup's CustomContent, which goes
        /// into the flex layout, which goes into this.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private void InitializeComponent()
        {
            ___Info_Of_RemoveEvent___ = new ___Type___For___RemoveEvent___();
            global::Tizen.NUI.Binding.DataTemplate __dataTemplate_c0 = new global::Tizen.NUI.Binding.DataTemplate();
            global::Tizen.NUI.Binding.ResourceDictionary __resources_c1 = new global::Tizen.NUI.Binding.ResourceDictionary();
            global::Tizen.TV.FLUX.Component.LayoutTypes __type_c2 = global::Tizen.TV.FLUX.Component.LayoutTypes.FlexH;
            global::Tizen.TV.FLUX.Component.LayoutTypes __type_c3 = global::Tizen.TV.FLUX.Component.LayoutTypes.FlexH;
            global::Tizen.TV.FLUX.Component.Padding __padding_c4 = new global::Tizen.TV.FLUX.Component.Padding();
            global::Tizen.TV.FLUX.Component.RootLayoutParam __layoutparam_c5 = new global::Tizen.TV.FLUX.Component.RootLayoutParam(__type_c3);
            string __key_c6 = "P_PopupBasicBottom_01";
            global::Tizen.TV.FLUX.Component.LayoutItemParam __layoutparam_c7 = new global::Tizen.TV.FLUX.Component.LayoutItemParam();
            int __number_c8 = 36;
            global::Tizen.TV.FLUX.Component.KeyValueOfThemeColor __keyvalue_c9 = new global::Tizen.TV.FLUX.Component.KeyValueOfThemeColor();
            global::Tizen.TV.FLUX.Component.ThemeColor __themecolor_ca = new global::Tizen.TV.FLUX.Component.ThemeColor();
            global::System.Collections.Generic.Dictionary<string, object> __dictionary_cb = new global::System.Collections.Generic.Dictionary<string, object>();
            string __key_cc = "Text28";
            global::System.Collections.Generic.Dictionary<string, object> __dictionary_cd = new global::System.Collections.Generic.Dictionary<string, object>();
            global::Tizen.TV.FLUX.Component.KeyValueOfProperty __keyvalue_ce = new global::Tizen.TV.FLUX.Component.KeyValueOfProperty();
            string __key_cf = "Text28";
            global::System.Collections.Generic.Dictionary<string, object> __dictionary_d0 = new global::System.Collections.Generic.Dictionary<string, object>();
            global::Tizen.TV.FLUX.Component.KeyValueOfProperty __keyvalue_d1 = new global::Tizen.TV.FLUX.Component.KeyValueOfProperty();
            global::System.Collections.Generic.List<global::Tizen.TV.FLUX.Component.KeyValueOfProperty> __list_d2 = new global::System.Collections.Generic.List<global::Tizen.TV.FLUX.Component.KeyValueOfProperty>();
            global::Tizen.TV.FLUX.Component.LayoutTypes __type_d3 = global::Tizen.TV.FLUX.Component.LayoutTypes.Frame;
            global::Tizen.TV.FLUX.Component.LayoutTypes __type_d4 = global::Tizen.TV.FLUX.Component.LayoutTypes.Frame;
            global::Tizen.TV.FLUX.Component.Padding __padding_d5 = new global::Tizen.TV.FLUX.Component.Padding();
            global::Tizen.TV.FLUX.Component.RootLayoutParam __layoutparam_d6 = new global::Tizen.TV.FLUX.Component.RootLayoutParam(__type_d4);
            global::Tizen.NUI.Xaml.ReferenceExtension __refExt_d7 = new global::Tizen.NUI.Xaml.ReferenceExtension();
            global::Tizen.NUI.Xaml.BindingExtension __bindExt_d8 = new global::Tizen.NUI.Xaml.BindingExtension();
            string __key_d9 = "P_ListV_01";
            global::Tizen.TV.FLUX.Component.LayoutItemParam __layoutparam_da = new global::Tizen.TV.FLUX.Component.LayoutItemParam();
            int __number_db = 6;
            int __number_dc = 6;
            global::Tizen.TV.FLUX.Component.KeyValueOfThemeColor __keyvalue_dd = new global::Tizen.TV.FLUX.Component.KeyValueOfThemeColor();
            global::Tizen.TV.FLUX.Component.ThemeColor __themecolor_de = new global::Tizen.TV.FLUX.Component.ThemeColor();
            global::System.Collections.Generic.Dictionary<string, object> __dictionary_df = new global::System.Collections.Generic.Dictionary<string, object>();
            int __number_e0 = 6;
            int __number_e1 = 6;
            global::Tizen.TV.FLUX.Component.KeyValueOfThemeColor __keyvalue_e2 = new global::Tizen.TV.FLUX.Component.KeyValueOfThemeColor();
            global::Tizen.TV.FLUX.Component.ThemeColor __themecolor_e3 = new global::Tizen.TV.FLUX.Component.ThemeColor();
            global::System.Collections.Generic.Dictionary<string, object> __dictionary_e4 = new global::System.Collections.Generic.Dictionary<string, object>();
            global::Tizen.NUI.Extents __extents_e5 = new global::Tizen.NUI.Extents();
            global::System.Collections.Generic.Dictionary<string, object> __dictionary_e6 = new global::System.Collections.Generic.Dictionary<string, object>();
            global::Tizen.NUI.Extents __extents_e7 = new global::Tizen.NUI.Extents();
            global::Tizen.TV.FLUX.Component.ListBase.ClippingArea __area_e8 = new global::Tizen.TV.FLUX.Component.ListBase.ClippingArea();
            global::Tizen.TV.FLUX.Component.ListV __listV_e9;
            __listV_e9 = new global::Tizen.TV.FLUX.Component.ListV(__key_d9) { IsCreateByXaml = true };
            global::Tizen.TV.FLUX.Component.Layout __layout_ec;
            __layout_ec = new global::Tizen.TV.FLUX.Component.Layout(__type_d3) { IsCreateByXaml = true };
            global::Tizen.TV.FLUX.Component.PopupBottom __popupBottom_eb;
            __popupBottom_eb = new global::Tizen.TV.FLUX.Component.PopupBottom(__key_c6) { IsCreateByXaml = true };
            global::Tizen.TV.FLUX.Component.Layout __layout_ea;
            __layout_ea = new global::Tizen.TV.FLUX.Component.Layout(__type_c2) { IsCreateByXaml = true };
            global::Tizen.TV.Prism.CH_Manager.PopupSearch __popupSearch_ee;
            __popupSearch_ee = this;
            __popupSearch_ee.IsCreateByXaml = true;
            global::Tizen.NUI.Binding.Internals.NameScope __namespace_ef = new global::Tizen.NUI.Binding.Internals.NameScope();
            global::Tizen.NUI.Binding.Internals.NameScope.SetNameScope(__popupSearch_ee, __namespace_ef);
            ((global::Tizen.NUI.Binding.Internals.INameScope)__namespace_ef).RegisterName("mPopupSearch", __popupSearch_ee);
            if (((global::Tizen.NUI.Binding.Element)__popupSearch_ee).StyleId == null) ((global::Tizen.NUI.Binding.Element)__popupSearch_ee).StyleId = "mPopupSearch";
            ((global::Tizen.NUI.Binding.Internals.INameScope)__namespace_ef).RegisterName("_componentL_FlexH_D8E256A6", __layout_ea);
            if (((global::Tizen.NUI.Binding.Element)__layout_ea).StyleId == null) ((global::Tizen.NUI.Binding.Element)__layout_ea).StyleId = "_componentL_FlexH_D8E256A6";
            ((global::Tizen.NUI.Binding.Internals.INameScope)__namespace_ef).RegisterName("_componentP_PopupBasicBottom_01_51BD946F", __popupBottom_eb);
            if (((global::Tizen.NUI.Binding.Element)__popupBottom_eb).StyleId == null) ((global::Tizen.NUI.Binding.Element)__popupBottom_eb).StyleId = "_componentP_PopupBasicBottom_01_51BD946F";
            ((global::Tizen.NUI.Binding.Internals.INameScope)__namespace_ef).RegisterName("_customL_FlexV_3CF1957E", __layout_ec);
            if (((global::Tizen.NUI.Binding.Element)__layout_ec).StyleId == null) ((global::Tizen.NUI.Binding.Element)__layout_ec).StyleId = "_customL_FlexV_3CF1957E";
            ((global::Tizen.NUI.Binding.Internals.INameScope)__namespace_ef).RegisterName("_patternsListP_ListV_01_EF3C411B", __listV_e9);
            if (((global::Tizen.NUI.Binding.Element)__listV_e9).StyleId == null) ((global::Tizen.NUI.Binding.Element)__listV_e9).StyleId = "_patternsListP_ListV_01_EF3C411B";
            this.mPopupSearch = __popupSearch_ee;
            this._componentL_FlexH_D8E256A6 = __layout_ea;
            this._componentP_PopupBasicBottom_01_51BD946F = __popupBottom_eb;
            this._customL_FlexV_3CF1957E = __layout_ec;
            this._patternsListP_ListV_01_EF3C411B = __listV_e9;
            __popupSearch_ee.XamlResources = __resources_c1;
            global::Tizen.NUI.Binding.DataTemplate __dataTemplate_ef = __dataTemplate_c0;
            _InitializeComponent_anonXamlCDataTemplate_25 __anonTemplate_f2 = new _InitializeComponent_anonXamlCDataTemplate_25() { parentValues = new object[]{__dataTemplate_c0, __resources_c1, __popupSearch_ee}, root = __popupSearch_ee};
            ((global::Tizen.NUI.Binding.IDataTemplate)__dataTemplate_ef).LoadTemplate = __anonTemplate_f2.LoadDataTemplate;
            __resources_c1.Add("DataTemplate_componentC_TextTileSingleLine_03_0082B867", __dataTemplate_c0);
            __popupSearch_ee.Name = "PopupSearch";
            __popupSearch_ee.XamlResources = __resources_c1;
            ((global::Tizen.NUI.BaseComponents.View)__layout_ea).Name = "_componentL_FlexH_D8E256A6";
            ((global::Tizen.TV.FLUX.FluxView)__layout_ea).UnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("240, 135");
            ((global::Tizen.TV.FLUX.FluxView)__layout_ea).MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, 0");
            ((global::Tizen.TV.FLUX.FluxView)__layout_ea).MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, 0");
            __layout_ea.ThemeBackgroundColorChip = "CC_Dim50";
            ((global::Tizen.TV.FLUX.Component.LayoutParam)__layoutparam_c5).Align = global::Tizen.TV.FLUX.Component.Aligns.Center;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)__layoutparam_c5).ItemGap = 0;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)__layoutparam_c5).WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)__layoutparam_c5).HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)__layoutparam_c5).ExpandWidthToUIArea = true;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)__layoutparam_c5).MarginAreaPolicy = global::Tizen.TV.FLUX.Component.MarginAreaPolicy.None;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)__layoutparam_c5).Rearrange = global::Tizen.TV.FLUX.Component.RearrangeRules.Horizontal;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)__layoutparam_c5).Omission = global::Tizen.TV.FLUX.Component.OmissionRules.None;
            __padding_c4.Top = 0;
            __padding_c4.Right = 0;
            __padding_c4.Bottom = 0;
            __padding_c4.Left = 0;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)__layoutparam_c5).Padding = __padding_c4;
            __layout_ea.LayoutParam = (global::Tizen.TV.FLUX.Component.LayoutParam)__layoutparam_c5;
            ((global::Tizen.NUI.BaseComponents.View)__popupBottom_eb).Name = "_componentP_PopupBasicBottom_01_51BD946F";
            ((global::Tizen.TV.FLUX.FluxView)__popupBottom_eb).UnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("121, 95");
            ((global::Tizen.TV.FLUX.FluxView)__popupBottom_eb).MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
            ((global::Tizen.TV.FLUX.FluxView)__popupBottom_eb).MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
            ((global::Tizen.TV.FLUX.Component.PopupBase)__popupBottom_eb).TitleText = "Text36";
            ((global::Tizen.TV.FLUX.Component.PopupBase)__popupBottom_eb).TitleOverflowOption = 1;
            ((global::Tizen.TV.FLUX.Component.PopupBase)__popupBottom_eb).ButtonCount = 2;
            ((global::Tizen.TV.FLUX.Component.PopupBase)__popupBottom_eb).CustomHeight = 58;
            ((global::Tizen.TV.FLUX.Component.PopupBase)__popupBottom_eb).ThemeCustomAreaColorChip = "CC_BG9100";
            __layoutparam_c7.WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
            __layoutparam_c7.HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
            __layoutparam_c7.Weight = 0;
            ((global::Tizen.TV.FLUX.Component.ComponentBase)__popupBottom_eb).LayoutParam = __layoutparam_c7;
            __dictionary_cb.Add("PointSize", __number_c8);
            __keyvalue_c9.PropertyName = "TextColor";
            __keyvalue_c9.ColorType = global::Tizen.TV.FLUX.Component.ThemeColorType.Chip;
            __keyvalue_c9.ColorValue = "CP_Info1100";
            __themecolor_ca.Add(__keyvalue_c9);
            __dictionary_cb.Add("ThemeColor", __themecolor_ca);
            ((global::Tizen.TV.FLUX.Component.PopupBase)__popupBottom_eb).TitlePropertyMap = __dictionary_cb;
            __keyvalue_ce.Index = 0;
            __dictionary_cd.Add("Text", __key_cc);
            __keyvalue_ce.PropertyMap = __dictionary_cd;
            __list_d2.Add(__keyvalue_ce);
            __keyvalue_d1.Index = 1;
            __dictionary_d0.Add("Text", __key_cf);
            __keyvalue_d1.PropertyMap = __dictionary_d0;
            __list_d2.Add(__keyvalue_d1);
            ((global::Tizen.TV.FLUX.Component.PopupBase)__popupBottom_eb).ButtonPropertyMaps = __list_d2;
            ((global::Tizen.NUI.BaseComponents.View)__layout_ec).Name = "_customL_FlexV_3CF1957E";
            ((global::Tizen.TV.FLUX.FluxView)__layout_ec).UnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("109, 58");
            ((global::Tizen.TV.FLUX.FluxView)__layout_ec).MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, -99999");
            ((global::Tizen.TV.FLUX.FluxView)__layout_ec).MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, -99999");
            ((global::Tizen.TV.FLUX.Component.LayoutParam)__layoutparam_d6).Align = global::Tizen.TV.FLUX.Component.Aligns.TopLeft;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)__layoutparam_d6).ItemGap = 0;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)__layoutparam_d6).WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)__layoutparam_d6).HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)__layoutparam_d6).Weight = 1;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)__layoutparam_d6).ExpandWidthToUIArea = false;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)__layoutparam_d6).MarginAreaPolicy = global::Tizen.TV.FLUX.Component.MarginAreaPolicy.None;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)__layoutparam_d6).Rearrange = global::Tizen.TV.FLUX.Component.RearrangeRules.Horizontal;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)__layoutparam_d6).Omission = global::Tizen.TV.FLUX.Component.OmissionRules.None;
            __padding_d5.Top = 0;
            __padding_d5.Right = 0;
            __padding_d5.Bottom = 0;
            __padding_d5.Left = 0;
            ((global::Tizen.TV.FLUX.Component.LayoutParam)__layoutparam_d6).Padding = __padding_d5;
            __layout_ec.LayoutParam = (global::Tizen.TV.FLUX.Component.LayoutParam)__layoutparam_d6;
            ((global::Tizen.NUI.BaseComponents.View)__listV_e9).Name = "_patternsListP_ListV_01_EF3C411B";
            ((global::Tizen.TV.FLUX.FluxView)__listV_e9).UnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("109, 58");
            ((global::Tizen.TV.FLUX.FluxView)__listV_e9).MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
            ((global::Tizen.TV.FLUX.FluxView)__listV_e9).MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
            ((global::Tizen.TV.FLUX.Component.ListBase)__listV_e9).ScrollShadowEnabled = true;
            ((global::Tizen.TV.FLUX.Component.ListBase)__listV_e9).ItemDividerEnabled = true;
            __listV_e9.EditModeFocusedItemGap = 10;
            ((global::Tizen.TV.FLUX.Component.ListBase)__listV_e9).ScrollbarGap = 2;
            ((global::Tizen.TV.FLUX.Component.ListBase)__listV_e9).GroupGap = 0;
            ((global::Tizen.TV.FLUX.Component.ListBase)__listV_e9).RowGap = 0;
            ((global::Tizen.TV.FLUX.Component.ListBase)__listV_e9).BounceBackWithFocusMovementEnabled = true;
            __refExt_d7.Name = "mPopupSearch";
            global::Tizen.NUI.Xaml.ReferenceExtension __getobj_ef = __refExt_d7;
            global::Tizen.NUI.Xaml.XamlServiceProvider __provider_f0 = new global::Tizen.NUI.Xaml.XamlServiceProvider();
            global::Tizen.NUI.Xaml.SimpleValueTargetProvider __target_f4 = new global::Tizen.NUI.Xaml.SimpleValueTargetProvider(new object[]{__listV_e9, __layout_ec, __popupBottom_eb, __layout_ea, __popupSearch_ee}, BindableObject.BindingContextProperty);
            __provider_f0.Add(typeof(global::Tizen.NUI.Xaml.IProvideValueTarget), __target_f4);
            __provider_f0.Add(typeof(global::Tizen.NUI.Xaml.IReferenceProvider), __target_f4);
            __provider_f0.Add(typeof(global::Tizen.NUI.Xaml.IXamlTypeResolver), new global::Tizen.NUI.Xaml.XamlTypeResolver(new global::Tizen.NUI.Xaml.XmlNamespaceResolver() { {
                        "",
                        "http://tizen.org/Tizen.NUI/2018/XAML"
                    }, {
                        "nui",
                        "clr-namespace:Tizen.NUI;assembly=Tizen.NUI"
                    }, {
                        "b",
                        "clr-namespace:Tizen.NUI.BaseComponents;assembly=Tizen.NUI"
                    }, {
                        "bd",
                        "clr-namespace:Tizen.NUI.Binding;assembly=Tizen.NUI"
                    }, {
                        "fl",
                        "clr-namespace:Tizen.TV.FLUX;assembly=Tizen.TV.FLUX"
                    }, {
                        "flc",
                        "clr-namespace:Tizen.TV.FLUX.Component;assembly=Tizen.TV.FLUX.Component"
                    }, {
                        "uic",
                        "clr-namespace:Tizen.TV.UIFW.UIConfig;assembly=Tizen.TV.UIFW.UIConfig"
                    }, {
                        "l",
                        "clr-namespace:Tizen.TV.Prism.CH_Manager"
                    }, {
                        "scg",
                        "clr-namespace:System.Collections.Generic;assembly=mscorlib"
                    }, {
                        "x",
                        "http://schemas.microsoft.com/winfx/2009/xaml"
                    }
                }, typeof(global::Tizen.TV.Prism.CH_Manager.PopupSearch).GetTypeInfo().Assembly));
            __provider_f0.Add(typeof(global::Tizen.NUI.Xaml.IXmlLineInfoProvider), new global::Tizen.NUI.Xaml.XmlLineInfoProvider(new global::Tizen.NUI.Xaml.XmlLineInfo(122, 333)));
            object __assign_f1 = ((global::Tizen.NUI.Xaml.IMarkupExtension)__getobj_ef).ProvideValue(__provider_f0);
            ((BindableObject)__listV_e9).BindingContext = __assign_f1;
            __bindExt_d8.Path = "_componentC_TextTileSingleLine_03_0082B867";
            global::Tizen.NUI.Binding.BindingBase __binding_f3 = ((global::Tizen.NUI.Xaml.IMarkupExtension<global::Tizen.NUI.Binding.BindingBase>)__bindExt_d8).ProvideValue(null);
            ((BindableObject)__listV_e9).SetBinding(global::Tizen.TV.FLUX.Component.ListBase.ItemsSourceProperty, __binding_f3);
            __layoutparam_da.WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
            __layoutparam_da.HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
            __layoutparam_da.ExpandWidthToUIArea = false;
            ((global::Tizen.TV.FLUX.Component.ComponentBase)__listV_e9).LayoutParam = __layoutparam_da;
            __dictionary_df.Add("UnitSizeWidth", __number_db);
            __dictionary_df.Add("UnitSizeHeight", __number_dc);
            __keyvalue_dd.PropertyName = "OverlayColor";
            __keyvalue_dd.ColorType = global::Tizen.TV.FLUX.Component.ThemeColorType.Chip;
            __keyvalue_dd.ColorValue = "CC_Basic1100";
            __themecolor_de.Add(__keyvalue_dd);
            __dictionary_df.Add("ThemeColor", __themecolor_de);
            __listV_e9.UpEditArrowPropertyMap = __dictionary_df;
            __dictionary_e4.Add("UnitSizeWidth", __number_e0);
            __dictionary_e4.Add("UnitSizeHeight", __number_e1);
            __keyvalue_e2.PropertyName = "OverlayColor";
            __keyvalue_e2.ColorType = global::Tizen.TV.FLUX.Component.ThemeColorType.Chip;
            __keyvalue_e2.ColorValue = "CC_Basic1100";
            __themecolor_e3.Add(__keyvalue_e2);
            __dictionary_e4.Add("ThemeColor", __themecolor_e3);
            __listV_e9.DownEditArrowPropertyMap = __dictionary_e4;
            __extents_e5.Start = (ushort)0;
            __extents_e5.End = (ushort)0;
            __dictionary_e6.Add("UnitPadding", __extents_e5);
            ((global::Tizen.TV.FLUX.Component.ListBase)__listV_e9).GroupDividerPropertyMap = __dictionary_e6;
            __extents_e7.Top = (ushort)3;
            __extents_e7.End = (ushort)0;
            __extents_e7.Bottom = (ushort)0;
            __extents_e7.Start = (ushort)4;
            ((global::Tizen.TV.FLUX.Component.ListBase)__listV_e9).Padding = __extents_e7;
            __area_e8.ExpandingType = "Fixed";
            __area_e8.ClippingUnitArea = new global::Tizen.NUI.Extents((ushort)8, (ushort)8, (ushort)0, (ushort)0);
            ((global::Tizen.TV.FLUX.Component.ListBase)__listV_e9).ExpandingClippingArea = __area_e8;
            __layout_ec.Add(__listV_e9);
            __popupBottom_eb.CustomContent = __layout_ec;
            __layout_ea.Add(__popupBottom_eb);
            __popupSearch_ee.Add(__layout_ea);
        }

        /// <summary>
        /// Supplies the relative path that __InitComponentRuntime passes to
        /// LoadFromEXamlByRelativePath.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private string GetEXamlPath()
        {
            return null;
        }

        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private void RemoveEventsInXaml()
        {
            // The null-conditional call skips the call when the holder has not been created.
            ___Info_Of_RemoveEvent___?.Call();
        }

        /// <summary>
        /// Called from Dispose only for explicit disposal.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        internal void ExitXaml()
        {
            // Event handlers are detached before the elements are disposed, so no handler runs
            // against a disposed view.
            this.RemoveEventsInXaml();
            // Disposes the element tree hanging off this popup.
            global::Tizen.NUI.EXaml.EXamlExtensions.DisposeXamlElements(this);
            this.eXamlData = null;
            // Clearing the fields stops callers from reaching views that were just disposed; each
            // field is null after this.
            this.mPopupSearch = null;
            this._componentL_FlexH_D8E256A6 = null;
            this._componentP_PopupBasicBottom_01_51BD946F = null;
            this._customL_FlexV_3CF1957E = null;
            this._patternsListP_ListV_01_EF3C411B = null;
        }

        /// <summary>
        /// Looks up each field by the same name that InitializeComponent registers, so the two
        /// lists of names must stay identical.
        /// </summary>
        private void __InitComponentRuntime()
        {
            this.eXamlData = global::Tizen.NUI.EXaml.EXamlExtensions.LoadFromEXamlByRelativePath<PopupSearch>(this, this.GetEXamlPath());
            this.mPopupSearch = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.RootLayout>(this, "mPopupSearch");
            this._componentL_FlexH_D8E256A6 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "_componentL_FlexH_D8E256A6");
            this._componentP_PopupBasicBottom_01_51BD946F = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.PopupBottom>(this, "_componentP_PopupBasicBottom_01_51BD946F");
            this._customL_FlexV_3CF1957E = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "_customL_FlexV_3CF1957E");
            this._patternsListP_ListV_01_EF3C411B = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ListV>(this, "_patternsListP_ListV_01_EF3C411B");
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

        /// <summary>
        /// Holds what a row template needs at load time; InitializeComponent creates it and hooks
        /// its LoadDataTemplate into the DataTemplate.
        /// </summary>
        private sealed class _InitializeComponent_anonXamlCDataTemplate_25
        {
            /// <summary>
            /// Holds the row DataTemplate, the resource dictionary and the popup, in that order.
            /// </summary>
            internal object[] parentValues;
            internal PopupSearch root;

            public _InitializeComponent_anonXamlCDataTemplate_25()
            {
            }

            /// <summary>
            /// Each call builds and returns a new, independent text tile, so every row gets its own
            /// view and its own bindings.
            /// </summary>
            internal object LoadDataTemplate()
            {
                global::Tizen.NUI.Xaml.BindingExtension __bindExt_f4 = new global::Tizen.NUI.Xaml.BindingExtension();
                global::Tizen.NUI.Xaml.BindingExtension __bindExt_f5 = new global::Tizen.NUI.Xaml.BindingExtension();
                global::Tizen.NUI.Xaml.BindingExtension __bindExt_f6 = new global::Tizen.NUI.Xaml.BindingExtension();
                global::Tizen.NUI.Xaml.BindingExtension __bindExt_f7 = new global::Tizen.NUI.Xaml.BindingExtension();
                global::Tizen.NUI.Xaml.BindingExtension __bindExt_f8 = new global::Tizen.NUI.Xaml.BindingExtension();
                bool __list_f9 = true;
                string __key_fa = "C_TextTileSingleLine_03";
                global::Tizen.TV.FLUX.Component.LayoutItemParam __layoutparam_fb = new global::Tizen.TV.FLUX.Component.LayoutItemParam();
                global::Tizen.TV.FLUX.Component.KeyValueOfThemeColor __keyvalue_fc = new global::Tizen.TV.FLUX.Component.KeyValueOfThemeColor();
                global::Tizen.TV.FLUX.Component.Padding __padding_fd = new global::Tizen.TV.FLUX.Component.Padding();
                int __number_fe = 28;
                string __key_ff = "CP_Info1100";
                int __scale_100 = 0;
                int __offset_101 = 0;
                global::Tizen.TV.FLUX.UnitSize __unitsize_102 = new global::Tizen.TV.FLUX.UnitSize(__scale_100, __offset_101);
                int __scale_103 = 0;
                int __offset_104 = 0;
                global::Tizen.TV.FLUX.UnitSize __unitsize_105 = new global::Tizen.TV.FLUX.UnitSize(__scale_103, __offset_104);
                global::System.Collections.Generic.Dictionary<string, object> __dictionary_106 = new global::System.Collections.Generic.Dictionary<string, object>();
                int __number_107 = 28;
                string __key_108 = "CP_Info180";
                int __scale_109 = 0;
                int __offset_10a = 0;
                global::Tizen.TV.FLUX.UnitSize __unitsize_10b = new global::Tizen.TV.FLUX.UnitSize(__scale_109, __offset_10a);
                int __scale_10c = 0;
                int __offset_10d = 0;
                global::Tizen.TV.FLUX.UnitSize __unitsize_10e = new global::Tizen.TV.FLUX.UnitSize(__scale_10c, __offset_10d);
                global::System.Collections.Generic.Dictionary<string, object> __dictionary_10f = new global::System.Collections.Generic.Dictionary<string, object>();
                global::Tizen.TV.FLUX.Component.TextTileSingleLine __textTileSingleLine_110;
                // Created before any property is set, so every assignment below applies to this
                // new instance.
                __textTileSingleLine_110 = new global::Tizen.TV.FLUX.Component.TextTileSingleLine(__list_f9, __key_fa, true) { IsCreateByXaml = true };
                global::Tizen.NUI.Binding.Internals.NameScope __namespace_111 = new global::Tizen.NUI.Binding.Internals.NameScope();
                // Each tile gets its own scope, so registering the same name for every row never
                // collides inside a single scope.
                global::Tizen.NUI.Binding.Internals.NameScope.SetNameScope(__textTileSingleLine_110, __namespace_111);
                ((global::Tizen.NUI.Binding.Internals.INameScope)__namespace_111).RegisterName("_componentC_TextTileSingleLine_03_0082B867", __textTileSingleLine_110);
                if (((global::Tizen.NUI.Binding.Element)__textTileSingleLine_110).StyleId == null) ((global::Tizen.NUI.Binding.Element)__textTileSingleLine_110).StyleId = "_componentC_TextTileSingleLine_03_0082B867";
                ((global::Tizen.NUI.BaseComponents.View)__textTileSingleLine_110).Name = "_componentC_TextTileSingleLine_03_0082B867";
                ((global::Tizen.TV.FLUX.FluxView)__textTileSingleLine_110).UnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("100, 10");
                ((global::Tizen.TV.FLUX.FluxView)__textTileSingleLine_110).MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
                ((global::Tizen.TV.FLUX.FluxView)__textTileSingleLine_110).MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
                ((global::Tizen.TV.FLUX.Component.TextTileBase)__textTileSingleLine_110).InfoAreaAlignment = global::Tizen.TV.FLUX.Component.Aligns.Center;
                ((global::Tizen.TV.FLUX.Component.TextTileBase)__textTileSingleLine_110).InfoAreaItemGap = 1;
                ((global::Tizen.TV.FLUX.Component.TextTileBase)__textTileSingleLine_110).MainTextWeight = 1;
                // The bindings have no explicit source and resolve against the tile's
                // BindingContext, so that object needs Text1, Text2, IsDisabled, IsSelected and
                // IsChecked members for them to show anything.
                __bindExt_f4.Path = "Text1";
                global::Tizen.NUI.Binding.BindingBase __binding_112 = ((global::Tizen.NUI.Xaml.IMarkupExtension<global::Tizen.NUI.Binding.BindingBase>)__bindExt_f4).ProvideValue(null);
                ((BindableObject)__textTileSingleLine_110).SetBinding(global::Tizen.TV.FLUX.Component.TextTileSingleLine.MainTextProperty, __binding_112);
                ((global::Tizen.TV.FLUX.Component.TextTileBase)__textTileSingleLine_110).MainTextUnitSizeHeight = 6;
                // Main text and sub text both get weight 1 and a unit height of 6.
                __textTileSingleLine_110.SubText1Weight = 1;
                __bindExt_f5.Path = "Text2";
                global::Tizen.NUI.Binding.BindingBase __binding_113 = ((global::Tizen.NUI.Xaml.IMarkupExtension<global::Tizen.NUI.Binding.BindingBase>)__bindExt_f5).ProvideValue(null);
                ((BindableObject)__textTileSingleLine_110).SetBinding(global::Tizen.TV.FLUX.Component.TextTileSingleLine.SubText1Property, __binding_113);
                ((global::Tizen.TV.FLUX.Component.TextTileBase)__textTileSingleLine_110).SubTextUnitSizeHeight = 6;
                ((global::Tizen.TV.FLUX.Component.TextTileBase)__textTileSingleLine_110).ImageBoxVisibility = false;
                // These three bindings drive the tile's disabled, selected and checked states from
                // the bound object.
                __bindExt_f6.Path = "IsDisabled";
                global::Tizen.NUI.Binding.BindingBase __binding_114 = ((global::Tizen.NUI.Xaml.IMarkupExtension<global::Tizen.NUI.Binding.BindingBase>)__bindExt_f6).ProvideValue(null);
                ((BindableObject)__textTileSingleLine_110).SetBinding(global::Tizen.TV.FLUX.Component.Component.DisabledProperty, __binding_114);
                __bindExt_f7.Path = "IsSelected";
                global::Tizen.NUI.Binding.BindingBase __binding_115 = ((global::Tizen.NUI.Xaml.IMarkupExtension<global::Tizen.NUI.Binding.BindingBase>)__bindExt_f7).ProvideValue(null);
                ((BindableObject)__textTileSingleLine_110).SetBinding(global::Tizen.TV.FLUX.Component.Component.SelectedProperty, __binding_115);
                __bindExt_f8.Path = "IsChecked";
                global::Tizen.NUI.Binding.BindingBase __binding_116 = ((global::Tizen.NUI.Xaml.IMarkupExtension<global::Tizen.NUI.Binding.BindingBase>)__bindExt_f8).ProvideValue(null);
                ((BindableObject)__textTileSingleLine_110).SetBinding(global::Tizen.TV.FLUX.Component.Component.CheckedProperty, __binding_116);
                // Both dimensions are fixed, so the tile keeps the 100 by 10 unit size set above.
                __layoutparam_fb.WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
                __layoutparam_fb.HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
                ((global::Tizen.TV.FLUX.Component.ComponentBase)__textTileSingleLine_110).LayoutParam = __layoutparam_fb;
                // The entry is added to the ThemeColor collection the tile already holds, read
                // through GetValue, so theme entries already present are kept rather than
                // replaced.
                __keyvalue_fc.PropertyName = "PlaneColorInternal";
                __keyvalue_fc.ColorType = global::Tizen.TV.FLUX.Component.ThemeColorType.Chip;
                __keyvalue_fc.ColorValue = "CP_Plane200";
                ((global::Tizen.TV.FLUX.Component.ThemeColor)__textTileSingleLine_110.GetValue(global::Tizen.TV.FLUX.Component.Component.ThemeColorProperty)).Add(__keyvalue_fc);
                // The padding is 1 on top and bottom and 3 on left and right, around the info
                // area.
                __padding_fd.Top = 1;
                __padding_fd.Right = 3;
                __padding_fd.Bottom = 1;
                __padding_fd.Left = 3;
                ((global::Tizen.TV.FLUX.Component.TextTileBase)__textTileSingleLine_110).InfoAreaPadding = __padding_fd;
                // The main text gets point size 28 and a text colour preset, and its minimum and
                // maximum unit sizes are built from zero scale and zero offset.
                __dictionary_106.Add("PointSize", __number_fe);
                __dictionary_106.Add("ThemeTextColorPreset", __key_ff);
                __dictionary_106.Add("MinimumUnitSize", __unitsize_102);
                __dictionary_106.Add("MaximumUnitSize", __unitsize_105);
                ((global::Tizen.TV.FLUX.Component.TextTileBase)__textTileSingleLine_110).MainTextPropertyMap = __dictionary_106;
                // The sub text uses the same point size and size limits as the main text but a
                // different colour preset.
                __dictionary_10f.Add("PointSize", __number_107);
                __dictionary_10f.Add("ThemeTextColorPreset", __key_108);
                __dictionary_10f.Add("MinimumUnitSize", __unitsize_10b);
                __dictionary_10f.Add("MaximumUnitSize", __unitsize_10e);
                __textTileSingleLine_110.SubText1PropertyMap = __dictionary_10f;
                // The caller receives the fully configured tile and attaches it as a row.
                return __textTileSingleLine_110;
            }
        }
    }
}
