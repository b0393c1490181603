/*
 * Builds a screen's view tree by loading it from EXaml data, keeps references to its named parts,
 * and tears them down again. __InitComponentRuntime loads the markup, then looks up each named
 * element by its string name and stores it in a field of matching type. ExitXaml reverses this: it
 * removes event hookups, disposes the XAML elements and clears every one of those fields, so it
 * belongs after initialization. The nested _InitializeComponent_anonXamlCDataTemplate_10 builds
 * one bound TextTileSingleLine each time its LoadDataTemplate runs.
 */
using Tizen.NUI.Binding;
using Tizen.NUI.EXaml;
namespace Tizen.TV.Prism.CH_Manager
{
    public partial class MainPortraitCHManager : global::Tizen.TV.FLUX.Component.RootLayout
    {


        /// <summary>
        /// The value returned here is the path that __InitComponentRuntime hands to
        /// LoadFromEXamlByRelativePath.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private string GetEXamlPath()
        {
            return null;
        }

        /// <summary>
        /// Runs the removal hook that ExitXaml calls before anything is disposed.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private void RemoveEventsInXaml()
        {
            // The null-conditional call skips removal entirely when the field holds no instance,
            // so this never throws for a missing hook.
            ___Info_Of_RemoveEvent___?.Call();
        }


        /// <summary>
        /// Tears the page down in a fixed order: event removal first, then disposal of the XAML
        /// elements, then clearing of the stored references.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        internal void ExitXaml()
        {
            // Events are removed before disposal so that handlers are detached while the elements
            // they are attached to still exist.
            RemoveEventsInXaml();
            // Runs before the fields below are cleared; clearing them afterwards drops this
            // object's own references to the disposed elements.
            global::Tizen.NUI.EXaml.EXamlExtensions.DisposeXamlElements(this);

            // The data returned by the load in __InitComponentRuntime is released here along with
            // the element references.
            eXamlData = null;
            // After ExitXaml, every field from here to the end of the method is null, so code that
            // touches them later must check for null or run __InitComponentRuntime again.
            mMainPortraitCHManager = null;
            _layout11L_FlexV_ED0C5EB9 = null;
            _componentC_Header_01_44CC3B3E = null;
            _layout12L_FlexV_4786B948 = null;
            Layout_6 = null;
            _layout13L_FlexV_A434446A = null;
            _layout122L_FlexV_88775CD7 = null;
            _layout1221L_FlexH_8020EC8E = null;
            _componentC_TextBoxSingleLine_01_2473F2B1 = null;
            _layout1222L_FlexH_752AF17A = null;
            Layout_8 = null;
            _layout1223L_FlexH_214BC40D = null;
            _componentC_TextBoxMultiLine_01_083BAAF0 = null;
            _layout14L_FlexH_C76F280E = null;
            _layout141L_FlexV_FFEFB5C4 = null;
            _componentL_FlexV_0A449E33 = null;
            _componentL_Frame_C72963FC = null;
            _componentL_FlexH_CF7B5991 = null;
            _componentC_TextBoxSingleLine_01_50566E09 = null;
            _componentL_Frame_866B3A68 = null;
            _componentP_ListV_01_1916DDC6 = null;
            _componentL_Frame_E2BF8340 = null;
            _componentL_FlexH_C5810AA3 = null;
            _componentC_TextBoxSingleLine_01_98BCF9BE = null;
            _componentL_Frame_28EA2F34 = null;
            _componentP_ListV_01_71118D17 = null;
            _layout142L_FlexH_92F1BD4D = null;
            _layout1421L_FlexV_2494E319 = null;
            _componentL_FlexH_663AA001 = null;
            ListV_2 = null;
            _layout1422L_FlexV_41F0FD40 = null;
            _layout14221L_FlexV_8BEE4218 = null;
            _componentL_FlexH_F0CC3AF9 = null;
            _componentC_TextTileSingleLine_02_39F98541 = null;
            _componentL_FlexH_CEA0406E = null;
            _componentC_TextBoxMultiLine_01_8D2E3A22 = null;
            _layout14222L_FlexV_A546964E = null;
            _componentC_ButtonBasicText_01_B1765295 = null;
            _componentC_ButtonBasicText_01_60FE3B7A = null;
            _componentC_ButtonBasicText_01_CDF5E1B5 = null;
            _componentC_ButtonBasicText_01_DC5659BA = null;
            _componentC_ButtonBasicText_01_F154D8C2 = null;
            _componentC_ButtonBasicText_01_A3119C90 = null;
            _layout14223L_FlexV_6CCC0A57 = null;
            _componentC_ButtonBasicText_01_08C575F9 = null;
        }
        /// <summary>
        /// Holds the Call method that the removal hook invokes; its constructor takes no arguments.
        /// </summary>
        private sealed class ___Type___For___RemoveEvent___
        {
            public ___Type___For___RemoveEvent___()
            {
            }

