using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX.Component;
using Tizen.NUI.Xaml;
using Tizen.NUI.Binding.Internals;
using Tizen.NUI.EXaml;
using Tizen.NUI.Binding.Xaml;
using Tizen.TV.UIFW.UIConfig;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;

 namespace Tizen.TV.Prism.CH_Manager
{
    [global::Tizen.NUI.Xaml.XamlFilePath("XAML/Component_P_TimePicker_01_8D693631.xaml")]
    [global::Tizen.NUI.Xaml.XamlCompilation(global::Tizen.NUI.Xaml.XamlCompilationOptions.Compile)]
    public partial class Component_P_TimePicker_01_8D693631 : global::Tizen.TV.FLUX.Component.TimePicker
    {
        /// <summary>
        /// This field refers to the picker itself. It is valid from InitializeComponent until
        /// ExitXaml.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")] public global::Tizen.TV.FLUX.Component.TimePicker mComponent_P_TimePicker_01_8D693631;

        ___Type___For___RemoveEvent___ ___Info_Of_RemoveEvent___ = new ___Type___For___RemoveEvent___();

        sealed class ___Type___For___RemoveEvent___
        {
            public void Call()
			{
			}
        }
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        void InitializeComponent()
        {
            //create local variables
            global::Tizen.TV.FLUX.Component.LayoutItemParam __layouItemParam_0 = new global::Tizen.TV.FLUX.Component.LayoutItemParam();
            global::Tizen.TV.FLUX.Component.KeyValueOfThemeColor __T_0_KVOThemeColor_0 = new global::Tizen.TV.FLUX.Component.KeyValueOfThemeColor();
            //set properties
            IsCreateByXaml = true;
            var mComponent_P_TimePicker_01_8D693631 = this;
            global::Tizen.NUI.Binding.Internals.INameScope ___nameScope = new global::Tizen.NUI.Binding.Internals.NameScope();
            global::Tizen.NUI.Binding.Internals.NameScope.SetNameScope(this, ___nameScope);
            ___nameScope.RegisterName("mComponent_P_TimePicker_01_8D693631", this);
            if (((global::Tizen.NUI.Binding.Element)mComponent_P_TimePicker_01_8D693631).StyleId == null) ((global::Tizen.NUI.Binding.Element)mComponent_P_TimePicker_01_8D693631).StyleId = "mComponent_P_TimePicker_01_8D693631";
            this.mComponent_P_TimePicker_01_8D693631 = mComponent_P_TimePicker_01_8D693631;
            mComponent_P_TimePicker_01_8D693631.Name = "Component_P_TimePicker_01_8D693631";
            mComponent_P_TimePicker_01_8D693631.UnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("72, 15");
            mComponent_P_TimePicker_01_8D693631.MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
            mComponent_P_TimePicker_01_8D693631.MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
            mComponent_P_TimePicker_01_8D693631.Focusable = true;
            mComponent_P_TimePicker_01_8D693631.DrawMode = global::Tizen.NUI.DrawModeType.Overlay2D;
            __layouItemParam_0.WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.FillToParent;
            __layouItemParam_0.HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.FillToParent;
            __layouItemParam_0.Weight = 0;
            __layouItemParam_0.ExpandWidthToUIArea = false;
            mComponent_P_TimePicker_01_8D693631.LayoutParam = __layouItemParam_0;
            __T_0_KVOThemeColor_0.PropertyName = "PlaneColorInternal";
            __T_0_KVOThemeColor_0.ColorType = default(global::Tizen.TV.FLUX.Component.ThemeColorType);
            __T_0_KVOThemeColor_0.ColorValue = "CC_BG14100";
            ((global::Tizen.TV.FLUX.Component.ThemeColor)mComponent_P_TimePicker_01_8D693631.GetValue(Tizen.TV.FLUX.Component.Component.ThemeColorProperty)).Add(__T_0_KVOThemeColor_0);
        }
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
            // Handlers are unhooked first, then elements are disposed, then references are
            // dropped.
            RemoveEventsInXaml();
            this.DisposeXamlElements();
            eXamlData = null;
            mComponent_P_TimePicker_01_8D693631 = null;
        }
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private object eXamlData;
        private void __InitComponentRuntime()
        {
            eXamlData = this.LoadFromEXamlByRelativePath(GetEXamlPath());
            mComponent_P_TimePicker_01_8D693631 = this.FindByName<global::Tizen.TV.FLUX.Component.TimePicker>("mComponent_P_TimePicker_01_8D693631");
        }
    }
}
