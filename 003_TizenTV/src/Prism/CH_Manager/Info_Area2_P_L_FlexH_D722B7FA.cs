/*
 * Builds a fixed horizontal info strip in code: a logo image, a program title text, a progress
 * bar, a separator text, and a nested horizontal layout holding four icons. The constructor runs
 * InitializeComponent, which creates every child, registers it by name in a NameScope, stores it
 * in its public field, sizes and styles it through shared helpers, and adds it to this layout.
 * Image sources go through ProvideResourceUrl, which builds a XAML service context for
 * XamlResourceUtility. On explicit disposal, ExitXaml releases the XAML elements and clears the
 * child fields before the base class disposes.
 */
namespace Tizen.TV.Prism.CH_Manager
{
    using System;
    using global::System.Reflection;
    using Tizen.NUI.Xaml;
    using Tizen.NUI.Binding;
    using Tizen.NUI.Binding.Internals;
    using Tizen.NUI;
    using Tizen.NUI.BaseComponents;
    using Tizen.NUI.EXaml;
    using Component = Tizen.TV.FLUX.Component.Component;
    using Tizen.TV.FLUX;
    using Tizen.TV.FLUX.Component;
    using Tizen.TV.UIFW.UIConfig;

    [XamlFilePath("XAML/Info_Area2_P_L_FlexH_D722B7FA.xaml")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class Info_Area2_P_L_FlexH_D722B7FA : Tizen.TV.FLUX.Component.Layout
    {
        /// <summary>
        /// Set to this in InitializeComponent, so the root can be reached through the same
        /// name-based field pattern as the children.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Tizen.TV.FLUX.Component.Layout mInfo_Area2_P_L_FlexH_D722B7FA;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_7DBAF164;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Tizen.TV.FLUX.Component.TextBox _componentC_TextBoxSingleLine_01_7718DF54;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Tizen.TV.FLUX.Component.ProgressBarWide _componentC_ProgressBarWide_02_56EA00C0;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Tizen.TV.FLUX.Component.TextBox _componentC_TextBoxSingleLine_01_9DC4D748;
        /// <summary>
        /// Nested horizontal layout; the four icon fields below are its children, not direct
        /// children of this layout.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Tizen.TV.FLUX.Component.Layout _componentL_FlexH_1E16F640;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_1E1FC235;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_1E517C35;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_9DC3EAB7;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_AB0FE9B8;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private object eXamlData;
        /// <summary>
        /// Created first in InitializeComponent; RemoveEventsInXaml uses a null-conditional call,
        /// so disposal still works if it was never set.
        /// </summary>
        private ___Type___For___RemoveEvent___ ___Info_Of_RemoveEvent___;

        /// <summary>
        /// The FlexH base layout type makes this view place its direct children in a horizontal
        /// row.
        /// </summary>
        public Info_Area2_P_L_FlexH_D722B7FA() : base(LayoutTypes.FlexH)
        {
            // Must run first: the later steps and any subclass logic expect the children and their
            // fields to exist.
            InitializeComponent();
            SetProperties();
            // Hook for subclasses, run after the children are built but before the layout is
            // computed.
            InitializeAppLogic();
            // Runs last so the layout reflects all sizes, parameters and subclass changes made
            // above.
            this.UpdateLayout();
        }

        protected virtual void InitializeAppLogic()
        {
        }

        private void SetProperties()
        {
        }

        /// <summary>
        /// Repeated calls return early through the Disposed check, so ExitXaml never runs twice for
        /// one instance.
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            if (Disposed)
            {
                return;
            }

            // Child elements are released only on explicit disposal, which is the path where
            // touching other managed objects is valid; other dispose types go straight to the
            // base.
            if (type == DisposeTypes.Explicit)
            {
                ExitXaml();
            }

            base.Dispose(type);
        }

        /// <summary>
        /// Order matters: every child is created and flagged first, then named, stored in fields,
        /// configured, and added with this.Add. The order of the Add calls (logo, program text,
        /// progress bar, separator, icon layout) sets their left-to-right order in the row. The
        /// root's UnitSize, MinimumUnitSize and MaximumUnitSize all share the first value 125.
        /// Icons are added to iconLayout inside ConfigureIcon, not to this.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private void InitializeComponent()
        {
            ___Info_Of_RemoveEvent___ = new ___Type___For___RemoveEvent___();

            ImageBox logoImage = MarkCreatedByXaml(new ImageBox());
            TextBox programText = MarkCreatedByXaml(new TextBox("C_TextBoxSingleLine_01"));
            ProgressBarWide progressBar = MarkCreatedByXaml(new ProgressBarWide("C_ProgressBarWide_02"));
            TextBox separatorText = MarkCreatedByXaml(new TextBox("C_TextBoxSingleLine_01"));
            ImageBox dynamicAddIcon = MarkCreatedByXaml(new ImageBox());
            ImageBox aspectRatioIcon = MarkCreatedByXaml(new ImageBox());
            ImageBox resolutionIcon = MarkCreatedByXaml(new ImageBox());
            ImageBox hdIcon = MarkCreatedByXaml(new ImageBox());
            Tizen.TV.FLUX.Component.Layout iconLayout = MarkCreatedByXaml(new Tizen.TV.FLUX.Component.Layout(LayoutTypes.FlexH));
            this.IsCreateByXaml = true;

            var nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);
            RegisterXamlName(nameScope, "mInfo_Area2_P_L_FlexH_D722B7FA", this);
            RegisterXamlName(nameScope, "_componentC_ImageBox_01_7DBAF164", logoImage);
            RegisterXamlName(nameScope, "_componentC_TextBoxSingleLine_01_7718DF54", programText);
            RegisterXamlName(nameScope, "_componentC_ProgressBarWide_02_56EA00C0", progressBar);
            RegisterXamlName(nameScope, "_componentC_TextBoxSingleLine_01_9DC4D748", separatorText);
            RegisterXamlName(nameScope, "_componentL_FlexH_1E16F640", iconLayout);
            RegisterXamlName(nameScope, "_componentC_ImageBox_01_1E1FC235", dynamicAddIcon);
            RegisterXamlName(nameScope, "_componentC_ImageBox_01_1E517C35", aspectRatioIcon);
            RegisterXamlName(nameScope, "_componentC_ImageBox_01_9DC3EAB7", resolutionIcon);
            RegisterXamlName(nameScope, "_componentC_ImageBox_01_AB0FE9B8", hdIcon);

            this.mInfo_Area2_P_L_FlexH_D722B7FA = this;
            this._componentC_ImageBox_01_7DBAF164 = logoImage;
            this._componentC_TextBoxSingleLine_01_7718DF54 = programText;
            this._componentC_ProgressBarWide_02_56EA00C0 = progressBar;
            this._componentC_TextBoxSingleLine_01_9DC4D748 = separatorText;
            this._componentL_FlexH_1E16F640 = iconLayout;
            this._componentC_ImageBox_01_1E1FC235 = dynamicAddIcon;
            this._componentC_ImageBox_01_1E517C35 = aspectRatioIcon;
            this._componentC_ImageBox_01_9DC3EAB7 = resolutionIcon;
            this._componentC_ImageBox_01_AB0FE9B8 = hdIcon;

            this.Name = "Info_Area2_P_L_FlexH_D722B7FA";
            this.UnitSize = ParseUnitSize("125, 5");
            this.MinimumUnitSize = ParseUnitSize("125, -99999");
            this.MaximumUnitSize = ParseUnitSize("125, -99999");
            this.LayoutParam = CreateFlexLayoutParam();

            SetNameAndUnitSizes(logoImage, "_componentC_ImageBox_01_7DBAF164", "15, 4", "0, 0", "0, 0");
            logoImage.ResourceUrl = ProvideResourceUrl("epg_logo_title_nextgentv.png", true, new object[] { logoImage, this }, 16, 162);
            logoImage.ScaleType = ImageBox.ScaleTypes.Fill;
            logoImage.CropToMask = true;
            var logoParam = new LayoutItemParam();
            logoParam.WidthResizePolicy = ResizePolicyTypes.Wrap;
            logoParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
            ((ComponentBase)logoImage).LayoutParam = logoParam;
            this.Add((View)logoImage);

            SetNameAndUnitSizes(programText, "_componentC_TextBoxSingleLine_01_7718DF54", "20, 5", "0, 0", "64, 0");
            ConfigureTextBox(programText, "Program", 3);
            this.Add((View)programText);

            SetNameAndUnitSizes(progressBar, "_componentC_ProgressBarWide_02_56EA00C0", "18, 1", "0, 0", "18, 0");
            progressBar.RootLayoutAlignment = Aligns.RightCenter;
            progressBar.RootLayoutItemGap = 2;
            var progressParam = new LayoutItemParam();
            progressParam.WidthResizePolicy = ResizePolicyTypes.Wrap;
            progressParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
            progressParam.ExpandWidthToUIArea = false;
            ((ComponentBase)progressBar).LayoutParam = progressParam;
            var progressPadding = new Tizen.TV.FLUX.Component.Padding();
            progressPadding.Top = 0;
            progressPadding.Right = 0;
            progressPadding.Bottom = 0;
            progressPadding.Left = 0;
            progressBar.RootLayoutPadding = progressPadding;
            this.Add((View)progressBar);

            SetNameAndUnitSizes(separatorText, "_componentC_TextBoxSingleLine_01_9DC4D748", "2, 5", "0, 0", "0, 0");
            ConfigureTextBox(separatorText, " | ", 1);
            this.Add((View)separatorText);

            SetNameAndUnitSizes(iconLayout, "_componentL_FlexH_1E16F640", "23, 5", "23, -99999", "23, -99999");
            iconLayout.LayoutParam = CreateFlexLayoutParam();
            ConfigureIcon(dynamicAddIcon, iconLayout, "_componentC_ImageBox_01_1E1FC235", "i_icon_info_dynamicadd.svg", 68);
            ConfigureIcon(aspectRatioIcon, iconLayout, "_componentC_ImageBox_01_1E517C35", "i_icon_info_169.svg", 76);
            ConfigureIcon(resolutionIcon, iconLayout, "_componentC_ImageBox_01_9DC3EAB7", "i_icon_info_1080p.svg", 84);
            ConfigureIcon(hdIcon, iconLayout, "_componentC_ImageBox_01_AB0FE9B8", "i_icon_info_hd.svg", 92);
            this.Add((View)iconLayout);
        }