            /// <summary>
            /// The body is empty, so invoking it returns at once without side effects.
            /// </summary>
            public void Call() {
            }
        }

        /// <summary>
        /// Fills the element fields in two steps: load the markup, then resolve each named element.
        /// It sets the same fields, in the same order, that ExitXaml clears, so a new named element
        /// needs a line in both methods.
        /// </summary>
        private void __InitComponentRuntime()
        {
            // The lookups below search the elements this load creates, so the load has to come
            // first; its result is kept in eXamlData until ExitXaml clears it.
            eXamlData = this.LoadFromEXamlByRelativePath<MainPortraitCHManager>(GetEXamlPath());
            // Each name string must match the element's name in the markup exactly, and the type
            // argument fixes the type the field receives.
            mMainPortraitCHManager = this.FindByName<global::Tizen.TV.FLUX.Component.RootLayout>("mMainPortraitCHManager");
            _layout11L_FlexV_ED0C5EB9 = this.FindByName<global::Tizen.TV.FLUX.Component.Layout>("_layout11L_FlexV_ED0C5EB9");
            _componentC_Header_01_44CC3B3E = this.FindByName<global::Tizen.TV.FLUX.Component.Header>("_componentC_Header_01_44CC3B3E");
            _layout12L_FlexV_4786B948 = this.FindByName<global::Tizen.TV.FLUX.Component.Layout>("_layout12L_FlexV_4786B948");
            // Layout_6, Layout_8 and ListV_2 are resolved with types from this namespace rather
            // than the FLUX component classes used by the other lookups.
            Layout_6 = this.FindByName<PIG_Program2_sero_L_Frame_3AA4E879Ex>("Layout_6");
            _layout13L_FlexV_A434446A = this.FindByName<global::Tizen.TV.FLUX.Component.Layout>("_layout13L_FlexV_A434446A");
            _layout122L_FlexV_88775CD7 = this.FindByName<global::Tizen.TV.FLUX.Component.Layout>("_layout122L_FlexV_88775CD7");
            _layout1221L_FlexH_8020EC8E = this.FindByName<global::Tizen.TV.FLUX.Component.Layout>("_layout1221L_FlexH_8020EC8E");
            _componentC_TextBoxSingleLine_01_2473F2B1 = this.FindByName<global::Tizen.TV.FLUX.Component.TextBox>("_componentC_TextBoxSingleLine_01_2473F2B1");
            _layout1222L_FlexH_752AF17A = this.FindByName<global::Tizen.TV.FLUX.Component.Layout>("_layout1222L_FlexH_752AF17A");
            Layout_8 = this.FindByName<Info_Area1_P_L_FlexH_EB7F62FBEx>("Layout_8");
            _layout1223L_FlexH_214BC40D = this.FindByName<global::Tizen.TV.FLUX.Component.Layout>("_layout1223L_FlexH_214BC40D");
            _componentC_TextBoxMultiLine_01_083BAAF0 = this.FindByName<global::Tizen.TV.FLUX.Component.TextBox>("_componentC_TextBoxMultiLine_01_083BAAF0");
            _layout14L_FlexH_C76F280E = this.FindByName<global::Tizen.TV.FLUX.Component.Layout>("_layout14L_FlexH_C76F280E");
            _layout141L_FlexV_FFEFB5C4 = this.FindByName<global::Tizen.TV.FLUX.Component.Layout>("_layout141L_FlexV_FFEFB5C4");
            _componentL_FlexV_0A449E33 = this.FindByName<global::Tizen.TV.FLUX.Component.Layout>("_componentL_FlexV_0A449E33");
            _componentL_Frame_C72963FC = this.FindByName<global::Tizen.TV.FLUX.Component.Layout>("_componentL_Frame_C72963FC");
            _componentL_FlexH_CF7B5991 = this.FindByName<global::Tizen.TV.FLUX.Component.Layout>("_componentL_FlexH_CF7B5991");
            _componentC_TextBoxSingleLine_01_50566E09 = this.FindByName<global::Tizen.TV.FLUX.Component.TextBox>("_componentC_TextBoxSingleLine_01_50566E09");
            _componentL_Frame_866B3A68 = this.FindByName<global::Tizen.TV.FLUX.Component.Layout>("_componentL_Frame_866B3A68");
            _componentP_ListV_01_1916DDC6 = this.FindByName<global::Tizen.TV.FLUX.Component.ListV>("_componentP_ListV_01_1916DDC6");
            _componentL_Frame_E2BF8340 = this.FindByName<global::Tizen.TV.FLUX.Component.Layout>("_componentL_Frame_E2BF8340");
            _componentL_FlexH_C5810AA3 = this.FindByName<global::Tizen.TV.FLUX.Component.Layout>("_componentL_FlexH_C5810AA3");
            _componentC_TextBoxSingleLine_01_98BCF9BE = this.FindByName<global::Tizen.TV.FLUX.Component.TextBox>("_componentC_TextBoxSingleLine_01_98BCF9BE");
            _componentL_Frame_28EA2F34 = this.FindByName<global::Tizen.TV.FLUX.Component.Layout>("_componentL_Frame_28EA2F34");
            _componentP_ListV_01_71118D17 = this.FindByName<global::Tizen.TV.FLUX.Component.ListV>("_componentP_ListV_01_71118D17");
            _layout142L_FlexH_92F1BD4D = this.FindByName<global::Tizen.TV.FLUX.Component.Layout>("_layout142L_FlexH_92F1BD4D");
            _layout1421L_FlexV_2494E319 = this.FindByName<global::Tizen.TV.FLUX.Component.Layout>("_layout1421L_FlexV_2494E319");
            _componentL_FlexH_663AA001 = this.FindByName<global::Tizen.TV.FLUX.Component.Layout>("_componentL_FlexH_663AA001");
            ListV_2 = this.FindByName<Component_P_ListV_01_6FD0AC9BEx>("ListV_2");
            _layout1422L_FlexV_41F0FD40 = this.FindByName<global::Tizen.TV.FLUX.Component.Layout>("_layout1422L_FlexV_41F0FD40");
            _layout14221L_FlexV_8BEE4218 = this.FindByName<global::Tizen.TV.FLUX.Component.Layout>("_layout14221L_FlexV_8BEE4218");
            _componentL_FlexH_F0CC3AF9 = this.FindByName<global::Tizen.TV.FLUX.Component.Layout>("_componentL_FlexH_F0CC3AF9");
            _componentC_TextTileSingleLine_02_39F98541 = this.FindByName<global::Tizen.TV.FLUX.Component.TextTileSingleLine>("_componentC_TextTileSingleLine_02_39F98541");
            _componentL_FlexH_CEA0406E = this.FindByName<global::Tizen.TV.FLUX.Component.Layout>("_componentL_FlexH_CEA0406E");
            _componentC_TextBoxMultiLine_01_8D2E3A22 = this.FindByName<global::Tizen.TV.FLUX.Component.TextBox>("_componentC_TextBoxMultiLine_01_8D2E3A22");
            _layout14222L_FlexV_A546964E = this.FindByName<global::Tizen.TV.FLUX.Component.Layout>("_layout14222L_FlexV_A546964E");
            _componentC_ButtonBasicText_01_B1765295 = this.FindByName<global::Tizen.TV.FLUX.Component.ButtonBasicText>("_componentC_ButtonBasicText_01_B1765295");
            _componentC_ButtonBasicText_01_60FE3B7A = this.FindByName<global::Tizen.TV.FLUX.Component.ButtonBasicText>("_componentC_ButtonBasicText_01_60FE3B7A");
            _componentC_ButtonBasicText_01_CDF5E1B5 = this.FindByName<global::Tizen.TV.FLUX.Component.ButtonBasicText>("_componentC_ButtonBasicText_01_CDF5E1B5");
            _componentC_ButtonBasicText_01_DC5659BA = this.FindByName<global::Tizen.TV.FLUX.Component.ButtonBasicText>("_componentC_ButtonBasicText_01_DC5659BA");
            _componentC_ButtonBasicText_01_F154D8C2 = this.FindByName<global::Tizen.TV.FLUX.Component.ButtonBasicText>("_componentC_ButtonBasicText_01_F154D8C2");
            _componentC_ButtonBasicText_01_A3119C90 = this.FindByName<global::Tizen.TV.FLUX.Component.ButtonBasicText>("_componentC_ButtonBasicText_01_A3119C90");
            _layout14223L_FlexV_6CCC0A57 = this.FindByName<global::Tizen.TV.FLUX.Component.Layout>("_layout14223L_FlexV_6CCC0A57");
            // This is the last lookup and matches the last field cleared in ExitXaml.
            _componentC_ButtonBasicText_01_08C575F9 = this.FindByName<global::Tizen.TV.FLUX.Component.ButtonBasicText>("_componentC_ButtonBasicText_01_08C575F9");
        }

