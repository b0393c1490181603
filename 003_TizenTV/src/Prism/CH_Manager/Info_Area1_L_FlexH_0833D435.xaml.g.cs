// The XAML code generator's half of Info_Area1_L_FlexH_0833D435 (the build does not generate it here): the named elements of
// Info_Area1_L_FlexH_0833D435.xaml and its load from the embedded markup.
using Tizen.NUI.Xaml;

namespace Tizen.TV.Prism.CH_Manager
{
    public partial class Info_Area1_L_FlexH_0833D435
    {
        public global::Tizen.TV.FLUX.Component.Layout mInfo_Area1_L_FlexH_0833D435;
        public global::Tizen.TV.FLUX.Component.TextBox _componentC_TextBoxSingleLine_01_8CAF4A89;
        public global::Tizen.TV.FLUX.Component.Layout _componentL_FlexH_7E0DE86B;
        public global::Tizen.TV.FLUX.Component.ProgressBarWide _componentC_ProgressBarWide_02_2322BF22;
        public global::Tizen.TV.FLUX.Component.TextBox _componentC_TextBoxSingleLine_01_FC7111F9;
        public global::Tizen.TV.FLUX.Component.Layout _componentL_FlexH_89681EAA;
        public global::Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_8EC0C258;
        public global::Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_BB12023A;
        public global::Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_C59C8CA2;
        public global::Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_5DAEDA32;
        public global::Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_465416D4;
        public global::Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_23C4ADDB;

        private void InitializeComponent()
        {
            global::Tizen.NUI.Xaml.Extensions.LoadFromXaml(this, typeof(Info_Area1_L_FlexH_0833D435));
            mInfo_Area1_L_FlexH_0833D435 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "mInfo_Area1_L_FlexH_0833D435");
            _componentC_TextBoxSingleLine_01_8CAF4A89 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.TextBox>(this, "_componentC_TextBoxSingleLine_01_8CAF4A89");
            _componentL_FlexH_7E0DE86B = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "_componentL_FlexH_7E0DE86B");
            _componentC_ProgressBarWide_02_2322BF22 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ProgressBarWide>(this, "_componentC_ProgressBarWide_02_2322BF22");
            _componentC_TextBoxSingleLine_01_FC7111F9 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.TextBox>(this, "_componentC_TextBoxSingleLine_01_FC7111F9");
            _componentL_FlexH_89681EAA = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "_componentL_FlexH_89681EAA");
            _componentC_ImageBox_01_8EC0C258 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ImageBox>(this, "_componentC_ImageBox_01_8EC0C258");
            _componentC_ImageBox_01_BB12023A = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ImageBox>(this, "_componentC_ImageBox_01_BB12023A");
            _componentC_ImageBox_01_C59C8CA2 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ImageBox>(this, "_componentC_ImageBox_01_C59C8CA2");
            _componentC_ImageBox_01_5DAEDA32 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ImageBox>(this, "_componentC_ImageBox_01_5DAEDA32");
            _componentC_ImageBox_01_465416D4 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ImageBox>(this, "_componentC_ImageBox_01_465416D4");
            _componentC_ImageBox_01_23C4ADDB = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ImageBox>(this, "_componentC_ImageBox_01_23C4ADDB");
        }

        internal void ExitXaml()
        {
            global::Tizen.NUI.EXaml.EXamlExtensions.DisposeXamlElements(this);
            mInfo_Area1_L_FlexH_0833D435 = null;
            _componentC_TextBoxSingleLine_01_8CAF4A89 = null;
            _componentL_FlexH_7E0DE86B = null;
            _componentC_ProgressBarWide_02_2322BF22 = null;
            _componentC_TextBoxSingleLine_01_FC7111F9 = null;
            _componentL_FlexH_89681EAA = null;
            _componentC_ImageBox_01_8EC0C258 = null;
            _componentC_ImageBox_01_BB12023A = null;
            _componentC_ImageBox_01_C59C8CA2 = null;
            _componentC_ImageBox_01_5DAEDA32 = null;
            _componentC_ImageBox_01_465416D4 = null;
            _componentC_ImageBox_01_23C4ADDB = null;
        }
    }
}
