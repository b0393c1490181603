/*
 * Builds, in code, a horizontal flex row whose children are, in order: a logo image, a single-line
 * text, a nested row holding a wide progress bar, a separator text, and a nested row of six icon
 * images. The constructor builds this tree, runs two hooks, then updates the layout. Each element
 * is registered by name in the root's name scope and kept in a public field.
 * `__InitComponentRuntime` can instead load the tree from eXaml and refill the same fields by
 * name. Explicit disposal runs `ExitXaml`, which detaches events, disposes the elements and clears
 * the element fields before the base disposal runs.
 */
namespace Tizen.TV.Prism.CH_Manager
{

    /// <summary>
    /// Ties the class to its markup file and asks for that markup to be compiled instead of parsed
    /// at run time.
    /// </summary>
    [global::Tizen.NUI.Xaml.XamlFilePathAttribute("XAML/Info_Area2_L_FlexH_61D87E63.xaml")]
    [global::Tizen.NUI.Xaml.XamlCompilationAttribute(global::Tizen.NUI.Xaml.XamlCompilationOptions.Compile)]
    public class Info_Area2_L_FlexH_61D87E63 : global::Tizen.TV.FLUX.Component.Layout
    {

        /// <summary>
        /// Refers to the root itself: `InitializeComponent` assigns `this` here, and `ExitXaml`
        /// clears it.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.Layout mInfo_Area2_L_FlexH_61D87E63;
        /// <summary>
        /// Each element field from here on is set in `InitializeComponent` only after its object
        /// has been registered in the name scope. `ExitXaml` sets each one back to null, so code
        /// that reads them after explicit disposal gets null.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_F73C3C4A;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.TextBox _componentC_TextBoxSingleLine_01_ABDC2642;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.Layout _componentL_FlexH_F1AC0318;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.ProgressBarWide _componentC_ProgressBarWide_02_4339AEF3;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.TextBox _componentC_TextBoxSingleLine_01_1878E83A;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.Layout _componentL_FlexH_5B7F7189;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_1BE1B6BC;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_2A4C461D;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_46CB547C;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_B008CC83;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_6C2BDA88;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_749F8850;
        /// <summary>
        /// Receives the result of the eXaml load in `__InitComponentRuntime`; `ExitXaml` resets it
        /// to null.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private object eXamlData;
        /// <summary>
        /// Created first thing in `InitializeComponent` and invoked by `RemoveEventsInXaml`; its
        /// `Call` body is empty.
        /// </summary>
        private ___Type___For___RemoveEvent___ ___Info_Of_RemoveEvent___;

        /// <summary>
        /// The root is itself a FlexH layout, so its direct children are placed in a horizontal
        /// flex row.
        /// </summary>
        public Info_Area2_L_FlexH_61D87E63() : base(global::Tizen.TV.FLUX.Component.LayoutTypes.FlexH)
        {
            // Builds the whole child tree first, so the hooks below can already reach every
            // element field.
            InitializeComponent();
            SetProperties();
            // A subclass override runs after the tree exists but before the layout update.
            InitializeAppLogic();
            // Runs last, so the layout sees every child and every layout param set above.
            this.UpdateLayout();
        }

        protected virtual void InitializeAppLogic()
        {
        }

        private void SetProperties()
        {
        }

        /// <summary>
        /// Only explicit disposal tears down the elements; other dispose types go straight to the
        /// base.
        /// </summary>
        protected override void Dispose(global::Tizen.NUI.DisposeTypes type)
        {
            // A second `Dispose` call returns here, so `ExitXaml` does not run again through this
            // path.
            if (Disposed)
            {
                return;
            }

            if (type == global::Tizen.NUI.DisposeTypes.Explicit)
            {
                ExitXaml();
            }

            base.Dispose(type);
        }