        /// <summary>
        /// Builds list item views: each LoadDataTemplate call creates a new, fully configured
        /// TextTileSingleLine, so no view is shared between items.
        /// </summary>
        private sealed class _InitializeComponent_anonXamlCDataTemplate_10
        {
            /// <summary>
            /// Values from the enclosing context, stored alongside root.
            /// </summary>
            internal object[] parentValues;
            /// <summary>
            /// The page instance that owns this template.
            /// </summary>
            internal MainPortraitCHManager root;

            public _InitializeComponent_anonXamlCDataTemplate_10()
            {
            }

            /// <summary>
            /// Creates the tile, sets fixed layout and look, and binds four properties. The
            /// bindings give only a Path and no Source, so they resolve against the tile's binding
            /// context, which is the data item of the row using the template.
            /// </summary>
            internal object LoadDataTemplate ()
            {
                var __Extension__Info__Of__Text1__Binding__In__Template__ = new global::Tizen.NUI.Xaml.BindingExtension ();
                var __Extension__Info__Of__IsDisabled__Binding__In__Template__ = new global::Tizen.NUI.Xaml.BindingExtension ();
                var __Extension__Info__Of__IsSelected__Binding__In__Template__ = new global::Tizen.NUI.Xaml.BindingExtension ();
                var __Extension__Info__Of__IsChecked__Binding__In__Template__ = new global::Tizen.NUI.Xaml.BindingExtension ();
                // The scope string and flag are passed together into the tile constructor below.
                bool __XamlScopeIsValue = true;
                string xScopeValue = "C_TextTileSingleLine_02";
                var __ResourceDictionary1 = new global::System.Collections.Generic.Dictionary<string, object> ();
                var _root = new global::Tizen.TV.FLUX.Component.TextTileSingleLine(__XamlScopeIsValue, xScopeValue, true);
                _root.IsCreateByXaml = true;