        /// <summary>
        /// Generic so the typed instance comes back unchanged, letting construction and flagging
        /// happen in one expression.
        /// </summary>
        private static T MarkCreatedByXaml<T>(T element) where T : BindableObject
        {
            element.IsCreateByXaml = true;
            return element;
        }

        private static void RegisterXamlName(INameScope nameScope, string name, Element element)
        {
            nameScope.RegisterName(name, element);
            // A StyleId that is already set is kept; only an empty one takes the registered name.
            if (element.StyleId == null) element.StyleId = name;
        }

        private static UnitSize ParseUnitSize(string value)
        {
            // Parses text such as "15, 4" with the invariant culture, so the device's regional
            // number format cannot change the result.
            return (UnitSize)new UnitSizeTypeConverter().ConvertFromInvariantString(value);
        }

        private static void SetNameAndUnitSizes(FluxView view, string name, string unitSize, string minimumUnitSize, string maximumUnitSize)
        {
            ((View)view).Name = name;
            view.UnitSize = ParseUnitSize(unitSize);
            view.MinimumUnitSize = ParseUnitSize(minimumUnitSize);
            view.MaximumUnitSize = ParseUnitSize(maximumUnitSize);
        }

        /// <summary>
        /// Each call returns a new object, so the root and iconLayout never share one parameter
        /// instance.
        /// </summary>
        private static LayoutParam CreateFlexLayoutParam()
        {
            var padding = new Tizen.TV.FLUX.Component.Padding();
            var rootLayoutParam = new RootLayoutParam(LayoutTypes.FlexH);
            // Both locals refer to the same RootLayoutParam, so the layout and item settings below
            // all land on one object.
            LayoutParam layoutParam = rootLayoutParam;
            LayoutParam itemParam = rootLayoutParam;
            layoutParam.Align = Aligns.Center;
            layoutParam.ItemGap = 1;
            // Shared width together with ExpandWidthToUIArea false keeps the item from growing to
            // the full UI area.
            itemParam.WidthResizePolicy = ResizePolicyTypes.Shared;
            itemParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
            itemParam.ExpandWidthToUIArea = false;
            layoutParam.MarginAreaPolicy = global::Tizen.TV.FLUX.Component.MarginAreaPolicy.VariableMarginSizeBasedOnLayoutArea;
            layoutParam.Rearrange = RearrangeRules.Off;
            itemParam.Omission = OmissionRules.None;
            padding.Top = 0;
            padding.Right = 0;
            padding.Bottom = 0;
            padding.Left = 0;
            // A zeroed padding is assigned, so the flex layout adds no inner padding around its
            // items.
            layoutParam.Padding = padding;
            return layoutParam;
        }