        /// <summary>
        /// Creates all twelve children up front, each with `IsCreateByXaml` set. It then gives the
        /// root a fresh name scope, registers each child under its field name, and sets `StyleId`
        /// to that name when it is unset. Finally it copies the children to the fields, sets their
        /// sizes and params, and adds each to its parent. Each image URL comes from
        /// `XamlResourceUtility.ProvideValue`, given a provider holding the target chain, prefix
        /// resolver and source position. The logo is an app resource; the six icons are not, and
        /// each also gets an `OverlayColor` chip. Registered names must match the lookups in
        /// `__InitComponentRuntime`.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private void InitializeComponent()
        {
            ___Info_Of_RemoveEvent___ = new ___Type___For___RemoveEvent___();
            global::Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_F73C3C4AArg2 =
    new global::Tizen.TV.FLUX.Component.ImageBox
    {
        IsCreateByXaml = true,
    };
            global::Tizen.TV.FLUX.Component.TextBox _componentC_TextBoxSingleLine_01_ABDC2642Arg2 =
    new global::Tizen.TV.FLUX.Component.TextBox(preset: "C_TextBoxSingleLine_01")
    {
        IsCreateByXaml = true,
    };
            global::Tizen.TV.FLUX.Component.Layout _componentL_FlexH_F1AC0318Arg2 =
    new global::Tizen.TV.FLUX.Component.Layout(global::Tizen.TV.FLUX.Component.LayoutTypes.FlexH)
    {
        IsCreateByXaml = true,
    };
            global::Tizen.TV.FLUX.Component.ProgressBarWide _componentC_ProgressBarWide_02_4339AEF3Arg2 =
    new global::Tizen.TV.FLUX.Component.ProgressBarWide(preset: "C_ProgressBarWide_02")
    {
        IsCreateByXaml = true,
    };
            global::Tizen.TV.FLUX.Component.TextBox _componentC_TextBoxSingleLine_01_1878E83AArg2 =
    new global::Tizen.TV.FLUX.Component.TextBox(preset: "C_TextBoxSingleLine_01")
    {
        IsCreateByXaml = true,
    };
            global::Tizen.TV.FLUX.Component.Layout _componentL_FlexH_5B7F7189Arg2 =
    new global::Tizen.TV.FLUX.Component.Layout(global::Tizen.TV.FLUX.Component.LayoutTypes.FlexH)
    {
        IsCreateByXaml = true,
    };
            global::Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_1BE1B6BCArg2 =
    new global::Tizen.TV.FLUX.Component.ImageBox
    {
        IsCreateByXaml = true,
    };
            global::Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_2A4C461DArg2 =
    new global::Tizen.TV.FLUX.Component.ImageBox
    {
        IsCreateByXaml = true,
    };
            global::Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_46CB547CArg2 =
    new global::Tizen.TV.FLUX.Component.ImageBox
    {
        IsCreateByXaml = true,
    };
            global::Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_B008CC83Arg2 =
    new global::Tizen.TV.FLUX.Component.ImageBox
    {
        IsCreateByXaml = true,
    };
            global::Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_6C2BDA88Arg2 =
    new global::Tizen.TV.FLUX.Component.ImageBox
    {
        IsCreateByXaml = true,
    };
            global::Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_749F8850Arg2 =
    new global::Tizen.TV.FLUX.Component.ImageBox
    {
        IsCreateByXaml = true,
    };
            this.IsCreateByXaml = true;
            global::Tizen.NUI.Binding.Internals.NameScope.SetNameScope(this, new global::Tizen.NUI.Binding.Internals.NameScope());
            ((global::Tizen.NUI.Binding.Internals.INameScope)global::Tizen.NUI.Binding.Internals.NameScope.GetNameScope(this)).RegisterName("mInfo_Area2_L_FlexH_61D87E63", this);
            if (this.StyleId == null) this.StyleId = "mInfo_Area2_L_FlexH_61D87E63";
            ((global::Tizen.NUI.Binding.Internals.INameScope)global::Tizen.NUI.Binding.Internals.NameScope.GetNameScope(this)).RegisterName("_componentC_ImageBox_01_F73C3C4A", _componentC_ImageBox_01_F73C3C4AArg2);
            if (_componentC_ImageBox_01_F73C3C4AArg2.StyleId == null) _componentC_ImageBox_01_F73C3C4AArg2.StyleId = "_componentC_ImageBox_01_F73C3C4A";
            ((global::Tizen.NUI.Binding.Internals.INameScope)global::Tizen.NUI.Binding.Internals.NameScope.GetNameScope(this)).RegisterName("_componentC_TextBoxSingleLine_01_ABDC2642", _componentC_TextBoxSingleLine_01_ABDC2642Arg2);
            if (_componentC_TextBoxSingleLine_01_ABDC2642Arg2.StyleId == null) _componentC_TextBoxSingleLine_01_ABDC2642Arg2.StyleId = "_componentC_TextBoxSingleLine_01_ABDC2642";
            ((global::Tizen.NUI.Binding.Internals.INameScope)global::Tizen.NUI.Binding.Internals.NameScope.GetNameScope(this)).RegisterName("_componentL_FlexH_F1AC0318", _componentL_FlexH_F1AC0318Arg2);
            if (_componentL_FlexH_F1AC0318Arg2.StyleId == null) _componentL_FlexH_F1AC0318Arg2.StyleId = "_componentL_FlexH_F1AC0318";
            ((global::Tizen.NUI.Binding.Internals.INameScope)global::Tizen.NUI.Binding.Internals.NameScope.GetNameScope(this)).RegisterName("_componentC_ProgressBarWide_02_4339AEF3", _componentC_ProgressBarWide_02_4339AEF3Arg2);
            if (_componentC_ProgressBarWide_02_4339AEF3Arg2.StyleId == null) _componentC_ProgressBarWide_02_4339AEF3Arg2.StyleId = "_componentC_ProgressBarWide_02_4339AEF3";
            ((global::Tizen.NUI.Binding.Internals.INameScope)global::Tizen.NUI.Binding.Internals.NameScope.GetNameScope(this)).RegisterName("_componentC_TextBoxSingleLine_01_1878E83A", _componentC_TextBoxSingleLine_01_1878E83AArg2);
            if (_componentC_TextBoxSingleLine_01_1878E83AArg2.StyleId == null) _componentC_TextBoxSingleLine_01_1878E83AArg2.StyleId = "_componentC_TextBoxSingleLine_01_1878E83A";
            ((global::Tizen.NUI.Binding.Internals.INameScope)global::Tizen.NUI.Binding.Internals.NameScope.GetNameScope(this)).RegisterName("_componentL_FlexH_5B7F7189", _componentL_FlexH_5B7F7189Arg2);
            if (_componentL_FlexH_5B7F7189Arg2.StyleId == null) _componentL_FlexH_5B7F7189Arg2.StyleId = "_componentL_FlexH_5B7F7189";
            ((global::Tizen.NUI.Binding.Internals.INameScope)global::Tizen.NUI.Binding.Internals.NameScope.GetNameScope(this)).RegisterName("_componentC_ImageBox_01_1BE1B6BC", _componentC_ImageBox_01_1BE1B6BCArg2);
            if (_componentC_ImageBox_01_1BE1B6BCArg2.StyleId == null) _componentC_ImageBox_01_1BE1B6BCArg2.StyleId = "_componentC_ImageBox_01_1BE1B6BC";
            ((global::Tizen.NUI.Binding.Internals.INameScope)global::Tizen.NUI.Binding.Internals.NameScope.GetNameScope(this)).RegisterName("_componentC_ImageBox_01_2A4C461D", _componentC_ImageBox_01_2A4C461DArg2);
            if (_componentC_ImageBox_01_2A4C461DArg2.StyleId == null) _componentC_ImageBox_01_2A4C461DArg2.StyleId = "_componentC_ImageBox_01_2A4C461D";
            ((global::Tizen.NUI.Binding.Internals.INameScope)global::Tizen.NUI.Binding.Internals.NameScope.GetNameScope(this)).RegisterName("_componentC_ImageBox_01_46CB547C", _componentC_ImageBox_01_46CB547CArg2);
            if (_componentC_ImageBox_01_46CB547CArg2.StyleId == null) _componentC_ImageBox_01_46CB547CArg2.StyleId = "_componentC_ImageBox_01_46CB547C";
            ((global::Tizen.NUI.Binding.Internals.INameScope)global::Tizen.NUI.Binding.Internals.NameScope.GetNameScope(this)).RegisterName("_componentC_ImageBox_01_B008CC83", _componentC_ImageBox_01_B008CC83Arg2);
            if (_componentC_ImageBox_01_B008CC83Arg2.StyleId == null) _componentC_ImageBox_01_B008CC83Arg2.StyleId = "_componentC_ImageBox_01_B008CC83";
            ((global::Tizen.NUI.Binding.Internals.INameScope)global::Tizen.NUI.Binding.Internals.NameScope.GetNameScope(this)).RegisterName("_componentC_ImageBox_01_6C2BDA88", _componentC_ImageBox_01_6C2BDA88Arg2);
            if (_componentC_ImageBox_01_6C2BDA88Arg2.StyleId == null) _componentC_ImageBox_01_6C2BDA88Arg2.StyleId = "_componentC_ImageBox_01_6C2BDA88";
            ((global::Tizen.NUI.Binding.Internals.INameScope)global::Tizen.NUI.Binding.Internals.NameScope.GetNameScope(this)).RegisterName("_componentC_ImageBox_01_749F8850", _componentC_ImageBox_01_749F8850Arg2);
            if (_componentC_ImageBox_01_749F8850Arg2.StyleId == null) _componentC_ImageBox_01_749F8850Arg2.StyleId = "_componentC_ImageBox_01_749F8850";
            mInfo_Area2_L_FlexH_61D87E63 = this;
            _componentC_ImageBox_01_F73C3C4A = _componentC_ImageBox_01_F73C3C4AArg2;
            _componentC_TextBoxSingleLine_01_ABDC2642 = _componentC_TextBoxSingleLine_01_ABDC2642Arg2;
            _componentL_FlexH_F1AC0318 = _componentL_FlexH_F1AC0318Arg2;
            _componentC_ProgressBarWide_02_4339AEF3 = _componentC_ProgressBarWide_02_4339AEF3Arg2;
            _componentC_TextBoxSingleLine_01_1878E83A = _componentC_TextBoxSingleLine_01_1878E83AArg2;
            _componentL_FlexH_5B7F7189 = _componentL_FlexH_5B7F7189Arg2;
            _componentC_ImageBox_01_1BE1B6BC = _componentC_ImageBox_01_1BE1B6BCArg2;
            _componentC_ImageBox_01_2A4C461D = _componentC_ImageBox_01_2A4C461DArg2;
            _componentC_ImageBox_01_46CB547C = _componentC_ImageBox_01_46CB547CArg2;
            _componentC_ImageBox_01_B008CC83 = _componentC_ImageBox_01_B008CC83Arg2;
            _componentC_ImageBox_01_6C2BDA88 = _componentC_ImageBox_01_6C2BDA88Arg2;
            _componentC_ImageBox_01_749F8850 = _componentC_ImageBox_01_749F8850Arg2;
            this.Name = "Info_Area2_L_FlexH_61D87E63";
            this.UnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("182, 5");
            this.MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("182, -99999");
            this.MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("182, -99999");
            this.LayoutParam = new global::Tizen.TV.FLUX.Component.RootLayoutParam(global::Tizen.TV.FLUX.Component.LayoutTypes.FlexH)
            {
                Align = global::Tizen.TV.FLUX.Component.Aligns.Center,
                ItemGap = (int)1,
                WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed,
                HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed,
                ExpandWidthToUIArea = false,
                MarginAreaPolicy = global::Tizen.TV.FLUX.Component.MarginAreaPolicy.NoLimited,
                Rearrange = global::Tizen.TV.FLUX.Component.RearrangeRules.ShownOnly,
                Omission = global::Tizen.TV.FLUX.Component.OmissionRules.None,
                Padding = new global::Tizen.TV.FLUX.Component.Padding
                {
                    Top = default(int),
                    Right = default(int),
                    Bottom = default(int),
                    Left = default(int),
                },
            };
            _componentC_ImageBox_01_F73C3C4AArg2.Name = "_componentC_ImageBox_01_F73C3C4A";
            _componentC_ImageBox_01_F73C3C4AArg2.UnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("15, 4");
            _componentC_ImageBox_01_F73C3C4AArg2.MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
            _componentC_ImageBox_01_F73C3C4AArg2.MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
            global::Tizen.NUI.Xaml.XamlServiceProvider _componentC_ImageBox_01_F73C3C4AProvider = new global::Tizen.NUI.Xaml.XamlServiceProvider();
            global::Tizen.NUI.Xaml.SimpleValueTargetProvider _componentC_ImageBox_01_F73C3C4ATarget = new global::Tizen.NUI.Xaml.SimpleValueTargetProvider(new object[] { _componentC_ImageBox_01_F73C3C4AArg2, mInfo_Area2_L_FlexH_61D87E63, }, global::Tizen.TV.FLUX.Component.ImageBox.ResourceUrlProperty);
            _componentC_ImageBox_01_F73C3C4AProvider.Add(typeof(global::Tizen.NUI.Xaml.IProvideValueTarget), _componentC_ImageBox_01_F73C3C4ATarget);
            _componentC_ImageBox_01_F73C3C4AProvider.Add(typeof(global::Tizen.NUI.Xaml.IReferenceProvider), _componentC_ImageBox_01_F73C3C4ATarget);
            global::Tizen.NUI.Xaml.XmlNamespaceResolver _componentC_ImageBox_01_F73C3C4AResolver = new global::Tizen.NUI.Xaml.XmlNamespaceResolver();
            _componentC_ImageBox_01_F73C3C4AResolver.Add("", "http://tizen.org/Tizen.NUI/2018/XAML");
            _componentC_ImageBox_01_F73C3C4AResolver.Add("nui", "clr-namespace:Tizen.NUI;assembly=Tizen.NUI");
            _componentC_ImageBox_01_F73C3C4AResolver.Add("b", "clr-namespace:Tizen.NUI.BaseComponents;assembly=Tizen.NUI");
            _componentC_ImageBox_01_F73C3C4AResolver.Add("bd", "clr-namespace:Tizen.NUI.Binding;assembly=Tizen.NUI");
            _componentC_ImageBox_01_F73C3C4AResolver.Add("fl", "clr-namespace:Tizen.TV.FLUX;assembly=Tizen.TV.FLUX");
            _componentC_ImageBox_01_F73C3C4AResolver.Add("flc", "clr-namespace:Tizen.TV.FLUX.Component;assembly=Tizen.TV.FLUX.Component");
            _componentC_ImageBox_01_F73C3C4AResolver.Add("uic", "clr-namespace:Tizen.TV.UIFW.UIConfig;assembly=Tizen.TV.UIFW.UIConfig");
            _componentC_ImageBox_01_F73C3C4AResolver.Add("l", "clr-namespace:Tizen.TV.Prism.CH_Manager");
            _componentC_ImageBox_01_F73C3C4AResolver.Add("scg", "clr-namespace:System.Collections.Generic;assembly=mscorlib");
            _componentC_ImageBox_01_F73C3C4AResolver.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            _componentC_ImageBox_01_F73C3C4AProvider.Add(typeof(global::Tizen.NUI.Xaml.IXamlTypeResolver), new global::Tizen.NUI.Xaml.XamlTypeResolver(_componentC_ImageBox_01_F73C3C4AResolver, typeof(global::Tizen.TV.Prism.CH_Manager.Info_Area2_L_FlexH_61D87E63).Assembly));
            _componentC_ImageBox_01_F73C3C4AProvider.Add(typeof(global::Tizen.NUI.Xaml.IXmlLineInfoProvider), new global::Tizen.NUI.Xaml.XmlLineInfoProvider(new global::Tizen.NUI.Xaml.XmlLineInfo(16, 162)));
            _componentC_ImageBox_01_F73C3C4AArg2.ResourceUrl = ((global::Tizen.NUI.Xaml.IMarkupExtension<string>)new global::Tizen.TV.UIFW.UIConfig.XamlResourceUtility
            {
                FileName = "epg_lbs_logo_tvplus.webp",
                IsAppResource = true,
            }).ProvideValue(_componentC_ImageBox_01_F73C3C4AProvider);
            _componentC_ImageBox_01_F73C3C4AArg2.ScaleType = global::Tizen.TV.FLUX.Component.ImageBox.ScaleTypes.Fit;
            _componentC_ImageBox_01_F73C3C4AArg2.CropToMask = true;
            _componentC_ImageBox_01_F73C3C4AArg2.LayoutParam = new global::Tizen.TV.FLUX.Component.LayoutItemParam
            {
                WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed,
                HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed,
            };
            this.Add(_componentC_ImageBox_01_F73C3C4AArg2);
            _componentC_TextBoxSingleLine_01_ABDC2642Arg2.Name = "_componentC_TextBoxSingleLine_01_ABDC2642";
            _componentC_TextBoxSingleLine_01_ABDC2642Arg2.UnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("20, 5");
            _componentC_TextBoxSingleLine_01_ABDC2642Arg2.MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
            _componentC_TextBoxSingleLine_01_ABDC2642Arg2.MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("108, 0");
            _componentC_TextBoxSingleLine_01_ABDC2642Arg2.Text = "Program Info Area | Program Info Area | Program Info Area | ";
            _componentC_TextBoxSingleLine_01_ABDC2642Arg2.PointSize = 24;
            _componentC_TextBoxSingleLine_01_ABDC2642Arg2.ThemeTextColorChip = "CC_Basic160";
            _componentC_TextBoxSingleLine_01_ABDC2642Arg2.TextWeight = "QuavilorOneUI_400";
            _componentC_TextBoxSingleLine_01_ABDC2642Arg2.HorizontalAlign = global::Tizen.NUI.HorizontalAlignment.Begin;
            _componentC_TextBoxSingleLine_01_ABDC2642Arg2.VerticalAlign = global::Tizen.NUI.VerticalAlignment.Center;
            _componentC_TextBoxSingleLine_01_ABDC2642Arg2.OverflowOption = 3;
            _componentC_TextBoxSingleLine_01_ABDC2642Arg2.LayoutParam = new global::Tizen.TV.FLUX.Component.LayoutItemParam
            {
                WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed,
                HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed,
                Omission = global::Tizen.TV.FLUX.Component.OmissionRules.None,
            };
            _componentC_TextBoxSingleLine_01_ABDC2642Arg2.UnitPadding = new global::Tizen.NUI.Extents
            {
                Start = (ushort)(uint)0,
                End = (ushort)(uint)0,
                Top = (ushort)(uint)0,
                Bottom = (ushort)(uint)0,
            };
            this.Add(_componentC_TextBoxSingleLine_01_ABDC2642Arg2);
            _componentL_FlexH_F1AC0318Arg2.Name = "_componentL_FlexH_F1AC0318";
            _componentL_FlexH_F1AC0318Arg2.UnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("18, 5");
            _componentL_FlexH_F1AC0318Arg2.MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, -99999");
            _componentL_FlexH_F1AC0318Arg2.MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, -99999");
            _componentL_FlexH_F1AC0318Arg2.LayoutParam = new global::Tizen.TV.FLUX.Component.RootLayoutParam(global::Tizen.TV.FLUX.Component.LayoutTypes.FlexH)
            {
                Align = global::Tizen.TV.FLUX.Component.Aligns.Center,
                ItemGap = (int)1,
                WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Wrap,
                HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed,
                ExpandWidthToUIArea = false,
                MarginAreaPolicy = global::Tizen.TV.FLUX.Component.MarginAreaPolicy.NoLimited,
                Rearrange = global::Tizen.TV.FLUX.Component.RearrangeRules.ShownOnly,
                Omission = global::Tizen.TV.FLUX.Component.OmissionRules.None,
                Padding = new global::Tizen.TV.FLUX.Component.Padding
                {
                    Top = default(int),
                    Right = default(int),
                    Bottom = default(int),
                    Left = default(int),
                },
            };
            _componentC_ProgressBarWide_02_4339AEF3Arg2.RootLayoutAlignment = global::Tizen.TV.FLUX.Component.Aligns.BottomCenter;
            _componentC_ProgressBarWide_02_4339AEF3Arg2.RootLayoutItemGap = (int)2;
            _componentC_ProgressBarWide_02_4339AEF3Arg2.RootLayoutPadding = new global::Tizen.TV.FLUX.Component.Padding
            {
                Top = default(int),
                Right = default(int),
                Bottom = default(int),
                Left = default(int),
            };
            _componentC_ProgressBarWide_02_4339AEF3Arg2.Name = "_componentC_ProgressBarWide_02_4339AEF3";
            _componentC_ProgressBarWide_02_4339AEF3Arg2.UnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("18, 1");
            _componentC_ProgressBarWide_02_4339AEF3Arg2.MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
            _componentC_ProgressBarWide_02_4339AEF3Arg2.MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("18, 0");
            _componentC_ProgressBarWide_02_4339AEF3Arg2.LayoutParam = new global::Tizen.TV.FLUX.Component.LayoutItemParam
            {
                WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed,
                HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed,
                ExpandWidthToUIArea = false,
            };
            _componentL_FlexH_F1AC0318Arg2.Add(_componentC_ProgressBarWide_02_4339AEF3Arg2);
            this.Add(_componentL_FlexH_F1AC0318Arg2);
            _componentC_TextBoxSingleLine_01_1878E83AArg2.Name = "_componentC_TextBoxSingleLine_01_1878E83A";
            _componentC_TextBoxSingleLine_01_1878E83AArg2.UnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("2, 5");
            _componentC_TextBoxSingleLine_01_1878E83AArg2.MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
            _componentC_TextBoxSingleLine_01_1878E83AArg2.MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
            _componentC_TextBoxSingleLine_01_1878E83AArg2.Text = " | ";
            _componentC_TextBoxSingleLine_01_1878E83AArg2.PointSize = 24;
            _componentC_TextBoxSingleLine_01_1878E83AArg2.ThemeTextColorChip = "CC_Basic160";
            _componentC_TextBoxSingleLine_01_1878E83AArg2.TextWeight = "QuavilorOneUI_400";
            _componentC_TextBoxSingleLine_01_1878E83AArg2.HorizontalAlign = global::Tizen.NUI.HorizontalAlignment.Begin;
            _componentC_TextBoxSingleLine_01_1878E83AArg2.VerticalAlign = global::Tizen.NUI.VerticalAlignment.Center;
            _componentC_TextBoxSingleLine_01_1878E83AArg2.OverflowOption = 1;
            _componentC_TextBoxSingleLine_01_1878E83AArg2.LayoutParam = new global::Tizen.TV.FLUX.Component.LayoutItemParam
            {
                WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed,
                HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed,
                Omission = global::Tizen.TV.FLUX.Component.OmissionRules.None,
            };
            _componentC_TextBoxSingleLine_01_1878E83AArg2.UnitPadding = new global::Tizen.NUI.Extents
            {
                Start = (ushort)(uint)0,
                End = (ushort)(uint)0,
                Top = (ushort)(uint)0,
                Bottom = (ushort)(uint)0,
            };
            this.Add(_componentC_TextBoxSingleLine_01_1878E83AArg2);
            _componentL_FlexH_5B7F7189Arg2.Name = "_componentL_FlexH_5B7F7189";
            _componentL_FlexH_5B7F7189Arg2.UnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("35, 5");
            _componentL_FlexH_5B7F7189Arg2.MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("35, -99999");
            _componentL_FlexH_5B7F7189Arg2.MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("35, -99999");
            _componentL_FlexH_5B7F7189Arg2.LayoutParam = new global::Tizen.TV.FLUX.Component.RootLayoutParam(global::Tizen.TV.FLUX.Component.LayoutTypes.FlexH)
            {
                Align = global::Tizen.TV.FLUX.Component.Aligns.Center,
                ItemGap = (int)1,
                WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed,
                HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed,
                ExpandWidthToUIArea = false,
                MarginAreaPolicy = global::Tizen.TV.FLUX.Component.MarginAreaPolicy.NoLimited,
                Rearrange = global::Tizen.TV.FLUX.Component.RearrangeRules.ShownOnly,
                Omission = global::Tizen.TV.FLUX.Component.OmissionRules.None,
                Padding = new global::Tizen.TV.FLUX.Component.Padding
                {
                    Top = default(int),
                    Right = default(int),
                    Bottom = default(int),
                    Left = default(int),
                },
            };
            _componentC_ImageBox_01_1BE1B6BCArg2.Name = "_componentC_ImageBox_01_1BE1B6BC";
            _componentC_ImageBox_01_1BE1B6BCArg2.UnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("5, 3");
            _componentC_ImageBox_01_1BE1B6BCArg2.MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
            _componentC_ImageBox_01_1BE1B6BCArg2.MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
            global::Tizen.NUI.Xaml.XamlServiceProvider _componentC_ImageBox_01_1BE1B6BCProvider = new global::Tizen.NUI.Xaml.XamlServiceProvider();
            global::Tizen.NUI.Xaml.SimpleValueTargetProvider _componentC_ImageBox_01_1BE1B6BCTarget = new global::Tizen.NUI.Xaml.SimpleValueTargetProvider(new object[] { _componentC_ImageBox_01_1BE1B6BCArg2, _componentL_FlexH_5B7F7189Arg2, mInfo_Area2_L_FlexH_61D87E63, }, global::Tizen.TV.FLUX.Component.ImageBox.ResourceUrlProperty);
            _componentC_ImageBox_01_1BE1B6BCProvider.Add(typeof(global::Tizen.NUI.Xaml.IProvideValueTarget), _componentC_ImageBox_01_1BE1B6BCTarget);
            _componentC_ImageBox_01_1BE1B6BCProvider.Add(typeof(global::Tizen.NUI.Xaml.IReferenceProvider), _componentC_ImageBox_01_1BE1B6BCTarget);
            global::Tizen.NUI.Xaml.XmlNamespaceResolver _componentC_ImageBox_01_1BE1B6BCResolver = new global::Tizen.NUI.Xaml.XmlNamespaceResolver();
            _componentC_ImageBox_01_1BE1B6BCResolver.Add("", "http://tizen.org/Tizen.NUI/2018/XAML");
            _componentC_ImageBox_01_1BE1B6BCResolver.Add("nui", "clr-namespace:Tizen.NUI;assembly=Tizen.NUI");
            _componentC_ImageBox_01_1BE1B6BCResolver.Add("b", "clr-namespace:Tizen.NUI.BaseComponents;assembly=Tizen.NUI");
            _componentC_ImageBox_01_1BE1B6BCResolver.Add("bd", "clr-namespace:Tizen.NUI.Binding;assembly=Tizen.NUI");
            _componentC_ImageBox_01_1BE1B6BCResolver.Add("fl", "clr-namespace:Tizen.TV.FLUX;assembly=Tizen.TV.FLUX");
            _componentC_ImageBox_01_1BE1B6BCResolver.Add("flc", "clr-namespace:Tizen.TV.FLUX.Component;assembly=Tizen.TV.FLUX.Component");
            _componentC_ImageBox_01_1BE1B6BCResolver.Add("uic", "clr-namespace:Tizen.TV.UIFW.UIConfig;assembly=Tizen.TV.UIFW.UIConfig");
            _componentC_ImageBox_01_1BE1B6BCResolver.Add("l", "clr-namespace:Tizen.TV.Prism.CH_Manager");
            _componentC_ImageBox_01_1BE1B6BCResolver.Add("scg", "clr-namespace:System.Collections.Generic;assembly=mscorlib");
            _componentC_ImageBox_01_1BE1B6BCResolver.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            _componentC_ImageBox_01_1BE1B6BCProvider.Add(typeof(global::Tizen.NUI.Xaml.IXamlTypeResolver), new global::Tizen.NUI.Xaml.XamlTypeResolver(_componentC_ImageBox_01_1BE1B6BCResolver, typeof(global::Tizen.TV.Prism.CH_Manager.Info_Area2_L_FlexH_61D87E63).Assembly));
            _componentC_ImageBox_01_1BE1B6BCProvider.Add(typeof(global::Tizen.NUI.Xaml.IXmlLineInfoProvider), new global::Tizen.NUI.Xaml.XmlLineInfoProvider(new global::Tizen.NUI.Xaml.XmlLineInfo(83, 163)));
            _componentC_ImageBox_01_1BE1B6BCArg2.ResourceUrl = ((global::Tizen.NUI.Xaml.IMarkupExtension<string>)new global::Tizen.TV.UIFW.UIConfig.XamlResourceUtility
            {
                FileName = "i_icon_info_dynamicadd.svg",
                IsAppResource = false,
            }).ProvideValue(_componentC_ImageBox_01_1BE1B6BCProvider);
            _componentC_ImageBox_01_1BE1B6BCArg2.ScaleType = global::Tizen.TV.FLUX.Component.ImageBox.ScaleTypes.Fill;
            _componentC_ImageBox_01_1BE1B6BCArg2.CropToMask = true;
            _componentC_ImageBox_01_1BE1B6BCArg2.LayoutParam = new global::Tizen.TV.FLUX.Component.LayoutItemParam
            {
                WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed,
                HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed,
            };
            ((global::Tizen.TV.FLUX.Component.ThemeColor)_componentC_ImageBox_01_1BE1B6BCArg2.GetValue(global::Tizen.TV.FLUX.Component.Component.ThemeColorProperty)).Add(new global::Tizen.TV.FLUX.Component.KeyValueOfThemeColor
            {
                PropertyName = "OverlayColor",
                ColorType = global::Tizen.TV.FLUX.Component.ThemeColorType.Chip,
                ColorValue = "CC_Basic160",
            });
            _componentL_FlexH_5B7F7189Arg2.Add(_componentC_ImageBox_01_1BE1B6BCArg2);
            _componentC_ImageBox_01_2A4C461DArg2.Name = "_componentC_ImageBox_01_2A4C461D";
            _componentC_ImageBox_01_2A4C461DArg2.UnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("5, 3");
            _componentC_ImageBox_01_2A4C461DArg2.MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
            _componentC_ImageBox_01_2A4C461DArg2.MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
            global::Tizen.NUI.Xaml.XamlServiceProvider _componentC_ImageBox_01_2A4C461DProvider = new global::Tizen.NUI.Xaml.XamlServiceProvider();
            global::Tizen.NUI.Xaml.SimpleValueTargetProvider _componentC_ImageBox_01_2A4C461DTarget = new global::Tizen.NUI.Xaml.SimpleValueTargetProvider(new object[] { _componentC_ImageBox_01_2A4C461DArg2, _componentL_FlexH_5B7F7189Arg2, mInfo_Area2_L_FlexH_61D87E63, }, global::Tizen.TV.FLUX.Component.ImageBox.ResourceUrlProperty);
            _componentC_ImageBox_01_2A4C461DProvider.Add(typeof(global::Tizen.NUI.Xaml.IProvideValueTarget), _componentC_ImageBox_01_2A4C461DTarget);
            _componentC_ImageBox_01_2A4C461DProvider.Add(typeof(global::Tizen.NUI.Xaml.IReferenceProvider), _componentC_ImageBox_01_2A4C461DTarget);
            global::Tizen.NUI.Xaml.XmlNamespaceResolver _componentC_ImageBox_01_2A4C461DResolver = new global::Tizen.NUI.Xaml.XmlNamespaceResolver();
            _componentC_ImageBox_01_2A4C461DResolver.Add("", "http://tizen.org/Tizen.NUI/2018/XAML");
            _componentC_ImageBox_01_2A4C461DResolver.Add("nui", "clr-namespace:Tizen.NUI;assembly=Tizen.NUI");
            _componentC_ImageBox_01_2A4C461DResolver.Add("b", "clr-namespace:Tizen.NUI.BaseComponents;assembly=Tizen.NUI");
            _componentC_ImageBox_01_2A4C461DResolver.Add("bd", "clr-namespace:Tizen.NUI.Binding;assembly=Tizen.NUI");
            _componentC_ImageBox_01_2A4C461DResolver.Add("fl", "clr-namespace:Tizen.TV.FLUX;assembly=Tizen.TV.FLUX");
            _componentC_ImageBox_01_2A4C461DResolver.Add("flc", "clr-namespace:Tizen.TV.FLUX.Component;assembly=Tizen.TV.FLUX.Component");
            _componentC_ImageBox_01_2A4C461DResolver.Add("uic", "clr-namespace:Tizen.TV.UIFW.UIConfig;assembly=Tizen.TV.UIFW.UIConfig");
            _componentC_ImageBox_01_2A4C461DResolver.Add("l", "clr-namespace:Tizen.TV.Prism.CH_Manager");
            _componentC_ImageBox_01_2A4C461DResolver.Add("scg", "clr-namespace:System.Collections.Generic;assembly=mscorlib");
            _componentC_ImageBox_01_2A4C461DResolver.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            _componentC_ImageBox_01_2A4C461DProvider.Add(typeof(global::Tizen.NUI.Xaml.IXamlTypeResolver), new global::Tizen.NUI.Xaml.XamlTypeResolver(_componentC_ImageBox_01_2A4C461DResolver, typeof(global::Tizen.TV.Prism.CH_Manager.Info_Area2_L_FlexH_61D87E63).Assembly));
            _componentC_ImageBox_01_2A4C461DProvider.Add(typeof(global::Tizen.NUI.Xaml.IXmlLineInfoProvider), new global::Tizen.NUI.Xaml.XmlLineInfoProvider(new global::Tizen.NUI.Xaml.XmlLineInfo(91, 163)));
            _componentC_ImageBox_01_2A4C461DArg2.ResourceUrl = ((global::Tizen.NUI.Xaml.IMarkupExtension<string>)new global::Tizen.TV.UIFW.UIConfig.XamlResourceUtility
            {
                FileName = "i_icon_info_169.svg",
                IsAppResource = false,
            }).ProvideValue(_componentC_ImageBox_01_2A4C461DProvider);
            _componentC_ImageBox_01_2A4C461DArg2.ScaleType = global::Tizen.TV.FLUX.Component.ImageBox.ScaleTypes.Fill;
            _componentC_ImageBox_01_2A4C461DArg2.CropToMask = true;
            _componentC_ImageBox_01_2A4C461DArg2.LayoutParam = new global::Tizen.TV.FLUX.Component.LayoutItemParam
            {
                WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed,
                HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed,
            };
            ((global::Tizen.TV.FLUX.Component.ThemeColor)_componentC_ImageBox_01_2A4C461DArg2.GetValue(global::Tizen.TV.FLUX.Component.Component.ThemeColorProperty)).Add(new global::Tizen.TV.FLUX.Component.KeyValueOfThemeColor
            {
                PropertyName = "OverlayColor",
                ColorType = global::Tizen.TV.FLUX.Component.ThemeColorType.Chip,
                ColorValue = "CC_Basic160",
            });
            _componentL_FlexH_5B7F7189Arg2.Add(_componentC_ImageBox_01_2A4C461DArg2);
            _componentC_ImageBox_01_46CB547CArg2.Name = "_componentC_ImageBox_01_46CB547C";
            _componentC_ImageBox_01_46CB547CArg2.UnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("5, 3");
            _componentC_ImageBox_01_46CB547CArg2.MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
            _componentC_ImageBox_01_46CB547CArg2.MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
            global::Tizen.NUI.Xaml.XamlServiceProvider _componentC_ImageBox_01_46CB547CProvider = new global::Tizen.NUI.Xaml.XamlServiceProvider();
            global::Tizen.NUI.Xaml.SimpleValueTargetProvider _componentC_ImageBox_01_46CB547CTarget = new global::Tizen.NUI.Xaml.SimpleValueTargetProvider(new object[] { _componentC_ImageBox_01_46CB547CArg2, _componentL_FlexH_5B7F7189Arg2, mInfo_Area2_L_FlexH_61D87E63, }, global::Tizen.TV.FLUX.Component.ImageBox.ResourceUrlProperty);
            _componentC_ImageBox_01_46CB547CProvider.Add(typeof(global::Tizen.NUI.Xaml.IProvideValueTarget), _componentC_ImageBox_01_46CB547CTarget);
            _componentC_ImageBox_01_46CB547CProvider.Add(typeof(global::Tizen.NUI.Xaml.IReferenceProvider), _componentC_ImageBox_01_46CB547CTarget);
            global::Tizen.NUI.Xaml.XmlNamespaceResolver _componentC_ImageBox_01_46CB547CResolver = new global::Tizen.NUI.Xaml.XmlNamespaceResolver();
            _componentC_ImageBox_01_46CB547CResolver.Add("", "http://tizen.org/Tizen.NUI/2018/XAML");
            _componentC_ImageBox_01_46CB547CResolver.Add("nui", "clr-namespace:Tizen.NUI;assembly=Tizen.NUI");
            _componentC_ImageBox_01_46CB547CResolver.Add("b", "clr-namespace:Tizen.NUI.BaseComponents;assembly=Tizen.NUI");
            _componentC_ImageBox_01_46CB547CResolver.Add("bd", "clr-namespace:Tizen.NUI.Binding;assembly=Tizen.NUI");
            _componentC_ImageBox_01_46CB547CResolver.Add("fl", "clr-namespace:Tizen.TV.FLUX;assembly=Tizen.TV.FLUX");
            _componentC_ImageBox_01_46CB547CResolver.Add("flc", "clr-namespace:Tizen.TV.FLUX.Component;assembly=Tizen.TV.FLUX.Component");
            _componentC_ImageBox_01_46CB547CResolver.Add("uic", "clr-namespace:Tizen.TV.UIFW.UIConfig;assembly=Tizen.TV.UIFW.UIConfig");
            _componentC_ImageBox_01_46CB547CResolver.Add("l", "clr-namespace:Tizen.TV.Prism.CH_Manager");
            _componentC_ImageBox_01_46CB547CResolver.Add("scg", "clr-namespace:System.Collections.Generic;assembly=mscorlib");
            _componentC_ImageBox_01_46CB547CResolver.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            _componentC_ImageBox_01_46CB547CProvider.Add(typeof(global::Tizen.NUI.Xaml.IXamlTypeResolver), new global::Tizen.NUI.Xaml.XamlTypeResolver(_componentC_ImageBox_01_46CB547CResolver, typeof(global::Tizen.TV.Prism.CH_Manager.Info_Area2_L_FlexH_61D87E63).Assembly));
            _componentC_ImageBox_01_46CB547CProvider.Add(typeof(global::Tizen.NUI.Xaml.IXmlLineInfoProvider), new global::Tizen.NUI.Xaml.XmlLineInfoProvider(new global::Tizen.NUI.Xaml.XmlLineInfo(99, 163)));
            _componentC_ImageBox_01_46CB547CArg2.ResourceUrl = ((global::Tizen.NUI.Xaml.IMarkupExtension<string>)new global::Tizen.TV.UIFW.UIConfig.XamlResourceUtility
            {
                FileName = "i_icon_info_1080p.svg",
                IsAppResource = false,
            }).ProvideValue(_componentC_ImageBox_01_46CB547CProvider);
            _componentC_ImageBox_01_46CB547CArg2.ScaleType = global::Tizen.TV.FLUX.Component.ImageBox.ScaleTypes.Fill;
            _componentC_ImageBox_01_46CB547CArg2.CropToMask = true;
            _componentC_ImageBox_01_46CB547CArg2.LayoutParam = new global::Tizen.TV.FLUX.Component.LayoutItemParam
            {
                WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed,
                HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed,
            };
            ((global::Tizen.TV.FLUX.Component.ThemeColor)_componentC_ImageBox_01_46CB547CArg2.GetValue(global::Tizen.TV.FLUX.Component.Component.ThemeColorProperty)).Add(new global::Tizen.TV.FLUX.Component.KeyValueOfThemeColor
            {
                PropertyName = "OverlayColor",
                ColorType = global::Tizen.TV.FLUX.Component.ThemeColorType.Chip,
                ColorValue = "CC_Basic160",
            });
            _componentL_FlexH_5B7F7189Arg2.Add(_componentC_ImageBox_01_46CB547CArg2);
            _componentC_ImageBox_01_B008CC83Arg2.Name = "_componentC_ImageBox_01_B008CC83";
            _componentC_ImageBox_01_B008CC83Arg2.UnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("5, 3");
            _componentC_ImageBox_01_B008CC83Arg2.MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
            _componentC_ImageBox_01_B008CC83Arg2.MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
            global::Tizen.NUI.Xaml.XamlServiceProvider _componentC_ImageBox_01_B008CC83Provider = new global::Tizen.NUI.Xaml.XamlServiceProvider();
            global::Tizen.NUI.Xaml.SimpleValueTargetProvider _componentC_ImageBox_01_B008CC83Target = new global::Tizen.NUI.Xaml.SimpleValueTargetProvider(new object[] { _componentC_ImageBox_01_B008CC83Arg2, _componentL_FlexH_5B7F7189Arg2, mInfo_Area2_L_FlexH_61D87E63, }, global::Tizen.TV.FLUX.Component.ImageBox.ResourceUrlProperty);
            _componentC_ImageBox_01_B008CC83Provider.Add(typeof(global::Tizen.NUI.Xaml.IProvideValueTarget), _componentC_ImageBox_01_B008CC83Target);
            _componentC_ImageBox_01_B008CC83Provider.Add(typeof(global::Tizen.NUI.Xaml.IReferenceProvider), _componentC_ImageBox_01_B008CC83Target);
            global::Tizen.NUI.Xaml.XmlNamespaceResolver _componentC_ImageBox_01_B008CC83Resolver = new global::Tizen.NUI.Xaml.XmlNamespaceResolver();
            _componentC_ImageBox_01_B008CC83Resolver.Add("", "http://tizen.org/Tizen.NUI/2018/XAML");
            _componentC_ImageBox_01_B008CC83Resolver.Add("nui", "clr-namespace:Tizen.NUI;assembly=Tizen.NUI");
            _componentC_ImageBox_01_B008CC83Resolver.Add("b", "clr-namespace:Tizen.NUI.BaseComponents;assembly=Tizen.NUI");
            _componentC_ImageBox_01_B008CC83Resolver.Add("bd", "clr-namespace:Tizen.NUI.Binding;assembly=Tizen.NUI");
            _componentC_ImageBox_01_B008CC83Resolver.Add("fl", "clr-namespace:Tizen.TV.FLUX;assembly=Tizen.TV.FLUX");
            _componentC_ImageBox_01_B008CC83Resolver.Add("flc", "clr-namespace:Tizen.TV.FLUX.Component;assembly=Tizen.TV.FLUX.Component");
            _componentC_ImageBox_01_B008CC83Resolver.Add("uic", "clr-namespace:Tizen.TV.UIFW.UIConfig;assembly=Tizen.TV.UIFW.UIConfig");
            _componentC_ImageBox_01_B008CC83Resolver.Add("l", "clr-namespace:Tizen.TV.Prism.CH_Manager");
            _componentC_ImageBox_01_B008CC83Resolver.Add("scg", "clr-namespace:System.Collections.Generic;assembly=mscorlib");
            _componentC_ImageBox_01_B008CC83Resolver.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            _componentC_ImageBox_01_B008CC83Provider.Add(typeof(global::Tizen.NUI.Xaml.IXamlTypeResolver), new global::Tizen.NUI.Xaml.XamlTypeResolver(_componentC_ImageBox_01_B008CC83Resolver, typeof(global::Tizen.TV.Prism.CH_Manager.Info_Area2_L_FlexH_61D87E63).Assembly));
            _componentC_ImageBox_01_B008CC83Provider.Add(typeof(global::Tizen.NUI.Xaml.IXmlLineInfoProvider), new global::Tizen.NUI.Xaml.XmlLineInfoProvider(new global::Tizen.NUI.Xaml.XmlLineInfo(107, 163)));
            _componentC_ImageBox_01_B008CC83Arg2.ResourceUrl = ((global::Tizen.NUI.Xaml.IMarkupExtension<string>)new global::Tizen.TV.UIFW.UIConfig.XamlResourceUtility
            {
                FileName = "i_icon_info_hd.svg",
                IsAppResource = false,
            }).ProvideValue(_componentC_ImageBox_01_B008CC83Provider);
            _componentC_ImageBox_01_B008CC83Arg2.ScaleType = global::Tizen.TV.FLUX.Component.ImageBox.ScaleTypes.Fill;
            _componentC_ImageBox_01_B008CC83Arg2.CropToMask = true;
            _componentC_ImageBox_01_B008CC83Arg2.LayoutParam = new global::Tizen.TV.FLUX.Component.LayoutItemParam
            {
                WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed,
                HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed,
            };
            ((global::Tizen.TV.FLUX.Component.ThemeColor)_componentC_ImageBox_01_B008CC83Arg2.GetValue(global::Tizen.TV.FLUX.Component.Component.ThemeColorProperty)).Add(new global::Tizen.TV.FLUX.Component.KeyValueOfThemeColor
            {
                PropertyName = "OverlayColor",
                ColorType = global::Tizen.TV.FLUX.Component.ThemeColorType.Chip,
                ColorValue = "CC_Basic160",
            });
            _componentL_FlexH_5B7F7189Arg2.Add(_componentC_ImageBox_01_B008CC83Arg2);
            _componentC_ImageBox_01_6C2BDA88Arg2.Name = "_componentC_ImageBox_01_6C2BDA88";
            _componentC_ImageBox_01_6C2BDA88Arg2.UnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("5, 3");
            _componentC_ImageBox_01_6C2BDA88Arg2.MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
            _componentC_ImageBox_01_6C2BDA88Arg2.MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
            global::Tizen.NUI.Xaml.XamlServiceProvider _componentC_ImageBox_01_6C2BDA88Provider = new global::Tizen.NUI.Xaml.XamlServiceProvider();
            global::Tizen.NUI.Xaml.SimpleValueTargetProvider _componentC_ImageBox_01_6C2BDA88Target = new global::Tizen.NUI.Xaml.SimpleValueTargetProvider(new object[] { _componentC_ImageBox_01_6C2BDA88Arg2, _componentL_FlexH_5B7F7189Arg2, mInfo_Area2_L_FlexH_61D87E63, }, global::Tizen.TV.FLUX.Component.ImageBox.ResourceUrlProperty);
            _componentC_ImageBox_01_6C2BDA88Provider.Add(typeof(global::Tizen.NUI.Xaml.IProvideValueTarget), _componentC_ImageBox_01_6C2BDA88Target);
            _componentC_ImageBox_01_6C2BDA88Provider.Add(typeof(global::Tizen.NUI.Xaml.IReferenceProvider), _componentC_ImageBox_01_6C2BDA88Target);
            global::Tizen.NUI.Xaml.XmlNamespaceResolver _componentC_ImageBox_01_6C2BDA88Resolver = new global::Tizen.NUI.Xaml.XmlNamespaceResolver();
            _componentC_ImageBox_01_6C2BDA88Resolver.Add("", "http://tizen.org/Tizen.NUI/2018/XAML");
            _componentC_ImageBox_01_6C2BDA88Resolver.Add("nui", "clr-namespace:Tizen.NUI;assembly=Tizen.NUI");
            _componentC_ImageBox_01_6C2BDA88Resolver.Add("b", "clr-namespace:Tizen.NUI.BaseComponents;assembly=Tizen.NUI");
            _componentC_ImageBox_01_6C2BDA88Resolver.Add("bd", "clr-namespace:Tizen.NUI.Binding;assembly=Tizen.NUI");
            _componentC_ImageBox_01_6C2BDA88Resolver.Add("fl", "clr-namespace:Tizen.TV.FLUX;assembly=Tizen.TV.FLUX");
            _componentC_ImageBox_01_6C2BDA88Resolver.Add("flc", "clr-namespace:Tizen.TV.FLUX.Component;assembly=Tizen.TV.FLUX.Component");
            _componentC_ImageBox_01_6C2BDA88Resolver.Add("uic", "clr-namespace:Tizen.TV.UIFW.UIConfig;assembly=Tizen.TV.UIFW.UIConfig");
            _componentC_ImageBox_01_6C2BDA88Resolver.Add("l", "clr-namespace:Tizen.TV.Prism.CH_Manager");
            _componentC_ImageBox_01_6C2BDA88Resolver.Add("scg", "clr-namespace:System.Collections.Generic;assembly=mscorlib");
            _componentC_ImageBox_01_6C2BDA88Resolver.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            _componentC_ImageBox_01_6C2BDA88Provider.Add(typeof(global::Tizen.NUI.Xaml.IXamlTypeResolver), new global::Tizen.NUI.Xaml.XamlTypeResolver(_componentC_ImageBox_01_6C2BDA88Resolver, typeof(global::Tizen.TV.Prism.CH_Manager.Info_Area2_L_FlexH_61D87E63).Assembly));
            _componentC_ImageBox_01_6C2BDA88Provider.Add(typeof(global::Tizen.NUI.Xaml.IXmlLineInfoProvider), new global::Tizen.NUI.Xaml.XmlLineInfoProvider(new global::Tizen.NUI.Xaml.XmlLineInfo(115, 163)));
            _componentC_ImageBox_01_6C2BDA88Arg2.ResourceUrl = ((global::Tizen.NUI.Xaml.IMarkupExtension<string>)new global::Tizen.TV.UIFW.UIConfig.XamlResourceUtility
            {
                FileName = "i_icon_info_1080p.svg",
                IsAppResource = false,
            }).ProvideValue(_componentC_ImageBox_01_6C2BDA88Provider);
            _componentC_ImageBox_01_6C2BDA88Arg2.ScaleType = global::Tizen.TV.FLUX.Component.ImageBox.ScaleTypes.Fill;
            _componentC_ImageBox_01_6C2BDA88Arg2.CropToMask = true;
            _componentC_ImageBox_01_6C2BDA88Arg2.LayoutParam = new global::Tizen.TV.FLUX.Component.LayoutItemParam
            {
                WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed,
                HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed,
            };
            ((global::Tizen.TV.FLUX.Component.ThemeColor)_componentC_ImageBox_01_6C2BDA88Arg2.GetValue(global::Tizen.TV.FLUX.Component.Component.ThemeColorProperty)).Add(new global::Tizen.TV.FLUX.Component.KeyValueOfThemeColor
            {
                PropertyName = "OverlayColor",
                ColorType = global::Tizen.TV.FLUX.Component.ThemeColorType.Chip,
                ColorValue = "CC_Basic160",
            });
            _componentL_FlexH_5B7F7189Arg2.Add(_componentC_ImageBox_01_6C2BDA88Arg2);
            _componentC_ImageBox_01_749F8850Arg2.Name = "_componentC_ImageBox_01_749F8850";
            _componentC_ImageBox_01_749F8850Arg2.UnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("5, 3");
            _componentC_ImageBox_01_749F8850Arg2.MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
            _componentC_ImageBox_01_749F8850Arg2.MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
            global::Tizen.NUI.Xaml.XamlServiceProvider _componentC_ImageBox_01_749F8850Provider = new global::Tizen.NUI.Xaml.XamlServiceProvider();
            global::Tizen.NUI.Xaml.SimpleValueTargetProvider _componentC_ImageBox_01_749F8850Target = new global::Tizen.NUI.Xaml.SimpleValueTargetProvider(new object[] { _componentC_ImageBox_01_749F8850Arg2, _componentL_FlexH_5B7F7189Arg2, mInfo_Area2_L_FlexH_61D87E63, }, global::Tizen.TV.FLUX.Component.ImageBox.ResourceUrlProperty);
            _componentC_ImageBox_01_749F8850Provider.Add(typeof(global::Tizen.NUI.Xaml.IProvideValueTarget), _componentC_ImageBox_01_749F8850Target);
            _componentC_ImageBox_01_749F8850Provider.Add(typeof(global::Tizen.NUI.Xaml.IReferenceProvider), _componentC_ImageBox_01_749F8850Target);
            global::Tizen.NUI.Xaml.XmlNamespaceResolver _componentC_ImageBox_01_749F8850Resolver = new global::Tizen.NUI.Xaml.XmlNamespaceResolver();
            _componentC_ImageBox_01_749F8850Resolver.Add("", "http://tizen.org/Tizen.NUI/2018/XAML");
            _componentC_ImageBox_01_749F8850Resolver.Add("nui", "clr-namespace:Tizen.NUI;assembly=Tizen.NUI");
            _componentC_ImageBox_01_749F8850Resolver.Add("b", "clr-namespace:Tizen.NUI.BaseComponents;assembly=Tizen.NUI");
            _componentC_ImageBox_01_749F8850Resolver.Add("bd", "clr-namespace:Tizen.NUI.Binding;assembly=Tizen.NUI");
            _componentC_ImageBox_01_749F8850Resolver.Add("fl", "clr-namespace:Tizen.TV.FLUX;assembly=Tizen.TV.FLUX");
            _componentC_ImageBox_01_749F8850Resolver.Add("flc", "clr-namespace:Tizen.TV.FLUX.Component;assembly=Tizen.TV.FLUX.Component");
            _componentC_ImageBox_01_749F8850Resolver.Add("uic", "clr-namespace:Tizen.TV.UIFW.UIConfig;assembly=Tizen.TV.UIFW.UIConfig");
            _componentC_ImageBox_01_749F8850Resolver.Add("l", "clr-namespace:Tizen.TV.Prism.CH_Manager");
            _componentC_ImageBox_01_749F8850Resolver.Add("scg", "clr-namespace:System.Collections.Generic;assembly=mscorlib");
            _componentC_ImageBox_01_749F8850Resolver.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            _componentC_ImageBox_01_749F8850Provider.Add(typeof(global::Tizen.NUI.Xaml.IXamlTypeResolver), new global::Tizen.NUI.Xaml.XamlTypeResolver(_componentC_ImageBox_01_749F8850Resolver, typeof(global::Tizen.TV.Prism.CH_Manager.Info_Area2_L_FlexH_61D87E63).Assembly));
            _componentC_ImageBox_01_749F8850Provider.Add(typeof(global::Tizen.NUI.Xaml.IXmlLineInfoProvider), new global::Tizen.NUI.Xaml.XmlLineInfoProvider(new global::Tizen.NUI.Xaml.XmlLineInfo(123, 163)));
            _componentC_ImageBox_01_749F8850Arg2.ResourceUrl = ((global::Tizen.NUI.Xaml.IMarkupExtension<string>)new global::Tizen.TV.UIFW.UIConfig.XamlResourceUtility
            {
                FileName = "i_icon_info_hd.svg",
                IsAppResource = false,
            }).ProvideValue(_componentC_ImageBox_01_749F8850Provider);
            _componentC_ImageBox_01_749F8850Arg2.ScaleType = global::Tizen.TV.FLUX.Component.ImageBox.ScaleTypes.Fill;
            _componentC_ImageBox_01_749F8850Arg2.CropToMask = true;
            _componentC_ImageBox_01_749F8850Arg2.LayoutParam = new global::Tizen.TV.FLUX.Component.LayoutItemParam
            {
                WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed,
                HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed,
            };
            ((global::Tizen.TV.FLUX.Component.ThemeColor)_componentC_ImageBox_01_749F8850Arg2.GetValue(global::Tizen.TV.FLUX.Component.Component.ThemeColorProperty)).Add(new global::Tizen.TV.FLUX.Component.KeyValueOfThemeColor
            {
                PropertyName = "OverlayColor",
                ColorType = global::Tizen.TV.FLUX.Component.ThemeColorType.Chip,
                ColorValue = "CC_Basic160",
            });
            _componentL_FlexH_5B7F7189Arg2.Add(_componentC_ImageBox_01_749F8850Arg2);
            this.Add(_componentL_FlexH_5B7F7189Arg2);
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private string GetEXamlPath()
        {
            // Returns null, and `__InitComponentRuntime` passes that value on as the relative
            // eXaml path.
            return null;
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private void RemoveEventsInXaml()
        {
            // The null-conditional call does nothing if `InitializeComponent` never created the
            // holder.
            ___Info_Of_RemoveEvent___?.Call();
        }

        /// <summary>
        /// Reached from `Dispose` on explicit disposal: first detaches events, then disposes the
        /// elements, then drops every element reference.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        internal void ExitXaml()
        {
            RemoveEventsInXaml();
            // Disposes the elements while the fields still point at them; the fields are cleared
            // only afterwards.
            global::Tizen.NUI.EXaml.EXamlExtensions.DisposeXamlElements(this);
            eXamlData = null;
            // Every element field is nulled, the self reference included;
            // `___Info_Of_RemoveEvent___` is left as it is.
            mInfo_Area2_L_FlexH_61D87E63 = null;
            _componentC_ImageBox_01_F73C3C4A = null;
            _componentC_TextBoxSingleLine_01_ABDC2642 = null;
            _componentL_FlexH_F1AC0318 = null;
            _componentC_ProgressBarWide_02_4339AEF3 = null;
            _componentC_TextBoxSingleLine_01_1878E83A = null;
            _componentL_FlexH_5B7F7189 = null;
            _componentC_ImageBox_01_1BE1B6BC = null;
            _componentC_ImageBox_01_2A4C461D = null;
            _componentC_ImageBox_01_46CB547C = null;
            _componentC_ImageBox_01_B008CC83 = null;
            _componentC_ImageBox_01_6C2BDA88 = null;
            _componentC_ImageBox_01_749F8850 = null;
        }

        /// <summary>
        /// Fills the same fields as `InitializeComponent`, but by loading from eXaml and then
        /// looking up each element by name. A renamed element must be changed in the markup and in
        /// these lookup strings together.
        /// </summary>
        private void __InitComponentRuntime()
        {
            // Runs before the lookups below, because they search this instance's name scope for
            // the loaded elements.
            eXamlData = global::Tizen.NUI.EXaml.EXamlExtensions.LoadFromEXamlByRelativePath<global::Tizen.TV.Prism.CH_Manager.Info_Area2_L_FlexH_61D87E63>(this, GetEXamlPath());
            mInfo_Area2_L_FlexH_61D87E63 = ((global::Tizen.TV.FLUX.Component.Layout)global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "mInfo_Area2_L_FlexH_61D87E63"));
            _componentC_ImageBox_01_F73C3C4A = ((global::Tizen.TV.FLUX.Component.ImageBox)global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ImageBox>(this, "_componentC_ImageBox_01_F73C3C4A"));
            _componentC_TextBoxSingleLine_01_ABDC2642 = ((global::Tizen.TV.FLUX.Component.TextBox)global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.TextBox>(this, "_componentC_TextBoxSingleLine_01_ABDC2642"));
            _componentL_FlexH_F1AC0318 = ((global::Tizen.TV.FLUX.Component.Layout)global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "_componentL_FlexH_F1AC0318"));
            _componentC_ProgressBarWide_02_4339AEF3 = ((global::Tizen.TV.FLUX.Component.ProgressBarWide)global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ProgressBarWide>(this, "_componentC_ProgressBarWide_02_4339AEF3"));
            _componentC_TextBoxSingleLine_01_1878E83A = ((global::Tizen.TV.FLUX.Component.TextBox)global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.TextBox>(this, "_componentC_TextBoxSingleLine_01_1878E83A"));
            _componentL_FlexH_5B7F7189 = ((global::Tizen.TV.FLUX.Component.Layout)global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "_componentL_FlexH_5B7F7189"));
            _componentC_ImageBox_01_1BE1B6BC = ((global::Tizen.TV.FLUX.Component.ImageBox)global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ImageBox>(this, "_componentC_ImageBox_01_1BE1B6BC"));
            _componentC_ImageBox_01_2A4C461D = ((global::Tizen.TV.FLUX.Component.ImageBox)global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ImageBox>(this, "_componentC_ImageBox_01_2A4C461D"));
            _componentC_ImageBox_01_46CB547C = ((global::Tizen.TV.FLUX.Component.ImageBox)global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ImageBox>(this, "_componentC_ImageBox_01_46CB547C"));
            _componentC_ImageBox_01_B008CC83 = ((global::Tizen.TV.FLUX.Component.ImageBox)global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ImageBox>(this, "_componentC_ImageBox_01_B008CC83"));
            _componentC_ImageBox_01_6C2BDA88 = ((global::Tizen.TV.FLUX.Component.ImageBox)global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ImageBox>(this, "_componentC_ImageBox_01_6C2BDA88"));
            _componentC_ImageBox_01_749F8850 = ((global::Tizen.TV.FLUX.Component.ImageBox)global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ImageBox>(this, "_componentC_ImageBox_01_749F8850"));
        }

        /// <summary>
        /// Holder that `RemoveEventsInXaml` calls into; both its constructor and `Call` have empty
        /// bodies.
        /// </summary>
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