                // Each call creates a new name scope for its tile, so the same registered name can
                // repeat across many list items without clashing.
                var componentInternalNameScope = new global::Tizen.NUI.Binding.Internals.NameScope();
                global::Tizen.NUI.Binding.Internals.NameScope.SetNameScope(_root, componentInternalNameScope);
                ((global::Tizen.NUI.Binding.Internals.INameScope)componentInternalNameScope).RegisterName ("_componentC_TextTileSingleLine_02_E95747B4", _root);
                // StyleId is set only when it is still null, so any value already present is kept;
                // Name, by contrast, is overwritten unconditionally.
                if (((global::Tizen.NUI.Binding.Element)_root).StyleId == null)
                    ((global::Tizen.NUI.Binding.Element)_root).StyleId = "_componentC_TextTileSingleLine_02_E95747B4";
                ((global::Tizen.NUI.BaseComponents.View)_root).Name = "_componentC_TextTileSingleLine_02_E95747B4";
                ((global::Tizen.TV.FLUX.FluxView)_root).UnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("28, 11");
                ((global::Tizen.TV.FLUX.FluxView)_root).MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
                ((global::Tizen.TV.FLUX.FluxView)_root).MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
                ((global::Tizen.TV.FLUX.Component.TextTileBase)_root).InfoAreaAlignment = (global::Tizen.TV.FLUX.Component.Aligns)4;
                ((global::Tizen.TV.FLUX.Component.TextTileBase)_root).InfoAreaItemGap = 2;
                ((global::Tizen.TV.FLUX.Component.TextTileBase)_root).MainTextWeight = 5;
                // Each binding is built the same way: set the Path on a BindingExtension, then
                // ProvideValue turns it into a BindingBase for SetBinding. Here the item's Text1
                // feeds the tile's MainText.
                __Extension__Info__Of__Text1__Binding__In__Template__.Path = "Text1";
                // ProvideValue gets a null service provider; the binding needs nothing beyond the
                // Path set just above.
                var __BindingObject__Info__Of__Text1__Binding__In__Template__ = ((global::Tizen.NUI.Xaml.IMarkupExtension<global::Tizen.NUI.Binding.BindingBase>)__Extension__Info__Of__Text1__Binding__In__Template__).ProvideValue(null);
                ((global::Tizen.NUI.Binding.BindableObject)_root).SetBinding(global::Tizen.TV.FLUX.Component.TextTileSingleLine.MainTextProperty, __BindingObject__Info__Of__Text1__Binding__In__Template__);
                ((global::Tizen.TV.FLUX.Component.TextTileBase)_root).MainTextUnitSizeHeight = 5;
                ((global::Tizen.TV.FLUX.Component.TextTileBase)_root).ImageBoxVisibility = false;
                // The item property name differs from the target: IsDisabled drives
                // DisabledProperty.
                __Extension__Info__Of__IsDisabled__Binding__In__Template__.Path = "IsDisabled";
                var __BindingObject__Info__Of__IsDisabled__Binding__In__Template__ = ((global::Tizen.NUI.Xaml.IMarkupExtension<global::Tizen.NUI.Binding.BindingBase>)__Extension__Info__Of__IsDisabled__Binding__In__Template__).ProvideValue(null);
                ((global::Tizen.NUI.Binding.BindableObject)_root).SetBinding(global::Tizen.TV.FLUX.Component.Component.DisabledProperty, __BindingObject__Info__Of__IsDisabled__Binding__In__Template__);
                // IsSelected drives SelectedProperty.
                __Extension__Info__Of__IsSelected__Binding__In__Template__.Path = "IsSelected";
                var __BindingObject__Info__Of__IsSelected__Binding__In__Template__ = ((global::Tizen.NUI.Xaml.IMarkupExtension<global::Tizen.NUI.Binding.BindingBase>)__Extension__Info__Of__IsSelected__Binding__In__Template__).ProvideValue(null);
                ((global::Tizen.NUI.Binding.BindableObject)_root).SetBinding(global::Tizen.TV.FLUX.Component.Component.SelectedProperty, __BindingObject__Info__Of__IsSelected__Binding__In__Template__);
                // IsChecked drives CheckedProperty, the last of the four bindings.
                __Extension__Info__Of__IsChecked__Binding__In__Template__.Path = "IsChecked";
                var __BindingObject__Info__Of__IsChecked__Binding__In__Template__ = ((global::Tizen.NUI.Xaml.IMarkupExtension<global::Tizen.NUI.Binding.BindingBase>)__Extension__Info__Of__IsChecked__Binding__In__Template__).ProvideValue(null);
                ((global::Tizen.NUI.Binding.BindableObject)_root).SetBinding(global::Tizen.TV.FLUX.Component.Component.CheckedProperty, __BindingObject__Info__Of__IsChecked__Binding__In__Template__);
                // A new LayoutItemParam is made for each tile and assigned whole to LayoutParam,
                // so tiles do not share layout settings.
                var layoutparam = new global::Tizen.TV.FLUX.Component.LayoutItemParam();
                layoutparam.WidthResizePolicy = (global::Tizen.TV.FLUX.Component.ResizePolicyTypes)(int)1;
                layoutparam.HeightResizePolicy = (global::Tizen.TV.FLUX.Component.ResizePolicyTypes)(int)1;
                // Weight is set to 1 here.
                layoutparam.Weight = (int)1;
                ((global::Tizen.TV.FLUX.Component.ComponentBase)_root).LayoutParam = layoutparam;
                // The theme color entry is added to the ThemeColor object the tile already holds
                // under ThemeColorProperty, not set as a replacement, so it adds to any entries
                // already present.
                var keyValueOfThemeColor = new global::Tizen.TV.FLUX.Component.KeyValueOfThemeColor();
                keyValueOfThemeColor.PropertyName = "PlaneColorInternal";
                keyValueOfThemeColor.ColorType = (global::Tizen.TV.FLUX.Component.ThemeColorType)(int)1;
                keyValueOfThemeColor.ColorValue = "CP_Plane200";
                ((global::Tizen.TV.FLUX.Component.ThemeColor)((global::Tizen.NUI.Binding.BindableObject)_root).GetValue(global::Tizen.TV.FLUX.Component.Component.ThemeColorProperty)).Add(keyValueOfThemeColor);
                // Padding of 1 on top and bottom and 2 on left and right gives a vertical total of
                // 1 + 1 = 2 and a horizontal total of 2 + 2 = 4 around the info area.
                var padding = new global::Tizen.TV.FLUX.Component.Padding();
                padding.Top = (int)1;
                padding.Right = (int)2;
                padding.Bottom = (int)1;
                padding.Left = (int)2;
                ((global::Tizen.TV.FLUX.Component.TextTileBase)_root).InfoAreaPadding = padding;
                // The main text settings go into a string-keyed dictionary that is assigned as a
                // whole to MainTextPropertyMap; Dictionary.Add throws on a duplicate key, so each
                // key may appear only once.
                __ResourceDictionary1.Add("PointSize", 24);
                __ResourceDictionary1.Add("ThemeTextColorPreset", "CP_Info1100");
                // Separate UnitSize instances are created for the minimum and maximum entries,
                // both 0 by 0, matching the "0, 0" limits set on the tile itself.
                var UnitSize1 = new global::Tizen.TV.FLUX.UnitSize(0, 0);
                __ResourceDictionary1.Add("MinimumUnitSize", UnitSize1);
                var UnitSize2 = new global::Tizen.TV.FLUX.UnitSize(0,0);
                __ResourceDictionary1.Add("MaximumUnitSize", UnitSize2);
                ((global::Tizen.TV.FLUX.Component.TextTileBase)_root).MainTextPropertyMap = __ResourceDictionary1;
                // The tile is returned as object, so callers cast it back to the view type they
                // need.
                return _root;
            }
        }
        private sealed partial class _InitializeComponent_anonXamlCDataTemplate_11
        {
            /// <summary>
            /// Same pair of fields as in _InitializeComponent_anonXamlCDataTemplate_10: values from
            /// the enclosing context and the owning page.
            /// </summary>
            internal object[] parentValues;
            internal MainPortraitCHManager root;

            public _InitializeComponent_anonXamlCDataTemplate_11()
            {
            }
        }
    }
}