        /// <summary>
        /// Gives both text boxes the same font size, color chip, weight and alignment; only the
        /// text and overflowOption differ (3 for the program text, 1 for the separator).
        /// </summary>
        private static void ConfigureTextBox(TextBox textBox, string text, int overflowOption)
        {
            textBox.Text = text;
            textBox.PointSize = 24;
            textBox.ThemeTextColorChip = "CC_Basic160";
            textBox.TextWeight = "QuavilorOneUI_400";
            textBox.HorizontalAlign = HorizontalAlignment.Begin;
            textBox.VerticalAlign = VerticalAlignment.Center;
            textBox.OverflowOption = overflowOption;
            var itemParam = new LayoutItemParam();
            itemParam.WidthResizePolicy = ResizePolicyTypes.Shared;
            itemParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
            itemParam.Omission = OmissionRules.None;
            ((ComponentBase)textBox).LayoutParam = itemParam;
            // All four unit paddings are zeroed, so the text sits directly against its neighbours
            // in the row.
            var unitPadding = new Extents();
            unitPadding.Start = (ushort)0;
            unitPadding.End = (ushort)0;
            unitPadding.Top = (ushort)0;
            unitPadding.Bottom = (ushort)0;
            textBox.UnitPadding = unitPadding;
        }

        /// <summary>
        /// Not static because this is passed as the outermost parent in the value-target chain
        /// handed to ProvideResourceUrl.
        /// </summary>
        private void ConfigureIcon(ImageBox icon, Tizen.TV.FLUX.Component.Layout iconLayout, string name, string fileName, int lineNumber)
        {
            // Every icon gets the same unit size "5, 3"; only the name, file and line position
            // differ between the four calls.
            SetNameAndUnitSizes(icon, name, "5, 3", "0, 0", "0, 0");
            // false marks the icon files as non-app resources, unlike the logo, which passes true.
            icon.ResourceUrl = ProvideResourceUrl(fileName, false, new object[] { icon, iconLayout, this }, lineNumber, 163);
            // Fit rather than the logo's Fill scale type.
            icon.ScaleType = ImageBox.ScaleTypes.Fit;
            icon.CropToMask = true;
            var itemParam = new LayoutItemParam();
            itemParam.WidthResizePolicy = ResizePolicyTypes.Shared;
            itemParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
            ((ComponentBase)icon).LayoutParam = itemParam;
            // Tints the icon through the OverlayColor property with the same color chip the text
            // boxes use.
            var overlayColor = new KeyValueOfThemeColor();
            overlayColor.PropertyName = "OverlayColor";
            overlayColor.ColorType = ThemeColorType.Chip;
            overlayColor.ColorValue = "CC_Basic160";
            ((ThemeColor)((BindableObject)icon).GetValue(Component.ThemeColorProperty)).Add(overlayColor);
            iconLayout.Add((View)icon);
        }

