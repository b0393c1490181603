/*
 * Builds a fixed component tree in code: a centred linear root holding one row layout, whose left
 * column stacks a description text box above an input field and whose right column holds a counter
 * text box. The constructor runs InitializeComponent, then the overridable InitializeAppLogic
 * hook, then UpdateLayout. An explicit Dispose calls ExitXaml, which detaches events, disposes the
 * XAML-created elements and nulls every element field. __InitComponentRuntime fills the same
 * fields by name lookup after loading from the path GetEXamlPath returns.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.NUI.Binding.Internals;
using Tizen.NUI.EXaml;
using Tizen.NUI.Xaml;
using Container = Tizen.NUI.Container;
using Extents = Tizen.NUI.Extents;
using Window = Tizen.NUI.Window;
using Debug = System.Diagnostics.Debug;
using Key = Tizen.NUI.Key;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
    
namespace Tizen.TV.Prism.CH_Manager
{
    [XamlFilePath("XAML/CMInputFieldLayout.xaml")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class CMInputFieldLayout : RootLayout
    {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]

        public RootLayout mCMInputFieldLayout;

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Layout Layout_1_1;

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Layout Layout_1_1_2;

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public TextBox DescriptionTextBox;

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public InputFieldStack InputField;

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Layout Layout_1_1_3;

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public TextBox CounterTextBox;

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private object eXamlData;


        /// <summary>
        /// The order matters: fields are filled before the hook runs, so overrides can use them,
        /// and UpdateLayout runs last so it sees any changes the hook made.
        /// </summary>
        public CMInputFieldLayout(Tizen.NUI.Layer parent, LayoutTypes types = LayoutTypes.Frame, bool enableDefaultBackground = false) : base(parent, types, enableDefaultBackground)
        {
            InitializeComponent();

            InitializeAppLogic();

            this.UpdateLayout();
        }

        /// <summary>
        /// Empty by default; because it is called from the base constructor, an override runs
        /// before the body of any derived constructor.
        /// </summary>
        protected virtual void InitializeAppLogic()
        {
        }

        /// <summary>
        /// The Disposed check makes repeat calls do nothing; element teardown through ExitXaml
        /// happens only for explicit disposal, not for other dispose types.
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            if (Disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                //Called by User
                ExitXaml();
            }

            base.Dispose(type);
        }

        /// <summary>
        /// Creates every element first, registers each in a fresh name scope under its field name,
        /// sets StyleId only where none is set, and copies the locals into fields; it then
        /// configures each element and adds children bottom-up into their parents.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private void InitializeComponent()
        {
            ___Info_Of_RemoveEvent___ = new ___Type___For___RemoveEvent___();

            var mCMInputFieldLayout = this;
            mCMInputFieldLayout.IsCreateByXaml = true;
            var Layout_1_1 = new global::Tizen.TV.FLUX.Component.Layout() {
                IsCreateByXaml = true
            };
            var Layout_1_1_2 = new global::Tizen.TV.FLUX.Component.Layout() {
                IsCreateByXaml = true
            };
            var DescriptionTextBox = new global::Tizen.TV.FLUX.Component.TextBox("C_TextBoxSingleLine_01") {
                IsCreateByXaml = true
            };
            var InputField = new global::Tizen.TV.FLUX.Component.InputFieldStack("C_InputFieldS_01") {
                IsCreateByXaml = true
            };
            var Layout_1_1_3 = new global::Tizen.TV.FLUX.Component.Layout() {
                IsCreateByXaml = true
            };
            var CounterTextBox = new global::Tizen.TV.FLUX.Component.TextBox("C_TextBoxSingleLine_01") {
                IsCreateByXaml = true
            };

            var nameScope = new Tizen.NUI.Binding.Internals.NameScope();
            NameScope.SetNameScope(this, nameScope);
            ((INameScope)nameScope).RegisterName("mCMInputFieldLayout", mCMInputFieldLayout);
            if (StyleId == null) StyleId = "mCMInputFieldLayout";
            ((INameScope)nameScope).RegisterName("Layout_1_1", Layout_1_1);
            if (Layout_1_1.StyleId == null) Layout_1_1.StyleId = "Layout_1_1";
            ((INameScope)nameScope).RegisterName("Layout_1_1_2", Layout_1_1_2);
            if (Layout_1_1_2.StyleId == null) Layout_1_1_2.StyleId = "Layout_1_1_2";
            ((INameScope)nameScope).RegisterName("DescriptionTextBox", DescriptionTextBox);
            if (DescriptionTextBox.StyleId == null) DescriptionTextBox.StyleId = "DescriptionTextBox";
            ((INameScope)nameScope).RegisterName("InputField", InputField);
            if (InputField.StyleId == null) InputField.StyleId = "InputField";
            ((INameScope)nameScope).RegisterName("Layout_1_1_3", Layout_1_1_3);
            if (Layout_1_1_3.StyleId == null) Layout_1_1_3.StyleId = "Layout_1_1_3";
            ((INameScope)nameScope).RegisterName("CounterTextBox", CounterTextBox);
            if (CounterTextBox.StyleId == null) CounterTextBox.StyleId = "CounterTextBox";
            this.mCMInputFieldLayout = mCMInputFieldLayout;
            this.Layout_1_1 = Layout_1_1;
            this.Layout_1_1_2 = Layout_1_1_2;
            this.DescriptionTextBox = DescriptionTextBox;
            this.InputField = InputField;
            this.Layout_1_1_3 = Layout_1_1_3;
            this.CounterTextBox = CounterTextBox;
            (mCMInputFieldLayout as global::Tizen.TV.FLUX.Component.RootLayout).Name = "CMInputFieldLayout";
            var rootLayoutParam = new global::Tizen.TV.FLUX.Component.RootLayoutParam(global::Tizen.TV.FLUX.Component.LayoutTypes.Linear);
            rootLayoutParam.Align = global::Tizen.TV.FLUX.Component.Aligns.Center;
            rootLayoutParam.ItemGap = (((int)1));
            (mCMInputFieldLayout as global::Tizen.TV.FLUX.Component.RootLayout).LayoutParam = rootLayoutParam;
            (Layout_1_1 as global::Tizen.TV.FLUX.Component.Layout).Name = "Layout_1_1";
            (Layout_1_1 as global::Tizen.TV.FLUX.Component.Layout).UnitSize = ((UnitSize)new Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("181, 17"));
            (Layout_1_1 as global::Tizen.TV.FLUX.Component.Layout).MaximumUnitSize = ((UnitSize)new Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("181, 17"));
            var layout_1_1Param = new global::Tizen.TV.FLUX.Component.LayoutParam();
            layout_1_1Param.Align = global::Tizen.TV.FLUX.Component.Aligns.Center;
            layout_1_1Param.Padding = (global::Tizen.TV.FLUX.Component.Padding)new global::Tizen.TV.FLUX.Component.PaddingTypeConverter().ConvertFromInvariantString("0, 0, 2, 0");
            (Layout_1_1 as global::Tizen.TV.FLUX.Component.Layout).LayoutParam = layout_1_1Param;
            (Layout_1_1_2 as global::Tizen.TV.FLUX.Component.Layout).Name = "Layout_1_1_2";
            (Layout_1_1_2 as global::Tizen.TV.FLUX.Component.Layout).UnitSize = ((UnitSize)new Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("148, 17"));
            var layout_1_1_2Param = new global::Tizen.TV.FLUX.Component.RootLayoutParam(global::Tizen.TV.FLUX.Component.LayoutTypes.FlexV);
            layout_1_1_2Param.Align = global::Tizen.TV.FLUX.Component.Aligns.TopLeft;
            (Layout_1_1_2 as global::Tizen.TV.FLUX.Component.Layout).LayoutParam = layout_1_1_2Param;
            (DescriptionTextBox as global::Tizen.TV.FLUX.Component.TextBox).Name = "DescriptionTextBox";
            (DescriptionTextBox as global::Tizen.TV.FLUX.Component.TextBox).UnitSize = ((UnitSize)new Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("115, 5"));
            (DescriptionTextBox as global::Tizen.TV.FLUX.Component.TextBox).PointSize = (((int)24));
            (DescriptionTextBox as global::Tizen.TV.FLUX.Component.TextBox).TextWeight = ("QuavilorOneUI_400");
            (DescriptionTextBox as global::Tizen.TV.FLUX.Component.TextBox).HorizontalAlign = global::Tizen.NUI.HorizontalAlignment.Begin;
            (DescriptionTextBox as global::Tizen.TV.FLUX.Component.TextBox).VerticalAlign = global::Tizen.NUI.VerticalAlignment.Bottom;
            (DescriptionTextBox as global::Tizen.TV.FLUX.Component.TextBox).OverflowOption = (((int)1));
            (DescriptionTextBox as global::Tizen.TV.FLUX.Component.TextBox).Text = ("Please enter.....");
            var descriptionLayoutParam = new global::Tizen.TV.FLUX.Component.LayoutItemParam();
            descriptionLayoutParam.WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
            descriptionLayoutParam.HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
            descriptionLayoutParam.Omission = global::Tizen.TV.FLUX.Component.OmissionRules.None;
            (DescriptionTextBox as global::Tizen.TV.FLUX.Component.TextBox).LayoutParam = descriptionLayoutParam;
            (DescriptionTextBox as global::Tizen.TV.FLUX.Component.TextBox).UnitPadding = new Tizen.NUI.Extents(((ushort)0), ((ushort)0), ((ushort)0), ((ushort)0));
            (Layout_1_1_2 as global::Tizen.TV.FLUX.Component.Layout).Add(DescriptionTextBox as global::Tizen.TV.FLUX.Component.TextBox);
            (InputField as global::Tizen.TV.FLUX.Component.InputFieldStack).Name = "InputField";
            (InputField as global::Tizen.TV.FLUX.Component.InputFieldStack).UnitSize = ((UnitSize)new Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("115, 9"));
            (InputField as global::Tizen.TV.FLUX.Component.InputFieldStack).HintText = ("Enter the key you want to search...");
            (InputField as global::Tizen.TV.FLUX.Component.InputFieldStack).LabelPropertyMap = new global::System.Collections.Generic.Dictionary<string, object> { { "UnitSizeWidth", (((int)24)) }, {"UnitPadding", new Tizen.NUI.Extents(((ushort)0), ((ushort)0), ((ushort)0), ((ushort)1))} };
            (InputField as global::Tizen.TV.FLUX.Component.InputFieldStack).AdditionalInfoPropertyMap = new global::System.Collections.Generic.Dictionary<string, object> { { "ThemeTextColorPreset", ("CP_Info190") } };
            (Layout_1_1_2 as global::Tizen.TV.FLUX.Component.Layout).Add(InputField as global::Tizen.TV.FLUX.Component.InputFieldStack);
            (Layout_1_1 as global::Tizen.TV.FLUX.Component.Layout).Add(Layout_1_1_2 as global::Tizen.TV.FLUX.Component.Layout);
            (Layout_1_1_3 as global::Tizen.TV.FLUX.Component.Layout).Name = "Layout_1_1_3";
            (Layout_1_1_3 as global::Tizen.TV.FLUX.Component.Layout).UnitSize = ((UnitSize)new Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("32, 17"));
            var layout_1_1_3Param = new global::Tizen.TV.FLUX.Component.RootLayoutParam(global::Tizen.TV.FLUX.Component.LayoutTypes.FlexV);
            layout_1_1_3Param.Align = global::Tizen.TV.FLUX.Component.Aligns.RightCenter;
            layout_1_1_3Param.Padding = (global::Tizen.TV.FLUX.Component.Padding)new global::Tizen.TV.FLUX.Component.PaddingTypeConverter().ConvertFromInvariantString("1, 0, 0, 0");
            (Layout_1_1_3 as global::Tizen.TV.FLUX.Component.Layout).LayoutParam = layout_1_1_3Param;
            (CounterTextBox as global::Tizen.TV.FLUX.Component.TextBox).Name = "CounterTextBox";
            (CounterTextBox as global::Tizen.TV.FLUX.Component.TextBox).UnitSize = ((UnitSize)new Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("10, 5"));
            (CounterTextBox as global::Tizen.TV.FLUX.Component.TextBox).PointSize = (((int)24));
            (CounterTextBox as global::Tizen.TV.FLUX.Component.TextBox).TextWeight = ("QuavilorOneUI_400");
            (CounterTextBox as global::Tizen.TV.FLUX.Component.TextBox).HorizontalAlign = global::Tizen.NUI.HorizontalAlignment.Center;
            (CounterTextBox as global::Tizen.TV.FLUX.Component.TextBox).VerticalAlign = global::Tizen.NUI.VerticalAlignment.Bottom;
            (CounterTextBox as global::Tizen.TV.FLUX.Component.TextBox).OverflowOption = (((int)1));
            (CounterTextBox as global::Tizen.TV.FLUX.Component.TextBox).Text = ("00/99");
            var counterLayoutParam = new global::Tizen.TV.FLUX.Component.LayoutItemParam();
            counterLayoutParam.WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
            counterLayoutParam.HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
            counterLayoutParam.Omission = global::Tizen.TV.FLUX.Component.OmissionRules.None;
            (CounterTextBox as global::Tizen.TV.FLUX.Component.TextBox).LayoutParam = counterLayoutParam;
            (CounterTextBox as global::Tizen.TV.FLUX.Component.TextBox).UnitPadding = new Tizen.NUI.Extents(((ushort)0), ((ushort)0), ((ushort)0), ((ushort)0));
            (Layout_1_1_3 as global::Tizen.TV.FLUX.Component.Layout).Add(CounterTextBox as global::Tizen.TV.FLUX.Component.TextBox);
            (Layout_1_1 as global::Tizen.TV.FLUX.Component.Layout).Add(Layout_1_1_3 as global::Tizen.TV.FLUX.Component.Layout);
            (mCMInputFieldLayout as global::Tizen.TV.FLUX.Component.RootLayout).Add(Layout_1_1 as global::Tizen.TV.FLUX.Component.Layout);
        }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private string GetEXamlPath()
        {
            return null;
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        void RemoveEventsInXaml()
        {
            // The null-conditional call skips the step when the field was never assigned; as
            // written, Call has an empty body.
            ___Info_Of_RemoveEvent___?.Call();
        }


        /// <summary>
        /// After this call every element field is null, so code that runs later must not read them.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        internal void ExitXaml()
        {
            RemoveEventsInXaml();
            EXamlExtensions.DisposeXamlElements(this);
            eXamlData = null;

            mCMInputFieldLayout = null;
            Layout_1_1 = null;
            Layout_1_1_2 = null;
            DescriptionTextBox = null;
            InputField = null;
            Layout_1_1_3 = null;
            CounterTextBox = null;
        }

        /// <summary>
        /// Field lookups depend on the loaded tree using the same names that InitializeComponent
        /// registers.
        /// </summary>
        private void __InitComponentRuntime()
        {
            eXamlData = EXamlExtensions.LoadFromEXamlByRelativePath<CMInputFieldLayout>(this, GetEXamlPath());

            mCMInputFieldLayout = NameScopeExtensions.FindByName<RootLayout>(this, "mCMInputFieldLayout");
            Layout_1_1 = NameScopeExtensions.FindByName<Layout>(this, "Layout_1_1");
            Layout_1_1_2 = NameScopeExtensions.FindByName<Layout>(this, "Layout_1_1_2");
            DescriptionTextBox = NameScopeExtensions.FindByName<TextBox>(this, "DescriptionTextBox");
            InputField = NameScopeExtensions.FindByName<InputFieldStack>(this, "InputField");
            Layout_1_1_3 = NameScopeExtensions.FindByName<Layout>(this, "Layout_1_1_3");
            CounterTextBox = NameScopeExtensions.FindByName<TextBox>(this, "CounterTextBox");
        }

        ___Type___For___RemoveEvent___ ___Info_Of_RemoveEvent___;

        private sealed class ___Type___For___RemoveEvent___
        {
            public void Call()
            {
            }
        }
    }
}
