// The XAML code generator's half of Info_Area1_P_L_FlexH_EB7F62FB (the build does not generate it here): the named elements of
// Info_Area1_P_L_FlexH_EB7F62FB.xaml and its load from the embedded markup.
using Tizen.NUI.Xaml;

namespace Tizen.TV.Prism.CH_Manager
{
    public partial class Info_Area1_P_L_FlexH_EB7F62FB
    {
        public global::Tizen.TV.FLUX.Component.Layout mInfo_Area1_P_L_FlexH_EB7F62FB;
        public global::Tizen.TV.FLUX.Component.TextBox _componentC_TextBoxSingleLine_01_C17F3384;
        public global::Tizen.TV.FLUX.Component.ProgressBarWide _componentC_ProgressBarWide_02_02ED7516;
        public global::Tizen.TV.FLUX.Component.TextBox _componentC_TextBoxSingleLine_01_4C5A44BA;
        public global::Tizen.TV.FLUX.Component.Layout _componentL_FlexH_707EB48A;
        public global::Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_BEA43C84;
        public global::Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_931DB7F5;
        public global::Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_3F4D095A;
        public global::Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_044E9E4E;

        private void InitializeComponent()
        {
            global::Tizen.NUI.Xaml.Extensions.LoadFromXaml(this, typeof(Info_Area1_P_L_FlexH_EB7F62FB));
            mInfo_Area1_P_L_FlexH_EB7F62FB = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "mInfo_Area1_P_L_FlexH_EB7F62FB");
            _componentC_TextBoxSingleLine_01_C17F3384 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.TextBox>(this, "_componentC_TextBoxSingleLine_01_C17F3384");
            _componentC_ProgressBarWide_02_02ED7516 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ProgressBarWide>(this, "_componentC_ProgressBarWide_02_02ED7516");
            _componentC_TextBoxSingleLine_01_4C5A44BA = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.TextBox>(this, "_componentC_TextBoxSingleLine_01_4C5A44BA");
            _componentL_FlexH_707EB48A = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "_componentL_FlexH_707EB48A");
            _componentC_ImageBox_01_BEA43C84 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ImageBox>(this, "_componentC_ImageBox_01_BEA43C84");
            _componentC_ImageBox_01_931DB7F5 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ImageBox>(this, "_componentC_ImageBox_01_931DB7F5");
            _componentC_ImageBox_01_3F4D095A = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ImageBox>(this, "_componentC_ImageBox_01_3F4D095A");
            _componentC_ImageBox_01_044E9E4E = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ImageBox>(this, "_componentC_ImageBox_01_044E9E4E");
        }

        internal void ExitXaml()
        {
            global::Tizen.NUI.EXaml.EXamlExtensions.DisposeXamlElements(this);
            mInfo_Area1_P_L_FlexH_EB7F62FB = null;
            _componentC_TextBoxSingleLine_01_C17F3384 = null;
            _componentC_ProgressBarWide_02_02ED7516 = null;
            _componentC_TextBoxSingleLine_01_4C5A44BA = null;
            _componentL_FlexH_707EB48A = null;
            _componentC_ImageBox_01_BEA43C84 = null;
            _componentC_ImageBox_01_931DB7F5 = null;
            _componentC_ImageBox_01_3F4D095A = null;
            _componentC_ImageBox_01_044E9E4E = null;
        }
    }
}