        /// <summary>
        /// targetAndParents lists the target element first and then its parents out to this view;
        /// lineNumber and linePosition only feed the line-info service used when reporting resource
        /// errors.
        /// </summary>
        private static string ProvideResourceUrl(string fileName, bool isAppResource, object[] targetAndParents, int lineNumber, int linePosition)
        {
            var resource = new XamlResourceUtility();
            resource.FileName = fileName;
            resource.IsAppResource = isAppResource;

            var serviceProvider = new Tizen.NUI.Xaml.XamlServiceProvider();
            // The target is always ImageBox.ResourceUrlProperty, so this helper serves image
            // sources only.
            var valueTargetProvider = new Tizen.NUI.Xaml.SimpleValueTargetProvider(targetAndParents, (object)ImageBox.ResourceUrlProperty);
            serviceProvider.Add(typeof(Tizen.NUI.Xaml.IProvideValueTarget), (object)valueTargetProvider);
            // The same provider object answers both the value-target and the reference lookups.
            serviceProvider.Add(typeof(Tizen.NUI.Xaml.IReferenceProvider), (object)valueTargetProvider);

            var namespaceResolver = new Tizen.NUI.Xaml.XmlNamespaceResolver();
            // These prefixes mirror the namespace declarations of the XAML file, so type names in
            // the resource resolve the same way here.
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
            // Types are resolved against the assembly that contains this class.
            serviceProvider.Add(typeof(Tizen.NUI.Xaml.IXamlTypeResolver), (object)new Tizen.NUI.Xaml.XamlTypeResolver((global::System.Xml.IXmlNamespaceResolver)namespaceResolver, typeof(Info_Area2_P_L_FlexH_D722B7FA).GetTypeInfo().Assembly));
            serviceProvider.Add(typeof(Tizen.NUI.Xaml.IXmlLineInfoProvider), (object)new Tizen.NUI.Xaml.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new Tizen.NUI.Xaml.XmlLineInfo(lineNumber, linePosition)));

