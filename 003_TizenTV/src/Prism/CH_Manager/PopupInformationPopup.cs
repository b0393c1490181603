/*
 * Builds a popup screen in code: a root layout holds a full-size horizontal flex layout with a
 * dimmed background, and that layout holds one bottom popup with a message and two buttons. The
 * constructor runs InitializeComponent first, so every named field is filled before SetProperties,
 * the InitializeAppLogic hook and UpdateLayout run. InitializeComponent registers each element by
 * name in a scope on the root. It sets sizes, layout rules and theme colors, then attaches the
 * children from the innermost outward. Explicit disposal runs ExitXaml, which detaches events,
 * disposes the elements and clears the fields.
 */
#pragma warning disable 1591,0169,1998

namespace Tizen.TV.Prism.CH_Manager
{
    [global::Tizen.NUI.Xaml.XamlFilePath("XAML/PopupInformationPopup.xaml")]
    [global::Tizen.NUI.Xaml.XamlCompilation(global::Tizen.NUI.Xaml.XamlCompilationOptions.Compile)]
    public class PopupInformationPopup : global::Tizen.TV.FLUX.Component.RootLayout
    {
        /// <summary>
        /// Set to this in InitializeComponent, so it refers to the root itself until ExitXaml
        /// clears it.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")] public global::Tizen.TV.FLUX.Component.RootLayout mPopupInformationPopup;
        /// <summary>
        /// The full-size horizontal flex layout that sits between the root and the popup.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")] public global::Tizen.TV.FLUX.Component.Layout _componentL_FlexH_C04D910A;
        /// <summary>
        /// The bottom popup that shows the message and two buttons; it is the innermost child.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")] public global::Tizen.TV.FLUX.Component.PopupBottom _componentP_PopupSmallBottom_01_23CA21DE;

        /// <summary>
        /// Filled only by __InitComponentRuntime with the result of the runtime load; ExitXaml
        /// resets it to null.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")] private object eXamlData = null;
        /// <summary>
        /// Created first in InitializeComponent; RemoveEventsInXaml calls it only while it is
        /// non-null.
        /// </summary>
        private global::Tizen.TV.Prism.CH_Manager.PopupInformationPopup.___Type___For___RemoveEvent___ ___Info_Of_RemoveEvent___;

        /// <summary>
        /// Hands the parent layer, layout type and background flag to RootLayout before any child
        /// is built.
        /// </summary>
        public PopupInformationPopup (global::Tizen.NUI.Layer parent, global::Tizen.TV.FLUX.Component.LayoutTypes type, bool enableDefaultBackground) : base(parent, type, enableDefaultBackground)
        {
            InitializeComponent ();
            this.SetProperties ();
            // A subclass override of this hook runs after all named fields are set, so it can use
            // them.
            this.InitializeAppLogic ();
            // Runs only after InitializeComponent has added every child and layout parameter.
            this.UpdateLayout ();
        }

        /// <summary>
        /// Empty by default. Subclasses can override it to add behavior during construction.
        /// </summary>
        protected virtual void InitializeAppLogic ()
        {
        }

        private void SetProperties ()
        {
        }