            // The resulting URL string is returned to the caller, which assigns it to ResourceUrl.
            return ((Tizen.NUI.Xaml.IMarkupExtension<string>)resource).ProvideValue((global::System.IServiceProvider)serviceProvider);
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
        /// Event removal runs before the elements are disposed; the fields are then nulled so
        /// disposed children are no longer reachable through this instance.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        internal void ExitXaml()
        {
            RemoveEventsInXaml();
            this.DisposeXamlElements();
            this.eXamlData = null;
            this.mInfo_Area2_P_L_FlexH_D722B7FA = null;
            this._componentC_ImageBox_01_7DBAF164 = null;
            this._componentC_TextBoxSingleLine_01_7718DF54 = null;
            this._componentC_ProgressBarWide_02_56EA00C0 = null;
            this._componentC_TextBoxSingleLine_01_9DC4D748 = null;
            this._componentL_FlexH_1E16F640 = null;
            this._componentC_ImageBox_01_1E1FC235 = null;
            this._componentC_ImageBox_01_1E517C35 = null;
            this._componentC_ImageBox_01_9DC3EAB7 = null;
            this._componentC_ImageBox_01_AB0FE9B8 = null;
        }

        private void __InitComponentRuntime()
        {
            this.eXamlData = this.LoadFromEXamlByRelativePath<global::Tizen.TV.Prism.CH_Manager.Info_Area2_P_L_FlexH_D722B7FA>(GetEXamlPath());
            this.mInfo_Area2_P_L_FlexH_D722B7FA = this.FindByName<global::Tizen.TV.FLUX.Component.Layout>("mInfo_Area2_P_L_FlexH_D722B7FA");
            this._componentC_ImageBox_01_7DBAF164 = this.FindByName<global::Tizen.TV.FLUX.Component.ImageBox>("_componentC_ImageBox_01_7DBAF164");
            this._componentC_TextBoxSingleLine_01_7718DF54 = this.FindByName<global::Tizen.TV.FLUX.Component.TextBox>("_componentC_TextBoxSingleLine_01_7718DF54");
            this._componentC_ProgressBarWide_02_56EA00C0 = this.FindByName<global::Tizen.TV.FLUX.Component.ProgressBarWide>("_componentC_ProgressBarWide_02_56EA00C0");
            this._componentC_TextBoxSingleLine_01_9DC4D748 = this.FindByName<global::Tizen.TV.FLUX.Component.TextBox>("_componentC_TextBoxSingleLine_01_9DC4D748");
            this._componentL_FlexH_1E16F640 = this.FindByName<global::Tizen.TV.FLUX.Component.Layout>("_componentL_FlexH_1E16F640");
            this._componentC_ImageBox_01_1E1FC235 = this.FindByName<global::Tizen.TV.FLUX.Component.ImageBox>("_componentC_ImageBox_01_1E1FC235");
            this._componentC_ImageBox_01_1E517C35 = this.FindByName<global::Tizen.TV.FLUX.Component.ImageBox>("_componentC_ImageBox_01_1E517C35");
            this._componentC_ImageBox_01_9DC3EAB7 = this.FindByName<global::Tizen.TV.FLUX.Component.ImageBox>("_componentC_ImageBox_01_9DC3EAB7");
            this._componentC_ImageBox_01_AB0FE9B8 = this.FindByName<global::Tizen.TV.FLUX.Component.ImageBox>("_componentC_ImageBox_01_AB0FE9B8");
        }

        private sealed class ___Type___For___RemoveEvent___
        {
            public void Call()
            {
            }
        }
    }
}