        /// <summary>
        /// Returns early when already disposed, so a repeated call does nothing. Only explicit
        /// disposal runs ExitXaml; any other dispose type goes straight to the base class.
        /// </summary>
        protected override void Dispose (global::Tizen.NUI.DisposeTypes type)
        {
            if (Disposed)
            {
                return;
            }

            if (type == global::Tizen.NUI.DisposeTypes.Explicit)
            {
                //Called by User
                ExitXaml();
            }

            base.Dispose (type);
        }

        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private void InitializeComponent ()
        {
            // Created before any element, so the object is there for RemoveEventsInXaml later.
            this.___Info_Of_RemoveEvent___ = new PopupInformationPopup.___Type___For___RemoveEvent___();
            global::Tizen.TV.FLUX.Component.PopupBottom __component;
            __component = new global::Tizen.TV.FLUX.Component.PopupBottom ("P_PopupSmallBottom_01") { IsCreateByXaml = true };
            global::Tizen.TV.FLUX.Component.Layout __component2;
            __component2 = new global::Tizen.TV.FLUX.Component.Layout (global::Tizen.TV.FLUX.Component.LayoutTypes.FlexH) { IsCreateByXaml = true };
            global::Tizen.TV.Prism.CH_Manager.PopupInformationPopup __parentView;
            __parentView = this;
            __parentView.IsCreateByXaml = true;
            // The name scope is attached to the root, so each element registered below can later
            // be found by name from the root.
            global::Tizen.NUI.Binding.Internals.INameScope scope = new global::Tizen.NUI.Binding.Internals.NameScope ();
            global::Tizen.NUI.Binding.Internals.NameScope.SetNameScope ((global::Tizen.NUI.Binding.BindableObject)__parentView, scope);
            scope.RegisterName ("mPopupInformationPopup", __parentView);
            // StyleId is set only while it is still null, so a value already present is kept.
            if (__parentView.StyleId == null) __parentView.StyleId = "mPopupInformationPopup";
            scope.RegisterName ("_componentL_FlexH_C04D910A", __component2);
            if (__component2.StyleId == null) __component2.StyleId = "_componentL_FlexH_C04D910A";
            scope.RegisterName ("_componentP_PopupSmallBottom_01_23CA21DE", __component);
            if (__component.StyleId == null) __component.StyleId = "_componentP_PopupSmallBottom_01_23CA21DE";
            this.mPopupInformationPopup = __parentView;
            this._componentL_FlexH_C04D910A = __component2;
            this._componentP_PopupSmallBottom_01_23CA21DE = __component;
            __parentView.Name = @"PopupInformationPopup";
            __component2.Name = @"_componentL_FlexH_C04D910A";
            // UnitSize is parsed from an invariant "width, height" string; here the layout is 240
            // by 135 units.
            __component2.UnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString(@"240, 135");
            __component2.MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString(@"-99999, 0");
            __component2.MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString(@"-99999, 0");
            // Dims the area behind the popup with the CC_Dim50 theme color.
            __component2.ThemeBackgroundColorChip = @"CC_Dim50";
            global::Tizen.TV.FLUX.Component.RootLayoutParam __layoutParam;
            // The layout fills its parent in both directions, centers its content and has no gap
            // or padding, so the popup is centered on screen.
            __layoutParam = new global::Tizen.TV.FLUX.Component.RootLayoutParam (global::Tizen.TV.FLUX.Component.LayoutTypes.FlexH);
            __layoutParam.Align = global::Tizen.TV.FLUX.Component.Aligns.Center;
            __layoutParam.ItemGap = 0;
            __layoutParam.WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.FillToParent;
            __layoutParam.HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.FillToParent;
            __layoutParam.ExpandWidthToUIArea = (bool)true;
            __layoutParam.MarginAreaPolicy = global::Tizen.TV.FLUX.Component.MarginAreaPolicy.None;
            __layoutParam.Rearrange = global::Tizen.TV.FLUX.Component.RearrangeRules.ShownOnly;
            __layoutParam.Omission = global::Tizen.TV.FLUX.Component.OmissionRules.None;
            __layoutParam.Padding = new global::Tizen.TV.FLUX.Component.Padding {
                Top = 0,
                Right = 0,
                Bottom = 0,
                Left = 0
            };
            __component2.LayoutParam = __layoutParam;
            __component.Name = @"_componentP_PopupSmallBottom_01_23CA21DE";
            // The popup is 89 by 43 units. The minimum and maximum sizes are both 0, 0.
            __component.UnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString(@"89, 43");
            __component.MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString(@"0, 0");
            __component.MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString(@"0, 0");
            __component.MessageText = "What is social distancing? Put simply, the idea is to\n maintain a distance between you and other people - in this case, at least six feet. That also means minimizing contact with people. ";
            __component.ButtonCount = (int)2;
            global::Tizen.TV.FLUX.Component.LayoutItemParam __layoutParam2;
            __layoutParam2 = new global::Tizen.TV.FLUX.Component.LayoutItemParam ();
            // A fixed width with weight 0 keeps the popup at its unit width inside the flex
            // layout, while its height follows the parent.
            __layoutParam2.WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
            __layoutParam2.HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.FillToParent;
            __layoutParam2.Weight = 0;
            __component.LayoutParam = __layoutParam2;
            global::System.Collections.Generic.Dictionary<string, object> __messagePropertyMap;
            // Text settings for the message: point size 28, overflow option 3 and a theme color
            // entry added below.
            __messagePropertyMap = new global::System.Collections.Generic.Dictionary<string, object>();
            ((global::System.Collections.Generic.IDictionary<string, object>)__messagePropertyMap).Add(@"PointSize", (object)28);
            ((global::System.Collections.Generic.IDictionary<string, object>)__messagePropertyMap).Add(@"OverflowOption", (object)3);
            // Maps the TextColor property to the theme chip CC_Basic180, so the message color
            // follows the theme.
            global::Tizen.TV.FLUX.Component.ThemeColor __themeColor;
            __themeColor = new global::Tizen.TV.FLUX.Component.ThemeColor ();
            global::Tizen.TV.FLUX.Component.KeyValueOfThemeColor __keyValueOfThemeColor;
            __keyValueOfThemeColor = new global::Tizen.TV.FLUX.Component.KeyValueOfThemeColor ();
            __keyValueOfThemeColor.PropertyName = @"TextColor";
            __keyValueOfThemeColor.ColorType = global::Tizen.TV.FLUX.Component.ThemeColorType.Chip;
            __keyValueOfThemeColor.ColorValue = @"CC_Basic180";
            __themeColor.Add(__keyValueOfThemeColor);
            ((global::System.Collections.Generic.IDictionary<string, object>)__messagePropertyMap).Add(@"ThemeColor", (object)__themeColor);
            __component.MessagePropertyMap = __messagePropertyMap;
            // There is one entry per button, with indexes 0 and 1 to match ButtonCount of 2. Both
            // buttons get the same Text value.
            __component.ButtonPropertyMaps = new global::System.Collections.Generic.List<global::Tizen.TV.FLUX.Component.KeyValueOfProperty> {new global::Tizen.TV.FLUX.Component.KeyValueOfProperty {
                    Index = 0,
                    PropertyMap = new global::System.Collections.Generic.Dictionary<string, object> {{"Text", @"Text28"}}
                },new global::Tizen.TV.FLUX.Component.KeyValueOfProperty {
                    Index = 1,
                    PropertyMap = new global::System.Collections.Generic.Dictionary<string, object> {{"Text", @"Text28"}}
                }};
            // Attached from the innermost outward, after all properties are set: the popup goes
            // into the flex layout, then the flex layout goes into the root.
            __component2.Add (__component);
            __parentView.Add (__component2);
        }

        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private string GetEXamlPath ()
        {
            return null;
        }

        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private void RemoveEventsInXaml ()
        {
            // The null check keeps a call after teardown, or before setup, from failing.
            if (this.___Info_Of_RemoveEvent___ != null)
            {
                this.___Info_Of_RemoveEvent___.Call();
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        internal void ExitXaml ()
        {
            // Events are detached before the elements are disposed. The fields are then set to
            // null, so none of them still refers to a disposed view.
            RemoveEventsInXaml ();
            global::Tizen.NUI.EXaml.EXamlExtensions.DisposeXamlElements(this);

            this.eXamlData = null;
            this.mPopupInformationPopup = null;
            this._componentL_FlexH_C04D910A = null;
            this._componentP_PopupSmallBottom_01_23CA21DE = null;
        }

        /// <summary>
        /// Another setup path: it loads the element tree through EXamlExtensions using
        /// GetEXamlPath, then fills each field by looking up the names that InitializeComponent
        /// registers.
        /// </summary>
        private void __InitComponentRuntime ()
        {
            eXamlData = global::Tizen.NUI.EXaml.EXamlExtensions.LoadFromEXamlByRelativePath<PopupInformationPopup>(this, GetEXamlPath());
            this.mPopupInformationPopup = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.RootLayout>(this, "mPopupInformationPopup");
            this._componentL_FlexH_C04D910A = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "_componentL_FlexH_C04D910A");
            this._componentP_PopupSmallBottom_01_23CA21DE = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.PopupBottom>(this, "_componentP_PopupSmallBottom_01_23CA21DE");
        }

        /// <summary>
        /// Holds the event-removal step. Its constructor and Call are empty, so RemoveEventsInXaml
        /// detaches nothing here.
        /// </summary>
        private sealed class ___Type___For___RemoveEvent___
        {

            public ___Type___For___RemoveEvent___ ()
            {
            }

            public void Call ()
            {
            }
        }
    }
}
